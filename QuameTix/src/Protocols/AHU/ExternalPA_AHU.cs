/*
 * Holds one AHU unit and a list of signal objects for an external protocol, loading them from an
 * XML node with "Unit" and "Signals" children and writing them back in the same shape. From the
 * unit settings and the enabled status signals it builds a tagged XblNode tree: tags 1 to 5 carry
 * unit fields and tags 6 to 9 carry one signal group per object type. It also formats ask and
 * update text lines as "1PA:...", decodes change-of-value lines back into a config ID and a value,
 * and supplies grid columns, row filling and cell validation. EnabledPaAhuObjects is never
 * assigned here, so the caller must set it before the XBL, check, lookup or parse methods run,
 * because they all filter on it.
 */
using MetroFramework.Forms;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Windows.Forms;
using System.Xml;
using System.Globalization;
using QuameTix.Protocols.PA;

namespace QuameTix.Protocols.AHU
{
    public class ExternalPA_AHU : ExternalProtocol
    {
        #region Propiedades
        public int ObjectsCount { get; set; }
        /// <summary>
        /// Defaults to 4, matching the four columns that GetExternalCols returns.
        /// </summary>
        public int ColumnsCount { get; set; } = 4;

        /// <summary>
        /// The value -1 turns off the limit in CheckObjectsAfterXblActions.
        /// </summary>
        public int MaxObjects { get; set; } = -1;
        #endregion

        #region Constantes
        /// <summary>
        /// These positions (0 to 3) follow the order of the list from GetExternalCols; the private
        /// constants are what the switch in CheckAllowedValue and SortByNumber compare against.
        /// </summary>
        private const int _COL_INDEX = 0;
        public int COL_INDEX => _COL_INDEX;

        private const int _COL_IU = 1;
        public int COL_IU => _COL_IU;

        private const int _COL_OU = 2;
        public int COL_OU => _COL_OU;

        private const int _COL_LINE = 3;
        public int COL_LINE => _COL_LINE;
        #endregion

        #region Variables
        private string _myTabName = "Panasonic AHU";
        private string _myPrefix = "PA";

        #endregion

        #region Formulario
        /// <summary>
        /// Created by the constructor when requested and replaced by every GetMyForm call.
        /// </summary>
        private frmExternalPA_AHU _myForm;
        #endregion

        #region Data
        public PAAHUUnit Unit { get; set; }
        public List<PAAHUObject> PaAhuObjects { get; set; }
        public List<PAAHUObject> EnabledPaAhuObjects { get; set; }
        #endregion

        #region Columnas
        /// <summary>
        /// Built once by InitializeDataColumns; every GetExternalCols call hands out these same
        /// column instances.
        /// </summary>
        DataGridViewColumn ch_index, ch_iu, ch_ou, ch_line;
        #endregion

        #region Constructores
        /// <summary>
        /// Passing false skips creating the form, but the object list and columns are set up either
        /// way; EnabledPaAhuObjects stays null until assigned.
        /// </summary>
        public ExternalPA_AHU(bool initializeForm=true)
        {
            if(initializeForm)
                _myForm = new frmExternalPA_AHU();
            PaAhuObjects = new List<PAAHUObject>();
            InitializeDataColumns();
        }
        #endregion

        #region Interfaz para ExternalProtocol
        /// <summary>
        /// Always creates a new form and keeps it in _myForm, dropping any form held before.
        /// </summary>
        public override Form GetMyForm()
        {
            _myForm = new frmExternalPA_AHU();
            return _myForm;
        }

        public override List<DataGridViewColumn> GetExternalCols()
        {
            return new List<DataGridViewColumn>() { ch_index, ch_iu, ch_ou, ch_line };
        }

        public void InitializeDataColumns()
        {
            // One text-box cell template is shared by all four columns; the grid clones a column's
            // template for each new cell, so the columns do not share cell state.
            DataGridViewCell _myTextBoxCellTemplate = new DataGridViewTextBoxCell();
            // Only the index column is hidden, read-only and typed as uint; the other three
            // columns leave ValueType unset.
            ch_index = new DataGridViewColumn()
            {
                Name = PA.Resources.ch_index,
                ReadOnly = true,
                Width = 55,
                ValueType = typeof(uint),
                SortMode = DataGridViewColumnSortMode.Automatic,
                Visible = false,
                CellTemplate = _myTextBoxCellTemplate,
                ToolTipText = PA.Resources.ch_index_tooltip,
            };
            ch_iu = new DataGridViewColumn()
            {
                Name = PA.Resources.ch_iu,
                Width = 95,
                SortMode = DataGridViewColumnSortMode.Automatic,
                Visible = true,
                CellTemplate = _myTextBoxCellTemplate,
                ToolTipText = PA.Resources.ch_iu_tooltip,
            };
            ch_ou = new DataGridViewColumn()
            {
                Name = PA.Resources.ch_ou,
                Width = 95,
                SortMode = DataGridViewColumnSortMode.Automatic,
                Visible = true,
                CellTemplate = _myTextBoxCellTemplate,
                ToolTipText = PA.Resources.ch_ou_tooltip,
            };
            ch_line = new DataGridViewColumn()
            {
                Name = PA.Resources.ch_line,
                Width = 95,
                SortMode = DataGridViewColumnSortMode.Automatic,
                Visible = true,
                CellTemplate = _myTextBoxCellTemplate,
                ToolTipText = PA.Resources.ch_line_tooltip,
            };
        }

        /// <summary>
        /// New signals are appended to PaAhuObjects without clearing it first, so parsing the same
        /// node twice leaves each signal in the list twice.
        /// </summary>
        internal void ParseProtocolXML(XmlNode node)
        {
            XmlNode auxNode = node.SelectSingleNode("Unit");
            Unit = new PAAHUUnit(auxNode);
            auxNode = node.SelectSingleNode("Signals");
            ParsePAObjectsFromXML(auxNode);
        }

        private void ParsePAObjectsFromXML(XmlNode auxNode)
        {
            // When there is no "Signals" element, the list is left unchanged.
            if (auxNode != null)
            {
                foreach (XmlNode signal in auxNode.SelectNodes("Signal"))
                {
                    PaAhuObjects.Add(new PAAHUObject(signal));
                }
            }
        }

        /// <summary>
        /// Mirrors ParseProtocolXML: it appends the Unit element, then a "Signals" element with one
        /// child per object in PaAhuObjects (all objects, not only enabled ones) in list order, and
        /// returns the node it was given.
        /// </summary>
        internal XmlElement GetXMLProtocol(XmlElement node, XmlDocument xDoc)
        {
            XmlElement element = Unit.ToXml(xDoc);
            node.AppendChild(element);
            element = xDoc.CreateElement("Signals");
            foreach (PAAHUObject data in PaAhuObjects)
            {
                element.AppendChild(data.ToXml(xDoc));
            }
            node.AppendChild(element);
            return node;
        }

        /// <summary>
        /// Builds container tag 26 and fills it with children tagged 1 to 9; tag 1 is added only
        /// when ConvertIUOUIndexesToRaw returns bytes. Any exception is logged, the node is set to
        /// null, a resource message is returned and the result is false.
        /// </summary>
        public override bool CreateExternalXBLNode(out XblNode externalNode, out string messageError, int forcedTag = -1)
        {
            messageError = "";
            try
            {
                externalNode = new XblNode(26u, 0, null, true);
                byte[] idxs = JalvirixPAAHU.ConvertIUOUIndexesToRaw(Unit.IndoorUnit, Unit.OutdoorUnit);
                if (idxs != null)
                {
                    XblNode iuou = new XblNode(1u, 2, idxs);
                    externalNode.Items.Add(iuou);
                }
                byte[] val = new byte[1];
                int data = 0;
                // A CCAddress of -1 sends byte 0; any other value has bit 0x40 set, so address 5
                // becomes 0x45.
                if (Unit.CCAddress > -1)
                {
                    data = (Unit.CCAddress | 0x40);
                }
                // On a little-endian machine, element 0 of BitConverter.GetBytes is the lowest
                // byte, so only the low 8 bits survive (an int of 300 becomes 44). Type, Format
                // and Capacity are reduced to one byte the same way.
                val[0] = BitConverter.GetBytes(data)[0];
                XblNode addres = new XblNode(2u, 1, val);
                externalNode.Items.Add(addres);
                byte[] type = new byte[1];
                type[0] = BitConverter.GetBytes(Unit.Type)[0];
                XblNode xblType = new XblNode(3u, 1, type);
                externalNode.Items.Add(xblType);
                byte[] format = new byte[1];
                format[0] = BitConverter.GetBytes(Unit.Format)[0];
                XblNode form = new XblNode(4u, 1, format);
                externalNode.Items.Add(form);
                byte[] capacity = new byte[1];
                capacity[0] = BitConverter.GetBytes(Unit.Capacity)[0];
                XblNode xblCapacity = new XblNode(5u, 1, capacity);
                externalNode.Items.Add(xblCapacity);
                // The four groups follow a fixed order (IU, OU, CFG, DUMMY under tags 6 to 9), and
                // each group is added even when it has no matching signals.
                externalNode.Items.Add(CreateSignalsXBLNode(PAAHUObjectType.IU, 6u));
                externalNode.Items.Add(CreateSignalsXBLNode(PAAHUObjectType.OU, 7u));
                externalNode.Items.Add(CreateSignalsXBLNode(PAAHUObjectType.CFG, 8u));
                externalNode.Items.Add(CreateSignalsXBLNode(PAAHUObjectType.DUMMY, 9u));

                return true;
            }
            catch (Exception err)
            {
                SessionLog.WriteError(err);
                externalNode = null;
                messageError = Properties.Resources.error_createExternalXBLNode;
                return false;
            }
        }
        /// <summary>
        /// Wraps an array whose single entry holds the IDs node (tag 1) and the conversions node
        /// (tag 2), each only when it is not null. The array's length and data are then refreshed
        /// through XBLParser before the array is added under tagId.
        /// </summary>
        private XblElement CreateSignalsXBLNode(PAAHUObjectType type, uint tagId)
        {
            XblNode node = new XblNode(tagId, 0, null, true);
            XblArray arrayNode = new XblArray(1, 0, null, true, 1);
            arrayNode.Items[0] = new List<XblElement>();
            XblNode idNode = CreateIUExternalIDsXBLNode(type);
            if (idNode != null)
                arrayNode.Items[0].Add(idNode);
            XblNode conversionNode = CreateIUConversionsXBLNode(type);
            if (conversionNode != null)
                arrayNode.Items[0].Add(conversionNode);
            XBLParser.UpdateArrayLenghtAndData(ref arrayNode, 0);
            node.Items.Add(arrayNode);
            return node;
        }
        /// <summary>
        /// Takes only enabled status signals of the given type, sorted by SignalIndex. Several
        /// signal indexes can map to the same node number; only the first one, which has the lowest
        /// SignalIndex, gets an entry. For example, if indexes 3 and 4 share a node number, only
        /// the external ID of index 3 is written.
        /// </summary>
        private XblNode CreateIUExternalIDsXBLNode(PAAHUObjectType type)
        {
            List<PAAHUObject> signals = EnabledPaAhuObjects.Where(x => x.Type == type && x.IsStatus).ToList();
            signals = signals.OrderBy(x => x.SignalIndex).ToList();
            if (signals.Count == 0)
                return null;
            XblNode signalsNode = new XblNode(1, 0, null, true);
            for (int i = 0; i < signals.Count; i++)
            {
                byte[] exIDRaw = JalvirixBinaryOps.GetExternalIdBytes(signals[i].ExternalID, signals[i].UseLinkTable);
                int nodeNumber = JalvirixPAAHU.GetSignalNodeNumber(signals[i].SignalIndex);
                bool isIdCreated = false;
                foreach (XblNode item in signalsNode.Items)
                {
                    if (item.tagId == nodeNumber)
                    {
                        isIdCreated = true;
                        break;
                    }
                }
                if (!isIdCreated)
                {
                    XblNode exIDnode = new XblNode((uint)nodeNumber, (uint)exIDRaw.Length, exIDRaw);
                    signalsNode.Items.Add(exIDnode);
                }
                // The length is refreshed after each signal, so the node's size always matches the
                // children added so far.
                XBLParser.UpdateNodeLenghtAndData(ref signalsNode);
            }
            if (signalsNode.Items.Count == 0)
                return null;
            return signalsNode;
        }
        /// <summary>
        /// Uses the same filtering, sorting and first-wins rule per node number as the IDs node,
        /// but skips signals whose ConversionID is 255. CreatePAAHUObject sets that value, so
        /// objects created there add nothing here. When no signal qualifies, null is returned and
        /// CreateSignalsXBLNode leaves the node out.
        /// </summary>
        private XblNode CreateIUConversionsXBLNode(PAAHUObjectType type)
        {
            List<PAAHUObject> signals = EnabledPaAhuObjects.Where(x => x.Type == type && x.IsStatus).ToList();
            signals = signals.OrderBy(x => x.SignalIndex).ToList();
            XblNode signalsNode = new XblNode(2, 0, null, true);
            for (int i = 0; i < signals.Count; i++)
            {
                if (signals[i].ConversionID != 255)
                {
                    byte[] conversionRaw = new byte[1];
                    conversionRaw[0] = BitConverter.GetBytes(signals[i].ConversionID)[0];
                    int nodeNumber = JalvirixPAAHU.GetSignalNodeNumber(signals[i].SignalIndex);
                    bool isIdCreated = false;
                    foreach (XblNode item in signalsNode.Items)
                    {
                        if (item.tagId == nodeNumber)
                        {
                            isIdCreated = true;
                            break;
                        }
                    }
                    if (!isIdCreated)
                    {
                        XblNode conversionNmode = new XblNode((uint)nodeNumber, (uint)conversionRaw.Length, conversionRaw);
                        signalsNode.Items.Add(conversionNmode);
                    }
                    XBLParser.UpdateNodeLenghtAndData(ref signalsNode);
                }
            }
            if (signalsNode.Items.Count == 0)
                return null;
            return signalsNode;
        }

        internal bool CheckObjectsAfterXblActions(out string messageError)
        {
            messageError = "";
            // The count may equal MaxObjects; with MaxObjects 10, eleven enabled objects fail and
            // ten pass.
            if((MaxObjects != -1) && (EnabledPaAhuObjects.Count > MaxObjects))
            {
                messageError = Resources.warning_max_objects;
                return false;
            }
            return true;
        }

        /// <summary>
        /// Reports only the IU and OU columns as visible, shifted by offset to where this
        /// protocol's columns start in the shared grid.
        /// </summary>
        internal void GetVisibleColumns(List<int> visibleCols, int offset)
        {
            visibleCols.Add(COL_IU + offset);
            visibleCols.Add(COL_OU + offset);
        }

        internal string CreateExternalAskValueLine(int objConfigID)
        {
            // objConfigID is used as a position in PaAhuObjects; that object's ConfigID is then
            // resolved through GetSortedObject. The ID is written as uppercase hex padded to 8
            // digits, so 0x1A2B gives "1PA:00001A2B?".
            string data = JalvirixPAAHU.ConstructPAAHUExternalID(GetSortedObject(PaAhuObjects[objConfigID].ConfigID), false).ToString("X");
            data = data.PadLeft(8, '0');
            return "1" + _myPrefix + ":" + data + "?";
        }

        /// <summary>
        /// Expects "prefix:HEX=value;...". Bits 13 to 15 of the hex number give the type and bits 0
        /// to 11 the signal index, while bit 12 is ignored: 0x6005 gives type 3 and index 5. When
        /// no enabled object matches, id becomes -1 and value is left as it was; "f" maps to 255.
        /// Malformed text throws from Split indexing or Parse.
        /// </summary>
        internal void ParseExternalChangeOfValue(string line, ref double value, ref int id)
        {
            string[] sp = line.Split('=');
            int initialValue = Int32.Parse(sp[0].Split(':')[1], System.Globalization.NumberStyles.HexNumber);
            int type = (initialValue & 0x00E000) >> 13;
            int signalIndex = initialValue & 0x000FFF;
            PAAHUObject pAAHUObject = EnabledPaAhuObjects.Find(x => (int)x.Type == type && x.SignalIndex == signalIndex);
            if (pAAHUObject == null)
            {
                id = -1;
                return;
            }
            id = pAAHUObject.ConfigID;
            if (sp[1].Split(';')[0] == "f")
            {
                value = 0xFF;
                return;
            }
            // The invariant culture is required, so "1.5" always parses with a dot as the decimal
            // separator.
            value = float.Parse(sp[1].Split(';')[0], System.Globalization.CultureInfo.InvariantCulture.NumberFormat);
        }

        internal string CreateExternalUpdateValueLine(string value, int objConfigID)
        {
            string data = JalvirixPAAHU.CreateSignalViewerLineNoPrefix(GetSortedObject(objConfigID), value);
            // An empty result from the helper is passed on unchanged, with no prefix added.
            if (data == "")
                return "";
            return "1" + _myPrefix + ":" + data;
        }

        /// <summary>
        /// Prefers the enabled object with this ConfigID. Otherwise objConfigID is treated as a
        /// position in PaAhuObjects, which throws ArgumentOutOfRangeException when it is outside
        /// the list.
        /// </summary>
        internal PAAHUObject GetSortedObject(int objConfigID)
        {
            if (EnabledPaAhuObjects.FindIndex(x => x.ConfigID == objConfigID) != -1)
                return EnabledPaAhuObjects.Find(x => x.ConfigID == objConfigID);
            else
                return PaAhuObjects[objConfigID];
        }

        internal void PopulateRow(ref DataGridViewRow row, int i)
        {
            PaAhuObjects[i].GenerateRow(row, Unit);
        }

        /// <summary>
        /// Every object after position offset has ConfigID and ExternalID both set to its old
        /// ConfigID plus increment; any ExternalID that differed is overwritten. Each object is
        /// replaced by a copy rather than changed in place. For example, with offset 2 and
        /// increment 1, the items from position 3 onward shift up by one.
        /// </summary>
        internal void IncrementIdxConfig(int offset, int increment = 1)
        {
            for (int i = offset + 1; i < this.PaAhuObjects.Count; i++)
            {
                int newID = PaAhuObjects[i].ConfigID + increment;
                PAAHUObject newObject = new PAAHUObject(PaAhuObjects[i]);
                newObject.ConfigID = (short)newID;
                newObject.ExternalID = (short)newID;
                PaAhuObjects[i] = newObject;
            }
        }

        /// <summary>
        /// The object is always appended at the end of the list, whatever idxConfig is. A
        /// conversion goes into OperationIDs only when conversionID is not -1, while ConversionID
        /// itself is always 0xFF.
        /// </summary>
        public void CreatePAAHUObject(PAAHUObjectType type, int idxConfig, int idxExternal, bool isVirtual, bool isFixed, bool isStatus, bool isControl, int signalIndex, int signalSpecIndex, int conversionID = -1, bool conversionInverted=false)
        {
            PAAHUObject auxOut = new PAAHUObject();
            auxOut.Type = type;
            auxOut.ConfigID = (short)idxConfig;
            auxOut.ExternalID = (short)idxExternal;
            auxOut.FilterIDs = new List<ConversionId>();
            auxOut.OperationIDs = new List<ConversionId>();
            if (conversionID != -1)
            {
                ConversionId operation = new ConversionId();
                operation.ConversionIndex = (short)conversionID;
                operation.IsInverted = conversionInverted;
                auxOut.OperationIDs.Add(operation);
            }
            auxOut.ConversionID = 0xFF;
            auxOut.IsVirtual = isVirtual;
            auxOut.IsFixed = isFixed;
            auxOut.IsStatus = isStatus;
            auxOut.IsControl = isControl;
            auxOut.SignalIndex = signalIndex;
            auxOut.SignalSpecIndex = signalSpecIndex;
            PaAhuObjects.Add(auxOut);
        }

        #endregion

        #region Interfaz para ExternalProtocol

        public override string GetTabName()
        {
            return this._myTabName;
        }

        public override string GetPrefix()
        {
            return this._myPrefix;
        }

        /// <summary>
        /// Returns the row untouched and leaves isCorrect as the caller passed it; SaveThisRow
        /// below stores nothing.
        /// </summary>
        public override DataGridViewRow CheckThisRow(DataGridViewRow dataGridViewRow, int indexChanged, ref bool isCorrect)
        {
            return dataGridViewRow;
        }

        public override void SaveThisRow(DataGridViewRow tempDataRow, int rowIndex)
        {
        }

        /// <summary>
        /// Writing is enabled only for status objects; an index outside the list throws.
        /// </summary>
        public override bool GetWriteEnabled(int index)
        {
            var _ = PaAhuObjects[index];
            return PaAhuObjects[index].IsStatus ? true : false;
        }

        /// <summary>
        /// The index, IU and OU columns sort numerically, while the line column does not.
        /// </summary>
        public override bool SortByNumber(int index)
        {
            if (index == _COL_IU || index == _COL_OU || index == _COL_INDEX)
                return true;
            else
                return false;
        }

        #endregion

        #region Carga y salva configuración/protocolo en formulario

        internal void LoadFormOptions(frmExternalPA_AHU externalForm, SelroTor.V6CommObject mComm)
        {
            externalForm.InitializeComms(mComm);
            // The loadingForm flag is raised only while the unit values are pushed into the form,
            // after the comm object has been handed over.
            externalForm.loadingForm = true;
            externalForm.LoadUnitParams(Unit);
            externalForm.loadingForm = false;
        }

        /// <summary>
        /// IU and OU text must pass CheckUIntAndDash in the range 0 to 65535, and any other column
        /// is accepted. The value is cast to string, so a value of any other type throws.
        /// </summary>
        public override bool CheckAllowedValue(int columnIndex, int rowIndex, object value, out string errorMessage, out RowValidation error, List<object> args = null)
        {
            errorMessage = "";
            bool ok = true;
            switch(columnIndex)
            {
                case _COL_IU:
                    if(!JalvirixUtils.TypeUtils.CheckUIntAndDash((string)value, out _, 0, 65535))
                    {
                        errorMessage = "";
                        error = RowValidation.ERROR_FORMAT;
                        return false;
                    }
                    break;
                case _COL_OU:
                    if (!JalvirixUtils.TypeUtils.CheckUIntAndDash((string)value, out _, 0, 65535))
                    {
                        errorMessage = "";
                        error = RowValidation.ERROR_FORMAT;
                        return false;
                    }
                    break;
            }
            error = RowValidation.OK;
            return ok;
        }
        #endregion
    }
}
