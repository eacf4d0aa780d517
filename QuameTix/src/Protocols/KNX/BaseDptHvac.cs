/*
 * DPT_5X_LEG_ME takes 2 implicitly and the next four are set to 2, so five names share the value
 * 2.
 */
namespace QuameTix.Protocols.KNX
{
    public enum BaseDptHvac
    {
        DPT_20105,
        DPT_5X,
        DPT_5X_LEG_ME,
        DPT_5X_LEG_SM = 2,
        DPT_5X_LEG_PA = 2,
        DPT_5X_LEG_LG = 2,
        DPT_5X_LEG_MH = 2
    }
}
