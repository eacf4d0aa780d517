namespace QuameTix.Protocols.OCPP
{
    /// <summary>
    /// Where the OCPP central system of the chargers is. The form offers two choices: the BMS,
    /// through the gateway's Modbus server (the gateway works standalone as the central system),
    /// or an external central system. The project files store the value as an integer, 0 being
    /// the BMS.
    /// </summary>
    public enum OCPPWorkingMode
    {
        BMS = 0,
        EXTERNAL = 1,
        /// <summary>
        /// The gateway is the central system itself: the same mode as BMS.
        /// </summary>
        STANDALONE = BMS,
        /// <summary>
        /// The Modbus server acts as the OCPP central system: the same mode as BMS.
        /// </summary>
        MB_SERVER_AS_OCPP_CENTRAL_SYSTEM = BMS
    }
}
