/*
 * Seven group kinds, numbered 0 to 6 in declaration order; IC is the default value.
 */
namespace QuameTix.Protocols.ME
{
    public enum MEGroupType
    {
        IC,
        LC,
        FU,
        BU,
        WH,
        CEH,
        SYS_COMPONENT
    }
}
