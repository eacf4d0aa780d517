/*
 * Three outcomes numbered 0 to 2; FAIL is 0, the default value.
 */
namespace QuameTix.Protocols.PRT.External
{
    public enum GsdError
    {
        FAIL,
        MISSING_PARAMS,
        NO_ERROR
    }
}
