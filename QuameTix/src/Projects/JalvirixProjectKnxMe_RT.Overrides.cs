/*
 * Builds the conversion tables for a KNX-to-ME gateway project and overrides the shared project
 * hooks for grid checks, row display, Excel export and gateway parameters. InitializeConversions
 * empties and refills mOperations, mFilters and mRemappings. Operations and remappings are keyed
 * by the same first argument, either 00–14 or a SIG_KNX_ME_ constant. The grid methods split each
 * table row into internal columns first and external columns after them, and hand each part to
 * mInternal or mExternal. Row display, borders and export read mExternal.MeObjects and
 * mInternal.KnxObjects by a shared index, so both lists have to stay aligned.
 */
using QuameTix.Enums;
using QuameTix.Properties;
using QuameTix.Protocols.KNX;
using QuameTix.Protocols.KNX.Internal.HVAC;
using QuameTix.Protocols.ME;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;

namespace QuameTix.Projects
{
    public partial class JalvirixProjectKnxMe_RT : IntesisProject
    {
        #region Conversion configuration
        public void InitializeConversions()
        {
            // Emptying both lists first lets the method run again without piling up duplicate
            // entries.
            mOperations.Clear();
            mFilters.Clear();

            // Each call adds one operation keyed by its first argument. LUT_REMAP entries carry a
            // sequential number from 0 to 31 in the third slot, and the fourth slot varies between
            // 0, 1, 2 and 4.
            mOperations.Add(JalvirixConversion.CreateConversion(00, ConversionType.LUT_REMAP, 0, 0, 0, 0));
            mOperations.Add(JalvirixConversion.CreateConversion(01, ConversionType.LUT_REMAP, 1, 0, 0, 0));
            mOperations.Add(JalvirixConversion.CreateConversion(02, ConversionType.LUT_REMAP, 2, 0, 0, 0));
            mOperations.Add(JalvirixConversion.CreateConversion(03, ConversionType.LUT_REMAP, 3, 4, 0, 0));
            mOperations.Add(JalvirixConversion.CreateConversion(04, ConversionType.LUT_REMAP, 4, 4, 0, 0));
            mOperations.Add(JalvirixConversion.CreateConversion(05, ConversionType.LUT_REMAP, 5, 0, 0, 0));
            mOperations.Add(JalvirixConversion.CreateConversion(06, ConversionType.LUT_REMAP, 6, 4, 0, 0));
            mOperations.Add(JalvirixConversion.CreateConversion(07, ConversionType.LUT_REMAP, 7, 4, 0, 0));
            mOperations.Add(JalvirixConversion.CreateConversion(08, ConversionType.LUT_REMAP, 8, 4, 0, 0));

            mOperations.Add(JalvirixConversion.CreateConversion(09, ConversionType.LUT_REMAP, 9, 4, 0, 0));
            mOperations.Add(JalvirixConversion.CreateConversion(10, ConversionType.LUT_REMAP, 10, 4, 0, 0));
            mOperations.Add(JalvirixConversion.CreateConversion(11, ConversionType.LUT_REMAP, 11, 2, 0, 0));
            mOperations.Add(JalvirixConversion.CreateConversion(12, ConversionType.LUT_REMAP, 12, 2, 0, 0));
            mOperations.Add(JalvirixConversion.CreateConversion(13, ConversionType.LUT_REMAP, 13, 4, 0, 0));
            mOperations.Add(JalvirixConversion.CreateConversion(14, ConversionType.LUT_REMAP, 14, 4, 0, 0));

            mOperations.Add(JalvirixConversion.CreateConversion(SIG_KNX_ME_S_HEATMODE_IC, ConversionType.LUT_REMAP, 15, 4, 0, 0));
            mOperations.Add(JalvirixConversion.CreateConversion(SIG_KNX_ME_C_COOLMODE_IC, ConversionType.LUT_REMAP, 16, 1, 0, 0));
            mOperations.Add(JalvirixConversion.CreateConversion(SIG_KNX_ME_S_COOLMODE_IC, ConversionType.LUT_REMAP, 17, 0, 0, 0));

            mOperations.Add(JalvirixConversion.CreateConversion(SIG_KNX_ME_C_FANMODE_IC, ConversionType.LUT_REMAP, 18, 1, 0, 0));
            mOperations.Add(JalvirixConversion.CreateConversion(SIG_KNX_ME_S_FANMODE_IC, ConversionType.LUT_REMAP, 19, 0, 0, 0));
            mOperations.Add(JalvirixConversion.CreateConversion(SIG_KNX_ME_C_DRYMODE_IC, ConversionType.LUT_REMAP, 20, 1, 0, 0));
            mOperations.Add(JalvirixConversion.CreateConversion(SIG_KNX_ME_S_DRYMODE_IC, ConversionType.LUT_REMAP, 21, 0, 0, 0));

            mOperations.Add(JalvirixConversion.CreateConversion(SIG_KNX_ME_S_AUTOHEATMODE_IC, ConversionType.LUT_REMAP, 22, 1, 0, 0));
            mOperations.Add(JalvirixConversion.CreateConversion(SIG_KNX_ME_S_AUTOCOOLMODE_IC, ConversionType.LUT_REMAP, 23, 0, 0, 0));

            mOperations.Add(JalvirixConversion.CreateConversion(SIG_KNX_ME_C_SBACKMODE_IC, ConversionType.LUT_REMAP, 24, 4, 0, 0));
            mOperations.Add(JalvirixConversion.CreateConversion(SIG_KNX_ME_S_SBACKMODE_IC, ConversionType.LUT_REMAP, 25, 2, 0, 0));
            mOperations.Add(JalvirixConversion.CreateConversion(SIG_KNX_ME_S_SBACK_HEATMODE_IC, ConversionType.LUT_REMAP, 26, 2, 0, 0));
            mOperations.Add(JalvirixConversion.CreateConversion(SIG_KNX_ME_S_SBACK_COOLMODE_IC, ConversionType.LUT_REMAP, 27, 0, 0, 0));

            mOperations.Add(JalvirixConversion.CreateConversion(SIG_KNX_ME_C_MODE_LS, ConversionType.LUT_REMAP, 28, 0, 0, 0));
            mOperations.Add(JalvirixConversion.CreateConversion(SIG_KNX_ME_S_MODE_LS, ConversionType.LUT_REMAP, 29, 0, 0, 0));

            // This key uses ARITH with the operand pair 0 and 3600, although a LUT_REMAP remapping
            // is still registered under the same key further down.
            mOperations.Add(JalvirixConversion.CreateConversion(SIG_KNX_ME_C_AUTOMODE_LS, ConversionType.ARITH, 0, 3600, 0, 0));
            mOperations.Add(JalvirixConversion.CreateConversion(SIG_KNX_ME_S_AUTOMODE_LS, ConversionType.LUT_REMAP, 30, 0, 0, 0));

            mOperations.Add(JalvirixConversion.CreateConversion(SIG_KNX_ME_C_RECOVMODE_LS, ConversionType.LUT_REMAP, 31, 0, 0, 0));
            // Both ARITH entries have 1 in the fourth slot, and the third slot holds 3 here and -3
            // for the bypass key below.
            mOperations.Add(JalvirixConversion.CreateConversion(SIG_KNX_ME_S_RECOVMODE_LS, ConversionType.ARITH, 3, 1, 0, 0));

            mOperations.Add(JalvirixConversion.CreateConversion(SIG_KNX_ME_C_BYPASSMODE_LS, ConversionType.ARITH, -3, 1, 0, 0));

            #region Remapping configuration
            // Remappings are cleared on their own, so this list is also rebuilt from scratch on
            // every call.
            mRemappings.Clear();

            // The second argument is the entry count, and both arrays must hold exactly that many
            // values because values pair up by position. Here 0, 1, 3, 9 and 14 pair with 0, 1, 4,
            // 3 and 2, so 9 pairs with 3.
            mRemappings.Add(JalvirixConversion.CreateRemapping(00, 5, 0, 0,  new float[] { 0, 1, 3, 9, 14 } , new float[] { 0, 1, 4, 3, 2 }));
            mRemappings.Add(JalvirixConversion.CreateRemapping(01, 4, 0, 0,  new float[] { 1, 2, 3, 4 }      , new float[] { 1, 2, 3, 4 }));
            mRemappings.Add(JalvirixConversion.CreateRemapping(02, 5, 0, 0,  new float[] { 1, 2, 3, 4, 5 }   , new float[] { 1, 2, 3, 4, 5 }));
            mRemappings.Add(JalvirixConversion.CreateRemapping(03, 2, 0, 0,  new float[] { 1, 0 }            , new float[] { 0, 1 }));
            mRemappings.Add(JalvirixConversion.CreateRemapping(04, 2, 0, 0,  new float[] { 1, 0 }            , new float[] { 6, 1 }));
            mRemappings.Add(JalvirixConversion.CreateRemapping(05, 2, 0, 0,  new float[] { 0, 1 }            , new float[] { 4, 1 }));

            // new float[1] is a one-element array holding 0, so this entry pairs 1 with 0 and
            // matches the later single-entry tables in shape.
            mRemappings.Add(JalvirixConversion.CreateRemapping(06, 1, 0, 0,   new float[] { 1 },                 new float[1]));
            mRemappings.Add(JalvirixConversion.CreateRemapping(07, 1, 0, 0,   new float[] { 1 },                 new float[] {1}));
            mRemappings.Add(JalvirixConversion.CreateRemapping(08, 1, 0, 0,   new float[] { 1 },                 new float[] {4}));
            mRemappings.Add(JalvirixConversion.CreateRemapping(09, 1, 0, 0,   new float[] { 1 },                 new float[] {3}));
            mRemappings.Add(JalvirixConversion.CreateRemapping(10, 1, 0, 0,   new float[] { 1 },                 new float[] {2}));

            // Two different values, 5 and 1, both pair with 1, so the mapping runs many-to-one in
            // this direction.
            mRemappings.Add(JalvirixConversion.CreateRemapping(11, 2, 0, 0,  new float[] { 5, 1 },             new float[] { 1, 1 }));
            mRemappings.Add(JalvirixConversion.CreateRemapping(12, 2, 0, 0,  new float[] { 6, 4 },             new float[] { 1, 1 }));

            mRemappings.Add(JalvirixConversion.CreateRemapping(13, 1, 0, 0,   new float[] { 1 },                 new float[] {7}));
            mRemappings.Add(JalvirixConversion.CreateRemapping(14, 1, 0, 0,   new float[] { 1 },                 new float[] {8}));

            mRemappings.Add(JalvirixConversion.CreateRemapping(SIG_KNX_ME_S_HEATMODE_IC, 1, 0, 0,  new float[] { 1 },                 new float[] {9}));

            // The C_ and S_ tables for the same mode put the step numbers on opposite sides. Here
            // 37, 62, 87 and 100 pair with steps 1 to 4, and the S_ table below pairs steps 1 to 4
            // with 25, 50, 75 and 100.
            mRemappings.Add(JalvirixConversion.CreateRemapping(SIG_KNX_ME_C_COOLMODE_IC, 4, 0, 0,    new float[] { 37, 62, 87, 100 },    new float[] {1, 2, 3, 4}));
            mRemappings.Add(JalvirixConversion.CreateRemapping(SIG_KNX_ME_S_COOLMODE_IC, 4, 0, 0,    new float[] { 1, 2, 3, 4 },          new float[] {25, 50, 75, 100}));

            mRemappings.Add(JalvirixConversion.CreateRemapping(SIG_KNX_ME_C_FANMODE_IC, 3, 0, 0,    new float[] { 49, 82, 100 },       new float[] {1, 2, 3}));
            mRemappings.Add(JalvirixConversion.CreateRemapping(SIG_KNX_ME_S_FANMODE_IC, 3, 0, 0,    new float[] { 1, 2, 3 },            new float[] {33, 67, 100}));

            mRemappings.Add(JalvirixConversion.CreateRemapping(SIG_KNX_ME_C_DRYMODE_IC, 2, 0, 0,    new float[] { 74, 100 },        new float[] {1, 2}));
            mRemappings.Add(JalvirixConversion.CreateRemapping(SIG_KNX_ME_S_DRYMODE_IC, 2, 0, 0,    new float[] { 1, 2 },           new float[] {50, 100}));
            mRemappings.Add(JalvirixConversion.CreateRemapping(SIG_KNX_ME_S_AUTOHEATMODE_IC, 5, 0, 0, new float[] { 30, 50, 70, 90, 100 }, new float[] {1, 2, 3, 4, 5}));

            mRemappings.Add(JalvirixConversion.CreateRemapping(SIG_KNX_ME_S_AUTOCOOLMODE_IC, 5, 0, 0, new float[] { 1, 2, 3, 4, 5 }, new float[] { 20, 40, 60, 80, 100 }));
            mRemappings.Add(JalvirixConversion.CreateRemapping(SIG_KNX_ME_C_SBACKMODE_IC, 1, 0, 0,   new float[] { 1 },                     new float[] { 5 }));

            mRemappings.Add(JalvirixConversion.CreateRemapping(SIG_KNX_ME_S_SBACKMODE_IC, 3, 0, 0,   new float[] { 0, 5, 6 },               new float[] { 1, 1, 1 }));
            mRemappings.Add(JalvirixConversion.CreateRemapping(SIG_KNX_ME_S_SBACK_HEATMODE_IC, 3, 0, 0,   new float[] { 7, 8, 9 },               new float[] { 1, 1, 1 }));
            // The first five positions pair each value with itself, and only the last one differs:
            // 5 pairs with 7.
            mRemappings.Add(JalvirixConversion.CreateRemapping(SIG_KNX_ME_S_SBACK_COOLMODE_IC, 6, 0, 0,    new float[] { 0,  1 ,   2,   3,   4,   5 }, new float[] { 0,  1 ,   2,   3,   4 , 7 }));

            // Ten values collapse onto six, so 0, 5 and 6 all pair with 0, and 7, 8 and 9 all pair
            // with 5.
            mRemappings.Add(JalvirixConversion.CreateRemapping(SIG_KNX_ME_C_MODE_LS, 10, 0, 0,   new float[] { 0, 5, 6, 1, 2, 3, 4, 7, 8, 9 }, new float[] { 0, 0, 0, 1, 2, 3, 4, 5, 5, 5 }));
            // These pairs are those of table 00 with the two lists swapped: table 00 pairs 9 with
            // 3 and 14 with 2, and this one pairs 3 with 9 and 2 with 14. The extra values 5 and 6
            // both pair with 0.
            mRemappings.Add(JalvirixConversion.CreateRemapping(SIG_KNX_ME_S_MODE_LS, 7,  0, 0, new float[] { 0, 5, 6, 1,  4,  3, 2 },       new float[] { 0, 0, 0, 1,  3,  9, 14 }));
            mRemappings.Add(JalvirixConversion.CreateRemapping(SIG_KNX_ME_C_AUTOMODE_LS, 6, 0, 0, new float[] { 0, 1, 2, 3, 4, 5 }, new float[] { 4, 2, 3, 1, 0, 7 }));
            mRemappings.Add(JalvirixConversion.CreateRemapping(SIG_KNX_ME_S_AUTOMODE_LS, 10, 0, 0, new float[] { 0, 5, 6, 1, 2, 3, 4, 7, 8, 9 }, new float[] { 4, 4, 4, 3, 1, 2, 0, 5, 5, 5 }));
            #endregion Remapping configuration
        }
        #endregion Conversion configuration

        #region Internal methods
        /// <summary>
        /// Returns true when the row at objIndex belongs to a different G50ID or GroupID than the
        /// row at lastIndex. An objIndex equal to MeObjects.Count, one past the last row, returns
        /// false.
        /// </summary>
        public override bool IncludeTableBorder(int objIndex, int lastIndex)
        {
            // Any other out-of-range index throws inside the try. The catch logs the exception and
            // returns false, so no border is drawn.
            try
            {
                // Different G50 or different line
                if (objIndex == mExternal.MeObjects.Count)
                    return false;
                else if (mExternal.MeObjects[objIndex].G50ID != mExternal.MeObjects[lastIndex].G50ID || mExternal.MeObjects[objIndex].GroupID != mExternal.MeObjects[lastIndex].GroupID)
                    return true;
                else
                    return false;
            }
            catch (Exception e)
            {
                SessionLog.WriteError(e);
                return false;
            }
        }

        /// <summary>
        /// Passes the edited row straight to the internal protocol side, which sets isCorrect and
        /// returns the row.
        /// </summary>
        public override DataGridViewRow CheckInternalRow(DataGridViewRow tempDataRow, int indexChanged, ref bool isCorrect)
        {
            return mInternal.CheckThisRow(tempDataRow, indexChanged, ref isCorrect);
        }

        /// <summary>
        /// Same as CheckInternalRow, but the external side receives the row.
        /// </summary>
        public override DataGridViewRow CheckExternalRow(DataGridViewRow tempDataRow, int indexChanged, ref bool isCorrect)
        {
            return mExternal.CheckThisRow(tempDataRow, indexChanged, ref isCorrect);
        }

        /// <summary>
        /// Columns are laid out internal first and external next. With 5 internal and 7 external
        /// columns, column 6 is checked by mExternal as its column 1.
        /// </summary>
        public override bool ValidateCell(int colIndex, int rowIndex, object formattedValue, out string errorMessage)
        {
            // Set before any branch so that every path leaves the out parameter assigned,
            // including the fall-through.
            errorMessage = "";

            // Is an internal cell
            if (colIndex < mInternal.ColumnsCount)
                return mInternal.CheckAllowedValue(colIndex, rowIndex, formattedValue, out errorMessage, out RowValidation _);

            // Is an external cell
            else if (colIndex >= mInternal.ColumnsCount && colIndex < mInternal.ColumnsCount + mExternal.ColumnsCount)
                return mExternal.CheckAllowedValue(colIndex - mInternal.ColumnsCount, rowIndex, formattedValue, out errorMessage, out RowValidation _);

            // Columns past both column ranges are accepted with an empty message.
            return true;
        }
        #endregion Internal methods

        #region Appearance

        /// <summary>
        /// objCfgId indexes both the ME and the KNX object lists. With HideDisabledRows set, a row
        /// shows only when the external device and the internal KNX object are both enabled.
        /// Otherwise every row is shown.
        /// </summary>
        internal override void ApplyRowVisualization(DataGridViewRow row, int objCfgId)
        {
            // Internal and external cells
            if (HideDisabledRows)
                row.Visible = mExternal.IsEnabledDevice(mExternal.MeObjects[objCfgId]) && mInternal.KnxObjects[objCfgId].Enabled;
            else row.Visible = true;
        }
        #endregion Appearance

        #region Export/Import projects methods
        internal override bool AddSpecificExcelSignalValues(int signalIndex, out List<string> values)
        {
            // The order is specific index first, then internal index, matching the two headers
            // from AddSpecificExcelColumnValues. Changing one list without the other misaligns the
            // export columns.
            values = new List<string> { mExternal.MeObjects[signalIndex].SignalSpecIndex.ToString(), mExternal.MeObjects[signalIndex].SignalIndex.ToString() };
            return true;
        }

        internal override bool AddSpecificExcelColumnValues(out List<string> values)
        {
            // These two headers are appended for this project type, and the method always reports
            // success.
            values = new List<string> { "Sig Specific Index", "Sig Internal Index" };
            return true;
        }
        #endregion

        #region Export methods overriden
        internal override bool GetEnabledResetConsumptions()
        {
            // Reset of consumptions counts as enabled only when the consumption function is on and
            // its restart flag is also set.
            return mExternal.ConsumptionFunc.Enabled && mExternal.ConsumptionFunc.EnableRestartConsumption;
        }
        #endregion

        #region Project Parameters

        public override bool HasGatewayImage => true;

        public override bool HasModelSelector => true;

        public override bool HasGatewayInformation => true;

        public override bool HasSupportedLicenses => true;

        public override bool HasSupportedOrderCodes => true;

        public override string GetImagePath => null;

        /// <summary>
        /// A single line of gateway information text, returned as a new array on each read.
        /// </summary>
        public override string[] GetInformationGateway 
            => new string[] { "*Some extra features are only available for S700 products" };

        /// <summary>
        /// Licenses come from the external side, queried for the RT_AIR platform regardless of the
        /// template flag.
        /// </summary>
        public override string[] GetAvailableLicense(bool isDualTemplate = false) 
            => mExternal.GetAvailableLicense(PlatformGw.RT_AIR);

        /// <summary>
        /// A fixed list of six order codes, the same whatever argument is passed.
        /// </summary>
        public override string[] GetOrderCodes(bool isDualTemplate = false) 
            => new string[] { "IN770AIRXXSO000", "IN770AIR00SO000", "IN770AIR00MO000", "IN770MITXXSO000", "IN770MIT00SO000", "IN770MIT00MO000" };

        #endregion

        #region Module specific methods

        /// <summary>
        /// Parses the text as a decimal integer and maps 1, 2 and 4 to license names. Any other
        /// number, for example "3", comes back as given. Text that does not parse, such as "0x01"
        /// with its hex prefix, also comes back unchanged.
        /// </summary>
        internal static string GetLicenseString(string appLicense)
        {
            if(int.TryParse(appLicense, out int appLicenseValue))
            {
                switch(appLicenseValue)
                {
                    case 0x01: return "Small";
                    case 0x02: return "Medium";
                    case 0x04: return "XXS";
                    default: return appLicense;
                }
            }
            else return appLicense;
        }

        #endregion

        /// <summary>
        /// A value type that groups one group-address string with three integer indexes.
        /// </summary>
        private struct UserGroupAddress
        {
            public string groupAddress;
            public int controllerIdx;
            public int groupIdx;
            public int signalIdx;
        }
    }
}
