/*
 * Holds the settings of one Modbus point (port, device, function codes, length, format, byte
 * order, bitfield bits, register address, deadband and conversion ids) and turns them into two
 * outputs. GenerateXBLItem encodes the settings as a list of XblNode elements, each tagged with an
 * XblCodes value and one or two payload bytes. GenerateRow shows the same settings as cells of a
 * DataGridViewRow. It relies on AddDevicesToCombo, GetDeviceIndexValue, GetDeviceSlaveNum and
 * GetBaseDescription to resolve the device through the RTU and TCP node lists. Port indexes the
 * RTU list followed by the TCP list: values below rtuNodes.Count pick an RTU node, and higher
 * values pick tcpNodes[Port - rtuNodes.Count]. GetRwMode derives the access mode from which
 * function codes are set.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;

using QuameTix.Common;

namespace QuameTix.Protocols.MB
{
    /// <summary>
    /// This class implements the Modbus database item (object)
    /// </summary>
    public class MbmObject
    {
        #region Constants
        /// <summary>
        /// Device label for the broadcast entry. GetDeviceIndexValue must build exactly the same
        /// text as AddDevicesToCombo, or the combo value matches no item.
        /// </summary>
        private const string BROADCAST_DEVICE_STRING = "Broadcast";
        /// <summary>
        /// Separator between protocol, node and device in combo entries. GetDeviceIndexValue also
        /// spells the same separator by hand in its literal "RTU // " and "TCP // " prefixes.
        /// </summary>
        private const string DEVNAME_SPLIT = " // ";
        /// <summary>
        /// Maximum input length applied to the text cells built in GenerateRow.
        /// </summary>
        private const int MAX_STRING_LENGTH = 128;
        /// <summary>
        /// Upper bound passed to the auto-enumeration handler: the largest value a 16-bit register
        /// address can hold.
        /// </summary>
        private const int MAX_ADDRESS_VALUE = 65535;
        #endregion

        #region Attributes
        /// <summary>
        /// The port index that this object is on.
        /// </summary>
        public int Port
        {
            // Port is an index into the RTU node list followed by the TCP node list. A value of -1
            // is shown as "-" in the grid. GenerateXBLItem remaps Port before sending it.
            get;
            set;
        }

        /// <summary>
        /// The RTU Port of this object. Only used for IBox 4x.
        /// </summary>
        public int RtuPort
        {
            get;
            set;
        }

        /// <summary>
        /// The device number this object is on.
        /// </summary>
        public int DeviceIndex
        {
            // DeviceIndex is an index into ContainedDevices of the node chosen by Port. With -1
            // and no broadcast, only the node itself is shown.
            get;
            set;
        }

        /// <summary>
        /// The Read function of this object to be used in the Modbus protocol.
        /// </summary>
        public ModbusFunction ReadFunc
        {
            get;
            set;
        }

        /// <summary>
        /// The Write function fo this object to be used in the Modbus protocol.
        /// </summary>
        public ModbusFunction WriteFunc
        {
            get;
            set;
        }

        /// <summary>
        /// The data length
        /// </summary>
        public int DataLength
        {
            get;
            set;
        }

        /// <summary>
        /// The format type
        /// </summary>
        public MbmObjectType Format
        {
            get;
            set;
        }

        /// <summary>
        /// The byte order of this object.
        /// </summary>
        public int ByteOrder
        {
            get;
            set;
        }

        /// <summary>
        /// The bit - only used for BITFIELDS
        /// </summary>
        public int Bit
        {
            // A value of -1 leaves out the MODBUS_DB_BIT node. The grid only lets the user edit
            // Bit when Format is BITFIELDS.
            get;
            set;
        }

        /// <summary>
        /// The number of bits - only used for BITFIELDS
        /// </summary>
        public int NumOfBits
        {
            // A value of -1 leaves out the MODBUS_DB_BITFIELD_LENGTH node.
            get;
            set;
        }

        /// <summary>
        /// The Modbus starting address for this object.
        /// </summary>
        public int Address
        {
            // Address is stored as the user sees it, in the numbering given by Base.
            // GenerateXBLItem subtracts 1 for BASE_1 before encoding.
            get;
            set;
        }

        /// <summary>
        /// The broadcast status for Modbus RTU communication
        /// </summary>
        public bool IsBroadcast
        {
            get;
            set;
        }

        /// <summary>
        /// The base (starting at 0 or 1)
        /// </summary>
        public ModbusBase Base
        {
            get;
            set;
        }

        /// <summary>
        /// The deadband value for this object.
        /// </summary>
        public float DeadBand
        {
            get;
            set;
        }

        /// <summary>
        /// The external identifier for this object.
        /// </summary>
        public int ExternalID
        {
            get;
            set;
        }

        /// <summary>
        /// The configuration number
        /// </summary>
        public int ConfigID
        {
            get;
            set;
        }

        /// <summary>
        /// Whether to use the Link tables for this object or not.
        /// </summary>
        public bool UseLinkTables
        {
            get;
            set;
        }

        /// <summary>
        /// List of the conversion operations to use.
        /// </summary>
        public List<ConversionId> OperationIDs
        {
            // The copy constructor calls ToList on this list, so it must not be null. The default
            // constructor starts it empty.
            get;
            set;
        }

        /// <summary>
        /// List of filters to use.
        /// </summary>
        public List<ConversionId> FilterIDs
        {
            get;
            set;
        }

        /// <summary>
        /// The custom conversion id to use.
        /// </summary>
        public int ConversionID
        {
            // A value of 0xFF leaves out the MODBUS_DB_SV_CONV node. Only the low byte of the
            // value is sent.
            get;
            set;
        }

        /// <summary>
        /// Whether the device holding this database item is a virtual device or not.
        /// </summary>
        public bool IsVirtual
        {
            // When true, AddDevicesToCombo adds an entry for each RTU node with no device.
            // GetDeviceIndexValue produces that entry when DeviceIndex is -1.
            get;
            set;
        }

        /// <summary>
        /// Whether the device holding this database item is a fixed device or not.
        /// </summary>
        public bool IsFixed
        {
            // When true, GenerateRow makes every editable cell read-only and shows the address,
            // bit, bit count and deadband as "-".
            get;
            set;
        }
        #endregion

        #region Constructors
        /// <summary>
        /// Copy constructor.
        /// </summary>
        /// <param name="baseObject">The object to copy.</param>
        public MbmObject( MbmObject baseObject )
        {
            // Copies the object field by field. baseObject and its two lists must be non-null.
            // FilterIDs and OperationIDs get new List instances, so adding to or removing from one
            // object's lists leaves the other's unchanged.
            Address = baseObject.Address;
            Bit = baseObject.Bit;
            ByteOrder = baseObject.ByteOrder;
            ConfigID = baseObject.ConfigID;
            ConversionID = baseObject.ConversionID;
            DataLength = baseObject.DataLength;
            DeviceIndex = baseObject.DeviceIndex;
            ExternalID = baseObject.ExternalID;
            FilterIDs = baseObject.FilterIDs.ToList();
            Format = baseObject.Format;
            IsBroadcast = baseObject.IsBroadcast;
            IsFixed = baseObject.IsFixed;
            IsVirtual = baseObject.IsVirtual;
            NumOfBits = baseObject.NumOfBits;
            OperationIDs = baseObject.OperationIDs.ToList();
            Port = baseObject.Port;
            RtuPort = baseObject.RtuPort;
            ReadFunc = baseObject.ReadFunc;
            UseLinkTables = baseObject.UseLinkTables;
            WriteFunc = baseObject.WriteFunc;
            Base = baseObject.Base;
            DeadBand = baseObject.DeadBand;
        }

        /// <summary>
        /// Constructor.
        /// </summary>
        public MbmObject()
        {
            // All other fields keep their default of 0, not -1. A fresh object therefore has Bit =
            // 0 and NumOfBits = 0, and GenerateXBLItem emits both bit nodes until they are set to
            // -1.
            OperationIDs = new List<ConversionId>();
            FilterIDs = new List<ConversionId>();
        }
        #endregion

        /// <summary>
        /// Generate the XBL item.
        /// </summary>
        /// <param name="rtuNodesCount">The total number of RTU nodes.</param>
        /// <returns>The list of XBL elements</returns>
        internal List<XblElement> GenerateXBLItem( int rtuNodesCount )
        {
            // Nodes are appended in a fixed order: port, slave, read, write, length, format, byte
            // order, bit, address, external id, parameter id, conversion, bitfield length,
            // broadcast. The optional ones are simply skipped.
            List<XblElement> elements = new List<XblElement>();

            int portIndex = Port;

            // Remaps the combined port index. Example with rtuNodesCount = 2: Port 0 stays 0, Port
            // 1 becomes 11, Port 2 (the first TCP node) becomes 1 and Port 3 becomes 2. With
            // rtuNodesCount = 0, Port 0 takes the second branch and becomes 1.
            if ( Port > 0 && Port < rtuNodesCount )
            {
                portIndex += 10;
            }
            else if ( Port >= rtuNodesCount )
            {
                portIndex = ( Port - rtuNodesCount ) + 1;
            }

            byte[] bytes = new byte[1];
            // Only the first byte of the two BitConverter returns is kept, which is the low byte
            // on a little-endian machine. Values above 255 lose their high byte; for example, 11
            // is sent as 0x0B.
            Buffer.BlockCopy( BitConverter.GetBytes( ( ushort )portIndex ), 0, bytes, 0, 1 );
            elements.Add( new XblNode( ( uint )XblCodes.MODBUS_DB_ADDRESS_PORT, ( uint )bytes.Length, bytes ) );

            bytes = new byte[1];
            Buffer.BlockCopy( BitConverter.GetBytes( ( ushort )DeviceIndex ), 0, bytes, 0, 1 );
            elements.Add( new XblNode( ( uint )XblCodes.MODBUS_DB_ADDRESS_SLAVE, ( uint )bytes.Length, bytes ) );

            // Function nodes are written only when a function is selected, so a write-only or
            // read-only point carries just one of them.
            if ( ReadFunc != ModbusFunction.NO_FUNCTION )
            {
                bytes = new byte[1];
                Buffer.BlockCopy( BitConverter.GetBytes( ( ushort )ReadFunc ), 0, bytes, 0, 1 );
                elements.Add( new XblNode( ( uint )XblCodes.MODBUS_DB_MODBUS_READ, ( uint )bytes.Length, bytes ) );
            }

            if ( WriteFunc != ModbusFunction.NO_FUNCTION )
            {
                bytes = new byte[1];
                Buffer.BlockCopy( BitConverter.GetBytes( ( ushort )WriteFunc ), 0, bytes, 0, 1 );
                elements.Add( new XblNode( ( uint )XblCodes.MODBUS_DB_MODBUS_WRITE, ( uint )bytes.Length, bytes ) );
            }

            bytes = new byte[1];
            Buffer.BlockCopy( BitConverter.GetBytes( ( ushort )DataLength ), 0, bytes, 0, 1 );
            elements.Add( new XblNode( ( uint )XblCodes.MODBUS_DB_LENGTH, ( uint )bytes.Length, bytes ) );

            bytes = new byte[1];
            // NO_FORMAT is sent as 0 instead of its enum value. Every other format sends the low
            // byte of its enum value.
            Buffer.BlockCopy( BitConverter.GetBytes( ( Format == MbmObjectType.NO_FORMAT ) ? ( ushort )0 : ( ushort )Format ), 0, bytes, 0, 1 );
            elements.Add( new XblNode( ( uint )XblCodes.MODBUS_DB_FORMAT, ( uint )bytes.Length, bytes ) );

            bytes = new byte[1];
            Buffer.BlockCopy( BitConverter.GetBytes( ( ushort )ByteOrder ), 0, bytes, 0, 1 );
            elements.Add( new XblNode( ( uint )XblCodes.MODBUS_DB_BYTEORDER, ( uint )bytes.Length, bytes ) );

            if ( Bit != -1 )
            {
                bytes = new byte[1];
                // Bit is cast to uint, giving a four-byte array from BitConverter. As with the
                // other fields, only its first byte is copied.
                Buffer.BlockCopy( BitConverter.GetBytes( ( uint )Bit ), 0, bytes, 0, 1 );
                elements.Add( new XblNode( ( uint )XblCodes.MODBUS_DB_BIT, ( uint )bytes.Length, bytes ) );
            }

            bytes = new byte[2];

            int address = Address;
            // Converts a one-based address to zero-based before encoding. For example, Address 40
            // with BASE_1 is sent as 39, and with the other base as 40.
            if ( Base == ModbusBase.BASE_1 )
            {
                address -= 1;
            }

            // The 16-bit address goes through XBLParser.ReverseBytes, and both bytes of the result
            // are copied into the two-byte buffer.
            Buffer.BlockCopy( BitConverter.GetBytes( XBLParser.ReverseBytes( ( ushort )address ) ), 0, bytes, 0, 2 );

            // Remove the extra byte
            if ( bytes[0] == 0 )
            {
                // When the leading byte is zero, the second byte moves to the front and the array
                // shrinks. For example, {0x00, 0x2A} becomes {0x2A}, and the node length follows
                // as 1 instead of 2.
                bytes[0] = bytes[1];
                Array.Resize<byte>( ref bytes, 1 );
            }

            XblNode addrNode = new XblNode( ( uint )XblCodes.MODBUS_DB_ADDRESS_REGISTER, ( uint )bytes.Length, bytes );
            elements.Add( addrNode );

            // JalvirixBinaryOps builds the external id payload, so this node's length is whatever
            // array that call returns.
            bytes = JalvirixBinaryOps.GetExternalIdBytes( ExternalID, UseLinkTables );
            elements.Add( new XblNode( ( uint )XblCodes.MODBUS_DB_EXTERNAL_ID, ( uint )bytes.Length, bytes ) );

            bytes = new byte[2];
            // ConfigID is encoded like the address, with the same leading-zero trimming below.
            Buffer.BlockCopy( BitConverter.GetBytes( XBLParser.ReverseBytes( ( ushort )ConfigID ) ), 0, bytes, 0, 2 );

            // remove the extra byte
            if ( bytes[0] == 0 )
            {
                bytes[0] = bytes[1];
                Array.Resize<byte>( ref bytes, 1 );
            }

            elements.Add( new XblNode( ( uint )XblCodes.MODBUS_DB_PARAM_ID, ( uint )bytes.Length, bytes ) );

            // The conversion node is only meaningful for readable points. It is skipped when no
            // read function is set or when ConversionID is 0xFF. Only the low byte of the int is
            // sent.
            if ( ReadFunc != ModbusFunction.NO_FUNCTION && ConversionID != 0xFF )
            {
                bytes = new byte[1];
                bytes[0] = BitConverter.GetBytes( ConversionID )[0];
                elements.Add( new XblNode( ( uint )XblCodes.MODBUS_DB_SV_CONV, 1, bytes ) );
            }

            // Written only when NumOfBits is not -1, with the same single low byte as Bit.
            if ( NumOfBits != -1 )
            {
                bytes = new byte[1];
                Buffer.BlockCopy(
                    BitConverter.GetBytes( ( UInt32 )( NumOfBits ) ),
                    0, bytes, 0, 1 );

                elements.Add( new XblNode(
                    ( UInt32 )( XblCodes.MODBUS_DB_BITFIELD_LENGTH ),
                    ( UInt32 )( bytes.Length ), bytes ) );
            }

            // Add the broadcast identifier for RTU devices
            if ( IsBroadcast )
            {
                bytes = new byte[1];
                // BitConverter.GetBytes(bool) returns one byte, 1 for true. Since this branch only
                // runs when IsBroadcast is true, the payload is always {1}; non-broadcast points
                // have no node at all.
                Buffer.BlockCopy( BitConverter.GetBytes( IsBroadcast ), 0, bytes, 0, 1 );

                elements.Add( new XblNode(
                    ( uint )XblCodes.MODBUS_DB_BROADCAST, ( uint )bytes.Length, bytes ) );
            }

            return elements;
        }

        /// <summary>
        /// Generate the object row in the DataGridView.
        /// </summary>
        /// <param name="row">The row to fill with data.</param>
        /// <param name="AutoEnumRegistersHandler">The handler for the autoenum registers button.</param>
        /// <param name="rtuNodes">The list of RTU nodes.</param>
        /// <param name="tcpNodes">The list of TCP nodes.</param>
        internal void GenerateRow( DataGridViewRow row, EventHandler AutoEnumRegistersHandler,
            List<MbmRtuNode> rtuNodes, List<MbmTcpNode> tcpNodes )
        {
            // Adds 13 cells in a fixed order: configuration number, device, slave, base, read
            // function, write function, length, format, byte order, address, bit, bit count and
            // deadband. The grid's columns must follow the same order.
            DataGridViewCell cell = new DataGridViewTextBoxCell();

            // This instance is replaced at the address cell below. The click lambda captures the
            // variable, not this object, so it marks the later address button.
            DataGridViewOptionsButtonCell cellButton = new DataGridViewOptionsButtonCell();

            // The header shows ConfigID as stored, while the first cell shows it one-based;
            // ConfigID 0 appears as "1".
            row.HeaderCell.Value = ConfigID.ToString();

            cell.Value = ( ConfigID + 1 ).ToString();
            cell.Style.Alignment = DataGridViewContentAlignment.MiddleRight;

            row.Cells.Add( cell );

            DataGridViewTextBoxCell cellText;

            DataGridViewComboBoxCell cellCombo = new DataGridViewComboBoxCell()
            {
                DropDownWidth = 50
            };

            // The items must be filled before Value is set, so that the text from
            // GetDeviceIndexValue matches one of them.
            cellCombo = AddDevicesToCombo( cellCombo, rtuNodes, tcpNodes );

            cellCombo.FlatStyle = FlatStyle.Flat;
            cellCombo.DisplayStyle = DataGridViewComboBoxDisplayStyle.Nothing;

            cellCombo.Value = GetDeviceIndexValue( rtuNodes, tcpNodes );

            row.Cells.Add( cellCombo );

            if ( IsFixed )
            {
                cellCombo.ReadOnly = true;
            }

            cellText = new DataGridViewTextBoxCell();
            // Slave number and base come from the selected device, not from this object. Both
            // cells are always read-only.
            cellText.Value = GetDeviceSlaveNum( rtuNodes, tcpNodes );
            cellText.MaxInputLength = MAX_STRING_LENGTH;

            row.Cells.Add( cellText );
            cellText.ReadOnly = true;

            cellText = new DataGridViewTextBoxCell();
            cellText.Value = GetBaseDescription( rtuNodes, tcpNodes );
            cellText.MaxInputLength = MAX_STRING_LENGTH;

            row.Cells.Add( cellText );
            cellText.ReadOnly = true;

            cellCombo = new DataGridViewComboBoxCell()
            {
                DropDownWidth = 50
            };
            // Item text comes from the same helper that converts ReadFunc below, so the current
            // value matches one of the listed entries.
            cellCombo.Items.Add( "-" );
            cellCombo.Items.Add( IntesisMb.GetFunctionFromIndex( ModbusFunction.READ_COILS ) );
            cellCombo.Items.Add( IntesisMb.GetFunctionFromIndex( ModbusFunction.READ_DISC_INPUTS ) );
            cellCombo.Items.Add( IntesisMb.GetFunctionFromIndex( ModbusFunction.READ_HOLD_REGS ) );
            cellCombo.Items.Add( IntesisMb.GetFunctionFromIndex( ModbusFunction.READ_INPUT_REGS ) );

            cellCombo.FlatStyle = FlatStyle.Flat;
            cellCombo.DisplayStyle = DataGridViewComboBoxDisplayStyle.Nothing;

            cellCombo.Value = IntesisMb.GetFunctionFromIndex( ReadFunc );

            row.Cells.Add( cellCombo );

            if ( IsFixed )
            {
                cellCombo.ReadOnly = true;
            }

            cellCombo = new DataGridViewComboBoxCell()
            {
                DropDownWidth = 50
            };
            // The write combo follows the same pattern as the read combo, listing the single and
            // multiple coil and register writes.
            cellCombo.Items.Add( "-" );
            cellCombo.Items.Add( IntesisMb.GetFunctionFromIndex( ModbusFunction.WRITE_SINGLE_COIL ) );
            cellCombo.Items.Add( IntesisMb.GetFunctionFromIndex( ModbusFunction.WRITE_SINGLE_REG ) );
            cellCombo.Items.Add( IntesisMb.GetFunctionFromIndex( ModbusFunction.WRITE_MULT_COILS ) );
            cellCombo.Items.Add( IntesisMb.GetFunctionFromIndex( ModbusFunction.WRITE_MULT_REGS ) );

            cellCombo.FlatStyle = FlatStyle.Flat;
            cellCombo.DisplayStyle = DataGridViewComboBoxDisplayStyle.Nothing;

            cellCombo.Value = IntesisMb.GetFunctionFromIndex( WriteFunc );

            row.Cells.Add( cellCombo );

            if ( IsFixed )
            {
                cellCombo.ReadOnly = true;
            }

            cellCombo = new DataGridViewComboBoxCell()
            {
                DropDownWidth = 50
            };
            // The helper fills the allowed lengths. GetLenBitStringFromIndex must return one of
            // those strings for DataLength.
            cellCombo = IntesisMb.PopulateDataLengthComboBox( cellCombo, false, IsFixed );
            cellCombo.FlatStyle = FlatStyle.Flat;
            cellCombo.DisplayStyle = DataGridViewComboBoxDisplayStyle.Nothing;

            cellCombo.Value = IntesisMb.GetLenBitStringFromIndex( DataLength );

            row.Cells.Add( cellCombo );

            // Coil reads and writes fix the length, format and byte order, so these three cells
            // are locked whenever either function is a coil function. The IsFixed check runs after
            // this if/else, so it can still lock a cell the else branch unlocked.
            if ( ReadFunc == ModbusFunction.READ_COILS
                || ReadFunc == ModbusFunction.READ_DISC_INPUTS
                || WriteFunc == ModbusFunction.WRITE_SINGLE_COIL
                || WriteFunc == ModbusFunction.WRITE_MULT_COILS )
            {
                cellCombo.ReadOnly = true;
            }
            else
            {
                cellCombo.ReadOnly = false;
            }

            if ( IsFixed )
            {
                cellCombo.ReadOnly = true;
            }

            cellCombo = new DataGridViewComboBoxCell()
            {
                DropDownWidth = 50
            };
            cellCombo = IntesisMb.PopulateFormatComboBox( cellCombo, false, IsFixed, false );
            cellCombo.FlatStyle = FlatStyle.Flat;
            cellCombo.DisplayStyle = DataGridViewComboBoxDisplayStyle.Nothing;

            // The format text from the helper must equal an entry added by PopulateFormatComboBox.
            cellCombo.Value = IntesisMb.GetFormatStringFromIndex( Format );

            row.Cells.Add( cellCombo );

            if ( ReadFunc == ModbusFunction.READ_COILS
                || ReadFunc == ModbusFunction.READ_DISC_INPUTS
                || WriteFunc == ModbusFunction.WRITE_SINGLE_COIL
                || WriteFunc == ModbusFunction.WRITE_MULT_COILS )
            {
                cellCombo.ReadOnly = true;
            }
            else
            {
                cellCombo.ReadOnly = false;
            }
            if ( IsFixed )
            {
                cellCombo.ReadOnly = true;
            }

            cellCombo = new DataGridViewComboBoxCell()
            {
                DropDownWidth = 50
            };
            // GetByteOrderFromIndex must return exactly one of these strings for ByteOrder, or the
            // value matches no item.
            cellCombo.Items.Add( "-" );
            cellCombo.Items.Add( "0: Big Endian" );
            cellCombo.Items.Add( "1: Little Endian" );
            cellCombo.Items.Add( "2: Word Inv BE" );
            cellCombo.Items.Add( "3: Word Inv LE" );

            cellCombo.FlatStyle = FlatStyle.Flat;
            cellCombo.DisplayStyle = DataGridViewComboBoxDisplayStyle.Nothing;

            cellCombo.Value = IntesisMb.GetByteOrderFromIndex( ByteOrder );

            row.Cells.Add( cellCombo );

            if ( ReadFunc == ModbusFunction.READ_COILS
                || ReadFunc == ModbusFunction.READ_DISC_INPUTS
                || WriteFunc == ModbusFunction.WRITE_SINGLE_COIL
                || WriteFunc == ModbusFunction.WRITE_MULT_COILS )
            {
                cellCombo.ReadOnly = true;
            }
            else
            {
                cellCombo.ReadOnly = false;
            }
            if ( IsFixed )
            {
                cellCombo.ReadOnly = true;
            }

            // Clicking the address button sets its Tag to true, then calls the handler with an
            // enumeration that starts at 0, steps by 1 and stops at MAX_ADDRESS_VALUE. The event
            // args of the click are passed on unchanged.
            cellButton = new DataGridViewOptionsButtonCell
            {
                ButtonClickHandler = ( o, e ) =>
                {
                    cellButton.Tag = true;
                    AutoEnumRegistersHandler( new AutoEnumStruct()
                    {
                        Increment = 1,
                        StartIndex = 0,
                        MaxValue = MAX_ADDRESS_VALUE
                    }, e );
                }
            };
            // The address is shown as stored, without the base adjustment applied in
            // GenerateXBLItem.
            cellButton.Value = Address.ToString();
            cellButton.Style.Alignment = DataGridViewContentAlignment.MiddleRight;

            row.Cells.Add( cellButton );

            if ( IsFixed )
            {
                cellButton.ReadOnly = true;
                cellButton.Value = "-";
            }

            cellText = new DataGridViewTextBoxCell();
            cellText.Value = Bit.ToString();
            cellText.MaxInputLength = MAX_STRING_LENGTH;

            row.Cells.Add( cellText );
            // Bit and bit count only apply to the BITFIELDS format, so for any other format they
            // show "-" and cannot be edited.
            if ( IsFixed || Format != MbmObjectType.BITFIELDS )
            {
                cellText.ReadOnly = true;
                cellText.Value = "-";
            }

            cellText = new DataGridViewTextBoxCell();
            // The stored NumOfBits is turned into display text by the shared GetBitLength helper.
            cellText.Value = IntesisMb.GetBitLength( NumOfBits );
            cellText.MaxInputLength = MAX_STRING_LENGTH;

            row.Cells.Add( cellText );

            if ( IsFixed || Format != MbmObjectType.BITFIELDS )
            {
                cellText.ReadOnly = true;
                cellText.Value = "-";
            }

            cellText = new DataGridViewTextBoxCell();
            // Deadband is shown as its float text and can be edited unless the point is fixed.
            cellText.Value = DeadBand.ToString();
            cellText.Style.Alignment = DataGridViewContentAlignment.MiddleRight;

            row.Cells.Add( cellText );
            if ( IsFixed )
            {
                cellText.ReadOnly = true;
                cellText.Value = "-";
            }
        }

        /// <summary>
        /// Helper method to add all of the RTU and TCP nodes and their related devices to the combobox.
        /// </summary>
        /// <param name="cellCombo">The combobox object.</param>
        /// <param name="rtuNodes">The list of RTU nodes.</param>
        /// <param name="tcpNodes">The list of TCP nodes.</param>
        /// <returns>The combo object after filling with the RTU and TCP nodes.</returns>
        private DataGridViewComboBoxCell AddDevicesToCombo( DataGridViewComboBoxCell cellCombo, List<MbmRtuNode> rtuNodes, List<MbmTcpNode> tcpNodes )
        {
            // Builds entries of the form "RTU // node // device". Each node gets a broadcast
            // entry, then one entry per contained device. The node name comes from the node's
            // position in rtuNodes.
            foreach ( MbmRtuNode node in rtuNodes )
            {
                string nodeName = node.GetNodeDescription( rtuNodes.IndexOf( node ) );
                // Virtual points also get an entry for the RTU node alone. GetDeviceIndexValue
                // returns that exact text when DeviceIndex is -1 and the point is not broadcast.
                if ( IsVirtual )
                {
                    cellCombo.Items.Add( $"RTU{DEVNAME_SPLIT}" + nodeName );
                }
                cellCombo.Items.Add( $"RTU{DEVNAME_SPLIT}" + nodeName + $"{DEVNAME_SPLIT}" + BROADCAST_DEVICE_STRING );
                foreach ( MbmDevice dev in node.ContainedDevices )
                {
                    cellCombo.Items.Add( $"RTU{DEVNAME_SPLIT}" + nodeName + DEVNAME_SPLIT + dev.Name );
                }
            }

            // TCP nodes use their Description directly and get no node-only entry.
            foreach ( MbmTcpNode node in tcpNodes )
            {
                cellCombo.Items.Add( $"TCP{DEVNAME_SPLIT}" + node.Description + DEVNAME_SPLIT + BROADCAST_DEVICE_STRING );
                foreach ( MbmDevice dev in node.ContainedDevices )
                {
                    cellCombo.Items.Add( $"TCP{DEVNAME_SPLIT}" + node.Description + DEVNAME_SPLIT + dev.Name );
                }
            }

            // The trailing "-" entry is what GetDeviceIndexValue returns when Port is -1.
            cellCombo.Items.Add( "-" );

            return cellCombo;
        }

        /// <summary>
        /// Gets the device index value.
        /// </summary>
        /// <param name="rtuNodes">The list of RTU nodes.</param>
        /// <param name="tcpNodes">The list of TCP nodes.</param>
        /// <returns>The device name string</returns>
        private string GetDeviceIndexValue( List<MbmRtuNode> rtuNodes, List<MbmTcpNode> tcpNodes )
        {
            // Rebuilds the same combo text that AddDevicesToCombo listed, so the grid can select
            // it.
            if ( Port == -1 )
            {
                return "-";
            }

            // The node-only form assumes Port is an RTU index; it looks up rtuNodes[Port] without
            // checking the count.
            if ( DeviceIndex == -1 && !IsBroadcast )
            {
                return $"RTU{DEVNAME_SPLIT}" + rtuNodes[Port].GetNodeDescription( Port );
            }
            string portString;
            string deviceString;

            // Example with two RTU nodes: Port 1 reads rtuNodes[1], while Port 3 reads
            // tcpNodes[1]. For broadcast points DeviceIndex is not used.
            if ( Port < rtuNodes.Count )
            {
                portString = "RTU // " + rtuNodes[Port].GetNodeDescription( Port );

                if ( IsBroadcast )
                {
                    deviceString = BROADCAST_DEVICE_STRING;
                }
                else
                {
                    deviceString = rtuNodes[Port].ContainedDevices[DeviceIndex].Name;
                }
            }
            else
            {
                portString = "TCP // " + tcpNodes[Port - rtuNodes.Count].Description;

                if ( IsBroadcast )
                {
                    deviceString = BROADCAST_DEVICE_STRING;
                }
                else
                {
                    deviceString = tcpNodes[Port - rtuNodes.Count].ContainedDevices[DeviceIndex].Name;
                }
            }

            return portString + DEVNAME_SPLIT + deviceString;
        }

        /// <summary>
        /// Gets the device's slave index.
        /// </summary>
        /// <param name="rtuNodes">The list of RTU nodes.</param>
        /// <param name="tcpNodes">The list of TCP nodes.</param>
        /// <returns>The slave index string.</returns>
        public string GetDeviceSlaveNum( List<MbmRtuNode> rtuNodes, List<MbmTcpNode> tcpNodes )
        {
            // Uses the same Port split as GetDeviceIndexValue. Indexes outside the node or device
            // lists throw instead of returning "-".
            if ( Port == -1 || DeviceIndex == -1 )
            {
                return "-";
            }

            if ( Port < rtuNodes.Count )
            {
                return rtuNodes[Port].ContainedDevices[DeviceIndex].SlaveIndex.ToString();
            }
            else
            {
                return tcpNodes[Port - rtuNodes.Count].ContainedDevices[DeviceIndex].SlaveIndex.ToString();
            }
        }

        /// <summary>
        /// Gets the device's base description.
        /// </summary>
        /// <param name="rtuNodes">The list of RTU nodes.</param>
        /// <param name="tcpNodes">The list of TCP nodes.</param>
        /// <returns>The base description string.</returns>
        internal string GetBaseDescription( List<MbmRtuNode> rtuNodes, List<MbmTcpNode> tcpNodes )
        {
            // Returns the Base of the selected device, not this object's Base property, converted
            // to text by GetBaseFromIndex.
            if ( Port == -1 || DeviceIndex == -1 )
            {
                return "-";
            }

            if ( Port < rtuNodes.Count )
            {
                return IntesisMb.GetBaseFromIndex( rtuNodes[Port].ContainedDevices[DeviceIndex].Base );
            }
            else
            {
                return IntesisMb.GetBaseFromIndex( tcpNodes[Port - rtuNodes.Count].ContainedDevices[DeviceIndex].Base );
            }
        }

        /// <summary>
        /// Maps the two function codes to an access mode. Read only gives READ, write only gives
        /// WRITE, and both set or neither set gives READWRITE.
        /// </summary>
        internal ConvReadWrite GetRwMode()
        {
            if ( ReadFunc == ModbusFunction.NO_FUNCTION && WriteFunc == ModbusFunction.NO_FUNCTION )
            {
                return ConvReadWrite.READWRITE;
            }
            if ( ReadFunc == ModbusFunction.NO_FUNCTION )
            {
                return ConvReadWrite.WRITE;
            }
            if ( WriteFunc == ModbusFunction.NO_FUNCTION )
            {
                return ConvReadWrite.READ;
            }
            return ConvReadWrite.READWRITE;
        }
    }
}
