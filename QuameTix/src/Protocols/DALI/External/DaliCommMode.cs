/*
 * Thirty-three states valued 0 to 32 in declaration order; IDLE is 0 and the default. Every other
 * state pairs a plain member with a _START member, e.g. GETTYPE is 17 and GETTYPE_START is 18. For
 * the reset pair the _START member comes first: SET_START_RESET is 31 and SET_RESET is 32.
 */
namespace QuameTix.Protocols.DALI.External
{
    public enum DaliCommMode
    {
        IDLE,
        SCAN_ECG,
        SCAN_INST,
        SCAN_START_ECG,
        SCAN_START_INST,
        GETCFG_ECG,
        GETCFG_START_ECG,
        GETCFG_INST,
        GETCFG_START_INST,
        SETCFG_ECG,
        SETCFG_START_ECG,
        SETCFG_INST,
        SETCFG_START_INST,
        GETSTATUS_ECG,
        GETSTATUS_START_ECG,
        GETSTATUS_INST,
        GETSTATUS_START_INST,
        GETTYPE,
        GETTYPE_START,
        SETSA_ECG,
        SETSA_START_ECG,
        SETSA_INST,
        SETSA_START_INST,
        WINK,
        WINK_START,
        IDENTIFY,
        IDENTIFY_START,
        INPVAL,
        INPVAL_START,
        GET_INST,
        GET_INST_START,
        SET_START_RESET,
        SET_RESET
    }
}
