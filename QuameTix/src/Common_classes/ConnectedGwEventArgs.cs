using System;

namespace QuameTix.Common_classes
{
    /// <summary>
    /// Asks the multi-gateway send form which gateway row is connected. The handler sets
    /// ConnectedGateway, -1 when no row matches.
    /// </summary>
    public class ConnectedGwEventArgs : EventArgs
    {
        public int ConnectedGateway { get; set; } = -1;
    }
}
