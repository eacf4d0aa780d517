/*
 * NOT_DEFINED is last (2), so a default-initialized field reads CYCLIC, not NOT_DEFINED.
 */
namespace QuameTix.Protocols.PRT
{
    public enum PrtCyclingMode
    {
        CYCLIC,
        ACYCLIC,
        NOT_DEFINED
    }
}
