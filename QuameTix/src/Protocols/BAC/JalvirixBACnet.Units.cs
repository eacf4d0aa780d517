/*
 * Maps BACnet engineering unit numbers to a name and a group, and converts between a unit number,
 * its "name (number)" text and the two kinds of units drop-down. UnitsTable is the one source
 * every member reads: lookups by number scan it, the parser pulls the number out of a text and
 * sends it back through the same lookup, and the populate methods bind or copy it into grid cells.
 * Because the parser reads the number inside the last parentheses, any FullDescription parses back
 * to the number it came from. GetUnitsFromRegister is separate and turns an M-Bus register label
 * into a unit number plus a scale and multiplier.
 */
using QuameTix.Forms.Controls;
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Windows.Forms;

namespace QuameTix.Protocols.BAC
{
    /// <summary>
    /// BACnet engineering units: the table of unit numbers with their group and name, and the
    /// conversions between a unit number, its full text "name (number)" and the drop-downs.
    /// </summary>
    public static partial class JalvirixBACnet
    {
        /// <summary>
        /// One engineering unit as bound to the grouped units drop-down: Index is the value kept in
        /// the cell, FullDescription the text shown and Category the group it is listed under.
        /// </summary>
        public sealed class BacUnitsEntry
        {
            /// <summary>
            /// Matches the BACnet unit number for table entries; -1 is used only by the "-" entry
            /// that PopulateGroupedUnitsComboBox adds, so no table row ever has -1.
            /// </summary>
            public int Index { get; }
            public string Category { get; }
            /// <summary>
            /// The bare name returned by GetUnitsDescriptionFromIndex; it may itself contain
            /// parentheses, such as "British thermal unit (mean)".
            /// </summary>
            public string Description { get; }

            /// <summary>
            /// The text shown in both drop-downs, and the same "name (number)" form that
            /// GetUnitsFromFullString reads back, so a shown value converts to its number without
            /// the table.
            /// </summary>
            public string FullDescription
            {
                // For example 62 gives "degree Celsius (62)" and -1 gives "-", which the parser
                // again reads as -1.
                get { return Index == -1 ? "-" : Description + " (" + Index + ")"; }
            }

            /// <summary>
            /// All three values are set once here and have no setters, so the entries in UnitsTable
            /// cannot change after start-up.
            /// </summary>
            public BacUnitsEntry(int index, string category, string description)
            {
                Index = index;
                Category = category;
                Description = description;
            }
        }

        /// <summary>
        /// Description of a unit number that is not in the table.
        /// </summary>
        private const string UNKNOWN_UNITS = "unknown";

        /// <summary>
        /// Listed in ascending unit-number order with gaps; for example 128 and 166 have no row and
        /// so resolve to "unknown". Lookups take the first row whose Index matches, so each number
        /// should appear once. Entry 95 has an empty category, which sorts ahead of every named
        /// category in the grouped drop-down.
        /// </summary>
        private static readonly BacUnitsEntry[] UnitsTable =
        {
            new BacUnitsEntry(0, "Area", "square metre"),
            new BacUnitsEntry(1, "Area", "square foot"),
            new BacUnitsEntry(2, "Electrical", "milliampere"),
            new BacUnitsEntry(3, "Electrical", "ampere"),
            new BacUnitsEntry(4, "Electrical", "ohm"),
            new BacUnitsEntry(5, "Electrical", "volt"),
            new BacUnitsEntry(6, "Electrical", "kilovolt"),
            new BacUnitsEntry(7, "Electrical", "megavolt"),
            new BacUnitsEntry(8, "Electrical", "volt-ampere"),
            new BacUnitsEntry(9, "Electrical", "kilovolt-ampere"),
            new BacUnitsEntry(10, "Electrical", "megavolt-ampere"),
            new BacUnitsEntry(11, "Electrical", "volt-amperes-reactive"),
            new BacUnitsEntry(12, "Electrical", "kilovolt ampere (reactive)"),
            new BacUnitsEntry(13, "Electrical", "megavolt-amperes-reactive"),
            new BacUnitsEntry(14, "Electrical", "degrees-phase"),
            new BacUnitsEntry(15, "Electrical", "power-factor"),
            new BacUnitsEntry(16, "Energy", "joule"),
            new BacUnitsEntry(17, "Energy", "kilojoule"),
            new BacUnitsEntry(18, "Energy", "watt hour"),
            new BacUnitsEntry(19, "Energy", "kilowatt hour"),
            new BacUnitsEntry(20, "Energy", "British thermal unit (mean)"),
            new BacUnitsEntry(21, "Energy", "(US) therm (U.S.)"),
            new BacUnitsEntry(22, "Energy", "(US) /h ton (US) per hour"),
            new BacUnitsEntry(23, "Enthalpy", "joules-per-kilogram-dry-air"),
            new BacUnitsEntry(24, "Enthalpy", "btus-per-pound-dry-air"),
            new BacUnitsEntry(25, "Frequency", "cycles-per-hour"),
            new BacUnitsEntry(26, "Frequency", "cycles-per-minute"),
            new BacUnitsEntry(27, "Frequency", "hertz"),
            new BacUnitsEntry(28, "Humidity", "grams-of-water-per-kilogram-dry-air"),
            new BacUnitsEntry(29, "Humidity", "percent-relative-humidity"),
            new BacUnitsEntry(30, "Length", "millimetre"),
            new BacUnitsEntry(31, "Length", "metre"),
            new BacUnitsEntry(32, "Length", "inch"),
            new BacUnitsEntry(33, "Length", "foot"),
            new BacUnitsEntry(34, "Light", "watts-per-square-foot"),
            new BacUnitsEntry(35, "Light", "watts-per-square-meter"),
            new BacUnitsEntry(36, "Light", "lumen"),
            new BacUnitsEntry(37, "Light", "lux"),
            new BacUnitsEntry(38, "Light", "footcandle"),
            new BacUnitsEntry(39, "Mass", "kilogram"),
            new BacUnitsEntry(40, "Mass", "pounds-mass"),
            new BacUnitsEntry(41, "Mass", "tons"),
            new BacUnitsEntry(42, "Mass Flow", "kilogram per second"),
            new BacUnitsEntry(43, "Mass Flow", "kilogram per minute"),
            new BacUnitsEntry(44, "Mass Flow", "kilogram per hour"),
            new BacUnitsEntry(45, "Mass Flow", "pounds-mass-per-minute"),
            new BacUnitsEntry(46, "Mass Flow", "pounds-mass-per-hour"),
            new BacUnitsEntry(47, "Power", "watt"),
            new BacUnitsEntry(48, "Power", "kilowatt"),
            new BacUnitsEntry(49, "Power", "megawatt"),
            new BacUnitsEntry(50, "Power", "British thermal unit (thermochemical) per hour"),
            new BacUnitsEntry(51, "Power", "horsepower"),
            new BacUnitsEntry(52, "Power", "tons-refrigeration"),
            new BacUnitsEntry(53, "Pressure", "pascal"),
            new BacUnitsEntry(54, "Pressure", "kilopascal"),
            new BacUnitsEntry(55, "Pressure", "bar [unit of pressure]"),
            new BacUnitsEntry(56, "Pressure", "pound-force per square inch"),
            new BacUnitsEntry(57, "Pressure", "centimeters-of-water"),
            new BacUnitsEntry(58, "Pressure", "inch of water"),
            new BacUnitsEntry(59, "Pressure", "millimeters-of-mercury"),
            new BacUnitsEntry(60, "Pressure", "Hg centimetre of mercury"),
            new BacUnitsEntry(61, "Pressure", "inch of mercury"),
            new BacUnitsEntry(62, "Temperature", "degree Celsius"),
            new BacUnitsEntry(63, "Temperature", "kelvin"),
            new BacUnitsEntry(64, "Temperature", "degree Fahrenheit"),
            new BacUnitsEntry(65, "Temperature", "degree-days-Celsius"),
            new BacUnitsEntry(66, "Temperature", "degree-days-Fahrenheit"),
            new BacUnitsEntry(67, "Time", "years"),
            new BacUnitsEntry(68, "Time", "month"),
            new BacUnitsEntry(69, "Time", "week"),
            new BacUnitsEntry(70, "Time", "day"),
            new BacUnitsEntry(71, "Time", "hour"),
            new BacUnitsEntry(72, "Time", "minute [unit of time]"),
            new BacUnitsEntry(73, "Time", "second [unit of time]"),
            new BacUnitsEntry(74, "Velocity", "metre per second"),
            new BacUnitsEntry(75, "Velocity", "kilometre per hour"),
            new BacUnitsEntry(76, "Velocity", "foot per second"),
            new BacUnitsEntry(77, "Velocity", "foot per minute"),
            new BacUnitsEntry(78, "Velocity", "mile per hour (statute mile)"),
            new BacUnitsEntry(79, "Volume", "cubic foot"),
            new BacUnitsEntry(80, "Volume", "cubic metre"),
            new BacUnitsEntry(81, "Volume", "imperial-gallons"),
            new BacUnitsEntry(82, "Volume", "litre"),
            new BacUnitsEntry(83, "Volume", "(US) gallon (US)"),
            new BacUnitsEntry(84, "Flow", "cubic foot per minute"),
            new BacUnitsEntry(85, "Flow", "cubic metre per second"),
            new BacUnitsEntry(86, "Flow", "(UK) /min Imperial gallon per minute"),
            new BacUnitsEntry(87, "Flow", "litre per second"),
            new BacUnitsEntry(88, "Flow", "litre per minute"),
            new BacUnitsEntry(89, "Flow", "(US) /min US gallon per minute"),
            new BacUnitsEntry(90, "Others", "degree [unit of angle]"),
            new BacUnitsEntry(91, "Others", "degree Celsius per hour"),
            new BacUnitsEntry(92, "Others", "degree Celsius per minute"),
            new BacUnitsEntry(93, "Others", "degree Fahrenheit per hour"),
            new BacUnitsEntry(94, "Others", "degree Fahrenheit per minute"),
            new BacUnitsEntry(95, "", "no-units"),
            new BacUnitsEntry(96, "Others", "parts-per-million"),
            new BacUnitsEntry(97, "Others", "parts-per-billion"),
            new BacUnitsEntry(98, "Others", "percent"),
            new BacUnitsEntry(99, "Others", "percent-per-second"),
            new BacUnitsEntry(100, "Others", "per-minute"),
            new BacUnitsEntry(101, "Others", "per-second"),
            new BacUnitsEntry(102, "Others", "psi-per-degree-Fahrenheit"),
            new BacUnitsEntry(103, "Others", "radians"),
            new BacUnitsEntry(104, "Others", "revolutions per minute"),
            new BacUnitsEntry(105, "Currency", "currency1"),
            new BacUnitsEntry(106, "Currency", "currency2"),
            new BacUnitsEntry(107, "Currency", "currency3"),
            new BacUnitsEntry(108, "Currency", "currency4"),
            new BacUnitsEntry(109, "Currency", "currency5"),
            new BacUnitsEntry(110, "Currency", "currency6"),
            new BacUnitsEntry(111, "Currency", "currency7"),
            new BacUnitsEntry(112, "Currency", "currency8"),
            new BacUnitsEntry(113, "Currency", "currency9"),
            new BacUnitsEntry(114, "Currency", "currency10"),
            new BacUnitsEntry(115, "Area", "square inch"),
            new BacUnitsEntry(116, "Area", "square centimetre"),
            new BacUnitsEntry(117, "Enthalpy", "British thermal unit (international table) per pound"),
            new BacUnitsEntry(118, "Length", "centimetre"),
            new BacUnitsEntry(119, "Mass Flow", "pounds-mass-per-second"),
            new BacUnitsEntry(120, "Temperature", "delta-degrees-Fahrenheit"),
            new BacUnitsEntry(121, "Temperature", "delta-degrees-Kelvin"),
            new BacUnitsEntry(122, "Electrical", "kiloohm"),
            new BacUnitsEntry(123, "Electrical", "megaohm"),
            new BacUnitsEntry(124, "Electrical", "millivolt"),
            new BacUnitsEntry(125, "Energy", "kilojoule per kilogram"),
            new BacUnitsEntry(126, "Energy", "megajoule"),
            new BacUnitsEntry(127, "Entropy", "joules-per-degree-Kelvin"),
            new BacUnitsEntry(129, "Frequency", "kilohertz"),
            new BacUnitsEntry(130, "Frequency", "megahertz"),
            new BacUnitsEntry(131, "Frequency", "per-hour"),
            new BacUnitsEntry(132, "Power", "milliwatt"),
            new BacUnitsEntry(133, "Pressure", "hectopascal"),
            new BacUnitsEntry(134, "Pressure", "millibar"),
            new BacUnitsEntry(135, "Flow", "cubic metre per hour"),
            new BacUnitsEntry(136, "Flow", "liters-per-hour"),
            new BacUnitsEntry(137, "Others", "kilowatt-hours-per-square-meter"),
            new BacUnitsEntry(138, "Others", "kilowatt-hours-per-square-foot"),
            new BacUnitsEntry(139, "Others", "megajoules-per-square-meter"),
            new BacUnitsEntry(140, "Others", "megajoules-per-square-foot"),
            new BacUnitsEntry(141, "Others", "watts-per-square-meter-degree-kelvin"),
            new BacUnitsEntry(142, "Flow", "cubic-feet-per-second"),
            new BacUnitsEntry(143, "Others", "percent-obscuration-per-foot"),
            new BacUnitsEntry(144, "Others", "percent-obscuration-per-meter"),
            new BacUnitsEntry(145, "Electrical", "milliohm"),
            new BacUnitsEntry(146, "Energy", "megawatt hour (1000 kW.h)"),
            new BacUnitsEntry(147, "Energy", "kilo-btus"),
            new BacUnitsEntry(148, "Energy", "mega-btus"),
            new BacUnitsEntry(149, "Enthalpy", "kilojoules-per-kilogram-dry-air"),
            new BacUnitsEntry(150, "Enthalpy", "megajoules-per-kilogram-dry-air"),
            new BacUnitsEntry(151, "Entropy", "kilojoules-per-degree-Kelvin"),
            new BacUnitsEntry(152, "Entropy", "megajoules-per-degree-Kelvin"),
            new BacUnitsEntry(153, "Force", "newton"),
            new BacUnitsEntry(154, "Mass Flow", "gram per second"),
            new BacUnitsEntry(155, "Mass Flow", "gram per minute"),
            new BacUnitsEntry(156, "Mass Flow", "tonne per hour"),
            new BacUnitsEntry(157, "Power", "kilo-btus-per-hour"),
            new BacUnitsEntry(158, "Time", "hundredths-seconds"),
            new BacUnitsEntry(159, "Time", "millisecond"),
            new BacUnitsEntry(160, "Torque", "newton metre"),
            new BacUnitsEntry(161, "Velocity", "millimetre per second"),
            new BacUnitsEntry(162, "Velocity", "millimetre per minute"),
            new BacUnitsEntry(163, "Velocity", "metre per minute"),
            new BacUnitsEntry(164, "Velocity", "metre per hour"),
            new BacUnitsEntry(165, "Flow", "cubic metre per minute"),
            new BacUnitsEntry(167, "Electrical", "ampere per metre"),
            new BacUnitsEntry(168, "Electrical", "ampere per square metre"),
            new BacUnitsEntry(169, "Electrical", "ampere square metre"),
            new BacUnitsEntry(170, "Electrical", "farad"),
            new BacUnitsEntry(171, "Electrical", "henry"),
            new BacUnitsEntry(172, "Electrical", "ohm metre"),
            new BacUnitsEntry(173, "Electrical", "siemens"),
            new BacUnitsEntry(174, "Electrical", "siemens per metre"),
            new BacUnitsEntry(175, "Electrical", "tesla"),
            new BacUnitsEntry(176, "Electrical", "volt per kelvin"),
            new BacUnitsEntry(177, "Electrical", "volt per metre"),
            new BacUnitsEntry(178, "Electrical", "weber"),
            new BacUnitsEntry(179, "Light", "candela"),
            new BacUnitsEntry(180, "Light", "candela per square metre"),
            new BacUnitsEntry(181, "Temperature", "kelvin per hour"),
            new BacUnitsEntry(182, "Temperature", "kelvin per minute"),
            new BacUnitsEntry(183, "Others", "joule second"),
            new BacUnitsEntry(184, "Others", "radian per second"),
            new BacUnitsEntry(185, "Others", "square metre per newton"),
            new BacUnitsEntry(186, "Others", "kilogram per cubic metre"),
            new BacUnitsEntry(187, "Others", "newton second"),
            new BacUnitsEntry(188, "Others", "newton per metre"),
            new BacUnitsEntry(189, "Others", "watt per metre kelvin"),
            new BacUnitsEntry(190, "Electrical", "microsiemens"),
            new BacUnitsEntry(191, "Flow", "cubic foot per hour"),
            new BacUnitsEntry(192, "Flow", "us-gallons-per-hour"),
            new BacUnitsEntry(193, "Length", "kilometre"),
            new BacUnitsEntry(194, "Length", "micrometre (micron)"),
            new BacUnitsEntry(195, "Mass", "gram"),
            new BacUnitsEntry(196, "Mass", "milligram"),
            new BacUnitsEntry(197, "Volume", "millilitre"),
            new BacUnitsEntry(198, "Flow", "millilitre per second"),
            new BacUnitsEntry(199, "Electrical", "decibel"),
            new BacUnitsEntry(200, "Electrical", "decibels-millivolt"),
            new BacUnitsEntry(201, "Electrical", "decibels-volt"),
            new BacUnitsEntry(202, "Electrical", "millisiemens"),
            new BacUnitsEntry(203, "Energy", "watt-hours-reactive"),
            new BacUnitsEntry(204, "Energy", "kilowatt-hours-reactive"),
            new BacUnitsEntry(205, "Energy", "megawatt-hours-reactive"),
            new BacUnitsEntry(206, "Pressure", "millimeters-of-water"),
            new BacUnitsEntry(207, "Others", "per-mille"),
            new BacUnitsEntry(208, "Others", "grams-per-gram"),
            new BacUnitsEntry(209, "Others", "kilogram per kilogram"),
            new BacUnitsEntry(210, "Others", "grams-per-kilogram"),
            new BacUnitsEntry(211, "Others", "milligram per gram"),
            new BacUnitsEntry(212, "Others", "milligram per kilogram"),
            new BacUnitsEntry(213, "Others", "gram per millilitre"),
            new BacUnitsEntry(214, "Others", "gram per litre"),
            new BacUnitsEntry(215, "Others", "milligram per litre"),
            new BacUnitsEntry(216, "Others", "microgram per litre"),
            new BacUnitsEntry(217, "Others", "gram per cubic metre"),
            new BacUnitsEntry(218, "Others", "milligram per cubic metre"),
            new BacUnitsEntry(219, "Others", "microgram per cubic metre"),
            new BacUnitsEntry(220, "Others", "nanograms-per-cubic-meter"),
            new BacUnitsEntry(221, "Others", "gram per cubic centimetre"),
            new BacUnitsEntry(222, "Others", "becquerel"),
            new BacUnitsEntry(223, "Others", "kilobecquerel"),
            new BacUnitsEntry(224, "Others", "megabecquerel"),
            new BacUnitsEntry(225, "Others", "gray"),
            new BacUnitsEntry(226, "Others", "milligray"),
            new BacUnitsEntry(227, "Others", "microgray"),
            new BacUnitsEntry(228, "Others", "sievert"),
            new BacUnitsEntry(229, "Others", "millisievert"),
            new BacUnitsEntry(230, "Others", "microsieverts"),
            new BacUnitsEntry(231, "Others", "microsievert per hour"),
            new BacUnitsEntry(232, "Others", "decibels-a"),
            new BacUnitsEntry(233, "Others", "nephelometric-turbidity-unit"),
            new BacUnitsEntry(234, "Others", "pH (potential of Hydrogen)"),
            new BacUnitsEntry(235, "Others", "gram per square metre"),
            new BacUnitsEntry(236, "Others", "minutes-per-degree")
        };

        /// <summary>
        /// Name of a unit number; "" for -1 (no units) and "unknown" for a number not in the table.
        /// </summary>
        public static string GetUnitsDescriptionFromIndex(int index)
        {
            // Checked before the table lookup because -1 has no row; without this branch it would
            // come back as "unknown" rather than an empty name.
            if (index == -1)
            {
                return "";
            }
            // A linear scan of the table; with a few hundred rows it is cheap, and a missing
            // number leaves entry null.
            BacUnitsEntry entry = UnitsTable.FirstOrDefault(x => x.Index == index);
            return entry == null ? UNKNOWN_UNITS : entry.Description;
        }

        public static BACUnits GetUnitsFromIndex(int index)
        {
            // The given number is kept even when it is not in the table, so 128 yields Index 128
            // with description "unknown", unlike a text that fails to parse, which yields Index
            // -1.
            return new BACUnits { Index = index, Description = GetUnitsDescriptionFromIndex(index) };
        }

        /// <summary>
        /// Reads a units text as written by BACUnits.GetFullString ("name (number)") or a bare
        /// number; "-" or an empty text is no units (-1). A number not in the table, or a text with
        /// no number, gives the description "unknown".
        /// </summary>
        public static BACUnits GetUnitsFromFullString(string fullText)
        {
            // A null text is treated like an empty one, so callers can pass a cell value that was
            // never set.
            string text = (fullText ?? "").Trim();
            if (text == "" || text == "-")
            {
                return GetUnitsFromIndex(-1);
            }
            // Starts as the whole text, so a bare number such as "62" with no parentheses is
            // parsed as it is.
            string number = text;
            // The last opening and closing parentheses are used so that names containing their own
            // brackets still work: "British thermal unit (mean) (20)" takes "20", not "mean".
            int open = text.LastIndexOf('(');
            int close = text.LastIndexOf(')');
            // Both marks must exist and close must follow open; "(62" has no closing mark, so the
            // whole text "(62" is tried, fails to parse and gives "unknown".
            if (open >= 0 && close > open)
            {
                number = text.Substring(open + 1, close - open - 1);
            }
            // The invariant culture and NumberStyles.Integer accept an optional leading sign, so
            // "-5" parses and goes to GetUnitsFromIndex as -5, giving Index -5 with description
            // "unknown".
            if (!int.TryParse(number.Trim(), NumberStyles.Integer, CultureInfo.InvariantCulture, out int index))
            {
                // Text with no readable number gets Index -1, the same number as no units, so
                // GetIndexUnitsFromFull cannot tell "-" apart from unreadable text; only the
                // description ("" versus "unknown") differs.
                return new BACUnits { Index = -1, Description = UNKNOWN_UNITS };
            }
            // A readable number is resolved through the table lookup, which also decides between a
            // name, "" for -1, and "unknown".
            return GetUnitsFromIndex(index);
        }

        /// <summary>
        /// Unit number of a full units text, the value the grouped units cell keeps.
        /// </summary>
        public static int GetIndexUnitsFromFull(string fullText)
        {
            // For example "kilowatt (48)" gives 48, and "-" or "" gives -1, which is the value of
            // the "-" row in the grouped cell.
            return GetUnitsFromFullString(fullText).Index;
        }

        /// <summary>
        /// Fills a plain drop-down with the full text of every unit, in unit-number order.
        /// </summary>
        public static DataGridViewComboBoxCell PopulateUnitsComboBox(DataGridViewComboBoxCell cellCombo)
        {
            // Sorted by number, not by group, and each item is the full text string, so this
            // cell's value is the text itself; the grouped cell keeps the integer instead. Items
            // are added to whatever the cell already holds.
            foreach (BacUnitsEntry entry in UnitsTable.OrderBy(x => x.Index))
            {
                cellCombo.Items.Add(entry.FullDescription);
            }
            return cellCombo;
        }

        /// <summary>
        /// Binds the grouped drop-down to the units table, grouped by category and sorted by name
        /// in each group, with "-" (no units, -1) first for objects that take no units.
        /// </summary>
        public static GroupedComboBoxCell PopulateGroupedUnitsComboBox(GroupedComboBoxCell cellCombo)
        {
            // A fresh list is built on each call, with the "-" row placed ahead of the sorted
            // table rows so that it stays first whatever the category order.
            List<BacUnitsEntry> entries = new List<BacUnitsEntry> { new BacUnitsEntry(-1, "", "-") };
            // Sorted by category and then by name in each category; for example "Area" rows come
            // before "Currency" rows, and within Area "square centimetre" precedes "square foot".
            entries.AddRange(UnitsTable.OrderBy(x => x.Category).ThenBy(x => x.Description));
            // The member names come from nameof, so renaming a BacUnitsEntry property keeps the
            // binding in step with it; the cell shows FullDescription, keeps Index and groups by
            // Category.
            cellCombo.DisplayMember = nameof(BacUnitsEntry.FullDescription);
            cellCombo.ValueMember = nameof(BacUnitsEntry.Index);
            cellCombo.GroupMember = nameof(BacUnitsEntry.Category);
            cellCombo.DataSource = entries;
            return cellCombo;
        }

        /// <summary>
        /// Unit number for the units label of an M-Bus register. scale is a power-of-ten exponent
        /// and multiplier a factor for the labels BACnet has no unit for, in the same sense as
        /// JalvirixKnx.GetUnitsFromRegister; 0 and 1 mean no conversion. Labels with no unit give 95
        /// (no-units).
        /// </summary>
        public static int GetUnitsFromRegister(string units, out float scale, out float multiplier)
        {
            // Both outputs are set before the switch, so every label, including those that fall to
            // default, leaves scale 0 and multiplier 1 (no conversion) unless its case changes
            // them.
            scale = 0;
            multiplier = 1;
            // Labels are matched exactly and case-sensitively, so "bar" or "kwh" fall through to
            // default and give 95, while "BAR" gives 55.
            switch (units)
            {
                case "A":
                    return 3;
                case "V":
                    return 5;
                case "J":
                    return 16;
                case "kJ":
                    return 17;
                case "MJ":
                    return 126;
                // BACnet has no gigajoule in this table, so the value is reported in megajoules
                // with scale 3: 1 GJ = 10^3 MJ.
                case "GJ":
                    scale = 3;
                    return 126;
                case "Wh":
                    return 18;
                case "kWh":
                    return 19;
                case "MWh":
                    return 146;
                case "kg":
                    return 39;
                case "kg/h":
                    return 44;
                case "W":
                    return 47;
                case "kW":
                    return 48;
                case "MW":
                    return 49;
                // Only the upper-case spelling is recognised for bar.
                case "BAR":
                    return 55;
                case "C":
                    return 62;
                case "K":
                    return 63;
                case "F":
                    return 64;
                case "years":
                    return 67;
                case "months":
                    return 68;
                case "d":
                    return 70;
                case "h":
                    return 71;
                case "min":
                    return 72;
                case "s":
                    return 73;
                // Matched as written; this label maps to cubic foot (79).
                case "FEET3":
                    return 79;
                case "m3":
                    return 80;
                // Millilitres have their own unit (197), so no scale is needed, unlike millilitres
                // per hour below.
                case "ml":
                    return 197;
                case "l":
                    return 82;
                // Matched as written, including its spelling; it maps to US gallon (83).
                case "American GALOON":
                    return 83;
                case "m3/s":
                    return 85;
                case "m3/min":
                    return 165;
                // Cubic metres per hour is 135; per minute is 165 and per second is 85, all taken
                // straight from the table.
                case "m3/h":
                    return 135;
                // No millilitres-per-hour unit exists, so liters-per-hour (136) is used with scale
                // -3: 1 ml/h = 10^-3 l/h.
                case "ml/h":
                    scale = -3;
                    return 136;
                // Shares 136 with "ml/h"; only the scale separates the two labels.
                case "l/h":
                    return 136;
                case "American GALOON/min":
                    return 89;
                case "American GALOON/h":
                    return 192;
                // Energy per hour becomes power. 1 J/h = 1/3600 W ≈ 0.000277778 W, which is
                // expressed as scale -3 (10^-3) times multiplier 0.277778.
                case "J/h":
                    scale = -3;
                    multiplier = 0.277778F;
                    return 47;
                // 1 kJ/h = 1000/3600 W ≈ 0.277778 W, so only the multiplier is needed and the unit
                // is watt (47).
                case "kJ/h":
                    multiplier = 0.277778F;
                    return 47;
                // 1 MJ/h ≈ 277.778 W = 0.277778 kW, so the unit moves up to kilowatt (48) and
                // keeps the same multiplier.
                case "MJ/h":
                    multiplier = 0.277778F;
                    return 48;
                // 1 GJ/h ≈ 277778 W = 0.277778 MW, so megawatt (49) is used with the same
                // multiplier and no scale.
                case "GJ/h":
                    multiplier = 0.277778F;
                    return 49;
                // Any label not listed above, including null since no case matches it, gives
                // no-units (95) with the default scale and multiplier.
                default:
                    return 95;
            }
        }
    }
}
