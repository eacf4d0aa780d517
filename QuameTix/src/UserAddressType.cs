namespace QuameTix
{
    /// <summary>
    /// Kind of a stored user address. Written as a number and read with a default of 0, so AC, the
    /// only kind older files hold, is 0.
    /// </summary>
    public enum UserAddressType
    {
        AC = 0,
        DALI = 1
    }
}
