using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Reflection;

namespace QuameTix.JalvirixUtils
{
    /// <summary>
    /// Display texts of enum values, taken from their [Description] attribute; a value without one
    /// shows its name.
    /// </summary>
    public static class EnumsUtils
    {
        public static string GetDescriptionFromEnumValue(this Enum value)
        {
            FieldInfo field = value.GetType().GetField(value.ToString());
            if (field == null)
                return value.ToString();

            DescriptionAttribute attribute = (DescriptionAttribute)Attribute.GetCustomAttribute(field, typeof(DescriptionAttribute));
            return attribute == null ? value.ToString() : attribute.Description;
        }

        /// <summary>
        /// The application name of an id. An overriding brand (e.g. "CAR") replaces the brand that
        /// starts the name, so MD_AC_KNX shows as CAR_AC_KNX.
        /// </summary>
        public static string GetDescriptionFromEnumValue(this AppId value, bool useSameAppId, string overridedNameProtocol = null)
        {
            string name = GetDescriptionFromEnumValue(value);
            if (string.IsNullOrEmpty(overridedNameProtocol))
                return name;

            int brandEnd = name.IndexOf('_');
            return brandEnd < 0 ? overridedNameProtocol : overridedNameProtocol + name.Substring(brandEnd);
        }

        /// <summary>
        /// The value whose description (or name) is the text. When none is, the value the enum
        /// type names in its [DefaultValue] attribute, else the value 0.
        /// </summary>
        public static T GetEnumValueFromDescription<T>(string description) where T : struct
        {
            foreach (T value in Enum.GetValues(typeof(T)))
            {
                if (GetDescriptionFromEnumValue((Enum)(object)value) == description)
                    return value;
            }
            foreach (T value in Enum.GetValues(typeof(T)))
            {
                if (value.ToString() == description)
                    return value;
            }
            DefaultValueAttribute defaultValue = (DefaultValueAttribute)Attribute.GetCustomAttribute(typeof(T), typeof(DefaultValueAttribute));
            if (defaultValue != null && defaultValue.Value is T)
                return (T)defaultValue.Value;
            return default(T);
        }

        /// <summary>
        /// The descriptions of all the values, in the order the enum declares them (so a NOT_SET
        /// of -1 declared first comes first).
        /// </summary>
        public static List<string> GetDescriptions<T>() where T : struct
        {
            return typeof(T).GetFields(BindingFlags.Public | BindingFlags.Static)
                .Select(f => GetDescriptionFromEnumValue((Enum)f.GetValue(null)))
                .ToList();
        }
    }
}
