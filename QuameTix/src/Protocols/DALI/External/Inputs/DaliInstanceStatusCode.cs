/*
 * Five status codes valued 0 to 4 in order; ERROR_ACTIVE is the default.
 */
namespace QuameTix.Protocols.DALI.External.Inputs
{
    public enum DaliInstanceStatusCode
    {
        ERROR_ACTIVE, ERROR_INACTIVE, NOERROR_ACTIVE, NOERROR_INACTIVE, UNKNOWN
    }
}
