/*
 * Five object types valued 0 to 4; CFG is the default and DUMMY is 4.
 */
namespace QuameTix.Protocols.AHU
{
    public enum PAAHUObjectType
    {
        CFG,
        IU,
        OU,
        OU_S,
        DUMMY
    }
}
