/*
 * Two codes: MBM is 0 and the default, MBUS is 1.
 */
namespace QuameTix.Protocols.MB.External
{
    public enum ExternalTemplateCodes {
        MBM,
        MBUS
    }
}
