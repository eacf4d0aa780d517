/*
 * Holds one signal binding: config and external IDs, the owning indoor unit's position (IUIndex,
 * -1 for none), signal and spec indexes, filter and operation conversion lists, and status and
 * virtual flags. Objects come from a copy, a grid row or a Signal XML element. ToXml writes the
 * element shape the XML constructor reads back, but it writes neither UseLinkTable nor
 * ConversionID. GenerateRow looks the unit up by position in a list of LGIUUnit, and LGIUUnit's
 * XBL methods select objects whose IUIndex equals a unit's Index and whose IsStatus is set.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Xml;
using QuameTix.JalvirixUtils;
using System.Windows.Forms;

namespace QuameTix.Protocols.LG
{
    public class LGObject
    {
        public int IUIndex { get; set; }
        public short ExternalID { get; set; }
        public int ConfigID { get; set; }
        public bool UseLinkTable { get; set; }
        public List<ConversionId> OperationIDs { get; set; }
        public List<ConversionId> FilterIDs { get; set; }
        public int ConversionID { get; set; }
        public bool IsVirtual { get; set; }
        public bool IsFixed { get; set; }
        public bool IsStatus { get; set; }
        public int SignalIndex { get; set; }
        public int SignalSpecIndex { get; set; }

        public LGObject()
        {
            OperationIDs = new List<ConversionId>();
            FilterIDs = new List<ConversionId>();
        }

        /// <summary>
        /// Copies every field. The two conversion lists become new lists via ToList, so adding or
        /// removing entries on the copy leaves the source lists unchanged.
        /// </summary>
        public LGObject(LGObject baseObject)
        {
            IUIndex = baseObject.IUIndex;
            ExternalID = baseObject.ExternalID;
            ConfigID = baseObject.ConfigID;
            UseLinkTable = baseObject.UseLinkTable;
            OperationIDs = baseObject.OperationIDs.ToList();
            FilterIDs = baseObject.FilterIDs.ToList();
            ConversionID = baseObject.ConversionID;
            IsVirtual = baseObject.IsVirtual;
            IsFixed = baseObject.IsFixed;
            IsStatus = baseObject.IsStatus;
            SignalIndex = baseObject.SignalIndex;
            SignalSpecIndex = baseObject.SignalSpecIndex;
        }

        /// <summary>
        /// Builds the object from a grid row: cell 0 is ConfigID + 1, 1 the unit name, 4 the spec
        /// index and 5 the signal index. ExternalID, UseLinkTable and ConversionID keep their
        /// defaults. ConversionID stays 0, which GetConversionsXBLNode does not skip, since only
        /// 255 is skipped.
        /// </summary>
        public LGObject(DataGridViewRow row)
        {
            OperationIDs = new List<ConversionId>();
            FilterIDs = new List<ConversionId>();
            // GenerateRow writes ConfigID + 1 into this cell, so "7" here gives back ConfigID 6.
            // The cell value must be a string, or the cast throws.
            ConfigID = Convert.ToInt32((string)row.Cells[0].Value) - 1;
            IUIndex = JalvirixLG.GetIndexFromGroupName((string)row.Cells[1].Value);
            // "-" maps to -1, the same no-value sentinel GenerateRow checks for IUIndex; any other
            // text goes through Convert.ToInt32, which throws on non-numeric text.
            if ((string)row.Cells[4].Value == "-")
            {
                SignalSpecIndex = -1;
            }
            else
            {
                SignalSpecIndex = Convert.ToInt32((string)row.Cells[4].Value);
            }
            if ((string)row.Cells[5].Value == "-")
            {
                SignalIndex = -1;
            }
            else
            {
                SignalIndex = Convert.ToInt32((string)row.Cells[5].Value);
            }
        }

        /// <summary>
        /// Every child element except Virtual must exist, since InnerText is read from
        /// SelectSingleNode's result without a null check. ConfigID and IUIndex go through
        /// Convert.ToInt16, so values outside -32768 to 32767 throw.
        /// </summary>
        public LGObject(XmlNode objectNode)
        {
            ConfigID = Convert.ToInt16(objectNode.SelectSingleNode("idxConfig").InnerText);
            ExternalID = Convert.ToInt16(objectNode.SelectSingleNode("idxExternal").InnerText);
            FilterIDs = JalvirixConversion.ParseConversionIDs(objectNode.SelectSingleNode("IdxFilters").InnerText);
            OperationIDs = JalvirixConversion.ParseConversionIDs(objectNode.SelectSingleNode("IdxOperations").InnerText);
            // Always 255 on load, the value GetConversionsXBLNode skips, so an object loaded from
            // XML adds no conversion entry until ConversionID is changed.
            ConversionID = 255;
            IUIndex = Convert.ToInt16(objectNode.SelectSingleNode("IUIndex").InnerText);
            IsStatus = Convert.ToBoolean(objectNode.SelectSingleNode("IsStatus").InnerText);
            SignalIndex = Convert.ToInt32(objectNode.SelectSingleNode("SignalIndex").InnerText);
            SignalSpecIndex = Convert.ToInt32(objectNode.SelectSingleNode("SignalSpecIndex").InnerText);
            // Virtual is optional: when it is absent both flags are false, and when present it
            // needs both the Status and Fixed attributes.
            var vNodeExists = objectNode.SelectSingleNode("Virtual");
            if (vNodeExists != null)
            {
                IsVirtual = Convert.ToBoolean(vNodeExists.Attributes["Status"].Value);
                IsFixed = Convert.ToBoolean(vNodeExists.Attributes["Fixed"].Value);
            }
            else
            {
                IsVirtual = false;
                IsFixed = false;
            }
        }

        /// <summary>
        /// Produces a Signal element whose ID attribute equals ConfigID, with one child per field.
        /// Local variables below reuse the property names, which is why the property reads go
        /// through this.
        /// </summary>
        public XmlElement ToXml(XmlDocument xDoc)
        {
            XmlElement signal = xDoc.CreateElement("Signal");
            signal.SetAttribute("ID", ConfigID.ToString());

            XmlElement idxConfig = xDoc.CreateElement("idxConfig");
            idxConfig.InnerText = ConfigID.ToString();
            signal.AppendChild(idxConfig);

            XmlElement idxExternal = xDoc.CreateElement("idxExternal");
            idxExternal.InnerText = ExternalID.ToString();
            signal.AppendChild(idxExternal);

            XmlElement idxOperations = xDoc.CreateElement("IdxOperations");
            // Each operation is written as "index,flag", with flag 1 when inverted, joined by ";".
            // For example, entry 3 inverted followed by entry 5 plain gives "3,1;5,0", and an
            // empty list gives empty text. This is the text the XML constructor passes to
            // ParseConversionIDs.
            string operations = "";
            for (int i = 0; i < OperationIDs.Count; i++)
            {
                operations += OperationIDs[i].ConversionIndex.ToString();
                if (OperationIDs[i].IsInverted)
                {
                    operations += ",1";
                }
                else
                {
                    operations += ",0";
                }
                if (i != OperationIDs.Count - 1)
                {
                    operations += ";";
                }
            }
            idxOperations.InnerText = operations;
            signal.AppendChild(idxOperations);

            XmlElement idxFilters = xDoc.CreateElement("IdxFilters");
            // Uses the same format as the operations text.
            string filters = "";
            for (int i = 0; i < FilterIDs.Count; i++)
            {
                filters += FilterIDs[i].ConversionIndex.ToString();
                if (FilterIDs[i].IsInverted)
                {
                    filters += ",1";
                }
                else
                {
                    filters += ",0";
                }
                if (i != FilterIDs.Count - 1)
                {
                    filters += ";";
                }
            }
            idxFilters.InnerText = filters;
            signal.AppendChild(idxFilters);

            XmlElement IUIndex = xDoc.CreateElement("IUIndex");
            IUIndex.InnerText = this.IUIndex.ToString();
            signal.AppendChild(IUIndex);

            // Always written, so a reloaded object takes the Virtual branch of the XML
            // constructor.
            XmlElement IsVirtual = xDoc.CreateElement("Virtual");
            IsVirtual.SetAttribute("Status", this.IsVirtual.ToString());
            IsVirtual.SetAttribute("Fixed", this.IsFixed.ToString());
            signal.AppendChild(IsVirtual);

            XmlElement IsStatus = xDoc.CreateElement("IsStatus");
            IsStatus.InnerText = this.IsStatus.ToString();
            signal.AppendChild(IsStatus);

            XmlElement SignalIndex = xDoc.CreateElement("SignalIndex");
            SignalIndex.InnerText = this.SignalIndex.ToString();
            signal.AppendChild(SignalIndex);

            XmlElement SignalSpecIndex = xDoc.CreateElement("SignalSpecIndex");
			SignalSpecIndex.InnerText = this.SignalSpecIndex.ToString();
            signal.AppendChild(SignalSpecIndex);

            return signal;
        }

        /// <summary>
        /// Appends four read-only cells to the row passed in: the 1-based config number, a unit
        /// label, the unit type name and the unit address as hex. The header shows the 0-based
        /// ConfigID. Cells are appended, so any cells the row already has stay ahead of these four.
        /// </summary>
        internal void GenerateRow(ref DataGridViewRow row, List<LGIUUnit> _unitList)
        {
            DataGridViewCell cell = new DataGridViewTextBoxCell();
            row.HeaderCell.Value = ConfigID.ToString();
            cell.Value = (ConfigID + 1).ToString();
            cell.Style.Alignment = System.Windows.Forms.DataGridViewContentAlignment.MiddleRight;
            row.Cells.Add(cell);
            cell.ReadOnly = true;

            cell = new DataGridViewTextBoxCell();
            // IUIndex -1 means no unit and shows "-" in this and the next two cells. Any other
            // value indexes _unitList by position, so the list needs at least IUIndex + 1 entries.
            // For example, IUIndex 2 with description "Lobby" shows "Unit 3 - Lobby", or "Unit 3"
            // when the description is empty.
            if (IUIndex == -1)
            {
                cell.Value = "-";
            }
            else if (!string.IsNullOrEmpty(_unitList[IUIndex].Description))
            {
                cell.Value = "Unit " + (IUIndex + 1).ToString() + " - " + _unitList[IUIndex].Description;
            }
            else
            {
                cell.Value = "Unit " + (IUIndex + 1).ToString();
            }
            row.Cells.Add(cell);
            cell.ReadOnly = true;

            cell = new DataGridViewTextBoxCell();
            if (IUIndex == -1)
            {
                cell.Value = "-";
            }
            else
            {
                // Uses the enum name from ToString, not the text GetTypeTextFromIndex gives
                // LGIUUnit's grid.
                cell.Value = _unitList[IUIndex].Type.ToString();
            }
            row.Cells.Add(cell);
            cell.ReadOnly = true;

            cell = new DataGridViewTextBoxCell();
            if (IUIndex == -1)
            {
                cell.Value = "-";
            }
            else
            {
                // Shows the same single upper-case hex byte that LGIUUnit.GetRow shows for the
                // address.
                cell.Value = TypeUtils.ByteArrayToString(new byte[1] { BitConverter.GetBytes((short)(_unitList[IUIndex].IndoorUnit))[0]}).ToUpper();
            }
            row.Cells.Add(cell);
            cell.ReadOnly = true;
        }
    }
}
