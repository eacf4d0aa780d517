namespace QuameTix.Protocols.SM
{
    /// <summary>
    /// Signal of an energy meter in its external ID (JalvirixSM.ConstructSMExternalID): the pulse
    /// count of a binary-input meter, or the reading of a Modbus meter, which the gateway divides
    /// among the units assigned to it.
    /// </summary>
    public enum SM_FIELD_TYPE
    {
        ENERGY_METER = JalvirixSM.SIGNAL_ENERGY_CONS_INPUT_INC,
        MBM_TO_DIVIDE = JalvirixSM.SIGNAL_ENERGY_CONS_INPUT_ABS
    }
}
