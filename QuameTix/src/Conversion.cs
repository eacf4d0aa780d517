/*
 * Holds one conversion entry (a type, an index, four float parameters and a flag) that can be
 * copied field by field and compared by value.
 */
using QuameTix.Enums;

namespace QuameTix
{
    public class Conversion
    {

        #region Properties

        /// <summary>
        /// Properties
        /// </summary>
        public string Description { get; set; }
        public int Index { get; set; }
        public ConversionType Type { get; set; }
        public float Param1 { get; set; }
        public float Param2 { get; set; }
        public float Param3 { get; set; }
        public float Param4 { get; set; }
        public bool IsLastConversion { get; set; }

        #endregion Properties


        #region Constructors

        /// <summary>
        /// Copy constructor; it delegates to CopyFrom, so a null argument throws there.
        /// </summary>
        public Conversion(Conversion baseObj)
        {
            CopyFrom(baseObj);
        }

        public Conversion()
        {
        }

        #endregion Constructors


        #region Methods

        /// <summary>
        /// Copies all eight properties. A property added to the class must also be added here and
        /// to IsEqual, or copies and comparisons will miss it.
        /// </summary>
        public void CopyFrom(Conversion baseObject)
        {
            Description = baseObject.Description;
            Index = baseObject.Index;
            Type = baseObject.Type;
            Param1 = baseObject.Param1;
            Param2 = baseObject.Param2;
            Param3 = baseObject.Param3;
            Param4 = baseObject.Param4;
            IsLastConversion = baseObject.IsLastConversion;
        }

        public bool IsEqual(Conversion expectedConv)
        {
            // Comparison is exact, floats included: 0.1f and 0.1000001f differ, and a NaN
            // parameter makes the result false even against a copy of itself.
            if (Description != expectedConv.Description
                || Index != expectedConv.Index
                || Type != expectedConv.Type
                || Param1 != expectedConv.Param1
                || Param2 != expectedConv.Param2
                || Param3 != expectedConv.Param3
                || Param4 != expectedConv.Param4
                || IsLastConversion != expectedConv.IsLastConversion)
            {
                return false;
            }
            return true;
        }
        #endregion Methods

    }
}
