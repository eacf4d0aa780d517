/*
 * Six dimmer actions valued 0 to 5 in order; STEP_UP is the default.
 */
namespace QuameTix.Protocols.DALI
{
    public enum DaliBiDimmerMode
    {
        STEP_UP,
        STEP_DOWN,
        UP,
        DOWN,
        ON,
        OFF
    }
}
