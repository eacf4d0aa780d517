/*
 * Holds the settings of one indoor unit (enabled flag, position index, one-byte address,
 * description and type) and moves them between four forms: XML attributes, a scan-result parameter
 * array, an editable grid row and a binary XBL node list. GetRow places cells in the order the
 * COL_ constants name, and UpdateUnitInfoFromRow and IsValidCellValue read and check cells by
 * those same positions. ToXBLNodeItem emits the unit's type and address, then adds external-ID and
 * conversion nodes built from the LGObject entries whose IUIndex equals this unit's Index and
 * whose IsStatus is set. GetRow can change Type as a side effect, so calling it before ToXml or
 * ToXBLNodeItem affects what they write.
 */
using QuameTix.JalvirixUtils;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;
using System.Xml;

namespace QuameTix.Protocols.LG
{
    public class LGIUUnit
    {
        private const int IU_MIN = 0;
        private const int IU_MAX = 63;

        private const int OU_MIN = 0;
        private const int OU_MAX = 63;

        private const int COL_ENABLED = 0;
        private const int COL_IU = 1;
        private const int COL_TYPE = 2;
        private const int COL_DESCRIPTION = 3;
        private const string DESCRIPTION = "Indoor Unit ";

        public bool Enabled { get; set; }
        public int Index { get; set; }
        public byte IndoorUnit { get; set; }
        public string Description { get; set; }
        public LGUnitType Type { get; set; }

        /// <summary>
        /// Builds a disabled AC unit for a position. The address is the first byte of the int's
        /// bytes, the low-order byte on little-endian systems, so index 5 gives address 5 and index
        /// 300 gives 44. The description numbers from 1, so index 0 becomes "Indoor Unit 1".
        /// </summary>
        public LGIUUnit(int index)
        {
            Enabled = false;
            Index = index;
            IndoorUnit = BitConverter.GetBytes(index)[0];
            Description = DESCRIPTION + (index + 1).ToString();
            Type = LGUnitType.AC;
        }

        /// <summary>
        /// Copies every property; all are value types or strings, so later edits to the copy leave
        /// the source unchanged.
        /// </summary>
        public LGIUUnit(LGIUUnit baseObject)
        {
            Enabled = baseObject.Enabled;
            Index = baseObject.Index;
            IndoorUnit = baseObject.IndoorUnit;
            Description = baseObject.Description;
            Type = baseObject.Type;
        }

        /// <summary>
        /// Reads the attribute names that ToXml writes; Type is stored as its int value and cast
        /// straight back to LGUnitType.
        /// </summary>
        public LGIUUnit(XmlNode node)
        {
            Enabled = XmlUtils.GetAttributeWithDefault(node, "Enabled", false);
            Index = XmlUtils.GetAttributeWithDefault(node, "Index", 0);
            // Only the first parsed byte becomes the address.
            IndoorUnit = TypeUtils.StringToByteArray(XmlUtils.GetAttributeWithDefault(node, "UnitAddress", "00"))[0];
            Description = XmlUtils.GetAttributeWithDefault(node, "Description", "-");
            Type = (LGUnitType)XmlUtils.GetAttributeWithDefault(node, "Type", (int)LGUnitType.AC);
        }

        /// <summary>
        /// Builds an enabled unit from a scan result. parameters must hold at least five entries,
        /// with the type scan index at position 3 and the hex address at position 4. count becomes
        /// Index and sets the 1-based description.
        /// </summary>
        public LGIUUnit(string[] parameters, int count)
        {
            Index = count;
            Type = JalvirixLG.GetTypeFromScanIndex(TypeUtils.ParseParameter(parameters[3]));
            IndoorUnit = TypeUtils.StringToByteArray(TypeUtils.ParseParameter(parameters[4]))[0];
            Description = DESCRIPTION + (Index + 1).ToString();
            Enabled = true;
        }

        internal XmlElement ToXml(XmlDocument xDoc)
        {
            var unitElement = xDoc.CreateElement("Unit");
            unitElement.SetAttribute("Enabled", Enabled.ToString());
            unitElement.SetAttribute("Index", Index.ToString());
            // The attribute is built from both bytes of a short, so it carries one byte beyond the
            // address; loading keeps just the first.
            unitElement.SetAttribute("UnitAddress", TypeUtils.ByteArrayToString(BitConverter.GetBytes((short)IndoorUnit)).ToUpper());
            unitElement.SetAttribute("Description", Description);
            unitElement.SetAttribute("Type", ((int)Type).ToString());
            return unitElement;
        }

        /// <summary>
        /// Copies edits back from a row made by GetRow, reading cells by the COL_ positions. Index
        /// is left as it was, and an empty description cell becomes an empty string rather than
        /// null. The IU text is parsed as hex and only its first byte kept; IsValidCellValue limits
        /// that text to at most two characters.
        /// </summary>
        internal void UpdateUnitInfoFromRow(DataGridViewRow row)
        {

            Enabled = Convert.ToBoolean(row.Cells[COL_ENABLED].Value);
            Description = row.Cells[COL_DESCRIPTION].Value == null ? "" : row.Cells[COL_DESCRIPTION].Value.ToString();
            Type = JalvirixLG.GetTypeFromText(row.Cells[COL_TYPE].Value.ToString());
            IndoorUnit = TypeUtils.StringToByteArray(row.Cells[COL_IU].Value.ToString())[0];
        }

        /// <summary>
        /// Builds the editable row. Column 0 combines the Enabled check with a 1-based "Unit N"
        /// label, column 1 shows the address as one upper-case hex byte, column 2 is a type combo
        /// and column 3 the description.
        /// </summary>
        public DataGridViewRow GetRow()
        {
            DataGridViewRow row = new DataGridViewRow
            {
                Cells =
                {
                    new DataGridViewCheckAndTextCell()
                    {
                        Value = Enabled,
                        Text = "Unit " + (Index + 1).ToString()
                    }
                }
            };

            row.Cells.Add(new DataGridViewTextBoxCell()
            {
                Value = TypeUtils.ByteArrayToString(new byte[1] { BitConverter.GetBytes((short)(IndoorUnit))[0] }).ToUpper()
            });

            DataGridViewComboBoxCell comboBoxCell = new DataGridViewComboBoxCell();
            comboBoxCell.FlatStyle = FlatStyle.Flat;
            comboBoxCell = JalvirixLG.PopulateTypesComboBox(comboBoxCell);
            // An Unknown type is logged and replaced by AC on this object itself, not only in the
            // row, so a later ToXml or ToXBLNodeItem writes AC.
            if (Type == LGUnitType.Unknown)
            {
                SessionLog.WriteError("The type " + Type.ToString() + " is not supported");
                Type = LGUnitType.AC;
            }
            comboBoxCell.Value = JalvirixLG.GetTypeTextFromIndex(Type);
            row.Cells.Add(comboBoxCell);
            row.Cells.Add(new DataGridViewTextBoxCell()
            {
                Value = Description.ToString()
            });
            return row;
        }

        /// <summary>
        /// Only the address column is checked. Text longer than two characters, or text
        /// IsValidHexByteArray does not accept, is refused with the resource message, so "3F"
        /// passes and "1A0" fails on length. All other columns, unknown indexes included, accept
        /// any value.
        /// </summary>
        public bool IsValidCellValue(object newValue, int columnIndex, ref string errorMessage)
        {
            switch (columnIndex)
            {
                case COL_ENABLED:
                case COL_DESCRIPTION:
                case COL_TYPE:
                    return true;
                case COL_IU:
                    if (newValue.ToString().Count() > 2
                        || !TypeUtils.IsValidHexByteArray(newValue.ToString()))
                    {
                        errorMessage = Resources.invalid_HEX_String;
                        return false;
                    }
                    else return true;
                default:
                    return true;
            }
        }
        /// <summary>
        /// Builds a three-cell summary of a scanned unit: Enabled checkbox, hex address and type
        /// text. Unlike GetRow it has no label, combo or description, and it does not replace an
        /// Unknown type.
        /// </summary>
        internal DataGridViewRow GetScannedRow()
        {
            DataGridViewRow row = new DataGridViewRow
            {
                Cells =
                {
                    new DataGridViewCheckBoxCell()
                    {
                        Value = Enabled,
                    }
                }
            };

            row.Cells.Add(new DataGridViewTextBoxCell()
            {
                Value = TypeUtils.ByteArrayToString(new byte[1] { BitConverter.GetBytes((short)(IndoorUnit))[0] }).ToUpper()
            });
            row.Cells.Add(new DataGridViewTextBoxCell()
            {
                Value = JalvirixLG.GetTypeTextFromIndex(Type)
            });

            return row;
        }

        /// <summary>
        /// Returns the unit's XBL children in this order: tag 1 with the first byte of the type's
        /// int value, tag 2 with the address byte, then tag 3 and tag 4 only when they have
        /// entries.
        /// </summary>
        internal List<XblElement> ToXBLNodeItem(List<LGObject> enabledObjects)
        {
            List<XblElement> nodeList = new List<XblElement>();
            var lgTypeNode = new XblNode(1, 1, new byte[1] { BitConverter.GetBytes((int)Type)[0] }, false);
            nodeList.Add(lgTypeNode);

            var lgUnitAddressNode = new XblNode(2, 1, new byte[1] { BitConverter.GetBytes((short)IndoorUnit)[0] }, false);
            nodeList.Add(lgUnitAddressNode);

            //External IDs
            XblNode externalIDNode = GetExternalIDsXBLNode(enabledObjects);
            if (externalIDNode != null)
            {
                nodeList.Add(externalIDNode);
            }

            //Conversions
            var conversionsIDsNode = GetConversionsXBLNode(enabledObjects);
            if (conversionsIDsNode != null)
            {
                nodeList.Add(conversionsIDsNode);
            }
            return nodeList;
        }

        /// <summary>
        /// Selects the objects bound to this unit (IUIndex equals Index) with IsStatus set, sorted
        /// by SignalIndex, and adds one child per signal node number under a container tagged 3,
        /// holding the bytes from GetExternalIdBytes. When two objects map to the same node number,
        /// only the first in SignalIndex order is kept; OrderBy is stable, so ties keep list order.
        /// Returns null when no object matches.
        /// </summary>
        private XblNode GetExternalIDsXBLNode(List<LGObject> enabledLGObjects)
        {
            List<LGObject> updatedLGObjects = enabledLGObjects.Where(x => x.IUIndex == Index && x.IsStatus == true).ToList();
            updatedLGObjects = updatedLGObjects.OrderBy(x => x.SignalIndex).ToList();
            if (updatedLGObjects.Count == 0)
            {
                return null;
            }

            var externalNodeOfMAPS = new XblNode(3, 0, null, true);
            for (int i = 0; i < updatedLGObjects.Count; i++)
            {
                var originalExternalID = JalvirixBinaryOps.GetExternalIdBytes(updatedLGObjects[i].ExternalID, updatedLGObjects[i].UseLinkTable);
                int signalDataIndexNumber = JalvirixLG.GetSignalNodeNumber(updatedLGObjects[i].SignalIndex, true);

                bool idSignalFound = false;
                foreach (XblElement item in externalNodeOfMAPS.Items)
                {
                    if ((item as XblNode).tagId == signalDataIndexNumber)
                    {
                        idSignalFound = true;
                        break;
                    }
                }

                if (idSignalFound == false)
                {
                    XblNode multipleExternalNodeItem = new XblNode((uint)signalDataIndexNumber,
                                                               (uint)originalExternalID.Length,
                                                               originalExternalID,
                                                               false);
                    externalNodeOfMAPS.Items.Add(multipleExternalNodeItem);
                }

                // The container is passed by reference to UpdateNodeLenghtAndData after every
                // pass, including passes that add nothing.
                XBLParser.UpdateNodeLenghtAndData(ref externalNodeOfMAPS);
            }

            if (externalNodeOfMAPS.Items.Count == 0)
            {
                return null;
            }

            return externalNodeOfMAPS;
        }

        /// <summary>
        /// Uses the same selection and per-node de-duplication as GetExternalIDsXBLNode, under tag
        /// 4, with one byte per child: the first byte of ConversionID, so 3 gives 0x03.
        /// </summary>
        private XblNode GetConversionsXBLNode(List<LGObject> enabledObjects)
        {
            List<LGObject> updatedLGObjects = enabledObjects.Where(x => x.IUIndex == Index && x.IsStatus == true).ToList();
            updatedLGObjects = updatedLGObjects.OrderBy(x => x.SignalIndex).ToList();

            var conversionsNodeMAPS = new XblNode(4, 0, null, true);
            for (int i = 0; i < updatedLGObjects.Count; i++)
            {
                // 255 marks no conversion, the value the XML constructor of LGObject sets. Such
                // objects are skipped before the tag check, so they do not claim a node number,
                // and a later object with the same number still gets it. If every match is 255 the
                // container stays empty and null is returned.
                if (updatedLGObjects[i].ConversionID == 255)
                {
                    continue;
                }
                var conversionID = new byte[1] { BitConverter.GetBytes(updatedLGObjects[i].ConversionID)[0] };

                int signalDataIndexNumber = JalvirixLG.GetSignalNodeNumber(updatedLGObjects[i].SignalIndex, true);

                bool conversionSignalFound = false;
                foreach (XblElement item in conversionsNodeMAPS.Items)
                {
                    if ((item as XblNode).tagId == signalDataIndexNumber)
                    {
                        conversionSignalFound = true;
                        break;
                    }
                }

                if (conversionSignalFound == false)
                {
                    XblNode multipleOperationNodeItem = new XblNode((uint)signalDataIndexNumber,
                                                               (uint)conversionID.Length,
                                                               conversionID,
                                                               false);
                    conversionsNodeMAPS.Items.Add(multipleOperationNodeItem);
                }

                XBLParser.UpdateNodeLenghtAndData(ref conversionsNodeMAPS);
            }

            if (conversionsNodeMAPS.Items.Count == 0)
            {
                return null;
            }

            return conversionsNodeMAPS;
        }
    }
}
