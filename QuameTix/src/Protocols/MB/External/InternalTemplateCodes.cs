/*
 * Two codes: BAC is 0 and the default, KNX is 1.
 */
namespace QuameTix.Protocols.MB.External
{
    public enum InternalTemplateCodes {
        BAC,
        KNX
    }
}
