/*
 * Reads typed values from XML project data, builds the matching XML nodes, and saves whole
 * documents to disk. All Get…WithDefault overloads go through the two string readers. These return
 * the caller's default for a missing node or attribute, and log and return an empty string on an
 * exception. The typed overloads then parse that text and fall back to the default on a parse
 * failure. Conversions, remapping tables and grid columns each have a parser and a node builder
 * sharing element and attribute names, so both sides must change together.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Text;
using System.Windows.Forms;
using System.Xml;
using Ionic.Zip;
using QuameTix.Projects;

namespace QuameTix
{
    internal static class XmlUtils
    {
        #region PARSE_METHODS

        /// <summary>
        /// Uses nodeName as an XPath relative to parentNode and returns the first match's
        /// InnerText. An element that exists but is empty yields "", not the default; e.g. an empty
        /// Port element gives "", which the numeric overloads then fail to parse and replace with
        /// their default. An invalid XPath throws inside the try and also yields "" after logging.
        /// </summary>
        public static string GetInnerTextWithDefault(XmlNode parentNode, string nodeName, string defaultValue)
        {
            try
            {
                if (parentNode == null)
                    return defaultValue;

                if (parentNode.SelectSingleNode(nodeName) == null)
                    return defaultValue;

                if (parentNode.SelectSingleNode(nodeName).InnerText == null)
                    return defaultValue;

                return parentNode.SelectSingleNode(nodeName).InnerText;

            }
            catch (Exception e)
            {
                SessionLog.WriteError("Parsing XML Node " + parentNode.Name + ".Unable to find " + nodeName + ". Error: " + e.Message);
            }
            return "";
        }

        /// <summary>
        /// Passing defaultValue.ToString() makes a missing node yield "True" or "False", which
        /// bool.TryParse reads back, so the default survives. Text such as "1" or "yes" fails to
        /// parse and also gives the default.
        /// </summary>
        public static bool GetInnerTextWithDefault(XmlNode parentNode, string nodeName, bool defaultValue)
        {
            try
            {
                return (!bool.TryParse(GetInnerTextWithDefault(parentNode, nodeName, defaultValue.ToString()), out bool ret)) ? defaultValue : ret;
            }
            catch (Exception e)
            {
                SessionLog.WriteError("Parsing XML Node " + parentNode.Name + ".Unable to find " + nodeName + ". Error: " + e.Message);
            }
            return defaultValue;
        }

        /// <summary>
        /// The text is parsed with the current culture; empty or non-integer text such as "12a"
        /// returns defaultValue.
        /// </summary>
        public static int GetInnerTextWithDefault(XmlNode parentNode, string nodeName, int defaultValue)
        {
            try
            {
                return (!int.TryParse(GetInnerTextWithDefault(parentNode, nodeName, defaultValue.ToString()), out int ret)) ? defaultValue : ret;
            }
            catch (Exception e)
            {
                SessionLog.WriteError("Parsing XML Node " + parentNode.Name + ".Unable to find " + nodeName + ". Error: " + e.Message);
            }
            return defaultValue;
        }

        /// <summary>
        /// Values outside 0..65535, e.g. "70000" or "-1", fail UInt16.TryParse and return
        /// defaultValue.
        /// </summary>
        public static UInt16 GetInnerTextWithDefault(XmlNode parentNode, string nodeName, UInt16 defaultValue)
        {
            try
            {
                return (!UInt16.TryParse(GetInnerTextWithDefault(parentNode, nodeName, defaultValue.ToString()), out UInt16 ret)) ? defaultValue : ret;
            }
            catch (Exception e)
            {
                SessionLog.WriteError("Parsing XML Node " + parentNode.Name + ".Unable to find " + nodeName + ". Error: " + e.Message);
            }
            return defaultValue;
        }

        /// <summary>
        /// Commas become dots before an invariant-culture parse, so both "1,5" and "1.5" give 1.5.
        /// A default rendered as "0,25" by a comma culture comes back as 0.25. Text with both
        /// marks, such as "1.234,5", turns into "1.234.5", fails and returns defaultValue.
        /// </summary>
        public static double GetInnerTextWithDefault(XmlNode parentNode, string nodeName, double defaultValue)
        {
            try
            {
                return (!double.TryParse(GetInnerTextWithDefault(parentNode, nodeName, defaultValue.ToString()).Replace(',', '.'), NumberStyles.Float, CultureInfo.InvariantCulture, out double ret)) ? defaultValue : ret;
            }
            catch (Exception e)
            {
                SessionLog.WriteError("Parsing XML Node " + parentNode.Name + ".Unable to find " + nodeName + ". Error: " + e.Message);
            }
            return defaultValue;
        }

        /// <summary>
        /// A node that is not an element has null Attributes, so the indexer throws, the error is
        /// logged and "" is returned instead of defaultValue. An attribute that is present but
        /// empty is returned as "".
        /// </summary>
        public static string GetAttributeWithDefault(XmlNode parentNode, string attributeName, string defaultValue = "")
        {
            try
            {
                if (parentNode == null)
                    return defaultValue;

                if (parentNode.Attributes[attributeName] == null)
                    return defaultValue;

                return parentNode.Attributes[attributeName].Value.ToString();
            }
            catch (Exception e)
            {
                SessionLog.WriteError("Parsing XML Node " + parentNode.Name + ".Unable to find Attribute" + attributeName + ". Error: " + e.Message);
            }
            return "";
        }

        /// <summary>
        /// Same comma-to-dot step as the double reader before an invariant parse: "2,75" and "2.75"
        /// both give 2.75m.
        /// </summary>
        public static decimal GetAttributeWithDefault(XmlNode parentNode, string attributeName, decimal defaultValue)
        {
            try
            {
                return (!decimal.TryParse(GetAttributeWithDefault(parentNode, attributeName, defaultValue.ToString()).Replace(',', '.'), NumberStyles.Float, CultureInfo.InvariantCulture, out decimal ret)) ? defaultValue : ret;
            }
            catch (Exception e)
            {
                SessionLog.WriteError("Parsing XML Node " + parentNode.Name + ".Unable to find Attribute" + attributeName + ". Error: " + e.Message);
            }
            return defaultValue;
        }

        /// <summary>
        /// The attribute is always written: value when non-empty, else defaultValue when non-empty,
        /// else an empty string. E.g. value null with defaultValue "0" writes "0".
        /// </summary>
        public static void SetAttributeWithDefault(XmlElement addressNode, string attributeName, string value, string defaultValue)
        {
            if (!string.IsNullOrEmpty(value))
            {
                addressNode.SetAttribute(attributeName, value);
                return;
            }
            if (!string.IsNullOrEmpty(defaultValue))
            {
                addressNode.SetAttribute(attributeName, defaultValue);
                return;
            }
            addressNode.SetAttribute(attributeName, "");
        }

        /// <summary>
        /// The int, uint and bool attribute readers check for a null node first, so that case
        /// returns defaultValue without a log entry. Otherwise they parse the string reader's
        /// result and fall back on a parse failure.
        /// </summary>
        public static int GetAttributeWithDefault(XmlNode parentNode, string attributeName, int defaultValue)
        {
            try
            {
                if (parentNode == null)
                    return defaultValue;

                return (!int.TryParse(GetAttributeWithDefault(parentNode, attributeName, defaultValue.ToString()), out int ret)) ? defaultValue : ret;
            }
            catch (Exception e)
            {
                SessionLog.WriteError("Parsing XML Node " + parentNode.Name + ".Unable to find Attribute" + attributeName + ". Error: " + e.Message);
            }
            return defaultValue;
        }

        /// <summary>
        /// Negative text such as "-5" fails uint.TryParse and returns defaultValue.
        /// </summary>
        public static uint GetAttributeWithDefault(XmlNode parentNode, string attributeName, uint defaultValue)
        {
            try
            {
                if (parentNode == null)
                    return defaultValue;

                return (!uint.TryParse(GetAttributeWithDefault(parentNode, attributeName, defaultValue.ToString()), out uint ret)) ? defaultValue : ret;
            }
            catch (Exception e)
            {
                SessionLog.WriteError("Parsing XML Node " + parentNode.Name + ".Unable to find Attribute" + attributeName + ". Error: " + e.Message);
            }
            return defaultValue;
        }

        /// <summary>
        /// Only "true" or "false" in any letter case parse; other text returns defaultValue.
        /// </summary>
        public static bool GetAttributeWithDefault(XmlNode parentNode, string attributeName, bool defaultValue)
        {
            try
            {
                if (parentNode == null)
                    return defaultValue;

                return (!bool.TryParse(GetAttributeWithDefault(parentNode, attributeName, defaultValue.ToString()), out bool ret)) ? defaultValue : ret;
            }
            catch (Exception e)
            {
                SessionLog.WriteError("Parsing XML Node " + parentNode.Name + ".Unable to find Attribute" + attributeName + ". Error: " + e.Message);
            }
            return defaultValue;
        }

        /// <summary>
        /// Splits the child nodes by type: FILTER entries go to filters and all others to
        /// operations. A missing attribute or a bad number aborts the whole parse with false,
        /// keeping the entries already added.
        /// </summary>
        internal static bool ParseConversionsFromXML(XmlNode xmlNode, out List<Conversion> operations, out List<Conversion> filters)
        {
            // Both lists are created before parsing, so callers get non-null lists even when false
            // is returned.
            operations = new List<Conversion>();
            filters = new List<Conversion>();
            try
            {
                // Every child is read as a conversion; a comment or text child has no Attributes
                // and aborts the parse.
                foreach (XmlNode n in xmlNode.ChildNodes)
                {
                    Conversion aConv = new Conversion();
                    aConv.Description = n.Attributes["Description"].Value.ToString();
                    // Id and Type must be integer text for Convert.ToInt32. The Type integer is
                    // cast to ConversionType without checking that it names a defined member.
                    aConv.Index = Convert.ToInt32(n.Attributes["Id"].Value);
                    aConv.Type = (Enums.ConversionType)Convert.ToInt32(n.Attributes["Type"].Value);
                    // Param text that does not parse becomes 0 through GetFloatValue instead of
                    // aborting; only a missing Param attribute aborts.
                    aConv.Param1 = GetFloatValue(n.Attributes["Param1"].Value);
                    aConv.Param2 = GetFloatValue(n.Attributes["Param2"].Value);
                    aConv.Param3 = GetFloatValue(n.Attributes["Param3"].Value);
                    aConv.Param4 = GetFloatValue(n.Attributes["Param4"].Value);

                    if (aConv.Type == Enums.ConversionType.FILTER)
                        filters.Add(aConv);
                    else
                        operations.Add(aConv);
                }
            }
            catch (Exception e)
            {
                SessionLog.WriteError("ParseConversionsFromXML: Unable to load conversions. Message: " + e.Message);
                return false;
            }
            return true;
        }

        /// <summary>
        /// Accepts either '.' or ',' as the decimal mark by rewriting both to the current culture's
        /// separator and parsing with that culture. E.g. in a culture using ',', "2.5" becomes
        /// "2,5" and parses to 2.5. Text with both marks, such as "1,000.5", ends up with two
        /// separators and returns 0, as does any other unparseable text.
        /// </summary>
        internal static float GetFloatValue(string value)
        {
            //Para la deserialización usaremos el punto o la coma como separar decimal
            string sepCharacter = System.Globalization.CultureInfo.CurrentCulture.NumberFormat.NumberDecimalSeparator;
            value = value.Replace(".", sepCharacter);
            value = value.Replace(",", sepCharacter);

            if (!float.TryParse(value, NumberStyles.Float, CultureInfo.CurrentCulture, out float res))
            {
                return 0;
            }

            return res;
        }

        /// <summary>
        /// Creates the element in xDoc's context without attaching it, so the caller has to append
        /// the returned node.
        /// </summary>
        internal static XmlNode SetNodeInnerText(XmlDocument xDoc, string nodeName, string innerText)
        {
            XmlElement node = xDoc.CreateElement(nodeName);
            node.InnerText = innerText;
            return node;
        }

        /// <summary>
        /// Appends one RemapLut per child to the caller's list, which is neither cleared nor
        /// created here; on failure, the tables parsed so far stay in it. Numbers are read with the
        /// invariant culture, so they need '.' as the decimal mark.
        /// </summary>
        internal static bool ParseRemappingFromXML(XmlNode xmlNode, List<RemapLut> remappings)
        {
            try
            {
                if (xmlNode == null)
                    return false;

                foreach (XmlNode n in xmlNode.ChildNodes)
                {
                    RemapLut nextLut = new RemapLut();
                    // NumberOfElements comes from the attribute, not from counting the Element
                    // children.
                    nextLut.NumberOfElements = Convert.ToInt32(n.Attributes["NumOfElements"].Value.ToString());
                    nextLut.DefaultInput = Convert.ToSingle(n.Attributes["Default"].Value, System.Globalization.CultureInfo.InvariantCulture);
                    nextLut.invDefault = Convert.ToSingle(n.Attributes["InvDefault"].Value, System.Globalization.CultureInfo.InvariantCulture);
                    nextLut.Index = Convert.ToInt32(n.Attributes["Id"].Value, System.Globalization.CultureInfo.InvariantCulture);
                    nextLut.InputValues = new List<float>();
                    nextLut.OutputValues = new List<float>();

                    // InputValues and OutputValues grow in step, one pair per Element; a missing
                    // InValue or OutValue aborts with false.
                    foreach (XmlNode r in n.SelectNodes("Element"))
                    {
                        nextLut.InputValues.Add(Convert.ToSingle(r.Attributes["InValue"].Value, System.Globalization.CultureInfo.InvariantCulture));
                        nextLut.OutputValues.Add(Convert.ToSingle(r.Attributes["OutValue"].Value, System.Globalization.CultureInfo.InvariantCulture));
                    }

                    remappings.Add(nextLut);
                }
            }
            catch (Exception e)
            {
                SessionLog.WriteError("ParseRemappingFromXML: Unable to parse remappings. Message: " + e.Message);
                return false;
            }
            return true;
        }

        /// <summary>
        /// Encodes each id as index,flag, with flag 1 for inverted and 0 otherwise, joined by ';'
        /// with no trailing separator. E.g. index 3 inverted and index 7 not inverted give
        /// "3,1;7,0", and an empty list gives "".
        /// </summary>
        internal static string GetConversionIDsXMLString(List<ConversionId> _operationIDs)
        {
            string retval = "";
            for (int i = 0; i < _operationIDs.Count; i++)
            {
                retval += _operationIDs[i].ConversionIndex.ToString();
                if (_operationIDs[i].IsInverted)
                    retval += ",1";
                else
                    retval += ",0";

                if (i != _operationIDs.Count - 1)
                    retval += ";";
            }
            return retval;
        }

        /// <summary>
        /// Splits on ';' and keeps empty pieces, so "A;;B" gives three codes with an empty one in
        /// the middle; null or empty input gives an empty list.
        /// </summary>
        internal static List<string> ParseOrderCodesFromXML(string v)
        {
            List<string> retval = new List<string>();
            if (!string.IsNullOrEmpty(v))
            {
                string[] values = v.Split(';');
                foreach (string val in values)
                    retval.Add(val);
            }
            return retval;
        }

        #endregion

        #region SAVE_METHODS
        /// <summary>
        /// Plain or encrypted save, without password protection.
        /// </summary>
        internal static bool SaveXMLToFile(XmlDocument xDoc, string saveProjectPath, bool encrypt = false)
        {
            return SaveXMLToFile(xDoc, saveProjectPath, encrypt, false, null);
        }

        /// <summary>
        /// Writes xDoc in one of three forms, checked in order: a password ZIP when prjProtected,
        /// else encrypted bytes when encrypt, else UTF-8 text. An existing file is first copied to
        /// the InternetCache folder and then deleted. Returns false on a null document, an empty
        /// path, a failed backup or a failed write.
        /// </summary>
        internal static bool SaveXMLToFile(XmlDocument xDoc, string saveProjectPath, bool encrypt, bool prjProtected, string password)
        {
            if (Object.Equals(xDoc, null) || string.IsNullOrEmpty(saveProjectPath))
                return false;

            FileInfo fi = new FileInfo(saveProjectPath);
            string tempFile = fi.Name;
            // The backup keeps only the file name, so two target paths with the same name share
            // one backup copy. The copy is removed only when it is restored after a failed write.
            string tempFilePath = string.Format(@"{0}\{1}", Environment.GetFolderPath(Environment.SpecialFolder.InternetCache), tempFile);

            bool retFlag = false;
            bool backupMade = false;
            XmlWriterSettings settings = new XmlWriterSettings
            {
                Indent = true,
                IndentChars = "  ",
                NewLineChars = "\r\n",
                NewLineHandling = NewLineHandling.Replace,
                Encoding = System.Text.Encoding.UTF8
            };

            try
            {
                // Attributes are reset to Normal so a read-only file can be deleted. If copy or
                // delete throws, retFlag stays false and no write is attempted.
                if (File.Exists(saveProjectPath))
                {
                    File.SetAttributes(saveProjectPath, FileAttributes.Normal);
                    File.Copy(saveProjectPath, tempFilePath, true);
                    backupMade = true;
                    File.Delete(saveProjectPath);
                }
                retFlag = true;
            }
            catch (Exception ex)
            {
                SessionLog.WriteError(ex);
            }

            if (retFlag)
            {
                retFlag = false; //We will return false if an exception happens.
                try
                {
                    // The XML is first rendered in memory with two-space indentation and CRLF line
                    // ends, so the target is written only once the whole text exists.
                    using (var sw = new StringWriterWithEncoding(Encoding.UTF8))
                    {
                        using (XmlWriter xw = XmlWriter.Create(sw, settings))
                        {
                            xDoc.WriteTo(xw);
                            xw.Flush();

                            // Check the save option
                            if (prjProtected)
                            {
                                // The ZIP holds a single entry named after the target file, with
                                // the XML text as its UTF-8 content.
                                using (ZipFile protectedZip = new ZipFile())
                                {
                                    protectedZip.Password = password;
                                    protectedZip.AddEntry(tempFile, sw.GetStringBuilder().ToString(), Encoding.UTF8);
                                    protectedZip.Save(saveProjectPath);
                                }
                            }
                            else
                            {
                                if (!encrypt)
                                {
                                    File.WriteAllText(saveProjectPath, sw.GetStringBuilder().ToString(), System.Text.Encoding.UTF8);
                                }
                                else
                                {
                                    // The file then holds the bytes returned by
                                    // TemplateCryptoMatic.encryptTemplate, not the XML text.
                                    File.WriteAllBytes(saveProjectPath, TemplateCryptoMatic.encryptTemplate(sw.GetStringBuilder().ToString()));
                                }
                            }
                        }
                    }
                    retFlag = true;
                }
                catch (Exception ex)
                {
                    SessionLog.WriteError("Access denied to File" + saveProjectPath + ".Error: " + ex.Message);
                }
            }
            // If writing failed after this call made a backup, the backup is copied back so
            // that the previous version is not lost.
            if ((!retFlag) && backupMade)
            {
                // Restoring overwrites whatever the failed write left at the target path, then
                // removes the backup.
                if (File.Exists(tempFilePath))
                {
                    //We couldn't save the file in the original directory. What we want is at least to save a copy.
                    try
                    {
                        File.Copy(tempFilePath, saveProjectPath, true);
                        File.Delete(tempFilePath);
                    }
                    catch (Exception ex)
                    {
                        SessionLog.WriteError(ex);
                    }
                }
            }
            return retFlag;
        }

        /// <summary>
        /// Filters are written before operations. ParseConversionsFromXML splits them again by
        /// Type, so file order does not decide which list a conversion returns to.
        /// </summary>
        internal static XmlElement GetConversionsNode(XmlDocument xDoc, IntesisProject project)
        {
            var retVal = xDoc.CreateElement("Conversions");
            XmlElement convNode;
            foreach (Conversion c in project.mFilters)
            {
                convNode = CreateConversionXMLNode(c, xDoc);
                retVal.AppendChild(convNode);
            }

            foreach (Conversion c in project.mOperations)
            {
                convNode = CreateConversionXMLNode(c, xDoc);
                retVal.AppendChild(convNode);
            }
            return retVal;
        }

        /// <summary>
        /// Same layout as the project overload, for callers holding the two lists directly.
        /// </summary>
        internal static XmlElement GetConversionsNode(XmlDocument xDoc, List<Conversion> filters, List<Conversion> operations)
        {
            var retVal = xDoc.CreateElement("Conversions");
            XmlElement convNode;
            foreach (Conversion c in filters)
            {
                convNode = CreateConversionXMLNode(c, xDoc);
                retVal.AppendChild(convNode);
            }

            foreach (Conversion c in operations)
            {
                convNode = CreateConversionXMLNode(c, xDoc);
                retVal.AppendChild(convNode);
            }
            return retVal;
        }

        /// <summary>
        /// Wraps one RemapLUT element per project table in a RemapLUTs element, in list order.
        /// </summary>
        internal static XmlElement GetRemappingsNode(XmlDocument xDoc, IntesisProject project)
        {
            var retVal = xDoc.CreateElement("RemapLUTs");
            XmlElement remapNode;
            foreach (RemapLut lut in project.mRemappings)
            {
                remapNode = CreateRemappingXMLNode(lut, xDoc);
                retVal.AppendChild(remapNode);
            }
            return retVal;
        }

        internal static XmlElement GetRemappingsNode(XmlDocument xDoc, List<RemapLut> remappings)
        {
            var retVal = xDoc.CreateElement("RemapLUTs");
            XmlElement remapNode;
            foreach (RemapLut lut in remappings)
            {
                remapNode = CreateRemappingXMLNode(lut, xDoc);
                retVal.AppendChild(remapNode);
            }
            return retVal;
        }

        /// <summary>
        /// Writes the attributes ParseRemappingFromXML reads, with numbers in the invariant culture
        /// to match it. InputValues and OutputValues must each hold at least NumberOfElements
        /// entries, since both are indexed up to that count; any extra entries are not written.
        /// </summary>
        internal static XmlElement CreateRemappingXMLNode(RemapLut map, XmlDocument xDoc)
        {
            XmlElement remapNode = xDoc.CreateElement("RemapLUT");

            remapNode.SetAttribute("Id", map.Index.ToString());
            remapNode.SetAttribute("NumOfElements", map.NumberOfElements.ToString());
            remapNode.SetAttribute("Default", map.DefaultInput.ToString(CultureInfo.InvariantCulture));
            remapNode.SetAttribute("InvDefault", map.invDefault.ToString(CultureInfo.InvariantCulture));

            for (int i = 0; i < map.NumberOfElements; i++)
            {
                XmlElement remapChild = xDoc.CreateElement("Element");
                remapChild.SetAttribute("InValue", map.InputValues[i].ToString(CultureInfo.InvariantCulture));
                remapChild.SetAttribute("OutValue", map.OutputValues[i].ToString(CultureInfo.InvariantCulture));

                remapNode.AppendChild(remapChild);
            }

            return remapNode;
        }

        internal static XmlElement CreateConversionXMLNode(Conversion conv, XmlDocument xDoc)
        {
            XmlElement convNode = xDoc.CreateElement("Conversion");
            // Attribute names match those ParseConversionsFromXML reads, with Type stored as its
            // integer value. Params use the current culture's format, which GetFloatValue reads
            // back whether the mark is '.' or ','.
            convNode.SetAttribute("Id", conv.Index.ToString());
            convNode.SetAttribute("Description", conv.Description);
            convNode.SetAttribute("Type", ((int)conv.Type).ToString());
            convNode.SetAttribute("Param1", conv.Param1.ToString());
            convNode.SetAttribute("Param2", conv.Param2.ToString());
            convNode.SetAttribute("Param3", conv.Param3.ToString());
            convNode.SetAttribute("Param4", conv.Param4.ToString());
            return convNode;
        }

        /// <summary>
        /// Missing attributes fall back to signals and diagnostics enabled and a width of 10. A
        /// value Convert cannot read, e.g. Width "wide", or a null columnsNode discards all columns
        /// and returns an empty list after logging.
        /// </summary>
        public static List<XmlColumn> ParseXMLColumns(XmlNode columnsNode)
        {
            try
            {
                List<XmlColumn> columnsList = new List<XmlColumn>();
                foreach (XmlNode columNode in columnsNode.ChildNodes)
                {
                    XmlColumn sgCol = new XmlColumn();
                    sgCol.colName = XmlUtils.GetAttributeWithDefault(columNode, "Name", "");
                    sgCol.signalsEnabled = Convert.ToBoolean(XmlUtils.GetAttributeWithDefault(columNode, "SignalsEnabled", "True"));
                    // The attribute name DiangosticEnabled is spelled the same way in
                    // GetColsXMLNode; both must stay identical for the setting to round-trip.
                    sgCol.diagnosticEnabled = Convert.ToBoolean(XmlUtils.GetAttributeWithDefault(columNode, "DiangosticEnabled", "True"));
                    sgCol.Width = Convert.ToInt32(XmlUtils.GetAttributeWithDefault(columNode, "Width", "10"));
                    columnsList.Add(sgCol);
                }
                return columnsList;
            }
            catch (Exception e)
            {
                SessionLog.WriteError(e);
                return new List<XmlColumn>();
            }
        }

        /// <summary>
        /// Booleans are written as "True" or "False" by ToString, which Convert.ToBoolean in
        /// ParseXMLColumns reads back.
        /// </summary>
        internal static XmlNode GetColsXMLNode(List<XmlColumn> columnsList, string nodeName, XmlDocument xmlFile)
        {
            XmlNode gridCols = xmlFile.CreateElement(nodeName);

            foreach (XmlColumn col in columnsList)
            {
                XmlElement colNode = xmlFile.CreateElement("Column");
                colNode.SetAttribute("Name", col.colName);
                colNode.SetAttribute("SignalsEnabled", col.signalsEnabled.ToString());
                colNode.SetAttribute("DiangosticEnabled", col.diagnosticEnabled.ToString());
                colNode.SetAttribute("Width", col.Width.ToString());
                gridCols.AppendChild(colNode);
            }
            return gridCols;
        }
        #endregion

        /// <summary>
        /// Appends the new element to parentNode and returns parentNode rather than the new
        /// element, so further calls can chain on the same parent.
        /// </summary>
        internal static XmlElement CreateInnerTextElement(XmlElement parentNode, string nodeName, string innerText, XmlDocument xDoc)
        {
            XmlElement xes = xDoc.CreateElement(nodeName);
            xes.InnerText = innerText;
            parentNode.AppendChild(xes);
            return parentNode;
        }


    }


}
