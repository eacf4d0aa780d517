/*
 * OCPP validation outcomes. OK comes last, so the default value is LICENSE.
 */
namespace QuameTix.Protocols.OCPP {
    public enum OCPP_Validations{
        LICENSE,
        VERSION,
        OK
    }

}
