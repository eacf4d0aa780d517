using QuameTix.Common;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;
using System.Xml;

namespace QuameTix.Protocols.BAC
{
    /// <summary>
    /// Class for handling BacNet objects
    /// </summary>
    public class BACNetClientObject
    {
        #region Internal Properties

        /// <summary>
        /// Largest instance offered when auto-enumerating the instance column; it is passed as
        /// MaxValue in GenerateRow.
        /// </summary>
        private const int MAX_BACINSTANCE = 4194302;
        private const int PROP_PRESENTVALUE = 85;
        /// <summary>
        /// Written as the extra property of record 5 only when a relinquish write targets
        /// PRESENT_VALUE.
        /// </summary>
        private const int PROP_RELDEFAULT = 104; //Sets value on device default (only with present_value property)


        #endregion

        /// <summary>
        /// Type of BACnet ofject
        /// </summary>
        public BacnetType Type { get; set; }
        /// <summary>
        /// Index of BACnet device attached to this object
        /// </summary>
        public int DeviceIndex { get; set; }
        /// <summary>
        /// BACnet instance of this object
        /// </summary>
        public int BacInstance { get; set; }
        /// <summary>
        /// XBL parameter of this object
        /// </summary>
        public int Param { get; set; }
        /// <summary>
        /// Enable/Disable mapping mode of this object
        /// </summary>
        public bool Enabled { get; set; }
        /// <summary>
        /// BACnet ObjectID property for this object
        /// </summary>
        public int ObjectId { get; set; }
        /// <summary>
        /// XBL description for this object
        /// </summary>
        public string Description { get; set; }
        /// <summary>
        /// External ID for this object in send XBL messages
        /// </summary>
        public int ExternalID { get; set; }
        /// <summary>
        /// Index from config file element order for this object
        /// </summary>
        public short ConfigID { get; set; }
        /// <summary>
        /// IDs of operations for conversions
        /// </summary>
        public List<ConversionId> OperationIDs { get; set; }
        /// <summary>
        /// IDs of filters for conversions
        /// </summary>
        public List<ConversionId> FilterIDs { get; set; }
        /// <summary>
        /// ID of conversions
        /// </summary>
        public short ConversionId { get; set; }
        /// <summary>
        /// This property is true if BACnet object doesn't exist
        /// </summary>
        public bool IsVirtual { get; set; }
        /// <summary>
        /// This property is true if not can be overitten by top main software
        /// </summary>
        public bool IsFixed { get; set; }
        public bool IsGeneral { get; set; }

        /// <summary>
        /// Clone and initialize Constructor
        /// </summary>
        /// <param name="baseObject">Base BACDataPoint from where copy properties</param>
        public BACNetClientObject(BACNetClientObject baseObject)
        {
            // FilterIDs and OperationIDs are copied with ToList, so the clone can change its lists
            // without touching the base object; every other field is a plain value or string.
            Enabled = baseObject.Enabled;
            BacInstance = baseObject.BacInstance;
            ConfigID = baseObject.ConfigID;
            ConversionId = baseObject.ConversionId;
            Description = baseObject.Description;
            DeviceIndex = baseObject.DeviceIndex;
            ExternalID = baseObject.ExternalID;
            FilterIDs = baseObject.FilterIDs.ToList();
            IsFixed = baseObject.IsFixed;
            IsGeneral = baseObject.IsGeneral;
            IsVirtual = baseObject.IsVirtual;
            ObjectId = baseObject.ObjectId;
            OperationIDs = baseObject.OperationIDs.ToList();
            Param = baseObject.Param;
            Type = baseObject.Type;
        }

        /// <summary>
        /// Empty initialize Constructor
        /// </summary>
        public BACNetClientObject()
        {
            // Both lists start empty rather than null, because the clone constructor calls ToList
            // on them and would throw on null.
            OperationIDs = new List<ConversionId>();
            FilterIDs = new List<ConversionId>();
        }

        /// <summary>
        /// Constructor that recibe a Xml Node from the config file
        /// </summary>
        public BACNetClientObject(XmlNode objectNode)
        {

            // Every child read through SelectSingleNode(...).InnerText is required here; a missing
            // element throws NullReferenceException, and text that is not numeric throws
            // FormatException.
            ConfigID = Convert.ToInt16(objectNode.SelectSingleNode("idxConfig").InnerText);
            // ExternalID is read as a 16-bit value, and -1 means no external ID, so GetXBLNode
            // then leaves out record 2.
            ExternalID = Convert.ToInt16(objectNode.SelectSingleNode("idxExternal").InnerText);

            FilterIDs = JalvirixConversion.ParseConversionIDs(objectNode.SelectSingleNode("IdxFilters").InnerText);
            OperationIDs = JalvirixConversion.ParseConversionIDs(objectNode.SelectSingleNode("IdxOperations").InnerText);
            // 255 means no conversion, and GetXBLNode only writes record 4 when the value differs
            // from it.
            ConversionId = 255;
            DeviceIndex = Convert.ToInt16(objectNode.SelectSingleNode("DeviceIndex").InnerText);
            Type = (BacnetType)Convert.ToInt32(objectNode.SelectSingleNode("BACType").InnerText);
            BacInstance = Convert.ToInt32(objectNode.SelectSingleNode("BACInstance").InnerText);
            // The Virtual element is optional. When it is present, its Status and Fixed attributes
            // are required, and General may be left out.
            XmlNode sNode = objectNode.SelectSingleNode("Virtual");
            if (sNode != null)
            {
                IsVirtual = Convert.ToBoolean(sNode.Attributes["Status"].Value);
                IsFixed = Convert.ToBoolean(sNode.Attributes["Fixed"].Value);
                if (sNode.Attributes["General"] != null)
                    IsGeneral = Convert.ToBoolean(sNode.Attributes["General"].Value);
            }
            else
            {
                IsVirtual = false;
                IsFixed = false;
            }

            // A virtual object has no real BACnet object behind it, so its ObjectId stays 0
            // instead of being computed from type and instance.
            if (!IsVirtual)
                ObjectId = JalvirixBACnet.GetObjectID(Type, BacInstance);
            else
                ObjectId = 0;

            Enabled = Convert.ToBoolean(objectNode.SelectSingleNode("Active").InnerText);
        }

        /// <summary>
        /// Generates a row in vMap grid based on this object content
        /// </summary>
        /// <param name="row"> DataGridViewRow in which add content</param>
        /// <param name="autoEnumRegistersHandler"> Registers auto enumeration event handler</param>
        /// <param name="bacDevices"> List of BACnet devices configured</param>
        internal void GenerateRow(ref DataGridViewRow row, EventHandler autoEnumRegistersHandler, List<BACnetDevice> bacDevices)
        {
            #region Generate Cells

            // The cells are added in a fixed order (config index, device, type, instance), and
            // this order must match the columns of the mapping grid.
            DataGridViewCell cellText = new DataGridViewTextBoxCell();
            DataGridViewOptionsButtonCell cellButton = new DataGridViewOptionsButtonCell();

            //Set cell header text
            row.HeaderCell.Value = ConfigID.ToString();
            //Set cell content
            cellText.Value = (ConfigID + 1).ToString();
            // The cell shows ConfigID + 1, giving a 1-based number, while the header cell keeps
            // the raw 0-based ConfigID.
            cellText.Style.Alignment = DataGridViewContentAlignment.MiddleRight;
            row.Cells.Add(cellText);

            DataGridViewComboBoxCell cellCombo = new DataGridViewComboBoxCell();
            cellCombo.DropDownWidth = 50;
            //Set cell content
            cellCombo = AddDevicesToCombo(cellCombo, bacDevices);
            cellCombo.FlatStyle = FlatStyle.Flat;
            cellCombo.DisplayStyle = DataGridViewComboBoxDisplayStyle.Nothing;
            // The value set here must be one of the items just added: a device name or "-".
            cellCombo.Value = this.GetDeviceIndexValue(bacDevices);
            row.Cells.Add(cellCombo);
            // Fixed objects cannot be edited in the grid, so the device, type and instance cells
            // are made read-only.
            cellCombo.ReadOnly = IsFixed;

            cellCombo = new DataGridViewComboBoxCell();
            cellCombo = JalvirixBACnet.PopulateTypesComboBox(cellCombo, true);
            cellCombo.FlatStyle = FlatStyle.Flat;
            cellCombo.DisplayStyle = DataGridViewComboBoxDisplayStyle.Nothing;
            cellCombo.Value = JalvirixBACnet.ParseBacTypeString(Type);
            row.Cells.Add(cellCombo);
            cellCombo.ReadOnly = false;
            if (IsFixed)
            {
                cellCombo.ReadOnly = true;
            }

            cellButton = new DataGridViewOptionsButtonCell()
            {
                ButtonClickHandler = (o, e) =>
                {
                    // The Tag marks this cell as the one that started auto-enumeration before the
                    // shared handler runs. The handler is passed an AutoEnumStruct as its sender.
                    cellButton.Tag = true;
                    autoEnumRegistersHandler(new AutoEnumStruct { Increment = 1, StartIndex = 0, MaxValue = MAX_BACINSTANCE }, e);
                }
            };
            cellButton.Value = JalvirixBACnet.GetInstanceString(BacInstance);
            cellButton.Style.Alignment = DataGridViewContentAlignment.MiddleRight;
            row.Cells.Add(cellButton);
            if (IsFixed)
                cellButton.ReadOnly = true;

            #endregion
        }

        /// <summary>
        /// Add devices to given combo box
        /// </summary>
        /// <param name="cellCombo">Combobox to add items</param>
        /// <param name="bacDevices">list of BACnet devices</param>
        /// <returns>Combobox with items added</returns>
        private DataGridViewComboBoxCell AddDevicesToCombo(DataGridViewComboBoxCell cellCombo, List<BACnetDevice> bacDevices)
        {
            foreach (var device in bacDevices)
            {
                cellCombo.Items.Add(device.Name);
            }
            // "-" is always added last and stands for DeviceIndex -1, meaning no device.
            cellCombo.Items.Add("-");
            return cellCombo;
        }

        /// <summary>
        /// Get name of device from its ID in device list
        /// </summary>
        /// <param name="bacDevices">list of BACnet devices</param>
        /// <returns>Device name</returns>
        private string GetDeviceIndexValue(List<BACnetDevice> bacDevices)
        {
            // Any index other than -1 must be a valid position in bacDevices; an out-of-range
            // index throws ArgumentOutOfRangeException.
            if (this.DeviceIndex == -1)
                return "-";

            return bacDevices[this.DeviceIndex].Name;
        }


        /// <summary>
        /// Generates a list of XBL nodes based on this object properties
        /// </summary>
        /// <param name="writePriority">Priority number to use in write operations</param>
        /// <param name="readProperty">BACnet property to read if write priority is not 16 or 17</param>
        internal List<XblElement> GetXBLNode(int writePriority, BacProperty readProperty)
        {
            // Record 1 is 9 bytes: the object ID as 4 big-endian bytes, the property as 4
            // big-endian bytes, then the priority as 1 byte.
            List<XblElement> xblNodes = new List<XblElement>();
            // The requested property is saved before an input type replaces it, because the
            // relinquish-default check further down tests the original request.
            BacProperty prevReadProperty = readProperty;

            //ObjectID (0x01)
            byte[] xblData = new byte[9];
            byte[] aux = BitConverter.GetBytes(JalvirixBACnet.GetObjectID(Type, BacInstance));
            // BitConverter uses the machine's byte order, which is little-endian on Windows, so
            // the bytes are reversed to big-endian. For example, 0x00400001 becomes 00 40 00 01.
            Array.Reverse(aux);

            Buffer.BlockCopy(aux, 0, xblData, 0, 4);

            // A priority of 17 is treated as a relinquish write, and the priority byte is then
            // written as 0.
            bool relinquishWrite = writePriority == 17;
            // Input types always read PRESENT_VALUE, whatever property was requested.
            if (JalvirixBACnet.TypeIsInput(Type))
                readProperty = BacProperty.PRESENT_VALUE;

            aux = BitConverter.GetBytes((int)readProperty);
            Array.Reverse(aux);
            Buffer.BlockCopy(aux, 0, xblData, 4, 4);

            if (!relinquishWrite)
                aux = BitConverter.GetBytes(writePriority);
            else
                aux = BitConverter.GetBytes(0);


            // Only the low byte of the priority is kept. Values up to 255 fit; higher bits are
            // dropped.
            Buffer.BlockCopy(aux, 0, xblData, 8, 1);

            XblNode origProperty = new XblNode(1u, (uint)xblData.Length, xblData, false);
            xblNodes.Add(origProperty);

            //External ID (0x02)
            if (ExternalID != -1)
            {
                xblData = new byte[2];
                Buffer.BlockCopy(BitConverter.GetBytes(XBLParser.ReverseBytes((ushort)ExternalID)), 0, xblData, 0, 2);
                // The ID is shortened to 1 byte when its high byte is zero. For example, 5 is
                // written as 05, and 0x0105 is written as 01 05.
                if (xblData[0] == 0)
                {
                    xblData[0] = xblData[1];
                    Array.Resize(ref xblData, 1);
                }
                var externalId = new XblNode(2u, (uint)xblData.Length, xblData, false);
                xblNodes.Add(externalId);
            }

            //ConfigID (0x03)
            xblData = new byte[2];
            // ConfigID uses the same trimming: an ID below 256 becomes a single byte.
            Buffer.BlockCopy(BitConverter.GetBytes(XBLParser.ReverseBytes((ushort)ConfigID)), 0, xblData, 0, 2);
            if (xblData[0] == 0)
            {
                xblData[0] = xblData[1];
                Array.Resize(ref xblData, 1);
            }

            var configId = new XblNode(3u, (uint)xblData.Length, xblData, false);
            xblNodes.Add(configId);

            //ConvId (0x04)
            if (ConversionId != 255)
            {
                xblData = new byte[1];
                // Only the low byte of ConversionId is written.
                xblData[0] = BitConverter.GetBytes(ConversionId)[0];
                var convId = new XblNode(4u, 1u, xblData, false);
                xblNodes.Add(convId);
            }

            //Set property reliquish default if writing PRESENT_VALUE property
            if (relinquishWrite && prevReadProperty == BacProperty.PRESENT_VALUE)
            {
                // The 4-byte property ID 104 is written in big-endian order as 00 00 00 68.
                xblData = BitConverter.GetBytes(PROP_RELDEFAULT);
                Array.Reverse(xblData);
                var xblRelquish = new XblNode(5u, (uint)xblData.Length, xblData, false);
                xblNodes.Add(xblRelquish);
            }
            return xblNodes;
        }

        /// <summary>
        /// Maps the object type to its data direction. Input types, LOOP and ACCUM are read-only,
        /// output types are write-only, and all other types are read and write.
        /// </summary>
        internal ConvReadWrite GetRwMode()
        {
            switch (Type)
            {
                case BacnetType.AI:
                case BacnetType.BI:
                case BacnetType.LOOP:
                case BacnetType.MI:
                case BacnetType.ACCUM:
                    return ConvReadWrite.READ;
                case BacnetType.AO:
                case BacnetType.BO:
                case BacnetType.MO:
                    return ConvReadWrite.WRITE;
            }

            return ConvReadWrite.READWRITE;
        }
    }
}
