using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Windows.Forms;

namespace QuameTix.Protocols.LON
{
    /// <summary>
    /// Network variable types and texts of the LON side. A type is picked in the grid as
    /// "number: name" for a single-item SNVT ("105: SNVT_temp_p"), "number: name.item" for one item
    /// of a structured SNVT ("95: SNVT_switch.state") and "0: name" for a user type (UNVT), so
    /// number 0 always means "item of UnvtCollection". "-" is no type.
    /// Every item decodes as value = A * 10^B * (raw + C).
    /// </summary>
    public static class IntesisLon
    {
        /// <summary>
        /// SNVT number that stands for a user-defined type (UNVT).
        /// </summary>
        public const int UNVT_NUMBER = 0;

        private const string NO_TYPE_STRING = "-";

        private const string READ_STRING = "0: Read";
        private const string WRITE_STRING = "1: Write";
        private const string READWRITE_STRING = "2: Read/Write";

        /// <summary>
        /// Texts of the UNVT data type combo, in SnvtDataType order (the UNVT manager casts the
        /// selected index to the enum).
        /// </summary>
        private static readonly string[] DATA_TYPE_STRINGS =
        {
            "8 bit signed",
            "8 bit unsigned",
            "16 bit signed",
            "16 bit unsigned",
            "32 bit signed",
            "32 bit unsigned",
            "32 bit float",
            "Bit fields"
        };

        #region SNVT table

        /// <summary>
        /// Builds the table of standard network variable types the gateway decodes: each item
        /// gives its byte offset in the variable, its data type and its scaling. Bit-field items
        /// give the bit offset (counted from the most significant bit of their byte, in
        /// declaration order) and the bit length. A new list is made on every call.
        /// </summary>
        public static List<Lon_Snvt> PopulateSNVTTable()
        {
            List<Lon_Snvt> table = new List<Lon_Snvt>();

            AddScalar(table, 1, "SNVT_amp", SnvtDataType.BIT16_SIG, 1, -1, 0);
            AddScalar(table, 2, "SNVT_amp_mil", SnvtDataType.BIT16_SIG, 1, -1, 0);
            AddScalar(table, 3, "SNVT_angle", SnvtDataType.BIT16_UNSIG, 1, -3, 0);
            AddScalar(table, 4, "SNVT_angle_vel", SnvtDataType.BIT16_SIG, 1, -1, 0);
            AddScalar(table, 5, "SNVT_btu_kilo", SnvtDataType.BIT16_UNSIG, 1, 0, 0);
            AddScalar(table, 6, "SNVT_btu_mega", SnvtDataType.BIT16_UNSIG, 1, 0, 0);
            AddScalar(table, 7, "SNVT_char_ascii", SnvtDataType.BIT8_UNSIG, 1, 0, 0);
            AddScalar(table, 8, "SNVT_count", SnvtDataType.BIT16_UNSIG, 1, 0, 0);
            AddScalar(table, 9, "SNVT_count_inc", SnvtDataType.BIT16_SIG, 1, 0, 0);
            AddScalar(table, 13, "SNVT_elec_kwh", SnvtDataType.BIT16_UNSIG, 1, 0, 0);
            AddScalar(table, 14, "SNVT_elec_whr", SnvtDataType.BIT16_UNSIG, 1, -1, 0);
            AddScalar(table, 15, "SNVT_flow", SnvtDataType.BIT16_UNSIG, 1, 0, 0);
            AddScalar(table, 16, "SNVT_flow_mil", SnvtDataType.BIT16_UNSIG, 1, 0, 0);
            AddScalar(table, 17, "SNVT_length", SnvtDataType.BIT16_UNSIG, 1, -1, 0);
            AddScalar(table, 18, "SNVT_length_kilo", SnvtDataType.BIT16_UNSIG, 1, -1, 0);
            AddScalar(table, 19, "SNVT_length_micr", SnvtDataType.BIT16_UNSIG, 1, -1, 0);
            AddScalar(table, 20, "SNVT_length_mil", SnvtDataType.BIT16_UNSIG, 1, -1, 0);
            AddScalar(table, 21, "SNVT_lev_cont", SnvtDataType.BIT8_UNSIG, 5, -1, 0);
            AddScalar(table, 22, "SNVT_lev_disc", SnvtDataType.BIT8_SIG, 1, 0, 0);
            AddScalar(table, 23, "SNVT_mass", SnvtDataType.BIT16_UNSIG, 1, -1, 0);
            AddScalar(table, 24, "SNVT_mass_kilo", SnvtDataType.BIT16_UNSIG, 1, -1, 0);
            AddScalar(table, 25, "SNVT_mass_mega", SnvtDataType.BIT16_UNSIG, 1, -1, 0);
            AddScalar(table, 26, "SNVT_mass_mil", SnvtDataType.BIT16_UNSIG, 1, -1, 0);
            AddScalar(table, 27, "SNVT_power", SnvtDataType.BIT16_UNSIG, 1, -1, 0);
            AddScalar(table, 28, "SNVT_power_kilo", SnvtDataType.BIT16_UNSIG, 1, -1, 0);
            AddScalar(table, 29, "SNVT_ppm", SnvtDataType.BIT16_UNSIG, 1, 0, 0);
            AddScalar(table, 30, "SNVT_press", SnvtDataType.BIT16_SIG, 1, -1, 0);
            AddScalar(table, 31, "SNVT_res", SnvtDataType.BIT16_UNSIG, 1, -1, 0);
            AddScalar(table, 32, "SNVT_res_kilo", SnvtDataType.BIT16_UNSIG, 1, -1, 0);
            AddScalar(table, 33, "SNVT_sound_db", SnvtDataType.BIT16_SIG, 5, -3, 0);
            AddScalar(table, 34, "SNVT_speed", SnvtDataType.BIT16_UNSIG, 1, -1, 0);
            AddScalar(table, 35, "SNVT_speed_mil", SnvtDataType.BIT16_UNSIG, 1, -3, 0);
            // Kelvin tenths: raw 2740 is 0.0 degrees C.
            AddScalar(table, 39, "SNVT_temp", SnvtDataType.BIT16_UNSIG, 1, -1, -2740);
            AddScalar(table, 41, "SNVT_vol", SnvtDataType.BIT16_UNSIG, 1, -1, 0);
            AddScalar(table, 42, "SNVT_vol_kilo", SnvtDataType.BIT16_UNSIG, 1, -1, 0);
            AddScalar(table, 43, "SNVT_vol_mil", SnvtDataType.BIT16_UNSIG, 1, -1, 0);
            AddScalar(table, 44, "SNVT_volt", SnvtDataType.BIT16_SIG, 1, -1, 0);
            AddScalar(table, 45, "SNVT_volt_dbmv", SnvtDataType.BIT16_SIG, 1, -2, 0);
            AddScalar(table, 46, "SNVT_volt_kilo", SnvtDataType.BIT16_SIG, 1, -1, 0);
            AddScalar(table, 47, "SNVT_volt_mil", SnvtDataType.BIT16_SIG, 1, -1, 0);
            AddScalar(table, 48, "SNVT_amp_f", SnvtDataType.BIT32_FLOAT, 1, 0, 0);
            AddScalar(table, 49, "SNVT_angle_f", SnvtDataType.BIT32_FLOAT, 1, 0, 0);
            AddScalar(table, 50, "SNVT_angle_vel_f", SnvtDataType.BIT32_FLOAT, 1, 0, 0);
            AddScalar(table, 51, "SNVT_count_f", SnvtDataType.BIT32_FLOAT, 1, 0, 0);
            AddScalar(table, 52, "SNVT_count_inc_f", SnvtDataType.BIT32_FLOAT, 1, 0, 0);
            AddScalar(table, 53, "SNVT_flow_f", SnvtDataType.BIT32_FLOAT, 1, 0, 0);
            AddScalar(table, 54, "SNVT_length_f", SnvtDataType.BIT32_FLOAT, 1, 0, 0);
            AddScalar(table, 55, "SNVT_lev_cont_f", SnvtDataType.BIT32_FLOAT, 1, 0, 0);
            AddScalar(table, 56, "SNVT_mass_f", SnvtDataType.BIT32_FLOAT, 1, 0, 0);
            AddScalar(table, 57, "SNVT_power_f", SnvtDataType.BIT32_FLOAT, 1, 0, 0);
            AddScalar(table, 58, "SNVT_ppm_f", SnvtDataType.BIT32_FLOAT, 1, 0, 0);
            AddScalar(table, 59, "SNVT_press_f", SnvtDataType.BIT32_FLOAT, 1, 0, 0);
            AddScalar(table, 60, "SNVT_res_f", SnvtDataType.BIT32_FLOAT, 1, 0, 0);
            AddScalar(table, 61, "SNVT_sound_db_f", SnvtDataType.BIT32_FLOAT, 1, 0, 0);
            AddScalar(table, 62, "SNVT_speed_f", SnvtDataType.BIT32_FLOAT, 1, 0, 0);
            AddScalar(table, 63, "SNVT_temp_f", SnvtDataType.BIT32_FLOAT, 1, 0, 0);
            AddScalar(table, 64, "SNVT_time_f", SnvtDataType.BIT32_FLOAT, 1, 0, 0);
            AddScalar(table, 65, "SNVT_vol_f", SnvtDataType.BIT32_FLOAT, 1, 0, 0);
            AddScalar(table, 66, "SNVT_volt_f", SnvtDataType.BIT32_FLOAT, 1, 0, 0);
            AddScalar(table, 67, "SNVT_btu_f", SnvtDataType.BIT32_FLOAT, 1, 0, 0);
            AddScalar(table, 68, "SNVT_elec_whr_f", SnvtDataType.BIT32_FLOAT, 1, 0, 0);
            AddScalar(table, 75, "SNVT_freq_f", SnvtDataType.BIT32_FLOAT, 1, 0, 0);
            AddScalar(table, 76, "SNVT_freq_hz", SnvtDataType.BIT16_UNSIG, 1, -1, 0);
            AddScalar(table, 77, "SNVT_freq_kilohz", SnvtDataType.BIT16_UNSIG, 1, -1, 0);
            AddScalar(table, 78, "SNVT_freq_milhz", SnvtDataType.BIT16_UNSIG, 1, -1, 0);
            AddScalar(table, 79, "SNVT_lux", SnvtDataType.BIT16_UNSIG, 1, 0, 0);
            AddScalar(table, 81, "SNVT_lev_percent", SnvtDataType.BIT16_SIG, 5, -3, 0);

            // Sixteen one-bit states, bit 0 first.
            Lon_Snvt state = new Lon_Snvt() { Number = 83, Name = "SNVT_state" };
            for (int bit = 0; bit < 16; bit++)
            {
                state.SnvtItems.Add(CreateBitItem("bit" + bit, bit / 8, bit % 8, 1));
            }
            table.Add(state);

            // Level (0.5 % steps) and state of a switch; on_off is the state's lowest bit, the
            // item a binary point uses.
            Lon_Snvt lonSwitch = new Lon_Snvt() { Number = 95, Name = "SNVT_switch" };
            lonSwitch.SnvtItems.Add(CreateItem("value", SnvtDataType.BIT8_UNSIG, 0, 5, -1, 0));
            lonSwitch.SnvtItems.Add(CreateItem("state", SnvtDataType.BIT8_SIG, 1, 1, 0, 0));
            lonSwitch.SnvtItems.Add(CreateItem("value_raw", SnvtDataType.BIT8_UNSIG, 0, 1, 0, 0));
            lonSwitch.SnvtItems.Add(CreateBitItem("on_off", 1, 7, 1));
            table.Add(lonSwitch);

            AddScalar(table, 98, "SNVT_pwr_fact", SnvtDataType.BIT16_SIG, 5, -5, 0);
            AddScalar(table, 99, "SNVT_pwr_fact_f", SnvtDataType.BIT32_FLOAT, 1, 0, 0);
            AddScalar(table, 100, "SNVT_density", SnvtDataType.BIT16_UNSIG, 5, -1, 0);
            AddScalar(table, 101, "SNVT_density_f", SnvtDataType.BIT32_FLOAT, 1, 0, 0);
            AddScalar(table, 102, "SNVT_rpm", SnvtDataType.BIT16_UNSIG, 1, 0, 0);
            AddScalar(table, 103, "SNVT_hvac_emerg", SnvtDataType.BIT8_SIG, 1, 0, 0);
            AddScalar(table, 104, "SNVT_angle_deg", SnvtDataType.BIT16_SIG, 2, -2, 0);
            AddScalar(table, 105, "SNVT_temp_p", SnvtDataType.BIT16_SIG, 1, -2, 0);

            Lon_Snvt setpoints = new Lon_Snvt() { Number = 106, Name = "SNVT_temp_setpt" };
            string[] setpointNames = { "occupied_cool", "standby_cool", "unoccupied_cool", "occupied_heat", "standby_heat", "unoccupied_heat" };
            for (int i = 0; i < setpointNames.Length; i++)
            {
                setpoints.SnvtItems.Add(CreateItem(setpointNames[i], SnvtDataType.BIT16_SIG, i * 2, 1, -2, 0));
            }
            table.Add(setpoints);

            AddScalar(table, 107, "SNVT_time_sec", SnvtDataType.BIT16_UNSIG, 1, -1, 0);
            AddScalar(table, 108, "SNVT_hvac_mode", SnvtDataType.BIT8_SIG, 1, 0, 0);
            AddScalar(table, 109, "SNVT_occupancy", SnvtDataType.BIT8_SIG, 1, 0, 0);
            AddScalar(table, 110, "SNVT_area", SnvtDataType.BIT16_UNSIG, 2, -3, 0);

            Lon_Snvt hvacOverride = new Lon_Snvt() { Number = 111, Name = "SNVT_hvac_overid" };
            hvacOverride.SnvtItems.Add(CreateItem("state", SnvtDataType.BIT8_SIG, 0, 1, 0, 0));
            hvacOverride.SnvtItems.Add(CreateItem("percent", SnvtDataType.BIT16_SIG, 1, 5, -3, 0));
            hvacOverride.SnvtItems.Add(CreateItem("flow", SnvtDataType.BIT16_UNSIG, 3, 1, 0, 0));
            table.Add(hvacOverride);

            Lon_Snvt hvacStatus = new Lon_Snvt() { Number = 112, Name = "SNVT_hvac_status" };
            hvacStatus.SnvtItems.Add(CreateItem("mode", SnvtDataType.BIT8_SIG, 0, 1, 0, 0));
            hvacStatus.SnvtItems.Add(CreateItem("heat_output_primary", SnvtDataType.BIT16_SIG, 1, 5, -3, 0));
            hvacStatus.SnvtItems.Add(CreateItem("heat_output_secondary", SnvtDataType.BIT16_SIG, 3, 5, -3, 0));
            hvacStatus.SnvtItems.Add(CreateItem("cool_output", SnvtDataType.BIT16_SIG, 5, 5, -3, 0));
            hvacStatus.SnvtItems.Add(CreateItem("econ_output", SnvtDataType.BIT16_SIG, 7, 5, -3, 0));
            hvacStatus.SnvtItems.Add(CreateItem("fan_output", SnvtDataType.BIT16_SIG, 9, 5, -3, 0));
            hvacStatus.SnvtItems.Add(CreateItem("in_alarm", SnvtDataType.BIT8_UNSIG, 11, 1, 0, 0));
            table.Add(hvacStatus);

            AddScalar(table, 113, "SNVT_press_p", SnvtDataType.BIT16_SIG, 1, 0, 0);

            Lon_Snvt setting = new Lon_Snvt() { Number = 117, Name = "SNVT_setting" };
            setting.SnvtItems.Add(CreateItem("function", SnvtDataType.BIT8_SIG, 0, 1, 0, 0));
            setting.SnvtItems.Add(CreateItem("setting", SnvtDataType.BIT8_UNSIG, 1, 5, -1, 0));
            setting.SnvtItems.Add(CreateItem("rotation", SnvtDataType.BIT16_SIG, 2, 1, -2, 0));
            table.Add(setting);

            AddScalar(table, 118, "SNVT_evap_state", SnvtDataType.BIT8_SIG, 1, 0, 0);
            AddScalar(table, 119, "SNVT_therm_mode", SnvtDataType.BIT8_SIG, 1, 0, 0);
            AddScalar(table, 123, "SNVT_time_min", SnvtDataType.BIT16_UNSIG, 1, 0, 0);
            AddScalar(table, 124, "SNVT_time_hour", SnvtDataType.BIT16_UNSIG, 1, 0, 0);
            AddScalar(table, 126, "SNVT_ph_f", SnvtDataType.BIT32_FLOAT, 1, 0, 0);
            AddScalar(table, 138, "SNVT_volt_ac", SnvtDataType.BIT16_UNSIG, 1, 0, 0);

            return table;
        }

        private static void AddScalar(List<Lon_Snvt> table, int number, string name, SnvtDataType type, int a, int b, int c)
        {
            Lon_Snvt snvt = new Lon_Snvt() { Number = number, Name = name };
            snvt.SnvtItems.Add(CreateItem(name, type, 0, a, b, c));
            table.Add(snvt);
        }

        private static Snvt_Item CreateItem(string name, SnvtDataType type, int offset, int a, int b, int c)
        {
            return new Snvt_Item()
            {
                Name = name,
                Type = type,
                Offset = offset,
                A = a,
                B = b,
                C = c,
                Filter = 0,
                BitOffset = -1,
                BitLength = -1
            };
        }

        private static Snvt_Item CreateBitItem(string name, int offset, int bitOffset, int bitLength)
        {
            return new Snvt_Item()
            {
                Name = name,
                Type = SnvtDataType.BITFIELDS,
                Offset = offset,
                A = 1,
                B = 0,
                C = 0,
                Filter = 0,
                BitOffset = bitOffset,
                BitLength = bitLength
            };
        }

        #endregion

        #region SNVT texts

        /// <summary>
        /// Adds "-", every item of every SNVT and every UNVT, in that order. Items are added
        /// without clearing, so calling this twice duplicates the list.
        /// </summary>
        public static DataGridViewComboBoxCell AddAllSNVTItemsToCombo(DataGridViewComboBoxCell cellCombo, List<Lon_Snvt> snvtCollection, List<Snvt_Item> unvtCollection)
        {
            cellCombo.Items.Add(NO_TYPE_STRING);
            if (snvtCollection != null)
            {
                foreach (Lon_Snvt snvt in snvtCollection)
                {
                    for (int i = 0; i < snvt.SnvtItems.Count; i++)
                    {
                        cellCombo.Items.Add(GetSNVTItemString(snvt, i));
                    }
                }
            }
            if (unvtCollection != null)
            {
                foreach (Snvt_Item unvt in unvtCollection)
                {
                    cellCombo.Items.Add(GetUNVTString(unvt));
                }
            }
            return cellCombo;
        }

        /// <summary>
        /// Text of the type a signal uses. An unknown number or item, such as the -1/-2 of a
        /// communication error signal, gives "-".
        /// </summary>
        public static string ConvertSNVTValueToString(int snvtNumber, int snvtItem, List<Lon_Snvt> snvtCollection, List<Snvt_Item> unvtCollection)
        {
            if (snvtNumber == UNVT_NUMBER)
            {
                if (unvtCollection != null && snvtItem >= 0 && snvtItem < unvtCollection.Count)
                {
                    return GetUNVTString(unvtCollection[snvtItem]);
                }
                return NO_TYPE_STRING;
            }

            Lon_Snvt snvt = FindSnvt(snvtNumber, snvtCollection);
            if (snvt == null || snvtItem < 0 || snvtItem >= snvt.SnvtItems.Count)
            {
                return NO_TYPE_STRING;
            }
            return GetSNVTItemString(snvt, snvtItem);
        }

        /// <summary>
        /// The number before the colon: the SNVT number, or 0 for a UNVT. "-" or text without a
        /// number gives -1. The number is not checked against the collections.
        /// </summary>
        public static int GetSNVTIndexFromString(string value, List<Lon_Snvt> snvtCollection, List<Snvt_Item> unvtCollection)
        {
            if (string.IsNullOrEmpty(value) || value == NO_TYPE_STRING || !value.Contains(":"))
            {
                return -1;
            }
            int number;
            if (!int.TryParse(value.Split(':')[0].Trim(), out number))
            {
                return -1;
            }
            return number;
        }

        /// <summary>
        /// Position of the item the text names, inside the SNVT snvtNumber (or inside the UNVT list
        /// for 0). -1 when the text does not name one of its items.
        /// </summary>
        public static int GetSNVTItemFromString(string value, int snvtNumber, List<Lon_Snvt> snvtCollection, List<Snvt_Item> unvtCollection)
        {
            if (string.IsNullOrEmpty(value) || value == NO_TYPE_STRING)
            {
                return -1;
            }

            if (snvtNumber == UNVT_NUMBER)
            {
                if (unvtCollection == null)
                {
                    return -1;
                }
                return unvtCollection.FindIndex(x => GetUNVTString(x) == value);
            }

            Lon_Snvt snvt = FindSnvt(snvtNumber, snvtCollection);
            if (snvt == null)
            {
                return -1;
            }
            for (int i = 0; i < snvt.SnvtItems.Count; i++)
            {
                if (GetSNVTItemString(snvt, i) == value)
                {
                    return i;
                }
            }
            return -1;
        }

        /// <summary>
        /// The item whose layout and scaling the gateway uses for a signal: item snvtItem of the
        /// SNVT snvtNumber, or UNVT snvtItem when the number is 0. Null when there is none.
        /// </summary>
        public static Snvt_Item GetSNVTFromSNVTIndex(int snvtNumber, int snvtItem, List<Lon_Snvt> snvtCollection, List<Snvt_Item> unvtCollection)
        {
            if (snvtNumber == UNVT_NUMBER)
            {
                if (unvtCollection != null && snvtItem >= 0 && snvtItem < unvtCollection.Count)
                {
                    return unvtCollection[snvtItem];
                }
                return null;
            }

            Lon_Snvt snvt = FindSnvt(snvtNumber, snvtCollection);
            if (snvt == null || snvtItem < 0 || snvtItem >= snvt.SnvtItems.Count)
            {
                return null;
            }
            return snvt.SnvtItems[snvtItem];
        }

        private static Lon_Snvt FindSnvt(int snvtNumber, List<Lon_Snvt> snvtCollection)
        {
            if (snvtCollection == null)
            {
                return null;
            }
            return snvtCollection.Find(x => x.Number == snvtNumber);
        }

        private static string GetSNVTItemString(Lon_Snvt snvt, int itemIndex)
        {
            if (snvt.SnvtItems.Count == 1)
            {
                return snvt.Number + ": " + snvt.Name;
            }
            return snvt.Number + ": " + snvt.Name + "." + snvt.SnvtItems[itemIndex].Name;
        }

        private static string GetUNVTString(Snvt_Item unvt)
        {
            return UNVT_NUMBER + ": " + unvt.Name;
        }

        /// <summary>
        /// Fills the UNVT data type combo in SnvtDataType order.
        /// </summary>
        public static void PopulateTypesComboBox(ComboBox comboBox)
        {
            comboBox.Items.Clear();
            comboBox.Items.AddRange(DATA_TYPE_STRINGS);
        }

        #endregion

        #region Read/write mode and indexes

        public static DataGridViewComboBoxCell PopulateRWComboBox(DataGridViewComboBoxCell cellCombo)
        {
            cellCombo.Items.Add(READ_STRING);
            cellCombo.Items.Add(WRITE_STRING);
            cellCombo.Items.Add(READWRITE_STRING);
            return cellCombo;
        }

        public static string ParseRWModeString(LonReadWriteMode rwMode)
        {
            switch (rwMode)
            {
                case LonReadWriteMode.READ:
                    return READ_STRING;
                case LonReadWriteMode.WRITE:
                    return WRITE_STRING;
                case LonReadWriteMode.READWRITE:
                    return READWRITE_STRING;
                default:
                    return NO_TYPE_STRING;
            }
        }

        /// <summary>
        /// The number before the colon of a combo text ("2: Read/Write" gives 2), or the whole
        /// text when it is a plain number (an address). "-" and anything else give -1.
        /// </summary>
        public static int GetIndexFromString(string value)
        {
            if (string.IsNullOrEmpty(value) || value == NO_TYPE_STRING)
            {
                return -1;
            }
            int index;
            if (!int.TryParse(value.Split(':')[0].Trim(), out index))
            {
                return -1;
            }
            return index;
        }

        #endregion

        /// <summary>
        /// A new enabled device at position index, named "Device index", with a zero Neuron ID,
        /// subnet 1 and node index + 1.
        /// </summary>
        public static LonDevice CreateDefaultDevice(int index)
        {
            return new LonDevice()
            {
                Index = index,
                Enabled = true,
                Name = "Device " + index.ToString(),
                NeuronID = new byte[6],
                Subnet = 1,
                Node = index + 1,
                IdxCommError = -1
            };
        }

        /// <summary>
        /// Builds "diagIndex=value" for writing a signal from the signal viewer. The value is read
        /// as a number (',' or '.' as decimal mark) and must fit the item: a bit field takes an
        /// integer of its bit length, any other type a value whose raw form fits the data type.
        /// Anything else gives "".
        /// </summary>
        public static string CreateSignalViewerLineNoPrefix(LonObject lonObject, string diagIndex, string value, List<Lon_Snvt> snvtCollection, List<Snvt_Item> unvtCollection)
        {
            if (lonObject == null || string.IsNullOrEmpty(diagIndex) || string.IsNullOrEmpty(value))
            {
                return "";
            }

            Snvt_Item item = GetSNVTFromSNVTIndex(lonObject.SnvtNumber, lonObject.SnvtItem, snvtCollection, unvtCollection);
            if (item == null)
            {
                return "";
            }

            double number;
            if (!double.TryParse(value.Trim().Replace(',', '.'), NumberStyles.Float, CultureInfo.InvariantCulture, out number))
            {
                return "";
            }

            if (!ValueFitsItem(item, number))
            {
                return "";
            }
            return diagIndex + "=" + number.ToString(CultureInfo.InvariantCulture);
        }

        /// <summary>
        /// Checks a scaled value against the raw range of the item's data type, with
        /// raw = value / (A * 10^B) - C.
        /// </summary>
        internal static bool ValueFitsItem(Snvt_Item item, double value)
        {
            if (item.Type == SnvtDataType.BITFIELDS)
            {
                int length = item.BitLength > 0 ? item.BitLength : 1;
                return value >= 0 && value == Math.Floor(value) && value <= Math.Pow(2, length) - 1;
            }
            if (item.Type == SnvtDataType.BIT32_FLOAT)
            {
                return value >= float.MinValue && value <= float.MaxValue;
            }

            double factor = item.A * Math.Pow(10, item.B);
            if (factor == 0)
            {
                return false;
            }
            double raw = Math.Round(value / factor - item.C, 6);

            double min, max;
            switch (item.Type)
            {
                case SnvtDataType.BIT8_SIG:
                    min = sbyte.MinValue; max = sbyte.MaxValue;
                    break;
                case SnvtDataType.BIT8_UNSIG:
                    min = byte.MinValue; max = byte.MaxValue;
                    break;
                case SnvtDataType.BIT16_SIG:
                    min = short.MinValue; max = short.MaxValue;
                    break;
                case SnvtDataType.BIT16_UNSIG:
                    min = ushort.MinValue; max = ushort.MaxValue;
                    break;
                case SnvtDataType.BIT32_SIG:
                    min = int.MinValue; max = int.MaxValue;
                    break;
                case SnvtDataType.BIT32_UNSIG:
                    min = uint.MinValue; max = uint.MaxValue;
                    break;
                default:
                    return false;
            }
            return raw >= min && raw <= max;
        }
    }
}
