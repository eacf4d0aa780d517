/*
 * Values are explicit 0 to 9 in declaration order; NONE, being 0, is the default.
 */
namespace QuameTix.Protocols.DALI
{
    public enum DaliBiMode {
        NONE = 0,
        INT = 1,
        DIMMER = 2,
        TOGGLE = 3,
        MULTIACTION = 4,
        SLIDER = 5,
        VACANCY = 6,
        OCCUPANCY = 7,
        STAIRCASE = 8,
        DAYLIGHT = 9
    }
}
