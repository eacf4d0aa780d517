using System;

namespace QuameTix
{
    /// <summary>
    /// The address every web request of the program is sent to. With the setting
    /// QUAMETIX_WEB_BASE (an environment variable, e.g. http://127.0.0.1:8080) an address
    /// https://HOST/PATH?QUERY goes to QUAMETIX_WEB_BASE/HOST/PATH?QUERY, so one server on this
    /// machine can answer for all the hosts; without it the address stays as it is.
    /// </summary>
    public static class WebAddress
    {
        public const string SETTING = "QUAMETIX_WEB_BASE";

        /// <summary>
        /// Addresses that are not http or https, or that already start with the setting's base,
        /// stay as they are.
        /// </summary>
        public static string Resolve(string url)
        {
            string webBase = Environment.GetEnvironmentVariable(SETTING);
            if (string.IsNullOrEmpty(webBase) || string.IsNullOrEmpty(url) || url.StartsWith(webBase, StringComparison.OrdinalIgnoreCase))
                return url;

            foreach (string scheme in new[] { "https://", "http://" })
            {
                if (url.StartsWith(scheme, StringComparison.OrdinalIgnoreCase))
                    return webBase.TrimEnd('/') + "/" + url.Substring(scheme.Length);
            }
            return url;
        }
    }
}
