/*
 * Holds one configured signal: which indoor or outdoor unit it belongs to (-1 for none), its
 * signal indices, its IDs and its conversion lists. It can be built empty, copied, loaded from an
 * XML node or read back from a grid row, and GenerateRow writes the first four cells of such a
 * row. The row round trip depends on formats shared with JalvirixMH: cell 0 holds ConfigID plus
 * one, and cell 1 holds the "Unit n" group name that GetIndexFromGroupName parses.
 */
using QuameTix.Protocols.KNX;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Xml;

namespace QuameTix.Protocols.MH
{
    public class MhObject
    {
        /// <summary>
        /// -1 means no indoor unit; any other value is used by GenerateRow as a position in the
        /// indoor unit list, so it must be valid there.
        /// </summary>
        public int IUIndex { get; set; }

        /// <summary>
        /// -1 means no outdoor unit; any other value is used by GenerateRow as a position in the
        /// outdoor unit list.
        /// </summary>
        public int OUIndex { get; set; }

        public short ExternalID { get; set; }

        public int ConfigID { get; set; }

        public bool UseLinkTable { get; set; }

        public List<ConversionId> OperationIDs { get; set; }

        public List<ConversionId> FilterIDs { get; set; }

        public int ConversionID { get; set; }

        public bool IsVirtual { get; set; }

        public bool IsFixed { get; set; }

        public bool IsStatus { get; set; }

        public bool IsIndoorSignal { get; set; }

        /// <summary>
        /// Read against the group, outdoor or indoor table of JalvirixMH, depending on IUIndex and
        /// OUIndex.
        /// </summary>
        public int SignalIndex { get; set; }

        public int SignalSpecIndex { get; set; }

        public MhObject()
        {
            OperationIDs = new List<ConversionId>();
            FilterIDs = new List<ConversionId>();
        }

        /// <summary>
        /// Copies every property; ToList gives the copy its own two lists, so adding to or removing
        /// from them leaves the base object's lists as they were.
        /// </summary>
        public MhObject(MhObject baseObject)
        {
            IUIndex = baseObject.IUIndex;
            OUIndex = baseObject.OUIndex;
            ExternalID = baseObject.ExternalID;
            ConfigID = baseObject.ConfigID;
            UseLinkTable = baseObject.UseLinkTable;
            OperationIDs = baseObject.OperationIDs.ToList();
            FilterIDs = baseObject.FilterIDs.ToList();
            ConversionID = baseObject.ConversionID;
            IsVirtual = baseObject.IsVirtual;
            IsFixed = baseObject.IsFixed;
            IsStatus = baseObject.IsStatus;
            IsIndoorSignal = baseObject.IsIndoorSignal;
            SignalIndex = baseObject.SignalIndex;
            SignalSpecIndex = baseObject.SignalSpecIndex;
        }

        /// <summary>
        /// Each listed child element must exist, otherwise SelectSingleNode returns null and
        /// reading InnerText throws. Only the Virtual element is optional; without it the object is
        /// neither virtual nor fixed. UseLinkTable and IsIndoorSignal are not read and stay false.
        /// </summary>
        public MhObject(XmlNode objectNode)
        {
            ConfigID = Convert.ToInt16(objectNode.SelectSingleNode("idxConfig").InnerText);
            ExternalID = Convert.ToInt16(objectNode.SelectSingleNode("idxExternal").InnerText);
            FilterIDs = JalvirixConversion.ParseConversionIDs(objectNode.SelectSingleNode("IdxFilters").InnerText);
            OperationIDs = JalvirixConversion.ParseConversionIDs(objectNode.SelectSingleNode("IdxOperations").InnerText);
            ConversionID = 0xFF; //default value
            IUIndex = Convert.ToInt16(objectNode.SelectSingleNode("IUIndex").InnerText);
            OUIndex = Convert.ToInt16(objectNode.SelectSingleNode("OUIndex").InnerText);
            IsStatus = Convert.ToBoolean(objectNode.SelectSingleNode("IsStatus").InnerText);
            SignalIndex = Convert.ToInt32(objectNode.SelectSingleNode("SignalIndex").InnerText);
            SignalSpecIndex = Convert.ToInt32(objectNode.SelectSingleNode("SignalSpecIndex").InnerText);

            XmlNode auxnode = objectNode.SelectSingleNode("Virtual");
            if (auxnode != null)
            {
                IsVirtual = Convert.ToBoolean(auxnode.Attributes["Status"].Value);
                IsFixed = Convert.ToBoolean(auxnode.Attributes["Fixed"].Value);
            }
            else
            {
                IsVirtual = false;
                IsFixed = false;
            }
        }

        /// <summary>
        /// Expects at least six string cells: 0 is ConfigID plus one, 1 is the group name, 2 and 3
        /// are the indoor and outdoor addresses, 4 is SignalSpecIndex and 5 is SignalIndex, where
        /// "-" in cells 2 to 5 gives -1. Both unit indices are parsed from the group name in cell
        /// 1; the address cells only decide which index is set.
        /// </summary>
        public MhObject(System.Windows.Forms.DataGridViewRow row)
        {
            OperationIDs = new List<ConversionId>();
            FilterIDs = new List<ConversionId>();
            // GenerateRow writes ConfigID + 1 into cell 0, so one is subtracted when reading it
            // back.
            ConfigID = Convert.ToInt32((string)row.Cells[0].Value) - 1;

            if ((string)row.Cells[2].Value == "-")
                IUIndex = -1;
            else
                IUIndex = JalvirixMH.GetIndexFromGroupName((string)row.Cells[1].Value);

            if ((string)row.Cells[3].Value == "-")
                OUIndex = -1;
            else
                OUIndex = JalvirixMH.GetIndexFromGroupName((string)row.Cells[1].Value);

            if ((string)row.Cells[4].Value == "-")
                SignalSpecIndex = -1;
            else
                SignalSpecIndex = Convert.ToInt32((string)row.Cells[4].Value);

            if ((string)row.Cells[5].Value == "-")
                SignalIndex = -1;
            else
                SignalIndex = Convert.ToInt32((string)row.Cells[5].Value);
        }

        /// <summary>
        /// Appends four read-only text cells: the 1-based config number, the group name, the indoor
        /// address and the outdoor address, while the row header shows the 0-based ConfigID. The
        /// unit lists are indexed directly by IUIndex or OUIndex, so they must hold the units in
        /// index order.
        /// </summary>
        internal void GenerateRow(System.Windows.Forms.DataGridViewRow row,
                                  List<MhUnit> indoorUnitList,
                                  List<MhUnit> outdoorUnitList)
        {
            System.Windows.Forms.DataGridViewCell cell = new System.Windows.Forms.DataGridViewTextBoxCell();
            var isIndoor = IUIndex != -1;
            row.HeaderCell.Value = ConfigID.ToString();

            cell.Value = (ConfigID + 1).ToString();
            cell.Style.Alignment = System.Windows.Forms.DataGridViewContentAlignment.MiddleRight;
            row.Cells.Add(cell);
            cell.ReadOnly = true;

            cell = new System.Windows.Forms.DataGridViewTextBoxCell();
            // The name must keep the form GetIndexFromGroupName expects: "Unit ", the 1-based
            // number and, when the unit has a description, " - " before it.
            if (IUIndex == -1 && OUIndex == -1)
                cell.Value = "-";
            else if (isIndoor && !string.IsNullOrEmpty(indoorUnitList[IUIndex].Description))
                cell.Value = "Unit " + (IUIndex + 1) + " - " + indoorUnitList[IUIndex].Description;
            else if (!isIndoor && !string.IsNullOrEmpty(outdoorUnitList[OUIndex].Description))
                cell.Value = "Unit " + (OUIndex + 1) + " - " + outdoorUnitList[OUIndex].Description;
            else if (isIndoor)
                cell.Value = "Unit " + (IUIndex + 1);
            else
                cell.Value = "Unit " + (OUIndex + 1);

            row.Cells.Add(cell);
            cell.ReadOnly = true;
            var stepper = 0;
            cell = new System.Windows.Forms.DataGridViewTextBoxCell();
            // An outdoor signal gets "-" in the indoor address cell, and an indoor signal gets "-"
            // in the outdoor address cell below.
            if (IUIndex == -1 || !isIndoor)
                cell.Value = "-";
            else
                cell.Value = (indoorUnitList[IUIndex].IndoorUnitAddress + stepper).ToString();
            row.Cells.Add(cell);
            cell.ReadOnly = true;

            cell = new System.Windows.Forms.DataGridViewTextBoxCell();
            if (OUIndex == -1 | isIndoor)
                cell.Value = "-";
            else
                cell.Value = (outdoorUnitList[OUIndex].OutdoorUnitAddress + stepper).ToString();
            row.Cells.Add(cell);
            cell.ReadOnly = true;
        }
    }
}
