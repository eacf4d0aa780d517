/*
 * OK is declared last with value 3; LICENSE is 0, the default value.
 */
namespace QuameTix.Protocols.OCPP
{
    public enum OcppValidations
    {
        LICENSE,
        VERSION,
        IDENTIFIER,
        OK
    }
}
