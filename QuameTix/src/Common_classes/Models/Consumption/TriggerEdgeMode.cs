/*
 * Two edge modes: FALLING is 0 and so the default value, RISING is 1.
 */
namespace QuameTix.Common_classes.Models.Consumption
{
    public enum TriggerEdgeMode
    {
        FALLING,
        RISING,
    }
}
