using System;
using System.Linq;

namespace QuameTix.JalvirixUtils
{
    public static class V4Utils
    {
        /// <summary>
        /// Extract part of the V4's GET ID:XXX value.
        /// </summary>
        /// <param name="isString">Use true to obtain the value in brackets, for example FR(110)=>110 </param>
        /// <param name="value">The value: <value>"ON" o "24 (100)"</value></param>
        /// <returns>Returns the part of the value extracted or 0.  </returns>
        public static string ExtractV4Value(bool isString, string value)
        {
            string result = "0";
            try
            {
                if (isString)
                {
                    if (value.Contains("("))
                    {
                        string[] firstV = value.Split(new string[] { "(" }, StringSplitOptions.RemoveEmptyEntries);
                        // With RemoveEmptyEntries, "(5)" splits into a single part, so a value
                        // that starts with "(" keeps "0".
                        if (firstV.Count() > 1)
                        {
                            string strBrackets = firstV[1];
                            // Removes the last character, which is taken to be the closing
                            // bracket. Text after a second "(" is ignored.
                            result = strBrackets.Substring(0, strBrackets.Length - 1);
                        }

                    }
                }
                else
                {
                    result = value.Split(' ')[0];
                }

            }
            catch (Exception ex)
            {
                SessionLog.WriteError(ex);
            }


            return result;
        }

        /// <summary>
        /// Same extraction, but with no pre-check. A value with no "(" fails at index 1 and returns
        /// defValue through the exception path. The same happens for null input.
        /// </summary>
        public static string ExtractV4ValueWitDefault(bool getBracketsValue, string value, string defValue = "")
        {
            try
            {
                if (getBracketsValue)
                {
                    string firstV = value.Split('(')[1];
                    // Drops the trailing ")". For example, "FR(110)" gives "110".
                    return firstV.Substring(0, firstV.Length - 1);
                }
                else
                {
                    return value.Split(' ')[0];
                }
            }
            catch (Exception ex)
            {
                SessionLog.WriteError(ex);
                return defValue;
            }
        }
    }
}
