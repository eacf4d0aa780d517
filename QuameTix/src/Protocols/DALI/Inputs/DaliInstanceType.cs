/*
 * Explicit values 1 to 4; UNKNOWN, though declared last, is 0 and the default.
 */
namespace QuameTix.Protocols.DALI.Inputs
{
    public enum DaliInstanceType {
        PUSH_BUTTONS = 1,
        ABSOLUTE_ID = 2,
        OCCUPANCY = 3,
        LIGHT = 4,
        UNKNOWN = 0
    }
}
