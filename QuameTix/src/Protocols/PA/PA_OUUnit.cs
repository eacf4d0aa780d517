/*
 * Pairs an outdoor unit address with a meter index, which starts at -1. UpdateMeterIndex copies
 * the meter index from a consumption function's assignments when one matches both the line and
 * this address.
 */
using QuameTix.Common_classes;
using QuameTix.Common_classes.Models.Consumption;

namespace QuameTix.Protocols.PA
{
    public class PA_OUUnit
    {
        public int Address { get; set; }
        public int MeterIndex { get; set; } = -1;

        public PA_OUUnit(PA_OUUnit baseObject)
        {
            Address = baseObject.Address;
            MeterIndex = baseObject.MeterIndex;
        }

        public PA_OUUnit()
        {
            MeterIndex = -1;
            Address = -1;
        }
        internal void UpdateMeterIndex(ConsumptionFunction _consumptionFunc, int line)
        {
            if (_consumptionFunc != null && _consumptionFunc.Enabled)
            {
                foreach (MeterAssignment assignment in _consumptionFunc.Assignments)
                {
                    // The loop does not stop at a match, so when several assignments match, the
                    // last one in list order wins. If none match, or the function is null or
                    // disabled, MeterIndex keeps its current value.
                    if (assignment.Line == line && assignment.OUIndex == Address)
                    {
                        MeterIndex = assignment.MeterIndex;
                    }
                }
            }
        }
    }
}
