/*
 * Event data holding an arbitrary argument array passed at construction.
 */
using System;

namespace QuameTix
{

    public class MyEventArgs : EventArgs
    {
        public MyEventArgs(params object[] args)
        {
            Args = args;
        }

        public object[] Args { get; set; }
    }
}
