namespace QuameTix.Protocols.ME
{
    /// <summary>
    /// Controller model
    /// </summary>
    public enum ControllerModel
    {
        /// <summary>
        /// GW One Point Controll
        /// </summary>
        AG_150,
        /// <summary>
        /// Easy Controller
        /// </summary>
        EB_50GU,
        /// <summary>
        /// GW Group Controll
        /// </summary>
        AE_200
    }
}
