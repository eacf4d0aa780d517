/*
 * Holds one KNX communication object's settings. It loads them from an XML element, writes them
 * back with ToXML, and fills WinForms grid rows for editing them. The XmlNode constructor finds
 * each child element by name, using the layout ToXML produces. ToXML also adds an ID attribute
 * that the reader never reads. ConversionID is neither read nor written and is reset to 255 on
 * load. The copy constructor gives the two ID lists new List instances but shares ListeningGAList
 * with its source. The three row builders append cells in fixed but different sequences, so a
 * given column position means different data depending on which builder filled the row.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;
using System.Xml;
using QuameTix.Protocols.KNX.External;

namespace QuameTix.Protocols.KNX
{
    public class KnxComObject
    {
        /// <summary>
        /// Limits how much the user can type in the Description and AllowedValues grid cells. Text
        /// loaded from XML or set in code is not shortened by it.
        /// </summary>
        public const int MAX_STRING_LENGTH = 128;

        public string Description { get; set; }
        public string AllowedValues { get; set; }

        //Flags
        public bool U { get; set; } //Updates Internal Value
        public bool T { get; set; } //Transmits on a change
        public bool Ri { get; set; } //Read on Init//Write on Init
        public bool W { get; set; } //can be Written
        public bool R { get; set; } //can be Read

        public bool Enabled { get; set; }
        /// <summary>
        /// Values outside 0 to 3 are kept and written to XML unchanged. Only GetPriorityString maps
        /// them, and it maps them to Low.
        /// </summary>
        public int Priority { get; set; } //0-3
        public int ExternalID { get; set; }
        /// <summary>
        /// Appears raw in the row header and plus one in the first grid cell. ToXML writes it both
        /// as the element's ID attribute and as IdxConfig, but only IdxConfig is read back.
        /// </summary>
        public short ConfigID { get; set; }
        public short UpdateGA { get; set; }
        /// <summary>
        /// ToXML writes both ID lists as index,inverted pairs joined by semicolons, with inverted
        /// written as 1 or 0.
        /// </summary>
        public List<ConversionId> OperationIDs { get; set; }
        public List<ConversionId> FilterIDs { get; set; }
        /// <summary>
        /// Not stored in the XML. Loading from XML sets it to 255 and the default constructor
        /// leaves it at 0, so only the copy constructor carries over any other value.
        /// </summary>
        public short ConversionID { get; set; }

        public bool UseLinkTables { get; set; }
        public GroupAddress SendingGA { get; set; }
        /// <summary>
        /// The row builders show this list as one comma-joined cell. ToXML writes one Address child
        /// per entry.
        /// </summary>
        public List<GroupAddress> ListeningGAList { get; set; }

        public DptObject Dpt { get; set; }

        //Virtual Objects
        public bool IsVirtual { get; set; }
        public bool IsGeneral { get; set; }
        public bool IsFixed { get; set; }

        /// <summary>
        /// Creates empty lists and fresh DPT and address objects so that ToXML and the row builders
        /// can iterate and dereference them. Description and AllowedValues stay null, and
        /// ConversionID stays 0.
        /// </summary>
        public KnxComObject()
        {
            Dpt = new DptObject();
            SendingGA = new GroupAddress();
            ListeningGAList = new List<GroupAddress>();
            FilterIDs = new List<ConversionId>();
            OperationIDs = new List<ConversionId>();
        }

        /// <summary>
        /// Copies every property of baseObject. FilterIDs and OperationIDs get new lists through
        /// ToList, so adding or removing entries on the copy leaves the source lists unchanged.
        /// ListeningGAList is the same List instance, so adding or removing an address through
        /// either object affects both.
        /// </summary>
        public KnxComObject(KnxComObject baseObject)
        {
            this.AllowedValues = baseObject.AllowedValues;
            this.Enabled = baseObject.Enabled;
            this.ConfigID = baseObject.ConfigID;
            this.ConversionID = baseObject.ConversionID;
            this.Description = baseObject.Description;
            this.Dpt = baseObject.Dpt;
            this.ExternalID = baseObject.ExternalID;
            this.FilterIDs = baseObject.FilterIDs.ToList();
            this.IsFixed = baseObject.IsFixed;
            this.IsGeneral = baseObject.IsGeneral;
            this.IsVirtual = baseObject.IsVirtual;
            this.SendingGA = baseObject.SendingGA;
            this.ListeningGAList = baseObject.ListeningGAList;
            this.OperationIDs = baseObject.OperationIDs.ToList();
            this.Priority = baseObject.Priority;
            this.R = baseObject.R;
            this.Ri = baseObject.Ri;
            this.T = baseObject.T;
            this.U = baseObject.U;
            this.W = baseObject.W;
            this.UpdateGA = baseObject.UpdateGA;
            this.UseLinkTables = baseObject.UseLinkTables;
        }

        /// <summary>
        /// Description, AllowedValues and Active go through XmlUtils helpers with the given
        /// defaults. The other lookups dereference directly: a missing Flags, Priority, UpdateGA,
        /// IdxExternal, IdxConfig, IdxFilters, IdxOperations or ListeningAddresses node, or a
        /// missing flag attribute, throws NullReferenceException.
        /// </summary>
        public KnxComObject(XmlNode objectNode)
        {
            Description = XmlUtils.GetInnerTextWithDefault(objectNode, "Description", "");
            AllowedValues = XmlUtils.GetInnerTextWithDefault(objectNode, "AllowedValues", "");
            Enabled = XmlUtils.GetInnerTextWithDefault(objectNode, "Active", true);

            Dpt = new DptObject(objectNode.SelectSingleNode("DPT"));
            SendingGA = new GroupAddress(objectNode.SelectSingleNode("SendingAddress"));
            ListeningGAList = ExtractGroupAddressesFromXML(objectNode.SelectSingleNode("ListeningAddresses"));
            
            // Convert.ToBoolean accepts "True" or "False" in any case, which matches the
            // bool.ToString text that ToXML writes. Any other text throws FormatException.
            U = Convert.ToBoolean(objectNode.SelectSingleNode("Flags").Attributes["U"].Value);
            T = Convert.ToBoolean(objectNode.SelectSingleNode("Flags").Attributes["T"].Value);
            Ri = Convert.ToBoolean(objectNode.SelectSingleNode("Flags").Attributes["Ri"].Value);
            W = Convert.ToBoolean(objectNode.SelectSingleNode("Flags").Attributes["W"].Value);
            R = Convert.ToBoolean(objectNode.SelectSingleNode("Flags").Attributes["R"].Value);

            // Non-numeric text in Priority, UpdateGA, IdxExternal or IdxConfig throws
            // FormatException from Convert.ToInt32.
            Priority = Convert.ToInt32(objectNode.SelectSingleNode("Priority").InnerText);
            // The int is narrowed to short. In the default unchecked context a stored "40000"
            // becomes -25536.
            UpdateGA = (short) Convert.ToInt32(objectNode.SelectSingleNode("UpdateGA").InnerText);
            
            ExternalID = Convert.ToInt32(objectNode.SelectSingleNode("IdxExternal").InnerText);
            ConfigID = (short) Convert.ToInt32(objectNode.SelectSingleNode("IdxConfig").InnerText);

            FilterIDs = JalvirixConversion.ParseConversionIDs(objectNode.SelectSingleNode("IdxFilters").InnerText);
            OperationIDs = JalvirixConversion.ParseConversionIDs(objectNode.SelectSingleNode("IdxOperations").InnerText);
            // Fixed here because no element holds it.
            ConversionID = 255;

            //Virtual is an extra, so if it doesn't exist, it won't break the app
            if (objectNode.SelectSingleNode("Virtual") != null)
            {
                // Once a Virtual element exists, its Status and Fixed attributes must both be
                // present. General is optional, and IsGeneral keeps its default false when General
                // is absent.
                IsVirtual = Convert.ToBoolean(objectNode.SelectSingleNode("Virtual").Attributes["Status"].Value);
                IsFixed = Convert.ToBoolean(objectNode.SelectSingleNode("Virtual").Attributes["Fixed"].Value);
                if (objectNode.SelectSingleNode("Virtual").Attributes["General"] != null)
                    IsGeneral = Convert.ToBoolean(objectNode.SelectSingleNode("Virtual").Attributes["General"].Value);
            }
            else
            {
                // IsGeneral is left at its default false in this branch.
                IsVirtual = false;
                IsFixed = false;
            }
        }

        /// <summary>
        /// Builds a KNXObject element whose children the XmlNode constructor finds by name, so
        /// their order here only shapes the file layout. The one variable eDescription is reused
        /// for each child after the previous one has been appended.
        /// </summary>
        internal XmlElement ToXML(XmlDocument xDoc)
        {
            XmlElement eObject = xDoc.CreateElement("KNXObject");
            // The ID attribute is written for the file but not read back; ConfigID is reloaded
            // from IdxConfig.
            eObject.SetAttribute("ID", ConfigID.ToString());

            XmlElement eDescription = xDoc.CreateElement("Description");
            eDescription.InnerText = Description;
            eObject.AppendChild(eDescription);

            eDescription = xDoc.CreateElement("Active");
            eDescription.InnerText = Enabled.ToString();
            eObject.AppendChild(eDescription);

            eDescription = xDoc.CreateElement("AllowedValues");
            eDescription.InnerText = AllowedValues;
            eObject.AppendChild(eDescription);

            eDescription = xDoc.CreateElement("DPT");
            // Only Dpt.Value is written, under a Value attribute, and that node is what the
            // XmlNode constructor passes to DptObject.
            eDescription.SetAttribute("Value", Dpt.Value.ToString());
            eObject.AppendChild(eDescription);

            eDescription = xDoc.CreateElement("SendingAddress");
            // Writes the numeric address as Value alongside its display text as String, the same
            // two attributes used for each listening address.
            eDescription.SetAttribute("Value", SendingGA.Address.ToString());
            eDescription.SetAttribute("String", SendingGA.AddressString);
            eObject.AppendChild(eDescription);

            // An empty ListeningGAList writes an empty element, which reads back as an empty list
            // rather than failing.
            eDescription = xDoc.CreateElement("ListeningAddresses");
            foreach (var item in ListeningGAList)
            {
                XmlElement listenGaItem = xDoc.CreateElement("Address");
                listenGaItem.SetAttribute("Value", item.Address.ToString());
                listenGaItem.SetAttribute("String", item.AddressString);
                eDescription.AppendChild(listenGaItem);
            }
            eObject.AppendChild(eDescription);

            eDescription = xDoc.CreateElement("Flags");
            eDescription.SetAttribute("U", U.ToString());
            eDescription.SetAttribute("T", T.ToString());
            eDescription.SetAttribute("Ri", Ri.ToString());
            eDescription.SetAttribute("W", W.ToString());
            eDescription.SetAttribute("R", R.ToString());
            eObject.AppendChild(eDescription);

            eDescription = xDoc.CreateElement("Priority");
            eDescription.InnerText = Priority.ToString();
            eObject.AppendChild(eDescription);

            eDescription = xDoc.CreateElement("UpdateGA");
            eDescription.InnerText = UpdateGA.ToString();
            eObject.AppendChild(eDescription);

            eDescription = xDoc.CreateElement("IdxExternal");
            eDescription.InnerText = ExternalID.ToString();
            eObject.AppendChild(eDescription);

            eDescription = xDoc.CreateElement("IdxConfig");
            eDescription.InnerText = ConfigID.ToString();
            eObject.AppendChild(eDescription);

            eDescription = xDoc.CreateElement("IdxOperations");
            // For entries (index 3, inverted) and (index 7, not inverted) this builds "3,1;7,0".
            // An empty list writes an empty IdxOperations element.
            string idxs = "";
            for (int i = 0; i < OperationIDs.Count; i++)
            {
                idxs += OperationIDs[i].ConversionIndex.ToString();
                if (OperationIDs[i].IsInverted)
                    idxs += (",1");
                else
                    idxs += (",0");
                
                // Puts a semicolon only between entries, so the text never ends with one.
                if (i != OperationIDs.Count - 1)
                {
                    idxs += ";";
                }
            }
            eDescription.InnerText = idxs;
            eObject.AppendChild(eDescription);

            eDescription = xDoc.CreateElement("IdxFilters");
            idxs = "";
            for (int i = 0; i < FilterIDs.Count; i++)
            {
                idxs += FilterIDs[i].ConversionIndex.ToString();
                if (FilterIDs[i].IsInverted)
                {
                    idxs += ",1";
                }
                else
                {
                    idxs += ",0";
                }

                if (i != FilterIDs.Count - 1)
                {
                    idxs += ";";
                }
            }
            eDescription.InnerText = idxs;
            eObject.AppendChild(eDescription);

            // Virtual is always written, so reloading a saved object always takes the branch that
            // reads Status, Fixed and General.
            eDescription = xDoc.CreateElement("Virtual");
            eDescription.SetAttribute("Status", IsVirtual.ToString());
            eDescription.SetAttribute("Fixed", IsFixed.ToString());
            eDescription.SetAttribute("General", IsGeneral.ToString());
            eObject.AppendChild(eDescription);

            return eObject;
        }

        /// <summary>
        /// A null groupAddress throws NullReferenceException. Each Address child needs both Value
        /// and String attributes. The Value text goes through ConvertStringToKNXAddress into the
        /// numeric Address, and String is copied unchanged as the display text.
        /// </summary>
        private List<GroupAddress> ExtractGroupAddressesFromXML(XmlNode groupAddress)
        {
            List<GroupAddress> gAList = new List<GroupAddress>();
            short gaCount = 0;
            foreach (XmlNode item in groupAddress.SelectNodes("Address"))
            {
                GroupAddress ga = new GroupAddress();
                ushort Address;
                JalvirixKnx.ConvertStringToKNXAddress(item.Attributes["Value"].Value, out Address);
                ga.Address = Address;
                ga.AddressString = item.Attributes["String"].Value;
                gAList.Add(ga);
                gaCount++;
            }
            return gAList;
        }
        /// <summary>
        /// Its strings match the priority combo items character for character, so the result is
        /// always a valid combo value. Priority 5 falls to default and returns "3: Low".
        /// </summary>
        public string GetPriorityString()
        {
            switch (Priority)
            {
                case 0:
                    return "0: System";
                case 1:
                    return "1: Normal";
                case 2:
                    return "2: Urgent";
                case 3:
                    return "3: Low";
                default:
                    return "3: Low";
            }
        }

        /// <summary>
        /// Appends thirteen cells in this order: number, Enabled, Description, AllowedValues, DPT,
        /// sending address button, listening addresses, U, T, Ri, W, R and Priority. It matches
        /// GenerateRow except for the extra AllowedValues cell.
        /// </summary>
        internal void GenerateRowHvac(DataGridViewRow row, EventHandler autoEnumKNXGroupAddress)
        {
            DataGridViewCell cell;

            // With ConfigID 0, the header shows "0" and the read-only first cell shows "1".
            row.HeaderCell.Value = ConfigID.ToString();
            cell = new DataGridViewTextBoxCell();
            cell.Value = (ConfigID+1).ToString();
            cell.Style.Alignment = DataGridViewContentAlignment.MiddleRight;
            row.Cells.Add(cell);
            cell.ReadOnly = true;
            // The Enabled checkbox and the text cells are left editable; the number and flag cells
            // are set read-only.
            var cellEnabled = new DataGridViewCheckBoxCell();
            cellEnabled.Value = Enabled;
            cellEnabled.Style.Alignment = DataGridViewContentAlignment.MiddleCenter;
            row.Cells.Add(cellEnabled);

            DataGridViewTextBoxCell cellIndicatorObjectDescription = new DataGridViewTextBoxCell();
            cellIndicatorObjectDescription.Value = Description;
            cellIndicatorObjectDescription.MaxInputLength = KnxComObject.MAX_STRING_LENGTH;
            row.Cells.Add(cellIndicatorObjectDescription);

            DataGridViewTextBoxCell cellIndicatorAllowedValues = new DataGridViewTextBoxCell();
            cellIndicatorAllowedValues.Value = AllowedValues;
            cellIndicatorAllowedValues.MaxInputLength = KnxComObject.MAX_STRING_LENGTH;
            row.Cells.Add(cellIndicatorAllowedValues);

            DataGridViewComboBoxCell cellIndicatorObjectDPT = new DataGridViewComboBoxCell();
            cellIndicatorObjectDPT.DropDownWidth = 250;
            // The cell returned by AddAllDPTItemsToCombo is the one that is styled and added to
            // the row.
            cellIndicatorObjectDPT = JalvirixKnx.AddAllDPTItemsToCombo(cellIndicatorObjectDPT);
            cellIndicatorObjectDPT.FlatStyle = FlatStyle.Flat;
            // With DisplayStyle Nothing the drop-down arrow is hidden until the cell is edited, so
            // the DPT shows as plain text.
            cellIndicatorObjectDPT.DisplayStyle = DataGridViewComboBoxDisplayStyle.Nothing;
            // An unknown DPT falls back to the 1-bit entry, as in GenerateRow.
            cellIndicatorObjectDPT.Value = cellIndicatorObjectDPT.Items.Contains(JalvirixKnx.ConvertDPTValueToString(Dpt)) ? JalvirixKnx.ConvertDPTValueToString(Dpt) : "1.x: (1-bit)";
            row.Cells.Add(cellIndicatorObjectDPT);

            DataGridViewOptionsButtonCell cellOptionsButton = new DataGridViewOptionsButtonCell();
            // The lambda captures the variable, not the first instance. At click time it therefore
            // marks this second cell, which is the one added to the row. The callback receives a
            // KnxAutoEnumStruct with Increment 1 and StartAddress 0 in its sender slot, plus the
            // click's event args.
            cellOptionsButton = new DataGridViewOptionsButtonCell()
            {
                ButtonClickHandler = (o, e) =>
                {
                    cellOptionsButton.Tag = true;
                    autoEnumKNXGroupAddress(new KnxAutoEnumStruct() { Increment = 1, StartAddress = 0 }, e);
                }
            };
            // The button cell shows the sending address's display text, not its numeric value.
            cellOptionsButton.Value = SendingGA.AddressString;
            row.Cells.Add(cellOptionsButton);

            DataGridViewTextBoxCell cellIndicatorObjectListenersGA = new DataGridViewTextBoxCell();
            // Addresses "1/1/1" and "1/1/2" become "1/1/1,1/1/2". A null or empty list leaves the
            // cell as "".
            if (ListeningGAList != null && ListeningGAList.Count > 0)
            {
                cellIndicatorObjectListenersGA.Value = "";
                foreach (var item in ListeningGAList)
                {
                    // The comma test checks the text built so far, so an empty AddressString at
                    // the front adds no text and the next address gets no leading comma.
                    if ((string)cellIndicatorObjectListenersGA.Value == "")
                    {
                        cellIndicatorObjectListenersGA.Value = cellIndicatorObjectListenersGA.Value + item.AddressString;
                    }
                    else
                    {
                        cellIndicatorObjectListenersGA.Value = cellIndicatorObjectListenersGA.Value + "," + item.AddressString;
                    }
                }
            }
            else
            {
                cellIndicatorObjectListenersGA.Value = "";
            }
            row.Cells.Add(cellIndicatorObjectListenersGA);

            DataGridViewTextBoxCell cellIndicatorObjectU = new DataGridViewTextBoxCell();
            // All five flag cells are read-only, so flags cannot be changed by typing in this
            // grid.
            cellIndicatorObjectU.Value = JalvirixKnx.ReturnFlag(U, "U", "  ");
            row.Cells.Add(cellIndicatorObjectU);
            cellIndicatorObjectU.ReadOnly = true;

            DataGridViewTextBoxCell cellIndicatorObjectT = new DataGridViewTextBoxCell();
            cellIndicatorObjectT.Value = JalvirixKnx.ReturnFlag(T, "T", "  ");
            row.Cells.Add(cellIndicatorObjectT);
            cellIndicatorObjectT.ReadOnly = true;

            DataGridViewTextBoxCell cellIndicatorObjectRI = new DataGridViewTextBoxCell();
            cellIndicatorObjectRI.Value = JalvirixKnx.ReturnFlag(Ri, "Ri", "  ");
            row.Cells.Add(cellIndicatorObjectRI);
            cellIndicatorObjectRI.ReadOnly = true;

            DataGridViewTextBoxCell cellIndicatorObjectW = new DataGridViewTextBoxCell();
            cellIndicatorObjectW.Value = JalvirixKnx.ReturnFlag(W, "W", "  ");
            row.Cells.Add(cellIndicatorObjectW);
            cellIndicatorObjectW.ReadOnly = true;

            DataGridViewTextBoxCell cellIndicatorObjectR = new DataGridViewTextBoxCell();
            cellIndicatorObjectR.Value = JalvirixKnx.ReturnFlag(R, "R", "  ");
            row.Cells.Add(cellIndicatorObjectR);
            cellIndicatorObjectR.ReadOnly = true;

            // The items are added in index order, so the item at position n carries the label for
            // Priority n.
            DataGridViewComboBoxCell cellIndicatorObjectPriority = new DataGridViewComboBoxCell();
            cellIndicatorObjectPriority.DropDownWidth = 50;
            cellIndicatorObjectPriority.Items.Add("0: System");
            cellIndicatorObjectPriority.Items.Add("1: Normal");
            cellIndicatorObjectPriority.Items.Add("2: Urgent");
            cellIndicatorObjectPriority.Items.Add("3: Low");
            cellIndicatorObjectPriority.FlatStyle = FlatStyle.Flat;
            cellIndicatorObjectPriority.DisplayStyle = DataGridViewComboBoxDisplayStyle.Nothing;
            cellIndicatorObjectPriority.Value = GetPriorityString();
            row.Cells.Add(cellIndicatorObjectPriority);
        }

        /// <summary>
        /// Appends twelve cells in the same order as GenerateRowHvac but without the AllowedValues
        /// cell, so every cell after Description sits one position earlier.
        /// </summary>
        internal void GenerateRow(DataGridViewRow row, EventHandler autoEnumKNXGroupAddress)
        {
            DataGridViewCell cell;

            row.HeaderCell.Value = ConfigID.ToString();
            cell = new DataGridViewTextBoxCell();
            cell.Value = (ConfigID+1).ToString();
            cell.Style.Alignment = DataGridViewContentAlignment.MiddleRight;
            row.Cells.Add(cell);
            cell.ReadOnly = true;
            var cellEnabled = new DataGridViewCheckBoxCell();
            cellEnabled.Value = Enabled;
            cellEnabled.Style.Alignment = DataGridViewContentAlignment.MiddleCenter;
            row.Cells.Add(cellEnabled);

            DataGridViewTextBoxCell cellIndicatorObjectDescription = new DataGridViewTextBoxCell();
            cellIndicatorObjectDescription.Value = Description;
            cellIndicatorObjectDescription.MaxInputLength = KnxComObject.MAX_STRING_LENGTH;
            row.Cells.Add(cellIndicatorObjectDescription);

            DataGridViewComboBoxCell cellIndicatorObjectDPT = new DataGridViewComboBoxCell();
            cellIndicatorObjectDPT.DropDownWidth = 250;
            cellIndicatorObjectDPT = JalvirixKnx.AddAllDPTItemsToCombo(cellIndicatorObjectDPT);
            cellIndicatorObjectDPT.FlatStyle = FlatStyle.Flat;
            cellIndicatorObjectDPT.DisplayStyle = DataGridViewComboBoxDisplayStyle.Nothing;

            // A combo cell whose Value is not among its Items makes the grid raise DataError,
            // which is why an unmatched DPT string is swapped for the 1-bit entry.
            string tempDPT = JalvirixKnx.ConvertDPTValueToString(Dpt);
            if (cellIndicatorObjectDPT.Items.Contains(tempDPT))
            {
                cellIndicatorObjectDPT.Value = tempDPT;
            }
            else
            {
                cellIndicatorObjectDPT.Value = "1.x: (1-bit)";
            }

            row.Cells.Add(cellIndicatorObjectDPT);

            DataGridViewOptionsButtonCell cellOptionsButton = new DataGridViewOptionsButtonCell();
            // As in GenerateRowHvac, the captured variable makes the click mark the cell that is
            // actually in the row.
            cellOptionsButton = new DataGridViewOptionsButtonCell()
            {
                ButtonClickHandler = (o, e) =>
                {
                    cellOptionsButton.Tag = true;
                    autoEnumKNXGroupAddress(new KnxAutoEnumStruct() { Increment = 1, StartAddress = 0 }, e);
                }
            };
            cellOptionsButton.Value = SendingGA.AddressString;
            row.Cells.Add(cellOptionsButton);

            DataGridViewTextBoxCell cellIndicatorObjectListenersGA = new DataGridViewTextBoxCell();
            // Builds the same comma-joined listening address text as the other builders.
            if (ListeningGAList != null && ListeningGAList.Count > 0)
            {
                cellIndicatorObjectListenersGA.Value = "";
                foreach (var item in ListeningGAList)
                {
                    if ((string)cellIndicatorObjectListenersGA.Value == "")
                    {
                        cellIndicatorObjectListenersGA.Value = cellIndicatorObjectListenersGA.Value + item.AddressString;
                    }
                    else
                    {
                        cellIndicatorObjectListenersGA.Value = cellIndicatorObjectListenersGA.Value + "," + item.AddressString;
                    }
                }
            }
            else
            {
                cellIndicatorObjectListenersGA.Value = "";
            }
            row.Cells.Add(cellIndicatorObjectListenersGA);

            DataGridViewTextBoxCell cellIndicatorObjectU = new DataGridViewTextBoxCell();
            cellIndicatorObjectU.Value = JalvirixKnx.ReturnFlag(U, "U", "  ");
            row.Cells.Add(cellIndicatorObjectU);
            cellIndicatorObjectU.ReadOnly = true;

            DataGridViewTextBoxCell cellIndicatorObjectT = new DataGridViewTextBoxCell();
            cellIndicatorObjectT.Value = JalvirixKnx.ReturnFlag(T, "T", "  ");
            row.Cells.Add(cellIndicatorObjectT);
            cellIndicatorObjectT.ReadOnly = true;

            DataGridViewTextBoxCell cellIndicatorObjectRI = new DataGridViewTextBoxCell();
            cellIndicatorObjectRI.Value = JalvirixKnx.ReturnFlag(Ri, "Ri", "  ");
            row.Cells.Add(cellIndicatorObjectRI);
            cellIndicatorObjectRI.ReadOnly = true;

            DataGridViewTextBoxCell cellIndicatorObjectW = new DataGridViewTextBoxCell();
            cellIndicatorObjectW.Value = JalvirixKnx.ReturnFlag(W, "W", "  ");
            row.Cells.Add(cellIndicatorObjectW);
            cellIndicatorObjectW.ReadOnly = true;

            DataGridViewTextBoxCell cellIndicatorObjectR = new DataGridViewTextBoxCell();
            cellIndicatorObjectR.Value = JalvirixKnx.ReturnFlag(R, "R", "  ");
            row.Cells.Add(cellIndicatorObjectR);
            cellIndicatorObjectR.ReadOnly = true;

            DataGridViewComboBoxCell cellIndicatorObjectPriority = new DataGridViewComboBoxCell();
            cellIndicatorObjectPriority.DropDownWidth = 50;
            cellIndicatorObjectPriority.Items.Add("0: System");
            cellIndicatorObjectPriority.Items.Add("1: Normal");
            cellIndicatorObjectPriority.Items.Add("2: Urgent");
            cellIndicatorObjectPriority.Items.Add("3: Low");
            cellIndicatorObjectPriority.FlatStyle = FlatStyle.Flat;
            cellIndicatorObjectPriority.DisplayStyle = DataGridViewComboBoxDisplayStyle.Nothing;
            cellIndicatorObjectPriority.Value = GetPriorityString();
            row.Cells.Add(cellIndicatorObjectPriority);
        }
        /// <summary>
        /// Appends ten cells: number, DPT, sending address button, listening addresses, the five
        /// flags and Priority. It has no Enabled, Description or AllowedValues cells, and the
        /// number cell is not set read-only here.
        /// </summary>
        internal void GenerateRowExternal(DataGridViewRow row, EventHandler autoEnumKNXGroupAddress)
        {
            // This first instance is replaced before use. The click handler acts on whichever cell
            // the variable holds when clicked, which is the one added to the row.
            DataGridViewOptionsButtonCell cellOptionsButton = new DataGridViewOptionsButtonCell();
            row.HeaderCell.Value = ConfigID.ToString();

            DataGridViewCell cell = new DataGridViewTextBoxCell();
            cell.Value = (ConfigID+1).ToString();
            cell.Style.Alignment = DataGridViewContentAlignment.MiddleRight;
            row.Cells.Add(cell);

            DataGridViewComboBoxCell cellIndicatorObjectDPT = new DataGridViewComboBoxCell();
            cellIndicatorObjectDPT.DropDownWidth = 250;
            cellIndicatorObjectDPT = JalvirixKnx.AddAllDPTItemsToCombo(cellIndicatorObjectDPT);
            cellIndicatorObjectDPT.FlatStyle = FlatStyle.Flat;
            cellIndicatorObjectDPT.DisplayStyle = DataGridViewComboBoxDisplayStyle.Nothing;
            cellIndicatorObjectDPT.Value = cellIndicatorObjectDPT.Items.Contains(JalvirixKnx.ConvertDPTValueToString(Dpt)) ? JalvirixKnx.ConvertDPTValueToString(Dpt) : "1.x: (1-bit)";
            row.Cells.Add(cellIndicatorObjectDPT);

            cellOptionsButton = new DataGridViewOptionsButtonCell()
            {
                ButtonClickHandler = (o, e) =>
                {
                    cellOptionsButton.Tag = true;
                    autoEnumKNXGroupAddress(new KnxAutoEnumStruct() { Increment = 1, StartAddress = 0 }, e);
                }
            };
            cellOptionsButton.Value = SendingGA.AddressString;
            row.Cells.Add(cellOptionsButton);

            // A fixed object's sending address cannot be edited from this grid.
            if (IsFixed)
            {
                cellOptionsButton.ReadOnly = true;
            }

            DataGridViewTextBoxCell cellIndicatorObjectListenersGA = new DataGridViewTextBoxCell();
            if (ListeningGAList != null && ListeningGAList.Count > 0)
            {
                cellIndicatorObjectListenersGA.Value = "";
                foreach (var item in ListeningGAList)
                {
                    if ((string)cellIndicatorObjectListenersGA.Value == "")
                    {
                        cellIndicatorObjectListenersGA.Value = cellIndicatorObjectListenersGA.Value + item.AddressString;
                    }
                    else
                    {
                        cellIndicatorObjectListenersGA.Value = cellIndicatorObjectListenersGA.Value + "," + item.AddressString;
                    }
                }
            }
            else
            {
                cellIndicatorObjectListenersGA.Value = "";
            }
            row.Cells.Add(cellIndicatorObjectListenersGA);

            DataGridViewTextBoxCell cellIndicatorObjectU = new DataGridViewTextBoxCell();
            cellIndicatorObjectU.Value = JalvirixKnx.ReturnFlag(U, "U", "  ");
            row.Cells.Add(cellIndicatorObjectU);
            cellIndicatorObjectU.ReadOnly = true;

            DataGridViewTextBoxCell cellIndicatorObjectT = new DataGridViewTextBoxCell();
            cellIndicatorObjectT.Value = JalvirixKnx.ReturnFlag(T, "T", "  ");
            row.Cells.Add(cellIndicatorObjectT);
            cellIndicatorObjectT.ReadOnly = true;

            DataGridViewTextBoxCell cellIndicatorObjectRI = new DataGridViewTextBoxCell();
            cellIndicatorObjectRI.Value = JalvirixKnx.ReturnFlag(Ri, "Ri", "  ");
            row.Cells.Add(cellIndicatorObjectRI);
            cellIndicatorObjectRI.ReadOnly = true;

            DataGridViewTextBoxCell cellIndicatorObjectW = new DataGridViewTextBoxCell();
            cellIndicatorObjectW.Value = JalvirixKnx.ReturnFlag(W, "W", "  ");
            row.Cells.Add(cellIndicatorObjectW);
            cellIndicatorObjectW.ReadOnly = true;

            DataGridViewTextBoxCell cellIndicatorObjectR = new DataGridViewTextBoxCell();
            cellIndicatorObjectR.Value = JalvirixKnx.ReturnFlag(R, "R", "  ");
            row.Cells.Add(cellIndicatorObjectR);
            cellIndicatorObjectR.ReadOnly = true;

            DataGridViewComboBoxCell cellIndicatorObjectPriority = new DataGridViewComboBoxCell();
            cellIndicatorObjectPriority.DropDownWidth = 50;
            cellIndicatorObjectPriority.Items.Add("0: System");
            cellIndicatorObjectPriority.Items.Add("1: Normal");
            cellIndicatorObjectPriority.Items.Add("2: Urgent");
            cellIndicatorObjectPriority.Items.Add("3: Low");
            cellIndicatorObjectPriority.FlatStyle = FlatStyle.Flat;
            cellIndicatorObjectPriority.DisplayStyle = DataGridViewComboBoxDisplayStyle.Nothing;
            cellIndicatorObjectPriority.Value = GetPriorityString();
            row.Cells.Add(cellIndicatorObjectPriority);
        }
    }
}
