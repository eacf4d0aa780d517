namespace QuameTix
{
    /// <summary>
    /// A signal shown in the diagnostic signals grid: its 0-based configuration ID and the grid
    /// row it was added as.
    /// </summary>
    public class EnabledSignal
    {
        public int configID;
        public int rowID;
    }
}
