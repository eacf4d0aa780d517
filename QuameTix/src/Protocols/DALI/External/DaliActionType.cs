/*
 * Seven action types valued 0 to 6; LEVEL is the default and NONE is 6.
 */
namespace QuameTix.Protocols.DALI.External
{
    public enum DaliActionType
    {
        LEVEL,
        SCENE,
        DIM,
        GOTOMAX,
        GOTOMIN,
        OFF,
        NONE
    }
}
