/*
 * Joins a BACnet object list and a LON object list into one gateway project, with a Modbus side as
 * the extra protocol. It handles loading, grid editing, checking and the preparation steps run
 * before XBL nodes are built. Position i in mInternal.BacObjects and mExternal.LonObjects is
 * treated as one signal, and the grid's add, insert, move and delete operations change both lists
 * together. LON devices get a virtual BI pair for their communication error when they are added or
 * imported. PreXBLActions copies active objects on enabled devices into Enabled lists and rewrites
 * ExternalID values so each side can find its partner.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using System.Xml;
using ClosedXML.Excel;
using MetroFramework;
using QuameTix.Protocols.BAC;
using QuameTix.JalvirixUtils;
using QuameTix.Protocols.BAC.Internal;
using QuameTix.Common;
using QuameTix.Protocols.LON.External;
using QuameTix.Protocols.LON;
using QuameTix.Protocols.MB.Internal;
using QuameTix.Protocols;

namespace QuameTix.Projects
{
    public class JalvirixProjectBacnetLon : IntesisProject
    {
        #region Variables
        /// <summary>
        /// BACnet side of the project. Its BacObjects list is read in step with
        /// mExternal.LonObjects by position throughout, so any code that adds or removes entries
        /// here must do the same there.
        /// </summary>
        public InternalBacNet mInternal { get; set; }
        /// <summary>
        /// LON side of the project. Besides its object list, it holds the device list whose enabled
        /// state decides which objects are shown as enabled, counted and exported.
        /// </summary>
        public ExternalLon mExternal { get; set; }
        /// <summary>
        /// Modbus side. It is created in the constructor, so the extra XML, XBL and form methods
        /// have an instance even when the project has no extra node. ParseExtraProtocol replaces it
        /// when it reads an MBS node.
        /// </summary>
        private Protocols.MB.Internal.InternalMbs mExtraMBS;
        #endregion Variables

        #region Handlers declaration
        /// <summary>
        /// These events are raised with no null check anywhere in the class, so the hosting code
        /// must subscribe to each one before the protocol objects or forms can fire a handler that
        /// forwards to it.
        /// </summary>
        public override event EventHandler UpdateSignalsGridView;
        public override event EventHandler UpdateThisSignalGridView;
        public override event EventHandler UpdateNeedSave;
        public override event EventHandler AutoEnumColMainHandler;
        public override event EventHandler StopUpdateSignalsGridView;
        #endregion Handlers declaration

        #region Overrided properties
        /// <summary>
        /// Return protocols from project.
        /// </summary>
        public override AppId ApplicationID => AppId.IBOX_BAC_LON;

        #endregion Overrided properties

        #region Parser/Printer protocol
        /// <summary>
        /// Constructor of this type of project
        /// </summary>
        /// <param name="_internal">Internal protocol</param>
        /// <param name="_external">External protocol</param>
        public JalvirixProjectBacnetLon(Internal_Protocol _internal, External_Protocol _external, bool initializeForm = true)
            : base(_internal, _external, initializeForm)
        {
            // Both the internal-table event and the general signals-grid event of the BACnet side
            // lead to the same UpdateSignals handler, so either one makes the host refresh the
            // whole grid.
            mInternal = new InternalBacNet(initializeForm);
            mInternal.UpdateSignalsGridViewInternal += UpdateSignals;
            mInternal.UpdateObjectInDataGridView += UpdateThisSignal;
            mInternal.UpdateNeedSave += UpdateNeedSaveProtocol;
            mInternal.UpdateSignalsGridView += UpdateSignals;

            // The LON side is created with BACnet as its partner protocol. Only its single-row
            // update event and its register auto-numbering event are forwarded to the host.
            mExternal = new ExternalLon(Internal_Protocol.BACNET, initializeForm);
            mExternal.UpdateObjectInDataGridView += UpdateThisSignal;
            mExternal.AutoEnumRegistersHandler += AutoEnumRegistersHandler;

            mExtraMBS = new InternalMbs(true, initializeForm, 30000, false);

            OemCodes.Add(0);
        }

        /// <summary>
        /// Parses internal protocol node from project.
        /// </summary>
        /// <param name="node">Node</param>
        public override void ParseInternalProtocol(XmlNode node)
        {
            mInternal.ParseProtocolXML(node);
        }

        /// <summary>
        /// Parses external protocol node from project.
        /// </summary>
        /// <param name="node">Node</param>
        public override void ParseExternalProtocol(XmlNode node)
        {
            mExternal.ParseProtocol(node);
        }

        /// <summary>
        /// Parses extea Modbus protocol node from project.
        /// </summary>
        /// <param name="node">Node</param>
        public override void ParseExtraProtocol(XmlNode node)
        {
            // XmlAttributeCollection returns null for a missing attribute, so a node without
            // ProtocolType throws here, and nothing in this method catches it.
            string type = node.Attributes["ProtocolType"].Value.ToString();

            switch(type)
            {
                case "MBS":
                    // An MBS node gets a new instance with its second constructor argument set to
                    // true, whatever initializeForm was, and the node is then read into it. This
                    // replaces the instance built by the constructor.
                    mExtraMBS = new InternalMbs(true, true, 30000, false);
                    mExtraMBS.ParseProtocolXML(node);
                    break;
                // ASCII nodes and any other protocol type leave the current Modbus instance
                // unchanged.
                case "ASCII":
                    break;
            }
        }

        /// <summary>
        /// Obtain internal protocol XML node to save.
        /// </summary>
        /// <param name="node">Root node of all internal protocol XMLs</param>
        /// <param name="xDoc">Root node of document</param>
        /// <returns>Returns the completed XBL protocol node</returns>
        public override XmlElement GetInternalXMLNode(ref XmlElement node, XmlDocument xDoc)
        {
            return mInternal.GetXMLProtocol(node, xDoc);
        }

        /// <summary>
        /// Obtain the external protocol XML node to save.
        /// </summary>
        /// <param name="node">Root node of all internal protocol XMLs</param>
        /// <param name="xDoc">Root node of document</param>
        /// <returns>Returns the completed XBL protocol node</returns>
        public override XmlElement GetExternalXMLNode(ref XmlElement node, XmlDocument xDoc)
        {
            return mExternal.GetXMLProtocol(node, xDoc);
        }

        /// <summary>
        /// Obtain the Modbus protocol XML node to save.
        /// </summary>
        /// <param name="node">Root node of all internal protocol XMLs</param>
        /// <param name="xDoc">Root node of document</param>
        /// <returns>Returns the completed XBL protocol node</returns>
        public override XmlElement GetExtraXMLNode(ref XmlElement node, XmlDocument xDoc)
        {
            // This writes the Modbus side even when no extra node was parsed, using the instance
            // built in the constructor.
            return mExtraMBS.GetXMLProtocol(node, xDoc);
        }
        /// <summary>
        /// Fills the BACnet settings from the BACNET section of a V4 ini file and then reads the
        /// objects from the signals file. Only DevName, Device, Port and EnableBBMD come from the
        /// ini; every other setting is set to a fixed value. Any exception is logged and reported
        /// as PARSE_INT_PROTOCOL with false. This includes the FormatException that Convert throws
        /// when Device or Port reads as an empty string.
        /// </summary>
        public override bool ParseInternalProtocolFromV4(JalvirixIni iniFile, string signalsFile, string externalName, out ProjectErrorV4 error)
        {
            error = ProjectErrorV4.OK;
            try
            {
                mInternal.DeviceName = iniFile.IniReadValue("BACNET", "DevName", "");
                mInternal.Media = true;
                mInternal.AutoBacName = false;
                mInternal.Password = "admin";
                mInternal.DeviceInstance = Convert.ToInt32(iniFile.IniReadValue("BACNET", "Device", ""));
                mInternal.UdpPort = Convert.ToUInt16(iniFile.IniReadValue("BACNET", "Port", ""));
                mInternal.IsForeignDevice = false;
                mInternal.BbmdIP = "1.1.1.1";
                mInternal.RegistrationTTL = 300;
                // Any value containing the character 1 turns BBMD on, so both 1 and 10 enable it;
                // a value without a 1 leaves it off.
                mInternal.IsBBMD = iniFile.IniReadValue("BACNET", "EnableBBMD", "").Contains("1") ? true : false;
                mInternal.MaxMasters = 127;
                mInternal.MaxInfoFrames = 1;
                mInternal.MacAddress = 1;
                mInternal.Baudrate = 0;

                // Objects are parsed only after the settings are in place, and externalName is
                // passed straight through to the object parser.
                mInternal.ParseBACObjectsFromV4(signalsFile, externalName);
            }
            catch (Exception ex)
            {
                error = ProjectErrorV4.PARSE_INT_PROTOCOL;
                SessionLog.WriteError(ex);
                return false;
            }
            return true;
        }
        /// <summary>
        /// Reads the LON settings and the device list from the LON section of the ini, then the LON
        /// objects from the signals file. It then makes sure each listed device has its
        /// communication-error pair. conversions is left null on every path. Failures are logged
        /// and reported as PARSE_EXT_PROTOCOL with false, and devices added before the failure stay
        /// in the list.
        /// </summary>
        public override bool ParseExternalProtocolFromV4(JalvirixIni iniFile, string signalsFile, string externalName, out List<ConversionV4> conversions, out ProjectErrorV4 error)
        {
            conversions = null;
            error = ProjectErrorV4.OK;
            try
            {
                mExternal.LenghtDomain = Convert.ToInt32(iniFile.IniReadValue("LON", "LenDomain", ""));
                // Domain is stored in the ini as text and is turned into a byte array by
                // TypeUtils.StringToByteArray.
                mExternal.Domain = TypeUtils.StringToByteArray(iniFile.IniReadValue("LON", "Domain",""));
                mExternal.Subnet = Convert.ToInt32(iniFile.IniReadValue("LON", "Subnet", ""));
                mExternal.LonNode = Convert.ToInt32(iniFile.IniReadValue("LON", "Node", ""));
                mExternal.AddressingMode = (LonAddressing)Convert.ToInt32(iniFile.IniReadValue("LON", "Addressing", ""));
                mExternal.PollPeriod = Convert.ToInt32(iniFile.IniReadValue("LON", "TimeoutPoll", ""));
                // Device keys are numbered from 1 while Index starts at 0. With NDevs 2, the D1
                // keys fill device 0 and the D2 keys fill device 1; an NDevs of 0 adds no devices.
                int nDevs = Convert.ToInt32(iniFile.IniReadValue("LON", "NDevs", ""));
                for (int i = 0; i < nDevs; i++)
                {
                    mExternal.Devices.Add(new LonDevice
                    {
                        Index = i,
                        Enabled = iniFile.IniReadValue("LON", "D" + (i + 1).ToString() + "-On", "").Contains("1") ? true : false,
                        NeuronID = TypeUtils.StringToByteArray(iniFile.IniReadValue("LON", "D" + (i + 1).ToString() + "-NId", "")),
                        Subnet = Convert.ToInt32(iniFile.IniReadValue("LON", "D" + (i + 1).ToString() + "-Sb", "")),
                        Node = Convert.ToInt32(iniFile.IniReadValue("LON", "D" + (i + 1).ToString() + "-Nd", "")),
                        Name = iniFile.IniReadValue("LON", "D" + (i + 1).ToString() + "-Nm", "Device")
                    });
                    // A device whose name reads as empty is given the name Unknown, so every
                    // device in the list has a non-empty name.
                    if (string.IsNullOrEmpty(mExternal.Devices.Last().Name))
                        mExternal.Devices.Last().Name = "Unknown";
                }
                mExternal.SnvtCollection = IntesisLon.PopulateSNVTTable();
                mExternal.ParseLonObjectsFromBACV4(signalsFile);
                foreach (LonDevice dev in mExternal.Devices)
                {
                    //If any device doesn't have BI for comms error then create it
                    if (!mExternal.LonObjects.Any(x => x.DeviceIndex == dev.Index && x.IsFixed && x.IsVirtual))
                    {
                        // The BI named after the device index goes to the end of BacObjects, with
                        // both index arguments set to the current count. The LON call then uses
                        // LonObjects.Count, which matches the count the BACnet call saw only while
                        // the two lists have the same length.
                        mInternal.CreateBacNetObject("Comm Error Device " + dev.Index, Protocols.BAC.BacnetType.BI, false, -1, 255, -1, -1, mInternal.BacObjects.Count, mInternal.BacObjects.Count, true, true, -1, -1, false, "");
                        mExternal.CreateLONObject(mExternal.LonObjects.Count, mExternal.LonObjects.Count, dev.Index, -1, 0, -1, -2, true, true);
                    }
                }
            }
            catch (Exception ex)
            {
                error = ProjectErrorV4.PARSE_EXT_PROTOCOL;
                SessionLog.WriteError(ex);
                return false;
            }
            return true;
        }
        #endregion Parser/Printer protocol

        #region XBL Methods
        public override bool CreateInternalXBLNode(out XblNode internalNode, out string messageError)
        {
            return mInternal.CreateInternalXBLNode(out internalNode, out messageError);
        }

        public override bool CreateExternalXBLNode(out XblNode externalNode, out string messageError)
        {
            return mExternal.CreateExternalXBLNode(out externalNode, out messageError);
        }

        /// <summary>
        /// The Modbus node is built with the InternalMbs internal-protocol builder, the same call
        /// used for its object list.
        /// </summary>
        public override bool CreateExtraXBLNode(out XblNode extraNode, out string messageError)
        {
            return mExtraMBS.CreateInternalXBLNode(out extraNode, out messageError);
        }

        /// <summary>
        /// The extra protocol is reported as enabled for every project of this type.
        /// </summary>
        public override bool ExtraProtocolEnabled()
        {
            return true;
        }

        /// <summary>
        /// Builds the Enabled lists, device error indexes, ID tables and conversion tables from the
        /// configured objects. When the Modbus extra protocol is selected, the link-table variant
        /// runs instead of the steps below. Any exception, including a FindIndex miss inside the
        /// link-table variant, is logged and turned into error_preXBLActions with false.
        /// </summary>
        public override bool PreXBLActions(out string messageError)
        {
            messageError = "";
            try
            {
                if(InternalExtraProtocol == InternalExtra_Protocol.MBS)
                {
                    PreXBLActions(true);
                }
                else
                {
                    //Taking enabled objects and create list
                    mInternal.EnabledBacObjects = new List<BACNetSrvObject>();
                    mInternal.ErrorSignals = new List<BACNetSrvObject>();
                    mExternal.EnabledLonObjects = new List<LonObject>();
                    mExternal.EnabledLonErrorObjects = new List<LonObject>();
                    mExternal.EnabledDevices = new List<LonDevice>();
                    mExternal.EnabledDevices = new List<LonDevice>();
                    // Only active objects whose LON partner belongs to an enabled device are
                    // taken. The BACnet object at position i and the LON object at position i are
                    // always added or skipped together.
                    for (int i = 0; i < mInternal.BacObjects.Count; i++)
                    {
                        if (mInternal.BacObjects[i].Active && (!mInternal.BacObjects[i].IsVirtual) && mExternal.IsEnabledDevice(mExternal.LonObjects[i]))
                        {
                            BACNetSrvObject bObj = new BACNetSrvObject(mInternal.BacObjects[i]);
                            // ExternalID starts as the position in the enabled list. That position
                            // is the same for the BACnet copy and the LON copy, so each can find
                            // its partner before anything is sorted.
                            bObj.ExternalID = (short)mInternal.EnabledBacObjects.Count;
                            mInternal.EnabledBacObjects.Add(bObj);

                            LonObject lObj = new LonObject(mExternal.LonObjects[i]);
                            lObj.ExternalID = (short)mExternal.EnabledLonObjects.Count;
                            mExternal.EnabledLonObjects.Add(lObj);
                        }
                        else if (mInternal.BacObjects[i].Active && (mInternal.BacObjects[i].IsVirtual) && mExternal.IsEnabledDevice(mExternal.LonObjects[i]))
                        {
                            //Add virtual error signals
                            BACNetSrvObject bObj = new BACNetSrvObject(mInternal.BacObjects[i]);
                            // Virtual objects are the per-device communication-error signals. They
                            // are numbered separately in ErrorSignals and EnabledLonErrorObjects,
                            // again with matching positions in the two lists.
                            bObj.ExternalID = (short)mInternal.ErrorSignals.Count;
                            mInternal.ErrorSignals.Add(bObj);
                            LonObject lObj = new LonObject(mExternal.LonObjects[i]);
                            lObj.ExternalID = (short)mExternal.EnabledLonErrorObjects.Count;
                            mExternal.EnabledLonErrorObjects.Add(lObj);
                        }
                    }
                    //Sort devices list
                    mExternal.CreateEnabledDevicesList();

                    // ErrorSignals and EnabledLonErrorObjects were filled in step above, so
                    // position i names the same error signal in both lists.
                    for (int i = 0; i < mInternal.ErrorSignals.Count; i++)
                    {
                        int devIndex = mExternal.EnabledLonErrorObjects[i].DeviceIndex;
                        //Asign indxComm BI object for each device
                        if (devIndex != -1)
                        {
                            // DeviceIndex is used directly as a position in EnabledDevices. The
                            // entry is rebuilt with IdxCommError set, for now, to the BACnet
                            // ObjectID of the error BI; that ObjectID is replaced by a table row
                            // further down. Error signals with DeviceIndex -1 change no device.
                            LonDevice dev = new LonDevice(mExternal.EnabledDevices[devIndex]);
                            dev.IdxCommError = mInternal.ErrorSignals[i].ObjectID;
                            mExternal.EnabledDevices[devIndex] = dev;
                        }
                    }
                    //Sort Bac objects by ID
                    mInternal.EnabledBacObjects = mInternal.EnabledBacObjects.OrderBy(x => x.ObjectID).ToList();

                    //Fill the table
                    mInternal.FillBacOnbjectAuxTable();

                    //Set external ID once sorted
                    for (int i = 0; i < mInternal.BacObjectIdTable.Count; i++)
                    {
                        // idExt is the position the object had in the enabled lists before the
                        // sort by ObjectID, so it picks out the partner LON object, whose
                        // ExternalID becomes i, the object's row in BacObjectIdTable. For example,
                        // with enabled ObjectIDs 7 then 3, the LON partners first hold 0 and 1. If
                        // the table lists ObjectID 3 first, the LON object at position 1 gets 0
                        // and the one at 0 gets 1.
                        int idExt = mInternal.BacObjectIdTable[i].ExternalID;
                        if (idExt != -1 && !mInternal.BacObjectIdTable[i].IsVirtual)
                        {
                            LonObject lObj = new LonObject(mExternal.EnabledLonObjects[idExt]);
                            lObj.ExternalID = (short)i;
                            mExternal.EnabledLonObjects[idExt] = lObj;
                        }
                    }
                    //Set error signals to devices list
                    for (int i = 0; i < mExternal.EnabledDevices.Count; i++)
                    {
                        // IdxCommError still holds a BACnet ObjectID at this point. FindIndex
                        // swaps it for the row in BacObjectIdTable that has that ObjectID, or for
                        // -1 when no row does.
                        LonDevice dev = new LonDevice(mExternal.EnabledDevices[i]);
                        dev.IdxCommError = mInternal.BacObjectIdTable.FindIndex(x => x.ObjectID == dev.IdxCommError);
                        mExternal.EnabledDevices[i] = dev;
                    }

                    //Sort LON config array by external ID
                    mExternal.SortLONArray();

                    //Update signal index
                    UpdateBACNetIndexes();

                    //Reset Process ID generator
                    mInternal.ProcIdGenerator = 0;

                    //Creation of alarm and fault tables
                    mInternal.CreateAlarmFaultTables();

                    //Create conversions and mappings
                    CreateConversionsTable();

                    //Create bits table for auxiliar
                    mInternal.CreateStatesTable();
                }
            }
            catch (Exception ex)
            {
                SessionLog.WriteError(ex);
                messageError = Properties.Resources.error_preXBLActions;
                return false;
            }
            return true;
        }

        /// <summary>
        /// Variant used when Modbus is the extra protocol. Besides the Enabled lists, it fills
        /// ProjectLinkTable, whose items tie each BACnet, LON, device-error and Modbus entry to its
        /// partners. Partners are matched by ConfigID. A ConfigID with no match makes FindIndex
        /// return -1, and the indexer after it throws; the public PreXBLActions catches that.
        /// </summary>
        internal void PreXBLActions(bool extraProtocol)
        {
            // A new link table each run, so items from an earlier run do not carry over into this
            // one.
            ProjectLinkTable = new LinkTable();

            //Taking enabled objects and create list
            mInternal.EnabledBacObjects = new List<BACNetSrvObject>();
            mInternal.ErrorSignals = new List<BACNetSrvObject>();
            mExternal.EnabledLonObjects = new List<LonObject>();
            mExternal.EnabledLonErrorObjects = new List<LonObject>();
            mExternal.EnabledDevices = new List<LonDevice>();
            mExtraMBS.EnabledMbsObjects = new List<Protocols.MB.MbsObject>();

            //Create active signals list
            int confMBSIndex = 0;
            // Unlike the other path, virtual objects stay in EnabledBacObjects alongside the rest,
            // and every object taken here also gets a Modbus object.
            for (int i = 0; i < mInternal.BacObjects.Count; i++)
            {
                if (mInternal.BacObjects[i].Active && mExternal.IsEnabledDevice(mExternal.LonObjects[i]))
                {
                    BACNetSrvObject bObj = new BACNetSrvObject(mInternal.BacObjects[i]);
                    bObj.ExternalID = (short)mInternal.EnabledBacObjects.Count;
                    mInternal.EnabledBacObjects.Add(bObj);

                    if (mInternal.BacObjects[i].IsVirtual)
                    {
                        LonObject lObj = new LonObject(mExternal.LonObjects[i]);
                        lObj.ExternalID = (short)mExternal.EnabledLonObjects.Count;
                        mExternal.EnabledLonErrorObjects.Add(lObj);
                    }
                    else
                    {
                        LonObject lObj = new LonObject(mExternal.LonObjects[i]);
                        // A non-virtual LON object's ExternalID is the position its BACnet partner
                        // has just taken in EnabledBacObjects, so before the link tables exist it
                        // points straight at that partner.
                        lObj.ExternalID = (short)mInternal.EnabledBacObjects.Count - 1;
                        mExternal.EnabledLonObjects.Add(lObj);
                    }

                    // confMBSIndex advances by two per object when FormatExtra is 1 and by one
                    // otherwise. Three objects get 0, 2 and 4 in the first case and 0, 1 and 2 in
                    // the second.
                    Protocols.MB.MbsObject mbsObj = mExtraMBS.CreateMBSObjectExtra(mInternal.BacObjects[i], confMBSIndex);
                    mExtraMBS.EnabledMbsObjects.Add(mbsObj);

                    if (mExtraMBS.FormatExtra == 1)
                        confMBSIndex++;

                    confMBSIndex++;
                }
            }
            // Conversions are built at this point so the loop below can copy each BACnet object's
            // ConversionID to the Modbus object at the same position. Both lists got one entry per
            // object taken, in the same order, so positions match.
            CreateConversionsTable();

            for(int i = 0; i < mInternal.EnabledBacObjects.Count; i++)
            {
                mExtraMBS.EnabledMbsObjects[i].ConversionID = mInternal.EnabledBacObjects[i].ConversionID;
            }
            //Sort devices list
            mExternal.CreateEnabledDevicesList();

            //Configure link tables
            CreateLinkTables();

            // From here on, each ExternalID and IdxCommError holds the id of the first link item
            // CreateLinkTables made for it. This first pass passes each partner's link id together
            // with the BACnet ObjectID, before the BACnet list is sorted.
            int extID, devID, new_i;
            int index = 0;
            //Update indexes for BACnet objects
            while (index < mInternal.EnabledBacObjects.Count)
            {
                // A virtual object is an error signal, so its link id comes from the device it
                // reports on. Its LON twin's DeviceIndex, used as a position in EnabledDevices,
                // gives that device's IdxCommError.
                if (mInternal.EnabledBacObjects[index].IsVirtual)
                {
                    new_i = mExternal.EnabledLonErrorObjects.FindIndex(x => x.ConfigID == mInternal.EnabledBacObjects[index].ConfigID);
                    devID = mExternal.EnabledLonErrorObjects[new_i].DeviceIndex;
                    extID = mExternal.EnabledDevices[devID].IdxCommError;
                    ProjectLinkTable.UpdateLinkTable(extID, mInternal.EnabledBacObjects[index].ObjectID);
                }
                else
                {
                    new_i = mExternal.EnabledLonObjects.FindIndex(x => x.ConfigID == mInternal.EnabledBacObjects[index].ConfigID);
                    extID = mExternal.EnabledLonObjects[new_i].ExternalID;
                    ProjectLinkTable.UpdateLinkTable(extID, mInternal.EnabledBacObjects[index].ObjectID);

                    // The Modbus partner is found by the same ConfigID, and its link id is passed
                    // with the same BACnet ObjectID.
                    new_i = mExtraMBS.EnabledMbsObjects.FindIndex(x => x.ConfigID == mInternal.EnabledBacObjects[index].ConfigID);
                    extID = mExtraMBS.EnabledMbsObjects[new_i].ExternalID;
                    ProjectLinkTable.UpdateLinkTable(extID, mInternal.EnabledBacObjects[index].ObjectID);
                }
                index++;
            }
            //Sort Bac objects by ID
            mInternal.EnabledBacObjects = mInternal.EnabledBacObjects.OrderBy(x => x.ObjectID).ToList();

            //Fill the table
            mInternal.FillBacOnbjectAuxTable();

            //Update BacNet array indexes
            index = 0;
            // This second pass runs after the sort by ObjectID and repeats the same lookups. It
            // now passes each object's new position in EnabledBacObjects instead of its ObjectID.
            while (index < mInternal.EnabledBacObjects.Count)
            {
                if (mInternal.EnabledBacObjects[index].IsVirtual)
                {
                    new_i = mExternal.EnabledLonErrorObjects.FindIndex(x => x.ConfigID == mInternal.EnabledBacObjects[index].ConfigID);
                    devID = mExternal.EnabledLonErrorObjects[new_i].DeviceIndex;
                    extID = mExternal.EnabledDevices[devID].IdxCommError;
                    ProjectLinkTable.UpdateLinkTable(extID, index);
                }
                else
                {
                    new_i = mExternal.EnabledLonObjects.FindIndex(x => x.ConfigID == mInternal.EnabledBacObjects[index].ConfigID);
                    extID = mExternal.EnabledLonObjects[new_i].ExternalID;
                    ProjectLinkTable.UpdateLinkTable(extID, index);

                    new_i = mExtraMBS.EnabledMbsObjects.FindIndex(x => x.ConfigID == mInternal.EnabledBacObjects[index].ConfigID);
                    extID = mExtraMBS.EnabledMbsObjects[new_i].ExternalID;
                    ProjectLinkTable.UpdateLinkTable(extID, index);
                }
                index++;
            }
            //Sort LON config array by external ID
            mExternal.SortLONArray();

            //Update LON array indexes
            index = 0;
            // After SortLONArray, each non-virtual LON position is passed twice: with its BACnet
            // partner's link id, and with the id right after its Modbus partner's link id.
            while (index < mExternal.EnabledLonObjects.Count)
            {
                if (!mExternal.EnabledLonObjects[index].IsVirtual)
                {
                    new_i = mInternal.EnabledBacObjects.FindIndex(x => x.ConfigID == mExternal.EnabledLonObjects[index].ConfigID);
                    extID = mInternal.EnabledBacObjects[new_i].ExternalID;
                    ProjectLinkTable.UpdateLinkTable(extID, index);

                    new_i = mExtraMBS.EnabledMbsObjects.FindIndex(x => x.ConfigID == mExternal.EnabledLonObjects[index].ConfigID);
                    extID = mExtraMBS.EnabledMbsObjects[new_i].ExternalID;
                    ProjectLinkTable.UpdateLinkTable(extID + 1, index);
                }
                index++;
            }

            //Update MODBUS array indexes
            index = 0;
            // Each Modbus position is passed with the id right after a partner's stored link id.
            // For virtual objects that partner is the device's IdxCommError; otherwise both the
            // BACnet partner and the LON partner are used.
            while (index < mExtraMBS.EnabledMbsObjects.Count)
            {
                if (mExtraMBS.EnabledMbsObjects[index].IsVirtual)
                {
                    new_i = mExternal.EnabledLonErrorObjects.FindIndex(x => x.ConfigID == mExtraMBS.EnabledMbsObjects[index].ConfigID);
                    devID = mExternal.EnabledLonErrorObjects[new_i].DeviceIndex;
                    extID = mExternal.EnabledDevices[devID].IdxCommError;
                    ProjectLinkTable.UpdateLinkTable(extID + 1, index);
                }
                else
                {
                    new_i = mInternal.EnabledBacObjects.FindIndex(x => x.ConfigID == mExtraMBS.EnabledMbsObjects[index].ConfigID);
                    extID = mInternal.EnabledBacObjects[new_i].ExternalID;
                    ProjectLinkTable.UpdateLinkTable(extID + 1, index);

                    new_i = mExternal.EnabledLonObjects.FindIndex(x => x.ConfigID == mExtraMBS.EnabledMbsObjects[index].ConfigID);
                    extID = mExternal.EnabledLonObjects[new_i].ExternalID;
                    ProjectLinkTable.UpdateLinkTable(extID + 1, index);
                }
                index++;
            }

            //Reset Process ID generator
            mInternal.ProcIdGenerator = 0;

            //Creation of alarm and fault tables
            mInternal.CreateAlarmFaultTables();

            //Create conversions and mappings
            CreateConversionsTable();

            //Create bits table for auxiliar
            mInternal.CreateStatesTable();

        }
        
        /// <summary>
        /// Creates two link items for each enabled BACnet object, LON object, device and Modbus
        /// object, in that order. Each item is made from the current ExternalID or IdxCommError, so
        /// those must already hold partner positions. Only the id returned for the first item is
        /// stored back; the later passes use that stored id and the id one above it.
        /// </summary>
        private void CreateLinkTables()
        {
            // Clearing first keeps items from an earlier run out of the ids handed out below.
            ProjectLinkTable.ClearTable();

            for (int i = 0; i < mInternal.EnabledBacObjects.Count; i++)
            {
                BACNetSrvObject bObj = new BACNetSrvObject(mInternal.EnabledBacObjects[i]);
                bObj.UseLinkTables = true;

                int idExt = ProjectLinkTable.CreateNewLinkItem(1, bObj.ExternalID, bObj.ConversionID, false);
                // For BACnet objects the first item carries the object's ConversionID and the
                // second carries 255. LON objects carry their ConversionID on both items.
                ProjectLinkTable.CreateNewLinkItem(2, bObj.ExternalID, 255, true);

                bObj.ExternalID = idExt;
                mInternal.EnabledBacObjects[i] = bObj;
            }
            for (int i = 0; i < mExternal.EnabledLonObjects.Count; i++)
            {
                LonObject lObj = new LonObject(mExternal.EnabledLonObjects[i]);
                lObj.UseLinkTables = true;

                short idExt = (short)ProjectLinkTable.CreateNewLinkItem(0, lObj.ExternalID, lObj.ConversionID, false);
                ProjectLinkTable.CreateNewLinkItem(2, lObj.ExternalID, lObj.ConversionID, true);

                lObj.ExternalID = idExt;
                mExternal.EnabledLonObjects[i] = lObj;
            }
            for (int i = 0; i < mExternal.EnabledDevices.Count; i++)
            {
                // Devices are changed in place, with no copy. Assigning a property through the
                // list indexer compiles only because LonDevice is a reference type.
                mExternal.EnabledDevices[i].UseLinkTables = true;

                short idExt = (short)ProjectLinkTable.CreateNewLinkItem(0, mExternal.EnabledDevices[i].IdxCommError, 255, false);
                ProjectLinkTable.CreateNewLinkItem(2, mExternal.EnabledDevices[i].IdxCommError, 255, true);

                mExternal.EnabledDevices[i].IdxCommError = idExt;
            }
            // Modbus objects carry 255 on the first item and their ConversionID on the second, the
            // reverse of the BACnet layout.
            for (int i = 0; i < mExtraMBS.EnabledMbsObjects.Count; i++)
            {
                Protocols.MB.MbsObject lObj = new Protocols.MB.MbsObject(mExtraMBS.EnabledMbsObjects[i]);
                lObj.UseLinkTables = true;

                short idExt = (short)ProjectLinkTable.CreateNewLinkItem(0, lObj.ExternalID, 255, false);
                ProjectLinkTable.CreateNewLinkItem(1, lObj.ExternalID, lObj.ConversionID, true);

                lObj.ExternalID = idExt;
                mExtraMBS.EnabledMbsObjects[i] = lObj;
            }
        }
        /// <summary>
        /// Sets each enabled BACnet object's ExternalID to the position of its LON partner in the
        /// sorted EnabledLonObjects. The LON object's ExternalID is read as a row in
        /// BacObjectIdTable, and that row's ObjectID finds the BACnet object. For example, the LON
        /// object at position 4 with ExternalID 2 reads table row 2, say ObjectID 9, and BACnet
        /// object 9 gets ExternalID 4. If ObjectIDs repeat, Find and FindIndex both take the first
        /// match.
        /// </summary>
        private void UpdateBACNetIndexes()
        {
            for (int i = 0; i < mExternal.EnabledLonObjects.Count; i++)
            {
                int idAux = mExternal.EnabledLonObjects[i].ExternalID;
                if(idAux != -1)
                {
                    int objectId = mInternal.BacObjectIdTable[idAux].ObjectID;
                    BACNetSrvObject auxBacObj = new BACNetSrvObject(mInternal.EnabledBacObjects.Find(x => x.ObjectID == objectId));
                    auxBacObj.ExternalID = i;
                    int index = mInternal.EnabledBacObjects.FindIndex(x => x.ObjectID == objectId);
                    mInternal.EnabledBacObjects[index] = auxBacObj;
                }
            }
        }

        /// <summary>
        /// DeviceIndex -1 is the value carried by rows created without a device and by rows whose
        /// device was removed; it counts as enabled here. GetActiveSignals and CheckLicense use
        /// this test, while the grid, CheckObjects and PreXBLActions use IsEnabledDevice.
        /// </summary>
        private bool EnabledLONDevice(int deviceIndex)
        {
            if (deviceIndex == -1)
                return true;

            foreach (var dev in mExternal.Devices)
            {
                if (dev.Enabled)
                    return true;
            }
            return false;
        }

        /// <summary>
        /// Rebuilds ActiveConversions from an empty list, adding the BACnet conversions before the
        /// LON ones. ActiveMappings is only reset here, since neither call receives it. An
        /// exception is logged and swallowed, so callers go on and the lists may be left partly
        /// filled.
        /// </summary>
        private void CreateConversionsTable()
        {
            try
            {
                ActiveConversions = new List<Conversion>();
                ActiveMappings = new List<RemapLut>();
                mInternal.CreateConversionsTable(mFilters, mOperations, ActiveConversions);
                mExternal.CreateConversionsTable(mFilters, mOperations, ActiveConversions);
            }
            catch (Exception ex)
            {
                SessionLog.WriteError(ex);
            }
        }
        /// <summary>
        /// Sorts BacObjects by ConfigID again, so the list is back in the order the grid code
        /// indexes by, with the first cell showing ConfigID plus one.
        /// </summary>
        public override bool PostXBLActions(out string messageError)
        {
            messageError = "";
            try
            {
                mInternal.BacObjects = mInternal.BacObjects.OrderBy(x => x.ConfigID).ToList();
                return true;
            }
            catch(Exception ex)
            {
                SessionLog.WriteError(ex);
                messageError = Properties.Resources.error_postXBLActions;
                return false;
            }
        }
        /// <summary>
        /// LON objects are checked only if the BACnet check passes, so messageError comes from
        /// whichever check ran last.
        /// </summary>
        public override bool CheckProjectAfterXblActions(out string messageError)
        {
            if (mInternal.CheckObjectsAfterXblActions(out messageError))
            {
                if (mExternal.CheckObjectsAfterXblActions(out messageError))
                {
                    return true;
                }
            }
            return false;
        }
        #endregion XBL Methods

        #region Update Project methods
        /// <summary>
        /// Update internal parameters from last XBL, if internal protocol is
        /// dynamically calculated.
        /// </summary>
        /// <param name="xblInfo">List of all node XBLs</param>
        /// <returns></returns>
        public override bool UpdateProjectParametersFromXBL(List<XblElement> xblInfo)
        {
            try
            {
                // Only the third XBL element is read, cast through object to XblNode. A list with
                // fewer than three elements, or an element of another type, throws, and the method
                // logs it and returns false.
                mInternal.UpdateBACNetParametersFromXBL((XblNode)(object)xblInfo[2]);
            }
            catch (Exception ex)
            {
                SessionLog.WriteError("UpdateProjectParametersFromXBL", ex);
                return false;
            }
            return true;

        }

        /// <summary>
        /// Update project maximum objects available from license (and internal/external protocol).
        /// </summary>
        /// <param name="appLicense">Xbl application license</param>
        public override void UpdateProjectLicense(string appLicense)
        {
            // Each known license number sets the same MaxObjects on both sides, and -1 gives 3000.
            // Any other number, such as 500, falls back to 100, while text that is not a number at
            // all gives 3000.
            if (int.TryParse(appLicense, out int licNumber))
            {
                switch (licNumber)
                {
                    case -1:
                        mInternal.MaxObjects = 3000;
                        mExternal.MaxObjects = 3000;
                        break;
                    case 100:
                        mInternal.MaxObjects = 100;
                        mExternal.MaxObjects = 100;
                        break;
                    case 250:
                        mInternal.MaxObjects = 250;
                        mExternal.MaxObjects = 250;
                        break;
                    case 600:
                        mInternal.MaxObjects = 600;
                        mExternal.MaxObjects = 600;
                        break;
                    case 1200:
                        mInternal.MaxObjects = 1200;
                        mExternal.MaxObjects = 1200;
                        break;
                    case 3000:
                        mInternal.MaxObjects = 3000;
                        mExternal.MaxObjects = 3000;
                        break;

                    default:
                        mInternal.MaxObjects = 100;
                        mExternal.MaxObjects = 100;
                        break;
                }
            }
            else
            {
                //By default we set 3000 points
                mInternal.MaxObjects = 3000;
                mExternal.MaxObjects = 3000;
            }
        }

        /// <summary>
        /// Fixed upper bound for this product, independent of the license loaded.
        /// </summary>
        public override int GetMaxLicense()
        {
            return 3000;
        }

        /// <summary>
        /// Counts active BACnet objects whose LON partner passes EnabledLONDevice. CheckLicense
        /// fills its lists with the same test, so this count matches what the license check sees.
        /// </summary>
        public override int GetActiveSignals()
        {
            int count = 0;
            for (int i = 0; i < mInternal.BacObjects.Count; i++)
            {
                if (mInternal.BacObjects[i].Active && EnabledLONDevice(mExternal.LonObjects[i].DeviceIndex))
                {
                    count++;
                }
            }
            return count;
        }

        /// <summary>
        /// The limit set on the BACnet side by UpdateProjectLicense.
        /// </summary>
        public override int GetMaxSignals()
        {
            return mInternal.MaxObjects;
        }

        public override int GetMaxSignalsDisconnected()
        {
            return 3000;
        }

        /// <summary>
        /// Returns the same text for any license string.
        /// </summary>
        internal static string GetLicenseComment(string appLicense)
        {
            return "-";
        }
        #endregion Update Project methods

        #region UI Project Methods
        /// <summary>
        /// Validates one edited grid row in two halves. The first internal-column cells go to the
        /// BACnet check and the following external-column cells to the LON check, then
        /// CheckThisRowSpecific sets the read-only flags. The passed row itself is updated and
        /// returned, and null means a check failed. When the LON half fails, the BACnet half's
        /// values have already been written back to the row.
        /// </summary>
        public override DataGridViewRow CheckThisRow(DataGridViewRow oldDataRow, ref bool isCorrect, int indexChanged)
        {
            DataGridViewRow returnedRow = oldDataRow;
            DataGridViewRow tempDataRow = new DataGridViewRow();
            for (int i = 0; i < mInternal.GetInternalCols().Count; i++)
            {
                // ReadOnly is cleared on both the source cell and its clone, so each protocol
                // check starts from editable cells and sets the flags itself.
                oldDataRow.Cells[i].ReadOnly = false;
                DataGridViewCell tempCell = (DataGridViewCell)oldDataRow.Cells[i].Clone();
                tempCell.Value = oldDataRow.Cells[i].Value;
                tempDataRow.Cells.Add(tempCell);
                tempCell.ReadOnly = false;
            }
            
            tempDataRow = mInternal.CheckThisRow(tempDataRow, indexChanged, ref isCorrect);

            if (!isCorrect)
                return null;
            //Update valid values
            for (int i = 0; i < mInternal.GetInternalCols().Count; i++)
            {
                returnedRow.Cells[i].Value = tempDataRow.Cells[i].Value;
                returnedRow.Cells[i].ReadOnly = tempDataRow.Cells[i].ReadOnly;
            }

            //Second part
            tempDataRow = new DataGridViewRow();
            for (int i = mInternal.GetInternalCols().Count; i < mExternal.GetExternalCols().Count + mInternal.GetInternalCols().Count; i++)
            {
                oldDataRow.Cells[i].ReadOnly = false;
                DataGridViewCell tempCell = (DataGridViewCell)oldDataRow.Cells[i].Clone();
                tempCell.Value = oldDataRow.Cells[i].Value;
                tempDataRow.Cells.Add(tempCell);
                tempCell.ReadOnly = false;
            }

            // indexChanged is shifted into LON column numbering. With 10 BACnet columns, a change
            // in grid column 12 is column 2 for the LON check, and a change in a BACnet column
            // gives a negative value.
            tempDataRow = mExternal.CheckThisRow(tempDataRow, indexChanged - mInternal.GetInternalCols().Count, ref isCorrect);
            if (!isCorrect)
                return null;

            //Update valid values
            for (int i = mInternal.GetInternalCols().Count; i < mExternal.GetExternalCols().Count + mInternal.GetInternalCols().Count; i++)
            {
                // LON cells start at index 0 in the temporary row, so the grid index is shifted
                // back by the BACnet column count.
                returnedRow.Cells[i].Value = tempDataRow.Cells[i - mInternal.GetInternalCols().Count].Value;
                returnedRow.Cells[i].ReadOnly = tempDataRow.Cells[i - mInternal.GetInternalCols().Count].ReadOnly;
            }

            returnedRow = CheckThisRowSpecific(returnedRow, indexChanged);

            return returnedRow;
        }

        /// <summary>
        /// Forwarded with an empty-string sender, so the host learns only that the whole grid
        /// should be refreshed.
        /// </summary>
        private void UpdateSignals(object sender, EventArgs e)
        {
            UpdateSignalsGridView("", e);
        }

        private void UpdateThisSignal(object sender, EventArgs e)
        {
            // The sender must be a CellModificationModel; any other sender throws
            // InvalidCastException here.
            CellModificationModel cellObject = (CellModificationModel)sender;
            UpdateThisSignalGridView(cellObject, e);
        }

        private void UpdateNeedSaveProtocol(object sender, EventArgs e)
        {
            UpdateNeedSave("", e);
        }

        private void AutoEnumRegistersHandler(object sender, EventArgs e)
        {
            AutoEnumColMainHandler(sender, e);
        }

        /// <summary>
        /// Sets the read-only flags that depend on project state. The first cell holds ConfigID
        /// plus one, so a row showing 5 reads BacObjects[4]. LON columns are addressed as the
        /// BACnet column count plus the LON column constant. The cell right after all protocol
        /// columns is the conversions button. Fixed objects lock type, units, COV increment,
        /// device, SNVT, address, read/write mode and conversions.
        /// </summary>
        public override DataGridViewRow CheckThisRowSpecific(DataGridViewRow dataGridViewRow, int indexChanged, int rowIndex = -1)
        {
            int configID = Convert.ToInt32(dataGridViewRow.Cells[0].Value) - 1;

            // With automatic BACnet naming the name column cannot be edited, since the name is
            // generated.
            if (mInternal.AutoBacName)
                dataGridViewRow.Cells[mInternal.COL_BACNAME].ReadOnly = true;
            else
                dataGridViewRow.Cells[mInternal.COL_BACNAME].ReadOnly = false;

            // The LON index column can never be edited.
            dataGridViewRow.Cells[mInternal.ColumnsCount + mExternal.COL_INDEX].ReadOnly = true;

            if (mInternal.BacObjects[configID].IsFixed)
            {
                dataGridViewRow.Cells[mInternal.COL_BACTYPE].ReadOnly = true;
                dataGridViewRow.Cells[mInternal.COL_UNITS].ReadOnly = true;
                dataGridViewRow.Cells[mInternal.COL_COVINCREMENT].ReadOnly = true;
                dataGridViewRow.Cells[mInternal.ColumnsCount + mExternal.COL_DEVICE].ReadOnly = true;
                dataGridViewRow.Cells[mInternal.ColumnsCount + mExternal.COL_SNVTNAME].ReadOnly = true;
                dataGridViewRow.Cells[mInternal.ColumnsCount + mExternal.COL_ADDRESS].ReadOnly = true;
                dataGridViewRow.Cells[mInternal.ColumnsCount + mExternal.COL_RW].ReadOnly = true;
                dataGridViewRow.Cells[mInternal.ColumnsCount + mExternal.ColumnsCount].ReadOnly = true; //Conversions
            }

            return dataGridViewRow;
        }

        /// <summary>
        /// Builds one row per BacObjects position: BACnet cells, then LON cells, then the
        /// conversion value cell and button cell. Rows whose device is disabled get the disabled
        /// text color. Any exception discards all rows built so far, returns false and reports the
        /// error message with the exception text.
        /// </summary>
        public override bool PopulateSignalsGridView(out List<DataGridViewRow> rows, out string errorMessage)
        {
            List<DataGridViewRow> populatedRows = new List<DataGridViewRow>();
            try
            {
                for (int configID = 0; configID < mInternal.BacObjects.Count; configID++)
                {
                    DataGridViewRow dataGridViewrow = new DataGridViewRow();
                    mInternal.PopulateRow(ref dataGridViewrow, configID);
                    mExternal.PopulateRow(ref dataGridViewrow, configID);

                    PopulateExtraParameters(ref dataGridViewrow, configID);

                    Color colorText;
                    if (!mExternal.IsEnabledDevice(mExternal.LonObjects[configID]))
                        colorText = JalvirixColors.FORE_CELL_DISABLED;
                    else
                        colorText = JalvirixColors.FORE_CELL_ENABLED;

                    foreach (DataGridViewCell dataGridViewCell in dataGridViewrow.Cells)
                    {
                        // Virtual error signals get their own back color. Other rows turn white
                        // when the second cell converts to true and otherwise keep their current
                        // back color.
                        if (mInternal.BacObjects[configID].IsVirtual)
                        {
                            dataGridViewCell.Style.BackColor = JalvirixColors.BACK_CELL_VIRTUAL;
                        }
                        else if (Convert.ToBoolean(dataGridViewrow.Cells[1].Value))
                        {
                            dataGridViewCell.Style.BackColor = Color.White;
                        }

                        dataGridViewCell.Style.ForeColor = colorText;
                    }
                    populatedRows.Add(dataGridViewrow);
                    // Visibility is set after the row joins the list. With HideDisabledRows, the
                    // row is hidden when its device is disabled or its BACnet object is inactive.
                    ApplyRowVisualization(dataGridViewrow, configID);
                }
            }
            catch (Exception ex)
            {
                errorMessage = Properties.Resources.message_errorDataGrid + ex.Message;
                SessionLog.WriteError(errorMessage, ex);
                rows = null;
                return false;
            }
            rows = populatedRows;
            errorMessage = "";
            return true;
        }

        /// <summary>
        /// Builds summary rows from BACnet, LON and Modbus cells, without the conversion cells. A
        /// row whose cell count differs from the sum of the three column counts is dropped without
        /// notice. On an exception the user sees a message box over the first open form, and the
        /// method returns an empty list.
        /// </summary>
        public override List<DataGridViewRow> PopulateSummaryGridView()
        {
            List<DataGridViewRow> populatedRows = new List<DataGridViewRow>();
            try
            {
                for (int configID = 0; configID < mInternal.BacObjects.Count; configID++)
                {
                    DataGridViewRow dataGridViewrow = new DataGridViewRow();
                    mInternal.PopulateRow(ref dataGridViewrow, configID, null, false, false, "");
                    mExternal.PopulateRow(ref dataGridViewrow, configID);
                    mExtraMBS.PopulateExtraRow(ref dataGridViewrow, configID);

                    if (dataGridViewrow.Cells.Count == (mInternal.ColumnsCount + mExternal.ColumnsCount + mExtraMBS.ColumnsCount))
                    {
                        foreach (DataGridViewCell dataGridViewCell in dataGridViewrow.Cells)
                        {
                            if (Convert.ToBoolean(dataGridViewrow.Cells[1].Value))
                            {
                                dataGridViewCell.Style.BackColor = Color.White;
                            }
                        }
                        populatedRows.Add(dataGridViewrow);
                    }
                }

            }
            catch (Exception ex)
            {
                SessionLog.WriteError(Properties.Resources.message_errorDataGrid, ex);
                MetroMessageBox.Show(Application.OpenForms[0],
                                    Properties.Resources.message_errorDataGrid + ex.Message,
                                    "",
                                    MessageBoxButtons.OK,
                                    MessageBoxIcon.Asterisk);
                populatedRows.Clear();
            }
            return populatedRows;
        }

        /// <summary>
        /// Appends two cells: a text cell holding the conversion string, then a button cell showing
        /// enabled or -. Other code depends on this order. The button handler reads the cell one
        /// column to its left, and SaveConversionsFromRow reads the second-to-last cell of the row.
        /// </summary>
        private void PopulateExtraParameters(ref DataGridViewRow row, int i)
        {
            //Conversions / Mappings
            DataGridViewTextBoxCell cellValues = new DataGridViewTextBoxCell();
            cellValues.Value = "";
            DataGridViewTextButtonCell cellConversions = new DataGridViewTextButtonCell();
            // The handler finds the row through the grid's selected cell and that row's first
            // cell, not through i. It therefore edits the right object even after rows have been
            // moved or inserted.
            cellConversions.ButtonClickHandler = (o, e) =>
            {
                var cellbutton = (Control)o;
                // The clicked control is taken to sit two parents below the DataGridView.
                // SelectedCells[0] is taken to be the button cell that was clicked.
                DataGridViewCell currentCell = ((DataGridView)cellbutton.Parent.Parent).SelectedCells[0];
                int rowID = Convert.ToInt32(currentCell.OwningRow.Cells[0].Value) - 1;
                DataGridViewCell valueCell = ((DataGridView)cellbutton.Parent.Parent).Rows[currentCell.RowIndex].Cells[currentCell.ColumnIndex - 1];

                ConversionObject internalObj = new ConversionObject(mInternal.BacObjects[rowID]);
                ConversionObject externalObj = new ConversionObject(mExternal.LonObjects[rowID]);
                using (var frmConversion = new frmSelectConversion(mFilters, mOperations, internalObj, externalObj, Internal_Protocol.BACNET, External_Protocol.LON, mInternal.MapTables, mInternal.BacObjects[rowID].MapIndex, Protocols.BAC.JalvirixBACnet.ObjectIsMultistate(mInternal.BacObjects[rowID])))
                {
                    frmConversion.StartPosition = FormStartPosition.CenterParent;
                    frmConversion.ShowDialog();

                    // Only a saved dialog changes the objects. The value cell and the button text
                    // are then brought in line with the new conversions.
                    if (frmConversion.SaveResults)
                    {
                        mInternal.BacObjects[rowID] = JalvirixConversion.ReplaceConversions(mInternal.BacObjects[rowID], frmConversion.InternalObject, frmConversion.MAPIndex);
                        mExternal.LonObjects[rowID] = JalvirixConversion.ReplaceConversions(mExternal.LonObjects[rowID], frmConversion.ExternalObject);

                        // The button shows enabled when either side has a filter or an operation,
                        // or when a multistate object has a map index other than -1 and 255.
                        // Otherwise the value cell is cleared and the button shows -.
                        if (frmConversion.InternalObject.FilterIDs.Count != 0 || frmConversion.InternalObject.OperationIDs.Count != 0
                            || frmConversion.ExternalObject.FilterIDs.Count != 0 || frmConversion.ExternalObject.OperationIDs.Count != 0
                            || ((frmConversion.MAPIndex != -1) && (frmConversion.MAPIndex != 255) && Protocols.BAC.JalvirixBACnet.ObjectIsMultistate(mInternal.BacObjects[rowID])))
                        {
                            valueCell.Value = JalvirixConversion.CreateStringFromConversions(frmConversion.InternalObject.FilterIDs, frmConversion.InternalObject.OperationIDs, frmConversion.ExternalObject.FilterIDs, frmConversion.ExternalObject.OperationIDs, frmConversion.MAPIndex);
                            e.Text = Properties.Resources.text_enabled;
                        }
                        else
                        {
                            valueCell.Value = "";
                            e.Text = "-";
                        }
                        UpdateNeedSave("", e);
                    }
                }
                // Handled is set whether or not the dialog was saved.
                e.Handled = true;
                return;
            };
            // When the row is built, any MapIndex other than -1 is enough to show enabled. The 255
            // and multistate tests of the dialog path are not applied here.
            if (mInternal.BacObjects[i].FilterIDs.Count != 0 || mInternal.BacObjects[i].OperationIDs.Count != 0 ||
                mExternal.LonObjects[i].FilterIDs.Count != 0 || mExternal.LonObjects[i].OperationIDs.Count != 0 ||
                mInternal.BacObjects[i].MapIndex != -1)
            {
                cellValues.Value = JalvirixConversion.CreateStringFromConversions(mInternal.BacObjects[i].FilterIDs, mInternal.BacObjects[i].OperationIDs, mExternal.LonObjects[i].FilterIDs, mExternal.LonObjects[i].OperationIDs, mInternal.BacObjects[i].MapIndex);
                cellConversions.Value = Properties.Resources.text_enabled;

            }
            else
            {
                cellConversions.Value = "-";
            }
            row.Cells.Add(cellValues);
            row.Cells.Add(cellConversions);
            
            // Virtual error signals cannot open the conversion dialog.
            if(mInternal.BacObjects[i].IsVirtual)
            {
                cellConversions.ReadOnly = true;
            }

        }

        /// <summary>
        /// Update Bacnet and Lon variables from GridView info in project.
        /// </summary>
        /// <param name="oldDataRow">Datarow with old information</param>
        /// <param name="rowIndex">Index of modified row</param>
        public override void UpdateObjectsFromRowInfo(DataGridViewRow oldDataRow, int rowIndex)
        {
            DataGridViewRow tempDataRow = new DataGridViewRow();
            // The first cell holds ConfigID plus one. The BACnet half and the LON half are saved
            // from separate temporary rows, each starting at its own column 0, and the conversions
            // are saved last from the full row.
            int configID = Convert.ToInt32(oldDataRow.Cells[0].Value) - 1;

            //First internal cols
            for (int i = 0; i < mInternal.GetInternalCols().Count; i++)
            {
                DataGridViewCell tempCell = (DataGridViewCell)oldDataRow.Cells[i].Clone();
                tempCell.Value = oldDataRow.Cells[i].Value;
                tempDataRow.Cells.Add(tempCell);
            }
            mInternal.SaveThisRow(tempDataRow, configID);

            //Second External cols
            tempDataRow = new DataGridViewRow();
            for (int i = mInternal.GetInternalCols().Count; i < mInternal.GetInternalCols().Count + mExternal.GetExternalCols().Count; i++)
            {
                DataGridViewCell tempCell = (DataGridViewCell)oldDataRow.Cells[i].Clone();
                tempCell.Value = oldDataRow.Cells[i].Value;
                tempDataRow.Cells.Add(tempCell);
            }
            mExternal.SaveThisRow(tempDataRow, configID);

            //Thirth conversions and mappings cols
            SaveConversionsFromRow(oldDataRow, configID);
        }

        /// <summary>
        /// Parses the same conversion string, from the second-to-last cell, four times. The first
        /// flag picks the BACnet or LON side and the second picks filters or operations. Only the
        /// BACnet side also gets a map index. A null value in that cell throws on ToString.
        /// </summary>
        private void SaveConversionsFromRow(DataGridViewRow oldDataRow, int indexCfg)
        {
            mInternal.BacObjects[indexCfg].OperationIDs = JalvirixConversion.ConvertStringToConversion(true, false, oldDataRow.Cells[oldDataRow.Cells.Count - 2].Value.ToString());
            mInternal.BacObjects[indexCfg].FilterIDs = JalvirixConversion.ConvertStringToConversion(true, true, oldDataRow.Cells[oldDataRow.Cells.Count - 2].Value.ToString());
            mInternal.BacObjects[indexCfg].MapIndex = JalvirixConversion.ConvertStringToMapIndex(oldDataRow.Cells[oldDataRow.Cells.Count - 2].Value.ToString());

            mExternal.LonObjects[indexCfg].OperationIDs = JalvirixConversion.ConvertStringToConversion(false, false, oldDataRow.Cells[oldDataRow.Cells.Count - 2].Value.ToString());
            mExternal.LonObjects[indexCfg].FilterIDs = JalvirixConversion.ConvertStringToConversion(false, true, oldDataRow.Cells[oldDataRow.Cells.Count - 2].Value.ToString());
        }

        /// <summary>
        /// With indexRow -1 or an empty list, a BACnet AV and a LON object without a device are
        /// appended, each taking the current count as index, and a filled row is returned.
        /// Otherwise the new pair is inserted after indexRow, and an empty row is returned for the
        /// grid to fill.
        /// </summary>
        public override DataGridViewRow CreateNewRow(int indexRow = -1)
        {
            DataGridViewRow dataGridViewRow;
            if (indexRow == -1 || mInternal.BacObjects.Count == 0)
            {
                mInternal.CreateBacNetObject("", BacnetType.AV, false, 95, 255, -1, -1, mInternal.BacObjects.Count, mInternal.BacObjects.Count, false, false, -1, -1, false, "");
                mExternal.CreateLONObject(mExternal.LonObjects.Count, mExternal.LonObjects.Count, -1, 0, 0, -1, -1, false, false);

                dataGridViewRow = new DataGridViewRow();
                // Both lists have grown by one, so their counts are equal again and both
                // PopulateRow calls read the new last position.
                mInternal.PopulateRow(ref dataGridViewRow, mExternal.LonObjects.Count - 1);
                mExternal.PopulateRow(ref dataGridViewRow, mInternal.BacObjects.Count - 1);
                PopulateExtraParameters(ref dataGridViewRow, mInternal.BacObjects.Count - 1);
            }
            else
            {
                // IncrementIdxConfig runs on both sides with the same arguments before the new
                // pair takes the ConfigID one above indexRow's. Both lists are then sorted by
                // ConfigID, so the new pair ends up at the same position in each list.
                mInternal.IncrementIdxConfig(indexRow, 1);
                mExternal.IncrementIdxConfig(indexRow, 1);

                int newCfgId = mInternal.BacObjects[indexRow].ConfigID + 1;

                //Create new object in bacnet object
                mInternal.CreateBacNetObject("", BacnetType.AV, false, 95, 255, -1, -1, newCfgId, newCfgId, false, false, -1, -1, false, "");
                mExternal.CreateLONObject(newCfgId, newCfgId, -1, 0, 0, -1, -1, false, false);

                mInternal.BacObjects = mInternal.BacObjects.OrderBy(x => x.ConfigID ).ToList();
                mExternal.LonObjects = mExternal.LonObjects.OrderBy(o => o.ConfigID).ToList();
                //The row is not added i.e. Look new row in DataGridView
                dataGridViewRow = new DataGridViewRow();
            }
            return dataGridViewRow;
        }

        /// <summary>
        /// Inserts count pairs after indexRow, with consecutive ConfigIDs. When indexRow holds
        /// ConfigID 2 and count is 3, they get 3, 4 and 5. With indexRow -1 nothing is created.
        /// </summary>
        public override void CreateRows(int count, int indexRow = -1)
        {
            if (indexRow != -1)
            {
                mInternal.IncrementIdxConfig(indexRow, count);
                mExternal.IncrementIdxConfig(indexRow, count);

                int startCfgId = mInternal.BacObjects[indexRow].ConfigID + 1;
                
                for(int i = startCfgId; i < (startCfgId + count); i++)
                {
                    mInternal.CreateBacNetObject("", BacnetType.AV, false, 95, 255, -1, -1, i, i, false, false, -1, -1, false, "");
                    mExternal.CreateLONObject(i, i, -1, 0, 0, -1, -1, false, false);
                }
                mInternal.BacObjects = mInternal.BacObjects.OrderBy(x => x.ConfigID).ToList();
                mExternal.LonObjects = mExternal.LonObjects.OrderBy(o => o.ConfigID).ToList();
            }
        }

        /// <summary>
        /// Removes the same position from both lists so they stay paired, then both sides renumber
        /// their ConfigIDs.
        /// </summary>
        public override void DeleteObject(int index)
        {
            mInternal.BacObjects.RemoveAt(index);
            mExternal.LonObjects.RemoveAt(index);
            mInternal.ReorderIdxConfigs();
            mExternal.ReorderIdxConfigs();
        }

        public override bool IsRemovableRow(int index)
        {
            if (mInternal.BacObjects[index].IsFixed == true)
                return false;
            return true;
        }

        public override bool IsVirtualRow(int index)
        {
            if (mInternal.BacObjects[index].IsVirtual == true)
                return true;
            return false;
        }

        public override Color GetRowForeColor(int objectIndex)
        {
            if (mExternal.IsEnabledDevice(mExternal.LonObjects[objectIndex]))
                return JalvirixColors.FORE_CELL_ENABLED;

            return JalvirixColors.FORE_CELL_DISABLED;
        }

        /// <summary>
        /// Both sides move the same row in the same direction, keeping the pairing by position. One
        /// is always returned.
        /// </summary>
        public override int ModifyObjectsPosition(int index, SignalsMove move)
        {
            MoveRowByOne(index, move);
            return 1;
        }

        private void MoveRowByOne(int index, SignalsMove move)
        {
            mInternal.MoveRowByOne(index, move);
            mExternal.MoveRowByOne(index, move);
        }

        /// <summary>
        /// Runs the checks in a fixed order and stops at the first failure: at least one enabled
        /// object, BACnet parameters, LON parameters, license, then per-object rules. firstError
        /// must be -1 on entry, because success is judged by it still being -1 after CheckObjects.
        /// On success errorMessage keeps the 0 that CheckObjects returns.
        /// </summary>
        public override bool CheckProject(ref int firstError, bool isDHCP, out ErrorCheckProject error, out string errorMessage, out bool showWarning, out string warningMessage)
        {
            errorMessage = "";
            showWarning = false;
            warningMessage = "";
            if (!mInternal.CheckMinimumObjectEnabled())
            {
                error = ErrorCheckProject.NO_SIGNALS;
                return false;
            }
            if (!mInternal.CheckBacNetParams(isDHCP, out errorMessage))
            {
                error = ErrorCheckProject.INTERNAL;
                return false;
            }
            if(!mExternal.CheckLONParams())
            {
                error = ErrorCheckProject.GENERAL;
                errorMessage = Internal_BAC.Resources.error_lonParam;
                return false;
            }
            if (!CheckLicense(out errorMessage))
            {
                error = ErrorCheckProject.LICENSE;
                return false;
            }
            errorMessage = CheckObjects(ref firstError);
            if (firstError == -1)
            {
                error = ErrorCheckProject.NO_ERROR;
                return true;
            }
            error = ErrorCheckProject.SIGNAL;
            return false;
        }

        public override void UpdateConversionIndexes()
        {
            mInternal.UpdateConversionIndexes(mFilters, mOperations);
            mExternal.UpdateConversionIndexes(mFilters, mOperations);
        }

        /// <summary>
        /// Hooks this project's handlers onto the BACnet form and prepares it for embedding. With
        /// TopLevel false the form can sit inside another control, and Fill docking makes it fill
        /// that control.
        /// </summary>
        public override Form LoadInternalForm()
        {
            frmInternalBacnet frmBac = (frmInternalBacnet)GetInternalForm();
            frmBac.UpdateInfo += UpdateInfoInternal;
            frmBac.ManageMultistateValues += ManageMultistateValues;
            frmBac.ManageBinaryValues += ManageBinaryValues;
            frmBac.ManageNotificationClass += ManageNotificationClass;
            frmBac.ManageCalendars += ManageCalendars;
            frmBac.ManageSchedulers += ManageSchedulers;
            frmBac.ManageTrendLogs += ManageTrendLogs;
            frmBac.ManageBacDescription += ManageBacDescription;
            frmBac.ShowObjectsInfo += ShowObjectsInfo;
            frmBac.SetBacNetDescription(false);

            frmBac.TopLevel = false;
            frmBac.AutoScroll = true;
            frmBac.Dock = DockStyle.Fill;
            return frmBac;
        }

        public override Form LoadExternalForm()
        {
            // The LON form's device events lead to the device handlers below, which keep the
            // device list and the error signals in step.
            frmExternalLon frmLon = (frmExternalLon)GetExternalForm();
            frmLon.UpdateInfo += UpdateInfoExternal;
            frmLon.ModifyDevice += ModifyDevice;
            frmLon.RemoveDevice += RemoveDevice;
            frmLon.AddDevice += AddDevice;
            frmLon.CloneDevice += CloneDevice;
            frmLon.StopUpdate += StopUpdate;
            frmLon.AddXIFFile += AddXIFFile;
            frmLon.ManageUNVT += ManageUNVT;
            frmLon.TopLevel = false;
            frmLon.AutoScroll = true;
            frmLon.Dock = DockStyle.Fill;
            return frmLon;
        }

        public override Form LoadExtraMBSForm()
        {
            Protocols.MB.Internal.frmInternalMBS frmMBS = (Protocols.MB.Internal.frmInternalMBS)GetExtraForm();
            frmMBS.UpdateInfo += UpdateInfoExtraMBS;
            frmMBS.ViewSummary += ViewMBSSummary;
            frmMBS.TopLevel = false;
            frmMBS.AutoScroll = true;
            frmMBS.Dock = DockStyle.Fill;
            frmMBS.ApplyExtraOptions(1, mExtraMBS.FormatExtra);
            return frmMBS;
        }

        private Form GetExtraForm()
        {
            return mExtraMBS.GetMyForm();
        }

        /// <summary>
        /// Checks only active objects on enabled devices, gathered into two lists paired by
        /// position. It returns 0, or the first error text with firstError set to that object's
        /// ConfigID.
        /// </summary>
        private string CheckObjects(ref int firstError)
        {
            List<BACNetSrvObject> lBacObject = new List<BACNetSrvObject>();
            List<LonObject> lLonObject = new List<LonObject>();
            for (int i = 0; i < mInternal.BacObjects.Count; i++)
            {
                if (mInternal.BacObjects[i].Active && mExternal.IsEnabledDevice(mExternal.LonObjects[i]))
                {
                    lBacObject.Add(mInternal.BacObjects[i]);
                    lLonObject.Add(mExternal.LonObjects[i]);
                }
            }

            // Names must be unique. With automatic naming, a shared name is allowed when the
            // prefixes differ: Temp with prefixes A and B passes, while two Temp objects with
            // prefix A fail.
            IEnumerable<BACNetSrvObject> query = lBacObject.GroupBy(s => s.Name).SelectMany(grp => grp.Skip(1));
            if (query.Any())
            {
                if (mInternal.AutoBacName)
                {
                    query = lBacObject.GroupBy(s => new { s.Prefix, s.Name }).SelectMany(grp => grp.Skip(1));
                    if (query.Any())
                    {
                        firstError = query.ElementAt(0).ConfigID;
                        return Internal_BAC.Resources.warning_duplicatedBacName;
                    }
                }
                else
                {
                    firstError = query.ElementAt(0).ConfigID;
                    return Internal_BAC.Resources.warning_duplicatedBacName;
                }
            }

            // Skip(1).Take(1) yields one duplicate per repeated ObjectID, and the first one found
            // is reported.
            query = lBacObject.GroupBy(s => s.ObjectID).SelectMany(grp => grp.Skip(1).Take(1));
            if (query.Any())
            {
                firstError = query.ElementAt(0).ConfigID;
                return Internal_BAC.Resources.warning_duplicatedObjectId;
            }


            foreach (LonObject obj in lLonObject)
            {
                //With the same device we cannot duplicated same address
                int errorDup = lLonObject.FindIndex(x => x.DeviceIndex == obj.DeviceIndex && x.Address == obj.Address && x.SnvtNumber != obj.SnvtNumber && !x.ConfigID.Equals(obj.ConfigID));
                // Two LON objects on the same device and address fail only when their SNVT numbers
                // differ. The same SNVT number at the same address passes.
                if (errorDup != -1)
                {
                    firstError = lLonObject[errorDup].ConfigID;
                    return Internal_BAC.Resources.warning_lon_uniqueSnvt;
                }
            }

            try
            {
                for (int i = 0; i < lBacObject.Count; i++)
                {
                    // The protocol checks return 0 for no error. Virtual objects skip the LON
                    // check but still go through the direction checks below.
                    string errorMessage = mInternal.CheckProjectObjects(lBacObject[i], ref firstError);
                    if (errorMessage != "0")
                    {
                        return errorMessage;
                    }
                    if (!lBacObject[i].IsVirtual)
                    {
                        errorMessage = mExternal.CheckProjectObjects(lLonObject[i], ref firstError);
                        if (errorMessage != "0")
                        {
                            return errorMessage;
                        }
                    }

                    //If it's an ouput the LON register has to be Write or R/W
                    if (Protocols.BAC.JalvirixBACnet.ObjectIsOutput(lBacObject[i]))
                    {
                        // An output passes only with RwMode WRITE, and an input below passes only
                        // with READ; no other mode passes either test.
                        if (lLonObject[i].RwMode != LonReadWriteMode.WRITE)
                        {
                            firstError = lBacObject[i].ConfigID;
                            return Internal_BAC.Resources.warning_bac_W_lon;
                        }
                    }
                    //Else if is an input the LON register has to be Read
                    if (Protocols.BAC.JalvirixBACnet.ObjectIsInput(lBacObject[i]))
                    {
                        if (lLonObject[i].RwMode != LonReadWriteMode.READ)
                        {
                            firstError = lBacObject[i].ConfigID;
                            return Internal_BAC.Resources.warning_bac_R_lon;
                        }
                    }
                }
                return "0";
            }
            catch (Exception ex)
            {
                // Any exception while checking is logged and reported as a generic collection
                // error, and firstError keeps whatever value it held.
                SessionLog.WriteError("CheckObjects", ex);
                return Internal_BAC.Resources.warning_generateObjectsColl;
            }
        }

        /// <summary>
        /// Fills the Enabled lists temporarily with active objects on devices that pass
        /// EnabledLONDevice, so both sides can check their counts, BACnet first. The lists are
        /// cleared only on success. After a failure they still hold the counted objects until
        /// something rebuilds them.
        /// </summary>
        public bool CheckLicense(out string errorMessage)
        {
            mInternal.EnabledBacObjects = new List<BACNetSrvObject>();
            mExternal.EnabledLonObjects = new List<LonObject>();
            for (int i = 0; i < mInternal.BacObjects.Count; i++)
            {
                if (mInternal.BacObjects[i].Active && EnabledLONDevice(mExternal.LonObjects[i].DeviceIndex))
                {
                    mInternal.EnabledBacObjects.Add(new BACNetSrvObject(mInternal.BacObjects[i]) { ExternalID = mInternal.EnabledBacObjects.Count });
                    mExternal.EnabledLonObjects.Add(mExternal.LonObjects[i]);
                }
            }
            if (!mInternal.CheckLicense(out errorMessage))
                return false;
            if (!mExternal.CheckLicense(out errorMessage))
                return false;

            mInternal.EnabledBacObjects.Clear();
            mExternal.EnabledLonObjects.Clear();
            return true;
        }
        #endregion UI Project Methods

        #region Change Of Value
        public override void ParseChangeOfValue(string line, ref int id, ref double value, int idProtocol, ref int optParam, ref string stringValue)
        {
            try
            {
                // Up to two trailing CR or LF characters are removed, one per line here, so both a
                // bare CR ending and a CR LF ending are stripped.
                if (line.EndsWith("\n") || line.EndsWith("\r")) { line = line.Substring(0, line.Length - 1); } // cr
                if (line.EndsWith("\n") || line.EndsWith("\r")) { line = line.Substring(0, line.Length - 1); } // cr+lf

                // A line starting with 0 is a BACnet value, and any other line is a LON value.
                if(line.StartsWith("0"))
                {
                    mInternal.ParseInternalChangeOfValue(line, ref value, ref id, ref optParam);
                }
                else
                {
                    mExternal.ParseExternalChangeOfValue(line, ref value, ref id);
                }
            }
            catch (Exception e)
            {
                // On an exception id and value become -1, and optParam and stringValue keep their
                // values.
                SessionLog.WriteError("ParseChangeOfValue " + line + ": " , e);
                id = -1;
                value = -1;
            }
        }
        #endregion Change Of Value

        #region Internal/External command
        public override string CreateUpdateValueLine(string value, int rowIndex, int columnIndex, int cfgId, string priority = "16")
        {
            string returnedValue = "";
            try
            {
                // Column 2 is the BACnet value column. Any other column goes to the LON side,
                // which is not given the priority. Errors return an empty line.
                if (columnIndex == 2)
                    returnedValue = mInternal.CreateInternalUpdateValueLine(value, cfgId, priority);
                else
                    returnedValue = mExternal.CreateExternalUpdateValueLine(value, cfgId);

                return returnedValue;
            }
            catch (Exception ex)
            {
                SessionLog.WriteError($"Unable to CreateUpdateValueLine: {ex.Message}", 0);
                return "";
            }
        }
        public override string CreateAskValueLine(int columnIndex, int objConfigID)
        {
            try
            {
                string messageToSend = "";
                if (columnIndex == 2)
                    messageToSend = mInternal.CreateInternalAskValueLine(objConfigID);
                else
                    messageToSend = mExternal.CreateExternalAskValueLine(objConfigID);

                return messageToSend;
            }
            catch (Exception ex)
            {
                SessionLog.WriteError($"Unable to CreateAskValueLine: {ex.Message}", 0);
                return "";
            }
        }

        public override string[] CreateAskValueLines(int objConfigID)
        {
            try
            {
                // Position 0 holds the BACnet request and position 1 the LON request. If either
                // call throws, both are returned empty.
                string[] messages = new string[2];
                string message = ""; ;
                message = mInternal.CreateInternalAskValueLine(objConfigID);
                messages[0] = message;

                message = mExternal.CreateExternalAskValueLine(objConfigID);
                messages[1] = message;

                return messages;
            }
            catch (Exception ex)
            {
                string[] messages = new string[2] { "", "" };
                SessionLog.WriteError($"Unable to CreateAskValueLine: {ex.Message}", 0);
                return messages;
            }
        }
        #endregion Internal/External command

        #region Excel Utils
        /// <summary>
        /// Keeps only the virtual error signals, renumbers them from 0 in list order on both sides,
        /// then appends the sheet rows after them. Virtual objects at ConfigIDs 3 and 7 become 0
        /// and 1, each with ExternalID equal to its ConfigID.
        /// </summary>
        internal override bool ReplaceObjectsFromExcel(List<DataGridViewRow> excelRows, out int firstError)
        {
            //Clear in internal and external obj
            mInternal.BacObjects = mInternal.BacObjects.Where(x => x.IsVirtual).ToList();
            mExternal.LonObjects = mExternal.LonObjects.Where(x => x.IsVirtual).ToList();

            int configId = 0;
            mInternal.BacObjects.ForEach(x => { x.ConfigID = (short)configId++; x.ExternalID = x.ConfigID; });
            configId = 0;
            mExternal.LonObjects.ForEach(x => { x.ConfigID = configId++; x.ExternalID = x.ConfigID; });
            

            return AddObjectsFromExcel(excelRows, out firstError);
        }

        internal override bool AddObjectsFromExcel(List<DataGridViewRow> excelRows, out int firstError)
        {
            firstError = -1;
            try
            {
                for (int i = 0; i < excelRows.Count; i++)
                {
                    // The 1-based row number is stored before each row, so after an exception
                    // firstError names the row that failed, and rows added before it stay in the
                    // lists. After success it holds the last row number, or -1 for an empty list.
                    firstError = i + 1;
                    ManageExcelRowFromDataGridView(excelRows[i]);
                }
                // The grid refresh is raised once after all rows, not per row.
                UpdateSignalsGridView("", new EventArgs());
            }
            catch (Exception ex)
            {
                SessionLog.WriteError("PopulateProjectFromDataGridView", ex);
                return false;
            }
            return true;
        }

        private void ManageExcelRowFromDataGridView(DataGridViewRow dataGridViewRow)
        {
            bool isVirtual = false;
            int indexFound = -1;
            // A LON address of - marks the row as a virtual error signal. No LON object is added
            // for it; the existing virtual LON object of the same device is looked up instead.
            if (dataGridViewRow.Cells[mInternal.ColumnsCount + mExternal.COL_ADDRESS].Value.ToString().Equals("-"))
                isVirtual = true;
            LonObject lOBj = mExternal.ExtractObjectInfoFromRow(dataGridViewRow, mInternal.ColumnsCount, mExternal.LonObjects.Count, isVirtual);
            if (!isVirtual)
                mExternal.LonObjects.Add(lOBj);
            else
                indexFound = mExternal.LonObjects.FindIndex(x => x.DeviceIndex == lOBj.DeviceIndex && x.IsVirtual);

            BACNetSrvObject bacObj = mInternal.ExtractObjectInfoFromRow(dataGridViewRow, 0, mInternal.BacObjects.Count, isVirtual, false, true);

            // For a matched virtual signal, the position found in LonObjects is used as the
            // position in BacObjects, and only Active, Description, Name and BacInstance are taken
            // from the sheet. Other rows append a new BACnet object.
            if (isVirtual && indexFound > -1)
            {
                mInternal.BacObjects[indexFound].Active = bacObj.Active;
                mInternal.BacObjects[indexFound].Description = bacObj.Description;
                mInternal.BacObjects[indexFound].Name = bacObj.Name;
                mInternal.BacObjects[indexFound].BacInstance = bacObj.BacInstance;
            }
            else
            {
                mInternal.BacObjects.Add(bacObj);
            }
        }

        /// <summary>
        /// Checks the BACnet half, then the LON half, then the conversions; each returns a
        /// RowValidation compared by numeric order. An ERROR from the BACnet half stops there. A
        /// higher LON result is returned with its own message. Otherwise the BACnet message is
        /// kept, and the conversion result is returned instead when it is higher than the LON one.
        /// </summary>
        public override RowValidation CheckExcelRowIntegrity(DataGridViewRow row, out string errorMessage)
        {
            DataGridViewRow tempDataRow = new DataGridViewRow();
            RowValidation nextCheck;
            //First internal cols
            for (int i = 0; i < mInternal.GetInternalCols().Count; i++)
            {
                DataGridViewCell tempCell = (DataGridViewCell)row.Cells[i].Clone();
                tempCell.Value = row.Cells[i].Value;
                tempDataRow.Cells.Add(tempCell);
                tempCell.ReadOnly = false;
            }
            int i1 = 0;
            RowValidation check = mInternal.CheckThisExcelRow(tempDataRow, out errorMessage, out i1);
            if (check != RowValidation.ERROR)
            {
                string internalErrorMessage = errorMessage;
                tempDataRow = new DataGridViewRow();
                //Second external cols
                for (int i = mInternal.GetInternalCols().Count; i < mExternal.GetExternalCols().Count + mInternal.GetInternalCols().Count; i++)
                {
                    DataGridViewCell tempCell = (DataGridViewCell)row.Cells[i].Clone();
                    tempCell.Value = row.Cells[i].Value;
                    tempDataRow.Cells.Add(tempCell);
                    tempCell.ReadOnly = false;
                }
                int i2 = 0;
                nextCheck = mExternal.CheckThisExcelRow(tempDataRow, out errorMessage, out i2);
                if (nextCheck > check)
                    return nextCheck;

                //In case the last check is OK and we have previous error, we recover the previous error message
                errorMessage = internalErrorMessage;

                RowValidation conversionCheck = CheckConversionRowIntegrity(row, mInternal.MapTables);
                if (conversionCheck > nextCheck)
                    return conversionCheck;
            }
            return check;
        }
        #endregion Excel Utils

        #region Events Internal Protocol
        private void UpdateInfoInternal(object sender, EventArgs e)
        {
            bool changedNeedSave = false;
            bool changedMapping = false;
            // The BACnet form reports two separate effects: a change that needs saving, and a
            // mapping change that also makes the host refresh the whole grid.
            mInternal.UpdateInfoInternal(sender, e, ref changedNeedSave, ref changedMapping);
            if (changedNeedSave)
            {
                UpdateNeedSave(sender, e);
            }
            if (changedMapping)
            {
                UpdateSignalsGridView("", e);
            }
        }

        private void ManageMultistateValues(object sender, EventArgs e)
        {
            mInternal.ManageMultistateValues();
        }

        private void ManageBinaryValues(object sender, EventArgs e)
        {
            mInternal.ManageBinaryValues();
        }

        private void ManageNotificationClass(object sender, EventArgs e)
        {
            mInternal.ManageNotificationClass();
        }

        private void ManageCalendars(object sender, EventArgs e)
        {
            mInternal.ManageCalendars();
        }

        private void ManageSchedulers(object sender, EventArgs e)
        {
            mInternal.ManageSchedules();
        }

        private void ManageTrendLogs(object sender, EventArgs e)
        {
            mInternal.ManageTrendLogs();
        }
        private void ManageBacDescription(object sender, EventArgs e)
        {
            mInternal.ManageBacDescription();
        }

        private void ShowObjectsInfo(object sender, EventArgs e)
        {
            // The info dialog is given the BACnet side directly and is disposed when it closes.
            using (frmObjectsInfo frmB = new frmObjectsInfo(mInternal))
            {
                frmB.StartPosition = FormStartPosition.CenterParent;
                frmB.ShowDialog();
            }
        }
        #endregion Events Internal Protocol

        #region Events External Protocol
        private void UpdateInfoExternal(object sender, EventArgs e)
        {
            bool changedNeedSave = false;
            mExternal.UpdateInfoExternal(sender, e, ref changedNeedSave);
            if (changedNeedSave)
            {
                UpdateNeedSave(sender, e);
            }
        }
        #endregion Events External Protocol

        #region Events Extra MBS Protocol
        /// <summary>
        /// Copies one changed Modbus control into the settings, choosing the field by the control's
        /// Name. Each case marks the project for saving only when the value actually differs,
        /// except cb_dataType, which always does. Unknown names change nothing. Numeric combo boxes
        /// are read from their text with Convert, which throws on text that is not a number.
        /// </summary>
        private void UpdateInfoExtraMBS(object sender, EventArgs e)
        {
            Control changedObject = (Control)sender;
            bool needSave = false;
            switch (changedObject.Name)
            {
                case "cb_byteOrder":
                    ComboBox cb_byteOrder = (ComboBox)changedObject;
                    if (mExtraMBS.ByteOrder != (short)cb_byteOrder.SelectedIndex)
                        needSave = true;
                    mExtraMBS.ByteOrder = (short)cb_byteOrder.SelectedIndex;
                    break;
                case "cb_media":
                    ComboBox cb_media = (ComboBox)changedObject;
                    if (mExtraMBS.Media != (short)cb_media.SelectedIndex)
                        needSave = true;
                    mExtraMBS.Media = (short)cb_media.SelectedIndex;
                    break;
                case "cb_conType":
                    ComboBox cb_conType = (ComboBox)changedObject;
                    if (mExtraMBS.ConnectionType != (short)cb_conType.SelectedIndex)
                        needSave = true;
                    mExtraMBS.ConnectionType = (short)cb_conType.SelectedIndex;
                    break;
                case "cb_baudrate":
                    ComboBox cb_baudrate = (ComboBox)changedObject;
                    if (mExtraMBS.BaudRate != Convert.ToInt32(cb_baudrate.Text))
                        needSave = true;
                    mExtraMBS.BaudRate = Convert.ToInt32(cb_baudrate.Text);
                    break;
                case "cb_dataBits":
                    ComboBox cb_dataBits = (ComboBox)changedObject;
                    if (mExtraMBS.DataBits != Convert.ToInt32(cb_dataBits.Text))
                        needSave = true;
                    mExtraMBS.DataBits = Convert.ToInt32(cb_dataBits.Text);
                    break;
                case "cb_parity":
                    ComboBox cb_parity = (ComboBox)changedObject;
                    if (mExtraMBS.Parity != cb_parity.SelectedIndex)
                        needSave = true;
                    mExtraMBS.Parity = cb_parity.SelectedIndex;
                    break;
                case "cb_stopBits":
                    ComboBox cb_stopBits = (ComboBox)changedObject;
                    if (mExtraMBS.StopBits != Convert.ToInt32(cb_stopBits.Text))
                        needSave = true;
                    mExtraMBS.StopBits = Convert.ToInt32(cb_stopBits.Text);
                    break;
                case "cb_dataType":
                    ComboBox cb_dataType = (ComboBox)changedObject;
                    // Index 0 gives 8 data bits, 1 stop bit and parity 0; index 1 gives parity 2;
                    // index 2 gives parity 1; index 3 gives 2 stop bits and parity 0. Any other
                    // index changes nothing but still asks for a save.
                    if (cb_dataType.SelectedIndex == 0)
                    {
                        mExtraMBS.DataBits = 8;
                        mExtraMBS.StopBits = 1;
                        mExtraMBS.Parity = 0;
                    }
                    else if (cb_dataType.SelectedIndex == 1)
                    {
                        mExtraMBS.DataBits = 8;
                        mExtraMBS.StopBits = 1;
                        mExtraMBS.Parity = 2;
                    }
                    else if (cb_dataType.SelectedIndex == 2)
                    {
                        mExtraMBS.DataBits = 8;
                        mExtraMBS.StopBits = 1;
                        mExtraMBS.Parity = 1;
                    }
                    else if (cb_dataType.SelectedIndex == 3)
                    {
                        mExtraMBS.DataBits = 8;
                        mExtraMBS.StopBits = 2;
                        mExtraMBS.Parity = 0;
                    }
                    needSave = true;
                    break;
                case "nb_slaveNumber":
                    NumericUpDown nb_slaveNumber = (NumericUpDown)changedObject;
                    // The control's decimal Value is compared with the stored number before it is
                    // cast to int for storing.
                    if (mExtraMBS.SlaveNumber != nb_slaveNumber.Value)
                        needSave = true;
                    mExtraMBS.SlaveNumber = (int)nb_slaveNumber.Value;
                    break;
                case "nb_tcpPort":
                    NumericUpDown nb_tcpPort = (NumericUpDown)changedObject;
                    if (mExtraMBS.TcpPort != nb_tcpPort.Value)
                        needSave = true;
                    mExtraMBS.TcpPort = (int)nb_tcpPort.Value;
                    break;
                case "nb_keepAlive":
                    NumericUpDown nb_keepAlive = (NumericUpDown)changedObject;
                    if (mExtraMBS.KeepAlive != nb_keepAlive.Value)
                        needSave = true;
                    mExtraMBS.KeepAlive = (int)nb_keepAlive.Value;
                    break;
                case "rb_updateCOV":
                    RadioButton rb_updateCOV = (RadioButton)sender;
                    if (mExtraMBS.IsUpdateCOV != rb_updateCOV.Checked)
                        needSave = true;
                    mExtraMBS.IsUpdateCOV = rb_updateCOV.Checked;
                    break;
                case "cb_analogFormat":
                    ComboBox cb_analogFormat = (ComboBox)changedObject;
                    if (mExtraMBS.FormatExtra != cb_analogFormat.SelectedIndex)
                        needSave = true;
                    mExtraMBS.FormatExtra = cb_analogFormat.SelectedIndex;
                    break;
                case "cb_baseRegister":
                    ComboBox cb_baseRegister = (ComboBox)changedObject;
                    int baseIndex = cb_baseRegister.SelectedIndex;
                    if (mExtraMBS.RegisterBase != (Protocols.MB.ModbusBase)baseIndex)
                        needSave = true;
                    mExtraMBS.RegisterBase = (Protocols.MB.ModbusBase)baseIndex;
                    break;
                default:
                    break;
            }
            if (needSave)
                UpdateNeedSave(sender, e);
        }
        /// <summary>
        /// The summary opens only for a project that passes CheckProject. A failure shows the
        /// message with the failing object numbered as ConfigID plus one, as in the grid's first
        /// column. A PreXBLActions failure is only logged, and the summary still opens.
        /// </summary>
        private void ViewMBSSummary(object sender, EventArgs e)
        {
            int error1 = -1;
            string messageCheck, warningMessage;
            bool showWarning;
            ErrorCheckProject error;
            if (!CheckProject(ref error1, false, out error, out messageCheck, out showWarning, out warningMessage))
            {
                MetroMessageBox.Show(Application.OpenForms[0],
                                     Properties.Resources.message_projectNOK + " " + messageCheck + ". " + Properties.Resources.message_CheckObject + " " + (error1 + 1).ToString(),
                                     "",
                                     MessageBoxButtons.OK,
                                     MessageBoxIcon.Asterisk);
                return; 
            }
            if (!PreXBLActions(out messageCheck))
            {
                SessionLog.WriteError(messageCheck, 0);
            }
                
            using (frmExtraSummary frmSummary = new frmExtraSummary(this))
            {
                frmSummary.StartPosition = FormStartPosition.CenterParent;
                frmSummary.ShowDialog();
            }
        }
        #endregion Events Extra MBS Protocol

        #region Events LON

        private void ModifyDevice(object sender, EventArgs e)
        {
            // Args[0] of the event carries whether a save is needed. The device's Index is used as
            // its position in Devices, so the two must match.
            LonDevice deviceToModify = new LonDevice((LonDevice)sender);
            bool needSave = (bool)((MyEventArgs)(object)e).Args[0];
            mExternal.Devices[deviceToModify.Index] = deviceToModify;
            if (needSave)
            {
                //Indicate that we made some changes so we need to save
                UpdateNeedSave("", e);
                //Update signals in the GridView
                UpdateSignalsGridView("", e);
            }
        }

        private void StopUpdate(object sender, EventArgs e)
        {
            StopUpdateSignalsGridView("", e);
        }

        private void AddDevice(object sender, EventArgs e)
        {
            bool needSave = (bool)((MyEventArgs)(object)e).Args[0];
            LonDevice newDevice = new LonDevice((LonDevice)sender);
            mExternal.Devices.Add(newDevice);
            int idxCreated = newDevice.Index;
            // Each new device gets its communication-error pair immediately, before the grid is
            // refreshed.
            CreateVirtualErrorSignals(idxCreated);

            if (needSave)
            {
                //Indicate that we made some changes so we need to save
                UpdateNeedSave("", e);
                //Update signals in the GridView
                UpdateSignalsGridView("", e);
            }
        }

        /// <summary>
        /// Appends a BI named after the device index and a virtual LON object on that device, each
        /// using its own list's count as index. The pair therefore lands at the same new last
        /// position in both lists as long as the lists have the same length.
        /// </summary>
        private void CreateVirtualErrorSignals(int idxCreated)
        {
            mInternal.CreateBacNetObject("Comm Error Device " + idxCreated.ToString(), BacnetType.BI, true, -1, 255, -1, -1, mInternal.BacObjects.Count, mInternal.BacObjects.Count, true, true, -1, -1, false, "");
            mExternal.CreateLONObject(mExternal.LonObjects.Count, mExternal.LonObjects.Count, idxCreated, -1, 0, -1, -2, true, true);
        }

        /// <summary>
        /// Args[0] is the save flag and Args[1] the source device. The new device gets its error
        /// pair first. Then each non-virtual LON object of the source is copied, together with its
        /// BACnet partner, to the end of both lists and assigned to the new device. ConfigID is
        /// used as the position of the source objects in both lists.
        /// </summary>
        private void CloneDevice(object sender, EventArgs e)
        {
            LonDevice newDevice = new LonDevice((LonDevice)sender);
            MyEventArgs argsEvent = (MyEventArgs)e;
            bool needSave = (bool)argsEvent.Args[0];
            LonDevice clonedDevice = (LonDevice)argsEvent.Args[1];
            mExternal.Devices.Add(newDevice);
            int idxCreated = newDevice.Index;
            CreateVirtualErrorSignals(idxCreated);

            // ToList takes a snapshot first, because LonObjects grows inside the loop and a lazy
            // Where over it would throw when the list changed.
            List<LonObject> auxLon = mExternal.LonObjects.Where(x => x.DeviceIndex == clonedDevice.Index && !x.IsVirtual).ToList();
            foreach (LonObject obj in auxLon)
            {
                BACNetSrvObject auxBac = new BACNetSrvObject(mInternal.BacObjects[obj.ConfigID]);
                int configId = mInternal.BacObjects.Count;
                auxBac.ConfigID = (short)configId;
                auxBac.ExternalID = (short)configId;
                mInternal.BacObjects.Add(auxBac);

                LonObject auxObj = new LonObject(mExternal.LonObjects[obj.ConfigID]);
                auxObj.ConfigID = configId;
                auxObj.ExternalID = configId;
                auxObj.DeviceIndex = idxCreated;

                auxObj.FilterIDs = obj.FilterIDs;
                auxObj.OperationIDs = obj.OperationIDs;
                mExternal.LonObjects.Add(auxObj);
            }

            if (needSave)
            {
                //Indicate that we made some changes so we need to save
                UpdateNeedSave("", e);
                //Update signals in the GridView
                UpdateSignalsGridView("", e);
            }
        }
        public void AddXIFFile(object sender, EventArgs e)
        {
            XifTemplate tempInfo = (XifTemplate)sender;
            // sender is the template and Args[0] the device. The device's Index is set to the next
            // free position so it matches its place in Devices.
            LonDevice newDevice = new LonDevice((LonDevice)((MyEventArgs)(object)e).Args[0]);
            newDevice.Index = mExternal.Devices.Count;
            mExternal.Devices.Add(newDevice);
            int idxDevCreated = newDevice.Index;

            CreateVirtualErrorSignals(idxDevCreated);

            List<LonObject> lonObjects = tempInfo.LONObjects;
            List<BACNetSrvObject> bacObjects = tempInfo.BACObjects;

            // The template's LON and BACnet lists are read by the same index, so they must have
            // the same length. Inactive template objects are skipped unless ImportDisabled is set.
            // Each kept pair is appended with ConfigID equal to the current count and keeps the
            // template's filters and operations.
            for (int i = 0; i < lonObjects.Count; i++)
            {
                int configId = mInternal.BacObjects.Count;
                if(bacObjects[i].Active || tempInfo.ImportDisabled)
                {
                    mInternal.CreateBacNetObject(bacObjects[i].Name, bacObjects[i].TypeIndex, bacObjects[i].Active, bacObjects[i].BacUnits.Index, bacObjects[i].LutIndex, bacObjects[i].MapIndex, bacObjects[i].NcConfig.NotificationIndex, configId, configId, false, false, -1, -1, false, "");
                    BACNetSrvObject auxObj = new BACNetSrvObject(mInternal.BacObjects[mInternal.BacObjects.Count - 1]);
                    auxObj.FilterIDs = bacObjects[i].FilterIDs;
                    auxObj.OperationIDs = bacObjects[i].OperationIDs;
                    mInternal.BacObjects[mInternal.BacObjects.Count - 1] = auxObj;

                    mExternal.CreateLONObject(configId, configId, idxDevCreated, lonObjects[i].Address, (int)lonObjects[i].RwMode, lonObjects[i].SnvtNumber, lonObjects[i].SnvtItem, false, false);
                    LonObject auxLONObj = new LonObject(mExternal.LonObjects[mExternal.LonObjects.Count - 1]);
                    auxLONObj.FilterIDs = lonObjects[i].FilterIDs;
                    auxLONObj.OperationIDs = lonObjects[i].OperationIDs;
                    mExternal.LonObjects[mExternal.LonObjects.Count - 1] = auxLONObj;
                }
            }

            // Save and refresh are requested even when no object was imported.
            UpdateNeedSave("", e);
            UpdateSignalsGridView("", e);
        }

        private void ManageUNVT(object sender, EventArgs e)
        {
            // The dialog works on the live collection, so a copy of the list is taken first. On
            // any result other than OK, the copy is put back and the grid is not refreshed.
            List<Snvt_Item> bckupSnvt = new List<Snvt_Item>(mExternal.UnvtCollection.ToList());
            using (frmUnvtManager unvtList = new frmUnvtManager(mExternal.UnvtCollection))
            {
                unvtList.StartPosition = FormStartPosition.CenterParent;
                unvtList.ShowDialog();
                if (unvtList.DialogResult == DialogResult.OK)
                {
                    mExternal.UnvtCollection = unvtList.UNVTCollection;
                    UpdateSignalsGridView("", e);
                }
                else
                {
                    mExternal.UnvtCollection = bckupSnvt;
                }
            }
        }

        private void RemoveDevice(object sender, EventArgs e)
        {
            LonDevice deletedDevice = new LonDevice((LonDevice)sender);
            bool needSave = (bool)((MyEventArgs)(object)e).Args[0];
            
            //Remove this device BAC and LON objects
            List<LonObject> auxObjects = mExternal.LonObjects.Where(x => x.IsVirtual && x.DeviceIndex == deletedDevice.Index).ToList().OrderByDescending(x => x.ConfigID).ToList();
            foreach(LonObject obj in auxObjects)
            {
                DeleteObject(obj.ConfigID);
            }

            mExternal.DeleteDevice(deletedDevice);

            //Now we need to check LON objects to know if we have to remove or change the device indexes assigned with the same index of removed device
            for (int i = 0; i < mExternal.LonObjects.Count; i++)
            {
                LonObject auxLON = new LonObject(mExternal.LonObjects[i]);
                if (auxLON.DeviceIndex != -1)
                {
                    if (auxLON.DeviceIndex == deletedDevice.Index)
                        auxLON.DeviceIndex = -1;
                    else if (auxLON.DeviceIndex > deletedDevice.Index)
                        auxLON.DeviceIndex--;                   
                }
                mExternal.LonObjects[i] = auxLON;
            }

            if (needSave)
            {
                //Indicate that we made some changes so we need to save
                UpdateNeedSave("", e);
                //Update signals in the GridView
                UpdateSignalsGridView("", e);
            }
        }
        #endregion Events LON

        #region Extra Columns
        /// <summary>
        /// Visible column numbers are collected in grid order, with the LON numbers offset by the
        /// BACnet column count.
        /// </summary>
        public override List<int> GetListVisibleCols()
        {
            List<int> visibleCols = new List<int>();

            int i = 0;
            mInternal.GetVisibleColumns(visibleCols, i);
            i += mInternal.ColumnsCount;
            mExternal.GetVisibleColumns(visibleCols, i);

            return visibleCols;
        }

        public override List<DataGridViewColumn> GetSpecificColumnHeaders()
        {
            List<DataGridViewColumn> columnList = new List<DataGridViewColumn>();
            if (ConversionsEnabled())
            {
                columnList.AddRange(JalvirixConversion.GetColumnHeaders());
            }

            return columnList;
        }

        public override List<DataGridViewColumn> GetExtraColumnHeaders()
        {
            return mExtraMBS.GetExtraCols();
        }
        #endregion Extra Columns

        #region ConfigOptions
        public override void LoadInternalConfigOptions(Control _form)
        {
            mInternal.LoadFormOptions((Form)_form);
        }
        public override void LoadExternalConfigOptions(Control _form)
        {
            frmExternalLon form = (frmExternalLon)_form;
            mExternal.LoadFormOptions(form);
        }
        public override void LoadExtraConfigOptions(Control _formInternal)
        {
            Protocols.MB.Internal.frmInternalMBS frmMBS = (Protocols.MB.Internal.frmInternalMBS)_formInternal;
            mExtraMBS.LoadFormOptions(frmMBS);

        }
        public override string GetExtraTabName()
        {
            return "MBS";
        }

        public override bool CheckWriteEnabledInternal(int index)
        {
            return mInternal.GetWriteEnabled(index);
        }

        public override bool CheckWriteEnabledExternal(int index)
        {
            return mExternal.GetWriteEnabled(index);
        }

        /// <summary>
        /// Subscribes to the shared signals toolbar and shows the current automatic-naming state on
        /// its check box.
        /// </summary>
        public override Signals_Tab_Utils GetSpecificSignalsHandlers(Signals_Tab_Utils stuControl)
        {
            stuControl.AutoBacNameEnabledChanged += UpdateAutoBacName;
            stuControl.AutoEnumBacInstance += AutoEnumBacInstance;
            stuControl.cb_autoBacName.Checked = mInternal.AutoBacName;

            stuControl.AutoEnumRegister += AutoEnumRegister;
            return stuControl;
        }

        /// <summary>
        /// After a row edit, names are regenerated under automatic naming, then trend logs and
        /// schedules are fitted to the changed objects. The first update that reports a change
        /// returns true with its message, so schedules are not updated in a call where trend logs
        /// changed.
        /// </summary>
        public override bool RowModificationPostActions(out string changeMessage, Signals_Tab_Utils control = null)
        {
            changeMessage = "";
            if (mInternal.AutoBacName)
                mInternal.UpdateBacName(true);
            if(mInternal.TrendLogs.Count > 0)
            {
                if(mInternal.UpdateTrendLogsConfig(mInternal.TrendLogs, mInternal.BacObjects))
                {
                    changeMessage = Protocols.BAC.Internal.Resources.message_trendLogsModified;
                    return true;
                }
            }
            if(mInternal.Schedules.Count > 0)
            {
                if (mInternal.UpdateSchedulesConfig(mInternal.Schedules,mInternal.BacObjects))
                {
                    changeMessage = Protocols.BAC.Internal.Resources.message_schedulesModified;
                    return true;
                }
            }
            return false;
        }

        public void UpdateAutoBacName(object sender, EventArgs e)
        {
            CheckBox check = (CheckBox)sender;
            mInternal.AutoBacName = check.Checked;
            if (check.Checked)
            {
                mInternal.UpdateBacName(true);
            }
            else
            {
                mInternal.UpdateBacName(false);
            }
            UpdateNeedSave(sender, e);
        }

        public void AutoEnumBacInstance(object sender, EventArgs e)
        {
            AutoEnumStruct enumStruct = (AutoEnumStruct)sender;

            mInternal.AutoEnumBACInstance(enumStruct.StartIndex, enumStruct.Increment);

            UpdateNeedSave(sender, e);
        }
        /// <summary>
        /// LON columns are found by offsetting with the BACnet column count. Nothing is marked for
        /// saving when the LON side reports that no numbering was applied.
        /// </summary>
        public void AutoEnumRegister(object sender, MyEventArgs e)
        {
            AutoEnumStruct enumStruct = (AutoEnumStruct)sender;
            DataGridViewSelectedCellCollection cells = (DataGridViewSelectedCellCollection)e.Args[0];
            if (!mExternal.AutoEnumRegisters(enumStruct.StartIndex, enumStruct.Increment, cells, mInternal.ColumnsCount))
                return;
            UpdateNeedSave(sender, e);
        }

        /// <summary>
        /// Swaps the ConfigID shown in two rows, in both the first cell and the first LON cell,
        /// which also holds it. Rows showing 4 and 5 end up showing 5 and 4.
        /// </summary>
        public override void ModifyMoveRow(DataGridViewRow dataGridViewRow, DataGridViewRow prevRow)
        {
            int tempCfgId = Convert.ToInt32(dataGridViewRow.Cells[0].Value);
            dataGridViewRow.Cells[0].Value = prevRow.Cells[0].Value;
            dataGridViewRow.Cells[mInternal.ColumnsCount].Value = prevRow.Cells[0].Value;
            prevRow.Cells[0].Value = tempCfgId.ToString();
            prevRow.Cells[mInternal.ColumnsCount].Value = tempCfgId.ToString();

        }
        #endregion ConfigOptions

        #region Specific
        public override bool ColumnAllowMultiChange(int columnIndex)
        {

            bool isAllow = true;

            // Columns are routed by range, and any column past both protocols allows changing many
            // rows at once.
            if (columnIndex < mInternal.ColumnsCount)
                isAllow = mInternal.CheckColumnMultiselect(columnIndex);
            else if (columnIndex < mInternal.ColumnsCount + mExternal.ColumnsCount)
                isAllow = mExternal.CheckColumnMultiselect(columnIndex);

            return isAllow;
        }

        public override bool IsEnabledObject(int objectId)
        {
            if (mExternal.IsEnabledDevice(mExternal.LonObjects[objectId]))
                return true;

            return false;
        }

        public override bool CheckThisValue(int firstRowIndex, int rowIndex, int columnIndex, object value)
        {
            // BACnet values are checked with two flags: whether the object is non-virtual, and
            // whether it is non-virtual and analog. LON columns are shifted by the BACnet column
            // count. Conversion columns past both ranges also need both sides to allow the change
            // for the rows involved.
            if (!mInternal.CheckThisValue(firstRowIndex, rowIndex, value, columnIndex, !mInternal.BacObjects[rowIndex].IsVirtual, !mInternal.BacObjects[rowIndex].IsVirtual && Protocols.BAC.JalvirixBACnet.ObjectIsAnalog(mInternal.BacObjects[rowIndex])))
                return false;
            if (!mExternal.CheckThisValue(firstRowIndex, rowIndex, columnIndex - mInternal.ColumnsCount))
                return false;
            if (columnIndex > mInternal.GetInternalCols().Count + mExternal.GetExternalCols().Count)
            {
                if (!CheckConversionMultiAllowed(firstRowIndex, rowIndex))
                {
                    return false;
                }
            }
            return true;
        }

        private bool CheckConversionMultiAllowed(int firstRowIndex, int rowIndex)
        {
            return (mInternal.CheckConversionMultiAllowed(firstRowIndex, rowIndex) && mExternal.CheckConversionMultiAllowed(firstRowIndex, rowIndex));
        }

        public override InternalProtocol GetInternalProtocol()
        {
            return mInternal;
        }

        /// <summary>
        /// The detected IP and the DHCP flag are passed to the BACnet side, and true is always
        /// returned.
        /// </summary>
        public override bool ChangedIPDetected(string ip, bool isDhcp)
        {
            //If we have changed IP we need to check BBMD project and update detected IP
            mInternal.UpdateBBMDIP(ip, isDhcp);
            return true;
        }

        public override bool ValidateCell(int colIndex, int rowIndex, object formattedValue, out string errorMessage)
        {
            errorMessage = "";
            RowValidation errorValidation;
            // With 10 BACnet and 8 LON columns, column 3 goes to the BACnet check and column 12 to
            // the LON check as column 2. Column 18 or higher is accepted without any check.
            if (colIndex < mInternal.ColumnsCount)
                return mInternal.CheckAllowedValue(colIndex, rowIndex, formattedValue, out errorMessage, out errorValidation, null);
            else if (colIndex >= mInternal.ColumnsCount)
            {
                if (colIndex >= mInternal.ColumnsCount + mExternal.ColumnsCount)
                    return true;
                return mExternal.CheckAllowedValue(colIndex - mInternal.ColumnsCount, rowIndex, formattedValue, out errorMessage, out errorValidation, null);
            }
            return true;
        }

        /// <summary>
        /// A border is drawn between rows whose LON objects belong to different devices. objIndex
        /// equal to the count means past the last row, and an exception gives no border.
        /// </summary>
        public override bool IncludeTableBorder(int objIndex, int lastIndex)
        {
            try
            {
                if (objIndex == mExternal.LonObjects.Count)
                    return false;
                if (mExternal.LonObjects[objIndex].DeviceIndex != mExternal.LonObjects[lastIndex].DeviceIndex)
                {
                    return true;
                }
                return false;
            }
            catch (Exception ex)
            {
                SessionLog.WriteError("IncludeTableBorder", ex);
                return false;
            }
        }

        public override DataGridViewRow CheckInternalRow(DataGridViewRow tempDataRow, int indexChanged, ref bool isCorrect)
        {
            return mInternal.CheckThisRow(tempDataRow, indexChanged, ref isCorrect);
        }

        public override DataGridViewRow CheckExternalRow(DataGridViewRow tempDataRow, int indexChanged, ref bool isCorrect)
        {
            return mExternal.CheckThisRow(tempDataRow, indexChanged, ref isCorrect);
        }

        internal override void AddSpecificExcelWorksheets(XLWorkbook _workBookClosed)
        {
            mInternal.GetExcelSheet(_workBookClosed);
        }

        internal override void ApplyRowVisualization(DataGridViewRow row, int objCfgId)
        {
            if (HideDisabledRows)
            {
                row.Visible = mExternal.IsEnabledDevice(mExternal.LonObjects[objCfgId]) && mInternal.BacObjects[objCfgId].Active;
            }
            else
            {
                row.Visible = true;
            }
        }

        public override void SetValidPasswordsTest()
        {
            mInternal.Password = "admin";
        }
        #endregion Specific

        #region Information Product
        public override bool HasGatewayImage
        {
            get
            {
                return true;
            }
        }
        public override bool HasModelSelector
        {
            get
            {
                return false;
            }
        }
        public override bool HasGatewayInformation
        {
            get
            {
                return true;
            }
        }

        public override bool HasSupportedLicenses
        {
            get { return true; }
        }

        public override bool HasSupportedOrderCodes
        {
            get { return true; }
        }

        public override string GetImagePath
        {
            get
            {
                return null;
            }
        }
        /// <summary>
        /// The listed point counts match the license numbers UpdateProjectLicense maps to
        /// MaxObjects; that method also accepts -1, which gives 3000.
        /// </summary>
        public override string[] GetAvailableLicense(bool isDualTemplate = false)
        {
            return new string[]
            {
                "100 points",
                "250 points",
                "600 points",
                "1200 points",
                "3000 points"
            };
        }
        public override string[] GetOrderCodes(bool isDualTemplate = false)
        {
            return new string[]
            {
            "INBACLON***vv00",
            };
        }
        #endregion Information Product
    }
}
