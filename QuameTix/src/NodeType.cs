namespace QuameTix
{
    /// <summary>
    /// Level of a node in the area/device tree. NodeTreeView writes it to XML as a number and reads a
    /// missing "Type" as 0, so LEVEL_0 (the root) to LEVEL_3 (a device) are 0 to 3.
    /// </summary>
    public enum NodeType
    {
        LEVEL_0,
        LEVEL_1,
        LEVEL_2,
        LEVEL_3
    }
}
