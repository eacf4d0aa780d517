/*
 * Three pulse options valued 0 to 2 in order; PULSE_0_1_KW, being 0, is the default.
 */
namespace QuameTix.Common_classes.Models.Consumption
{
    public enum PulseMesurement
    {
        PULSE_0_1_KW,
        PULSE_1_KW,
        PULSE_10_KW,
    }
}
