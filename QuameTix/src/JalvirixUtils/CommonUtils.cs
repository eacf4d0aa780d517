using QuameTix.Protocols;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Net;
using System.Net.NetworkInformation;
using System.Text.RegularExpressions;
using System.Windows.Forms;

namespace QuameTix.JalvirixUtils
{
    /// <summary>
    /// Static helpers for connectivity checks, tree-view hit testing, registry access, console line
    /// classification and host/IP validation.
    /// </summary>
    public static class CommonUtils
    {
        /// <summary>
        /// Returns true only for an absolute well-formed URL, an available network interface and
        /// either a 200 response or a failure that still proves a server answered.
        /// </summary>
        public static bool CheckConnection(string URL)
        {
            URL = WebAddress.Resolve(URL);
            if (Uri.IsWellFormedUriString(URL, UriKind.Absolute))
            {
                Uri tempUri = new Uri(URL);
                if (NetworkInterface.GetIsNetworkAvailable())
                {
                    HttpWebRequest HttpWReq = WebRequest.CreateHttp(tempUri);
                    HttpWebResponse HttpWResp = null;
                    try
                    {
                        // GetResponse throws WebException for non-success status codes, so most
                        // HTTP errors land in the catch block, not the StatusCode check below.
                        HttpWResp = (HttpWebResponse)HttpWReq.GetResponse();
                        if (HttpWResp != null)
                        {
                            var result = HttpWResp.StatusCode;
                            HttpWResp.Close();
                            HttpWResp.Dispose();
                            return result == HttpStatusCode.OK;
                        }
                    }
                    catch (WebException webex)
                    {
                        // A TLS failure or a protocol error means a remote host replied, so both
                        // count as connected even though the request failed.
                        if (webex.Status == WebExceptionStatus.SecureChannelFailure)
                        {
                            // There is other problem, but there is connection to the web
                            return true;
                        }
                        else if(webex.Status == WebExceptionStatus.ProtocolError)
                        {
                            // There is other problem, but there is connection to the web
                            return true;
                        }
                        // Every other web failure, such as a timeout or name resolution error, is
                        // logged and falls through to false.
                        SessionLog.WriteError(webex);
                    }
                    catch (Exception e)
                    {
                        SessionLog.WriteError(e);
                    }
                }
            }
            return false;
        }




        /// <summary>
        /// Puts cell in the place of the row's cell at index. Under Mono an indexed set of the
        /// cell collection inserts the cell (where .NET replaces), so the cell pushed along is
        /// taken out again.
        /// </summary>
        public static void ReplaceCell(DataGridViewRow row, int index, DataGridViewCell cell)
        {
            int count = row.Cells.Count;
            row.Cells[index] = cell;
            if (row.Cells.Count > count)
            {
                row.Cells.RemoveAt(index + 1);
            }
        }

        /// <summary>
        /// Stores the value being edited in the cell. A units table saves its row in CellValidated,
        /// which Mono raises before it stores the edited value: the row is then saved with the
        /// value typed or ticked.
        /// </summary>
        public static void StoreEditedValue(DataGridViewCell cell)
        {
            cell.Value = cell.ParseFormattedValue(cell.EditedFormattedValue, cell.InheritedStyle, null, null);
        }

        /// <summary>
        /// Tests whether the current mouse position lies over the node, using screen coordinates
        /// because Control.MousePosition is screen based.
        /// </summary>
        public static bool TriStateTreeViewNodeClicked(TriStateTreeView tv, TreeNode node)
        {
            var pos = tv.PointToScreen(new System.Drawing.Point(0, 0));

            // Add the tree's coordinates relative to the screen to those of the node.
            pos.X += node.Bounds.X;
            pos.Y += node.Bounds.Y;

            // Create a Rectangle using the new location.
            var box = new System.Drawing.Rectangle(pos.X, pos.Y,
                                 node.Bounds.Width, node.Bounds.Height);

            // Widens the hit box by 50 pixels on each side, so a 100 pixel wide node accepts
            // clicks across 200 pixels, covering the checkbox and icon left of the text.
            box.Inflate(50, 0);

            // Test to see if the mouse position is in our box.
            return box.Contains(Control.MousePosition);
        }




        /// <summary>
        /// Check if the registry key exists under the current user
        /// </summary>
        /// <param name="registryLocation"></param>
        /// <returns></returns>
        public static bool CheckIfRegistryExists(string registryLocation)
        {

            // OpenSubKey returns null when the key is absent; the opened key is not disposed here.
            if (Microsoft.Win32.Registry.CurrentUser.OpenSubKey(registryLocation) != null)
            {
                return true;
            }
            return false;
        }


        /// <summary>
        /// Sets the browser emulation value for the application in registry
        /// </summary>
        internal static void ModifyIERegistry()
        {
            // The emulation value is keyed by executable name, so this assumes the executable is
            // named after the product name.
            var applicationName = Application.ProductName + ".exe";
            try
            {

                // Opened writable; this needs the key to exist already, as it is not created when
                // missing.
                using (var key = Microsoft.Win32.Registry.CurrentUser.OpenSubKey("Software\\Microsoft\\Internet Explorer\\Main\\FeatureControl\\FEATURE_BROWSER_EMULATION", true))
                {
                    if (key != null)
                    {
                        // 11001 is written as a DWORD under the executable name to select the
                        // embedded browser emulation mode.
                        key.SetValue(applicationName, 11001, Microsoft.Win32.RegistryValueKind.DWord);
                        key.Close();
                    }
                    else
                    {
                        SessionLog.WriteError("Registry Key: Software\\Microsoft\\Internet Explorer\\Main\\FeatureControl\\FEATURE_BROWSER_EMULATION does not exists", 0);
                    }
                }


            }
            catch (System.Security.SecurityException ex)
            {
                SessionLog.WriteError(ex);
            }
            catch (Exception ex)
            {
                SessionLog.WriteError(ex);
            }
        }


        /// <summary>
        /// Classifies a console line by its first character plus the project's protocol prefix; the
        /// signal subtypes need a hex field followed by '='.
        /// </summary>
        internal static QuameTix.Protocols.DiagnosticLineType GetConsoleLineType(string line, QuameTix.Projects.IntesisProject project)
        {
            // Determine if this is an internal or external diagnostic line.
            QuameTix.Protocols.DiagnosticLineType diagnosticLineType;
            if (line.StartsWith("0" + project.GetInternalPrefix()))
            {
                diagnosticLineType = Protocols.DiagnosticLineType.INTERNAL;
                // Signal lines have exactly eight hex characters at positions 4 to 11 and '='
                // (code 61) at position 12; the length check guards the index access.
                if (line.Length > 12 && line.ElementAt(12) == 61 && System.Text.RegularExpressions.Regex.IsMatch(line.Substring(4, 8), "\\A\\b[0-9a-fA-F]+\\b\\Z"))
                    diagnosticLineType = Protocols.DiagnosticLineType.INTERNAL_SIGNAL;
            }
            else if (line.StartsWith("1" + project.GetExternalPrefix()))
            {
                diagnosticLineType = Protocols.DiagnosticLineType.EXTERNAL;
                if (line.Length > 12 && line.ElementAt(12) == 61 && System.Text.RegularExpressions.Regex.IsMatch(line.Substring(4, 8), "\\A\\b[0-9a-fA-F]+\\b\\Z"))
                    diagnosticLineType = Protocols.DiagnosticLineType.EXTERNAL_SIGNAL;
            }
            else if (project.UseExtraProtocolViewer)
            {
                // Lines matching neither prefix are classified by the project, but a signal-shaped
                // line is still forced to EXTERNAL_SIGNAL.
                diagnosticLineType = project.GetExtraDiagnosticType(line);
                if (line.Length > 12 && line.ElementAt(12) == 61 && System.Text.RegularExpressions.Regex.IsMatch(line.Substring(4, 8), "\\A\\b[0-9a-fA-F]+\\b\\Z"))
                    diagnosticLineType = Protocols.DiagnosticLineType.EXTERNAL_SIGNAL;
            }
            else
            {
                diagnosticLineType = Protocols.DiagnosticLineType.GENERAL;
            }

            return diagnosticLineType;
        }

        public static bool ValidateIp(string value)
        {
            System.Net.IPAddress trash;
            if (!System.Net.IPAddress.TryParse(value, out trash) || (HasPaddingZeros(value)))
                return false;
            else
                return true;
        }
        public static bool ValidateHost(string value)
        {
            // A string is accepted when it is either a recognised host name form or a valid IP as
            // defined above.
            if (Uri.CheckHostName(value) == UriHostNameType.Unknown && !ValidateIp(value))
                return false;
            else
                return true;
        }


        /// <summary>
        /// Only the first negative zero loses its sign: "-0", "-0.0" or the "-0" part of "1.-0.1"
        /// or "-0.1.1"; "-0.5" and "1E-05" keep theirs. Null and empty input are returned unchanged.
        /// </summary>
        public static string RemoveNegativeSignFromZero(string text)
        {
            if (string.IsNullOrEmpty(text))
            {
                return text;
            }

            // A "-" before zeros that no other digit follows, unless they start a fraction
            // such as "0.5" that is not itself a part of a dotted address.
            Match zero = Regex.Match(text, @"-(?=0+(?!\d))(?:(?<=\.-)|(?!0+[.,]\d*[1-9]\d*(?![\d.,])))");

            if (zero.Success)
            {
                text = text.Remove(zero.Index, 2).Insert(zero.Index, "0");
            }

            return text;
        }


        private static bool HasPaddingZeros(string text)
        {
            if (text.StartsWith("0"))
            {
                return true;
            }
            var matches = Regex.Match(text, @"\d+");

            while (matches.Success)
            {
                // A digit run longer than one character that starts with zero counts as padding; a
                // single "0" group is allowed.
                if (matches.Value.StartsWith("0") && matches.Value.Length != 1)
                {
                    return true;
                }
                matches = matches.NextMatch();
            }


            return false;
        }
    }
}
