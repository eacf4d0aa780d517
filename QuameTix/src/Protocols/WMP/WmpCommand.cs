namespace QuameTix.Protocols.WMP
{
    /// <summary>
    /// HWP Commands
    /// </summary>
    public enum WmpCommand
    {
        /// <summary>
        /// Request a data packet from the HW (APP -> BOX).
        /// </summary>
        GET,
        /// <summary>
        /// Injection of a new data packet into the HW (APP -> BOX).
        /// </summary>
        SET,
        /// <summary>
        /// Sends the HW data packet (BOX -> APP).
        /// This is either a response to a GET data request, or as a result of a change on the HW (Event).
        /// </summary>
        GET_SET,
        /// <summary>
        /// Like GET_SET, and the HW also reports the signal's alarm state (BOX -> APP).
        /// </summary>
        GET_SET_WITH_ALARM,
        /// <summary>
        /// No known command; such an object is still treated as readable.
        /// </summary>
        UNKNOWN
    }
}
