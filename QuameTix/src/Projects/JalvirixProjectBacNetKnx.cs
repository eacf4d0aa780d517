/*
 * Combines a BACnet server side (mInternal), a KNX side (mExternal) and a Modbus extra side
 * (mExtraMBS) into one gateway project, where BacObjects[i] and KnxObjects[i] describe the same
 * signal. Each grid row is built from the BACnet columns first, then the KNX columns, then either
 * the conversion columns or the Modbus summary columns, so most column indexes here are shifted by
 * mInternal.ColumnsCount. Edits, inserts, deletes, moves and the Excel, ESF and v4 INI imports
 * always change both lists together. Before export, PreXBLActions builds the enabled lists, sorts
 * them by BACnet ObjectID and rewires each partner's ExternalID. The conversion, alarm and state
 * tables are filled at the same step.
 */
using ClosedXML.Excel;
using QuameTix.Common;
using QuameTix.Protocols;
using QuameTix.Protocols.BAC;
using QuameTix.Protocols.BAC.Internal;
using QuameTix.Protocols.KNX;
using QuameTix.Protocols.KNX.External;
using QuameTix.Protocols.MB;
using QuameTix.Protocols.MB.Internal;
using SelroTor;
using MetroFramework;
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using System.Xml;
using TextButton;
using Application = System.Windows.Forms.Application;
using CheckBox = System.Windows.Forms.CheckBox;
using ComboBox = System.Windows.Forms.ComboBox;
using Control = System.Windows.Forms.Control;
using DataGridView = System.Windows.Forms.DataGridView;
using DataGridViewColumn = System.Windows.Forms.DataGridViewColumn;
using DataGridViewSelectedCellCollection = System.Windows.Forms.DataGridViewSelectedCellCollection;
using DataGridViewTextBoxCell = System.Windows.Forms.DataGridViewTextBoxCell;
using FormStartPosition = System.Windows.Forms.FormStartPosition;
using IWin32Window = System.Windows.Forms.IWin32Window;
using MessageBox = System.Windows.Forms.MessageBox;
using MessageBoxButtons = System.Windows.Forms.MessageBoxButtons;
using MessageBoxIcon = System.Windows.Forms.MessageBoxIcon;
using NumericUpDown = System.Windows.Forms.NumericUpDown;
using RadioButton = System.Windows.Forms.RadioButton;
using Resources = QuameTix.Properties.Resources;

namespace QuameTix.Projects
{
    /// <summary>
    /// Most overrides forward to one of the three protocol objects. When a grid column number may
    /// fall in the KNX part, it is first reduced by mInternal.ColumnsCount, so a column number is
    /// always read against one side's own layout.
    /// </summary>
    public class JalvirixProjectBacNetKnx : IntesisProject
    {
        /// <summary>
        /// Modbus side used as the extra protocol. The constructor creates one so the extra XML,
        /// XBL and form calls always have an object, and ParseExtraProtocol replaces it with a new
        /// instance before parsing a saved MBS node.
        /// </summary>
        private InternalMbs mExtraMBS;

        public const int MAX_LENGTH_STATETEXT = 24;
        /// <summary>
        /// Also the length cap handed to ExtractDescriptionFromESF when a KNX import builds
        /// descriptions for the BACnet objects.
        /// </summary>
        public const int MAX_LENGTH_STRING = 64;
        public const int MAX_LENGTH_PWD = 20;
        // Signal limits of the licence numbers 100 to 3000.
        private const int EOL100 = 100;
        private const int EOL250 = 250;
        private const int EOL600 = 600;
        private const int EOL1200 = 1200;
        private const int EOL3000 = 3000;
        /// <summary>
        /// Set by InitializeInternalComms and handed on to the BACnet configuration form.
        /// </summary>
        private V6CommObject _mComm;

        /// <summary>
        /// Its BacObjects list must stay index-aligned with mExternal.KnxObjects. Inserts, deletes,
        /// sorts, moves and imports in this class change both, and loops such as CheckLicense,
        /// GetActiveSignals and PopulateSignalsGridView read element i of each as one signal.
        /// </summary>
        public InternalBacNet mInternal { get; set; }

        public ExternalKnx mExternal { get; set; }
        /// <summary>
        /// These are raised by the forwarding handlers further down; the first argument is an empty
        /// string, except where a handler passes on the original sender.
        /// </summary>
        public override event EventHandler UpdateSignalsGridView;
        public override event EventHandler UpdateThisSignalGridView;
        public override event EventHandler UpdateNeedSave;
        public override event EventHandler AutoEnumKNXColMainHandler;


        public override AppId ApplicationID => AppId.IBOX_BAC_KNX;

        /// <summary>
        /// CheckProject stops with ErrorCheckProject.GENERAL and the KNX parameter error when this
        /// is false.
        /// </summary>
        private bool CheckKNXParams = true;

        /// <summary>
        /// Builds the three protocol objects and subscribes to their events, so that BACnet grid
        /// refreshes, single-object updates and save flags, and KNX auto-enumeration requests, all
        /// reach this project's own events.
        /// </summary>
        public JalvirixProjectBacNetKnx(Internal_Protocol _internal, External_Protocol _external, bool initializeForm = true) : base(_internal, _external, initializeForm)
        {
            
            mInternal = new InternalBacNet(initializeForm);
            mInternal.UpdateSignalsGridViewInternal += UpdateSignals;
            mInternal.UpdateObjectInDataGridView += UpdateThisSignal;
            mInternal.UpdateNeedSave += UpdateNeedSaveProtocol;
            mInternal.UpdateSignalsGridView += UpdateSignals;
            mInternal.Platform = PlatformGw.KTS;
            // With a null device, CheckBACDescriptionRestriction takes none of its device branches
            // and returns true, so descriptions start out allowed; ApplyRestrictions recomputes
            // the flag once a discovered device is known.
            mInternal.BacDescriptionAllowed = IsBacDescriptionAllowed(null);
            mExternal = new ExternalKnx(initializeForm, DptSpecificSelection.INCLUDE_23_10_11_232);
            mExternal.AutoEnumKNXGroupAddress += AutoEnumKNXGroupAddress;
            mExternal.UpdateObjectInDataGridView += UpdateThisSignal;
            // Created even when no extra protocol is selected, so GetExtraXMLNode,
            // CreateExtraXBLNode and the summary grid always have an object to work on.
            mExtraMBS = new InternalMbs(true, initializeForm);
            OemCodes.Add(0);
        }

        private void AutoEnumKNXGroupAddress(object sender, EventArgs e)
        {
            // Passes the KNX side's request straight on to this project's subscribers, with the
            // same sender and arguments.
            AutoEnumKNXColMainHandler(sender, e);
        }
        public  override bool WiringDiagramAllowed()
        {
            return true;
        }

        public override bool HasS700ProjectAvailable => true;

        public override void ApplyRestrictions(Control frmInternal, Control frmExternal, DiscoveredDevice device)
        {
            // Called with the discovered device, so a 700 Series platform or a matching
            // application id can switch BACnet descriptions on.
            mInternal.BacDescriptionAllowed = IsBacDescriptionAllowed(device);
        }
        /// <summary>
        /// Returns true for a device whose Platform is exactly "700 Series". Otherwise it asks
        /// CheckBACDescriptionRestriction without the licence check, discarding its message. For
        /// example, a connected device with another platform and an application id other than
        /// IBOX_BAC_KNX_D gives false.
        /// </summary>
        private bool IsBacDescriptionAllowed(DiscoveredDevice device)
        {
            if(device != null && device.Platform == "700 Series")
            {
                return true;
            }
            if (CheckBACDescriptionRestriction(device, out _))
            {
                return true;
            }
            return false;
        }
        /// <summary>
        /// Has three outcomes. With checkLicence set, a device given, and descriptions allowed,
        /// included and extended, it checks the licence number. Without checkLicence and with a
        /// connected device, only the IBOX_BAC_KNX_D application id passes. Every other
        /// combination, including a null device, returns true with an empty message.
        /// </summary>
        internal override bool CheckBACDescriptionRestriction(DiscoveredDevice connectedDevice, out string message, bool checkLicence = false)
        {
            message = "";
            if (checkLicence && connectedDevice != null && mInternal.BacDescriptionAllowed && mInternal.IncludeBACDescription && mInternal.HasExtendedBACDescription)
            {
                // A licence text that isn't an integer, for example an empty string, is not
                // limited here and passes.
                if (!int.TryParse(connectedDevice.AppLicense, out int maxLic))
                {
                    return true;
                }
                // Licences up to 1200 pass. For example "3000" gives 3000 > 1200, which sets the
                // licence message and returns false; "1200" returns true.
                if (maxLic > 1200)
                {
                    message = Projects.Internal_BAC.Resources.error_bacDescriptionLicence;
                    return false;
                }
            }
            else if (!checkLicence && connectedDevice != null && connectedDevice.IsConnected)
            {
                // AppId is converted to an integer and compared with the enum's numeric value, so
                // a string or numeric id both work if they convert.
                if (Convert.ToInt32(connectedDevice.AppId) == (int)AppId.IBOX_BAC_KNX_D)
                {
                    return true;
                }
                return false;
            }
            return true;
        }

        public override void ParseInternalProtocol(XmlNode node)
        {
           mInternal.ParseProtocolXML(node);
        }

        public override void ParseExternalProtocol(XmlNode node)
        {
            mExternal.ParseProtocolXML(node);
        }
        public override void ParseExtraProtocol(XmlNode node)
        {
            // Reads the ProtocolType attribute. A node without that attribute throws here, because
            // the indexer gives null before Value is read.
            String tipo = node.Attributes["ProtocolType"].Value.ToString();
            switch (tipo)
            {
                case "MBS":
                    // A new instance is created first, so values from a Modbus configuration
                    // loaded earlier are not merged with the parsed ones. ASCII and any unknown
                    // type leave mExtraMBS as it is.
                    mExtraMBS = new InternalMbs(true, true);
                    mExtraMBS.ParseProtocolXML(node);
                    break;
                case "ASCII":
                    break;
            }
        }

        public override XmlElement GetInternalXMLNode(ref XmlElement node, XmlDocument xDoc)
        {
            return mInternal.GetXMLProtocol(node, xDoc);
        }

        public override XmlElement GetExternalXMLNode(ref XmlElement node, XmlDocument xDoc)
        {
            return mExternal.GetXMLProtocol(node, xDoc);
        }
        public override XmlElement GetExtraXMLNode(ref XmlElement node, XmlDocument xDoc)
        {
            // Always serialises the Modbus object, whether or not the extra protocol is selected.
            return mExtraMBS.GetXMLProtocol(node, xDoc);
        }

        /// <summary>
        /// Maps the BACnet section of a version 4 INI file onto mInternal. Fields that file doesn't
        /// hold get fixed defaults. Any exception, such as a missing or non-numeric Device or Port
        /// value making the conversions fail, is logged, and the method reports PARSE_INT_PROTOCOL
        /// and returns false.
        /// </summary>
        public override bool ParseInternalProtocolFromV4(JalvirixIni iniFile, string signalsFile,  string externalName, out ProjectErrorV4 error)
        {
            error = ProjectErrorV4.OK;
            try
            {
                mInternal.DeviceName = iniFile.IniReadValue("BACNET", "DevName", "");
                mInternal.Media = true;
                // The AutoBacName flag is read from the section named by externalName, not from
                // the BACNET section. Any value containing the character 1, such as "1" or "10",
                // counts as true.
                mInternal.AutoBacName = iniFile.IniReadValue(externalName, "AutoBacName", "").Contains("1");
                mInternal.Password = "admin";
                // Convert.ToInt32 of the empty default throws FormatException, so a missing Device
                // key ends the import through the catch block.
                mInternal.DeviceInstance = Convert.ToInt32(iniFile.IniReadValue("BACNET", "Device", ""));
                mInternal.UdpPort = Convert.ToUInt16(iniFile.IniReadValue("BACNET", "Port", ""));
                // These fields have no v4 source and are fixed: not a foreign device, a 300
                // registration TTL, 127 max masters, one info frame, MAC 1 and baud rate index 0.
                mInternal.IsForeignDevice = false;
                mInternal.BbmdIP = "1.1.1.1";
                mInternal.RegistrationTTL = 300;
                mInternal.IsBBMD = iniFile.IniReadValue("BACNET", "EnableBBMD", "").Contains("1");
                mInternal.MaxMasters = 127;
                mInternal.MaxInfoFrames = 1;
                mInternal.MacAddress = 1;
                mInternal.Baudrate = 0;
                // Reads the objects last, after the device settings are in place, from the signals
                // file and the external section name.
                mInternal.ParseBACObjectsFromV4(signalsFile, externalName);
            }
            catch (Exception e)
            {
                error = ProjectErrorV4.PARSE_INT_PROTOCOL;
                SessionLog.WriteError("Error parsing int protocol",e);
                return false;
            }
            return true;
        }

        public override bool ParseExternalProtocolFromV4(JalvirixIni iniFile, string signalsFile, string externalName, out List<ConversionV4> conversions,out ProjectErrorV4 error)
        {
            // This project needs no v4 conversions, so the list is always null, also on success.
            conversions = null;
            error = ProjectErrorV4.OK;
            try
            {
                // The physical address string, for example "1.1.1", is converted by the KNX
                // helper; a failure there is caught below and reported as PARSE_EXT_PROTOCOL.
                mExternal.PhysicalAddress = JalvirixKnx.ConvertStringToPhysicalKNXAddress(iniFile.IniReadValue("KNX", "PhyAdd", ""));
                // Fixed values, because the v4 file is not read for the three keys.
                mExternal.Key1 = "0001";
                mExternal.Key2 = "0002";
                mExternal.Key3 = "0003";
                // KNX objects are built from the BACnet-formatted v4 signals file, so they line up
                // by position with the objects ParseBACObjectsFromV4 creates.
                mExternal.ParseKNXObjectsFromBACV4(signalsFile);
            }
            catch (Exception e)
            {
                error = ProjectErrorV4.PARSE_EXT_PROTOCOL;
                SessionLog.WriteError("Error on parse ext protocol",e);
                return false;
            }
            return true;
        }

        public override bool CreateInternalXBLNode(out XblNode internalNode, out string messageError)
        {
            return mInternal.CreateInternalXBLNode(out internalNode, out messageError);
        }

        public override bool CreateExternalXBLNode(out XblNode externalNode, out string messageError)
        {
            return mExternal.CreateExternalXBLNode(out externalNode, out messageError);
        }
        public override bool CreateExtraXBLNode(out XblNode extraNode, out string messageError)
        {
            // The Modbus extra side uses the internal-style XBL builder of InternalMbs.
            return mExtraMBS.CreateInternalXBLNode(out extraNode, out messageError);
        }
        public override bool ExtraProtocolEnabled()
        {
            // The Modbus extra tab is always offered for this gateway.
            return true;
        }

        /// <summary>
        /// Prepares the enabled object tables that the XBL builders read. With the Modbus extra
        /// protocol selected it takes the linked three-way path; otherwise it pairs BACnet and KNX
        /// directly. Any exception is logged and turned into the generic pre-XBL error with a false
        /// return.
        /// </summary>
        public override bool PreXBLActions(out string messageError)
        {
            messageError = "";
            try
            {
                if (InternalExtraProtocol == InternalExtra_Protocol.MBS)
                {
                    PreXBLActionsWithExtra();
                }
                else
                {
                    // The enabled lists are rebuilt from scratch on every export, so objects
                    // switched off since the last export drop out.
                    mInternal.EnabledBacObjects = new List<BACNetSrvObject>();
                    mExternal.EnabledKnxObjects = new List<KnxComObject>();
                    for (int i = 0; i < mInternal.BacObjects.Count; i++)
                    {
                        // Only the BACnet Active flag selects a signal here; the KNX object at the
                        // same index is taken along with it.
                        if (mInternal.BacObjects[i].Active)
                        {
                            // ExternalID is the object's position in the enabled list before
                            // sorting, for example 0, 1, 2 for the first three active objects, so
                            // each BACnet entry still points at its KNX partner after the sort
                            // below.
                            var objectToExport = new BACNetSrvObject(mInternal.BacObjects[i])
                            {
                                ExternalID = (short)mInternal.EnabledBacObjects.Count
                            };
                            mInternal.EnabledBacObjects.Add(objectToExport);
                            mExternal.EnabledKnxObjects.Add(mExternal.KnxObjects[i]);
                        }
                    }
                    // Sorting by ObjectID breaks the positional pairing with EnabledKnxObjects,
                    // which is why the original position was kept in ExternalID.
                    mInternal.EnabledBacObjects = mInternal.EnabledBacObjects.OrderBy(x => x.ObjectID).ToList();
                    mInternal.FillBacOnbjectAuxTable();
                    // Gives each KNX object the index of its BACnet partner in the ObjectID table.
                    // Example: active objects at positions 0 and 1 with ObjectIDs 5 and 2 sort to
                    // [2, 5]. If the aux table lists them in that order, entry 0 carries
                    // ExternalID 1, so EnabledKnxObjects[1] gets ExternalID 0, and
                    // EnabledKnxObjects[0] gets 1.
                    for (int i = 0; i < mInternal.BacObjectIdTable.Count; i++)
                    {
                        var bacCfgID = mInternal.BacObjectIdTable[i].ExternalID;
                        // Table entries with ExternalID -1 have no KNX partner and are skipped.
                        if (bacCfgID != -1)
                        {
                            var objectToExport = new KnxComObject(mExternal.EnabledKnxObjects[bacCfgID])
                            {
                                ExternalID = (short)i
                            };
                            mExternal.EnabledKnxObjects[bacCfgID] = objectToExport;
                        }
                    }
                    // The counter is reset so that procedure ids generated by the alarm and fault
                    // tables begin from zero on every export.
                    mInternal.ProcIdGenerator = 0;
                    mInternal.CreateAlarmFaultTables();
                    // Runs after the remapping, so the conversion and state tables are built from
                    // the enabled lists in their exported order.
                    CreateConversionsTable();
                    mInternal.CreateStatesTable();
                }
            }
            catch (Exception e)
            {
                SessionLog.WriteError(e);
                messageError = Resources.error_preXBLActions;
                return false;
            }
            return true;
        }


        /// <summary>
        /// Three-way variant of the pre-XBL step. Each active BACnet object gets a KNX partner and
        /// a generated Modbus object, link table entries tie the three sides together, and the
        /// Modbus objects end up sorted by register address. The order matters: conversion ids must
        /// exist before they are copied to Modbus, and the link table must exist before the
        /// ObjectID remapping looks rows up in it.
        /// </summary>
        internal void PreXBLActionsWithExtra()
        {
            mInternal.EnabledBacObjects = new List<BACNetSrvObject>();
            mExternal.EnabledKnxObjects = new List<KnxComObject>();
            mExtraMBS.MbsObjects = new List<MbsObject>();
            mExtraMBS.EnabledMbsObjects = new List<MbsObject>();
            // A fresh link table is created so no links from an earlier export remain.
            ProjectLinkTable = new LinkTable();
            // Next Modbus register address for generated objects.
            int addrCounter = 0;
            for (int i = 0; i < mInternal.BacObjects.Count; i++)
            {
                if (mInternal.BacObjects[i].Active)
                {
                    var objectToExport = new BACNetSrvObject(mInternal.BacObjects[i])
                    {
                        ExternalID = (short)mInternal.EnabledBacObjects.Count
                    };
                    mInternal.EnabledBacObjects.Add(objectToExport);
                    mExternal.EnabledKnxObjects.Add(mExternal.KnxObjects[i]);

                    // The Modbus object is created from the BACnet object at the current register
                    // address, so both sides describe the same signal.
                    var secondColObject = mExtraMBS.CreateMBSObjectExtra(mInternal.BacObjects[i], addrCounter);
                    mExtraMBS.EnabledMbsObjects.Add(secondColObject);

                    // A 32-bit format takes two registers. Example with three active objects:
                    // FormatExtra 1 gives addresses 0, 2 and 4; any other format gives 0, 1 and 2.
                    if(mExtraMBS.FormatExtra == 1) //32 bits counter
                    {
                        addrCounter++;
                    }
                    addrCounter++;
                }
            }
            // Fills ConversionID on the enabled BACnet and KNX objects, which the loop below and
            // CreateLinkTables read.
            CreateConversionsTable();

            // EnabledMbsObjects and EnabledBacObjects were filled in the same loop, so index i is
            // the same signal on both; the Modbus object takes its BACnet partner's conversion id.
            for (int i = 0; i < mInternal.EnabledBacObjects.Count; i++)
            {
                var objectToExport = new MbsObject(mExtraMBS.EnabledMbsObjects[i])
                {
                    ConversionID = mInternal.EnabledBacObjects[i].ConversionID
                };
                mExtraMBS.EnabledMbsObjects[i] = objectToExport;
            }
            // Link items are created while the lists are still in their original enabled order, so
            // each object's ExternalID becomes a link table row.
            CreateLinkTables();

            mInternal.EnabledBacObjects = mInternal.EnabledBacObjects.OrderBy(x => x.ObjectID).ToList();
            mInternal.FillBacOnbjectAuxTable();
            // For every aux table entry with a partner, the link rows of its KNX and Modbus
            // partners are looked up through the BACnet object's link id. Each row is then updated
            // with that partner's config id and the entry's index i, so the links follow the
            // ObjectID order.
            for (int i = 0; i < mInternal.BacObjectIdTable.Count; i++)
            {
                var bacCfgID = mInternal.BacObjectIdTable[i].ExternalID;
                if (bacCfgID != -1)
                {
                    var knxRow = ProjectLinkTable.GetLinkItem(mInternal.BacObjectIdTable[i].ExternalID, 1);
                    var configIdKnx = mExternal.EnabledKnxObjects[knxRow.IdxExternal].ExternalID;
                    ProjectLinkTable.UpdateLinkTable(configIdKnx, i);
                    var mbsRow = ProjectLinkTable.GetLinkItem(mInternal.BacObjectIdTable[i].ExternalID, 2);
                    var configIdMBS = mExtraMBS.EnabledMbsObjects[mbsRow.IdxExternal].ExternalID;
                    ProjectLinkTable.UpdateLinkTable(configIdMBS, i);
                }
            }
            // OrderBy is a stable sort, so sorting by Bit and then by Address leaves the list
            // ordered by Address, with objects that share an address kept in Bit order.
            mExtraMBS.EnabledMbsObjects = mExtraMBS.EnabledMbsObjects.OrderBy(x => x.Bit).ToList();
            mExtraMBS.EnabledMbsObjects = mExtraMBS.EnabledMbsObjects.OrderBy(x => x.Address).ToList();
            mInternal.CreateAlarmFaultTables();
            mInternal.CreateStatesTable();

            // The working Modbus list is emptied after export; only EnabledMbsObjects keeps the
            // generated objects.
            mExtraMBS.MbsObjects.Clear();
        }

        /// <summary>
        /// Gives every enabled object on all three sides two link table items and replaces its
        /// ExternalID with the id returned by the first call. BACnet objects register through side
        /// 1 and side 2, KNX through side 0 and side 2, and Modbus through side 0 and side 1. In
        /// some calls a fixed 255 is passed in place of the object's conversion id. The table is
        /// cleared first, so calling this twice does not double the items.
        /// </summary>
        private void CreateLinkTables()
        {
            ProjectLinkTable.ClearTable();
            for (int i= 0; i < mInternal.EnabledBacObjects.Count; i++)
            {
                BACNetSrvObject objectToExport = new BACNetSrvObject(mInternal.EnabledBacObjects[i])
                {
                    UseLinkTables = true
                };
                // The id returned here replaces the BACnet object's enabled-list position in
                // ExternalID, and from then on it is used as a link row.
                int newExternalID = ProjectLinkTable.CreateNewLinkItem(1,objectToExport.ExternalID,objectToExport.ConversionID, false);
                ProjectLinkTable.CreateNewLinkItem(2, objectToExport.ExternalID, 255, true);
                objectToExport.ExternalID = newExternalID;
                mInternal.EnabledBacObjects[i] = objectToExport;
            }
            for (int i = 0; i < mExternal.EnabledKnxObjects.Count; i++)
            {
                KnxComObject objectToExport = new KnxComObject(mExternal.EnabledKnxObjects[i])
                {
                    UseLinkTables = true
                };
                // The returned id is cast to short for the KNX object's ExternalID, so it must fit
                // in a short.
                var newExternalID = (short)ProjectLinkTable.CreateNewLinkItem(0, objectToExport.ExternalID, objectToExport.ConversionID, false);
                ProjectLinkTable.CreateNewLinkItem(2, objectToExport.ExternalID, objectToExport.ConversionID, true);
                objectToExport.ExternalID = newExternalID;
                mExternal.EnabledKnxObjects[i] = objectToExport;
            }

            for (int i = 0; i < mExtraMBS.EnabledMbsObjects.Count; i++)
            {
                MbsObject objectToExport = new MbsObject(mExtraMBS.EnabledMbsObjects[i])
                {
                    UseLinkTables = true
                };
                // Modbus objects pass 255 as the conversion on their first link item and their own
                // ConversionID on the second.
                var newExternalID = (short)ProjectLinkTable.CreateNewLinkItem(0, objectToExport.ExternalID, 255, false);
                ProjectLinkTable.CreateNewLinkItem(1, objectToExport.ExternalID, objectToExport.ConversionID, true);
                objectToExport.ExternalID = newExternalID;
                mExtraMBS.EnabledMbsObjects[i] = objectToExport;
            }
        }


        /// <summary>
        /// Creates the table with the conversions that are actually used in the project.
        /// </summary>
        private void CreateConversionsTable()
        {
            try
            {
                ActiveConversions = new List<Conversion>();
                ActiveMappings = new List<RemapLut>();
                // The BACnet side is added first and the KNX side after it, both into the same
                // ActiveConversions list built from the project's filters and operations. If
                // either call throws, the error is only logged, and the list keeps whatever was
                // added before the failure.
                mInternal.CreateConversionsTable(mFilters, mOperations, ActiveConversions);
                mExternal.CreateConversionsTable(mFilters, mOperations, ActiveConversions);
            }
            catch (Exception e)
            {
                SessionLog.WriteError(e);
            }
        }

        /// <summary>
        /// Creates the table with the States Text that are being used in the project.
        /// </summary>
        private void CreateStatesTable()
        {
            // Keeps only the state tables that some enabled object uses, in ascending table order,
            // then renumbers each object's LutIndex to its position in the shorter list. Example:
            // with four tables where objects use 1 and 3, luts is [1, 3], EnabledMultiStateValues
            // is [table 1, table 3], and LutIndex 3 becomes 1 and 1 becomes 0.
            List<int> luts = new List<int>();
            mInternal.EnabledMultiStateValues = new List<MultiStatesConfigObject>();
            for(int i=0; i < mInternal.MultiStateValues.Count; i++)
            {
                for(int j=0; j < mInternal.EnabledBacObjects.Count; j++)
                {
                    if(mInternal.EnabledBacObjects[j].LutIndex == i)
                    {
                        luts.Add(i);
                        break;
                    }
                }
            }
            foreach (int lutUsed in luts)
            {
                mInternal.EnabledMultiStateValues.Add(mInternal.MultiStateValues[lutUsed]);
            }
            // Objects with LutIndex -1, or an index not found in luts, are left as they are.
            for (int i = 0; i < mInternal.EnabledBacObjects.Count; i++)
            {
                if (luts.Contains(mInternal.EnabledBacObjects[i].LutIndex))
                {
                    BACNetSrvObject objectToExport = new BACNetSrvObject(mInternal.EnabledBacObjects[i])
                    {
                        LutIndex = luts.IndexOf(mInternal.EnabledBacObjects[i].LutIndex)
                    };
                    mInternal.EnabledBacObjects[i] = objectToExport;
                }
            }
        }

        public override bool PostXBLActions(out string messageError)
        {
            messageError = "";
            try
            {
                // Restores ConfigID order on BacObjects after export.
                mInternal.BacObjects = mInternal.BacObjects.OrderBy(x => x.ConfigID).ToList();
                return true;
            }
            catch(Exception e)
            {
                SessionLog.WriteError(e);
                messageError = Resources.error_postXBLActions;
                return false;
            }
        }

        public override bool CheckProjectAfterXblActions(out string messageError)
        {
            bool allOK = false;
            // Evaluated left to right: when the BACnet check fails, the KNX check is skipped and
            // the BACnet message is returned. When the BACnet check passes, the KNX check's
            // message overwrites it.
            if (mInternal.CheckObjectsAfterXblActions(out messageError) && mExternal.CheckObjectsAfterXblActions(out messageError))
            {
                allOK = true;
            }
            return allOK;
        }

        private void UpdateSignals(object sender, EventArgs e)
        {
            // Sender is replaced by an empty string, so subscribers can't tell which protocol
            // asked for the refresh.
            UpdateSignalsGridView("", e);
        }
        private void UpdateThisSignal(object sender, EventArgs e)
        {
            // The sender must be a CellModificationModel, which is passed on to subscribers; any
            // other sender type throws InvalidCastException.
            CellModificationModel cMM = (CellModificationModel)sender;
            UpdateThisSignalGridView(cMM, e);
        }

        private void UpdateNeedSaveProtocol(object sender, EventArgs e)
        {
            UpdateNeedSave("", e);
        }
        #region Signals Tab Specific Methods
        /// <summary>
        /// Recomputes the KNX flag cells of one grid row from the BACnet type currently selected in
        /// that row, then locks or unlocks the name cell according to AutoBacName.
        /// </summary>
        public override DataGridViewRow CheckThisRowSpecific(DataGridViewRow dataGridViewRow, int indexChanged, int rowIndex=-1)
        {
            // The config id column holds a one-based value; subtracting one gives the index into
            // BacObjects, for example "7" gives index 6.
            int cfgIndex = Convert.ToInt32(dataGridViewRow.Cells[InternalBacNet._COL_CONFIGID].Value) - 1;
            BacnetType typeIndex = JalvirixBACnet.ParseBacType(dataGridViewRow.Cells[mInternal.COL_BACTYPE].Value.ToString());

            // A separate object built from the stored one but with the row's type, so the
            // read/write mode matches the new type while the stored object keeps its old type.
            var tempBacObject = new BACNetSrvObject(mInternal.BacObjects[cfgIndex])
            {
                TypeIndex = typeIndex
            };
            ConvReadWrite rwMode = tempBacObject.GetRwMode();
            // KNX flag column numbers are local to the KNX side, so each is shifted by the BACnet
            // column count. The last argument is true only when the edited column is the BACnet
            // type column.
            JalvirixKnx.UpdateFlagsValueFromRWObject(dataGridViewRow, rwMode, mExternal.COL_R + mInternal.ColumnsCount, mExternal.COL_T + mInternal.ColumnsCount, mExternal.COL_W + mInternal.ColumnsCount, mExternal.COL_U + mInternal.ColumnsCount, mExternal.COL_RI + mInternal.ColumnsCount,indexChanged== mInternal.COL_BACTYPE);
            // With automatic naming the name is generated, so the name cell is made read-only;
            // otherwise it stays editable.
            if (mInternal.AutoBacName)
            {
                dataGridViewRow.Cells[mInternal.COL_BACNAME].ReadOnly = true;
            }
            else
            {
                dataGridViewRow.Cells[mInternal.COL_BACNAME].ReadOnly = false;
            }
            return dataGridViewRow;
        }

        /// <summary>
        /// Same type-based read/write mode as CheckThisRowSpecific, but handed to the KNX side
        /// instead of written into row cells.
        /// </summary>
        public override void GetRwSignalMode(DataGridViewRow dataGridViewRow)
        {
            int cfgIndex = Convert.ToInt32(dataGridViewRow.Cells[InternalBacNet._COL_CONFIGID].Value) - 1;
            BacnetType typeIndex = JalvirixBACnet.ParseBacType(dataGridViewRow.Cells[mInternal.COL_BACTYPE].Value.ToString());

            var tempBacObject = new BACNetSrvObject(mInternal.BacObjects[cfgIndex])
            {
                TypeIndex = typeIndex
            };
            ConvReadWrite rwMode = tempBacObject.GetRwMode();
            mExternal.SetRwProject(rwMode);
        }
        /// <summary>
        /// Builds one row per object: BACnet cells, then KNX cells at the same index, then the
        /// conversion text and button cells. On any exception it returns false with a null row list
        /// and the error text.
        /// </summary>
        public override bool PopulateSignalsGridView(out List<DataGridViewRow> rows, out string errorMessage)
        {
            List<DataGridViewRow> dataGridViewRowsList = new List<DataGridViewRow>();

            try
            {
                for (int i = 0; i < mInternal.BacObjects.Count; i++)
                {
                    DataGridViewRow dataGridViewRow = new DataGridViewRow();
                    mInternal.PopulateRow(ref dataGridViewRow, i, null);
                    mExternal.PopulateRow(ref dataGridViewRow, i);
                    PopulateExtraParameters(ref dataGridViewRow, i);

                    foreach (DataGridViewCell cell in dataGridViewRow.Cells)
                    {
                        // When the second cell of the row converts to true, every cell of the row
                        // gets a white background; other rows keep the default style.
                        if (Convert.ToBoolean(dataGridViewRow.Cells[1].Value))
                        {
                            cell.Style.BackColor = Color.White;
                        }
                    }

                    dataGridViewRowsList.Add(dataGridViewRow);
                    // Called after the row has been added to the list, with the object index, so
                    // the base class can change how it is shown.
                    ApplyRowVisualization(dataGridViewRow,i);
                }
            }
            catch (Exception e)
            {
                errorMessage = Resources.message_errorDataGrid + e.Message;
                SessionLog.WriteError(errorMessage, e);
                rows = null;
                return false;
            }

            rows = dataGridViewRowsList;
            errorMessage = "";

            return true;
        }

        /// <summary>
        /// Like PopulateSignalsGridView, but each row ends with the Modbus summary cells instead of
        /// the conversion cells.
        /// </summary>
        public override List<DataGridViewRow> PopulateSummaryGridView()
        {
            List<DataGridViewRow> dataGridViewRowsList = new List<DataGridViewRow>();

            try
            {
                for (int i = 0; i < mInternal.BacObjects.Count; i++)
                {
                    DataGridViewRow dataGridViewRow = new DataGridViewRow();
                    mInternal.PopulateRow(ref dataGridViewRow, i, null);
                    mExternal.PopulateRow(ref dataGridViewRow, i);
                    mExtraMBS.PopulateExtraRow(ref dataGridViewRow, i);

                    // A row is kept only if it has exactly one cell for every BACnet, KNX and
                    // Modbus column; rows of any other length are dropped from the summary.
                    if (dataGridViewRow.Cells.Count == (mInternal.ColumnsCount + mExternal.ColumnsCount + mExtraMBS.ColumnsCount))
                    {
                        foreach (DataGridViewCell cell in dataGridViewRow.Cells)
                        {
                            if (Convert.ToBoolean(dataGridViewRow.Cells[1].Value))
                            {
                                cell.Style.BackColor = Color.White;
                            }
                        }
                        dataGridViewRowsList.Add(dataGridViewRow);
                    }
                }
            }
            catch (Exception e)
            {
                // On failure the error is logged and shown, and an empty list is returned, so the
                // summary shows no rows instead of a partial set.
                SessionLog.WriteError(Resources.message_errorDataGrid, e);
                MetroMessageBox.Show(Application.OpenForms[0], Resources.message_errorDataGrid + e.Message, "", MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
                dataGridViewRowsList.Clear();
            }

            return dataGridViewRowsList;
        }

        /// <summary>
        /// Appends two cells: a text cell with the conversion string and a text-button cell that
        /// opens the conversion dialog. SaveConversionsFromRow reads the second-to-last cell, and
        /// the button reads the cell left of itself, so both cells must stay last and in this
        /// order.
        /// </summary>
        private void PopulateExtraParameters(ref DataGridViewRow row, int i)
        {
            // Starts as the row's build-time index and is captured by the click handler, which
            // overwrites it with the clicked row's config id.
            int idxSelected = i;

            var DGVTextBtn = new DataGridViewTextButtonCell();
            DGVTextBtn.ButtonClickHandler = delegate (object o, TextButtonEventArgs e)
            {
                Control textBtn = (Control)o;
                // Assumes the button's grandparent is the grid and that the first selected cell is
                // the button cell that was clicked.
                DataGridViewCell currCell = ((DataGridView)textBtn.Parent.Parent).SelectedCells[0];
                // The index is read from the row's config id cell at click time, so it follows the
                // object even after rows have been inserted, deleted or moved since the cell was
                // created.
                idxSelected = Convert.ToInt32(currCell.OwningRow.Cells[InternalBacNet._COL_CONFIGID].Value) - 1;
                // The conversion text cell sits directly left of the button column.
                DataGridViewCell textboxCell = ((DataGridView)textBtn.Parent.Parent).Rows[currCell.RowIndex].Cells[currCell.ColumnIndex - 1];
                var selectedInternalServerObject = new ConversionObject(mInternal.BacObjects[idxSelected]);
                var selectedExternalServerObject = new ConversionObject(mExternal.KnxObjects[idxSelected]);

                // The dialog is given the BACnet and KNX objects of this signal, the map tables,
                // the current map index, and whether the object is multistate, which decides
                // whether map selection applies.
                using (var frm = new frmSelectConversion(mFilters, mOperations, selectedInternalServerObject, selectedExternalServerObject, Internal_Protocol.BACNET, External_Protocol.KNX, mInternal.MapTables, mInternal.BacObjects[idxSelected].MapIndex, JalvirixBACnet.ObjectIsMultistate(mInternal.BacObjects[idxSelected])))
                {
                    frm.StartPosition = FormStartPosition.CenterParent;
                    frm.ShowDialog();
                    // Nothing changes when the dialog closes without SaveResults.
                    if (frm.SaveResults)
                    {
                        mInternal.BacObjects[idxSelected] = JalvirixConversion.ReplaceConversions(mInternal.BacObjects[idxSelected], frm.InternalObject, frm.MAPIndex);
                        mExternal.KnxObjects[idxSelected] = JalvirixConversion.ReplaceConversions(mExternal.KnxObjects[idxSelected], frm.ExternalObject);
                        // The button reads enabled when any filter or operation is set on either
                        // side, or when a map index other than -1 and 255 is chosen for a
                        // multistate object; otherwise the text is cleared and the button shows
                        // "-".
                        if (frm.InternalObject.FilterIDs.Count > 0 || frm.InternalObject.OperationIDs.Count > 0 || frm.ExternalObject.FilterIDs.Count > 0 || frm.ExternalObject.OperationIDs.Count > 0 || (frm.MAPIndex != -1 && frm.MAPIndex != 255 && JalvirixBACnet.ObjectIsMultistate(mInternal.BacObjects[idxSelected])))
                        {
                            textboxCell.Value = JalvirixConversion.CreateStringFromConversions(frm.InternalObject.FilterIDs, frm.InternalObject.OperationIDs, frm.ExternalObject.FilterIDs, frm.ExternalObject.OperationIDs, frm.MAPIndex);
                            e.Text = Resources.text_enabled;
                        }
                        else
                        {
                            textboxCell.Value = "";
                            e.Text = "-";
                        }
                        UpdateNeedSave("", e);
                    }
                }
                // Marks the click as handled after the dialog, whether or not anything was saved.
                e.Handled = true;

            };
            var cfg1 = new DataGridViewTextBoxCell();
            cfg1.Value = "";
            // At build time the button shows enabled when either side has a filter or an
            // operation, or when MapIndex is not -1.
            if (mInternal.BacObjects[idxSelected].FilterIDs.Count != 0 || mInternal.BacObjects[idxSelected].OperationIDs.Count != 0 || mExternal.KnxObjects[idxSelected].FilterIDs.Count != 0 || mExternal.KnxObjects[idxSelected].OperationIDs.Count != 0 || mInternal.BacObjects[idxSelected].MapIndex != -1)
            {
                cfg1.Value = JalvirixConversion.CreateStringFromConversions(mInternal.BacObjects[idxSelected].FilterIDs, mInternal.BacObjects[idxSelected].OperationIDs, mExternal.KnxObjects[idxSelected].FilterIDs, mExternal.KnxObjects[idxSelected].OperationIDs, mInternal.BacObjects[idxSelected].MapIndex);
                DGVTextBtn.Value = Resources.text_enabled;
            }
            else
            {
                DGVTextBtn.Value = "-";
            }

            row.Cells.Add(cfg1);
            row.Cells.Add(DGVTextBtn);
        }

        /// <summary>
        /// Writes an edited grid row back to the objects. The row is split into a BACnet-only row
        /// and a KNX-only row, and each is saved by its protocol. Conversions are then read from
        /// the trailing cells.
        /// </summary>
        public override void UpdateObjectsFromRowInfo(DataGridViewRow oldDataRow, int rowIndex)
        {
            DataGridViewRow dataGridViewRowNew = new DataGridViewRow();
            int idxConfig = Convert.ToInt32(oldDataRow.Cells[InternalBacNet._COL_CONFIGID].Value) - 1;
            // Each cloned cell gets its Value assigned explicitly, so the partial row carries the
            // edited values.
            for (int i = 0; i < mInternal.GetInternalCols().Count; i++)
            {
                DataGridViewCell cell = (DataGridViewCell)oldDataRow.Cells[i].Clone();
                cell.Value = oldDataRow.Cells[i].Value;
                dataGridViewRowNew.Cells.Add(cell);
            }

            mInternal.SaveThisRow(dataGridViewRowNew, idxConfig);

            dataGridViewRowNew = new DataGridViewRow();
            // The KNX part starts right after the BACnet columns and spans GetExternalCols().Count
            // cells.
            for (int i = mInternal.GetInternalCols().Count; i < (mInternal.GetInternalCols().Count + mExternal.GetExternalCols().Count); i++)
            {
                DataGridViewCell cell = (DataGridViewCell)oldDataRow.Cells[i].Clone();
                cell.Value = oldDataRow.Cells[i].Value;
                dataGridViewRowNew.Cells.Add(cell);
            }
            mExternal.SaveThisRow(dataGridViewRowNew, idxConfig);

            SaveConversionsFromRow(oldDataRow, idxConfig);
        }

        /// <summary>
        /// All five values are parsed from the same conversion text cell, second from the end. The
        /// two flags pick the side (true for BACnet, false for KNX) and whether filters or
        /// operations are read. A null value in that cell throws in ToString.
        /// </summary>
        private void SaveConversionsFromRow(DataGridViewRow oldDataRow, int indexCfg)
        {
            mInternal.BacObjects[indexCfg].OperationIDs =
                JalvirixConversion.ConvertStringToConversion(true, false,
                    oldDataRow.Cells[oldDataRow.Cells.Count - 2].Value.ToString());
            mInternal.BacObjects[indexCfg].FilterIDs =
                JalvirixConversion.ConvertStringToConversion(true, true,
                    oldDataRow.Cells[oldDataRow.Cells.Count - 2].Value.ToString());
            mInternal.BacObjects[indexCfg].MapIndex =
                JalvirixConversion.ConvertStringToMapIndex(
                    oldDataRow.Cells[oldDataRow.Cells.Count - 2].Value.ToString());

            mExternal.KnxObjects[indexCfg].OperationIDs =
                JalvirixConversion.ConvertStringToConversion(false, false, oldDataRow.Cells[oldDataRow.Cells.Count - 2].Value.ToString());
            mExternal.KnxObjects[indexCfg].FilterIDs =
                JalvirixConversion.ConvertStringToConversion(false, true, oldDataRow.Cells[oldDataRow.Cells.Count - 2].Value.ToString());
        }

        /// <summary>
        /// Appends a new default signal when indexRow is -1 or the list is empty, and returns its
        /// filled row. Otherwise it inserts a signal after indexRow, re-sorts both lists and
        /// returns an empty row, leaving the grid to be rebuilt.
        /// </summary>
        public override DataGridViewRow CreateNewRow(int indexRow = -1)
        {
            DataGridViewRow newRow;
            if (indexRow == -1 || mInternal.BacObjects.Count==0)
            {
                //Adds a new line at the last row
                mInternal.CreateBacNetObject("",BacnetType.BI,false,-1,255, -1,-1,mInternal.BacObjects.Count,mInternal.BacObjects.Count,false,false,-1,-1);
                // KNX defaults for a new signal: DPT 1.001 switch, no group address, and fixed
                // flag and priority values. The first two arguments are the config id the BACnet
                // object was given.
                mExternal.CreateKNXObject(mExternal.KnxObjects.Count, mExternal.KnxObjects.Count, "1.001: switch", "", true, false, false, true, false, true, 3, 0, 0, null);
                newRow = new DataGridViewRow();
                // Both lists grew by one, so KnxObjects.Count - 1 and BacObjects.Count - 1 name
                // the same new signal.
                mInternal.PopulateRow(ref newRow, mExternal.KnxObjects.Count-1, null);
                mExternal.PopulateRow(ref newRow, mInternal.BacObjects.Count - 1);
                PopulateExtraParameters(ref newRow, mInternal.BacObjects.Count - 1);
            }
            else
            {
                // Config ids after indexRow are shifted by one on both sides to make room for the
                // new one.
                mInternal.IncrementIdxConfig(indexRow, 1);
                mExternal.IncrementIdxConfig(indexRow, 1);

                // The new signal takes the id right after the row's, for example 5 when the row at
                // indexRow has ConfigID 4. The sorts below move it into position in both lists.
                int cfgId = mInternal.BacObjects[indexRow].ConfigID + 1;
                mInternal.CreateBacNetObject("",BacnetType.BI,false,-1,255, -1,-1,cfgId, cfgId, false, false, -1, -1);
                mExternal.CreateKNXObject(cfgId, cfgId, "1.001: switch", "", true, false, false, true, false, true, 3, 0, 0, null);
                mInternal.BacObjects = mInternal.BacObjects.OrderBy(x => x.ConfigID).ToList();
                mExternal.KnxObjects = mExternal.KnxObjects.OrderBy(o => o.ConfigID).ToList();
                newRow = new DataGridViewRow();
            }
            return newRow;
        }
        /// <summary>
        /// Inserts count default signals after indexRow. Example: a row with ConfigID 4 and count 3
        /// creates ids 5, 6 and 7 after the shift. With indexRow -1 nothing is created.
        /// </summary>
        public override void CreateRows(int count, int indexRow = -1)
        {
            if (indexRow != -1)
            {
                mInternal.IncrementIdxConfig(indexRow, count);
                mExternal.IncrementIdxConfig(indexRow, count);
                int bacConfigIdCont = mInternal.BacObjects[indexRow].ConfigID+1;
                for(int i = bacConfigIdCont; i < bacConfigIdCont+count; i++)
                {
                    mInternal.CreateBacNetObject("",BacnetType.BI,false,-1,255, -1,-1,i,i);
                    mExternal.CreateKNXObject(i, i, "1.001: switch", "", true, false, false, true, false, true, 3, 0, 0, null);
                }
                mInternal.BacObjects = mInternal.BacObjects.OrderBy(x => x.ConfigID).ToList();
                mExternal.KnxObjects = mExternal.KnxObjects.OrderBy(o => o.ConfigID).ToList();
            }
        }

        public override void DeleteObject(int index)
        {
            // The same index is removed from both lists so they stay paired, then both sides
            // renumber their config ids.
            mInternal.BacObjects.RemoveAt(index);
            mExternal.KnxObjects.RemoveAt(index);
            mInternal.ReorderIdxConfigs();
            mExternal.ReorderIdxConfigs();
        }

        public override int ModifyObjectsPosition(int index, SignalsMove move)
        {
            this.MoveRowByOne(index, move);
            // The move is one step, so the count reported is always 1.
            return 1; //Row has been moved
        }

        private void MoveRowByOne(int index, SignalsMove move)
        {
            mInternal.MoveRowByOne(index, move);
            mExternal.MoveRowByOne(index, move);
        }

#endregion

#region Check Project Functions
        /// <summary>
        /// Checks run in a fixed order and stop at the first failure: at least one enabled object,
        /// BACnet parameters, the KNX flag, licence limits, then per-object checks. firstError must
        /// be -1 on entry, because success is judged by whether CheckObjects left it at -1. On
        /// success errorMessage holds CheckObjects' "0".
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
            if (!CheckKNXParams)
            {
                error = ErrorCheckProject.GENERAL;
                errorMessage = Protocols.KNX.Resources.error_params;
                return false;
            }
            // CheckLicense fills and checks the enabled lists of both sides.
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
            else
            {
                error = ErrorCheckProject.SIGNAL;
                return false;
            }
        }


        /// <summary>
        /// Counts only signals active on the BACnet side and enabled on the KNX side, builds them
        /// into the enabled lists and lets each side check its own limits. The lists are cleared
        /// only on success; after a failure they still hold the signals that were counted.
        /// </summary>
        public bool CheckLicense(out string errorMessage)
        {
            mInternal.EnabledBacObjects = new List<BACNetSrvObject>();
            mExternal.EnabledKnxObjects = new List<KnxComObject>();
            for (int i = 0; i < mInternal.BacObjects.Count; i++)
            {
                if (mInternal.BacObjects[i].Active && mExternal.KnxObjects[i].Enabled)
                {
                    // ExternalID is the position in the enabled list, for example 0 for the first
                    // signal that passes.
                    mInternal.EnabledBacObjects.Add(new BACNetSrvObject(mInternal.BacObjects[i]) { ExternalID = mInternal.EnabledBacObjects.Count });
                    mExternal.EnabledKnxObjects.Add(mExternal.KnxObjects[i]);
                }
            }
            if (!mInternal.CheckLicense(out errorMessage))
            {
                return false;
            }
            if (!mExternal.CheckLicense(out errorMessage))
            {
                return false;
            }
            mInternal.EnabledBacObjects.Clear();
            mExternal.EnabledKnxObjects.Clear();
            errorMessage = "";
            return true;
        }
        /// <summary>
        /// Creates the new array with the different address.
        /// </summary>
        private void MountGroupAddressesObject()
        {
            // Collects the group addresses used by the enabled KNX objects, sending and listening,
            // with no repeated address values. When several objects share an address, the first
            // GroupAddress object found is kept; the result is sorted by address.
            List<GroupAddress> gaList = new List<GroupAddress>();
            foreach (KnxComObject knxObject in mExternal.EnabledKnxObjects)
            {
                if (!gaList.Exists(x => x.Address == knxObject.SendingGA.Address))
                {
                    gaList.Add(knxObject.SendingGA);
                }
                foreach (GroupAddress ga in knxObject.ListeningGAList)
                {
                    if (!gaList.Exists(x => x.Address == ga.Address))
                    {
                        gaList.Add(ga);
                    }
                }
            }
            mExternal.GroupAddresses = gaList.OrderBy(o => o.Address).ToList();
        }

        /// <summary>
        /// Creates the new array of Assotiations depending on the objects.
        /// </summary>
        private void MountAssociationsObject()
        {
            // Builds the association list from scratch for the enabled KNX objects, one per
            // sending address and one per listening address; CreateAssociation drops repeats.
            // GroupAddresses must already be filled, because associations point into it.
            mExternal.Associations = new List<Association>();
            for (int i = 0; i < mExternal.EnabledKnxObjects.Count; i++)
            {
                CreateAssociation((short)i, mExternal.EnabledKnxObjects[i].SendingGA.Address);
                foreach (GroupAddress ga in mExternal.EnabledKnxObjects[i].ListeningGAList)
                {
                    CreateAssociation((short)i, ga.Address);
                }
            }
        }

        /// <summary>
        /// Creates the Association between the diferent table.
        /// </summary>
        /// <param name="configID">Configuration object ID.</param>
        /// <param name="address">KNX address.</param>
        private void CreateAssociation(short configID, ushort address)
        {
            short idx = 0;
            // Both indexes are stored one-based. Example: with GroupAddresses sorted as [10, 20]
            // and object 0 sending to 20, the association gets AddressIndex 2 and GroupObjectIndex
            // 1. An address missing from the list gives FindIndex -1 and so AddressIndex 0.
            idx = (short)mExternal.GroupAddresses.FindIndex(x => x.Address == address);
            Association asc = new Association
            {
                AddressIndex = (short)(idx + 1),
                GroupObjectIndex = (short)(configID + 1)
            };
            // An association with the same address and object indexes is added only once, which
            // covers an object listening on its own sending address.
            if (!mExternal.Associations.Exists(x => x.AddressIndex == asc.AddressIndex && x.GroupObjectIndex == asc.GroupObjectIndex))
            {
                mExternal.Associations.Add(asc);
            }
        }
#endregion

#region Required for Read DataGridView
        /// <summary>
        /// Only columns strictly past the BACnet column count are passed to the KNX side, shifted
        /// to its own numbering; for example, with 10 BACnet columns, column 13 becomes KNX column
        /// 3. Other columns get a two-space string.
        /// </summary>
        public override string GetButtonValue(object value, int columnIndex)
        {
            string newValue = "  ";
            string st = (string)value;
            if (columnIndex > mInternal.ColumnsCount)
            {
                newValue = mExternal.GetNextFlagValue(st, (columnIndex - mInternal.ColumnsCount));
            }
            return newValue;
        }
        public override bool CheckWriteEnabledInternal(int index)
        {
            return mInternal.GetWriteEnabled(index);
        }

        public override bool CheckWriteEnabledExternal(int index)
        {
            return mExternal.GetWriteEnabled(index);
        }
        #endregion

        /// <summary>
        /// Shows the BACnet instance auto-numbering button, subscribes this project to the naming,
        /// instance and KNX auto-numbering events, and sets the checkbox from AutoBacName.
        /// </summary>
        public override Signals_Tab_Utils GetSpecificSignalsHandlers(Signals_Tab_Utils stuControl)
        {
            stuControl.b_autoEnumBacInstance.Visible = true;
            stuControl.AutoBacNameEnabledChanged += UpdateAutoBacName;
            stuControl.AutoEnumBacInstance += AutoEnumBacInstance;
            stuControl.cb_autoBacName.Checked = mInternal.AutoBacName;

            stuControl.AutoEnumKNX += AutoEnumKNX;
            return stuControl;
        }

        /// <summary>
        /// Function to do extra processes after modifying a row from signals tab
        /// </summary>
        /// <returns>True -> Modified a value that will require a Grid Update</returns>
        ///         False -> Not modified any value, will not require an Update
        /// 
        public override bool RowModificationPostActions(out string changeMessage, Signals_Tab_Utils control = null)
        {
            // Checks run in order, and the first change found returns true with its message. Names
            // are regenerated first when automatic naming is on; trend logs are checked next, and
            // schedules only when the trend logs didn't change.
            changeMessage = "";
            if (mInternal.AutoBacName)
            {
                mInternal.UpdateBacName(true);
            }
            if (mInternal.TrendLogs.Count > 0)
            {
                if (mInternal.UpdateTrendLogsConfig(mInternal.TrendLogs, mInternal.BacObjects))
                {
                    changeMessage = Protocols.BAC.Internal.Resources.message_trendLogsModified;
                    return true;
                }
            }
            if (mInternal.Schedules.Count > 0)
            {
                if (mInternal.UpdateSchedulesConfig(mInternal.Schedules, mInternal.BacObjects))
                {
                    changeMessage = Protocols.BAC.Internal.Resources.message_schedulesModified;
                    return true;
                }
            }
            return false;
        }


        /// <summary>
        /// The sender must be the checkbox. Its state is stored and names are regenerated with that
        /// state, then the project is marked as needing a save.
        /// </summary>
        public void UpdateAutoBacName(object sender, EventArgs e)
        {
            CheckBox control = (CheckBox)sender;

            mInternal.AutoBacName = control.Checked;
            if (control.Checked)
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
            // Starting index and step come from the sender, which must be an AutoEnumStruct.
            var autoEnumStruct = (AutoEnumStruct)sender;
            mInternal.AutoEnumBACInstance(autoEnumStruct.StartIndex, autoEnumStruct.Increment);
            UpdateNeedSave(sender, e);
        }

        public void AutoEnumKNX(object sender, MyEventArgs e)
        {
            var autoEnumStruct = (KnxAutoEnumStruct)sender;
            // The first event argument carries the selected grid cells. The BACnet column count is
            // passed so the KNX side can turn grid columns into its own numbering.
            DataGridViewSelectedCellCollection selectedCells = (DataGridViewSelectedCellCollection)e.Args[0];
            // When enumeration fails, the method returns without marking the project as changed.
            if (!mExternal.AutoEnumGroupAddresses(autoEnumStruct.StartAddress, autoEnumStruct.Increment, autoEnumStruct.Level, selectedCells,mInternal.ColumnsCount))
            {
                return;
            }
            UpdateNeedSave(sender, e);
        }

        /// <summary>
        /// Counts signals active on the BACnet side and enabled on the KNX side, the same pairing
        /// CheckLicense uses.
        /// </summary>
        public override int GetActiveSignals()
        {
            int enabledSignals = 0;
            for (int i = 0; i < mInternal.BacObjects.Count; i++)
            {
                if (mInternal.BacObjects[i].Active && mExternal.KnxObjects[i].Enabled)
                {
                    enabledSignals++;
                }
            }
            return enabledSignals;
        }

        public override int GetMaxSignals()
        {
            // Set by UpdateProjectLicense from the licence tier.
            return mInternal.MaxObjects;
        }
        public override int GetMaxSignalsDisconnected()
        {
            // The largest licence tier, used when no device is connected.
            return 3000;
        }

        /// <summary>
        /// Swaps the config id values of two rows after a move. Cell 0 and the first KNX cell both
        /// show the id, for example row 5 and previous row 4 become 4 and 5 in both places. The
        /// previous row's values are stored as strings.
        /// </summary>
        public override void ModifyMoveRow(DataGridViewRow dataGridViewRow, DataGridViewRow prevRow)
        {
            int tempIndex = Convert.ToInt32(dataGridViewRow.Cells[0].Value);
            dataGridViewRow.Cells[0].Value = prevRow.Cells[0].Value;
            dataGridViewRow.Cells[mInternal.ColumnsCount].Value = prevRow.Cells[0].Value;
            prevRow.Cells[0].Value = tempIndex.ToString();
            prevRow.Cells[mInternal.ColumnsCount].Value = tempIndex.ToString();
        }
        public override bool UpdateProjectParametersFromXBL(List<XblElement> xblInfo)
        {
            try
            {
                // Parameters are taken by position: element 2 must be the BACnet node and element
                // 3 the KNX node. A different layout throws, which is logged and returns false.
                mInternal.UpdateBACNetParametersFromXBL((XblNode)xblInfo[2]);
                mExternal.UpdateKNXParametersFromXBL((XblNode)xblInfo[3]);                
            }
            catch (Exception e)
            {
                SessionLog.WriteError(e);
                return false;
            }
            return true;
        }
        public override List<DataGridViewColumn> GetSpecificColumnHeaders()
        {
            List<DataGridViewColumn> specificCols = new List<DataGridViewColumn>();
            // The conversion columns are offered only when conversions are enabled; otherwise no
            // extra columns are added.
            if (ConversionsEnabled())
            {
                specificCols.AddRange(JalvirixConversion.GetColumnHeaders());
            }
            return specificCols;
        }
        public override List<DataGridViewColumn> GetExtraColumnHeaders()
        {
            return mExtraMBS.GetExtraCols();
        }
        public override List<int> GetListVisibleCols()
        {
            List<int> enabledCols = new List<int>();
            int idxCFG = 0;
            // The BACnet side reports its visible columns from index 0, and the KNX side reports
            // its own from the BACnet column count onward, so the indexes match the combined grid.
            mInternal.GetVisibleColumns(enabledCols, idxCFG);

            idxCFG += mInternal.ColumnsCount;
            mExternal.GetVisibleColumns(enabledCols, idxCFG);
            return enabledCols;
        }

        public override void UpdateConversionIndexes()
        {
            // Both sides refresh their stored conversion indexes against the project's current
            // filter and operation lists.
            mInternal.UpdateConversionIndexes(mFilters, mOperations);
            mExternal.UpdateConversionIndexes(mFilters, mOperations);
        }

        public override void LoadInternalConfigOptions(Control _form)
        {
            mInternal.LoadFormOptions((Form)_form);
        }
        public override void InitializeInternalComms(V6CommObject commObject, Control frmInternal)
        {
            // The control must be the BACnet form; the comm object is stored before the form gets
            // it.
            frmInternalBacnet bacForm = (frmInternalBacnet)frmInternal;
            _mComm = commObject;
            bacForm.InitializeComms(_mComm);
        }
        public override void LoadExternalConfigOptions(Control _form)
        {
            frmExternalKnx form = (frmExternalKnx)_form;
            // The physical address is turned into its dotted text form for the form.
            form.tb_physicalAddress.Text = JalvirixKnx.ConvertKNXPhysicalAddressToString(mExternal.PhysicalAddress);
            form.cb_useExtAddresses.Checked = mExternal.UseExtendedAddresses;
        }

        public override void LoadExtraConfigOptions(Control _formInternal)
        {
            frmInternalMBS form = (frmInternalMBS)_formInternal;
            mExtraMBS.LoadFormOptions(form);
        }

        public override string GetExtraTabName()
        {
            return "MBS";
        }

        public override Form LoadInternalForm()
        {
            // Subscribes this project's handlers to the form events, then prepares the form to be
            // embedded as a docked, scrolling child instead of a top-level window.
            frmInternalBacnet form = (frmInternalBacnet)GetInternalForm();
            form.UpdateInfo += UpdateInfoInternal;
            form.ManageMultistateValues += ManageMultistateValues;
            form.ManageBinaryValues += ManageBinaryValues;
            form.ManageNotificationClass += ManageNotificationClass;
            form.ManageCalendars += ManageCalendars;
            form.ManageSchedulers += ManageSchedulers;
            form.ManageTrendLogs += ManageTrendLogs;
            form.ManageBacDescription += ManageBacDescription;
            form.ShowObjectsInfo += ShowObjectsInfo;
            // Always called with true, whatever BacDescriptionAllowed says.
            form.SetBacNetDescription(true);
            form.TopLevel = false;
            form.AutoScroll = true;
            form.Dock = DockStyle.Fill;
            return form;
        }

        public override Form LoadExternalForm()
        {
            frmExternalKnx form = (frmExternalKnx)GetExternalForm();
            form.UpdateInfo += UpdateInfoExternal;
            form.TopLevel = false;
            form.AutoScroll = true;
            form.Dock = DockStyle.Fill;
            return form;
        }
        public override Form LoadExtraMBSForm()
        {
            frmInternalMBS form = (frmInternalMBS)GetExtraForm();
            form.UpdateInfo += UpdateInfoExtraMBS;
            form.ViewSummary += ViewMBSSummary;
            form.TopLevel = false;
            form.AutoScroll = true;
            form.Dock = DockStyle.Fill;

            // The first argument is a fixed 1; the second passes the current Modbus number format
            // so the form starts with it selected.
            form.ApplyExtraOptions(1, mExtraMBS.FormatExtra);
            return form;
        }

        Form GetExtraForm()
        {
            return mExtraMBS.GetMyForm();
        }


        /// <summary>
        /// The KNX side reports through updateNeeded whether a stored value changed, and only then
        /// is the project marked as needing a save.
        /// </summary>
        private void UpdateInfoExternal(object sender, EventArgs e)
        {
            bool updateNeeded = false;
            mExternal.UpdateInfoExternal(sender, e, ref updateNeeded);
            if (updateNeeded)
            {
                UpdateNeedSave(sender, e);
            }
        }

        /// <summary>
        /// Copies one Modbus form control into mExtraMBS, chosen by the control's Name. A save is
        /// flagged only when the stored value differed. Combo boxes store either SelectedIndex or
        /// their numeric Text, depending on the field, and a non-numeric Text throws
        /// FormatException.
        /// </summary>
        private void UpdateInfoExtraMBS(object sender, EventArgs e)
        {
            Control control = (Control)sender;
            bool updateNeeded = false;
            switch (control.Name)
            {
                case "cb_byteOrder":
                    ComboBox cbByteOrder = (ComboBox)control;
                    if (mExtraMBS.ByteOrder != cbByteOrder.SelectedIndex)
                    {
                        updateNeeded = true;
                    }
                    mExtraMBS.ByteOrder = (short)cbByteOrder.SelectedIndex;
                    break;
                case "cb_media":
                    ComboBox cbMedia = (ComboBox)control;
                    if (mExtraMBS.Media != cbMedia.SelectedIndex)
                    {
                        updateNeeded = true;
                    }
                    mExtraMBS.Media = (short)cbMedia.SelectedIndex;
                    break;
                case "cb_conType":
                    ComboBox cbcbConType = (ComboBox)control;
                    if (mExtraMBS.ConnectionType != cbcbConType.SelectedIndex)
                    {
                        updateNeeded = true;
                    }
                    mExtraMBS.ConnectionType = (short)cbcbConType.SelectedIndex;
                    break;
                case "cb_baudrate":
                    ComboBox cblBaudrate = (ComboBox)control;
                    if (mExtraMBS.BaudRate != Convert.ToInt32(cblBaudrate.Text))
                    {
                        updateNeeded = true;
                    }
                    mExtraMBS.BaudRate = Convert.ToInt32(cblBaudrate.Text);
                    break;
                case "cb_dataBits":
                    ComboBox cbDataBits = (ComboBox)control;
                    if (mExtraMBS.DataBits != Convert.ToInt32(cbDataBits.Text))
                    {
                        updateNeeded = true;
                    }
                    mExtraMBS.DataBits = Convert.ToInt32(cbDataBits.Text);
                    break;
                case "cb_parity":
                    ComboBox cbParity = (ComboBox)control;
                    if (mExtraMBS.Parity != cbParity.SelectedIndex)
                    {
                        updateNeeded = true;
                    }
                    mExtraMBS.Parity = cbParity.SelectedIndex;
                    break;
                case "cb_stopBits":
                    ComboBox cbStopBits = (ComboBox)control;
                    if (mExtraMBS.StopBits != Convert.ToInt32(cbStopBits.Text))
                    {
                        updateNeeded = true;
                    }
                    mExtraMBS.StopBits = Convert.ToInt32(cbStopBits.Text);
                    break;
                case "cb_dataType":
                    ComboBox cbDatatype = (ComboBox)control;
                    // Each data type index sets a preset of data bits, stop bits and parity index.
                    // Index 0 gives 8, 1, 0; index 1 gives 8, 1, 2; index 2 gives 8, 1, 1; and
                    // index 3 gives 8, 2, 0. Any other index changes nothing.
                    if (cbDatatype.SelectedIndex == 0)
                    {
                        mExtraMBS.DataBits = 8;
                        mExtraMBS.StopBits = 1;
                        mExtraMBS.Parity = 0;
                    }
                    else if (cbDatatype.SelectedIndex == 1)
                    {
                        mExtraMBS.DataBits = 8;
                        mExtraMBS.StopBits = 1;
                        mExtraMBS.Parity = 2;
                    }
                    else if (cbDatatype.SelectedIndex == 2)
                    {
                        mExtraMBS.DataBits = 8;
                        mExtraMBS.StopBits = 1;
                        mExtraMBS.Parity = 1;
                    }
                    else if (cbDatatype.SelectedIndex == 3)
                    {
                        mExtraMBS.DataBits = 8;
                        mExtraMBS.StopBits = 2;
                        mExtraMBS.Parity = 0;
                    }
                    // Unlike the other cases, this one always flags a save, even when the preset
                    // was already in place.
                    updateNeeded = true;
                    break;
                case "nb_slaveNumber":
                    NumericUpDown numberSlave = (NumericUpDown)control;
                    // NumericUpDown values are decimals; the comparison happens as decimal, and
                    // the stored value is cast to int, dropping any fraction.
                    if (mExtraMBS.SlaveNumber != numberSlave.Value)
                    {
                        updateNeeded = true;
                    }
                    mExtraMBS.SlaveNumber = (int)numberSlave.Value;
                    break;
                case "nb_tcpPort":
                    NumericUpDown numberTCPPort = (NumericUpDown)control;
                    if (mExtraMBS.TcpPort != numberTCPPort.Value)
                    {
                        updateNeeded = true;
                    }
                    mExtraMBS.TcpPort = (int)numberTCPPort.Value;
                    break;
                case "nb_keepAlive":
                    NumericUpDown numberKeepAlive = (NumericUpDown)control;
                    if (mExtraMBS.KeepAlive != numberKeepAlive.Value)
                    {
                        updateNeeded = true;
                    }
                    mExtraMBS.KeepAlive = (int)numberKeepAlive.Value;
                    break;
                case "rb_updateCOV":
                    // Uses the sender directly, which is the same control as the one switched on
                    // above.
                    RadioButton rb_updateCOV = (RadioButton)sender;
                    if (mExtraMBS.IsUpdateCOV != rb_updateCOV.Checked)
                    {
                        updateNeeded = true;
                    }
                    mExtraMBS.IsUpdateCOV = rb_updateCOV.Checked;
                    break;
                case "cb_analogFormat":
                    ComboBox cb_analogNumberFormat = (ComboBox)control;
                    if (mExtraMBS.FormatExtra != cb_analogNumberFormat.SelectedIndex)
                    {
                        updateNeeded = true;
                    }
                    mExtraMBS.FormatExtra = cb_analogNumberFormat.SelectedIndex;
                    break;
                case "cb_baseRegister":
                    ComboBox cb_baseRegister = (ComboBox)control;
                    if ((int)mExtraMBS.RegisterBase != cb_baseRegister.SelectedIndex)
                    {
                        updateNeeded = true;
                    }
                    mExtraMBS.RegisterBase = (ModbusBase)cb_baseRegister.SelectedIndex;
                    break;
                default:
                    break;
            }

            if (updateNeeded)
            {
                UpdateNeedSave(sender, e);
            }
        }

        /// <summary>
        /// Opens the Modbus summary only for a project that passes CheckProject. PreXBLActions then
        /// builds the enabled and linked objects the summary shows; if that step fails the error is
        /// only logged, and the dialog still opens.
        /// </summary>
        private void ViewMBSSummary(object sender, EventArgs e)
        {
            int firstError = -1;
            if (!this.CheckProject(ref firstError, false, out _, out string errorMessage, out _, out _))
            {
                // firstError is zero-based, so it is shown plus one; for example, a failure at
                // ConfigID 4 is reported as object 5.
                MetroMessageBox.Show(Application.OpenForms[0], Resources.message_projectNOK + " " + errorMessage + ". " + Resources.message_CheckObject + " " + (firstError + 1).ToString(), "", MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
                return;
            }
            if (!this.PreXBLActions(out errorMessage))
            {
                SessionLog.WriteError(errorMessage,0);
            }
            using (frmExtraSummary frm = new frmExtraSummary(this))
            {
                frm.StartPosition = FormStartPosition.CenterParent;
                frm.ShowDialog();
            }
        }

        private void UpdateInfoInternal(object sender, EventArgs e)
        {
            bool updateNeeded = false;
            bool updateGV=false;
            // The BACnet side reports two things: whether to flag a save and whether to redraw the
            // whole grid.
            mInternal.UpdateInfoInternal(sender, e, ref updateNeeded, ref updateGV);
            if (updateNeeded)
            {
                UpdateNeedSave(sender, e);
            }
            if (updateGV)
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
            // Opens a modal dialog over the BACnet side, centred on the parent, and disposes it
            // after closing.
            using (Protocols.BAC.Internal.frmObjectsInfo frm = new Protocols.BAC.Internal.frmObjectsInfo(mInternal))
            {
                frm.StartPosition = FormStartPosition.CenterParent;
                frm.ShowDialog();
            }
        }


        /// <summary>
        /// The sender's text is the index of the state table that was removed. Objects using that
        /// table get -1, objects using a later table move down by one, and earlier ones are
        /// untouched. Example, removing 2: index 2 becomes -1, 3 becomes 2, and 1 stays 1.
        /// </summary>
        private void UpdateLUTIdx(object sender, EventArgs e)
        {
            int lutModifiedIndex = Convert.ToInt32(sender.ToString());
            for (int i = 0; i < mInternal.BacObjects.Count; i++)
            {
                if(mInternal.BacObjects[i].LutIndex >= lutModifiedIndex)
                {
                    BACNetSrvObject tempBacObj = new BACNetSrvObject(mInternal.BacObjects[i]);
                    if (tempBacObj.LutIndex == lutModifiedIndex)
                    {
                        tempBacObj.LutIndex = -1;
                    }
                    else if (tempBacObj.LutIndex != -1)
                    {
                        tempBacObj.LutIndex = tempBacObj.LutIndex - 1;
                    }
                    mInternal.BacObjects[i] = tempBacObj;
                }
            }
        }

        #region Check BacNet Objects
        /// <summary>
        /// Checks if any object has an error
        /// </summary>
        /// <param name="firstError">The first error.</param>
        /// <returns></returns>
        private string CheckObjects(ref int firstError)
        {
            // Pairs the active BACnet objects with KNX objects whose BACnet object at position
            // ConfigID is active. This treats a KNX ConfigID as a zero-based index into BacObjects
            // and pairs the two lists by position.
            List<BACNetSrvObject> enabledObjects = mInternal.BacObjects.Where(x => x.Active == true).ToList();
            
            List<KnxComObject> activeKNXObjects = mExternal.KnxObjects.Where(x => mInternal.BacObjects[x.ConfigID].Active == true).ToList();

            // Any second or later object with the same Name counts as a duplicate.
            var duplicates = enabledObjects.GroupBy(s => s.Name).SelectMany(grp => grp.Skip(1)); // for prefix + name
            if (duplicates.Any())
            {
                // With automatic naming, a duplicate name is only an error when the Prefix also
                // matches, so equal names with different prefixes pass.
                if (mInternal.AutoBacName)
                {
                    var duplicatesAutoProp = enabledObjects.GroupBy(s => new { s.Name, s.Prefix }).SelectMany(grp => grp.Skip(1)); // for prefix + name
                    if (duplicatesAutoProp.Any())
                    {
                        firstError = duplicatesAutoProp.ElementAt(0).ConfigID;
                        return Projects.Internal_BAC.Resources.warning_duplicatedBacName;
                    }
                }
                else
                {
                    firstError = duplicates.ElementAt(0).ConfigID;
                    return Projects.Internal_BAC.Resources.warning_duplicatedBacName;
                }
            }

            // Only the second object of each ObjectID group is taken, so firstError points at the
            // first repeated ObjectID found.
            duplicates = enabledObjects.GroupBy(s => s.ObjectID).SelectMany(grp => grp.Skip(1).Take(1)); // for BAC objectId
            if (duplicates.Any())
            {
                firstError = duplicates.ElementAt(0).ConfigID;
                return Projects.Internal_BAC.Resources.warning_duplicatedObjectId;
            }
            try
            {
                for (int j = 0; j < enabledObjects.Count; j++)
                {
                    // Each side's check returns "0" when the object is fine, or an error text,
                    // having set firstError.
                    string errorMsg = mInternal.CheckProjectObjects(enabledObjects[j], ref firstError);
                    if (errorMsg != "0")
                    {
                        return errorMsg;
                    }
                    errorMsg = mExternal.CheckProjectObjects(activeKNXObjects[j], ref firstError);
                    if (errorMsg != "0")
                    {
                        return errorMsg;
                    }
                    // A BACnet output object may not have the W or U flag on its KNX partner.
                    if (JalvirixBACnet.ObjectIsOutput(enabledObjects[j]))
                    {
                        if (activeKNXObjects[j].W || activeKNXObjects[j].U)
                        {
                            firstError = enabledObjects[j].ConfigID;
                            return Projects.Internal_BAC.Resources.warning_bac_WU_knx;
                        }
                    }
                    // A BACnet input object may not have the T or R flag on its KNX partner.
                    if (JalvirixBACnet.ObjectIsInput(enabledObjects[j]))
                    {
                        if (activeKNXObjects[j].T || activeKNXObjects[j].R)
                        {
                            firstError = enabledObjects[j].ConfigID;
                            return Projects.Internal_BAC.Resources.warning_bac_RT_knx;
                        }
                    }
                }
                return "0";
            }
            catch (Exception e)
            {
                // Any exception during the per-object loop, such as the two lists having different
                // lengths, is logged and reported as a general warning. firstError keeps whatever
                // value it had by then.
                SessionLog.WriteError(e);
                return Projects.Internal_BAC.Resources.warning_generateObjectsColl;
            }
        }
        #endregion

        #region Convert CSV

        /// <summary>
        /// Parses a Signal Viewer line to a KNX one.
        /// </summary>
        /// <param name="line">Line to parse</param>
        /// <param name="id">internal ID</param>
        /// <param name="value">value sent</param>
        /// <param name="idProtocol">protocol of the value.</param>
        public override void ParseChangeOfValue(string line, ref int id, ref double value, int idProtocol, ref int optParam, ref string stringValue)
        {
            try
            {
                // The check runs twice, so up to two line-end characters are removed. For example,
                // "0...\r\n" loses both, while a third trailing character would stay.
                if (line.EndsWith("\n") || line.EndsWith("\r"))
                {
                    line = line.Substring(0, line.Length - 1);
                }
                if (line.EndsWith("\n") || line.EndsWith("\r"))
                {
                    line = line.Substring(0, line.Length - 1);
                }
                //Check the start flag
                if (line.StartsWith("0"))
                {
                    mInternal.ParseInternalChangeOfValue(line, ref value, ref id, ref optParam);
                }
                else
                {
                    // Any line not starting with "0" is taken as KNX. The KNX parser is not given
                    // optParam, and stringValue is left unchanged on both paths.
                    mExternal.ParseExternalChangeOfValue(line, ref value, ref id);
                }
            }
            catch (Exception e)
            {
                SessionLog.WriteError("ParseChangeOfValue " + line + ": ", e);
                // -1 in both id and value tells the caller the line could not be used.
                id = -1;
                value = -1;
            }
        }

        public override string CreateUpdateValueLine(string value, int rowIndex, int columnIndex,int cfgId, string priority = "16")
        {
            string updateValueLine = "";
            try
            {
                // Column 2 is the BACnet value column; any other column builds a KNX write for the
                // object at cfgId.
                if (columnIndex == 2)
                {
                    updateValueLine = mInternal.CreateInternalUpdateValueLine(value, cfgId, priority);
                }
                else
                {
                    // A non-empty message is shown to the user, and an empty line returned by the
                    // KNX helper means nothing is sent.
                    updateValueLine = JalvirixKnx.CreateSignalViewerLineNoPrefix(mExternal.KnxObjects[cfgId], rowIndex, value, out string message);
                    if (message != "")
                    {
                        MetroMessageBox.Show(Application.OpenForms[0], message, "", MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
                    }
                    if (updateValueLine == "")
                    {
                        return "";
                    }
                    // KNX writes are sent with the "1KX:" prefix added here; the BACnet builder
                    // produces its own complete line.
                    updateValueLine = "1KX:" + updateValueLine;
                }
                return updateValueLine;
            }
            catch (Exception e)
            {
                SessionLog.WriteError("Unable to CreateUpdateValueLine: " + e.Message, 0);
                return "";
            }
        }

        public override string CreateAskValueLine(int columnIndex, int objConfigID)
        {
            try
            {
                string updateValueLine;

                // Uses the same column rule as CreateUpdateValueLine: column 2 asks the BACnet
                // side, any other column asks KNX.
                if (columnIndex == 2)
                {
                    updateValueLine = mInternal.CreateInternalAskValueLine(objConfigID);
                }
                else
                {
                    updateValueLine = mExternal.CreateExternalAskValueLine(objConfigID);
                }

                return updateValueLine;
            }
            catch (Exception e)
            {
                SessionLog.WriteError("Unable to CreateAskValueLine: " + e.Message, 0);
                return "";
            }
        }
        public override string[] CreateAskValueLines(int objConfigID)
        {
            try
            {
                // Element 0 is the BACnet request and element 1 the KNX request. If either builder
                // throws, both come back empty.
                return new string[2] { mInternal.CreateInternalAskValueLine(objConfigID), mExternal.CreateExternalAskValueLine(objConfigID) };
            }
            catch (Exception e)
            {
                string[] emptyLines = new string[2] { "", "" };
                SessionLog.WriteError("Unable to CreateAskValueLine: " + e.Message, 0);
                return emptyLines;
            }
        }
#endregion

#region Import EXCEL Rows
        internal override bool ReplaceObjectsFromExcel(List<DataGridViewRow> excelRows, out int firstError)
        {
            // Both lists are emptied before the rows are imported, so the imported rows replace
            // the whole project.
            mInternal.BacObjects.Clear();
            mExternal.KnxObjects.Clear();
            return AddObjectsFromExcel(excelRows, out firstError);
        }
        internal override bool AddObjectsFromExcel(List<DataGridViewRow> excelRows, out int firstError)
        {
            firstError = -1;
            try
            {
                // Each row is imported on both sides. The BACnet side reads from column 0 and the
                // KNX side from the end of the BACnet columns, and each is given its list's
                // current count as the new index.
                for (int i = 0; i < excelRows.Count; i++)
                {
                    // Set before each row, so on failure it names the row that threw. After
                    // success it holds the last row index, or -1 for an empty list. Rows imported
                    // before a failure stay in the lists.
                    firstError = i;
                    mInternal.ImportObjectFromExcelRow(excelRows[i], 0,mInternal.BacObjects.Count);
                    mExternal.ImportObjectFromExcelRow(excelRows[i], mInternal.ColumnsCount, mExternal.KnxObjects.Count);
                }
            }
            catch (Exception e)
            {
                SessionLog.WriteError("Error PopulateProjectFromDataGridView", e);
                return false;
            }

            // The grid is redrawn only after all rows were imported.
            UpdateSignalsGridView("", new EventArgs());
            return true;
        }
        /// <summary>
        /// Validates one imported row in stages: the BACnet cells first, then the KNX cells, then
        /// the conversion cells. The larger RowValidation value wins, and a BACnet ERROR returns at
        /// once without the other checks. When the conversion check gives a larger result it is
        /// returned, and errorMessage keeps the earlier text.
        /// </summary>
        public override RowValidation CheckExcelRowIntegrity(DataGridViewRow row, out string errorMessage)
        {
            DataGridViewRow tempRow = new DataGridViewRow();
            for (int i = 0; i < mInternal.GetInternalCols().Count; i++)
            {
                DataGridViewCell cell = (DataGridViewCell)row.Cells[i].Clone();
                cell.Value = row.Cells[i].Value;
                tempRow.Cells.Add(cell);
                // Cells are made editable in the copy, so a read-only flag from the Excel grid
                // does not stop the protocol checks from writing into them.
                cell.ReadOnly = false;
            }
            int cfgIndex = 0;
            RowValidation ret = mInternal.CheckThisExcelRow(tempRow, out errorMessage,out cfgIndex);
            if (ret != RowValidation.ERROR)
            {
                tempRow = new DataGridViewRow();
                for (int i = mInternal.GetInternalCols().Count; i < (mExternal.GetExternalCols().Count + mInternal.GetInternalCols().Count); i++)
                {
                    DataGridViewCell cell = (DataGridViewCell)row.Cells[i].Clone();
                    cell.Value = row.Cells[i].Value;
                    tempRow.Cells.Add(cell);
                    cell.ReadOnly = false;
                }
                RowValidation retKNX = mExternal.CheckThisExcelRow(tempRow, out string errorMessageKNX, out cfgIndex);
                if (ret < retKNX)
                {
                    errorMessage = errorMessageKNX;
                    ret = retKNX;
                }
                RowValidation retConv = CheckConversionRowIntegrity(row,mInternal.MapTables);
                if (ret < retConv)
                {
                    return retConv;
                }
            }
            return ret;
        }

        public override void PopulateProjectFromKNXDataGridView(DataGridView dgv, int replaceMode, bool descGP, bool descGS, bool descGA, bool descObjName, string separator, bool isESF)
        {
            // Both lists are copied before the import, so the catch block can put back the project
            // as it was if any row fails.
            mInternal.BacObjectsForRestore = new List<BACNetSrvObject>();
            mInternal.BacObjectsForRestore = mInternal.BacObjects.ToList();
            
            mExternal.KnxObjectsForRestore = new List<KnxComObject>();
            mExternal.KnxObjectsForRestore = mExternal.KnxObjects.ToList();

            int indexRow = -1;

            try
            {
                // In this mode the selected rows are appended after the existing signals.
                if (replaceMode == (int)ImportMode.ADD_DISABLE_MODE)
                {
                    for (int i = 0; i < dgv.Rows.Count; i++)
                    {
                        // A row is imported only when its first cell converts to true.
                        if (Convert.ToBoolean(dgv.Rows[i].Cells[0].Value))
                        {
                            indexRow = i;

                            // The BACnet object gets a description built from the KNX row, using
                            // the chosen parts and separator and cut to MAX_LENGTH_STRING.
                            mInternal.ExtractObjectInfoFromESFRow(dgv.Rows[i], mInternal.BacObjects.Count,isESF,mExternal.ExtractDescriptionFromESF(dgv.Rows[i], descGP, descGS, descGA, descObjName, separator,MAX_LENGTH_STRING));
                            mExternal.ExtractObjectInfoFromESFRow(dgv.Rows[i], mExternal.KnxObjects.Count, isESF);
                        }
                    }
                }
                else if (replaceMode == (int)ImportMode.REMOVE_ALL_MODE)
                {
                    // In this mode all signals are removed before the selected rows are appended.
                    mInternal.BacObjects.Clear();
                    mExternal.KnxObjects.Clear();
                    for (int i = 0; i < dgv.Rows.Count; i++)
                    {
                        if (Convert.ToBoolean(dgv.Rows[i].Cells[0].Value))
                        {

                            indexRow = i;
                            mInternal.ExtractObjectInfoFromESFRow(dgv.Rows[i], mInternal.BacObjects.Count, isESF, mExternal.ExtractDescriptionFromESF(dgv.Rows[i], descGP, descGS, descGA, descObjName, separator, MAX_LENGTH_STRING));
                            mExternal.ExtractObjectInfoFromESFRow(dgv.Rows[i], mExternal.KnxObjects.Count, isESF);
                        }
                    }
                }
                else if (replaceMode == (int)ImportMode.REPLACE_BY_ADDRESS_MODE)
                {
                    for (int i = 0; i < dgv.Rows.Count; i++)
                    {
                        if (Convert.ToBoolean(dgv.Rows[i].Cells[0].Value))
                        {
                            indexRow = i;
                            List<int> indexArray;
                            // ESF rows carry the group address in column 4 and other rows in
                            // column 5.
                            if (isESF)
                            {
                                indexArray = mExternal.CheckIfGAExist(dgv.Rows[i].Cells[4].Value.ToString());
                            }
                            else
                            {
                                indexArray = mExternal.CheckIfGAExist(dgv.Rows[i].Cells[5].Value.ToString());
                            }                            
                            // A group address not yet in the project is appended as a new signal.
                            // Otherwise every signal that already uses it is overwritten in place,
                            // so one imported row can update several signals.
                            if (indexArray.Count == 0)
                            {
                                mInternal.ExtractObjectInfoFromESFRow(dgv.Rows[i], mInternal.BacObjects.Count, isESF, mExternal.ExtractDescriptionFromESF(dgv.Rows[i], descGP, descGS, descGA, descObjName, separator, MAX_LENGTH_STRING));
                                mExternal.ExtractObjectInfoFromESFRow(dgv.Rows[i], mExternal.KnxObjects.Count, isESF);
                            }
                            else
                            {
                                foreach(int idx in indexArray)
                                {
                                    mInternal.ReplaceObjectFromESFRow(dgv.Rows[i], idx, isESF);
                                    mExternal.ReplaceObjectFromESFRow(dgv.Rows[i], descGP, descGS, descGA, descObjName, separator, idx, isESF);
                                }
                            }
                        }
                    }
                }

                // On success the grid is redrawn and the restore copies are emptied.
                UpdateSignalsGridView("", new EventArgs());
                mInternal.BacObjectsForRestore.Clear();
                mExternal.KnxObjectsForRestore.Clear();
            }
            catch (Exception e)
            {
                SessionLog.WriteError("Error PopulateProjectFromKNXDataGridView", e);
                if (indexRow == -1)
                {
                    MetroMessageBox.Show(Application.OpenForms[0], Resources.message_unableUpdate, "", MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
                }
                else
                {
                    // indexRow is the last row that was started, so the message names the row that
                    // failed.
                    MetroMessageBox.Show(Application.OpenForms[0], Resources.message_unableUpdateIndex + (indexRow).ToString(), "", MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
                }
                // Both lists go back to the snapshot taken before the import, which also undoes a
                // REMOVE_ALL clear.
                mInternal.BacObjects = mInternal.BacObjectsForRestore.ToList();
                mExternal.KnxObjects = mExternal.KnxObjectsForRestore.ToList();

                mInternal.BacObjectsForRestore.Clear();
                mExternal.KnxObjectsForRestore.Clear();
            }
        }

#endregion

#region PreXBL Methods
        /// <summary>
        /// Updates the values to a node.
        /// </summary>
        /// <param name="projectFile">XML document of the BACNet Project.</param>
        /// <param name="values">Values to update</param>
        /// <param name="xDoc">Xml document.</param>
        /// <returns></returns>
        public override bool UploadXMLValuesFromXBL(XmlDocument projectFile, List<XblElement> xblInfo, XmlDocument xDoc)
        {
            try
            {
                // The project XML nodes are located by position: child 1 of the document, then its
                // children 3 and 4 for BACnet and KNX. These pair with XBL elements 2 and 3.
                mInternal.UpdateXMLNodeFromXBL(projectFile.ChildNodes[1].ChildNodes[3], (XblNode)xblInfo[2], xDoc);
                mExternal.UpdateXMLNodeFromXBL(projectFile.ChildNodes[1].ChildNodes[4], (XblNode)xblInfo[3]);
            }
            catch (Exception e)
            {
                SessionLog.WriteError("UploadXMLValuesFromXBL", e);
                return false;
            }
            return true;
        }
#endregion

        /// <summary>
        /// Sets the limits of both sides from the licence text. Known tiers set objects and group
        /// addresses to the tier and associations to twice it, for example 600 gives 600 and 1200.
        /// The value -1 or text that is not a number gives the 3000 tier, and any other number,
        /// such as 500, falls back to 100.
        /// </summary>
        public override void UpdateProjectLicense(string appLicense)
        {
            if (int.TryParse(appLicense, out int i))
            {
                switch (i)
                {
                    case -1:
                        mInternal.MaxObjects = 3000;
                        mExternal.MaxObjects = 3000;
                        mExternal.MaxGAddress = 3000;
                        mExternal.MaxAssociations = 3000*2;
                        break;
                    case 100:
                        mInternal.MaxObjects = EOL100;
                        mExternal.MaxObjects = EOL100;
                        mExternal.MaxGAddress = EOL100;
                        mExternal.MaxAssociations = EOL100 * 2;
                        break;
                    case 250:
                        mInternal.MaxObjects = EOL250;
                        mExternal.MaxObjects = EOL250;
                        mExternal.MaxGAddress = EOL250;
                        mExternal.MaxAssociations = EOL250 * 2;
                        break;
                    case 600:
                        mInternal.MaxObjects = EOL600;
                        mExternal.MaxObjects = EOL600;
                        mExternal.MaxGAddress = EOL600;
                        mExternal.MaxAssociations = EOL600 * 2;
                        break;
                    case 1200:
                        mInternal.MaxObjects = EOL1200;
                        mExternal.MaxObjects = EOL1200;
                        mExternal.MaxGAddress = EOL1200;
                        mExternal.MaxAssociations = EOL1200 * 2;
                        break;
                    case 3000:
                        mInternal.MaxObjects = EOL3000;
                        mExternal.MaxObjects = EOL3000;
                        mExternal.MaxGAddress = EOL3000;
                        mExternal.MaxAssociations = EOL3000 * 2;
                        break;
                    default:
                        // An unknown number gets the smallest tier.
                        mInternal.MaxObjects = 100;
                        mExternal.MaxObjects = 100;
                        mExternal.MaxGAddress = 100;
                        mExternal.MaxAssociations = 100 * 2;
                        break;
                }
            }
            else
            {
                mInternal.MaxObjects = 3000;
                mExternal.MaxObjects = 3000;
                mExternal.MaxGAddress = 3000;
                mExternal.MaxAssociations = 3000 * 2;
            }
        }

        public override int GetMaxLicense()
        {
            return 3000;
        }

        internal static string GetLicenseComment(string license)
        {
            // Convert.ToInt32 throws FormatException for text that is not a number, and gives 0
            // for null, which has no tier and so returns "-".
            int licence = Convert.ToInt32(license);
            // Example: "600" returns "Max GA=600 / Max Associations=1200".
            switch (licence)
            {
                case EOL100:
                    return "Max GA=" + EOL100.ToString() + " / Max Associations=" + (EOL100 * 2).ToString();
                case EOL250:
                    return "Max GA=" + EOL250.ToString() + " / Max Associations=" + (EOL250 * 2).ToString();
                case EOL600:
                    return "Max GA=" + EOL600.ToString() + " / Max Associations=" + (EOL600 * 2).ToString();
                case EOL1200:
                    return "Max GA=" + EOL1200.ToString() + " / Max Associations=" + (EOL1200 * 2).ToString();
                case EOL3000:
                    return "Max GA=" + EOL3000.ToString() + " / Max Associations=" + (EOL3000 * 2).ToString();
            }
            return "-";
        }

        /// <summary>
        /// Columns past the BACnet and KNX parts, such as the conversion columns, always allow
        /// editing several rows at once.
        /// </summary>
        public override bool ColumnAllowMultiChange(int columnIndex)
        {
            bool allowed = true;
            if (columnIndex < mInternal.ColumnsCount)
            {
                allowed = mInternal.CheckColumnMultiselect(columnIndex);
            }
            else if(columnIndex >= mInternal.ColumnsCount && columnIndex < mInternal.ColumnsCount + mExternal.ColumnsCount)
            {
                allowed = mExternal.CheckColumnMultiselect(columnIndex - mInternal.ColumnsCount);
            }
            return allowed;
        }

        public override bool CheckThisValue(int firstRowIndex, int rowIndex, int columnIndex, object value)
        {
            // The analogue-specific value check is asked for only when the object is analogue and
            // not virtual.
            if (!mInternal.CheckThisValue(firstRowIndex, rowIndex, value, columnIndex, true, !mInternal.BacObjects[rowIndex].IsVirtual &&  JalvirixBACnet.ObjectIsAnalog(mInternal.BacObjects[rowIndex])))
            {
                return false;
            }
            // The conversion rule is applied only for columns past the BACnet and KNX parts. Both
            // sides must agree that the two rows may share conversions.
            if(columnIndex > mInternal.GetInternalCols().Count +mExternal.GetExternalCols().Count && !CheckConversionMultiAllowed(firstRowIndex, rowIndex))
            {
                return false;
            }
            return true;
        }
        
        bool CheckConversionMultiAllowed(int firstRowIndex, int rowIndex)
        {
            return mInternal.CheckConversionMultiAllowed(firstRowIndex, rowIndex) && mExternal.CheckConversionMultiAllowed(firstRowIndex, rowIndex);
        }

        public override InternalProtocol GetInternalProtocol()
        {
            return mInternal;
        }

        public override bool ChangedIPDetected(string ip, bool isDhcp)
        {
            // The new address is passed to the BACnet side for its BBMD setting; this always
            // reports that the change was handled.
            mInternal.UpdateBBMDIP(ip, isDhcp);
            return true;
        }


        public override bool CheckBWCompatibility(DiscoveredDevice connectedDevice)
        {
            try
            {
                // Allows 1.0.5.0 and above
                var ver = new Version(connectedDevice.AppVersion);

                // The application id comes from the device's application name, not from its AppId
                // field.
                AppId localApp = JalvirixLicense.GetCompIdFromAppName(connectedDevice.AppName);

                switch (localApp)
                {
                    case AppId.IBOX_BAC_KNX:
                        if (ver < new Version("1.0.5.0"))
                        {
                            return false;
                        }
                        break;
                    case AppId.IBOX_BAC_KNX_D:
                        break;
                    default:
                        break;
                }
                return true;
            }
            catch (Exception e)
            {
                SessionLog.WriteError("Unable to execute CheckBWCompatibility: Error -> " + e.Message, 0);
                // A version text that can't be parsed, or any other error, is logged and treated
                // as compatible.
                return true;
            }
        }
        /// <summary>
        /// Sends the value to the side that owns the column, converting KNX columns to KNX
        /// numbering; columns past both parts are always accepted.
        /// </summary>
        public override bool ValidateCell(int colIndex, int rowIndex, object formattedValue, out string errorMessage)
        {
            errorMessage = "";
            if (colIndex < mInternal.ColumnsCount)
            {
                return mInternal.CheckAllowedValue(colIndex, rowIndex, formattedValue, out errorMessage,out _, null);
            }
            else if((colIndex >= mInternal.ColumnsCount) && (colIndex < (mInternal.ColumnsCount + mExternal.ColumnsCount)))
            {
                return mExternal.CheckAllowedValue(colIndex- mInternal.ColumnsCount, rowIndex, formattedValue, out errorMessage, out _, null);
            }
            return true;
        }

        /// <summary>
        /// Works like ValidateCell, but columns past BACnet and KNX go to the Modbus side. For
        /// example, with 10 BACnet and 8 KNX columns, column 20 is Modbus column 2.
        /// </summary>
        public override bool VisibleSummaryCol(int index)
        {
            if (index < mInternal.ColumnsCount)
            {
                 return mInternal.VisibleSummaryCol(index);
            }
            else if(index >= mInternal.ColumnsCount && index < mInternal.ColumnsCount+mExternal.ColumnsCount)
            {
                return mExternal.VisibleSummaryCol(index - mInternal.ColumnsCount);
            }
            else
            {
                return mExtraMBS.VisibleSummaryCol(index - mInternal.ColumnsCount - mExternal.ColumnsCount);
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
        internal override bool EnableCustomDGVComboBoxDrawItem(int columnIndex)
        {
            // Only the KNX DPT column, placed after the BACnet columns, uses custom drawing for
            // its combo box items.
            if(columnIndex == (mInternal.ColumnsCount + mExternal.COL_DPT))
            {
                return true;
            }
            return false;
        }
        internal override void AddSpecificExcelWorksheets(XLWorkbook _workBookClosed)
        {
            // The BACnet sheet is added to the workbook before the KNX sheet.
            mInternal.GetExcelSheet(_workBookClosed);
            mExternal.GetExcelSheet(_workBookClosed);
        }

        /// <summary>
        /// Only for a connected IBOX_BAC_KNX_D device: it switches on included and extended
        /// descriptions, then checks names against the extended limit. It returns true with a
        /// message when that check fails. Other devices return false and leave the flags unchanged.
        /// </summary>
        internal override bool CheckLowLimitations(DiscoveredDevice connectedDevice, ref string message)
        {
            if (connectedDevice != null && connectedDevice.IsConnected && Convert.ToInt32(connectedDevice.AppId) == (int)AppId.IBOX_BAC_KNX_D)
            {
                mInternal.IncludeBACDescription = true;
                mInternal.HasExtendedBACDescription = true;
                if(!mInternal.CheckBACnetDescriptionLimitation(out message, mInternal.MAX_BACNAME_DESCRIPTION_EXTENDED,true))
                {
                    return true;
                }
            }
            return false;
        }

        public override bool CheckPropertiesV4()
        {
            // The KNX side is checked first; the BACnet side is skipped when KNX fails.
            return mExternal.CheckPropertiesV4() && mInternal.CheckPropertiesV4();
        }

        public override void SetValidPasswordsTest()
        {
            // Gives the BACnet side the same fixed password that the v4 import sets.
            mInternal.Password = "admin";
        }

        public override bool HasGatewayImage => true;
        public override bool HasModelSelector => true;
        public override bool HasGatewayInformation => true;
        public override bool HasSupportedLicenses => true;
        public override bool HasSupportedOrderCodes => true;
        public override string GetImagePath => null;
        public override string[] GetInformationGateway => new string[] { "*Some extra features are only available for S700 products" };
        /// <summary>
        /// The labels follow the licence tiers that UpdateProjectLicense accepts, from smallest to
        /// largest.
        /// </summary>
        public override string[] GetAvailableLicense(bool isDualTemplate = false) => new string[] { "100 points", "250 points", "600 points", "1200 points", "3000 points" };
        public override string[] GetOrderCodes(bool isDualTemplate = false) => new string[] { "INBACKNX***vv00" };
    }
}
