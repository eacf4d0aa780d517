/*
 * Carries a bool result for a send-command event; the parameterless constructor leaves it false.
 */
using System;

namespace QuameTix
{
    public class SendCommandEventArgs : EventArgs
    {
        public bool Result { get; set; }
        public SendCommandEventArgs(bool result)
        {
            Result = result;
        }

        public SendCommandEventArgs()
        {

        }
    }
}
