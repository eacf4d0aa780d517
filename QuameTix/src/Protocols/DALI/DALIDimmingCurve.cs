/*
 * Two curves: LOGARITHMIC is 0 and the default, LINEAR is 1.
 */
namespace QuameTix.Protocols.DALI
{
    public enum DALIDimmingCurve
    {
        LOGARITHMIC,
        LINEAR
    }
}
