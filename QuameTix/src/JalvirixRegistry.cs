using System;
using Microsoft.Win32;
using System.Reflection;

namespace QuameTix
{
    /// <summary>
    /// Class for defining the registry location of the application.
    /// </summary>
    public static class JalvirixRegistry
    {
        /// <summary>
        /// Select the Key registry of the current app
        /// based on the identifier id
        /// </summary>
        /// <param name="id"></param>
        /// <returns></returns>
        public static RegistryKey GetRegistryKey(string id)
        {
            // Opens read-only; returns null when the key does not exist yet.
            var regLocation = GetRegistryLocation(id);
            return Registry.CurrentUser.OpenSubKey(regLocation);
        }

        /// <summary>
        /// Select the Key registry of the current app
        /// based on the identifier id
        /// </summary>
        /// <param name="id">Nps</param>
        /// <returns></returns>
        public static string GetRegistryLocation(string id)
        {
            var assembly = Assembly.GetEntryAssembly();
            var company = GetAttribute(assembly, typeof (AssemblyCompanyAttribute));
            var title = GetAttribute(assembly, typeof (AssemblyTitleAttribute));
            var cname = (company != null) ? ((AssemblyCompanyAttribute) company).Company : "";
            // Falls back to the assembly name when no title attribute is set.
            var tname = (title != null) ? ((AssemblyTitleAttribute) title).Title : assembly.GetName().Name;
            if (string.IsNullOrEmpty(cname))
                return string.Format(@"Software\{0}\{1}", tname, id);
            return string.Format(@"Software\{0}\{1}\{2}", cname, tname, id);
        }

        /// <summary>
        /// Returns the first matching attribute declared on the assembly, or null when none is.
        /// </summary>
        private static Attribute GetAttribute(Assembly assembly, System.Type attributeType)
        {
            var attributes = assembly.GetCustomAttributes(attributeType, false);
            if (attributes.Length == 0)
                return null;
            return (Attribute) attributes[0];
        }
    }
}
