/*
 * Maps the values of the five enumerated signals (on/off, mode, fan speed and the two vanes) to
 * integer codes. The settable Project* arrays hold the values a project uses. They are shared
 * static state read on every call, so they must be assigned before the lookups return anything; a
 * null array yields an empty map or an all-255 map. GetDictionary numbers project values by their
 * own position, while GetAllowedValues numbers them by their position in the fixed full list and
 * marks the rest with 255.
 */
using System.Collections.Generic;
using System.Linq;

namespace QuameTix.Protocols.WMP
{
	public static class WMPDictionary
	{
		public const string ONOFF = "ONOFF";
		public const string MODE = "MODE";
		public const string FANSP = "FANSP";
		public const string VANEUD = "VANEUD";
		public const string VANELR = "VANELR";

		/// <summary>
		/// Full value lists; a value's code in GetAllowedValues is its index here, so reordering or
		/// inserting entries changes the codes.
		/// </summary>
		private static readonly string[] totalOnOff = { "OFF", "ON" };
		private static readonly string[] totalMode = { "AUTO", "HEAT", "DRY", "FAN", "COOL" };
		private static readonly string[] totalFansp = { "AUTO", "1", "2", "3", "4", "5", "6", "7", "8", "9" };
		private static readonly string[] totalVane = { "AUTO", "1", "2", "3","4","5","6","7","8","9","SWING","SWIRL","WIDE","PULSE" };
		/// <summary>
		/// Same as totalVane plus STOP at index 14, used only when isRt is set.
		/// </summary>
		private static readonly string[] totalVaneRt = { "AUTO", "1", "2", "3", "4", "5", "6", "7", "8", "9", "SWING", "SWIRL", "WIDE", "PULSE", "STOP" };

		public static string[] ProjectOnOff { get; set; }
		public static string[] ProjectMode { get; set; }
		public static string[] ProjectFansp { get; set; }
		public static string[] ProjectVaneUD { get; set; }
		public static string[] ProjectVaneLR { get; set; }

		/// <summary>
		/// Builds a new dictionary on every call; an unknown name or an unset project array gives
		/// an empty one. For example, ProjectMode {HEAT, COOL} gives HEAT=0, COOL=1.
		/// </summary>
		public static Dictionary<string, int> GetDictionary(string variable) 
		{
			Dictionary<string, int> word = new Dictionary<string, int>();

			switch (variable) {
				case ONOFF:
					ConstructWord(ref word, ProjectOnOff);
					break;
				case MODE:
					ConstructWord(ref word, ProjectMode);
					break;
				case FANSP:
					ConstructWord(ref word, ProjectFansp);
					break;
				case VANEUD:
					ConstructWord(ref word, ProjectVaneUD);
					break;
				case VANELR:
					ConstructWord(ref word, ProjectVaneLR);
					break;
				default:
					break;
			}
			return word;
		}

        public static Dictionary<string, int> GetAllowedValues(string variable, bool isRt = false)
        {
            Dictionary<string, int> word = new Dictionary<string, int>();

            switch (variable)
            {
                case ONOFF:
                    ConstructAllowedValues(ref word, totalOnOff, ProjectOnOff);
                    break;
                case MODE:
                    ConstructAllowedValues(ref word, totalMode, ProjectMode);
                    break;
                case FANSP:
                    ConstructAllowedValues(ref word, totalFansp, ProjectFansp);
                    break;
                case VANEUD:
                    if (isRt)
                    {
                        ConstructAllowedValues(ref word, totalVaneRt, ProjectVaneUD);
                    }
                    else
                    {
                        ConstructAllowedValues(ref word, totalVane, ProjectVaneUD);
                    }
                    break;
                case VANELR:
                    if (isRt)
                    {
                        ConstructAllowedValues(ref word, totalVaneRt, ProjectVaneLR);
                    }
                    else
                    {
                        ConstructAllowedValues(ref word, totalVane, ProjectVaneLR);
                    }
                    break;
            }
            return word;
        }


        /// <summary>
        /// The first pass gives each project value its index in the full list; the second adds each
        /// remaining full-list value with 255. For example, totalMode with ProjectMode {HEAT, COOL}
        /// gives HEAT=1, COOL=4 and AUTO, DRY, FAN=255.
        /// </summary>
        private static void ConstructAllowedValues(ref Dictionary<string, int> word, string[] totalArrayValue, string[] projectArrayValue)
		{
			int intValue = 0;

			foreach (var value in totalArrayValue)
			{
				if (projectArrayValue != null && projectArrayValue.Contains(value))
				{
					word.Add(value, intValue);
				}
				// Counts every full-list entry, matched or not, so codes stay aligned with the
				// full list.
				intValue++;
			}

			for (int iter = 0; iter < totalArrayValue.Length; iter++)
			{
				if (!word.ContainsKey(totalArrayValue[iter]))
				{
					word.Add(totalArrayValue[iter], 255);
				}
			}

		}

		private static void ConstructWord(ref Dictionary<string, int> word, string[] arrayValue)
		{
			int intValue = 0;
			if (arrayValue == null)
			{
				return;
			}
			foreach (var value in arrayValue)
			{
				// Add throws on a repeated string, so a project array with duplicates makes
				// GetDictionary fail.
				word.Add(value, intValue);
				intValue++;
			}
		}
        

    }
}
