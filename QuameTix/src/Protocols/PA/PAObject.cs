/*
 * Describes one signal: the line, indoor unit or outdoor unit it belongs to, its signal indexes,
 * and its lists of conversion operations and filters. It is read from and written to an XML Signal
 * element. For the grid, GenerateRow fills a DataGridViewRow and the row constructor reads one
 * back. Both grid paths look up unit details through linesList[LineIndex].UnitsList[UnitID].
 * Indexes are zero-based in the object and shown one-based in the grid, and -1 means "none" and is
 * shown as "-".
 */
using System;
using System.Runtime;
using System.Linq;
using System.Collections.Generic;
using System.Xml;
using System.Windows.Forms;
using QuameTix.Common_classes;

namespace QuameTix.Protocols.PA
{
    //This class is used to store the configuration of a signal for a QuameTix PA
    public class PAObject
    {
        //Properties
        public int UnitID { get; set; }
        public int OuID { get; set; }
        public int LineIndex { get; set; }
        public int ExternalID { get; set; }
        public int ConfigID { get; set; }
        public bool UseLinkTable { get; set; }
        public List<ConversionId> OperationIDs { get; set; }
        public List<ConversionId> FilterIDs { get; set; }
        public int ConversionID { get; set; }
        public bool IsVirtual { get; set; }
        public bool IsFixed { get; set; }
        public bool IsStatus { get; set; }
        public bool IsControl { get; set; } 
        public bool IsIndoorSignal { get; set; }
        public int SignalIndex { get; set; }
        public int SignalSpecIndex { get; set; }
        //End Properties

        public PAObject(PAObject baseObject) //Copy constructor
        {
            UnitID = baseObject.UnitID;
            OuID = baseObject.OuID;
            LineIndex = baseObject.LineIndex;
            ExternalID = baseObject.ExternalID;
            ConfigID = baseObject.ConfigID;
            UseLinkTable = baseObject.UseLinkTable;
            OperationIDs = baseObject.OperationIDs.ToList();
            FilterIDs = baseObject.FilterIDs.ToList();
            ConversionID = baseObject.ConversionID;
            IsVirtual = baseObject.IsVirtual;
            IsFixed = baseObject.IsFixed;
            IsStatus = baseObject.IsStatus;
            IsControl = baseObject.IsControl;
            IsIndoorSignal = baseObject.IsIndoorSignal;
            SignalIndex = baseObject.SignalIndex;
            SignalSpecIndex = baseObject.SignalSpecIndex;
        }
        public PAObject()
        {
            OperationIDs = new List<ConversionId>();
            FilterIDs = new List<ConversionId>();
        }
        public PAObject(DataGridViewRow row) //Constructor when building from a DataGridView row
        {
            OperationIDs = new List<ConversionId>();
            FilterIDs = new List<ConversionId>();

            // Cell 0 holds the one-based text written by PopulateCellConfigID, so 1 is subtracted:
            // a cell showing "5" gives ConfigID 4.
            ConfigID = Convert.ToInt32((string)row.Cells[0].Value) - 1;

            // UnitID is parsed first because it is passed into the OU parse on the next line; it
            // is cleared only afterwards.
            UnitID = JalvirixPA.GetIndexFromIDString((string)row.Cells[2].Value, -1);
            OuID = JalvirixPA.GetIndexFromIDString((string)row.Cells[3].Value, UnitID);

            // A row refers to either an outdoor unit or an indoor unit: once an OU ID is found,
            // UnitID is forced to -1 so the two are never both set.
            if (OuID != -1)
            {
                UnitID = -1;
            }

            LineIndex = JalvirixPA.GetIndexFromLineDescription((string)row.Cells[4].Value);

            // "-" maps to -1; any other text goes through Convert.ToInt32 and must be an integer.
            if ((string)row.Cells[5].Value == "-") { SignalSpecIndex = -1; }
            else { SignalSpecIndex = Convert.ToInt32((string)row.Cells[5].Value); }

            if ((string)row.Cells[6].Value == "-") { SignalIndex = -1; }
            else { SignalIndex = Convert.ToInt32((string)row.Cells[6].Value); }
        }

        /// <summary>
        /// Appends cells in a fixed order: config ID, unit name, IU, OU, line. The row constructor
        /// reads cell 0 as the config ID and cells 2 to 4 as IU, OU and line, so these positions
        /// match only if the row starts without cells and the order is kept. Whenever UnitID is not
        /// -1, LineIndex and UnitID must be valid indexes into linesList and its UnitsList.
        /// </summary>
        internal void GenerateRow(DataGridViewRow row, List<PALine> linesList) //Function to create a new row in the datagridview
        {
            PopulateCellConfigID(row);
            PopulateCellUnitName(row, linesList);
            PopulateCellIU(row, linesList);
            PopulateCellOU(row, linesList);
            PopulateCellLine(row);
        }

        private void PopulateCellLine(DataGridViewRow row)
        {
            DataGridViewCell line_cell = new DataGridViewTextBoxCell();

            if (LineIndex == -1)
            {
                line_cell.Value = "-";
            }
            else
            {
                line_cell.Value = "Line " + (LineIndex + 1).ToString();
            }

            row.Cells.Add(line_cell);
            line_cell.ReadOnly = true;
        }

        private void PopulateCellOU(DataGridViewRow row, List<PALine> linesList)
        {
            DataGridViewCell ou_cell = new DataGridViewTextBoxCell();

            // An explicit OuID wins; otherwise the indoor unit's OutdoorUnit is shown. For
            // example, OuID -1, UnitID 3 and unit 3's OutdoorUnit 1 give "2".
            if (OuID != -1) { ou_cell.Value = (OuID+1).ToString(); }
            else if (UnitID != -1) { ou_cell.Value = (linesList[LineIndex].UnitsList[UnitID].OutdoorUnit + 1).ToString(); }
            else { ou_cell.Value = "-"; }

            row.Cells.Add(ou_cell);
            ou_cell.ReadOnly = true;
        }

        private void PopulateCellIU(DataGridViewRow row, List<PALine> linesList)
        {
            DataGridViewCell iu_cell = new DataGridViewTextBoxCell();

            // The || short-circuits, so UnitsList is never indexed with -1. An indoor unit whose
            // IndoorUnit is -1 also shows "-".
            if (UnitID == -1 || linesList[LineIndex].UnitsList[UnitID].IndoorUnit == -1) { iu_cell.Value = "-"; }
            else { iu_cell.Value = (linesList[LineIndex].UnitsList[UnitID].IndoorUnit + 1).ToString(); }

            row.Cells.Add(iu_cell);
            iu_cell.ReadOnly = true;
        }

        private void PopulateCellUnitName(DataGridViewRow row, List<PALine> linesList)
        {
            DataGridViewCell unit_cell = new DataGridViewTextBoxCell();

            // UnitID 3 with description "Hall" shows "Unit 4 - Hall"; with a null or empty
            // description it shows "Unit 4".
            if (UnitID == -1)
            {
                unit_cell.Value = "-";
            }
            else if(!string.IsNullOrEmpty(linesList[LineIndex].UnitsList[UnitID].Description))
            {
                unit_cell.Value = "Unit " + (UnitID + 1).ToString() + " - " + linesList[LineIndex].UnitsList[UnitID].Description;
            }
            else
            {
                unit_cell.Value = "Unit " + (UnitID + 1).ToString();
            }

            row.Cells.Add(unit_cell);
            unit_cell.ReadOnly = true;
        }

        private void PopulateCellConfigID(DataGridViewRow row)
        {
            DataGridViewCell config_id_cell = new DataGridViewTextBoxCell();

            // The row header shows the zero-based ID and the cell shows it one-based: ConfigID 4
            // gives header "4" and cell "5".
            row.HeaderCell.Value = ConfigID.ToString(); 
            config_id_cell.Value = (ConfigID+1).ToString();
            config_id_cell.Style.Alignment = DataGridViewContentAlignment.MiddleRight;

            row.Cells.Add(config_id_cell); //Add the cell in the row
            config_id_cell.ReadOnly = true; //Make it read only
        }

        public PAObject(XmlNode objectNode) //Constructor when building from an XML document node
        {
            // idxConfig, idxExternal, IdxFilters, IdxOperations, UnitIndex, OUIndex, LineIndex,
            // IsStatus, SignalIndex and SignalSpecIndex are all required; a missing one makes
            // SelectSingleNode return null and the read throws. Convert.ToInt16 limits these
            // values to -32768 to 32767 and throws OverflowException beyond that.
            this.ConfigID = Convert.ToInt16(objectNode.SelectSingleNode("idxConfig").InnerText);
            this.ExternalID = Convert.ToInt16(objectNode.SelectSingleNode("idxExternal").InnerText);

            //Make a string list of filters (which are separated by ;) and make an auxiliary list of integers from it
            this.FilterIDs = JalvirixConversion.ParseConversionIDs(objectNode.SelectSingleNode("IdxFilters").InnerText);

            // Operations use the same parser as filters; ToXml writes both lists in the same text
            // form.
            this.OperationIDs = JalvirixConversion.ParseConversionIDs(objectNode.SelectSingleNode("IdxOperations").InnerText);

            // ConversionID is not read from XML and ToXml does not write it, so a loaded object
            // always has this value. UseLinkTable is likewise neither loaded nor saved.
            this.ConversionID = 255; //Indicates a custom conversion
            this.UnitID = Convert.ToInt16(objectNode.SelectSingleNode("UnitIndex").InnerText);
            this.OuID = Convert.ToInt16(objectNode.SelectSingleNode("OUIndex").InnerText);
            this.LineIndex = Convert.ToInt16(objectNode.SelectSingleNode("LineIndex").InnerText);
            this.IsStatus = Convert.ToBoolean(objectNode.SelectSingleNode("IsStatus").InnerText);

            // When IsControl is absent, it is taken as the opposite of IsStatus. ToXml always
            // writes it, so a saved element takes the first branch.
            if (objectNode.SelectSingleNode("IsControl") != null)
            {
                this.IsControl = Convert.ToBoolean(objectNode.SelectSingleNode("IsControl").InnerText);
            }
            else
            {
                this.IsControl = !this.IsStatus;
            }

            this.SignalIndex = Convert.ToInt32(objectNode.SelectSingleNode("SignalIndex").InnerText);
            this.SignalSpecIndex = Convert.ToInt32(objectNode.SelectSingleNode("SignalSpecIndex").InnerText);

            // Virtual is optional. When it is present, both its Status and Fixed attributes are
            // required.
            XmlNode virtualNode = objectNode.SelectSingleNode("Virtual");
            if (virtualNode != null)
            {
                this.IsVirtual = Convert.ToBoolean(virtualNode.Attributes["Status"].Value);
                this.IsFixed = Convert.ToBoolean(virtualNode.Attributes["Fixed"].Value);
            }
            else
            {
                this.IsVirtual = false;
                this.IsFixed = false;
            }
        }

        internal XmlElement ToXml(XmlDocument xDoc) //Returns an XmlElement with the data corresponding to this instance
        {
            XmlElement signalDoc = xDoc.CreateElement("Signal"); //Create the Signal node
            // This ID attribute repeats ConfigID; the XML constructor reads idxConfig instead and
            // ignores the attribute.
            signalDoc.SetAttribute("ID", this.ConfigID.ToString());
            
            XmlElement auxElement = xDoc.CreateElement("idxConfig"); //Create the idxConfig node
            auxElement.InnerText = this.ConfigID.ToString();
            signalDoc.AppendChild(auxElement);

            auxElement = xDoc.CreateElement("idxExternal"); //Create the idxExternal node
            auxElement.InnerText = this.ExternalID.ToString();
            signalDoc.AppendChild(auxElement);

            auxElement = xDoc.CreateElement("IdxOperations");
            // Each entry is written as "ConversionIndex,flag", with flag 1 when inverted and 0
            // otherwise, and entries are joined by ";" with none trailing. For example, index 3
            // inverted then index 7 not inverted gives "3,1;7,0"; an empty list gives empty text.
            string opListString = ""; //Build the XML conversion operations list by iterating the conversion operations list
            for (int i = 0; i < OperationIDs.Count; i++)
            {
                opListString = opListString + OperationIDs[i].ConversionIndex.ToString();
                if (OperationIDs[i].IsInverted)
                {
                    opListString = opListString + ",1";
                }
                else
                {
                    opListString = opListString + ",0";
                }
                // A separator is added after every entry except the last, so a one-entry list
                // gives just "3,1".
                if (i != OperationIDs.Count - 1)
                {
                    opListString = opListString + ";";
                }
            }
            auxElement.InnerText = opListString; //Add the conversion list to Xml doc
            signalDoc.AppendChild(auxElement);

            auxElement = xDoc.CreateElement("IdxFilters");
            opListString = "";
            // Filters are written in the same "index,flag;..." form as the operations above.
            for (int i = 0; i < FilterIDs.Count; i++)
            {
                opListString = opListString + FilterIDs[i].ConversionIndex.ToString();
                if (FilterIDs[i].IsInverted)
                {
                    opListString = opListString + ",1";
                }
                else
                {
                    opListString = opListString + ",0";
                }

                if (i != FilterIDs.Count - 1)
                {
                    opListString = opListString + ";";
                }
            }
            auxElement.InnerText = opListString;
            signalDoc.AppendChild(auxElement);

            // These element names must match the ones the XML constructor reads.
            signalDoc = XmlUtils.CreateInnerTextElement(signalDoc, "UnitIndex", UnitID.ToString(), xDoc);
            signalDoc = XmlUtils.CreateInnerTextElement(signalDoc, "OUIndex", OuID.ToString(), xDoc);
            signalDoc = XmlUtils.CreateInnerTextElement(signalDoc, "LineIndex", LineIndex.ToString(), xDoc);
            signalDoc = XmlUtils.CreateInnerTextElement(signalDoc, "IsStatus", IsStatus.ToString(), xDoc);
            signalDoc = XmlUtils.CreateInnerTextElement(signalDoc, "IsControl", IsControl.ToString(), xDoc);
            signalDoc = XmlUtils.CreateInnerTextElement(signalDoc, "SignalIndex", SignalIndex.ToString(), xDoc);
            signalDoc = XmlUtils.CreateInnerTextElement(signalDoc, "SignalSpecIndex", SignalSpecIndex.ToString(), xDoc);

            // Virtual is always written, so reloading sets IsVirtual and IsFixed from these
            // attributes.
            auxElement = xDoc.CreateElement("Virtual");
            auxElement.SetAttribute("Status", IsVirtual.ToString());
            auxElement.SetAttribute("Fixed", IsFixed.ToString());
            signalDoc.AppendChild(auxElement);

            return signalDoc;
        }
    }
}
