using System;
using System.Globalization;
using QuameTix.Enums;

namespace QuameTix.Protocols.MBUS.External
{
    public class MbusRegister
    {
        public string Description { get; set; }
        public string Scale { get; set; }
        public string Units { get; set; }
        public string Exp { get; set; }
        public int RegNum { get; set; }
        public string Tariff { get; set; }
        public string Dif { get; set; }
        public string Vif { get; set; }
        public bool HasAllParams { get; set; }
        public bool Enabled { get; set; }
        public int MeterIndex { get; set; }

        public MbusRegister()
        {

        }

        /// <summary>
        /// Returns null if the signal doesn't need conversion, otherwise returns the required conversion
        /// </summary>
        public Conversion GetConversion()
        {
            return GetConversion(0, 1);
        }

        
        public Conversion GetConversion(float param1conversion, float param2conversion)
        {
            float scale;
            // Parsing uses the invariant culture, so a Scale of "0.5" reads the same on any
            // system regardless of its decimal mark.
            if (!float.TryParse(this.Scale, NumberStyles.Float | NumberStyles.AllowThousands, CultureInfo.InvariantCulture, out scale))
            {
                return null;
            }

            // Both defaults must match for a register to skip conversion: a zero scale still
            // yields a conversion when either caller parameter differs from the (0, 1) defaults.
            if (scale == 0 && param1conversion == 0 && param2conversion == 1)
            {
                return null;
            }

            return new Conversion()
            {
                Param1 = scale + param1conversion,
                Param2 = param2conversion,
                Param3 = 0,
                Param4 = 0,
                Type = ConversionType.ARITH
            };
        }
    }
}
