using System.Linq;

namespace QuameTix.Common_classes.Functionallity.Security
{
    /// <summary>
    /// Rates a password for PasswordTextBox's strength bar.
    /// </summary>
    public static class PasswordCheck
    {
        /// <summary>
        /// One point for a length of 8 or more and one more for 12 or more, and one point for each
        /// kind of character used (lower case, upper case, digit, other). An empty password is
        /// Blank; one shorter than 6 characters is never better than VeryWeak.
        /// </summary>
        public static PasswordStrength GetPasswordStrength(string password)
        {
            if (string.IsNullOrEmpty(password))
            {
                return PasswordStrength.Blank;
            }
            if (password.Length < 6)
            {
                return PasswordStrength.VeryWeak;
            }

            int score = 0;
            if (password.Length >= 8) score++;
            if (password.Length >= 12) score++;
            if (password.Any(char.IsLower)) score++;
            if (password.Any(char.IsUpper)) score++;
            if (password.Any(char.IsDigit)) score++;
            if (password.Any(c => !char.IsLetterOrDigit(c))) score++;

            if (score <= 2) return PasswordStrength.VeryWeak;
            if (score == 3) return PasswordStrength.Weak;
            if (score == 4) return PasswordStrength.Medium;
            if (score == 5) return PasswordStrength.Strong;
            return PasswordStrength.VeryStrong;
        }
    }
}
