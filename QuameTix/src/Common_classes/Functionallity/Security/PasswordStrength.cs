namespace QuameTix.Common_classes.Functionallity.Security
{
    /// <summary>
    /// Rating of a password shown by PasswordTextBox, from an empty one to a very strong one.
    /// </summary>
    public enum PasswordStrength
    {
        Blank,
        VeryWeak,
        Weak,
        Medium,
        Strong,
        VeryStrong
    }
}
