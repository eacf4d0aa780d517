/*
 * Event data carrying a single settable boolean, optionally set at construction.
 */
using System;

namespace QuameTix
{

    public class BoolEventArgs : EventArgs
    {
        public bool Value { get; set; }

        public BoolEventArgs(bool value)
        {
            Value = value;
        }

        public BoolEventArgs()
        {
        }
    }
}
