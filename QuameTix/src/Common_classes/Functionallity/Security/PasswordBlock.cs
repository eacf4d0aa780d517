using System;
using QuameTix.Properties;

namespace QuameTix.Common_classes.Functionallity.Security
{
    /// <summary>
    /// Counts the refused logins to one gateway address. After MAX_ATTEMPTS refusals in a row the
    /// address is blocked for BLOCK_MINUTES: frmMain then refuses to send its password again until
    /// the time has passed. A successful login resets the count.
    /// </summary>
    public class PasswordBlock
    {
        public const int MAX_ATTEMPTS = 3;
        public const int BLOCK_MINUTES = 5;

        public string IPAddress { get; private set; }
        public int Port { get; private set; }
        public int Attempts { get; private set; }
        public bool Blocked { get; private set; }
        public DateTime BlockedUntil { get; private set; }

        public PasswordBlock(string ipAddress, int port)
        {
            IPAddress = ipAddress;
            Port = port;
        }

        /// <summary>
        /// Returns false, with the text to show, while the block still applies. Once the time
        /// has passed the block is lifted and it returns true.
        /// </summary>
        public bool GetMessageBlock(out string message)
        {
            message = "";
            if (!Blocked)
            {
                return true;
            }
            TimeSpan left = BlockedUntil - DateTime.Now;
            if (left <= TimeSpan.Zero)
            {
                ResetValues();
                return true;
            }
            message = string.Format(Resources.message_passwordBlocked, IPAddress, (int)Math.Ceiling(left.TotalMinutes));
            return false;
        }

        /// <summary>
        /// Counts a refused login. The refusal text is kept and the attempts left are added to it;
        /// the last one replaces it with the block text.
        /// </summary>
        public void ManageAttempts(ref string message)
        {
            Attempts++;
            if (Attempts >= MAX_ATTEMPTS)
            {
                Blocked = true;
                BlockedUntil = DateTime.Now.AddMinutes(BLOCK_MINUTES);
                GetMessageBlock(out message);
            }
            else
            {
                message += Environment.NewLine + string.Format(Resources.message_passwordAttemptsLeft, MAX_ATTEMPTS - Attempts, BLOCK_MINUTES);
            }
        }

        public void ResetValues()
        {
            Attempts = 0;
            Blocked = false;
            BlockedUntil = DateTime.MinValue;
        }
    }
}
