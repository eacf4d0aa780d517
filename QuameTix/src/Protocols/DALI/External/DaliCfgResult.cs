/*
 * Three results: CFG_OK is 0 and the default, CFG_PARAMS_ERR 1, CFG_NOK 2.
 */
namespace QuameTix.Protocols.DALI.External
{
    public enum DaliCfgResult
    {
        CFG_OK,
        CFG_PARAMS_ERR,
        CFG_NOK
    }
}
