namespace QuameTix.Projects
{
    /// <summary>
    /// Licence numbers of the Modbus-SM gateway, as its siblings read them: 1 for 16 indoor units,
    /// 2 for 64 and 4 for 4.
    /// </summary>
    internal enum PartnumbersSM
    {
        MBS_Indoor_Unit_Small = 1,
        MBS_Indoor_Unit_Medium = 2,
        MBS_Indoor_Unit_XXSmall = 4
    }
}
