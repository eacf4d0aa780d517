namespace QuameTix.Projects
{
    /// <summary>
    /// Position of each top level node in the element list of an XBL image, in the order
    /// JalvirixXBL.GenerateXBLFile writes them: header, IBOX, internal protocol, external protocol.
    /// </summary>
    internal enum XBLNodeIndex
    {
        INTERNAL_INDEX = 2,
        EXTERNAL_INDEX = 3
    }
}
