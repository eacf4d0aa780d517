/*
 * Holds Modbus master configuration: RTU serial nodes and TCP nodes each own a list of MbmDevice
 * entries, and MbsRouterObject carries routing identifiers for one element. Nodes and devices are
 * read from XmlNode elements, written back as XmlElements and shown as WinForms TreeNodes. They
 * are also turned into tagged XblNode and XblArray trees: a node emits its own numbered fields,
 * then one container node holding an XblArray with one item per device from
 * MbmDevice.GetMyXblNodeList. The device tag layout depends on whether the owning node is RTU or
 * TCP. Copy constructors rebuild each device of a node through the MbmDevice copy constructor.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Xml;
using System.Windows.Forms;

namespace QuameTix.Protocols.MB
{
	/// <summary>
	/// Set of routing identifiers and flags for one element, with copy helpers that move all eleven
	/// properties between instances.
	/// </summary>
	public class MbsRouterObject
	{
		public int ExternalID { get; set; }
		public int ConfigID { get; set; }
		public bool UseLinkTables { get; set; }
		/// <summary>
		/// This information indicate which Values and which Filter elements of the Conversion are using. 
		/// </summary>
		public List<ConversionId> OperationIDs { get; set; }
		/// <summary>
		/// This information indicate which Values and which Filter elements of the Conversion are using
		/// </summary>
		public List<ConversionId> FilterIDs { get; set; }
		/// <summary>
		/// Associate this Element to a specific CONVERSION set
		/// </summary>
		public int ConversionID { get; set; }
		/// <summary>
		/// This is a flag that tell the engine that this bit is not related to an existing switch status, rather it is an own created bit (only to bit position element)
		/// </summary>
		public bool IsVirtual { get; set; }
		public bool IsFixed { get; set; }
		public bool IsGeneral { get; set; }

		public int SignalIndex { get; set; }
		public int SignalSpecIndex { get; set; }

		/// <summary>
		/// Returns a new instance with the same eleven property values. OperationIDs and FilterIDs
		/// are list references, so the copy and the source share the same lists and a change to one
		/// list shows in both.
		/// </summary>
		public MbsRouterObject CopyTo()
		{
			return new MbsRouterObject()
			{
				UseLinkTables = this.UseLinkTables,
				OperationIDs = this.OperationIDs,
				IsVirtual = this.IsVirtual,
				IsGeneral = this.IsGeneral,
				IsFixed = this.IsFixed,
				ConfigID = this.ConfigID,
				ConversionID = this.ConversionID,
				ExternalID = this.ExternalID,
				FilterIDs = this.FilterIDs,
				SignalIndex = this.SignalIndex,
				SignalSpecIndex = this.SignalSpecIndex,
			};
		}

		/// <summary>
		/// Overwrites every property of this instance with the values of baseObject, the same set
		/// CopyTo moves; the two ID lists are shared, not duplicated. A null baseObject throws
		/// NullReferenceException on the first read.
		/// </summary>
		public void CopyFrom(MbsRouterObject baseObject)
		{
			this.ConfigID = baseObject.ConfigID;
			this.ConversionID = baseObject.ConversionID;
			this.ExternalID = baseObject.ExternalID;
			this.FilterIDs = baseObject.FilterIDs;
			this.IsFixed = baseObject.IsFixed;
			this.IsGeneral = baseObject.IsGeneral;
			this.IsVirtual = baseObject.IsVirtual;
			this.OperationIDs = baseObject.OperationIDs;
			this.UseLinkTables = baseObject.UseLinkTables;
			this.SignalIndex = baseObject.SignalIndex;
			this.SignalSpecIndex = baseObject.SignalSpecIndex;
		}
		/// <summary>
		/// Copy constructor that delegates to CopyFrom, so the same property set and list sharing
		/// apply.
		/// </summary>
		public MbsRouterObject(MbsRouterObject baseObject)
		{
			CopyFrom(baseObject);
		}

		public MbsRouterObject()
		{
		}
	}

	/// <summary>
	/// Serial (RTU) Modbus node: line settings, poll options and its devices, convertible to XML, a
	/// tree node and Xbl tags.
	/// </summary>
	public class MbmRtuNode
	{

		/// <summary>
		/// Builds a container node with tag 2 holding config tags 1 to 7, without the physical port
		/// tag 9 and without any devices. For media 1 it returns null and builds nothing.
		/// </summary>
		internal XblNode CreateRtuConfigXblNode(int media)
		{
			if (media == 1)
			{
				return null;
			}

			XblNode nodeList = new XblNode(2, 0, null, true);
			List<XblNode> configNodeList = GetConfigXblNodes(false);

			foreach (XblNode node in configNodeList)
			{
				nodeList.Items.Add(node);
			}

			// Called after the children are added so the container's length and data reflect them;
			// the node is passed by ref and may be replaced.
			XBLParser.UpdateNodeLenghtAndData(ref nodeList);
			return nodeList;
		}
		public int BaudRate { get; set; }
		public int DataBits { get; set; }
		public int Parity { get; set; }
		public int StopBits { get; set; }
		public int TimeInterFrame { get; set; }
		public int PhysicalPort { get; set; }
		public bool PollAfterWrite { get; set; }
		public bool PollEnableReadSignal { get; set; }
		public int IdxPollReadSignal { get; set; }
		/// <summary>
		/// Not read by the XML constructor nor written by ToXml, so it keeps whatever value code
		/// sets on the object.
		/// </summary>
		public bool UseLinkTablesidxPollReadSignal { get; set; }

		public List<MbmDevice> ContainedDevices { get; set; }

		/// <summary>
		/// Copies the line and poll settings and builds new MbmDevice objects for each contained
		/// device, so the copy's device list can be edited without touching the source. IsOnlyPortB
		/// is not copied and stays false. A null ContainedDevices on the source throws in the loop.
		/// </summary>
		public MbmRtuNode(MbmRtuNode baseObject)
		{
			this.BaudRate = baseObject.BaudRate;
			this.DataBits = baseObject.DataBits;
			this.Parity = baseObject.Parity;
			this.StopBits = baseObject.StopBits;
			this.TimeInterFrame = baseObject.TimeInterFrame;
			this.PollAfterWrite = baseObject.PollAfterWrite;
			this.PollEnableReadSignal = baseObject.PollEnableReadSignal;
			this.IdxPollReadSignal = baseObject.IdxPollReadSignal;
			this.UseLinkTablesidxPollReadSignal = baseObject.UseLinkTablesidxPollReadSignal;
			this.PhysicalPort = baseObject.PhysicalPort;


			ContainedDevices = new List<MbmDevice>();
			foreach (MbmDevice dev in baseObject.ContainedDevices)
			{
				ContainedDevices.Add(new MbmDevice(dev));
			}
		}

		/// <summary>
		/// IdxPollReadSignal stays 0 here, which is not -1, so GetConfigXblNodes emits tag 7 for an
		/// object built this way unless the index is changed.
		/// </summary>
		public MbmRtuNode()
		{
			ContainedDevices = new List<MbmDevice>();
			PhysicalPort = 0;
		}

		/// <summary>
		/// Reads eight attributes through XmlUtils.GetAttributeWithDefault with the defaults shown,
		/// then one MbmDevice per child Device element, each stamped with nodeIndex.
		/// IdxPollReadSignal, its link-table flag and IsOnlyPortB are not read from XML.
		/// </summary>
		public MbmRtuNode(XmlNode node, int nodeIndex)
		{ // Single RTU Node
			BaudRate = XmlUtils.GetAttributeWithDefault(node, "Baudrate", 9600);
			DataBits = XmlUtils.GetAttributeWithDefault(node, "DataBits", 8);
			Parity = XmlUtils.GetAttributeWithDefault(node, "Parity", 0);
			StopBits = XmlUtils.GetAttributeWithDefault(node, "StopBits", 1);
			TimeInterFrame = XmlUtils.GetAttributeWithDefault(node, "TimeInterFrame", 60);
			PhysicalPort = XmlUtils.GetAttributeWithDefault(node, "PhysicalPort", 0);
			PollAfterWrite = XmlUtils.GetAttributeWithDefault(node, "PollAfterWrite", false);
			PollEnableReadSignal = XmlUtils.GetAttributeWithDefault(node, "PollReadSignal", false);

			ContainedDevices = new List<MbmDevice>();
			XmlNodeList devNodes = node.SelectNodes("Device");
			foreach (XmlNode miDev in devNodes)
			{
				ContainedDevices.Add(new MbmDevice(miDev, nodeIndex));
			}
		}

		/// <summary>
		/// Writes the same eight attributes the XML constructor reads, under the same names, then
		/// one Device child per contained device in list order, so a save and load keeps those
		/// values.
		/// </summary>
		internal XmlElement ToXml(XmlDocument xDoc)
		{
			XmlElement rtu = xDoc.CreateElement("RtuNode");
			rtu.SetAttribute("Baudrate", BaudRate.ToString());
			rtu.SetAttribute("DataBits", DataBits.ToString());
			rtu.SetAttribute("Parity", Parity.ToString());
			rtu.SetAttribute("StopBits", StopBits.ToString());
			rtu.SetAttribute("TimeInterFrame", TimeInterFrame.ToString());
			rtu.SetAttribute("PhysicalPort", PhysicalPort.ToString());
			rtu.SetAttribute("PollAfterWrite", PollAfterWrite.ToString());
			rtu.SetAttribute("PollReadSignal", PollEnableReadSignal.ToString());
			for (int i = 0; i < ContainedDevices.Count; i++)
			{
				rtu.AppendChild(ContainedDevices[i].ToXML(xDoc));
			}

			return rtu;
		}
		/// <summary>
		/// Name and Text are both "RTU Port A" or "RTU Port B", chosen by GetNodeDescription.
		/// </summary>
		internal TreeNode GetNodeTreeNode(int index)
		{
			TreeNode rtuNode = new TreeNode();
			rtuNode.Name = "RTU " + GetNodeDescription(index);
			rtuNode.Text = "RTU " + GetNodeDescription(index);
			return rtuNode;
		}
		/// <summary>
		/// Only index 0 with IsOnlyPortB false gives "Port A". Index 0 with IsOnlyPortB true, index
		/// 1 or any other index gives "Port B".
		/// </summary>
		internal string GetNodeDescription(int index)
		{
			if (index == 0 && (!IsOnlyPortB))
			{
				return "Port A";
			}
			else
			{
				return "Port B";
			}
		}
		/// <summary>
		/// Returns a flat list: config tags 1 to 7 plus the physical port as tag 9, followed by the
		/// device container as tag 8.
		/// </summary>
		internal List<XblElement> CreateXblNodeList()
		{
			List<XblElement> temp = new List<XblElement>();
			List<XblNode> configNodeList = GetConfigXblNodes(true); // true -> Including Physical Port

			foreach (XblNode node in configNodeList)
			{
				temp.Add(node);
			}

			temp.Add(GetContainedDevicesXblNode(8));
			return temp;
		}
		public bool IsOnlyPortB { get; set; }
		/// <summary>
		/// Wraps an XblArray (tag 1) in a container node with the given tag. Each array item is a
		/// device's RTU-shaped list. The array length and data are refreshed after every item is
		/// placed.
		/// </summary>
		public XblNode GetContainedDevicesXblNode(uint tagIndex)
		{
			XblNode ContainedDevicesList = new XblNode(tagIndex, 0, null, true);
			XblArray CDL = new XblArray(1, 0, null, true, ContainedDevices.Count);
			for (int i = 0; i < ContainedDevices.Count; i++)
			{
				CDL.Items[i] = ContainedDevices[i].GetMyXblNodeList(true);
				XBLParser.UpdateArrayLenghtAndData(ref CDL, i);
			}
			// An empty device list is replaced by a one-item array with a placeholder device, so
			// the container never holds an empty array.
			if (CDL.Items.Length == 0)
			{
				// Add at least one device
				MbmDevice device = new MbmDevice();
				device.SlaveIndex = 1;
				device.Timeout = 1000;
				device.FirstIndex = 0xFFFF;
				device.LastIndex = 0;
				// ErrExternalID -1 makes GetMyXblNodeList leave out the error-ID tag, so the
				// placeholder emits tags 1, 2 and 3 only.
				device.ErrExternalID = -1;
				CDL = new XblArray(1, 0, null, true, 1);
				CDL.Items[0] = device.GetMyXblNodeList(true);
				// The array length is updated after every item, in both the RTU and TCP paths.
				XBLParser.UpdateArrayLenghtAndData(ref CDL, 0);
			}
			ContainedDevicesList.Items.Add(CDL);
			return ContainedDevicesList;
		}

		/// <summary>
		/// Tags 1 and 5 are four-byte values passed through XBLParser.ReverseBytes; tags 2, 3, 4
		/// and 6 are single bytes; tag 7 is optional and tag 9 is added only on request.
		/// </summary>
		List<XblNode> GetConfigXblNodes(bool includePhysicalPort)
		{
			List<XblNode> temp = new List<XblNode>();
			byte[] data;

			XblNode b = new XblNode(1, 4, BitConverter.GetBytes(XBLParser.ReverseBytes((uint)BaudRate)), false);
			temp.Add(b);

			data = new byte[1];
			// BitConverter.GetBytes follows machine byte order; on a little-endian machine index 0
			// is the low byte, so 8 gives 0x08 and 300 (0x12C) would give 0x2C.
			data[0] = BitConverter.GetBytes(DataBits)[0];
			XblNode db = new XblNode(2, 1, data, false);
			temp.Add(db);

			data = new byte[1];
			data[0] = BitConverter.GetBytes(Parity)[0];
			XblNode pr = new XblNode(3, 1, data, false);
			temp.Add(pr);

			data = new byte[1];
			data[0] = BitConverter.GetBytes(StopBits)[0];
			XblNode sb = new XblNode(4, 1, data, false);
			temp.Add(sb);

			XblNode tif = new XblNode(5, 4, BitConverter.GetBytes(XBLParser.ReverseBytes((uint)TimeInterFrame)), false);
			temp.Add(tif);

			data = new byte[1];
			data[0] = BitConverter.GetBytes(PollAfterWrite)[0];
			XblNode pw = new XblNode(6, 1, data, false);
			temp.Add(pw);

			// PollReadSignal
			if (IdxPollReadSignal != -1)
			{
				byte[] rdBytes = JalvirixBinaryOps.GetExternalIdBytes(this.IdxPollReadSignal, this.UseLinkTablesidxPollReadSignal);
				XblNode a = new XblNode(7, (uint)rdBytes.Length, rdBytes, false);
				temp.Add(a);
			}

			if (includePhysicalPort)
			{
				data = new byte[1];
				data[0] = BitConverter.GetBytes(PhysicalPort)[0];
				XblNode pp = new XblNode(9, 1, data, false);
				temp.Add(pp);
			}

			return temp;
		}
	}

	/// <summary>
	/// TCP Modbus node: address, timeouts and its devices, convertible to XML, a tree node and Xbl
	/// tags.
	/// </summary>
	public class MbmTcpNode
	{
		public string Description { get; set; }
		public System.Net.IPAddress IPAddress { get; set; }
		public int Port { get; set; }
		public int Index { get; set; }

		public List<MbmDevice> ContainedDevices { get; set; }

		public int TimeInterFrameOnSlvChg { get; set; }
		public int TimeoutRetry { get; set; }
		public int TimeoutConn { get; set; }
		public int TimeoutRx { get; set; }
		public int TimeInterFrame { get; set; }
		/// <summary>
		/// Copies the scalar settings and rebuilds each contained device through the MbmDevice copy
		/// constructor; the IPAddress object itself is shared with the source.
		/// </summary>
		public MbmTcpNode(MbmTcpNode baseObject)
		{
			this.Description = baseObject.Description;
			this.IPAddress = baseObject.IPAddress;
			this.Port = baseObject.Port;
			this.Index = baseObject.Index;
			this.ContainedDevices = new List<MbmDevice>();
			this.TimeInterFrameOnSlvChg = baseObject.TimeInterFrameOnSlvChg;
			this.TimeoutRetry = baseObject.TimeoutRetry;
			this.TimeoutConn = baseObject.TimeoutConn;
			this.TimeoutRx = baseObject.TimeoutRx;
			this.TimeInterFrame = baseObject.TimeInterFrame;


			foreach (MbmDevice dev in baseObject.ContainedDevices)
			{
				ContainedDevices.Add(new MbmDevice(dev));
			}
		}

		public MbmTcpNode()
		{
			this.ContainedDevices = new List<MbmDevice>();
		}

		/// <summary>
		/// NodeIndex, IP, Port, Description, TimeInterFrame, RetryTimeout, ConnTimeout and
		/// RxTimeout are required: a missing one gives a null attribute and throws on .Value, and
		/// IPAddress.Parse throws on text that is not an address.
		/// </summary>
		public MbmTcpNode(System.Xml.XmlNode node, int startNodeIndex)
		{ // Single TCP Node Loading from XML Config File
			this.Index = Convert.ToInt32(node.Attributes["NodeIndex"].Value.ToString());
			this.IPAddress = System.Net.IPAddress.Parse(node.Attributes["IP"].Value.ToString());
			this.Port = Convert.ToInt32(node.Attributes["Port"].Value.ToString());
			this.Description = node.Attributes["Description"].Value;
			this.TimeInterFrameOnSlvChg = Convert.ToInt32(node.Attributes["TimeInterFrame"].Value);
			// The XML "TimeInterFrame" attribute feeds TimeInterFrameOnSlvChg and is raised to at
			// least 100, so 40 becomes 100 while 250 stays 250.
			if (this.TimeInterFrameOnSlvChg < 100)
			{
				this.TimeInterFrameOnSlvChg = 100;
			}

			// In case we don't find the value (old configurations)
			if (node.Attributes["TimeInterFrameNode"] != null &&
				Int32.TryParse(node.Attributes["TimeInterFrameNode"].Value, out int _iTimeInterFrame))
			{
				this.TimeInterFrame = _iTimeInterFrame;
			}
			else
			{
				// Used when the attribute is absent or not an integer, so "abc" also gives 10.
				this.TimeInterFrame = 10;
			}
			
			this.TimeoutRetry = Convert.ToInt32(node.Attributes["RetryTimeout"].Value);
			this.TimeoutConn = Convert.ToInt32(node.Attributes["ConnTimeout"].Value);
			this.TimeoutRx = Convert.ToInt32(node.Attributes["RxTimeout"].Value);

			this.ContainedDevices = new List<MbmDevice>();
			System.Xml.XmlNodeList devNodes = node.SelectNodes("Device");
			this.ContainedDevices = new List<MbmDevice>();
			foreach (System.Xml.XmlNode miDev in devNodes)
			{
				// Device NodeIndex is the node's own index plus startNodeIndex; for example Index
				// 2 with startNodeIndex 1 stamps 3 on every device.
				this.ContainedDevices.Add(new MbmDevice(miDev, this.Index + startNodeIndex));
			}
		}

		/// <summary>
		/// Writes attributes under the names the XML constructor reads: TimeInterFrameOnSlvChg goes
		/// to "TimeInterFrame" and TimeInterFrame goes to "TimeInterFrameNode", followed by one
		/// Device child per device.
		/// </summary>
		internal XmlElement ToXML(XmlDocument xDoc)
		{
			// Create
			XmlElement tcpNode = xDoc.CreateElement("TCPNode");
			// Set
			tcpNode.SetAttribute("NodeIndex", this.Index.ToString());
			tcpNode.SetAttribute("IP", IPAddress.ToString());
			tcpNode.SetAttribute("Port", Port.ToString());
			tcpNode.SetAttribute("Description", Description);
			tcpNode.SetAttribute("TimeInterFrame", TimeInterFrameOnSlvChg.ToString());
			tcpNode.SetAttribute("RetryTimeout", TimeoutRetry.ToString());
			tcpNode.SetAttribute("ConnTimeout", TimeoutConn.ToString());
			tcpNode.SetAttribute("RxTimeout", TimeoutRx.ToString());
			tcpNode.SetAttribute("TimeInterFrameNode", TimeInterFrame.ToString());
			// Append Child's
			for (int d = 0; d < ContainedDevices.Count; d++)
			{
				tcpNode.AppendChild(ContainedDevices[d].ToXML(xDoc));
			}

			return tcpNode;
		}
		/// <summary>
		/// Name and Text are both "Description (IP:Port)"; the node is always shown checked with
		/// black text.
		/// </summary>
		public TreeNode GetTCPNodeTreeNode()
		{
			TreeNode tcpNode = new TreeNode();
			tcpNode.Name = Description + " (" + IPAddress.ToString() + ":" + Port.ToString() + ")";
			tcpNode.Text = Description + " (" + IPAddress.ToString() + ":" + Port.ToString() + ")";
			tcpNode.Checked = true;
			tcpNode.ForeColor = System.Drawing.Color.Black;
			return tcpNode;
		}

		/// <summary>
		/// Compares the nine scalar settings only; ContainedDevices is not part of the comparison,
		/// so two nodes with different devices can still be equal. A null other gives false.
		/// </summary>
		public bool AreParamsEqual(MbmTcpNode other)
		{
			if (other == null)
				return false;

			if (this.Description.Equals(other.Description) &&
				this.IPAddress.Equals(other.IPAddress) &&
				this.Port.Equals(other.Port) &&
				this.Index.Equals(other.Index) &&
				this.TimeInterFrameOnSlvChg.Equals(other.TimeInterFrameOnSlvChg) &&
				this.TimeoutRetry.Equals(other.TimeoutRetry) &&
				this.TimeoutConn.Equals(other.TimeoutConn) &&
				this.TimeoutRx.Equals(other.TimeoutRx) &&
				this.TimeInterFrame.Equals(other.TimeInterFrame))
				return true;

			return false;
		}
		/// <summary>
		/// Emits IP bytes as tag 1, five two-byte values as tags 2 to 6, the device container as
		/// tag 7 and TimeInterFrame as four bytes at tag 8.
		/// </summary>
		internal List<XblElement> CreateXblNodeList()
		{
			List<XblElement> temp = new List<XblElement>();

			XblNode ip = new XblNode(1, 4, this.IPAddress.GetAddressBytes(), false);
			temp.Add(ip);

			// The casts to ushort keep only the low 16 bits, so 70000 would be sent as 4464.
			XblNode tcpPort = new XblNode(2, 2, BitConverter.GetBytes(XBLParser.ReverseBytes((ushort)this.Port)), false);
			temp.Add(tcpPort);

			XblNode tif = new XblNode(3, 2, BitConverter.GetBytes(XBLParser.ReverseBytes((ushort)this.TimeInterFrameOnSlvChg)), false);
			temp.Add(tif);

			XblNode trt = new XblNode(4, 2, BitConverter.GetBytes(XBLParser.ReverseBytes((ushort)this.TimeoutRetry)), false);
			temp.Add(trt);

			XblNode tct = new XblNode(5, 2, BitConverter.GetBytes(XBLParser.ReverseBytes((ushort)this.TimeoutConn)), false);
			temp.Add(tct);

			XblNode trx = new XblNode(6, 2, BitConverter.GetBytes(XBLParser.ReverseBytes((ushort)this.TimeoutRx)), false);
			temp.Add(trx);

			XblNode ContainedDevicesList = new XblNode(7, 0, null, true);
			//Para cada device anyadirlo a este nodo
			XblArray CDL = new XblArray(1, 0, null, true, this.ContainedDevices.Count);
			for (int i = 0; i < this.ContainedDevices.Count; i++)
			{
				// false selects the TCP device layout, which has no timeout tag and puts the index
				// range at tag 2.
				CDL.Items[i] = this.ContainedDevices[i].GetMyXblNodeList(false);
				XBLParser.UpdateArrayLenghtAndData(ref CDL, i);
			}
			// An empty device list is replaced by one hand-built item: address byte 1 at tag 1 and
			// a four-byte tag 2, which in the TCP device layout is the index-range tag.
			if (CDL.Items.Length == 0)
			{
				CDL = new XblArray(1, 0, null, true, 1);
				CDL.Items[0] = new List<XblElement>();
				XblNode AddrNode = new XblNode(1, 1, new byte[] { 1 }, false);
				CDL.Items[0].Add(AddrNode);
				XblNode DataIdNode = new XblNode(2, 4, new byte[] { 255, 255, 0, 0 }, false); // RAW values from EvteLin 1.0
				CDL.Items[0].Add(DataIdNode);
				XBLParser.UpdateArrayLenghtAndData(ref CDL, 0);
			}
			ContainedDevicesList.Items.Add(CDL);
			temp.Add(ContainedDevicesList);

			XblNode TimeInterFrame = new XblNode(8, 4, BitConverter.GetBytes(XBLParser.ReverseBytes((uint)this.TimeInterFrame)), false);
			temp.Add(TimeInterFrame);

			return temp;
		}

	}

	/// <summary>
	/// One Modbus slave on a node, with its address, base register, timeout, index range and
	/// optional error signal.
	/// </summary>
	public class MbmDevice
	{
		public int Index { get; set; }
		public int Port { get; set; }
		public string Name { get; set; }
		public string Manufacturer { get; set; }
		public int SlaveIndex { get; set; }
		public ModbusBase Base { get; set; }
		public int Timeout { get; set; }
		public bool Enabled { get; set; }
		public int FirstIndex { get; set; }
		public int LastIndex { get; set; }
		public int ErrExternalID { get; set; }
		public int NodeIndex { get; set; }
		public bool UseLinkTables { get; set; }

		/// <summary>
		/// A null baseObject leaves every property at its type default, for example ErrExternalID 0
		/// rather than -1. Base is an enum value and is copied as such.
		/// </summary>
		public MbmDevice(MbmDevice baseObject)
		{
			if (baseObject == null)
				return;

			this.Enabled = baseObject.Enabled;
			this.ErrExternalID = baseObject.ErrExternalID;
			this.FirstIndex = baseObject.FirstIndex;
			this.Index = baseObject.Index;
			this.LastIndex = baseObject.LastIndex;
			this.Manufacturer = baseObject.Manufacturer;
			this.Name = baseObject.Name;
			this.NodeIndex = baseObject.NodeIndex;
			this.Port = baseObject.Port;
			this.SlaveIndex = baseObject.SlaveIndex;
			this.Base = baseObject.Base;
			this.Timeout = baseObject.Timeout;
			this.UseLinkTables = baseObject.UseLinkTables;
		}
		public MbmDevice()
		{
		}
		/// <summary>
		/// Index, Name, SlaveNum, Timeout and Enabled are required attributes; Manufacturer and
		/// BaseRegister fall back to "" and "0". ErrExternalID is set to -1, so a device loaded
		/// this way emits no error-ID tag.
		/// </summary>
		public MbmDevice(System.Xml.XmlNode devNode, int nodeIndex)
		{
			Index = Convert.ToInt32(devNode.Attributes["Index"].Value);
			Name = devNode.Attributes["Name"].Value.ToString();
			Manufacturer = XmlUtils.GetAttributeWithDefault(devNode, "Manufacturer", "");
			SlaveIndex = Convert.ToInt32(devNode.Attributes["SlaveNum"].Value);
			// The register base is stored as its integer value and cast back to ModbusBase,
			// matching the (int)Base that ToXML writes.
			Base = (ModbusBase)Convert.ToInt32(XmlUtils.GetAttributeWithDefault(devNode, "BaseRegister", "0"));
			Timeout = Convert.ToInt32(devNode.Attributes["Timeout"].Value);
			// Timeouts below 100 are raised to 100, so 0 or 50 become 100.
			if (Timeout < 100)
			{
				Timeout = 100;
			}
			Enabled = Convert.ToBoolean(devNode.Attributes["Enabled"].Value);
			NodeIndex = nodeIndex;
			ErrExternalID = -1;
		}
		/// <summary>
		/// Writes the attributes the XML constructor reads; FirstIndex, LastIndex, ErrExternalID
		/// and UseLinkTables are not written.
		/// </summary>
		internal XmlElement ToXML(XmlDocument xDoc)
		{
			System.Xml.XmlElement device = xDoc.CreateElement("Device");
			// Set
			device.SetAttribute("Index", Index.ToString());
			device.SetAttribute("Name", Name.ToString());
			device.SetAttribute("Manufacturer", Manufacturer.ToString());
			device.SetAttribute("SlaveNum", SlaveIndex.ToString());
			device.SetAttribute("BaseRegister", ((int)Base).ToString());
			device.SetAttribute("Timeout", Timeout.ToString());
			device.SetAttribute("Enabled", Enabled.ToString());
			return device;
		}
		/// <summary>
		/// Text shows the slave number, for example "Meter (5)", and the check box follows Enabled.
		/// </summary>
		internal TreeNode GetDeviceTreeNode()
		{
			TreeNode devNode = new TreeNode();
			devNode.Name = Name;
			devNode.Text = Name + " (" + SlaveIndex.ToString() + ")";
			devNode.Checked = this.Enabled;
			return devNode;
		}
		/// <summary>
		/// Builds the tagged fields for one device. RTU layout: address 1, timeout 2, index range
		/// 3, error ID 4. TCP layout: address 1, index range 2, error ID 3, with no timeout tag.
		/// </summary>
		internal List<XblElement> GetMyXblNodeList(bool isRtu)
		{
			int tIdAddress = 1;
			uint tIdTimeOut = 2;
			uint tIdFirstAddr = isRtu ? (uint)3 : (uint)2;
			uint tIdLastAddr = isRtu ? (uint)4 : (uint)3;

			List<XblElement> temp = new List<XblElement>();

			byte[] data = new byte[1];
			// Only the first byte of SlaveIndex is kept; on a little-endian machine that is the
			// low byte, so slave 5 becomes 0x05.
			System.Buffer.BlockCopy(BitConverter.GetBytes(SlaveIndex), 0, data, 0, 1);
			XblNode addr = new XblNode((uint)tIdAddress, (uint)data.Length, data, false);
			temp.Add(addr);
			// The timeout tag is written only for RTU devices with a nonzero timeout.
			if (Timeout != 0 & isRtu)
			{
				data = new byte[2];
				System.Buffer.BlockCopy(BitConverter.GetBytes(XBLParser.ReverseBytes((ushort)Timeout)), 0, data, 0, 2);
				XblNode TimeOut = new XblNode(tIdTimeOut, (uint)data.Length, data, false);
				temp.Add(TimeOut);
			}

			// Four bytes: FirstIndex in the first two, LastIndex in the last two, each cast to
			// ushort and passed through XBLParser.ReverseBytes.
			data = new byte[4];
			System.Buffer.BlockCopy(BitConverter.GetBytes(XBLParser.ReverseBytes((ushort)FirstIndex)), 0, data, 0, 2);
			System.Buffer.BlockCopy(BitConverter.GetBytes(XBLParser.ReverseBytes((ushort)LastIndex)), 0, data, 2, 2);
			XblNode idx = new XblNode(tIdFirstAddr, (uint)data.Length, data, false);
			temp.Add(idx);

			// -1 means no error signal and the tag is omitted; otherwise the bytes and their
			// length come from JalvirixBinaryOps.GetExternalIdBytes with UseLinkTables.
			if (ErrExternalID != -1)
			{
				byte[] errIdBytes = JalvirixBinaryOps.GetExternalIdBytes(ErrExternalID, UseLinkTables);
				XblNode errId = new XblNode(tIdLastAddr, (uint)errIdBytes.Length, errIdBytes, false);
				temp.Add(errId);
			}
			return temp;
		}
	}
}
