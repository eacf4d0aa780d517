/*
 * Two switch modes: LEVEL is 0 and the default, SCENE is 1.
 */
namespace QuameTix.Protocols.DALI
{
    public enum DaliBiSwitchMode
    {
        LEVEL,
        SCENE
    }
}
