namespace QuameTix
{
    /// <summary>
    /// Conversion V4 (final firmware version)
    /// </summary>
    public class ConversionV4
    {

        /// <summary>
        /// Pairs a Conversion with the configuration it belongs to.
        /// </summary>
        public int ConfigID { get; set; }
        public Conversion Conversion { get; set; }

        public ConversionV4() { }



    }
}
