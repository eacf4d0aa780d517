/*
 * Two types: V4 is 0 and the default, V6 is 1.
 */
namespace QuameTix.Protocols.MD.Models
{
    public enum MdType
    {
        V4,
        V6
    }
}
