namespace QuameTix
{
    /// <summary>
    /// OEM of the tool. Written to project files as a number ("OEMCode") and compared by number, so
    /// the values are the contract: JALVIRIX is 0 (projects add the literal 0 for it) and the others
    /// follow JalvirixOem.GetManufacturerName (1 Pelvitia, 3 Dalletro, 4 Braretix, 5 Cydetor; 2 and 7
    /// are the maker's other brands, EVVEDEX and LORVOLIN in the order GetSoftwareUpdateUrl lists them).
    /// </summary>
    public enum OemCode
    {
        JALVIRIX = 0,
        PELVITIA = 1,
        EVVEDEX = 2,
        DALLETRO = 3,
        BRARETIX = 4,
        CYDETOR = 5,
        LORVOLIN = 7
    }
}
