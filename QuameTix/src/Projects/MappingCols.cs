namespace QuameTix.Projects
{
    /// <summary>
    /// Columns of the signals grid the project types read by position: INDEX holds the ConfigID
    /// counted from one.
    /// </summary>
    internal enum MappingCols
    {
        INDEX = 0
    }
}
