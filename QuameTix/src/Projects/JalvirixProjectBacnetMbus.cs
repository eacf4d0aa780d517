/*
 * Joins a BACnet server side (mInternal) to an M-Bus master side (mExternal), with an optional MBS
 * extra side (mExtraMBS), as one gateway project. The BACnet and M-Bus sides each hold a list of
 * objects, and an entry in one list is paired with the entry at the same position in the other.
 * The lists are filled from project XML or from an older ini and tab-separated signals file, shown
 * in the signals grid, and edited through grid, Excel and device events. Before XBL nodes are
 * built, PreXBLActions turns the active rows of enabled devices into enabled lists and cross-index
 * tables. With the MBS extra, it builds link tables instead. Adding, cloning or importing a device
 * appends three virtual status objects for it, and removing a device deletes them.
 */
using QuameTix.Common;
using QuameTix.JalvirixUtils;
using QuameTix.Protocols.BAC;
using QuameTix.Protocols.BAC.Internal;
using QuameTix.Protocols.MB;
using QuameTix.Protocols.MB.Internal;
using QuameTix.Protocols.MBUS;
using QuameTix.Protocols.MBUS.External;
using SelroTor;
using System;
using System.Collections.Generic;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using System.Xml;
using ClosedXML.Excel;

namespace QuameTix.Projects
{
    /// <summary>
    /// Many methods index BacObjects and MbusObjects by the same position and treat ConfigID as
    /// that position (for example BacObjects[x.ConfigID] in CheckObjects and CloneDevice). For this
    /// to work, every add appends one object to each list with the same ConfigID. Every insert
    /// calls IncrementIdxConfig on both lists and then sorts both by ConfigID. Every delete calls
    /// RemoveAt and ReorderIdxConfigs on both lists.
    /// </summary>
    public class JalvirixProjectBacnetMbus : IntesisProject
    {
        #region Variables
        /// <summary>
        /// BACnet server side. Its grid, save and row-update events are forwarded through the
        /// handlers wired in the constructor. Its BacObjects list runs in step with
        /// mExternal.MbusObjects.
        /// </summary>
        public QuameTix.Protocols.BAC.Internal.InternalBacNet mInternal { get; set; }
        /// <summary>
        /// M-Bus side. It holds the device list (MbusDevices), the objects paired with BacObjects,
        /// and the indexes of the general virtual objects (IdxCommErr, IdxBusActivity,
        /// IdxContPolling, IdxForceBusReading) that PreXBLActions fills.
        /// </summary>
        public QuameTix.Protocols.MBUS.External.ExternalMbus mExternal { get; set; }
        /// <summary>
        /// MBS extra side. It is created in the constructor and replaced when ParseExtraProtocol
        /// sees an MBS node. Its MbsObjects and EnabledMbsObjects lists are rebuilt from scratch on
        /// every PreXBLActionsWithExtra run.
        /// </summary>
        private QuameTix.Protocols.MB.Internal.InternalMbs mExtraMBS;
        public const int MAX_LENGTH_STATETEXT = 24;
        /// <summary>
        /// Register length that CreateMBSObjectExtra gives each MBS object when
        /// mExtraMBS.FormatExtra is not 0.
        /// </summary>
        public const int MAX_LENGTH_STRING = 32;
        public const int MAX_LENGTH_PWD = 20;

        /// <summary>
        /// These events are raised by the forwarding handlers below. Only AddTemplate checks them
        /// for null first, so the host must subscribe before the protocol objects or forms raise
        /// anything.
        /// </summary>
        public override event System.EventHandler UpdateSignalsGridView;
        public override event System.EventHandler UpdateThisSignalGridView;
        public override event System.EventHandler UpdateNeedSave;
        public override event System.EventHandler AutoEnumColMainHandler;
        public override event System.EventHandler StopUpdateSignalsGridView;
        /// <summary>
        /// Comm object stored by InitializeExternalComms and handed to the M-Bus form in
        /// LoadExternalConfigOptions. It stays null until InitializeExternalComms has run.
        /// </summary>
        private V6CommObject _mComm;

        public override AppId ApplicationID
        {
            get
            {
                // Fixed application id. CheckLowLimitations and CheckBWCompatibility compare
                // connected devices against this id and a related one.
                return AppId.IBOX_BAC_MBUS;

            }
        }
        #endregion
        #region Constructors

        /// <summary>
        /// Builds the three protocol objects and routes their events to this project's events, so
        /// the host only listens on the project. initializeForm is passed through to the BACnet and
        /// M-Bus objects and to the default MBS instance.
        /// </summary>
        public JalvirixProjectBacnetMbus(Internal_Protocol _internal, External_Protocol _external, bool initializeForm = true) : base(_internal, _external, initializeForm)
        {
            mInternal = new Protocols.BAC.Internal.InternalBacNet(initializeForm);
            // Both grid-refresh events of the BACnet object go to the same UpdateSignals handler,
            // so either one triggers a full signals grid refresh.
            mInternal.UpdateSignalsGridViewInternal += new EventHandler(UpdateSignals);
            mInternal.UpdateObjectInDataGridView += new EventHandler(UpdateThisSignal);
            mInternal.UpdateNeedSave += new EventHandler(UpdateNeedSaveProtocol);
            mInternal.UpdateSignalsGridView += new EventHandler(UpdateSignals);

            // The M-Bus object is given this project so it can reach project-level state; its
            // row-update and register auto-enumeration events are forwarded below.
            mExternal = new ExternalMbus(this, initializeForm);
            mExternal.UpdateObjectInDataGridView += new EventHandler(UpdateThisSignal);
            mExternal.AutoEnumRegistersHandler += new EventHandler(AutoEnumRegistersHandler);

            // Default extra instance, so the extra XML, XBL and grid methods have an object to
            // work on even when no extra protocol node is parsed.
            mExtraMBS = new InternalMbs(true, initializeForm, 30000, false);

            OemCodes.Add(0);
        }
        #endregion
        #region Methods

        #region Protocol and XBL
        /// <summary>
        /// Protocol Loaded from XML in the main application.
        /// </summary>
        /// <param name="node">XML node that contains all internal parameters. </param>
        public override void ParseInternalProtocol(XmlNode node)
        {
            mInternal.ParseProtocolXML(node);
        }
        /// <summary>
        /// Protocol Loaded from XML in the main application.
        /// </summary>
        /// <param name="node">XML node that contains all external parameters. </param>
        public override void ParseExternalProtocol(XmlNode node)
        {
            mExternal.ParseProtocolXML(node);
        }

        /// <summary>
        /// Extra Protocol Loaded from XML in the main application.
        /// </summary>
        /// <param name="node">XML node that contains all extra parameters. </param>
        public override void ParseExtraProtocol(XmlNode node)
        {
            // The node must carry a ProtocolType attribute. The attribute indexer returns null
            // when it is missing, and reading Value then throws a NullReferenceException to the
            // caller.
            string protocol_type = node.Attributes["ProtocolType"].Value.ToString();

            switch (protocol_type)
            {
                case "MBS":
                    // A fresh MBS instance replaces the one from the constructor, always with its
                    // form initialized (second argument true), and then reads its settings from
                    // the node.
                    mExtraMBS = new InternalMbs(true, true, 30000, false);
                    mExtraMBS.ParseProtocolXML(node);
                    break;
                case "ASCII":
                // ASCII and any unknown type are ignored, and the existing mExtraMBS is kept
                // unchanged.
                default:
                    return;
            }
        }

        public override XmlElement GetInternalXMLNode(ref XmlElement node, XmlDocument xDoc)
        {

            // The ref node argument is handed on by value; each side builds its own element in
            // xDoc and returns it.
            return mInternal.GetXMLProtocol(node, xDoc);
        }

        public override XmlElement GetExternalXMLNode(ref XmlElement node, XmlDocument xDoc)
        {
            return mExternal.GetXMLProtocol(node, xDoc);
        }

        public override XmlElement GetExtraXMLNode(ref XmlElement node, XmlDocument xDoc)
        {
            // Always serializes mExtraMBS, which is the constructor's default instance if
            // ParseExtraProtocol never saw an MBS node.
            return mExtraMBS.GetXMLProtocol(node, xDoc);
        }

        /// <summary>
        /// Parse the Internal Protocol from V4 ini
        /// </summary>
        /// <param name="iniFile"></param>
        /// <param name="signalsFile"></param>
        /// <returns></returns>
        public override bool ParseInternalProtocolFromV4(JalvirixIni iniFile, string signalsFile, string externalName, out ProjectErrorV4 error)
        {
            // Starts at OK so the success path reports no error; the catch block overwrites it.
            error = ProjectErrorV4.OK;
            try
            {
                // Only DevName, Device, Port and EnableBBMD are read from the BACNET section;
                // every other BACnet setting below is given a fixed value.
                mInternal.DeviceName = iniFile.IniReadValue("BACNET", "DevName", "");
                mInternal.Media = true;

                mInternal.AutoBacName = false;

                // A fixed default password is set because the older ini format has no password
                // entry.
                mInternal.Password = "admin";
                // The ini default is the empty string, so a missing Device key makes
                // Convert.ToInt32 throw a FormatException. The catch below then reports
                // PARSE_INT_PROTOCOL. Settings assigned before the failure stay assigned.
                mInternal.DeviceInstance = Convert.ToInt32(iniFile.IniReadValue("BACNET", "Device", ""));
                // Convert.ToUInt16 also throws for values above 65535 or below 0, which ends the
                // import the same way.
                mInternal.UdpPort = Convert.ToUInt16(iniFile.IniReadValue("BACNET", "Port", ""));
                mInternal.IsForeignDevice = false;
                mInternal.BbmdIP = "1.1.1.1";
                mInternal.RegistrationTTL = 300;
                // Any value containing the character 1 enables BBMD, so "1" and "10" both count,
                // while "" and "0" do not.
                mInternal.IsBBMD = iniFile.IniReadValue("BACNET", "EnableBBMD", "").Contains("1");

                // The remaining link settings come from fixed values, not from the ini.
                mInternal.MaxMasters = 127;
                mInternal.MaxInfoFrames = 1;
                mInternal.MacAddress = 1;
                mInternal.Baudrate = 0;

                // Objects are read from the separate signals file last. If that file fails to
                // parse, the whole call returns false even though the device settings above were
                // already written to mInternal.
                mInternal.ParseBACObjectsFromV4(signalsFile, externalName);

            }
            catch (Exception e)
            {
                error = ProjectErrorV4.PARSE_INT_PROTOCOL;
                SessionLog.WriteError("Error on parse int protocol", e);
                return false;
            }
            return true;
        }

        /// <summary>
        /// Parse the External Protocol from V4 ini
        /// </summary>
        /// <param name="iniFile"></param>
        /// <param name="signalsFile"></param>
        /// <returns></returns>
        public override bool ParseExternalProtocolFromV4(JalvirixIni iniFile, string signalsFile, string externalName, out List<ConversionV4> conversions, out ProjectErrorV4 error)
        {
            // conversions is always null here; this importer returns no conversion list.
            error = ProjectErrorV4.OK;
            conversions = null;
            try
            {
                // The baud rate text passes through V4Utils.ExtractV4Value before the integer
                // conversion; a missing key still throws and fails the import.
                mExternal.Baudrate = Convert.ToInt32(V4Utils.ExtractV4Value(true, iniFile.IniReadValue("MBus", "Baudios", "")));
                // Flags are stored as integers and turned into bools by Convert.ToBoolean, so any
                // non-zero value, for example "2", counts as true.
                mExternal.ReadOnStart = Convert.ToBoolean(Convert.ToInt32(iniFile.IniReadValue("MBus", "ReadOnStart", "")));
                mExternal.ResetOnStart = Convert.ToBoolean(Convert.ToInt32(iniFile.IniReadValue("MBus", "ResetAtStart", "")));
                mExternal.EnableResetSubcode = true;
                mExternal.ResetSubCode = 0;
                // Unlike the other keys, these two fall back to "1" when missing, so continuous
                // polling is on and the poll cycle is 1 by default.
                mExternal.ContinousPoll = Convert.ToBoolean(Convert.ToInt32(iniFile.IniReadValue("MBus", "PollContinuos", "1")));
                mExternal.TimePolling = Convert.ToInt32(iniFile.IniReadValue("MBus", "TimePollCycle", "1"));
                mExternal.TimeInterFrame = 0;

                // Timeouts and scan settings are not in the older ini, so library defaults and a
                // new scan config are used.
                mExternal.TimeoutsNKE = JalvirixMbus.GetDefaultTimeouts();
                mExternal.TimeoutsUD1 = JalvirixMbus.GetDefaultTimeouts();
                mExternal.ScanConfig = new MBUSConfigScan();

                // Number of meters to import; a missing key throws and fails the whole import.
                int mbusDevices = Convert.ToInt32(iniFile.IniReadValue("MBus", "Devices", ""));
                // A single flag chooses primary or secondary addressing for every imported device,
                // through IsPrimary below.
                bool useSecAddress = Convert.ToBoolean(Convert.ToInt32(iniFile.IniReadValue("MBus", "UseSecondAdd", "")));


                // The ini keys count devices from 1 while Index counts from 0. For i = 0 the keys
                // read are D1-On, D1-Name, D1-Pri and D1-Add.
                for (int i = 0; i < mbusDevices; i++)
                {
                    MbusDevice dev = new MbusDevice();
                    dev.Index = i;
                    dev.Enabled = iniFile.IniReadValue("MBus", "D" + (i + 1).ToString() + "-On", "").Contains("1");
                    dev.IsPrimary = !useSecAddress;
                    dev.Name = iniFile.IniReadValue("MBus", "D" + (i + 1).ToString() + "-Name", "");
                    // The primary address is read for every device, even when secondary addressing
                    // is selected.
                    dev.Address = Convert.ToInt32(iniFile.IniReadValue("MBus", "D" + (i + 1).ToString() + "-Pri", ""));
                    string secAddress = iniFile.IniReadValue("MBus", "D" + (i + 1).ToString() + "-Add", "");
                    // A secondary address written as three dashes has no parts, so fixed
                    // identifier, manufacturer, version and medium values are used.
                    if (secAddress == "---")
                    {
                        dev.Identifier = "0";
                        dev.Manufacturer = "FFF";
                        dev.SoftVersion = 255;
                        dev.Medium = 255;
                    }
                    else
                    {
                        // The secondary address is split on '-' into four parts. For example,
                        // 12345678-ABC-FF-7 gives Identifier 12345678, Manufacturer ABC,
                        // SoftVersion 255 (from FF) and Medium 7. Fewer than four parts throws
                        // IndexOutOfRangeException.
                        dev.Identifier = secAddress.Split('-')[0];
                        dev.Manufacturer = secAddress.Split('-')[1];
                        dev.SoftVersion = GetIntValueFromFFString(secAddress.Split('-')[2]);
                        dev.Medium = GetIntValueFromFFString(secAddress.Split('-')[3]);
                    }
                    // An unnamed device gets a zero-based default name, so the device read from
                    // the D1 keys becomes "Device 0".
                    if (dev.Name == "")
                    {
                        dev.Name = "Device " + i.ToString();
                    }
                    // Index was set to i, so Index matches the list position only if MbusDevices
                    // was empty before the import. ModifyDevice relies on that match.
                    mExternal.MbusDevices.Add(dev);
                }

                // Objects are parsed after the device list is complete, so each object can be
                // attached to an imported meter.
                mExternal.ParseMBUSObjectsFromBACV4(signalsFile);
            }
            catch (Exception e)
            {
                error = ProjectErrorV4.PARSE_EXT_PROTOCOL;
                SessionLog.WriteError("Error on parse ext protocol", e);
                return false;
            }
            return true;
        }

        /// <summary>
        /// Reads the tab-separated signals file and appends one BACnet and one M-Bus object per
        /// row. Column 1 is the meter number, 2 the code, 3 the register, 4 the name, 5 the BACnet
        /// type and 7 the input flag.
        /// </summary>
        private void ParseMBUSErrorSignalsV4(string signalsFile)
        {
            string[] lines = File.ReadAllLines(signalsFile);
            // The first five lines are skipped, so a file with five or fewer lines adds nothing.
            for (int i = 5; i < lines.Length; i++)
            {
                var lineString = lines[i].Split('\t');
                // The meter number is one-based in the file, so meter 0 (no meter) becomes -1
                // here, which the code test below uses.
                int meterId = Convert.ToInt32(lineString[1]) - 1;

                // Only the number before the first '-' is used. For example, "3-Text" gives code
                // 3.
                int code = Convert.ToInt32(lineString[2].Split('-')[0]);
                int type = Convert.ToInt32(lineString[5].Split('-')[0]);
                // An empty or dash register cell keeps register 255 instead of failing to parse.
                int reg = 255;
                if (lineString[3] != "-" && lineString[3] != "")
                {
                    reg = Convert.ToInt32(lineString[3]);
                }
                // Any column-7 value containing 1 makes the BACnet object an input.
                bool isInputBac = lineString[7].Contains("1");

                // Rows with code 6 are skipped and create no objects.
                if (code != 6)
                {
                    // Code 0 with no meter, or codes 1, 2 and 3, are general objects. Every other
                    // code is tied to a meter. The two branches differ only in the last flag
                    // passed to each create call.
                    if ((code == 0 && meterId == -1) || code == 1 || code == 2 || code == 3) 
                    {
                        // ConfigID and ExternalID are both the current list count. The BACnet
                        // object is always created before its M-Bus partner, so both get the same
                        // position.
                        mInternal.CreateBacNetObject(lineString[4], (BacnetType)type, isInputBac, -1, 255, -1, -1, mInternal.BacObjects.Count, mInternal.BacObjects.Count, true, true, -1, -1, true);
                        mExternal.CreateMBUSObject(mExternal.MbusObjects.Count, mExternal.MbusObjects.Count, meterId, (MbusCode)code, reg, true, true, true, -1, false, "-", "-");
                    }
                    else //Input & Output CONTROL
                    {
                        mInternal.CreateBacNetObject(lineString[4], (BacnetType)type, isInputBac, -1, 255, -1, -1, mInternal.BacObjects.Count, mInternal.BacObjects.Count, true, true, -1, -1, false);
                        mExternal.CreateMBUSObject(mExternal.MbusObjects.Count, mExternal.MbusObjects.Count, meterId, (MbusCode)code, reg, true, true, false, -1, false, "-", "-");
                    }
                }
            }
        }

        /// <summary>
        /// Returns 255 for exactly "FF" and parses every other text as a decimal integer. Lowercase
        /// "ff" or empty text throws a FormatException, which ParseExternalProtocolFromV4 catches.
        /// </summary>
        public int GetIntValueFromFFString(string text)
        {
            if (text == "FF")
            {
                return 0xFF;
            }
            return Convert.ToInt32(text);
        }

        public override bool CreateInternalXBLNode(out XblNode internalNode, out string messageError)
        {
            return mInternal.CreateInternalXBLNode(out internalNode, out messageError);
        }

        public override bool CreateExternalXBLNode(out XblNode externalNode, out string messageError)
        {
            return mExternal.CreateExternalXBLNode(out externalNode, out messageError, -1);
        }

        public override bool CreateExtraXBLNode(out XblNode extraNode, out string messageError)
        {
            return mExtraMBS.CreateInternalXBLNode(out extraNode, out messageError);
        }

        public override bool ExtraProtocolEnabled()
        {
            // This project always reports the extra protocol as available.
            return true;
        }

        /// <summary>
        /// Execute code before do XBL Calulations (CreateXBLNodes)
        /// </summary>
        /// <returns></returns>
        public override bool PreXBLActions(out string messageError)
        {
            // Prepares the enabled lists and index tables that the Create…XBLNode methods read. It
            // must run before XBL creation and is rerun by ViewMBSSummary. It returns false with a
            // resource message on any exception, and lists already rebuilt stay as they are.
            messageError = "";
            try
            {
                ProjectLinkTable.ClearTable();    // Clear LinkTable Automatic ID generator
                // All four link-table flags are cleared so the path without the extra stores plain
                // indexes; CreateLinkTables sets them true again on the extra path.
                mExternal.UseLinkTables_idxBusActivity = false;
                mExternal.UseLinkTables_idxCommErr = false;
                mExternal.UseLinkTables_idxContPolling = false;
                mExternal.UseLinkTables_idxForceBusReading = false;

                // With the MBS extra enabled, the whole build is done by PreXBLActionsWithExtra
                // and the code below is skipped.
                if (InternalExtraProtocol == InternalExtra_Protocol.MBS)    //Logic with extra Objects
                {
                    PreXBLActionsWithExtra();
                }
                else
                {
                    //Extract Enabled objects from internal an external list.
                    mInternal.EnabledBacObjects = new List<BACNetSrvObject>();
                    mExternal.EnabledMbusObjects = new List<MbusObject>();
                    mExternal.EnabledDevices = new List<MbusDevice>();
                    mInternal.ErrorSignals = new List<BACNetSrvObject>();
                    mExternal.EnabledMbusErrorObjects = new List<MbusObject>();

                    for (int i = 0; i < mInternal.BacObjects.Count; i++)
                    {
                        // A row takes part only if it is Active and its meter is enabled. The same
                        // i indexes MbusObjects, which relies on the two lists staying in step.
                        // Non-virtual rows go to the enabled lists; virtual rows go to the error
                        // lists.
                        if (mInternal.BacObjects[i].Active && (!mInternal.BacObjects[i].IsVirtual && mExternal.IsEnabledDevice(mExternal.MbusObjects[i])))
                        {
                            BACNetSrvObject newBacObject = new BACNetSrvObject(mInternal.BacObjects[i]);
                            // ExternalID is the object's position in its new list. For example,
                            // the third object added gets 2. Both partners get the same value,
                            // which links them.
                            newBacObject.ExternalID = (short)mInternal.EnabledBacObjects.Count;
                            mInternal.EnabledBacObjects.Add(newBacObject);

                            MbusObject newMbusObject = new MbusObject(mExternal.MbusObjects[i]);
                            newMbusObject.ExternalID = (short)mExternal.EnabledMbusObjects.Count;
                            mExternal.EnabledMbusObjects.Add(newMbusObject);
                        }
                        else if (mInternal.BacObjects[i].Active && mInternal.BacObjects[i].IsVirtual && (mExternal.IsEnabledDevice(mExternal.MbusObjects[i])))
                        {
                            BACNetSrvObject newBacObject = new BACNetSrvObject(mInternal.BacObjects[i]);
                            // Virtual objects are numbered by their position in ErrorSignals,
                            // separately from the normal objects.
                            newBacObject.ExternalID = (short)mInternal.ErrorSignals.Count;
                            mInternal.ErrorSignals.Add(newBacObject);

                            MbusObject newMbusObject = new MbusObject(mExternal.MbusObjects[i]);
                            newMbusObject.ExternalID = (short)mExternal.EnabledMbusErrorObjects.Count;
                            mExternal.EnabledMbusErrorObjects.Add(newMbusObject);
                        }
                    }

                    // EnabledDevices must be filled before the loop below looks up enabled device
                    // positions in it.
                    mExternal.CreateEnabledDevicesList();

                    for (int i = 0; i < mInternal.ErrorSignals.Count; i++)
                    {
                        BACNetSrvObject obj = new BACNetSrvObject(mInternal.ErrorSignals[i]);
                        // The M-Bus partner is found by ConfigID, not by position, because the two
                        // error lists could differ in length if a device were disabled between
                        // them.
                        MbusObject externObect = new MbusObject(mExternal.EnabledMbusErrorObjects.Find(x => x.ConfigID == obj.ConfigID));

                        int idxDevice = externObect.DeviceIndex;
                        // idxEnDev is -1 when the object's meter is not in EnabledDevices. General
                        // objects are not tied to a device in that list, so they also give -1.
                        int idxEnDev = mExternal.EnabledDevices.FindIndex(x => x.Index == idxDevice);
                        switch (externObect.Code)
                        {
                            // A comm-error object with no enabled device becomes the general
                            // comm-error index. Otherwise its BACnet ObjectID is stored on a copy
                            // of the enabled device, which replaces the device in the list.
                            case MbusCode.COMM_ERR:
                                if (idxEnDev == -1)
                                {
                                    mExternal.IdxCommErr = obj.ObjectID;
                                }
                                else
                                {
                                    MbusDevice newDev = new MbusDevice(mExternal.EnabledDevices[idxEnDev]);
                                    newDev.IdxCommError = obj.ObjectID;
                                    mExternal.EnabledDevices[idxEnDev] = newDev;
                                }
                                // COMM_ERR and BUS_ACTIVITY objects get ExternalID -1, while the
                                // force-read and polling codes get the value from
                                // JalvirixMbus.GetExternalIdx for their code and device.
                                obj.ExternalID = -1;
                                break;
                            case MbusCode.FORCE_BUS_READ:
                                mExternal.IdxForceBusReading = obj.ObjectID;
                                obj.ExternalID = JalvirixMbus.GetExternalIdx(externObect.Code, externObect.DeviceIndex);
                                break;
                            case MbusCode.CONT_POLLING:
                                mExternal.IdxContPolling = obj.ObjectID;
                                obj.ExternalID = JalvirixMbus.GetExternalIdx(externObect.Code, externObect.DeviceIndex);
                                break;
                            case MbusCode.BUS_ACTIVITY:
                                mExternal.IdxBusActivity = obj.ObjectID;
                                obj.ExternalID = -1;
                                break;
                            case MbusCode.DEV_FORCE_READ:
                                if (idxEnDev != -1)
                                {
                                    MbusDevice newDev = new MbusDevice(mExternal.EnabledDevices[idxEnDev]);
                                    newDev.IdxForceDevReading = obj.ObjectID;
                                    mExternal.EnabledDevices[idxEnDev] = newDev;
                                }
                                obj.ExternalID = JalvirixMbus.GetExternalIdx(externObect.Code, externObect.DeviceIndex);
                                break;
                            // DEV_STATUS gets a new ExternalID only when its device is enabled;
                            // otherwise it keeps its position in ErrorSignals from the first loop.
                            case MbusCode.DEV_STATUS:
                                if (idxEnDev != -1)
                                {
                                    MbusDevice newDev = new MbusDevice(mExternal.EnabledDevices[idxEnDev]);
                                    newDev.IdxStatus = obj.ObjectID;
                                    mExternal.EnabledDevices[idxEnDev] = newDev;
                                    obj.ExternalID = JalvirixMbus.GetExternalIdx(externObect.Code, externObect.DeviceIndex);
                                }
                                break;
                        }
                        // The switch edited a copy, so it is written back to keep ErrorSignals in
                        // step with the changes.
                        mInternal.ErrorSignals[i] = obj;
                    }

                    //Order object by position in array
                    mInternal.EnabledBacObjects = mInternal.EnabledBacObjects.OrderBy(x => x.ObjectID).ToList();

                    // Builds BacObjectIdTable from the sorted enabled list, so it must come after
                    // the sort. The loop below reads positions from that table.
                    mInternal.FillBacOnbjectAuxTable();
                    // Update external Idx in MbusObjects
                    for (int i = 0; i < mInternal.BacObjectIdTable.Count; i++)
                    {
                        // Each non-virtual table entry with an ExternalID points at its M-Bus
                        // partner, which then gets the entry's table position. For example, if
                        // table entry 7 has ExternalID 2, EnabledMbusObjects[2].ExternalID becomes
                        // 7.
                        int extId = mInternal.BacObjectIdTable[i].ExternalID;
                        if (extId != -1 && !mInternal.BacObjectIdTable[i].IsVirtual)
                        {
                            MbusObject newMbusObject = new MbusObject(mExternal.EnabledMbusObjects[extId]);
                            newMbusObject.ExternalID = (short)i;
                            mExternal.EnabledMbusObjects[extId] = newMbusObject;
                        }
                    }

                    // Update Indexes in External 
                    mExternal.IdxBusActivity = mInternal.BacObjectIdTable.FindIndex(x => x.ObjectID == mExternal.IdxBusActivity);
                    // The general indexes held BACnet ObjectIDs until now. These lines turn them
                    // into positions in BacObjectIdTable, and FindIndex gives -1 when no entry has
                    // that ObjectID.
                    mExternal.IdxForceBusReading = mInternal.BacObjectIdTable.FindIndex(x => x.ObjectID == mExternal.IdxForceBusReading);
                    mExternal.IdxContPolling = mInternal.BacObjectIdTable.FindIndex(x => x.ObjectID == mExternal.IdxContPolling);

                    // The per-device ObjectIDs set in the switch above are turned into table
                    // positions the same way, on copies that replace the devices.
                    for (int i = 0; i < mExternal.EnabledDevices.Count; i++)
                    {
                        MbusDevice dev = new MbusDevice(mExternal.EnabledDevices[i]);
                        dev.IdxCommError = mInternal.BacObjectIdTable.FindIndex(x => x.ObjectID == dev.IdxCommError);
                        dev.IdxForceDevReading = mInternal.BacObjectIdTable.FindIndex(x => x.ObjectID == dev.IdxForceDevReading);
                        dev.IdxStatus = mInternal.BacObjectIdTable.FindIndex(x => x.ObjectID == dev.IdxStatus);

                        mExternal.EnabledDevices[i] = dev;
                    }
                    mExternal.IdxCommErr = mInternal.BacObjectIdTable.FindIndex(x => x.ObjectID == mExternal.IdxCommErr);
                    // The M-Bus array is sorted before UpdateBACNetIndexes, because that method
                    // uses each M-Bus object's position after sorting.
                    mExternal.SortMBUSArray();

                    UpdateBACNetIndexes();

                    // The id counter is reset so that alarm and fault table ids start from zero on
                    // every build.
                    mInternal.ProcIdGenerator = 0;
                    mInternal.CreateAlarmFaultTables();
                    // Conversions are built after the indexes are final, and the states table
                    // comes last.
                    CreateConversionsTable();

                    mInternal.CreateStatesTable();
                }
            }
            catch (Exception e)
            {
                SessionLog.WriteError(e);
                messageError = Properties.Resources.error_preXBLActions;
                return false;
            }
            return true;
        }

        /// <summary>
        /// Pre XBL actions with Extra protocol
        /// </summary>
        public void PreXBLActionsWithExtra()
        {
            // The extra path replaces the link table with a new instance instead of clearing the
            // old one.
            ProjectLinkTable = new LinkTable();

            mInternal.EnabledBacObjects = new List<BACNetSrvObject>();
            mExternal.EnabledMbusObjects = new List<MbusObject>();
            mExternal.EnabledDevices = new List<MbusDevice>();
            mExternal.EnabledMbusErrorObjects = new List<MbusObject>();
            
            mInternal.ErrorSignals = new List<BACNetSrvObject>();

            // MbsObjects is emptied because CreateMBSObjectExtra appends to it and returns a copy
            // of the last entry.
            mExtraMBS.MbsObjects = new List<MbsObject>();
            mExtraMBS.EnabledMbsObjects = new List<MbsObject>();

            int i;
            // Next MBS register position, moved forward once per enabled object; see the step rule
            // below.
            int registerCount = 0;
            for (i = 0; i < mInternal.BacObjects.Count; i++)
            {
                //Extract enabled BAC Objects
                if (mInternal.BacObjects[i].Active && mExternal.IsEnabledDevice(mExternal.MbusObjects[i]))
                {
                    // Unlike the path without the extra, virtual objects also go into
                    // EnabledBacObjects here. Their M-Bus partner goes to EnabledMbusErrorObjects
                    // instead of EnabledMbusObjects.
                    BACNetSrvObject newBacObject = new BACNetSrvObject(mInternal.BacObjects[i]);
                    newBacObject.ExternalID = (short)mInternal.EnabledBacObjects.Count;
                    mInternal.EnabledBacObjects.Add(newBacObject);

                    if (mInternal.BacObjects[i].IsVirtual)
                    {
                        MbusObject newMBUSObject = new MbusObject(mExternal.MbusObjects[i]);
                        // The M-Bus partner gets the BACnet object's position in
                        // EnabledBacObjects, so both error and normal M-Bus objects point into one
                        // shared numbering.
                        newMBUSObject.ExternalID = (short)mInternal.EnabledBacObjects.Count - 1;
                        mExternal.EnabledMbusErrorObjects.Add(newMBUSObject);
                    }
                    else
                    {
                        MbusObject newMBUSObject = new MbusObject(mExternal.MbusObjects[i]);
                        newMBUSObject.ExternalID = (short)mInternal.EnabledBacObjects.Count - 1;
                        mExternal.EnabledMbusObjects.Add(newMBUSObject);
                    }

                    //Extract enabled M-Bus Objects
                    MbsObject newMBSObject = CreateMBSObjectExtra(mInternal.BacObjects[i], registerCount);
                    // The MBS object is built from the full-list BACnet object, not from the new
                    // copy, so it takes that object's original ExternalID. Its register is the
                    // current registerCount.
                    mExtraMBS.EnabledMbsObjects.Add(newMBSObject);

                    // Each object uses one register, or two when FormatExtra is 1. With
                    // FormatExtra 1, three objects get registers 0, 2 and 4; with format 0 they
                    // get 0, 1 and 2.
                    if (mExtraMBS.FormatExtra == 1)
                        registerCount++;

                    registerCount++;
                }
            }

            // The conversions table must exist before the loop below copies each BACnet
            // ConversionID to the MBS object at the same position. The positions match because one
            // MBS object was added per enabled BACnet object, in the same order.
            CreateConversionsTable();

            for (i = 0; i < mInternal.EnabledBacObjects.Count; i++)
            {
                mExtraMBS.EnabledMbsObjects[i].ConversionID = mInternal.EnabledBacObjects[i].ConversionID;
            }

            // EnabledDevices must be filled before CreateLinkTables walks it.
            mExternal.CreateEnabledDevicesList();

            // After this call, every ExternalID and device or general index refers to a link item,
            // not to a list position.
            CreateLinkTables();

            // Assign External indexes (internal bac objects work with Link Tables)
            for (int j = 0; j < mInternal.EnabledBacObjects.Count; j++)
            {
                // First pass: each link item of an enabled object is given the BACnet ObjectID.
                // For virtual objects the item is found through the device or general index that
                // matches the object's code.
                if (mInternal.EnabledBacObjects[j].IsVirtual)
                {
                    int index = mExternal.EnabledMbusErrorObjects.FindIndex(x => x.ConfigID == mInternal.EnabledBacObjects[j].ConfigID);
                    // Device 255 is treated like no device, so the object is handled with the
                    // general indexes below.
                    int deviceID = mExternal.EnabledMbusErrorObjects[index].DeviceIndex;

                    if (deviceID == 255)
                    {
                        deviceID = -1;
                    }

                    if (deviceID != -1)
                    {
                        switch (mExternal.EnabledMbusErrorObjects[index].Code)
                        {
                            case MbusCode.COMM_ERR:
                                // EnabledDevices is indexed directly by the object's DeviceIndex,
                                // which assumes device positions match device indexes. i is only a
                                // scratch variable here; the loop variable is j.
                                i = mExternal.EnabledDevices[deviceID].IdxCommError;
                                ProjectLinkTable.UpdateLinkTable(i, mInternal.EnabledBacObjects[j].ObjectID);
                                break;
                            case MbusCode.DEV_FORCE_READ:
                                i = mExternal.EnabledDevices[deviceID].IdxForceDevReading;
                                ProjectLinkTable.UpdateLinkTable(i, mInternal.EnabledBacObjects[j].ObjectID);
                                break;
                            case MbusCode.DEV_STATUS:
                                i = mExternal.EnabledDevices[deviceID].IdxStatus;
                                ProjectLinkTable.UpdateLinkTable(i, mInternal.EnabledBacObjects[j].ObjectID);
                                break;
                        }

                    }
                    else
                    {
                        switch (mExternal.EnabledMbusErrorObjects[index].Code)
                        {
                            case MbusCode.COMM_ERR:
                                i = mExternal.IdxCommErr;
                                ProjectLinkTable.UpdateLinkTable(i, mInternal.EnabledBacObjects[j].ObjectID);
                                break;
                            case MbusCode.BUS_ACTIVITY:
                                i = mExternal.IdxBusActivity;
                                ProjectLinkTable.UpdateLinkTable(i, mInternal.EnabledBacObjects[j].ObjectID);
                                break;
                            case MbusCode.CONT_POLLING:
                                i = mExternal.IdxContPolling;
                                ProjectLinkTable.UpdateLinkTable(i, mInternal.EnabledBacObjects[j].ObjectID);
                                break;
                            case MbusCode.FORCE_BUS_READ:
                                i = mExternal.IdxForceBusReading;
                                ProjectLinkTable.UpdateLinkTable(i, mInternal.EnabledBacObjects[j].ObjectID);
                                break;
                        }
                    }

                    // Every object also has an MBS partner, found by ConfigID, whose link item
                    // gets the same ObjectID.
                    index = mExtraMBS.EnabledMbsObjects.FindIndex(x => x.ConfigID == mInternal.EnabledBacObjects[j].ConfigID);
                    i = mExtraMBS.EnabledMbsObjects[index].ExternalID;
                    ProjectLinkTable.UpdateLinkTable(i, mInternal.EnabledBacObjects[j].ObjectID);
                }
                else
                {
                    int index = mExternal.EnabledMbusObjects.FindIndex(x => x.ConfigID == mInternal.EnabledBacObjects[j].ConfigID);
                    i = mExternal.EnabledMbusObjects[index].ExternalID;                    
                    ProjectLinkTable.UpdateLinkTable(i, mInternal.EnabledBacObjects[j].ObjectID);


                    index = mExtraMBS.EnabledMbsObjects.FindIndex(x => x.ConfigID == mInternal.EnabledBacObjects[j].ConfigID);
                    i = mExtraMBS.EnabledMbsObjects[index].ExternalID;
                    ProjectLinkTable.UpdateLinkTable(i, mInternal.EnabledBacObjects[j].ObjectID);
                }
            }

            //Order object by position in array
            mInternal.EnabledBacObjects = mInternal.EnabledBacObjects.OrderBy(x => x.ObjectID).ToList();
            // The sort and table fill come between the two passes, so the second pass can use
            // final positions.
            mInternal.FillBacOnbjectAuxTable();

            // Update external Idx in Internal
            for (i = 0; i < mInternal.EnabledBacObjects.Count; i++)
            {
                // Second pass: the same link items are now given the object's position in the
                // sorted EnabledBacObjects list instead of its ObjectID.
                if (mInternal.EnabledBacObjects[i].IsVirtual)
                {
                    int index = mExternal.EnabledMbusErrorObjects.FindIndex(x => x.ConfigID == mInternal.EnabledBacObjects[i].ConfigID);
                    int deviceID = mExternal.EnabledMbusErrorObjects[index].DeviceIndex;
                    if (deviceID == 255)
                    {
                        deviceID = -1;
                    }

                    if (deviceID != -1)
                    {
                        switch (mExternal.EnabledMbusErrorObjects[index].Code)
                        {
                            case MbusCode.COMM_ERR:
                                // registerCount is no longer needed for registers and serves only
                                // as a scratch variable from here on.
                                registerCount = mExternal.EnabledDevices[deviceID].IdxCommError;
                                ProjectLinkTable.UpdateLinkTable(registerCount, i);
                                break;
                            case MbusCode.DEV_FORCE_READ:
                                registerCount = mExternal.EnabledDevices[deviceID].IdxForceDevReading;
                                ProjectLinkTable.UpdateLinkTable(registerCount, i);
                                break;
                            case MbusCode.DEV_STATUS:
                                registerCount = mExternal.EnabledDevices[deviceID].IdxStatus;
                                ProjectLinkTable.UpdateLinkTable(registerCount, i);
                                break;
                        }

                    }
                    else
                    {
                        switch (mExternal.EnabledMbusErrorObjects[index].Code)
                        {
                            case MbusCode.COMM_ERR:
                                registerCount = mExternal.IdxCommErr;
                                ProjectLinkTable.UpdateLinkTable(registerCount, i);
                                break;
                            case MbusCode.BUS_ACTIVITY:
                                registerCount = mExternal.IdxBusActivity;
                                ProjectLinkTable.UpdateLinkTable(registerCount, i);
                                break;
                            case MbusCode.CONT_POLLING:
                                registerCount = mExternal.IdxContPolling;
                                ProjectLinkTable.UpdateLinkTable(registerCount, i);
                                break;
                            case MbusCode.FORCE_BUS_READ:
                                registerCount = mExternal.IdxForceBusReading;
                                ProjectLinkTable.UpdateLinkTable(registerCount, i);
                                break;
                        }
                    }

                    index = mExtraMBS.EnabledMbsObjects.FindIndex(x => x.ConfigID == mInternal.EnabledBacObjects[i].ConfigID);
                    registerCount = mExtraMBS.EnabledMbsObjects[index].ExternalID;
                    ProjectLinkTable.UpdateLinkTable(registerCount, i);
                }
                else
                {
                    int index = mExternal.EnabledMbusObjects.FindIndex(x => x.ConfigID == mInternal.EnabledBacObjects[i].ConfigID);
                    registerCount = mExternal.EnabledMbusObjects[index].ExternalID;
                    ProjectLinkTable.UpdateLinkTable(registerCount, i);

                    index = mExtraMBS.EnabledMbsObjects.FindIndex(x => x.ConfigID == mInternal.EnabledBacObjects[i].ConfigID);
                    registerCount = mExtraMBS.EnabledMbsObjects[index].ExternalID;
                    ProjectLinkTable.UpdateLinkTable(registerCount, i);
                }
            }

            // The M-Bus array is sorted before the loops below, which use each M-Bus object's
            // position after sorting.
            mExternal.SortMBUSArray();

            // Assign Index to MBUS Objects
            for (i = 0; i < mExternal.EnabledMbusObjects.Count; i++)
            {
                // Each M-Bus object's position goes to its BACnet partner's link item and to the
                // item one past its MBS partner's stored index.
                int index = mInternal.EnabledBacObjects.FindIndex(x => x.ConfigID == mExternal.EnabledMbusObjects[i].ConfigID);
                registerCount = mInternal.EnabledBacObjects[index].ExternalID;
                ProjectLinkTable.UpdateLinkTable(registerCount, i);

                index = mExtraMBS.EnabledMbsObjects.FindIndex(x => x.ConfigID == mExternal.EnabledMbusObjects[i].ConfigID);
                registerCount = mExtraMBS.EnabledMbsObjects[index].ExternalID;
                ProjectLinkTable.UpdateLinkTable(registerCount + 1, i);
            }

            // Assign Index to MBUS Error Objects
            for (i = 0; i < mExternal.EnabledMbusErrorObjects.Count; i++)
            {
                int deviceID = mExternal.EnabledMbusErrorObjects[i].DeviceIndex;
                MbusCode errorCode = mExternal.EnabledMbusErrorObjects[i].Code;
                int index = mInternal.EnabledBacObjects.FindIndex(x => x.ConfigID == mExternal.EnabledMbusErrorObjects[i].ConfigID);
                registerCount = mInternal.EnabledBacObjects[index].ExternalID;
                // Error objects use GetExternalIdx for their code and device instead of a list
                // position, both for the BACnet item and for the item one past the MBS index.
                ProjectLinkTable.UpdateLinkTable(registerCount, JalvirixMbus.GetExternalIdx(errorCode, deviceID));

                index = mExtraMBS.EnabledMbsObjects.FindIndex(x => x.ConfigID == mExternal.EnabledMbusErrorObjects[i].ConfigID);
                registerCount = mExtraMBS.EnabledMbsObjects[index].ExternalID;
                ProjectLinkTable.UpdateLinkTable(registerCount + 1, JalvirixMbus.GetExternalIdx(errorCode, deviceID));
            }

            // Update MBS Virtual Objects
            for (i = 0; i < mExtraMBS.EnabledMbsObjects.Count; i++)
            {
                // Every MBS object's position goes to the item one past its BACnet partner's index
                // and one past its M-Bus or device/general index.
                if (mExtraMBS.EnabledMbsObjects[i].IsVirtual)
                {
                    int index = mInternal.EnabledBacObjects.FindIndex(x => x.ConfigID == mExtraMBS.EnabledMbsObjects[i].ConfigID);
                    registerCount = mInternal.EnabledBacObjects[index].ExternalID;
                    ProjectLinkTable.UpdateLinkTable(registerCount + 1, i);

                    index = mExternal.EnabledMbusErrorObjects.FindIndex(x => x.ConfigID == mExtraMBS.EnabledMbsObjects[i].ConfigID);
                    int deviceID = mExternal.EnabledMbusErrorObjects[index].DeviceIndex;
                    MbusCode errorCode = mExternal.EnabledMbusErrorObjects[index].Code;
                    if (deviceID == 255)
                    {
                        deviceID = -1;
                    }

                    if (deviceID != -1)
                    {
                        switch (errorCode)
                        {
                            case MbusCode.COMM_ERR:
                                registerCount = mExternal.EnabledDevices[deviceID].IdxCommError;
                                ProjectLinkTable.UpdateLinkTable(registerCount + 1, i);
                                break;
                            case MbusCode.DEV_FORCE_READ:
                                registerCount = mExternal.EnabledDevices[deviceID].IdxForceDevReading;
                                ProjectLinkTable.UpdateLinkTable(registerCount + 1, i);
                                break;
                            case MbusCode.DEV_STATUS:
                                registerCount = mExternal.EnabledDevices[deviceID].IdxStatus;
                                ProjectLinkTable.UpdateLinkTable(registerCount + 1, i);
                                break;
                        }

                    }
                    else
                    {
                        switch (errorCode)
                        {
                            case MbusCode.COMM_ERR:
                                registerCount = mExternal.IdxCommErr;
                                ProjectLinkTable.UpdateLinkTable(registerCount + 1, i);
                                break;
                            case MbusCode.BUS_ACTIVITY:
                                registerCount = mExternal.IdxBusActivity;
                                ProjectLinkTable.UpdateLinkTable(registerCount + 1, i);
                                break;
                            case MbusCode.CONT_POLLING:
                                registerCount = mExternal.IdxContPolling;
                                ProjectLinkTable.UpdateLinkTable(registerCount + 1, i);
                                break;
                            case MbusCode.FORCE_BUS_READ:
                                registerCount = mExternal.IdxForceBusReading;
                                ProjectLinkTable.UpdateLinkTable(registerCount + 1, i);
                                break;
                        }
                    }
                }
                else
                {
                    int index = mInternal.EnabledBacObjects.FindIndex(x => x.ConfigID == mExtraMBS.EnabledMbsObjects[i].ConfigID);
                    registerCount = mInternal.EnabledBacObjects[index].ExternalID;
                    ProjectLinkTable.UpdateLinkTable(registerCount + 1, i);

                    index = mExternal.EnabledMbusObjects.FindIndex(x => x.ConfigID == mExtraMBS.EnabledMbsObjects[i].ConfigID);
                    registerCount = mExternal.EnabledMbusObjects[index].ExternalID;
                    ProjectLinkTable.UpdateLinkTable(registerCount + 1, i);
                }
            }

            // Alarm, fault and states tables are rebuilt as in the path without the extra.
            // CreateConversionsTable runs a second time so ActiveConversions matches the final
            // objects.
            mInternal.ProcIdGenerator = 0;
            mInternal.CreateAlarmFaultTables();
            CreateConversionsTable();

            mInternal.CreateStatesTable();

        }

        /// <summary>
        /// Create link tables to the internal protocol that supports it
        /// </summary>
        private void CreateLinkTables()
        {
            // Builds the link items. For each object it creates two items, keeps the index
            // returned by the first as the object's new ExternalID, and discards the second index;
            // later code calls UpdateLinkTable with the stored index plus one.
            ProjectLinkTable.ClearTable();                    // Clear LinkTable

            for (int i = 0; i < mInternal.EnabledBacObjects.Count; i++)            //Create Index Internal Bacnet LinkTable
            {
                var bacObject = new BACNetSrvObject(mInternal.EnabledBacObjects[i]);
                bacObject.UseLinkTables = true;
                // Both items carry the object's previous ExternalID, that is its position, as
                // their reference; only the first carries the ConversionID.
                int objectsExtraIndex = ProjectLinkTable.CreateNewLinkItem(1, bacObject.ExternalID, bacObject.ConversionID, false);
                ProjectLinkTable.CreateNewLinkItem(2, bacObject.ExternalID, 0xFF, true);
                bacObject.ExternalID = objectsExtraIndex;
                mInternal.EnabledBacObjects[i] = bacObject;
            }

            for (int i = 0; i < mExternal.EnabledMbusObjects.Count; i++)            //Create Index External LinkTable
            {
                var externalObject = new MbusObject(mExternal.EnabledMbusObjects[i]);
                externalObject.UseLinkTables = true;

                // The returned index is cast to short before it is stored, so link indexes above
                // 32767 would wrap.
                int metersIndex = (short)ProjectLinkTable.CreateNewLinkItem(0, externalObject.ExternalID, externalObject.ConversionID, false);
                ProjectLinkTable.CreateNewLinkItem(2, externalObject.ExternalID, externalObject.ConversionID, true);
                externalObject.ExternalID = (short)metersIndex;
                mExternal.EnabledMbusObjects[i] = externalObject;
            }

            for (int i = 0; i < mExternal.EnabledDevices.Count; i++)            //Create Index External LinkTable
            {
                // Devices are changed in place on the list entries, not through copies. Their
                // three indexes, which still hold BacObjectIdTable-style values, are swapped for
                // link indexes.
                mExternal.EnabledDevices[i].UseLinkTables = true;

                int metersIndex = (short)ProjectLinkTable.CreateNewLinkItem(0, mExternal.EnabledDevices[i].IdxCommError, 0xFF, false);
                ProjectLinkTable.CreateNewLinkItem(2, mExternal.EnabledDevices[i].IdxCommError, 0xFF, true);
                mExternal.EnabledDevices[i].IdxCommError = (short)metersIndex;

                metersIndex = (short)ProjectLinkTable.CreateNewLinkItem(0, mExternal.EnabledDevices[i].IdxStatus, 0xFF, false);
                ProjectLinkTable.CreateNewLinkItem(2, mExternal.EnabledDevices[i].IdxStatus, 0xFF, true);
                mExternal.EnabledDevices[i].IdxStatus = (short)metersIndex;

                metersIndex = (short)ProjectLinkTable.CreateNewLinkItem(0, mExternal.EnabledDevices[i].IdxForceDevReading, 0xFF, false);
                ProjectLinkTable.CreateNewLinkItem(2, mExternal.EnabledDevices[i].IdxForceDevReading, 0xFF, true);
                mExternal.EnabledDevices[i].IdxForceDevReading = (short)metersIndex;
            }

            // Each of the four general indexes gets its own pair of link items, and its
            // UseLinkTables flag is set so the M-Bus side reads it as a link index.
            mExternal.UseLinkTables_idxBusActivity = true;
            int idxPos = (short)ProjectLinkTable.CreateNewLinkItem(0, mExternal.IdxBusActivity, 0xFF, false);
            ProjectLinkTable.CreateNewLinkItem(2, mExternal.IdxBusActivity, 0xFF, true);
            mExternal.IdxBusActivity = (short)idxPos;

            mExternal.UseLinkTables_idxCommErr = true;
            idxPos = (short)ProjectLinkTable.CreateNewLinkItem(0, mExternal.IdxCommErr, 0xFF, false);
            ProjectLinkTable.CreateNewLinkItem(2, mExternal.IdxCommErr, 0xFF, true);
            mExternal.IdxCommErr = (short)idxPos;

            mExternal.UseLinkTables_idxContPolling = true;
            idxPos = (short)ProjectLinkTable.CreateNewLinkItem(0, mExternal.IdxContPolling, 0xFF, false);
            ProjectLinkTable.CreateNewLinkItem(2, mExternal.IdxContPolling, 0xFF, true);
            mExternal.IdxContPolling = (short)idxPos;

            mExternal.UseLinkTables_idxForceBusReading = true;
            idxPos = (short)ProjectLinkTable.CreateNewLinkItem(0, mExternal.IdxForceBusReading, 0xFF, false);
            ProjectLinkTable.CreateNewLinkItem(2, mExternal.IdxForceBusReading, 0xFF, true);
            mExternal.IdxForceBusReading = (short)idxPos;
            
            // MBS objects use the pair of first arguments 0 and 1 where the other sides use 0 or 1
            // with 2; only the second item carries the ConversionID.
            for (int i = 0; i < mExtraMBS.EnabledMbsObjects.Count; i++)            //Create Index Extra LinkTable
            {
                var externalObject = new MbsObject(mExtraMBS.EnabledMbsObjects[i]);
                externalObject.UseLinkTables = true;

                int metersIndex = (short)ProjectLinkTable.CreateNewLinkItem(0, externalObject.ExternalID, 0xFF, false);
                ProjectLinkTable.CreateNewLinkItem(1, externalObject.ExternalID, externalObject.ConversionID, true);
                externalObject.ExternalID = (short)metersIndex;
                mExtraMBS.EnabledMbsObjects[i] = externalObject;
            }
        }

        /// <summary>
        /// Create MBS Object with Extra Protocol
        /// </summary>
        /// <param name="bacObject"></param>
        /// <param name="register"></param>
        /// <returns></returns>
        private MbsObject CreateMBSObjectExtra(BACNetSrvObject bacObject, int register)
        {
            // Builds the MBS partner for one BACnet object and returns a copy of the entry
            // appended to mExtraMBS.MbsObjects.
            int length;
            int format;
            int positionReg = register;
            int device = 0xFF;
            int access;

            // Input BACnet objects get access 0 and all others access 2.
            if (JalvirixBACnet.ObjectIsInput(bacObject))
            {
                access = 0;
            }
            else
            {
                access = 2;
            }

            // FormatExtra 0 gives length 16 and format 0; any other value gives MAX_LENGTH_STRING
            // and format 3.
            if (mExtraMBS.FormatExtra == 0)
            {
                length = 16;
                format = 0;

            }
            else
            {
                length = MAX_LENGTH_STRING;
                format = 3;
            }

            // The MBS object reuses the BACnet object's ConfigID, ExternalID, flags and
            // ConversionID, with an empty name and device 0xFF.
            mExtraMBS.CreateMBSObject(bacObject.ConfigID, bacObject.ExternalID, "", bacObject.Active, length, format, positionReg, device, access, bacObject.IsFixed, bacObject.IsVirtual, bacObject.IsGeneral, bacObject.ConversionID, false, -1);
            return new MbsObject(mExtraMBS.MbsObjects.Last());
        }

        /// <summary>
        /// Writes into each enabled BACnet object the position of its M-Bus partner in the sorted
        /// EnabledMbusObjects list, offset by 32768. It must run after SortMBUSArray and after the
        /// pass that put table positions into the M-Bus ExternalIDs.
        /// </summary>
        private void UpdateBACNetIndexes()
        {
            // Update Index in Bacnet Server Objects
            for (int i = 0; i < mExternal.EnabledMbusObjects.Count; i++)
            {
                int extID = mExternal.EnabledMbusObjects[i].ExternalID;
                if (extID != -1)
                {
                    // extID is a BacObjectIdTable position, so the table gives the ObjectID used
                    // to find the enabled BACnet object.
                    int idObject = mInternal.BacObjectIdTable[extID].ObjectID;
                    BACNetSrvObject newBacObject = new BACNetSrvObject(mInternal.EnabledBacObjects.Find(x => x.ObjectID == idObject));
                    // For example, the M-Bus object at position 3 gives its BACnet partner
                    // ExternalID 32771.
                    newBacObject.ExternalID = 32768 + i;
                    int idEnablePos = mInternal.EnabledBacObjects.FindIndex(x => x.ObjectID == idObject);
                    mInternal.EnabledBacObjects[idEnablePos] = newBacObject;
                }
            }
        }

        /// <summary>
        /// This function parse all the Conversions string and parse and numeric values. This function creates the conversion table.
        /// </summary>
        private void CreateConversionsTable()
        {
            // Both conversion lists are recreated on every call. The BACnet side fills
            // ActiveConversions first and the M-Bus side appends to the same list. An exception is
            // only logged, which leaves the lists partly filled.
            try
            {
                ActiveConversions = new List<Conversion>();
                ActiveMappings = new List<RemapLut>();
                mInternal.CreateConversionsTable(mFilters, mOperations, this.ActiveConversions);
                mExternal.CreateConversionsTable(mFilters, mOperations, this.ActiveConversions);
            }
            catch (Exception ex)
            {
                SessionLog.WriteError(ex);
            }
        }

        /// <summary>
        /// Execute code after do XBL Calulations (ParseXBLNodes).
        /// </summary>
        public override bool PostXBLActions(out string messageError)
        {
            messageError = "";
            try
            {
                // BacObjects is sorted by ConfigID again, so the position-equals-ConfigID pairing
                // holds after XBL parsing.
                mInternal.BacObjects = mInternal.BacObjects.OrderBy(x => x.ConfigID).ToList();
                return true;
            }
            catch (Exception e)
            {
                SessionLog.WriteError(e);
                messageError = Properties.Resources.error_postXBLActions;
                return false;
            }
        }

        /// <summary>
        /// Execute code to check the project after do the XBL calculations. This call performs before PostXBLActions
        /// </summary>
        /// <returns></returns>
        public override bool CheckProjectAfterXblActions(out string messageError)
        {
            // The M-Bus check runs only if the BACnet check passes, so messageError comes from
            // whichever check ran last.
            if (!mInternal.CheckObjectsAfterXblActions(out messageError) || !mExternal.CheckObjectsAfterXblActions(out messageError))
                return false;

            return true;
        }

        /// <summary>
        /// Update project generic parameters from the XBL.
        /// </summary>
        /// <param name="xblInfo">List with the generic XBL sections information.</param>
        public override bool UpdateProjectParametersFromXBL(List<XblElement> xblInfo)
        {
            try
            {
                // Positions 2 and 3 of the XBL list hold the BACnet and M-Bus sections. A shorter
                // list or a different element type throws, which is caught and returns false.
                mInternal.UpdateBACNetParametersFromXBL((XblNode)xblInfo[2]);
                mExternal.UpdateMBUSParametersFromXBL((XblNode)xblInfo[3]);
            }
            catch (Exception e)
            {
                SessionLog.WriteError("UpdateProjectParametersFromXBL", e);
                return false;
            }
            return true;
        }

        /// <summary>
        /// Update Max Signals & Max Devices with license info.
        /// </summary>
        /// <param name="appLicense">Stringvalue in license. e.g "1", "10", ...</param>
        public override void UpdateProjectLicense(string appLicense)
        {
            // Sets device and object limits from the license text, with 25 objects per device in
            // every tier. For example, license 30 gives 30 devices and 750 objects.
            int license;
            if (!int.TryParse(appLicense, out license))
            {
                // Text that is not a number gives the largest tier, 120 devices and 3000 objects,
                // the same as license -1.
                mExternal.MaxDevices = 120;
                mInternal.MaxObjects = 3000;
                mExternal.MaxObjects = 3000;
                return;
            }

            switch (license)
            {
                case -1:
                    mExternal.MaxDevices = 120;
                    mInternal.MaxObjects = 3000;
                    mExternal.MaxObjects = 3000;
                    break;
                case 10:
                    mExternal.MaxDevices = 10;
                    mInternal.MaxObjects = 250;
                    mExternal.MaxObjects = 250;
                    break;
                case 20:
                    mExternal.MaxDevices = 20;
                    mInternal.MaxObjects = 500;
                    mExternal.MaxObjects = 500;
                    break;
                case 30:
                    mExternal.MaxDevices = 30;
                    mInternal.MaxObjects = 750;
                    mExternal.MaxObjects = 750;
                    break;
                case 50:
                    mExternal.MaxDevices = 50;
                    mInternal.MaxObjects = 1250;
                    mExternal.MaxObjects = 1250;
                    break;
                case 60:
                    mExternal.MaxDevices = 60;
                    mInternal.MaxObjects = 1500;
                    mExternal.MaxObjects = 1500;
                    break;
                case 120:
                    mExternal.MaxDevices = 120;
                    mInternal.MaxObjects = 3000;
                    mExternal.MaxObjects = 3000;
                    break;
                // Any other number, for example 40, falls back to the smallest tier, 10 devices
                // and 250 objects.
                default:
                    mExternal.MaxDevices = 10;
                    mInternal.MaxObjects = 250;
                    mExternal.MaxObjects = 250;
                    break;
            }
        }

        public override int GetMaxLicense()
        {
            // Highest device count among the tiers in UpdateProjectLicense.
            return 120;
        }

        public override int GetActiveSignals()
        {
            // Counts rows that are Active and whose meter is enabled, which is the same filter
            // PreXBLActions and CheckLicense use.
            int countActiveSignals = 0;
            for (int i = 0; i < mInternal.BacObjects.Count; i++)
            {
                if (mInternal.BacObjects[i].Active && mExternal.IsEnabledDevice(mExternal.MbusObjects[i]))
                    countActiveSignals++;
            }
            return countActiveSignals;
        }

        public override int GetMaxSignals()
        {
            return mInternal.MaxObjects;
        }

        public override int GetMaxSignalsDisconnected()
        {
            // Matches the largest object limit in UpdateProjectLicense.
            return 3000;
        }

        internal static string GetLicenseComment(string license)
        {
            // Only licenses 10, 20, 60 and 120 have a text; 30, 50 and any other number return
            // "-". Text that is not a number throws a FormatException.
            switch (Convert.ToInt32(license))
            {
                case 10:
                    return "Max Obj=250 / Max MBUS Meters=10";
                case 20:
                    return "Max Obj=500 / Max MBUS Meters=20";
                case 60:
                    return "Max Obj=1500 / Max MBUS Meters=60";
                case 120:
                    return "Max Obj=3000 / Max MBUS Meters=120";
                default:
                    return "-";
            }

        }

        #endregion

        #region Grid View

        /// <summary>
        /// Call to update Data Grid View from intern protocol.
        /// </summary>
        /// <param name="sender">null</param>
        /// <param name="e">null</param>
        private void UpdateSignals(Object sender, EventArgs e)
        {
            // The sender is replaced with an empty string; listeners only see that a refresh is
            // needed.
            UpdateSignalsGridView(String.Empty, e);
        }

        private void UpdateThisSignal(Object sender, EventArgs e)
        {
            // The sender must be a CellModificationModel, and it is forwarded as the sender of the
            // project event.
            CellModificationModel cellModification = (CellModificationModel)sender;

            UpdateThisSignalGridView(cellModification, e);
        }

        private void UpdateNeedSaveProtocol(Object sender, EventArgs e)
        {
            UpdateNeedSave(String.Empty, e);
        }

        private void AutoEnumRegistersHandler(Object sender, EventArgs e)
        {
            AutoEnumColMainHandler(sender, e);
        }

        /// <summary>
        /// When user changes value in DataGridView check the objects related with this signal.
        /// </summary>
        /// <param name="dataGridViewRow">Row that contain values</param>
        /// <param name="indexChanged">Index Cell changed</param>
        /// <returns>A row updated</returns>
        public override DataGridViewRow CheckThisRowSpecific(DataGridViewRow dataGridViewRow, int indexChanged, int rowIndex = -1)
        {
            // Cell 0 holds the one-based row number, so 1 is subtracted to get the object
            // position.
            int objectIndex = Convert.ToInt32(dataGridViewRow.Cells[0].Value) - 1;

            // BacTypeEnabled returns true for ordinary codes, so the BACnet type cell is read-only
            // except for the three command codes.
            dataGridViewRow.Cells[mInternal.COL_BACTYPE].ReadOnly = BacTypeEnabled(objectIndex);

            // Bac name is read only if automatic name is enabled
            if (mInternal.AutoBacName) { dataGridViewRow.Cells[mInternal.COL_BACNAME].ReadOnly = true; }
            else { dataGridViewRow.Cells[mInternal.COL_BACNAME].ReadOnly = false; ; }

            // For fixed or virtual rows, every M-Bus editing cell is locked, together with the
            // first cell past the BACnet and M-Bus blocks.
            if (mInternal.BacObjects[objectIndex].IsFixed || mInternal.BacObjects[objectIndex].IsVirtual)
            {
                // MBUS Driver is Read only for all BacObjects
                dataGridViewRow.Cells[mInternal.ColumnsCount + mExternal.COL_DEVICE].ReadOnly = true;
                dataGridViewRow.Cells[mInternal.ColumnsCount + mExternal.COL_CODE].ReadOnly = true;
                dataGridViewRow.Cells[mInternal.ColumnsCount + mExternal.COL_REGISTER].ReadOnly = true;
                dataGridViewRow.Cells[mInternal.ColumnsCount + mExternal.COL_MAGNITUDE].ReadOnly = true;
                dataGridViewRow.Cells[mInternal.ColumnsCount + mExternal.COL_UNITS].ReadOnly = true;
                dataGridViewRow.Cells[mInternal.ColumnsCount + mExternal.ColumnsCount].ReadOnly = true;
            }

            return dataGridViewRow;

        }

        /// <summary>
        /// Returns false for FORCE_BUS_READ, CONT_POLLING and DEV_FORCE_READ and true for every
        /// other code. Callers use the result as a read-only flag.
        /// </summary>
        private bool BacTypeEnabled(int objectIndex)
        {
            MbusCode code = mExternal.MbusObjects[objectIndex].Code;
            bool dataTypeReadOnly;

            if (code == MbusCode.FORCE_BUS_READ || code == MbusCode.CONT_POLLING || code == MbusCode.DEV_FORCE_READ) { dataTypeReadOnly = false; }
            else { dataTypeReadOnly = true; }

            return dataTypeReadOnly;
        }

        /// <summary>
        /// Return list of rows with all BacObjects & MBUSObjects to populate in the main DataGridView.
        /// </summary>
        /// <param name="rows"></param>
        /// <param name="errorMessage"></param>
        /// <returns></returns>
        public override bool PopulateSignalsGridView(out List<DataGridViewRow> rows, out string errorMessage)
        {
            // Builds one row per object: BACnet cells, then M-Bus cells, then the conversion text
            // and button cells. It returns false with rows set to null if any row fails.
            List<DataGridViewRow> rowsTemp = new List<DataGridViewRow>();
            try
            {
                for (int i = 0; i < mInternal.BacObjects.Count; i++)
                {
                    DataGridViewRow row = new DataGridViewRow();
                    // GetBACTypesList limits the type drop-down for command codes.
                    mInternal.PopulateRow(ref row, i, GetBACTypesList(i));
                    mExternal.PopulateRow(ref row, i);
                    PopulateExtraParameters(ref row, i);

                    // Applies the read-only rules to each new row; -1 stands for no changed cell.
                    CheckThisRowSpecific(row, -1);

                    Color foreCellColor;
                    // The text color depends only on whether the object's meter is enabled, not on
                    // Active.
                    if (!mExternal.IsEnabledDevice(mExternal.MbusObjects[i]))
                        foreCellColor = JalvirixColors.FORE_CELL_DISABLED;
                    else
                        foreCellColor = JalvirixColors.FORE_CELL_ENABLED;

                    foreach (DataGridViewCell cell in row.Cells)
                    {
                        // Background precedence: general rows first, then virtual rows, then rows
                        // whose cell 1 is true. Other rows keep the default style.
                        if (mInternal.BacObjects[i].IsGeneral)
                        {
                            cell.Style.BackColor = JalvirixColors.BACK_CELL_GENERAL;
                        }
                        else if (mInternal.BacObjects[i].IsVirtual)
                        {
                            cell.Style.BackColor = JalvirixColors.BACK_CELL_VIRTUAL;
                        }
                        else if (Convert.ToBoolean(row.Cells[1].Value))
                        {
                            cell.Style.BackColor = JalvirixColors.BACK_CELL_DEFAULT;
                        }
                        cell.Style.ForeColor = foreCellColor;
                    }
                    rowsTemp.Add(row);

                    // Called after the row is added, so a hidden row stays in the returned list.
                    ApplyRowVisualization(row, i);
                }

            }
            catch (Exception e)
            {
                errorMessage = Properties.Resources.message_errorDataGrid + e.Message;
                SessionLog.WriteError(errorMessage, e);
                rows = null;
                return false;
            }
            rows = rowsTemp;
            errorMessage = "";

            return true;
        }

        /// <summary>
        /// The three command codes leave out the input types AI, BI and MI. For example,
        /// CONT_POLLING gets AO, AV, BO, BV, MO and MV, while MEASURE gets all nine types.
        /// </summary>
        private List<BacnetType> GetBACTypesList(int i)
        {
            bool dataTypeReadOnly = true;
            MbusCode code = mExternal.MbusObjects[i].Code;
            if (code == MbusCode.FORCE_BUS_READ || code == MbusCode.CONT_POLLING || code == MbusCode.DEV_FORCE_READ) { dataTypeReadOnly = false; }
            List<BacnetType> bacList = new List<BacnetType>();
            if (dataTypeReadOnly) bacList.Add(BacnetType.AI);
            bacList.Add(BacnetType.AO);
            bacList.Add(BacnetType.AV);
            if (dataTypeReadOnly) bacList.Add(BacnetType.BI);
            bacList.Add(BacnetType.BO);
            bacList.Add(BacnetType.BV);
            if (dataTypeReadOnly) bacList.Add(BacnetType.MI);
            bacList.Add(BacnetType.MO);
            bacList.Add(BacnetType.MV);
            return bacList;
        }

        public override List<DataGridViewRow> PopulateSummaryGridView()
        {
            // Like the signals grid, but it adds the MBS cells and no conversion cells. Conversion
            // settings are not shown in the summary.
            List<DataGridViewRow> rows = new List<DataGridViewRow>();
            try
            {
                for (int i = 0; i < mInternal.BacObjects.Count; i++)
                {
                    DataGridViewRow row = new DataGridViewRow();
                    mInternal.PopulateRow(ref row, i, GetBACTypesList(i));
                    mExternal.PopulateRow(ref row, i);
                    mExtraMBS.PopulateExtraRow(ref row, i);

                    // A row is added only when it has exactly one cell per column of the three
                    // sides; rows with any other count are left out without an error.
                    if (row.Cells.Count == mInternal.ColumnsCount + mExternal.ColumnsCount + mExtraMBS.ColumnsCount)
                    {
                        foreach (DataGridViewCell cell in row.Cells)
                        {
                            if (Convert.ToBoolean(row.Cells[1].Value))
                            {
                                cell.Style.BackColor = Color.White;
                            }
                        }
                        rows.Add(row);
                    }
                }
            }
            catch (Exception e)
            {
                SessionLog.WriteError(Properties.Resources.message_errorDataGrid, e);
                // On error the user is told through a message box on the first open form, and an
                // empty list is returned.
                MetroFramework.MetroMessageBox.Show(Application.OpenForms[0], Properties.Resources.message_errorDataGrid + e.Message, "", MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
                rows.Clear();
            }

            return rows;
        }

        private void PopulateExtraParameters(ref DataGridViewRow row, int i)
        {
            // Adds two cells: a text cell holding the conversion string and, after it, a button
            // cell that opens the conversion dialog.
            DataGridViewTextBoxCell convCell = new DataGridViewTextBoxCell();
            convCell.Value = "";
            DataGridViewTextButtonCell btnCell = new DataGridViewTextButtonCell();
            // The handler finds its row from the grid's first selected cell when clicked, not from
            // the captured i.
            btnCell.ButtonClickHandler += new EventHandler<TextButton.TextButtonEventArgs>((o, e) =>
             {
                 Control ctrl = (Control)o;
                 // The clicked control's grandparent is taken to be the DataGridView.
                 DataGridViewCell oSelected = ((DataGridView)(ctrl.Parent.Parent)).SelectedCells[0];
                 int rowSeletedIndex = Convert.ToInt32(oSelected.OwningRow.Cells[0].Value) - 1;
                 // The conversion text cell is the cell just left of the button cell.
                 DataGridViewCell convSeletecCell = ((DataGridView)(ctrl.Parent.Parent)).Rows[oSelected.RowIndex].Cells[oSelected.ColumnIndex - 1];

                 ConversionObject bacObject = new ConversionObject(mInternal.BacObjects[rowSeletedIndex]);
                 ConversionObject mbusObject = new ConversionObject(mExternal.MbusObjects[rowSeletedIndex]);
                 using (frmSelectConversion convForm = new frmSelectConversion(mFilters, mOperations, bacObject, mbusObject, Internal_Protocol.BACNET, External_Protocol.MBUS, mInternal.MapTables, mInternal.BacObjects[rowSeletedIndex].MapIndex, JalvirixBACnet.ObjectIsMultistate(mInternal.BacObjects[rowSeletedIndex])))
                 {
                     convForm.StartPosition = FormStartPosition.CenterParent;
                     convForm.ShowDialog();
                     // Nothing changes when the dialog is closed without saving.
                     if (convForm.SaveResults)
                     {
                         mInternal.BacObjects[rowSeletedIndex] = JalvirixConversion.ReplaceConversions(mInternal.BacObjects[rowSeletedIndex], convForm.InternalObject, convForm.MAPIndex);
                         mExternal.MbusObjects[rowSeletedIndex] = JalvirixConversion.ReplaceConversions(mExternal.MbusObjects[rowSeletedIndex], convForm.ExternalObject);
                         // The button shows enabled if any filter or operation is set on either
                         // side, or if a multistate object has a MAP index other than -1 and 0xFF.
                         if ((convForm.InternalObject.FilterIDs.Count != 0
                             || convForm.InternalObject.OperationIDs.Count != 0
                             || convForm.ExternalObject.FilterIDs.Count != 0
                             || convForm.ExternalObject.OperationIDs.Count != 0)
                             || ((convForm.MAPIndex != -1 && convForm.MAPIndex != 0xFF) && JalvirixBACnet.ObjectIsMultistate(mInternal.BacObjects[rowSeletedIndex])))
                         {
                             convSeletecCell.Value = JalvirixConversion.CreateStringFromConversions(convForm.InternalObject.FilterIDs, convForm.InternalObject.OperationIDs, convForm.ExternalObject.FilterIDs, convForm.ExternalObject.OperationIDs, convForm.MAPIndex);
                             e.Text = Properties.Resources.text_enabled;
                         }
                         else
                         {
                             convSeletecCell.Value = "";
                             e.Text = "-";
                         }
                         UpdateNeedSave("", e);
                     }
                 }
                 // Marked handled whether or not the dialog saved anything.
                 e.Handled = true;
             });

            // When the row is first built, any MapIndex other than -1 counts as a conversion,
            // including 0xFF.
            if (mInternal.BacObjects[i].FilterIDs.Count != 0
                || mInternal.BacObjects[i].OperationIDs.Count != 0
                || mExternal.MbusObjects[i].FilterIDs.Count != 0
                || mExternal.MbusObjects[i].OperationIDs.Count != 0
                || mInternal.BacObjects[i].MapIndex != -1)
            {
                convCell.Value = JalvirixConversion.CreateStringFromConversions(mInternal.BacObjects[i].FilterIDs, mInternal.BacObjects[i].OperationIDs, mExternal.MbusObjects[i].FilterIDs, mExternal.MbusObjects[i].OperationIDs, mInternal.BacObjects[i].MapIndex);
                btnCell.Value = Properties.Resources.text_enabled;
            }
            else
                btnCell.Value = "-";

            row.Cells.Add(convCell);
            row.Cells.Add(btnCell);
            // Virtual rows cannot open the conversion dialog.
            if (mInternal.BacObjects[i].IsVirtual)
                btnCell.ReadOnly = true;
        }

        public override void UpdateObjectsFromRowInfo(DataGridViewRow oldDataRow, int rowIndex)
        {
            DataGridViewRow bacRow = new DataGridViewRow();
            // Cell 0 is one-based, so row "5" saves into object position 4.
            int configIDx = Convert.ToInt32(oldDataRow.Cells[0].Value) - 1;

            // Populate Internal Objects
            for (int i = 0; i < mInternal.GetInternalCols().Count; i++)
            {
                DataGridViewCell cell = (DataGridViewCell)oldDataRow.Cells[i].Clone();
                cell.Value = oldDataRow.Cells[i].Value;
                bacRow.Cells.Add(cell);
            }
            mInternal.SaveThisRow(bacRow, configIDx);

            // Populate External Objects
            bacRow = new DataGridViewRow();
            // The M-Bus block starts right after the BACnet columns and has
            // GetExternalCols().Count cells. The cells are cloned with their values because a cell
            // can belong to only one row.
            for (int i = mInternal.GetInternalCols().Count; i < mInternal.GetInternalCols().Count + mExternal.GetExternalCols().Count; i++)
            {
                DataGridViewCell cell = (DataGridViewCell)oldDataRow.Cells[i].Clone();
                cell.Value = oldDataRow.Cells[i].Value;
                bacRow.Cells.Add(cell);
            }

            mExternal.SaveThisRow(bacRow, configIDx);
            // The conversion text is in the second-to-last cell, just before the button cell.
            SaveConversionsFromRow(oldDataRow, configIDx);
        }

        private void SaveConversionsFromRow(DataGridViewRow oldDataRow, int indexCfg)
        {
            // The same string is parsed five times. The first flag selects the BACnet or M-Bus
            // part, the second selects filters or operations, and the map index is read on the
            // BACnet side only.
            mInternal.BacObjects[indexCfg].OperationIDs = JalvirixConversion.ConvertStringToConversion(true, false, oldDataRow.Cells[oldDataRow.Cells.Count - 2].Value.ToString());
            mInternal.BacObjects[indexCfg].FilterIDs = JalvirixConversion.ConvertStringToConversion(true, true, oldDataRow.Cells[oldDataRow.Cells.Count - 2].Value.ToString());
            mInternal.BacObjects[indexCfg].MapIndex = JalvirixConversion.ConvertStringToMapIndex(oldDataRow.Cells[oldDataRow.Cells.Count - 2].Value.ToString());

            mExternal.MbusObjects[indexCfg].OperationIDs = JalvirixConversion.ConvertStringToConversion(false, false, oldDataRow.Cells[oldDataRow.Cells.Count - 2].Value.ToString());
            mExternal.MbusObjects[indexCfg].FilterIDs = JalvirixConversion.ConvertStringToConversion(false, true, oldDataRow.Cells[oldDataRow.Cells.Count - 2].Value.ToString());
        }

        /// <summary>
        /// Appends a new default pair and returns its filled row, or inserts a pair after indexRow
        /// and returns an empty row for the caller to rebuild.
        /// </summary>
        public override DataGridViewRow CreateNewRow(int indexRow = -1)
        {
            DataGridViewRow dataRow = new DataGridViewRow();

            if (indexRow == -1 || mInternal.BacObjects.Count == 0)
            {
                // New objects get ConfigID equal to the list count, device 255, code MEASURE and
                // register 0.
                mInternal.CreateBacNetObject("", BacnetType.AI, false, 95, 255, -1, -1, mInternal.BacObjects.Count, mInternal.BacObjects.Count, false, false);
                mExternal.CreateMBUSObject(mExternal.MbusObjects.Count, mExternal.MbusObjects.Count, 255, MbusCode.MEASURE, 0);

                dataRow = new DataGridViewRow();
                mInternal.PopulateRow(ref dataRow, mExternal.MbusObjects.Count - 1, GetBACTypesList(mExternal.MbusObjects.Count - 1));
                mExternal.PopulateRow(ref dataRow, mInternal.BacObjects.Count - 1);
                PopulateExtraParameters(ref dataRow, mInternal.BacObjects.Count - 1);
            }
            else
            {
                // IncrementIdxConfig is called on both lists with the same arguments before the
                // new ConfigID is taken, so the two sides keep matching ConfigIDs.
                mInternal.IncrementIdxConfig(indexRow, 1);
                mExternal.IncrementIdxConfig(indexRow, 1);
                int configID = mInternal.BacObjects[indexRow].ConfigID + 1;

                mInternal.CreateBacNetObject("", BacnetType.AI, false, 95, 255, -1, -1, configID, configID, false, false);
                mExternal.CreateMBUSObject(configID, configID, 255, MbusCode.MEASURE, 0);

                // Both lists are sorted so the new pair moves from the end to its ConfigID
                // position.
                mInternal.BacObjects = mInternal.BacObjects.OrderBy(x => x.ConfigID).ToList();
                mExternal.MbusObjects = mExternal.MbusObjects.OrderBy(o => o.ConfigID).ToList();
            }

            return dataRow;
        }

        /// <summary>
        /// Insert new BACNet and MBUS objects
        /// </summary>
        /// <param name="count">Number of rows to insert</param>
        /// <param name="indexRow">Row after which the new rows are inserted</param>
        public override void CreateRows(int count, int indexRow = -1)
        {
            // With indexRow -1 nothing is created. For example, indexRow 2 with ConfigID 2 and
            // count 3 creates pairs with ConfigIDs 3, 4 and 5.
            if (indexRow != -1)
            {
                mInternal.IncrementIdxConfig(indexRow, count);
                mExternal.IncrementIdxConfig(indexRow, count);

                int configID = mInternal.BacObjects[indexRow].ConfigID + 1;

                for (int i = configID; i < configID + count; i++)
                {
                    mInternal.CreateBacNetObject("", BacnetType.AI, false, 95, 255, -1, -1, i, i, false, false);
                    mExternal.CreateMBUSObject(i, i, 255, MbusCode.MEASURE, 0);
                }

                mInternal.BacObjects = mInternal.BacObjects.OrderBy(x => x.ConfigID).ToList();
                mExternal.MbusObjects = mExternal.MbusObjects.OrderBy(o => o.ConfigID).ToList();
            }
        }

        /// <summary>
        /// Delete object from Internal and External list.
        /// </summary>
        /// <param name="index">Index to remove.</param>
        public override void DeleteObject(int index)
        {
            // index is a position, which equals ConfigID, and the same position is removed from
            // both lists before both are renumbered.
            mInternal.BacObjects.RemoveAt(index);
            mExternal.MbusObjects.RemoveAt(index);
            mInternal.ReorderIdxConfigs();
            mExternal.ReorderIdxConfigs();
        }

        /// <summary>
        /// Fixed and virtual rows cannot be removed by the user; virtual rows are removed only with
        /// their device.
        /// </summary>
        public override bool IsRemovableRow(int index)
        {
            if (mInternal.BacObjects[index].IsFixed || mInternal.BacObjects[index].IsVirtual)
                return false;
            return true;
        }

        public override bool IsVirtualRow(int index)
        {
            if (mInternal.BacObjects[index].IsVirtual)
                return true;
            return false;
        }

        public override bool IsGeneralRow(int index)
        {
            if (mInternal.BacObjects[index].IsGeneral)
                return true;
            return false;
        }

        public override Color GetRowForeColor(int objectIndex)
        {
            // Only the meter's enabled state decides the color; an inactive object on an enabled
            // meter is black.
            if (!mExternal.IsEnabledDevice(mExternal.MbusObjects[objectIndex]))
                return JalvirixColors.FORE_CELL_DISABLED;
            return Color.Black;
        }

        public override int ModifyObjectsPosition(int index, SignalsMove move)
        {
            MoveRowByOne(index, move);
            // One row was moved.
            return 1;
        }

        private void MoveRowByOne(int index, SignalsMove move)
        {
            mInternal.MoveRowByOne(index, move);
            mExternal.MoveRowByOne(index, move);
        }

        /// <summary>
        /// This function checks the objects parameters and checks if someone weren't correct.
        /// </summary>
        /// <param name="firstError">Index of the first object with an error.</param>
        /// <param name="isDHCP">If the IP is set to DynamicIp</param>
        /// <param name="error">Information to indentify the error</param>
        /// <param name="errorMessage">Error message to show in the message box</param>
        /// <returns></returns>
        public override bool CheckProject(ref int firstError, bool isDHCP, out ErrorCheckProject error, out string errorMessage, out bool showWarning, out string warningMessage)
        {
            // Checks in order: at least one enabled object, BACnet settings, M-Bus settings,
            // license, then objects. The first failure sets error and returns false.
            errorMessage = "";
            showWarning = false;
            warningMessage = "";

            if (!mInternal.CheckMinimumObjectEnabled()) { error = ErrorCheckProject.NO_SIGNALS; return false; }

            if (!mInternal.CheckBacNetParams(isDHCP, out errorMessage)) { error = ErrorCheckProject.INTERNAL; return false; }
            if (!mExternal.CheckMBUSParams(out errorMessage)) { error = ErrorCheckProject.GENERAL; return false; }
            if (!CheckLicense(out errorMessage)) { error = ErrorCheckProject.LICENSE; return false; }

            // firstError must be -1 on entry, because success means no check changed it.
            errorMessage = CheckObjects(ref firstError);
            if (firstError == -1)
            {
                error = ErrorCheckProject.NO_ERROR;
                return true;
            }
            else
            {
                error = ErrorCheckProject.SIGNAL;
                return false;
            }
        }

        /// <summary>
        /// This function checks all the Objects by Protocol.
        /// </summary>
        /// <param name="firstError">Index of the first object that hase an error</param>
        /// <returns>A error decritive message or "0" in the correct case</returns>
        private string CheckObjects(ref int firstError)
        {
            // Finds the first object problem, sets firstError to its ConfigID and returns the
            // message, or returns "0" when there is none.
            List<BACNetSrvObject> activeObjects = mInternal.BacObjects.Where(x => x.Active == true).ToList();
            // An M-Bus object is active when the BACnet object at its ConfigID is Active. Both
            // lists are filtered by the same flag, so the two active lists pair up by position.
            List<MbusObject> activeMbusObjects = mExternal.MbusObjects.Where(x => mInternal.BacObjects[x.ConfigID].Active).ToList();

            // Every object after the first in a group of equal names counts as a duplicate.
            IEnumerable<BACNetSrvObject> sameObjects = activeObjects.GroupBy(s => s.Name).SelectMany(grp => grp.Skip(1));
            if (sameObjects.Any())
            {
                if (mInternal.AutoBacName)
                {
                    // With automatic names, a repeated name is an error only if the prefix is also
                    // the same. For example, Temp with prefixes A and B is allowed.
                    IEnumerable<BACNetSrvObject> sameGroups = activeObjects.GroupBy(s => new { s.Prefix, s.Name }).SelectMany(grp => grp.Skip(1));
                    if (sameGroups.Any())
                    {
                        firstError = sameGroups.ElementAt(0).ConfigID;
                        return Internal_BAC.Resources.warning_duplicatedBacName;
                    }
                }
                else
                {
                    firstError = sameObjects.ElementAt(0).ConfigID;
                    return Internal_BAC.Resources.warning_duplicatedBacName;
                }
            }
            // Take(1) keeps one duplicate per repeated ObjectID, which is enough for reporting the
            // first.
            sameObjects = activeObjects.GroupBy(s => s.ObjectID).SelectMany(grp => grp.Skip(1).Take(1));
            if (sameObjects.Any())
            {
                firstError = sameObjects.ElementAt(0).ConfigID;
                return Internal_BAC.Resources.warning_duplicatedObjectId;
            }

            if (!mExternal.CheckMBUSObjects(activeMbusObjects, ref firstError))
                return Protocols.MBUS.External.Resources.warning_repeteadReg;

            // The external check is skipped for virtual objects and uses the M-Bus object at the
            // same position in the active lists.
            for (int i = 0; i < activeObjects.Count; i++)
            {
                string error = mInternal.CheckProjectObjects(activeObjects[i], ref firstError);
                if (error.CompareTo("0") != 0)
                    return error;
                if (!activeObjects[i].IsVirtual)
                {
                    error = mExternal.CheckProjectObjects(activeMbusObjects[i], ref firstError);
                    if (error.CompareTo("0") != 0)
                        return error;
                }
            }

            return "0";
        }

        /// <summary>
        /// This function updates the information in the Internal and External Objects to all Filter and Operations to 
        /// keep the data consistency.
        /// </summary>
        public override void UpdateConversionIndexes()
        {
            mInternal.UpdateConversionIndexes(mFilters, mOperations);
            mExternal.UpdateConversionIndexes(mFilters, mOperations);
        }

        public bool CheckLicense(out string errorMessage)
        {
            // Fills the enabled lists just for the license checks and empties them again on
            // success. PreXBLActions must run afterwards to rebuild them, as ViewMBSSummary does.
            mInternal.EnabledBacObjects = new List<BACNetSrvObject>();
            mExternal.EnabledMbusObjects = new List<MbusObject>();

            for (int i = 0; i < mInternal.BacObjects.Count; i++)
            {
                if (mInternal.BacObjects[i].Active && mExternal.IsEnabledDevice(mExternal.MbusObjects[i]))
                {
                    // ExternalID is the position in the enabled list, as in PreXBLActions.
                    mInternal.EnabledBacObjects.Add(new BACNetSrvObject(mInternal.BacObjects[i]) { ExternalID = mInternal.EnabledBacObjects.Count });
                    mExternal.EnabledMbusObjects.Add(mExternal.MbusObjects[i]);
                }
            }

            if (!mInternal.CheckLicense(out errorMessage))
                return false;

            if (!mExternal.CheckLicense(out errorMessage))
                return false;

            // On success both lists are emptied; if a license check fails they keep the entries
            // from this run.
            mInternal.EnabledBacObjects.Clear();
            mExternal.EnabledMbusObjects.Clear();

            errorMessage = "";
            return true;
        }
        #endregion

        #region Form
        public override Signals_Tab_Utils GetSpecificSignalsHandlers(Signals_Tab_Utils stuControl)
        {
            // Each call adds another subscription to the control's events.
            stuControl.AutoBacNameEnabledChanged += new EventHandler(UpdateAutoBacName);
            stuControl.AutoEnumBacInstance += new EventHandler(AutoEnumBacInstance);
            stuControl.cb_autoBacName.Checked = mInternal.AutoBacName;
            stuControl.AutoEnumRegister += new EventHandler<MyEventArgs>(AutoEnumRegister);
            return stuControl;
        }

        /// <summary>
        /// This function is called after the modifications in the main form. In this function the particular modifications are checkeds
        /// </summary>
        /// <param name="changeMessage">generated message</param>
        /// <returns></returns>
        public override bool RowModificationPostActions(out string changeMessage, Signals_Tab_Utils control = null)
        {
            changeMessage = "";
            // Names are regenerated before trend logs and schedules are checked against the
            // objects.
            if (mInternal.AutoBacName)
            {
                mInternal.UpdateBacName(true);
            }

            //Check Trend Logs
            if (mInternal.TrendLogs.Count > 0 && mInternal.UpdateTrendLogsConfig(mInternal.TrendLogs, mInternal.BacObjects))
            {
                changeMessage = Protocols.BAC.Internal.Resources.message_trendLogsModified;
                return true;
            }

            //Check Schedules
            if (mInternal.Schedules.Count > 0 && mInternal.UpdateSchedulesConfig(mInternal.Schedules, mInternal.BacObjects))
            {
                // Schedules are only checked when trend logs reported no change, so one call
                // reports at most one message.
                changeMessage = Protocols.BAC.Internal.Resources.message_schedulesModified;
                return true;
            }

            return false;
        }

        public void UpdateAutoBacName(Object sender, EventArgs e)
        {
            // The sender must be the auto-name CheckBox; its state is stored and applied to every
            // name at once.
            CheckBox cb = (CheckBox)sender;
            mInternal.AutoBacName = cb.Checked;
            mInternal.UpdateBacName(cb.Checked);

            UpdateNeedSave(sender, e);
        }

        public void AutoEnumBacInstance(Object sender, EventArgs e)
        {
            // The sender carries the start value and increment for the BACnet instance numbers.
            AutoEnumStruct autoEnum = (AutoEnumStruct)sender;
            mInternal.AutoEnumBACInstance(autoEnum.StartIndex, autoEnum.Increment);

            UpdateNeedSave(sender, e);
        }

        public void AutoEnumRegister(Object sender, MyEventArgs e)
        {
            AutoEnumStruct autoEnum = (AutoEnumStruct)sender;
            // The first event argument is the grid's selected cells. The save flag is raised only
            // if AutoEnumRegisters reports a change.
            DataGridViewSelectedCellCollection selectedCells = (DataGridViewSelectedCellCollection)e.Args[0];
            if (!mExternal.AutoEnumRegisters(autoEnum.StartIndex, autoEnum.Increment, selectedCells, mInternal.ColumnsCount)) { return; }
            UpdateNeedSave(sender, e);
        }

        public override void ModifyMoveRow(DataGridViewRow dataGridViewRow, DataGridViewRow prevRow)
        {
            // Swaps the row numbers of two rows. For example, if the moved row shows 5 and the
            // previous row shows 4, the moved row gets 4 and the previous row gets "5". The first
            // M-Bus cell (index mInternal.ColumnsCount) is set to match the row number in both
            // rows.
            int newRowBacIndex = Convert.ToInt32(dataGridViewRow.Cells[0].Value);

            // Change Enabled index
            dataGridViewRow.Cells[0].Value = prevRow.Cells[0].Value;

            // Change IDX Config
            dataGridViewRow.Cells[mInternal.ColumnsCount].Value = prevRow.Cells[0].Value;

            // Update previous row
            prevRow.Cells[0].Value = (newRowBacIndex).ToString();

            // Update previous row IDX Config
            prevRow.Cells[mInternal.ColumnsCount].Value = (newRowBacIndex).ToString();
        }
        #endregion

        #region Child Form
        /// <summary>
        /// Load Internal protocol Form
        /// </summary>
        public override Form LoadInternalForm()
        {
            frmInternalBacnet frmInternalBacnet = (frmInternalBacnet)GetInternalForm();
            frmInternalBacnet.UpdateInfo += new EventHandler(UpdateInfoInternal);
            frmInternalBacnet.ManageMultistateValues += new EventHandler(ManageMultistateValues);
            frmInternalBacnet.ManageBinaryValues += new EventHandler(ManageBinaryValues);
            frmInternalBacnet.ManageNotificationClass += new EventHandler(ManageNotificationClass);
            frmInternalBacnet.ManageCalendars += new EventHandler(ManageCalendars);
            frmInternalBacnet.ManageSchedulers += new EventHandler(ManageSchedulers);
            frmInternalBacnet.ManageTrendLogs += new EventHandler(ManageTrendLogs);
            frmInternalBacnet.ManageBacDescription += new EventHandler(ManageBacDescription);
            frmInternalBacnet.ShowObjectsInfo += new EventHandler(ShowObjectsInfo);
            frmInternalBacnet.SetBacNetDescription(false);
            // TopLevel is turned off so the form can be placed inside another control, filling it
            // and scrolling.
            frmInternalBacnet.TopLevel = false;
            frmInternalBacnet.AutoScroll = true;
            frmInternalBacnet.Dock = DockStyle.Fill;
            return frmInternalBacnet;
        }

        /// <summary>
        /// Load External protocol Form
        /// </summary>
        public override Form LoadExternalForm()
        {
            frmExternalMbus frmExternalMbus = (frmExternalMbus)GetExternalForm();
            frmExternalMbus.UpdateInfo += new EventHandler(UpdateInfoExternal);
            
            frmExternalMbus.ModifyDevice += new EventHandler<MyEventArgs>(ModifyDevice);
            frmExternalMbus.RemoveDevice += new EventHandler<MyEventArgs>(RemoveDevice);
            frmExternalMbus.AddDevice += new EventHandler<MyEventArgs>(AddDevice);
            frmExternalMbus.CloneDevice += new EventHandler<MyEventArgs>(CloneDevice);
            frmExternalMbus.InitializeDevices += new EventHandler<MyEventArgs>(InitializeDevices);
            frmExternalMbus.StopUpdate += new EventHandler<MyEventArgs>(StopUpdate);
            frmExternalMbus.ManageTimeouts += new EventHandler(ManageTimeouts);
            frmExternalMbus.CreateTemplate += new EventHandler<MyEventArgs>(CreateTemplate);
            frmExternalMbus.AddTemplate += new EventHandler<MyEventArgs>(AddTemplate);
            // All scan parameters are shown on the M-Bus form.
            frmExternalMbus.ShowAllScanParameters(true);
            frmExternalMbus.TopLevel = false;
            frmExternalMbus.AutoScroll = true;
            frmExternalMbus.Dock = DockStyle.Fill;
            return frmExternalMbus;
        }

        /// <summary>
        /// Load Extra Protocol Form
        /// </summary>
        public override Form LoadExtraMBSForm()
        {
            frmInternalMBS frmInternalMBS = (frmInternalMBS)GetExtraForm();
            frmInternalMBS.UpdateInfo += new EventHandler(UpdateInfoExtraMBS);
            frmInternalMBS.ViewSummary += new EventHandler(ViewMBSSummary);

            frmInternalMBS.TopLevel = false;
            frmInternalMBS.AutoScroll = true;
            frmInternalMBS.Dock = DockStyle.Fill;
            // The MBS form is told the current FormatExtra.
            frmInternalMBS.ApplyExtraOptions(1, mExtraMBS.FormatExtra);
            return frmInternalMBS;
        }

        private Form GetExtraForm() { return mExtraMBS.GetMyForm(); }

        public override void LoadInternalConfigOptions(Control _form)
        {
            mInternal.LoadFormOptions((Form)_form);
        }

        public override void LoadExternalConfigOptions(Control _form)
        {
            // Copies the M-Bus settings into the form controls and rebuilds the device tree. The
            // form must be a frmExternalMbus.
            frmExternalMbus frmExternal = (frmExternalMbus)_form;
            frmExternal.InitializeDevicesArray(mExternal.MbusDevices);
            frmExternal.InitializeInternalProtocol(_internalProtocol);
            frmExternal.InitializeScanConfig(mExternal.ScanConfig);

            // autoCheckNode is true while the tree and controls are filled and false again at the
            // end.
            frmExternal.autoCheckNode = true;
            frmExternal.cb_contPolling.Checked = mExternal.ContinousPoll;
            frmExternal.cb_readOnStart.Checked = mExternal.ReadOnStart;
            frmExternal.cb_resetOnStart.Checked = mExternal.ResetOnStart;
            frmExternal.cb_resetSubcode.Checked = mExternal.EnableResetSubcode;
            // The reset subcode is stored as a value and shown as a drop-down index through
            // GetIndexByResetSubCode.
            frmExternal.cb_appResetSubcode.SelectedIndex = JalvirixMbus.GetIndexByResetSubCode(mExternal.ResetSubCode);
            frmExternal.nb_pollPeriod.Value = mExternal.TimePolling;
            frmExternal.cb_baudrate.Text = mExternal.Baudrate.ToString();

            // The tree has one root node, and one child per device with a check state that matches
            // its node.
            frmExternal.tv_devices.Nodes.Clear();
            frmExternal.tv_devices.Nodes.Add("M-Bus Devices");
            foreach (MbusDevice dev in mExternal.MbusDevices)
            {
                TreeNode node = mExternal.GetDeviceTreeNode(dev);
                frmExternal.tv_devices.Nodes[0].Nodes.Add(node);
                if (node.Checked)
                {
                    frmExternal.tv_devices.SetChecked(node, TriStateTreeView.CheckState.Checked);
                }
                else
                {
                    frmExternal.tv_devices.SetChecked(node, TriStateTreeView.CheckState.Unchecked);
                }
            }
            frmExternal.tv_devices.ExpandAll();
            // Hands over the stored comm object, which is null if InitializeExternalComms has not
            // run.
            frmExternal.InitializeComms(_mComm);
            frmExternal.autoCheckNode = false;
        }

        public override void LoadExtraConfigOptions(Control _formInternal)
        {
            frmInternalMBS frmExtraMBS = (frmInternalMBS)_formInternal;
            mExtraMBS.LoadFormOptions(frmExtraMBS);
        }

        public override string GetExtraTabName()
        {
            return "MBS";
        }

        public override void InitializeExternalComms(V6CommObject commObject, Control frmExternal, DiscoveredDevice device)
        {
            frmExternalMbus frmExternalMbus = (frmExternalMbus)frmExternal;
            // Kept so a later LoadExternalConfigOptions can pass the same comm object to a rebuilt
            // form.
            _mComm = commObject;
            frmExternalMbus.InitializeComms(_mComm);
        }

        public override void ParseChangeOfValue(string line, ref int id, ref double value, int idProtocol, ref int optParam, ref string stringValue)
        {
            try
            {
                // Removes up to two line-end characters, so a line ending in \r\n is handled.
                if (line.EndsWith("\n") || line.EndsWith("\r"))
                {
                    line = line.Substring(0, line.Length - 1);
                }
                if (line.EndsWith("\n") || line.EndsWith("\r"))
                {
                    line = line.Substring(0, line.Length - 1);
                }

                // Lines starting with "0" are BACnet values; every other line goes to the M-Bus
                // side. The M-Bus side receives no optParam.
                if (line.StartsWith("0"))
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
                SessionLog.WriteError("ParseChangeOfValue " + line + ": ", e);
                // On failure id and value become -1, the signal for callers that nothing was
                // parsed.
                id = -1;
                value = -1;
            }
        }

        public override string CreateUpdateValueLine(string value, int rowIndex, int columnIndex, int cfgId, string priority = "16")
        {
            string line = "";
            try
            {
                // Column 2 addresses the BACnet value; any other column builds an M-Bus line for
                // the same ConfigID.
                if (columnIndex == 2)
                {
                    line = mInternal.CreateInternalUpdateValueLine(value, cfgId, priority);
                }
                else
                {
                    line = mExternal.CreateExternalUpdateValueLine(value, cfgId);
                }
                return line;
            }
            catch (Exception e)
            {
                // An empty line is returned on failure, so callers get no line to send.
                SessionLog.WriteError("Unable to CreateUpdateValueLine: " + e.Message);
                return "";
            }
        }

        public override string CreateAskValueLine(int columnIndex, int objConfigID)
        {
            try
            {
                string line;
                if (columnIndex == 2)
                {
                    line = mInternal.CreateInternalAskValueLine(objConfigID);
                }
                else
                {
                    line = mExternal.CreateExternalAskValueLine(objConfigID);
                }
                return line;
            }
            catch (Exception e)
            {
                SessionLog.WriteError("Unable to CreateAskValueLine: " + e.Message);
                return "";
            }
        }

        public override string[] CreateAskValueLines(int objConfigID)
        {
            try
            {
                // The BACnet line always comes first and the M-Bus line second; on failure both
                // are empty strings.
                return new string[] { mInternal.CreateInternalAskValueLine(objConfigID), mExternal.CreateExternalAskValueLine(objConfigID) };
            }
            catch (Exception e)
            {
                string[] lines = new string[] { "", "" };
                SessionLog.WriteError("Unable to CreateAskValueLine: " + e.Message);
                return lines;
            }
        }

        public override bool CheckWriteEnabledInternal(int index)
        {
            return mInternal.GetWriteEnabled(index);
        }

        public override bool CheckWriteEnabledExternal(int index)
        {
            return mExternal.GetWriteEnabled(index);
        }

        #region Update info Child Forms
        /// <summary>
        /// Called on TextChange, CheckChanged, Leave, ValueChanged of the UI from Internal Protocol
        /// </summary>
        /// <param name="sender">Changed Control</param>
        /// <param name="e">Null</param>
        private void UpdateInfoInternal(Object sender, EventArgs e)
        {
            // The BACnet object reports through its two ref flags whether the project changed and
            // whether the grid needs a refresh.
            Boolean updateSignals = false, modifyProject = false;
            mInternal.UpdateInfoInternal(sender, e, ref modifyProject, ref updateSignals);
            if (modifyProject)
            {
                UpdateNeedSave(sender, e);
            }
            if (updateSignals)
            {
                UpdateSignalsGridView("", e);
            }
        }

        /// <summary>
        /// Called on TextChange, CheckChanged, Leave, ValueChanged of the UI from External Protocol
        /// </summary>
        /// <param name="sender">Changed Control</param>
        /// <param name="e">Null</param>
        private void UpdateInfoExternal(Object sender, EventArgs e)
        {
            Boolean modifyProject = false;
            // The M-Bus side reports only whether the project changed.
            mExternal.UpdateInfoExternal(sender, e, ref modifyProject);
            if (modifyProject)
            {
                UpdateNeedSave(sender, e);
            }
        }

        /// <summary>
        /// Called on TextChange, CheckChanged, Leave, ValueChanged of the UI from Extra Protocol
        /// </summary>
        /// <param name="sender">Changed Control</param>
        /// <param name="e">Null</param>
        private void UpdateInfoExtraMBS(Object sender, EventArgs e)
        {
            // Finds the changed setting by the control's Name. Each case compares the old value
            // with the control before storing it, so only real changes raise the save flag.
            Control ctrl = (Control)sender;
            Boolean modify = false;

            switch (ctrl.Name)
            {
                case "cb_byteOrder":
                    ComboBox cbByteOrder = (ComboBox)ctrl;
                    if (mExtraMBS.ByteOrder != (Int16)cbByteOrder.SelectedIndex)
                        modify = true;
                    mExtraMBS.ByteOrder = (Int16)cbByteOrder.SelectedIndex;
                   
                    break;
                case "cb_media":
                    ComboBox cbMedia = (ComboBox)ctrl;
                    if (mExtraMBS.Media != (Int16)cbMedia.SelectedIndex)
                        modify = true;
                    mExtraMBS.Media = (Int16)cbMedia.SelectedIndex;
                    
                    break;
                case "cb_conType":
                    ComboBox cbConType = (ComboBox)ctrl;
                    if (mExtraMBS.ConnectionType != (Int16)cbConType.SelectedIndex)
                        modify = true;
                    mExtraMBS.ConnectionType = (Int16)cbConType.SelectedIndex;
                    break;
                case "cb_baudrate":
                    ComboBox cbBaudrate = (ComboBox)ctrl;
                    // The combo text must be numeric; Convert.ToInt32 throws otherwise and nothing
                    // here catches it.
                    if (mExtraMBS.BaudRate != Convert.ToInt32(cbBaudrate.Text))
                        modify = true;
                    mExtraMBS.BaudRate = Convert.ToInt32(cbBaudrate.Text);
                    break;
                case "cb_dataBits":
                    ComboBox cbDataBits = (ComboBox)ctrl;
                    if (mExtraMBS.DataBits != Convert.ToInt32(cbDataBits.Text))
                        modify = true;
                    mExtraMBS.DataBits = Convert.ToInt32(cbDataBits.Text);
                    break;
                case "cb_parity":
                    ComboBox cbParity = (ComboBox)ctrl;
                    if (mExtraMBS.Parity != cbParity.SelectedIndex)
                        modify = true;
                    mExtraMBS.Parity = cbParity.SelectedIndex;
                    break;
                case "cb_stopBits":
                    ComboBox cbStopBits = (ComboBox)ctrl;
                    if (mExtraMBS.StopBits != Convert.ToInt32(cbStopBits.Text))
                        modify = true;
                    mExtraMBS.StopBits = Convert.ToInt32(cbStopBits.Text);
                    break;
                case "cb_dataType":
                    ComboBox cb = (ComboBox)ctrl;
                    // Presets set data bits, stop bits and parity together. For example, index 3
                    // gives 8 data bits, 2 stop bits and parity 0.
                    if (cb.SelectedIndex == 0)
                    {
                        mExtraMBS.DataBits = 8;
                        mExtraMBS.StopBits = 1;
                        mExtraMBS.Parity = 0;
                    }
                    else if (cb.SelectedIndex == 1)
                    {
                        mExtraMBS.DataBits = 8;
                        mExtraMBS.StopBits = 1;
                        mExtraMBS.Parity = 2;
                    }
                    else if (cb.SelectedIndex == 2)
                    {
                        mExtraMBS.DataBits = 8;
                        mExtraMBS.StopBits = 1;
                        mExtraMBS.Parity = 1;
                    }
                    else if (cb.SelectedIndex == 3)
                    {
                        mExtraMBS.DataBits = 8;
                        mExtraMBS.StopBits = 2;
                        mExtraMBS.Parity = 0;
                    }
                    
                    // This case always marks the project changed, even when the preset matches the
                    // current values or the index is not 0 to 3.
                    modify = true;
                    break;
                case "nb_slaveNumber":
                    NumericUpDown nbSlaveNumber = (NumericUpDown)ctrl;
                    // The decimal control value is compared directly and then cast to int, which
                    // drops any fraction.
                    if (mExtraMBS.SlaveNumber != nbSlaveNumber.Value)
                        modify = true;
                    mExtraMBS.SlaveNumber = (int)nbSlaveNumber.Value;
                    break;
                case "nb_tcpPort":
                    NumericUpDown nbTcpPort = (NumericUpDown)ctrl;
                    if (mExtraMBS.TcpPort != nbTcpPort.Value)
                        modify = true;
                    mExtraMBS.TcpPort = (int)nbTcpPort.Value;
                    break;
                case "nb_keepAlive":
                    NumericUpDown nbKeepAlive = (NumericUpDown)ctrl;
                    if (mExtraMBS.KeepAlive != nbKeepAlive.Value)
                        modify = true;
                    mExtraMBS.KeepAlive = (int)nbKeepAlive.Value;
                    break;

                case "rb_updateCOV":
                    // This case casts the sender itself to RadioButton.
                    RadioButton rbUpdate = (RadioButton)sender;
                    if (mExtraMBS.IsUpdateCOV != rbUpdate.Checked)
                        modify = true;
                    mExtraMBS.IsUpdateCOV = rbUpdate.Checked;

                    break;
                case "cb_analogFormat":
                    ComboBox cbAnalog = (ComboBox)ctrl;
                    // FormatExtra sets each MBS object's length and format in CreateMBSObjectExtra
                    // and how many registers it takes in PreXBLActionsWithExtra.
                    if (mExtraMBS.FormatExtra != cbAnalog.SelectedIndex)
                        modify = true;
                    mExtraMBS.FormatExtra = cbAnalog.SelectedIndex;
                    break;
                case "cb_baseRegister":
                    ComboBox cbRegister = (ComboBox)ctrl;
                    if (mExtraMBS.RegisterBase != (ModbusBase)cbRegister.SelectedIndex)
                        modify = true;
                    mExtraMBS.RegisterBase = (ModbusBase)cbRegister.SelectedIndex;
                    break;

            }
            if (modify)
                UpdateNeedSave(sender, e);
        }

        private void ViewMBSSummary(object sender, EventArgs e)
        {
            // Checks the project, rebuilds the XBL tables, then opens the summary dialog.
            int firstError = -1;
            string messageError;
            bool showWarning;
            string messageWarning;
            ErrorCheckProject errorProject;

            // firstError starts at -1 as CheckProject requires; DHCP is passed as false.
            if (!CheckProject(ref firstError, false, out errorProject, out messageError, out showWarning, out messageWarning))
            {
                // firstError is a ConfigID, shown plus one as a row number.
                MetroFramework.MetroMessageBox.Show(Application.OpenForms[0], Properties.Resources.message_projectNOK + " " + messageError + ". " + Properties.Resources.message_CheckObject + " " + (firstError + 1).ToString(), "", MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
                return;
            }

            // PreXBLActions fills the enabled lists and tables the summary shows. A failure is
            // only logged, and the dialog opens anyway.
            if (!PreXBLActions(out messageError)) // Read current configuration from the dialog
            {
                SessionLog.WriteError(messageError);
            }

            using (frmExtraSummary frm = new frmExtraSummary(this))
            {
                frm.StartPosition = FormStartPosition.CenterParent;
                frm.ShowDialog();
            }
        }

        /// <summary>
        /// Info from Multi State Values
        /// </summary>
        /// <param name="sender">null</param>
        /// <param name="e">null</param>
        private void ManageMultistateValues(Object sender, EventArgs e)
        {
            mInternal.ManageMultistateValues();
        }

        /// <summary>
        /// Info from Binary State Values
        /// </summary>
        /// <param name="sender">null</param>
        /// <param name="e">null</param>
        private void ManageBinaryValues(Object sender, EventArgs e)
        {
            mInternal.ManageBinaryValues();
        }

        /// <summary>
        /// Info from Notifications Presets
        /// </summary>
        /// <param name="sender">null</param>
        /// <param name="e">null</param>
        private void ManageNotificationClass(Object sender, EventArgs e)
        {
            mInternal.ManageNotificationClass();
        }

        /// <summary>
        /// Info from Calendars
        /// </summary>
        /// <param name="sender">null</param>
        /// <param name="e">null</param>
        private void ManageCalendars(Object sender, EventArgs e)
        {
            mInternal.ManageCalendars();
        }

        /// <summary>
        /// Info from Schedules
        /// </summary>
        /// <param name="sender">null</param>
        /// <param name="e">null</param>
        private void ManageSchedulers(Object sender, EventArgs e)
        {
            mInternal.ManageSchedules();
        }

        /// <summary>
        /// Info from Trend Logs
        /// </summary>
        /// <param name="sender">null</param>
        /// <param name="e">null</param>
        private void ManageTrendLogs(Object sender, EventArgs e)
        {
            mInternal.ManageTrendLogs();
        }

        /// <summary>
        /// Info from BAC Description
        /// </summary>
        /// <param name="sender">null</param>
        /// <param name="e">null</param>
        private void ManageBacDescription(Object sender, EventArgs e)
        {
            mInternal.ManageBacDescription();
        }

        /// <summary>
        /// Info Objects List
        /// </summary>
        /// <param name="sender">null</param>
        /// <param name="e">null</param>
        private void ShowObjectsInfo(Object sender, EventArgs e)
        {
            // The dialog gets the BACnet object itself and is disposed when it closes.
            using (Protocols.BAC.Internal.frmObjectsInfo frm = new Protocols.BAC.Internal.frmObjectsInfo(mInternal))
            {
                frm.StartPosition = FormStartPosition.CenterParent;
                frm.ShowDialog();
            }
        }

        private void ModifyDevice(Object sender, EventArgs e)
        {
            // The device is copied and stored at its own Index, which must equal its position in
            // MbusDevices.
            MbusDevice dev = new MbusDevice((MbusDevice)sender);
            bool showMessage = (bool)((MyEventArgs)e).Args[0];
            mExternal.MbusDevices[dev.Index] = dev;

            // Save and refresh are raised only when the form asks for them.
            if (showMessage)
            {
                UpdateNeedSave("", e);
                UpdateSignalsGridView("", e);
            }
        }

        private void StopUpdate(object sender, EventArgs e)
        {
            StopUpdateSignalsGridView("", e);
        }

        private void ManageTimeouts(Object sender, EventArgs e)
        {
            // Marked changed only when the timeouts dialog reports a change.
            if (mExternal.ManageTimeoutsForm())
                UpdateNeedSave("", e);
        }

        private void AddDevice(Object sender, EventArgs e)
        {
            // The new device is appended and gets its three virtual status objects at the end of
            // both lists.
            bool showMessage = (bool)((MyEventArgs)e).Args[0];
            MbusDevice dev = new MbusDevice((MbusDevice)sender);
            mExternal.MbusDevices.Add(dev);

            int idxCreated = dev.Index;

            //Create Virtual error signals for each device. 3 Objects. External & Internal.
            CreateVirtualErrorSignals(idxCreated);

            if (showMessage)
            {
                UpdateNeedSave("", e);
                UpdateSignalsGridView("", e);
            }
        }

        private void CreateTemplate(Object sender, EventArgs e)
        {
            MbusDevice device = new MbusDevice((MbusDevice)sender);
            MbusTemplate template = new MbusTemplate();
            // The template is made from copies of the lists, so making it does not change this
            // project's lists. A message is shown only on success.
            if (template.GenerateTemplate(this, device, mInternal.BacObjects.ToList(), mExternal.MbusObjects.ToList(), mFilters.ToList(), mOperations.ToList(), mInternal.BinaryStateValues, mInternal.MultiStateValues, mInternal.MapTables))
            {
                MetroFramework.MetroMessageBox.Show(Application.OpenForms[0], Protocols.MB.External.Resources.export_template_success, "", MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
            }
        }

        private void CloneDevice(Object sender, EventArgs e)
        {
            // The sender is the new device; the second event argument is the device being cloned.
            MbusDevice device = new MbusDevice((MbusDevice)sender);
            MyEventArgs args = (MyEventArgs)e;
            bool showMessage = (bool)args.Args[0];
            MbusDevice clonedDevice = new MbusDevice((MbusDevice)args.Args[1]);

            mExternal.MbusDevices.Add(device);

            int idxCreated = device.Index;

            //Create Virtual error signals for each device. 3 Objects. External & Internal.
            CreateVirtualErrorSignals(idxCreated);

            // ToList takes a snapshot first, because the loop appends to MbusObjects and changing
            // a List while it is being enumerated throws.
            foreach (MbusObject mbusObj in mExternal.MbusObjects.Where(x => x.DeviceIndex == clonedDevice.Index && !x.IsVirtual).ToList())
            {
                // The BACnet partner is found by using ConfigID as its position.
                BACNetSrvObject bacObj = new BACNetSrvObject(mInternal.BacObjects[mbusObj.ConfigID]);

                int cfgObj = mInternal.BacObjects.Count;
                // The copy goes to the end with ConfigID equal to the current count, and its M-Bus
                // partner below uses the same value.
                mInternal.CreateBacNetObject(bacObj.Name, bacObj.TypeIndex, bacObj.Active, bacObj.BacUnits.Index, bacObj.LutIndex, bacObj.MapIndex, bacObj.NcConfig.NotificationIndex, cfgObj, cfgObj, false, false);
                BACNetSrvObject newBacObject = new BACNetSrvObject(mInternal.BacObjects[mInternal.BacObjects.Count - 1]);
                newBacObject.FilterIDs = bacObj.FilterIDs;
                newBacObject.OperationIDs = bacObj.OperationIDs;
                mInternal.BacObjects[mInternal.BacObjects.Count - 1] = newBacObject;

                // The M-Bus copy is placed on the new device with the source object's code and
                // register.
                mExternal.CreateMBUSObject(cfgObj, cfgObj, idxCreated, mbusObj.Code, mbusObj.Register);
                MbusObject newMbusObj = new MbusObject(mExternal.MbusObjects[mExternal.MbusObjects.Count - 1]);
                newMbusObj.FilterIDs = mbusObj.FilterIDs;
                newMbusObj.OperationIDs = mbusObj.OperationIDs;
                mExternal.MbusObjects[mExternal.MbusObjects.Count - 1] = newMbusObj;
            }

            if (showMessage)
            {
                UpdateNeedSave("", e);
                UpdateSignalsGridView("", e);
            }
        }

        public override void AddTemplate(object sender, EventArgs e)
        {
            // Adds a device from a template. The sender is the template and the first event
            // argument is the device.
            MbusTemplate template = (MbusTemplate)sender;
            MbusDevice newDevice = new MbusDevice((MbusDevice)((MyEventArgs)e).Args[0]);
            mExternal.MbusDevices.Add(newDevice);

            int idxCreated = newDevice.Index;

            // The virtual objects are created first so the template's virtual rows can find them
            // below.
            CreateVirtualErrorSignals(idxCreated);

            List<MbusObject> tempMBUSObjects = template.MBUSObjects();
            List<BACNetSrvObject> tempBacObjects = template.BACObjects;

            // Filters, operations and state tables are merged before objects are created, so the
            // template objects point to the project's entries.
            AddTemplateConversionsToProject(template, tempMBUSObjects, tempBacObjects);
            AddBACStatesToProject(template, tempBacObjects);

            for (int i = 0; i < tempMBUSObjects.Count; i++)
            {
                int cfgObj = mInternal.BacObjects.Count;
                // A template object is imported if it is active, or if the template asks for
                // disabled objects too.
                if (tempBacObjects[i].Active || template.ImportDisabled)
                {
                    if (tempBacObjects[i].IsVirtual)
                    {
                        // Virtual template rows do not add objects. They update this device's
                        // virtual object with the same code, if one exists.
                        int idx = mExternal.MbusObjects.FindIndex(x => x.DeviceIndex == idxCreated && x.Code == tempMBUSObjects[i].Code);
                        if (idx != -1)
                        {
                            mInternal.BacObjects[idx].Active = tempBacObjects[i].Active;
                            mInternal.BacObjects[idx].Description = tempBacObjects[i].Description;
                            mInternal.BacObjects[idx].BacInstance = tempBacObjects[i].BacInstance;
                        }
                    }
                    else
                    {
                        mInternal.CreateBacNetObject(tempBacObjects[i].Name, tempBacObjects[i].TypeIndex, tempBacObjects[i].Active, tempBacObjects[i].BacUnits.Index, tempBacObjects[i].LutIndex, tempBacObjects[i].MapIndex, tempBacObjects[i].NcConfig.NotificationIndex, cfgObj, cfgObj, false, false);
                        BACNetSrvObject newBacObject = new BACNetSrvObject(mInternal.BacObjects[mInternal.BacObjects.Count - 1]);
                        newBacObject.FilterIDs = tempBacObjects[i].FilterIDs;
                        newBacObject.OperationIDs= tempBacObjects[i].OperationIDs;
                        mInternal.BacObjects[mInternal.BacObjects.Count - 1] = newBacObject;

                        // Template objects are always created as MEASURE objects with the template
                        // register.
                        mExternal.CreateMBUSObject(cfgObj, cfgObj, idxCreated, MbusCode.MEASURE, tempMBUSObjects[i].Register);
                        MbusObject newMbusObj = new MbusObject(mExternal.MbusObjects[mExternal.MbusObjects.Count - 1]);
                        newMbusObj.FilterIDs = tempMBUSObjects[i].FilterIDs;
                        newMbusObj.OperationIDs = tempMBUSObjects[i].OperationIDs;
                        mExternal.MbusObjects[mExternal.MbusObjects.Count - 1] = newMbusObj;
                    }
                }
            }

            // Unlike the other handlers, this one checks for subscribers before raising each
            // event.
            if (UpdateNeedSave != null)
                UpdateNeedSave("", e);
            if (UpdateSignalsGridView != null)
                UpdateSignalsGridView("", e);
        }

        private void AddTemplateConversionsToProject(MbusTemplate template, List<MbusObject> tempMBUSObjects, List<BACNetSrvObject> tempBacObjects)
        {

            #region "Filters"
            // Each template filter is merged into the project filters and the template objects are
            // renumbered; the same is done for operations below.
            List<int> editedFilter = new List<int>();
            List<int> editedFilterMetter = new List<int>();
            for (int i = 0; i < template.Filters.Count; i++)
            {
                int convIndex = -1;
                // An equal project filter is reused and its index comes back in convIndex. For
                // example, if template filter 0 matches project filter 3, the pair (0, 3) is
                // passed to both renumbering calls.
                if (JalvirixConversion.ConversionContained(template.Filters[i], mFilters, out convIndex))
                {
                    JalvirixBACnet.UpdateConversionIdxObjects(i, convIndex, tempBacObjects, editedFilter, true);
                    JalvirixMbus.UpdateConversionIdxObjects(i, convIndex, tempMBUSObjects, editedFilterMetter, true);
                }
                else
                {
                    // A filter with no match is appended, and its new index is the last position.
                    mFilters.Add(template.Filters[i]);
                    convIndex = mFilters.Count - 1;
                    JalvirixBACnet.UpdateConversionIdxObjects(i, convIndex, tempBacObjects, editedFilter, true);
                    JalvirixMbus.UpdateConversionIdxObjects(i, convIndex, tempMBUSObjects, editedFilterMetter, true);
                }
            }
            #endregion

            #region "Operations"
            List<int> editedOperations = new List<int>();
            List<int> editedOperationsMetter = new List<int>();
            for (int i = 0; i < template.Operations.Count; i++)
            {
                int convIndex = -1;
                if (JalvirixConversion.ConversionContained(template.Operations[i], mOperations, out convIndex))
                {
                    JalvirixBACnet.UpdateConversionIdxObjects(i, convIndex, tempBacObjects, editedOperations, false);
                    JalvirixMbus.UpdateConversionIdxObjects(i, convIndex, tempMBUSObjects, editedOperationsMetter, false);
                }
                else
                {
                    mOperations.Add(template.Operations[i]);
                    convIndex = mOperations.Count - 1;
                    JalvirixBACnet.UpdateConversionIdxObjects(i, convIndex, tempBacObjects, editedOperations, false);
                    JalvirixMbus.UpdateConversionIdxObjects(i, convIndex, tempMBUSObjects, editedOperationsMetter, false);
                }
            }
            #endregion
        }
        private void AddBACStatesToProject(MbusTemplate template, List<BACNetSrvObject> tempBacObjects)
        {

            #region "Binary States"
            // Merges binary states, multistate states and MAP tables the same way, renumbering the
            // template BACnet objects. The two flags select binary (true, false), multistate
            // (false, false) or MAP (false, true).
            List<int> editedBinary = new List<int>();
            for (int i = 0; i < template.BinaryStates.Count; i++)
            {
                int lutIndex = -1;
                if (JalvirixBACnet.LUTContained(template.BinaryStates[i], mInternal.BinaryStateValues, out lutIndex))
                {
                    JalvirixBACnet.UpdateStateIndexObject(i, lutIndex, tempBacObjects, editedBinary, true, false);
                }
                else
                {
                    // A new binary state set gets Index equal to its position in the project list.
                    mInternal.BinaryStateValues.Add(new BinaryStatesConfigObject(template.BinaryStates[i]) { Index = mInternal.BinaryStateValues.Count });
                    lutIndex = mInternal.BinaryStateValues.Count - 1;
                    JalvirixBACnet.UpdateStateIndexObject(i, lutIndex, tempBacObjects, editedBinary, true, false);
                }
            }
            #endregion

            #region "Multistate States"
            // The tracking list is recreated for each kind, so marks from one kind do not affect
            // the next.
            editedBinary = new List<int>();
            for (int i = 0; i < template.MultistateStates.Count; i++)
            {
                int lutIndex = -1;
                if (JalvirixBACnet.LUTContained(template.MultistateStates[i], mInternal.MultiStateValues, out lutIndex))
                {
                    JalvirixBACnet.UpdateStateIndexObject(i, lutIndex, tempBacObjects, editedBinary, false, false);
                }
                else
                {
                    mInternal.MultiStateValues.Add(new MultiStatesConfigObject(template.MultistateStates[i]) { Index = mInternal.MultiStateValues.Count });
                    lutIndex = mInternal.MultiStateValues.Count - 1;
                    JalvirixBACnet.UpdateStateIndexObject(i, lutIndex, tempBacObjects, editedBinary, false, false);
                }
            }
            #endregion

            #region "MAP Tables"
            editedBinary = new List<int>();
            for (int i = 0; i < template.MAPTable.Count; i++)
            {
                int lutIndex = -1;
                if (JalvirixBACnet.LUTContained(template.MAPTable[i], mInternal.MapTables, out lutIndex))
                {
                    JalvirixBACnet.UpdateStateIndexObject(i, lutIndex, tempBacObjects, editedBinary, false, true);
                }
                else
                {
                    mInternal.MapTables.Add(template.MAPTable[i]);
                    lutIndex = mInternal.MapTables.Count - 1;
                    JalvirixBACnet.UpdateStateIndexObject(i, lutIndex, tempBacObjects, editedBinary, false, true);
                }
            }
            #endregion
        }
        private void CreateVirtualErrorSignals(int idxCreated)
        {
            // Appends three pairs for one device: a comm-error BI, a force-read BV and a status
            // AI, with M-Bus codes COMM_ERR, DEV_FORCE_READ and DEV_STATUS and register -1. Each
            // BACnet create comes right before its M-Bus partner, so both take the same count as
            // ConfigID.
            mInternal.CreateBacNetObject("Comm Error Device " + idxCreated.ToString(), BacnetType.BI, true, -1, 255, -1, -1, mInternal.BacObjects.Count, mInternal.BacObjects.Count, true, true);
            mExternal.CreateMBUSObject(mExternal.MbusObjects.Count, mExternal.MbusObjects.Count, idxCreated, MbusCode.COMM_ERR, -1, true, true, false, -1, false);
            mInternal.CreateBacNetObject("Force reading Device " + idxCreated.ToString(), BacnetType.BV, true, -1, 255, -1, -1, mInternal.BacObjects.Count, mInternal.BacObjects.Count, true, true);
            mExternal.CreateMBUSObject(mExternal.MbusObjects.Count, mExternal.MbusObjects.Count, idxCreated, MbusCode.DEV_FORCE_READ, -1, true, true, false, -1, false);
            mInternal.CreateBacNetObject("Status M-BUS Device " + idxCreated.ToString(), BacnetType.AI, true, 95, 255, -1, -1, mInternal.BacObjects.Count, mInternal.BacObjects.Count, true, true);
            mExternal.CreateMBUSObject(mExternal.MbusObjects.Count, mExternal.MbusObjects.Count, idxCreated, MbusCode.DEV_STATUS, -1, true, true, false, -1, false);
        }

        private void RemoveDevice(Object sender, EventArgs e)
        {
            // Removes a device's virtual objects and the device itself, then renumbers device
            // references in the remaining M-Bus objects.
            MbusDevice deletedDevice = new MbusDevice((MbusDevice)sender);
            bool showMessage = (bool)((MyEventArgs)e).Args[0];

            // Deleting in descending ConfigID order keeps the lower positions, still to be
            // deleted, unchanged.
            foreach (MbusObject obj in mExternal.MbusObjects.Where(x => x.IsVirtual && x.DeviceIndex == deletedDevice.Index).ToList().OrderByDescending(x => x.ConfigID).ToList())
            {
                DeleteObject(obj.ConfigID);
            }

            // The device is removed before renumbering, so device indexes above it shift down by
            // one.
            mExternal.DeleteDevice(deletedDevice);
            // Update objects with index greater than deleted.
            for (int i = 0; i < mExternal.MbusObjects.Count; i++)
            {
                MbusObject newMbusObject = new MbusObject(mExternal.MbusObjects[i]);
                if (newMbusObject.DeviceIndex != 255)    // 255 means Unknown
                {
                    // For example, when device 2 is deleted, objects on device 2 become 255 and
                    // objects on device 3 move to 2. Non-virtual objects of the deleted device
                    // stay in the lists.
                    if (newMbusObject.DeviceIndex == deletedDevice.Index)
                        newMbusObject.DeviceIndex = 255;
                    else if (newMbusObject.DeviceIndex > deletedDevice.Index)
                        newMbusObject.DeviceIndex = (short)(newMbusObject.DeviceIndex - 1);
                }
                mExternal.MbusObjects[i] = newMbusObject;
            }

            if (showMessage)
            {
                UpdateNeedSave("", e);
                UpdateSignalsGridView("", e);
            }
        }

        public void InitializeDevices(object sender, EventArgs e)
        {
            // Replaces the device list with scanned devices and adds objects for the received
            // registers. The event arguments are a format flag, the register list and gen, the
            // index of the first new device.
            List<MbusDevice> devices = (List<MbusDevice>)sender;
            MyEventArgs args = (MyEventArgs)e;
            bool formatReceived = (bool)args.Args[0];
            List<MbusRegister> regsL = (List<MbusRegister>)args.Args[1];
            int gen = (int)args.Args[2];

            // A copy of the sender's list is stored.
            mExternal.MbusDevices = devices.ToList();


            //If we have received from serial port, then delete objects of configured devices
            if (gen == 0)
            {
                // With gen 0, every non-general virtual object whose DeviceIndex is not -1 is
                // deleted, including those on device 255.
                List<MbusObject> telegrams = mExternal.MbusObjects.Where(x => x.DeviceIndex != -1 && x.IsVirtual && !x.IsGeneral).ToList();
                telegrams = telegrams.OrderByDescending(x => x.ConfigID).ToList();

                foreach (MbusObject telegram in telegrams)
                {
                    DeleteObject(telegram.ConfigID);
                }

                // The non-virtual list is collected after the deletions above, so its ConfigIDs
                // are already renumbered.
                telegrams = mExternal.MbusObjects.Where(x => x.DeviceIndex != -1 && !x.IsVirtual && !x.IsGeneral).ToList();
                telegrams = telegrams.OrderByDescending(x => x.ConfigID).ToList();


                // With formatReceived, non-virtual objects are deleted; otherwise they are kept
                // but detached with DeviceIndex -1.
                if (formatReceived)
                {
                    foreach (MbusObject telegram in telegrams)
                    {
                        DeleteObject(telegram.ConfigID);
                    }
                }
                else
                {
                    for (int i = 0; i < telegrams.Count; i++)
                    {
                        // No objects are deleted in this loop, so each ConfigID is still that
                        // object's position.
                        MbusObject newMbusObject = new MbusObject(mExternal.MbusObjects[telegrams[i].ConfigID]);
                        newMbusObject.DeviceIndex = -1;
                        mExternal.MbusObjects[telegrams[i].ConfigID] = newMbusObject;
                    }
                }
            }

            // Virtual objects are created only for devices from gen onward. For example, gen 3
            // with five devices creates them for devices 3 and 4.
            for (int i = gen; i < mExternal.MbusDevices.Count; i++)
            {
                CreateVirtualErrorSignals(i);
            }

            foreach (MbusRegister reg in regsL)
            {
                int cfgID = mInternal.BacObjects.Count;
                int convIndex = -1;

                float scale = 0;
                float multi = 1.0f;
                // The register's unit text gives BACnet units plus scale and multiplier, and
                // GetConversion builds an operation from them.
                int bacUnits = JalvirixBACnet.GetUnitsFromRegister(reg.Units, out scale, out multi);

                Conversion conv = reg.GetConversion(scale, multi);
                // An equal operation is reused; otherwise one is added with a name starting with
                // the units in parentheses. convIndex stays -1 when no conversion is built.
                if (conv != null)
                    JalvirixConversion.AddConversionIfNotContained(conv, mOperations, out convIndex, "(" + reg.Units + ") Operation_");

                mInternal.CreateBacNetObject(reg.Description, BacnetType.AI, true, bacUnits, 255, -1, -1, cfgID, cfgID, false, false);
                // Register meter indexes count from the first new device, so gen is added. For
                // example, meter 0 with gen 3 goes to device 3.
                mExternal.CreateMBUSObject(cfgID, cfgID, reg.MeterIndex + gen, MbusCode.MEASURE, reg.RegNum, false, false, false, convIndex, false, reg.Units, reg.Description);
            }

            // Save and refresh are raised unconditionally here.
            UpdateNeedSave("", e);
            UpdateSignalsGridView("", e);
        }
        #endregion

        #region Grid View Options
        public override List<int> GetListVisibleCols()
        {
            // BACnet columns are numbered from 0 and M-Bus columns continue after them; MBS
            // columns are not included.
            List<int> _visibleColIndex = new List<int>();
            int i = 0;
            mInternal.GetVisibleColumns(_visibleColIndex, i);        //Bacnet Columns
            i += mInternal.ColumnsCount;
            mExternal.GetVisibleColumns(_visibleColIndex, i);        //MBus Columns
            return _visibleColIndex;
        }

        public override List<DataGridViewColumn> GetSpecificColumnHeaders()
        {
            List<DataGridViewColumn> gridViewColumns = new List<DataGridViewColumn>();
            // The conversion columns appear only when conversions are enabled.
            if (ConversionsEnabled())
                gridViewColumns.AddRange(JalvirixConversion.GetColumnHeaders());
            return gridViewColumns;
        }

        public override List<DataGridViewColumn> GetExtraColumnHeaders()
        {
           return mExtraMBS.GetExtraCols();
        }
        #endregion

        #region Excel & Clipboard
        public override bool ColumnAllowMultiChange(int columnIndex)
        {
            // Columns past the BACnet and M-Bus blocks, such as the conversion cells, always allow
            // multi-change.
            bool allowed = true;
            if (columnIndex < mInternal.ColumnsCount)
                allowed = mInternal.CheckColumnMultiselect(columnIndex);
            else if ((columnIndex >= mInternal.ColumnsCount) && (columnIndex < mInternal.ColumnsCount + mExternal.ColumnsCount))
                allowed = mExternal.CheckColumnMultiselect(columnIndex - mInternal.ColumnsCount);
            return allowed;
        }

        public override bool IsEnabledObject(int objectId)
        {
            // Checks only the meter's enabled state, not the object's Active flag.
            if (mExternal.IsEnabledDevice(mExternal.MbusObjects[objectId]))
                return true;
            return false;
        }

        /// <summary>
        /// This function is called when a value is changed in the MainForm grid view.
        /// </summary>
        /// <param name="rowIndex">Number of the row</param>
        /// <param name="columnIndex">Index od the cell value changed</param>
        /// <param name="value">value <string></param>
        /// <returns></returns>
        public override bool CheckThisValue(int firstRowIndex, int rowIndex, int columnIndex, object value)
        {
            // The BACnet check is told whether the type is free to change (true for the three
            // command codes) and whether the object is analog.
            if (!mInternal.CheckThisValue(firstRowIndex, rowIndex, value, columnIndex, !BacTypeEnabled(rowIndex), JalvirixBACnet.ObjectIsAnalog(mInternal.BacObjects[rowIndex])))
                return false;

            // The M-Bus check runs for every column with the BACnet column count subtracted, so
            // BACnet columns reach it as negative indexes.
            if (!mExternal.CheckThisValue(firstRowIndex, rowIndex, columnIndex - mInternal.ColumnsCount))
                return false;

            // Conversions are checked only for columns strictly past the BACnet and M-Bus blocks.
            if (columnIndex > mInternal.GetInternalCols().Count + mExternal.GetExternalCols().Count)
            {
                if (!CheckConversionMultiAllowed(firstRowIndex, rowIndex))
                    return false;
            }
            return true;
        }

        /// <summary>
        /// Make a row validation when paste clipboard or excel. Due Conversions are in a window form and not in dataGridView
        /// </summary>
        /// <param name="firstRowIndex"></param>
        /// <param name="rowIndex"></param>
        /// <returns>true if Internal and External conversios are valid</returns>
        private bool CheckConversionMultiAllowed(int firstRowIndex, int rowIndex)
        {
            // The M-Bus check runs only if the BACnet conversions pass.
            return mInternal.CheckConversionMultiAllowed(firstRowIndex, rowIndex) && mExternal.CheckConversionMultiAllowed(firstRowIndex, rowIndex);
        }

        internal override bool ReplaceObjectsFromExcel(List<DataGridViewRow> excelRows, out int firstError)
        {
            // Keeps only virtual objects, renumbers them from 0 and then adds the Excel rows. For
            // example, virtual objects at 7, 8 and 9 become ConfigIDs 0, 1 and 2. The two lists
            // are filtered separately, so they stay paired only if their IsVirtual flags match.
            mInternal.BacObjects = mInternal.BacObjects.Where(x => x.IsVirtual).ToList();
            mExternal.MbusObjects = mExternal.MbusObjects.Where(x => x.IsVirtual).ToList();

            int configId = 0;
            mInternal.BacObjects.ForEach(x =>
            {
                x.ConfigID = (short)configId++;
                x.ExternalID = x.ConfigID;
            });
            configId = 0;
            mExternal.MbusObjects.ForEach(x =>
            {
                x.ConfigID = configId++;
                x.ExternalID = x.ConfigID;
            });

            return AddObjectsFromExcel(excelRows, out firstError);
        }

        internal override bool AddObjectsFromExcel(List<DataGridViewRow> excelRows, out int firstError)
        {
            // firstError is set to the one-based row number before each row, so after an exception
            // it names the failing row; after success it holds the number of rows.
            firstError = -1;
            try
            {
                for (int i = 0; i < excelRows.Count; i++)
                {
                    firstError = i + 1;
                    ManageExcelRowFromDataGridView(excelRows[i]);
                }
                // The grid is refreshed once after all rows.
                UpdateSignalsGridView("", new EventArgs());
            }
            catch (Exception e)
            {
                SessionLog.WriteError("PopulateProjectFromDataGridView", e);
                return false;
            }
            return true;
        }

        private void ManageExcelRowFromDataGridView(DataGridViewRow dataGridViewRow)
        {
            bool isDeviceVirtual = false;
            bool isGeneralVirtual = false;
            int virtualIndex = -1;
            string codeText = dataGridViewRow.Cells[mInternal.ColumnsCount + mExternal.COL_CODE].Value.ToString();
            string deviceText = dataGridViewRow.Cells[mInternal.ColumnsCount + mExternal.COL_DEVICE].Value.ToString();

            // The code cell's first digit classifies the row, as in ParseMBUSErrorSignalsV4. Code
            // 0 with no device, or codes 1 to 3, make a general virtual row; code 0 with a device,
            // or codes 4 and 5, make a device virtual row.
            if ((codeText.StartsWith("0") && deviceText == "-") || codeText.StartsWith("1") || codeText.StartsWith("2") || codeText.StartsWith("3"))
                isGeneralVirtual = true;
            else if ((codeText.StartsWith("0") && deviceText != "-") || codeText.StartsWith("4") || codeText.StartsWith("5"))
                isDeviceVirtual = true;

            // Only normal rows add an M-Bus object. Virtual rows look up the existing virtual
            // object with the same device and code.
            MbusObject newMBUSObject = mExternal.ExtractObjectInfoFromRow(dataGridViewRow, mInternal.ColumnsCount, mExternal.MbusObjects.Count, isDeviceVirtual, isGeneralVirtual);
            if (!isDeviceVirtual && !isGeneralVirtual)
                mExternal.MbusObjects.Add(newMBUSObject);
            else
                virtualIndex = mExternal.MbusObjects.FindIndex(x => x.DeviceIndex == newMBUSObject.DeviceIndex && x.Code == newMBUSObject.Code);

            BACNetSrvObject newBacObject = mInternal.ExtractObjectInfoFromRow(dataGridViewRow, 0, mInternal.BacObjects.Count, isDeviceVirtual, isGeneralVirtual, true);
            // A matching virtual object only gets the row's Active flag, description, name and
            // instance. A virtual row with no match adds nothing to either list.
            if ((isGeneralVirtual || isDeviceVirtual) && virtualIndex > -1)
            {
                mInternal.BacObjects[virtualIndex].Active = newBacObject.Active;
                mInternal.BacObjects[virtualIndex].Description = newBacObject.Description;
                mInternal.BacObjects[virtualIndex].Name = newBacObject.Name;
                mInternal.BacObjects[virtualIndex].BacInstance = newBacObject.BacInstance;
                return;
            }

            // Normal rows append their BACnet object after the M-Bus object, so both take the same
            // position.
            if (!isGeneralVirtual && !isDeviceVirtual)
                mInternal.BacObjects.Add(newBacObject);
        }

        public override RowValidation CheckExcelRowIntegrity(DataGridViewRow row, out string errorMessage)
        {
            // Checks the BACnet block, then the M-Bus block, then conversions, copying each block
            // into a temporary row with editable cells.
            DataGridViewRow tempRow = new DataGridViewRow();
            for (int i = 0; i < mInternal.GetInternalCols().Count; i++)
            {
                DataGridViewCell cell = (DataGridViewCell)row.Cells[i].Clone();
                cell.Value = row.Cells[i].Value;
                tempRow.Cells.Add(cell);
                cell.ReadOnly = false;
            }

            int errorColumn;
            RowValidation internalResult = mInternal.CheckThisExcelRow(tempRow, out errorMessage, out errorColumn);
            // After a BACnet ERROR the other checks are skipped.
            if (internalResult != RowValidation.ERROR)
            {
                tempRow = new DataGridViewRow();
                for (int i = mInternal.GetInternalCols().Count; i < mExternal.GetExternalCols().Count + mInternal.GetInternalCols().Count; i++)
                {
                    DataGridViewCell cell = (DataGridViewCell)row.Cells[i].Clone();
                    cell.Value = row.Cells[i].Value;
                    tempRow.Cells.Add(cell);
                    cell.ReadOnly = false;
                }

                string externalMessage;
                RowValidation externalResult = mExternal.CheckThisExcelRow(tempRow, out externalMessage);
                // Results are compared as integers. The M-Bus result is returned when it is higher
                // than the BACnet one, together with its message.
                if ((int)externalResult > (int)internalResult)
                {
                    errorMessage = externalMessage;
                    return externalResult;
                }

                // The conversion result is returned when it is higher than the M-Bus result;
                // otherwise the BACnet result is returned.
                RowValidation conversionResult = CheckConversionRowIntegrity(row, mInternal.MapTables);
                if ((int)conversionResult > (int)externalResult)
                    return conversionResult;
            }
            return internalResult;
        }
        #endregion
        #region Others
        public override Protocols.InternalProtocol GetInternalProtocol()
        {
            return mInternal;
        }

        public override bool ChangedIPDetected(string ip, bool isDhcp)
        {
            // Always reports the change as handled after passing the new IP to the BBMD settings.
            mInternal.UpdateBBMDIP(ip, isDhcp);
            return true;
        }


        internal override bool CheckLowLimitations(DiscoveredDevice connectedDevice, ref string message)
        {
            // Returns true with a message when a connected device of the related IP application id
            // cannot run this project. With no device, a disconnected device or any other id, it
            // returns false.
            if (connectedDevice != null)
            {
                if (connectedDevice.IsConnected && Convert.ToInt32(connectedDevice.AppId) == (int)AppId.IBOX_BACIP_MBUS)
                {
                    // The first case is when Media is off.
                    if (!mInternal.Media)
                    {
                        message = Properties.Resources.message_low_bacip_media;
                        return true;
                    }

                    int pcbID = 0;
                    // PcbID text that is not a number fails TryParse, so the advanced-functions
                    // check is skipped.
                    if (int.TryParse(connectedDevice.PcbID, out pcbID) &&
                       pcbID == (int)PcbId.IPHCI &&
                       mInternal.HasAdvancedFunctioanlity())
                    {
                        message = Properties.Resources.message_low_bacip_advanced;
                        return true;
                    }
                }
            }
            return false;
        }

        public override bool CheckBWCompatibility(DiscoveredDevice connectedDevice)
        {
            try
            {
                // The device's version text is parsed; invalid or null text throws and is caught
                // below.
                Version currentAppVersion = new Version(connectedDevice.AppVersion);

                switch (JalvirixLicense.GetCompIdFromAppName(connectedDevice.AppName))
                {
                    case AppId.IBOX_BAC_MBUS:
                        if (currentAppVersion < new Version("1.0.4.0"))
                            return false;
                        break;
                    case AppId.IBOX_BACIP_MBUS:
                    default:
                        return true;
                }
                return true;
            }
            catch (Exception e)
            {
                // On any error the device is treated as compatible.
                SessionLog.WriteError("Unable to execute CheckBWCompatibility: Error -> " + e.Message);
                return true;
            }
        }

        public override bool IncludeTableBorder(int objIndex, int lastIndex)
        {
            try
            {
                // One past the last object gets no border.
                if (objIndex == (mExternal.MbusObjects.Count))
                {
                    return false;
                }

                // A border is drawn where the device changes between the two objects. An
                // out-of-range index is caught and gives false.
                if (mExternal.MbusObjects[objIndex].DeviceIndex != mExternal.MbusObjects[lastIndex].DeviceIndex)
                {
                    return true;
                }

                return false;
            }
            catch (Exception e)
            {
                SessionLog.WriteError(e);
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


        /// <summary>
        /// Check if the cell value inserted is Valid.
        /// </summary>
        /// <returns></returns>
        public override bool ValidateCell(int colIndex, int rowIndex, object formattedValue, out string errorMessage)
        {
            errorMessage = "";
            RowValidation pValidate;
            // Routes by column block with the offset applied. Columns past the BACnet and M-Bus
            // blocks are always valid.
            if (colIndex < mInternal.ColumnsCount)
                return mInternal.CheckAllowedValue(colIndex, rowIndex, formattedValue, out errorMessage, out pValidate); ;
            if ((colIndex >= mInternal.ColumnsCount) && (colIndex < mInternal.ColumnsCount + mExternal.ColumnsCount))
                return mExternal.CheckAllowedValue(colIndex - mInternal.ColumnsCount, rowIndex, formattedValue, out errorMessage, out pValidate);
            return true;
        }
        #endregion
        #endregion
        #endregion
        #region Methods
        public override bool VisibleSummaryCol(int index)
        {
            // Columns past the BACnet and M-Bus blocks are handed to the MBS side with both counts
            // subtracted.
            if (index < mInternal.ColumnsCount) { return mInternal.VisibleSummaryCol(index); }
            else if ((index >= mInternal.ColumnsCount) && index < (mInternal.ColumnsCount + mExternal.ColumnsCount)) { return mExternal.VisibleSummaryCol(index - mInternal.ColumnsCount); }
            else { return mExtraMBS.VisibleSummaryCol(index - mInternal.ColumnsCount - mExternal.ColumnsCount); }
        }

        internal override void AddSpecificExcelWorksheets(XLWorkbook _workBookClosed)
        {
            // Only the BACnet side adds its own worksheets.
            mInternal.GetExcelSheet(_workBookClosed);
        }

        internal override void ApplyRowVisualization(DataGridViewRow row, int objCfgId)
        {
            // When disabled rows are hidden, a row is visible only if its meter is enabled and the
            // object is Active.
            if (HideDisabledRows)
            {
                row.Visible = mExternal.IsEnabledDevice(mExternal.MbusObjects[objCfgId]) && mInternal.BacObjects[objCfgId].Active;
            }
            else
            {
                row.Visible = true;
            }
        }

        public override bool CheckPropertiesV4()
        {
            // The BACnet check runs only if the M-Bus check passes.
            return mExternal.CheckPropertiesV4() && mInternal.CheckPropertiesV4();
        }

        public override void SetValidPasswordsTest()
        {
            // Resets the BACnet password to the same fixed default the ini import uses.
            mInternal.Password = "admin";
        }

        #endregion
        public override bool HasGatewayImage => true;
        public override bool HasModelSelector => false;
        public override bool HasGatewayInformation => true;
        public override bool HasSupportedLicenses => true;
        public override bool HasSupportedOrderCodes => true;
        public override string GetImagePath => null;
        public override string[] GetAvailableLicense(bool isDualTemplate = false)
        {
            // The device counts listed here match the licenses with a text in GetLicenseComment.
            return new string[]
            {
                "10 devices",
                "20 devices",
                "60 devices",
                "120 devices"
            };
        }
        public override string[] GetOrderCodes(bool isDualTemplate = false)
        {
            return new string[]
            {
                "INBACMEB***vv00"
            };
        }

    }
}
