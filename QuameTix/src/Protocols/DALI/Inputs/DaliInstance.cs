/*
 * Holds the settings of one DALI input-device instance: push buttons, absolute input, occupancy or
 * light. It converts them to and from three forms: XML for saving, a list of XBL nodes built by
 * ToXBLItemList, and "SA[..]:IN[..];Pxx[..];" parameter strings for the bus. The XML constructor
 * and ToXML use the same attribute and child-node names, so a saved instance loads back with the
 * same values. GetAllParamSetConfigString writes the current state out through the CFG_W
 * registers. GetAskParamsStringInstance requests the CFG_R registers, and
 * UpdateInstanceConfigWithParam parses each reply back into the per-type configuration objects.
 * Some methods change the instance as a side effect: ToXBLItemList may lower Resolution, and
 * CheckEvents switches event flags on and sets ModifiedToSend.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Xml;
using System.Windows.Forms;
using QuameTix.Protocols.DALI.External;

namespace QuameTix.Protocols.DALI.Inputs
{
    /// <summary>
    /// Each instance owns its four per-type configuration objects and its binary input. Both the
    /// port constructor and the copy path create new ones instead of sharing references.
    /// </summary>
    public class DaliInstance
    {
        #region Variables
        /// <summary>
        /// Read-register numbers, 0x00 to 0x11. They appear in hexadecimal as "P&lt;reg&gt;[...]"
        /// in ask strings and are matched against the register parsed from each reply in
        /// UpdateInstanceConfigWithParam.
        /// </summary>
        public const int CFG_R_ALL_RESOLUTION = 0x00;
        public const int CFG_R_ALL_STATUS = 0x01;
        public const int CFG_R_ALL_EVENTFILTER = 0x02;
        public const int CFG_R_OCC_HOLDTIME = 0x03;
        public const int CFG_R_OCC_REPORTTIME = 0x04;
        public const int CFG_R_OCC_DEADTIME = 0x05;
        public const int CFG_R_LGHT_REPORTTIME = 0x06;
        public const int CFG_R_LGHT_DEADTIME = 0x07;
        public const int CFG_R_LGHT_HYSMIN = 0x08;
        public const int CFG_R_LGHT_HYSTIME = 0x09;
        /// <summary>
        /// Besides naming a register, this value (10) is reused in ToXBLItemList as the upper limit
        /// for Resolution when events and polling are both requested.
        /// </summary>
        public const int CFG_R_PUSH_SHORT = 0x0A;
        public const int CFG_R_PUSH_SHORTMIN = 0x0B;
        public const int CFG_R_PUSH_DOUBLE = 0x0C;
        public const int CFG_R_PUSH_DOUBLEMIN = 0x0D;
        public const int CFG_R_PUSH_REPEAT = 0x0E;
        public const int CFG_R_PUSH_STUCK = 0x0F;
        /// <summary>
        /// Besides naming a register, this value (16) is reused in ToXBLItemList as the offset
        /// added to AreaIndex for port 1.
        /// </summary>
        public const int CFG_R_ABS_DEAD = 0x10;
        public const int CFG_R_ABS_REPORT = 0x11;

        /// <summary>
        /// Write-register numbers, 0x80 to 0x8E. GetInstanceParamString formats them as "P80[...]"
        /// and so on. There is no write register for resolution or status, so those values can only
        /// be read.
        /// </summary>
        public const int CFG_W_ALL_ACTIVE = 0x80;
        public const int CFG_W_ALL_EVENTFILTER = 0x81;
        public const int CFG_W_OCC_HOLDTIME = 0x82;
        public const int CFG_W_OCC_REPORTTIME = 0x83;
        public const int CFG_W_OCC_DEADTIME = 0x84;
        public const int CFG_W_LGHT_REPORTTIME = 0x85;
        public const int CFG_W_LGHT_DEADTIME = 0x86;
        public const int CFG_W_LGHT_HYSMIN = 0x87;
        public const int CFG_W_LGHT_HYSTIME = 0x88;
        public const int CFG_W_PUSH_SHORT = 0x89;
        public const int CFG_W_PUSH_DOUBLE = 0x8A;
        public const int CFG_W_PUSH_REPEAT = 0x8B;
        public const int CFG_W_PUSH_STUCK = 0x8C;
        /// <summary>
        /// The absolute-input pair is numbered in the opposite order from the read side: report is
        /// 0x8D and dead is 0x8E, while reading uses 0x10 for dead and 0x11 for report.
        /// </summary>
        public const int CFG_W_ABS_REPORT = 0x8D;
        public const int CFG_W_ABS_DEAD = 0x8E;

        public int Index { get; set; }
        public int InstanceNumber { get; set; }
        public string Description { get; set; }
        public bool Enabled { get; set; }
        public bool InstanceActive { get; set; }
        /// <summary>
        /// Resolution is treated as a bit count. GetRawLevelValue uses it to compute 2^Resolution -
        /// 1, ToXBLItemList sends its low byte and may clamp it, and a reply on read register 0x00
        /// overwrites it.
        /// </summary>
        public int Resolution { get; set; }
        public DaliInstanceType Type { get; set; }
        /// <summary>
        /// A value of -1 means the instance belongs to no area. Several XBL branches require
        /// exactly -1. The XML constructor defaults to -1, but the port constructor leaves the
        /// value at 0.
        /// </summary>
        public int AreaIndex { get; set; }
        /// <summary>
        /// Only the low byte of this value is written into the XBL short-address node.
        /// </summary>
        public int ShortAddress { get; set; }
        public OccupancyConfiguration OccConfig { get; set; }
        public LightConfiguration LightConfig { get; set; }
        public PushButtonConfiguration PushConfig { get; set; }
        public AbsolutInputConfiguration AbsolutConfig { get; set; }
        /// <summary>
        /// Saved in XML as the "ACMEnabled" attribute. It drives the check box of the tree node and
        /// gates the app-control and transition nodes in ToXBLItemList. CheckEvents forces it to
        /// true.
        /// </summary>
        public bool AppControllerEnabled { get; set; }
        public DaliBinaryInput BinaryInput { get; set; }
        /// <summary>
        /// Set by CheckEvents when any monitored event flag or setting had to be switched on. It is
        /// also copied and saved in XML.
        /// </summary>
        public bool ModifiedToSend { get; set; }
        public bool IsSetted { get; set; }
        #endregion

        #region Constructors
        /// <summary>
        /// portIndex and enableRtFeatures are passed straight to the new binary input. Every other
        /// value keeps its type default: Resolution 0, AreaIndex 0, Enabled and
        /// AppControllerEnabled false. The exception is InstanceActive, which starts true.
        /// </summary>
        public DaliInstance(int portIndex, bool enableRtFeatures)
        {
            OccConfig = new OccupancyConfiguration();
            LightConfig = new LightConfiguration();
            PushConfig = new PushButtonConfiguration();
            AbsolutConfig = new AbsolutInputConfiguration();
            BinaryInput = new DaliBinaryInput(portIndex, enableRtFeatures, false);

            InstanceActive = true;
        }
        /// <summary>
        /// Copy constructor. All copying is delegated to CopyFrom, so any new persisted property
        /// must be added there as well.
        /// </summary>
        public DaliInstance(DaliInstance baseObject)
        {
            CopyFrom(baseObject);
        }

        /// <summary>
        /// Algorith created to get exact raw value from DALI bus parameter.
        /// </summary>
        /// <param name="value">The raw value previously scaled to be used in JalvirixBox.</param>
        /// <returns>DALI raw value, without any kind of scale.</returns>
        internal double GetRawLevelValue(double value)
        {
            // Converts a scaled value into a percentage of the largest value a Resolution-bit
            // reading can hold. For example, with Resolution 8 the maximum is 255, so 51 gives
            // 51*100/255 = 20 and 255 gives 100.
            double maxValue = (int)Math.Pow(2, Resolution) - 1;

            return value * 100 / maxValue;
        }
        /// <summary>
        /// Plain values are assigned directly. Each configuration object is rebuilt through its own
        /// copy constructor, so editing the copy never goes through references shared with
        /// baseObject.
        /// </summary>
        private void CopyFrom(DaliInstance baseObject)
        {
            Enabled = baseObject.Enabled;
            Index = baseObject.Index;
            InstanceNumber = baseObject.InstanceNumber;
            Description = baseObject.Description;
            Type = baseObject.Type;
            ShortAddress = baseObject.ShortAddress;
            Resolution = baseObject.Resolution;
            InstanceActive = baseObject.InstanceActive;
            OccConfig = new OccupancyConfiguration(baseObject.OccConfig);
            LightConfig = new LightConfiguration(baseObject.LightConfig);
            PushConfig = new PushButtonConfiguration(baseObject.PushConfig);
            AbsolutConfig = new AbsolutInputConfiguration(baseObject.AbsolutConfig);
            AppControllerEnabled = baseObject.AppControllerEnabled;
            ModifiedToSend = baseObject.ModifiedToSend;
            // The binary input is copied through its copy constructor with the flag set to true.
            // The same flag value is passed when serializing it in ToXML.
            BinaryInput = new DaliBinaryInput(baseObject.BinaryInput, true);
            AreaIndex = baseObject.AreaIndex;
        }

        /// <summary>
        /// Every attribute is optional and falls back to the default given here. For example, a
        /// missing "InstanceActive" or "ACMEnabled" reads as true, while a missing "Enabled" reads
        /// as false.
        /// </summary>
        public DaliInstance(XmlNode instanceNode)
        {
            // The child sections are parsed with an en-US culture, so their numbers are read the
            // same way whatever the machine's regional settings are.
            var cultureInfo = new System.Globalization.CultureInfo("en-US");
            Index = Convert.ToInt32(XmlUtils.GetAttributeWithDefault(instanceNode, "Index", "0"));
            Description = XmlUtils.GetAttributeWithDefault(instanceNode, "Description", "");
            InstanceNumber = Convert.ToInt32(XmlUtils.GetAttributeWithDefault(instanceNode, "InstanceNumber", "0"));
            Enabled = Convert.ToBoolean(XmlUtils.GetAttributeWithDefault(instanceNode, "Enabled", "False"));
            InstanceActive = Convert.ToBoolean(XmlUtils.GetAttributeWithDefault(instanceNode, "InstanceActive", "True"));
            // Type is stored as its integer value, so the number in the file must match a
            // DaliInstanceType member. The default "0" is cast to whatever member has value 0.
            Type = (DaliInstanceType)Convert.ToInt32(XmlUtils.GetAttributeWithDefault(instanceNode, "Type", "0"));
            Resolution = Convert.ToInt32(XmlUtils.GetAttributeWithDefault(instanceNode, "Resolution", "0"));
            AppControllerEnabled = Convert.ToBoolean(XmlUtils.GetAttributeWithDefault(instanceNode, "ACMEnabled", "True"));
            ModifiedToSend = Convert.ToBoolean(XmlUtils.GetAttributeWithDefault(instanceNode, "ModifiedToSend", "False"));
            // Uses the integer overload of the helper, so a missing attribute gives -1 (no area)
            // rather than 0.
            AreaIndex = XmlUtils.GetAttributeWithDefault(instanceNode, "AreaIndex", -1);

            // Each child element is looked up by name directly under the instance node. The names
            // must match those written by the child ToXML methods.
            OccConfig = new OccupancyConfiguration(instanceNode.SelectSingleNode("OccupancyConfig"), cultureInfo);
            LightConfig = new LightConfiguration(instanceNode.SelectSingleNode("LightConfig"), cultureInfo);
            PushConfig = new PushButtonConfiguration(instanceNode.SelectSingleNode("PushConfig"), cultureInfo);
            AbsolutConfig = new AbsolutInputConfiguration(instanceNode.SelectSingleNode("AbsolutConfig"), cultureInfo);
            BinaryInput = new DaliBinaryInput(instanceNode.SelectSingleNode("BinaryInput"), cultureInfo);

           
        }
        #endregion

        #region XML
        /// <summary>
        /// Writes the same attribute names that the XML constructor reads. Booleans are written
        /// with bool.ToString ("True"/"False"), which Convert.ToBoolean accepts when loading.
        /// </summary>
        internal XmlNode ToXML(XmlDocument xDoc, System.Globalization.CultureInfo cultureInfo)
        {
            XmlElement el = xDoc.CreateElement("Instance");
            el.SetAttribute("Index", Index.ToString());
            el.SetAttribute("Description", Description);
            el.SetAttribute("InstanceNumber", InstanceNumber.ToString());
            el.SetAttribute("Enabled", Enabled.ToString());
            el.SetAttribute("InstanceActive", InstanceActive.ToString());
            // Type is written as its integer value so the XML constructor can cast it back.
            el.SetAttribute("Type", ((int)Type).ToString());
            el.SetAttribute("Resolution", (Resolution).ToString());
            el.SetAttribute("ACMEnabled", AppControllerEnabled.ToString());
            el.SetAttribute("ModifiedToSend", ModifiedToSend.ToString());
            el.SetAttribute("AreaIndex", AreaIndex.ToString());
            
            // The child order is fixed, but loading finds children by name, so the order does not
            // matter for reading them back.
            el.AppendChild(OccConfig.ToXML(xDoc, cultureInfo));
            el.AppendChild(LightConfig.ToXML(xDoc, cultureInfo));
            el.AppendChild(PushConfig.ToXML(xDoc, cultureInfo));
            el.AppendChild(AbsolutConfig.ToXML(xDoc, cultureInfo));
            // The flag passed as true matches the one used when copying the binary input in
            // CopyFrom.
            el.AppendChild(BinaryInput.ToXML(xDoc, cultureInfo, true));
            return el;
        }

        #endregion

        #region Methods
        /// <summary>
        /// Builds the XBL children of one instance node in a fixed order. They are short address,
        /// device type and instance number. Then come the optional instance-level external ID and
        /// conversion nodes, resolution, and the push-button signal and bit time. The app-control
        /// block, signal-level IDs and conversions, transition time, daylight parameters and area
        /// index follow. Later nodes depend on the type, AppControllerEnabled, enabledRtFeatures,
        /// areaEnabled and AreaIndex.
        /// </summary>
        internal List<XblElement> ToXBLItemList(int portID, int instanceIndex, List<DaliObject> enabledDlbjects, bool insEvents, bool insPoll, bool areaEnabled, List<List<DaliEcg>> daliEcgs, bool enabledRtFeatures)
        {
            List<XblElement> items = new List<XblElement>();
            // A local working mode is used for the transition-time choice below. Absolute inputs
            // always count as SLIDER and light sensors always as DAYLIGHT, whatever the binary
            // input stores; the binary input itself is not changed.
            var biMode = BinaryInput.WorkingMode;

            if (Type == DaliInstanceType.ABSOLUTE_ID)
                biMode = DaliBiMode.SLIDER;
            else if (Type == DaliInstanceType.LIGHT)
                biMode = DaliBiMode.DAYLIGHT;
            // BitConverter.GetBytes(int)[0] takes the least significant byte on little-endian
            // platforms. Only values up to 255 survive intact.
            XblNode addr = new XblNode((uint)IOTags.DALIShortAddr, 0x01, new byte[1] { BitConverter.GetBytes(ShortAddress)[0] });
            items.Add(addr);
            // An unmapped type returns -1 from GetInstanceTypeXBLValue, so this byte becomes 0xFF
            // on little-endian platforms.
            XblNode daliType = new XblNode((uint)IOTags.InputDeviceType, 0x01, new byte[1] { BitConverter.GetBytes(GetInstanceTypeXBLValue(Type))[0] });
            items.Add(daliType);
            XblNode instanceNum = new XblNode((uint)IOTags.InstanceNumber, 0x01, new byte[1] { BitConverter.GetBytes(InstanceNumber)[0] });
            items.Add(instanceNum);
            // The instance-level ID node is null when the instance has no signals or has a signal
            // with index 4 or 5. That null result also decides, further down, whether per-signal
            // ID nodes are added instead.
            XblNode instExternalIds = CreateInstancesExternalIDsXBLNode(portID, instanceIndex, enabledDlbjects);
            if (instExternalIds != null)
                items.Add(instExternalIds);
            XblNode instConversions = CreateInstancesConversionsXBLNode(portID, instanceIndex, enabledDlbjects);
            if (instConversions != null)
                items.Add(instConversions);
            // All three operands are evaluated, because > binds tighter than &. Resolution is
            // lowered only when events and polling are both requested and it is above 10, so for
            // example 12 becomes 10. The property itself is changed, so later ToXML calls and
            // GetRawLevelValue see the clamped value.
            if ((insEvents & insPoll) & Resolution > CFG_R_PUSH_SHORT)
                Resolution = CFG_R_PUSH_SHORT;          //If insert events and polling together, we need to set resolution to a lower value for avoiding spammig the bus.
            XblNode resolution = new XblNode((uint)IOTags.Resolution, 0x01, new byte[1] { BitConverter.GetBytes(Resolution)[0] });
            items.Add(resolution);


            if (Type == DaliInstanceType.PUSH_BUTTONS)
            {
                // The signal byte is 0 when events are not being inserted. Otherwise it is the low
                // byte of the configured BMS signal value.
                byte[] uShort0_eEvent1 = new byte[1];
                if (!insEvents)
                    uShort0_eEvent1[0] = BitConverter.GetBytes(0)[0];
                else
                    uShort0_eEvent1[0] = BitConverter.GetBytes((int)PushConfig.BmsSignal)[0];
                // Tag 0x07 with length 1, added only for push-button instances.
                XblNode signal = new XblNode(0x07, 0x01, uShort0_eEvent1);
                items.Add(signal);
                if (insEvents)
                {
                    // The 16-bit event bit time is truncated to ushort and passed through
                    // XBLParser.ReverseBytes before being turned into the two bytes of tag 0x08.
                    byte[] bmsBitEventTime = BitConverter.GetBytes(XBLParser.ReverseBytes((ushort)PushConfig.BmsBitEventTime));
                    XblNode bitTime = new XblNode(0x08, 0x02, bmsBitEventTime);
                    items.Add(bitTime);
                }
            }
            // Push buttons and absolute inputs need only AppControllerEnabled and a valid target
            // short address. They do not depend on enabledRtFeatures or on area membership. Note
            // that | on two booleans still gives the logical OR.
            if ((Type == DaliInstanceType.PUSH_BUTTONS | Type == DaliInstanceType.ABSOLUTE_ID) && (AppControllerEnabled) && ShortAddressValidation(daliEcgs))          //If there's a push button or Absolut input, their control always will set on pollid mode
            {
                var appControlConfig = BinaryInput.GetAppControlConfigXBLArray(Type, daliEcgs);
                XblNode appControl = new XblNode(0x09, (uint)appControlConfig.Length,appControlConfig);
                items.Add(appControl);
            }
            else if ((Type == DaliInstanceType.OCCUPANCY | Type == DaliInstanceType.LIGHT) && (enabledRtFeatures && AppControllerEnabled) && ShortAddressValidation(daliEcgs) && !areaEnabled && AreaIndex == -1)
            {
                // Occupancy and light sensors get the same app-control block, but only with
                // real-time features on, app control enabled, a valid target, and no area, either
                // at port level (areaEnabled false) or on the instance (AreaIndex -1).
                var appControlConfig = BinaryInput.GetAppControlConfigXBLArray(Type, daliEcgs);
                XblNode appControl = new XblNode(0x09, (uint)appControlConfig.Length, appControlConfig);
                items.Add(appControl);
            }
            // Per-signal external ID and conversion nodes are added only when the single
            // instance-level ID node was not produced, and only with real-time features on.
            if (instExternalIds == null && enabledRtFeatures)           //If there's only one instance we have to include external ids also in instance tree node
            {
                XblNode signalExternalIds = CreateExternalIDsXBLNode(portID, instanceIndex, enabledDlbjects, areaEnabled);
                if (signalExternalIds != null)
                    items.Add(signalExternalIds);
                XblNode signalConversions = CreateConversionsXBLNode(portID, instanceIndex, enabledDlbjects, areaEnabled);
                if (signalConversions != null)
                    items.Add(signalConversions);
                
            }
            // STAIRCASE mode sends the occupancy transition time multiplied by 100, for example 3
            // becomes 300, as two bytes under tag 0x0C. DAYLIGHT mode sends the binary input's
            // transition time unscaled. Both require app control, real-time features, and no area.
            if ((AppControllerEnabled && (biMode == DaliBiMode.STAIRCASE) && (!areaEnabled && (AreaIndex == -1))) && enabledRtFeatures)
            {
                var transitionTime = BitConverter.GetBytes(XBLParser.ReverseBytes((ushort)(OccConfig.TransitionTime * 100)));
                XblNode transTime = new XblNode(0x0C, 0x02, transitionTime);
                items.Add(transTime);
            }else if ((AppControllerEnabled && (biMode == DaliBiMode.DAYLIGHT) && (!areaEnabled && AreaIndex == -1)) && enabledRtFeatures)
            {
                var transitionTime = BitConverter.GetBytes(XBLParser.ReverseBytes((ushort)(BinaryInput.TransitionTime)));
                XblNode transTime = new XblNode(0x0C, 0x02, transitionTime);
                items.Add(transTime);
            }
            // Light sensors outside any area also get the target lux level (two bytes, tag 0x0D)
            // and one byte each for daylight step, hysteresis, minimum and power-up behaviour
            // (tags 0x0E to 0x11). Only the low byte of each of the four single-byte values is
            // sent.
            if ((AppControllerEnabled && Type == DaliInstanceType.LIGHT && (!areaEnabled && AreaIndex == -1)) && enabledRtFeatures)
            {
                var targetLuxLevel = BitConverter.GetBytes(XBLParser.ReverseBytes((ushort)(BinaryInput.TargetLuxLevel)));
                XblNode targetLux = new XblNode(0x0D, 0x02, targetLuxLevel);
                items.Add(targetLux);
                XblNode daylStep = new XblNode(0x0E, 0x01, new byte[1] { BitConverter.GetBytes(BinaryInput.DaylightStep)[0] });
                items.Add(daylStep);
                XblNode daylHyst = new XblNode(0x0F, 0x01, new byte[1] { BitConverter.GetBytes(BinaryInput.DaylightHysteresis)[0] });
                items.Add(daylHyst);
                XblNode daylMin = new XblNode(0x10, 0x01, new byte[1] { BitConverter.GetBytes(BinaryInput.DaylightMinimum)[0] });
                items.Add(daylMin);
                XblNode powUpBhvr = new XblNode(0x11, 0x01, new byte[1] { BitConverter.GetBytes(BinaryInput.PowerUpBehaviour)[0] });
                items.Add(powUpBhvr);
            }
            // Occupancy and light instances inside an area send the area index in one byte. On
            // port 1 the index is offset by 16, so AreaIndex 2 becomes 18; other ports send it
            // unchanged. Only the low byte is kept.
            if ((Type == DaliInstanceType.OCCUPANCY | Type == DaliInstanceType.LIGHT) && areaEnabled && AreaIndex != -1 && enabledRtFeatures)
            {
                int plusBase = 0;
                if (portID == 1)
                    plusBase = CFG_R_ABS_DEAD;
                XblNode areaNode = new XblNode(0x12, 0x01, new byte[1] { BitConverter.GetBytes(AreaIndex + plusBase)[0] });
                items.Add(areaNode);
            }

            return items;
        }

        /// <summary>
        /// Builds tag 0x0A with one child per distinct signal node number, each holding that
        /// signal's external ID bytes. Returns null when no child was added.
        /// </summary>
        private XblNode CreateExternalIDsXBLNode(int portIndex, int instanceIndex, List<DaliObject> enabledObjects, bool areaEnabled)
        {
            List<DaliObject> mySigns = JalvirixDali.GetSignalsInInstance(portIndex, enabledObjects, instanceIndex);
            // Sorting by SignalIndex makes the lowest-indexed signal win when two signals share a
            // node number, because later duplicates are skipped.
            mySigns = mySigns.OrderBy(x => x.SignalIndex).ToList();

            XblNode externalIds = new XblNode(0x0A);
            for (int i = 0; i < mySigns.Count; i++)
            {
                var id = JalvirixBinaryOps.GetExternalIdBytes(mySigns[i].ExternalID, mySigns[i].UseLinkTable);
                int nodeNumber = JalvirixDali.GetSignalInstanceNodeNumber(mySigns[i].SignalIndex);

                // When areas are enabled, the signal with index 5 is left out entirely.
                if (mySigns[i].SignalIndex != 5 || !areaEnabled)
                {
                    bool added = false;
                    // Children are compared by tag only. If a second signal maps to the same node
                    // number, its ID is dropped, not merged.
                    foreach (XblElement node in externalIds.Items)          //Avoid adding duplicated ids
                    {
                        if ((int)node.tagId == nodeNumber)
                        {
                            added = true;
                            break;
                        }
                    }
                    if (!added)
                    {
                        XblNode convertedExternalId = new XblNode((uint)nodeNumber, (uint)(id.Length), id);
                        externalIds.Items.Add(convertedExternalId);
                    }

                    // The parent length and data are recalculated after every signal that passes
                    // the index-5 test, even when its child was a duplicate. The returned node
                    // therefore reflects all children added so far.
                    XBLParser.UpdateNodeLenghtAndData(ref externalIds);
                }
            }
            // An empty container is returned as null so the caller can omit it.
            if (externalIds.Items.Count == 0)
                return null;

            return externalIds;
        }
        /// <summary>
        /// Same shape as CreateExternalIDsXBLNode but for conversion IDs under tag 0x0B. Each child
        /// is one byte, the low byte of ConversionID.
        /// </summary>
        private XblNode CreateConversionsXBLNode(int portIndex, int instanceIndex, List<DaliObject> enabledObjects, bool areaEnabled)
        {
            List<DaliObject> mySigns = JalvirixDali.GetSignalsInInstance(portIndex, enabledObjects, instanceIndex);
            mySigns = mySigns.OrderBy(x => x.SignalIndex).ToList();

            XblNode convertionIds = new XblNode(0x0B);

            for (int i = 0; i < mySigns.Count; i++)
            {
                // A ConversionID of 255 means the signal has no conversion, so it adds nothing.
                if (mySigns[i].ConversionID != 255)
                {
                    var cid = new byte[1] { BitConverter.GetBytes(mySigns[i].ConversionID)[0] };
                    int nodeNumber = JalvirixDali.GetSignalInstanceNodeNumber(mySigns[i].SignalIndex);

                    if (mySigns[i].SignalIndex != 5 || !areaEnabled)
                    {
                        bool added = false;
                        foreach (XblElement node in convertionIds.Items)          //Avoid adding duplicated ids
                        {
                            if ((int)node.tagId == nodeNumber)
                            {
                                added = true;
                                break;
                            }
                        }
                        if (!added)
                        {
                            XblNode convertedId = new XblNode((uint)nodeNumber, (uint)(cid.Length), cid);
                            convertionIds.Items.Add(convertedId);
                        }

                        XBLParser.UpdateNodeLenghtAndData(ref convertionIds);
                    }
                }
            }
            if (convertionIds.Items.Count == 0)
                return null;

            return convertionIds;
        }

        /// <summary>
        /// In case of slider, short address doesn't depends of device behavior, is given from an ECG that must be registered as such in JalvirixBox MAPS.
        /// </summary>
        /// <param name="daliEcgs">List of registered ECGs.</param>
        /// <returns>If short address belongs to a registered device or doesn't depend a device.</returns>
        private bool ShortAddressValidation(List<List<DaliEcg>> daliEcgs)
        {

            // Returns false only when an ECG list exists, the binary input targets an ECG, and no
            // ECG on the target port has the binary input's short address, not the instance's.
            // With an empty outer list the check passes. When it runs, TargetPortIndex must be a
            // valid index into daliEcgs.
            if (daliEcgs.Count > 0 && BinaryInput.TargetMode == DaliBiTarget.ECG && daliEcgs[BinaryInput.TargetPortIndex].Exists(x => x.ShortAddress == BinaryInput.ShortAddress) == false)
                return false;

            return true;
        }
        /// <summary>
        /// Produces the single instance-level external ID under tag 0x04, taken from the
        /// lowest-indexed signal.
        /// </summary>
        private XblNode CreateInstancesExternalIDsXBLNode(int portIndex, int instanceIndex, List<DaliObject> enabledObjects)
        {
            List<DaliObject> mySigns = JalvirixDali.GetSignalsInInstance(portIndex, enabledObjects, instanceIndex);
            mySigns = mySigns.OrderBy(x => x.SignalIndex).ToList();

            // No node is produced when the instance has no signals, or when any of its signals has
            // index 4 or 5. Those cases fall back to the per-signal nodes in ToXBLItemList.
            if (!mySigns.Any() || mySigns.Exists(x => x.SignalIndex == 4 || x.SignalIndex == 5))
                return null;
            var id = JalvirixBinaryOps.GetExternalIdBytes(mySigns[0].ExternalID, mySigns[0].UseLinkTable);
            return new XblNode(0x04, (uint)id.Length, id);
        }
        /// <summary>
        /// Instance-level counterpart for conversions, under tag 0x05. It applies the same
        /// exclusions as the ID version, and also skips when the lowest-indexed signal has
        /// ConversionID 255.
        /// </summary>
        private XblNode CreateInstancesConversionsXBLNode(int portIndex, int instanceIndex, List<DaliObject> enabledObjects)
        {
            List<DaliObject> mySigns = JalvirixDali.GetSignalsInInstance(portIndex, enabledObjects, instanceIndex);
            mySigns = mySigns.OrderBy(x => x.SignalIndex).ToList();

            if (!mySigns.Any() || mySigns[0].ConversionID == 255 || mySigns.Exists(x => x.SignalIndex == 4 || x.SignalIndex == 5))
                return null;

            var cid = new byte[1] { BitConverter.GetBytes(mySigns.First().ConversionID)[0] };
            return new XblNode(0x05, 0x01, cid);
        }
        /// <summary>
        /// Maps each instance type to the number used in the XBL device-type node. Unknown types
        /// give -1.
        /// </summary>
        private int GetInstanceTypeXBLValue(DaliInstanceType type)
        {
            switch (type)
            {
                case DaliInstanceType.PUSH_BUTTONS:
                    return 1;
                case DaliInstanceType.ABSOLUTE_ID:
                    return 2;
                case DaliInstanceType.OCCUPANCY:
                    return 3;
                case DaliInstanceType.LIGHT:
                    return 4;
                default:
                    return -1;
            }
        }
        /// <summary>
        /// Builds a write string for short address sa. It starts with "SA[&lt;hex
        /// sa&gt;]:IN[&lt;hex instance&gt;];", then the active flag and the event filter, then the
        /// type's own registers, each followed by ";". For example, sa 0x1A, instance 2, active,
        /// occupancy and vacant events gives "SA[1A]:IN[2];P80[1];P81[3];" followed by the
        /// occupancy registers.
        /// </summary>
        internal string GetAllParamSetConfigString(int sa)
        {
            string parSetConfig = "";
            parSetConfig += "SA[" + sa.ToString("X") + "]:IN[" + InstanceNumber.ToString("X") + "];";

            parSetConfig += GetInstanceParamString(CFG_W_ALL_ACTIVE) + ";";
            parSetConfig += GetInstanceParamString(CFG_W_ALL_EVENTFILTER) + ";";

            switch (Type)
            {
                case DaliInstanceType.OCCUPANCY:
                    // The hold time is built twice: once to test for the empty result and once to
                    // append it. When the hold time has no valid value, the register and its ";"
                    // are left out completely.
                    if (GetInstanceParamString(CFG_W_OCC_HOLDTIME) != "")  //when no configured, no holdtime for one instance
                        parSetConfig += GetInstanceParamString(CFG_W_OCC_HOLDTIME) + ";";
                    parSetConfig += GetInstanceParamString(CFG_W_OCC_REPORTTIME) + ";";
                    parSetConfig += GetInstanceParamString(CFG_W_OCC_DEADTIME) + ";";
                    break;
                case DaliInstanceType.LIGHT:
                    parSetConfig += GetInstanceParamString(CFG_W_LGHT_REPORTTIME) + ";";
                    parSetConfig += GetInstanceParamString(CFG_W_LGHT_DEADTIME) + ";";
                    parSetConfig += GetInstanceParamString(CFG_W_LGHT_HYSMIN) + ";";
                    parSetConfig += GetInstanceParamString(CFG_W_LGHT_HYSTIME) + ";";
                    break;
                case DaliInstanceType.PUSH_BUTTONS:
                    parSetConfig += GetInstanceParamString(CFG_W_PUSH_SHORT) + ";";
                    parSetConfig += GetInstanceParamString(CFG_W_PUSH_DOUBLE) + ";";
                    parSetConfig += GetInstanceParamString(CFG_W_PUSH_REPEAT) + ";";
                    parSetConfig += GetInstanceParamString(CFG_W_PUSH_STUCK) + ";";
                    break;
                case DaliInstanceType.ABSOLUTE_ID:
                    parSetConfig += GetInstanceParamString(CFG_W_ABS_DEAD) + ";";
                    parSetConfig += GetInstanceParamString(CFG_W_ABS_REPORT) + ";";
                    break;
            }
            //No parstring for no writable status

            return parSetConfig;
        }
        /// <summary>
        /// Formats one write register as "P&lt;hex register&gt;[&lt;hex value&gt;]". For example,
        /// CFG_W_ALL_ACTIVE with InstanceActive true gives "P80[1]". A register not listed below
        /// still gives "P&lt;reg&gt;[]" with an empty value.
        /// </summary>
        private string GetInstanceParamString(int signalIndex)
        {
            string parSetConfig = "P" + signalIndex.ToString("X") + "[";
            switch (signalIndex)
            {
                case CFG_W_ALL_ACTIVE:
                    parSetConfig += Convert.ToInt32(InstanceActive).ToString("X");
                    break;
                case CFG_W_ALL_EVENTFILTER:
                    // For a type with no event layout, GetEventFilterParamString returns -1, which
                    // hex-formats as "FFFFFFFF".
                    parSetConfig += GetEventFilterParamString().ToString("X");
                    break;
                case CFG_W_OCC_HOLDTIME:
                    // The value 255 from the hold-time helper means it has no value for the
                    // current range. An empty string is returned instead of a parameter so that
                    // the caller can skip it.
                    if (OccConfig.GetHoldTimeParamString() == 255) //Configured only for 8 or 16 bit ranges
                        return "";
                    else
                        parSetConfig += OccConfig.GetHoldTimeParamString().ToString("X");
                    break;
                case CFG_W_OCC_DEADTIME:
                    parSetConfig += OccConfig.GetDeadTimeParamString().ToString("X");
                    break;
                case CFG_W_OCC_REPORTTIME:
                    parSetConfig += OccConfig.GetReportTimeParamString().ToString("X");
                    break;
                case CFG_W_LGHT_REPORTTIME:
                    parSetConfig += LightConfig.GetReportTimeParamString().ToString("X");
                    break;
                case CFG_W_LGHT_DEADTIME:
                    parSetConfig += LightConfig.GetDeadTimeParamString().ToString("X");
                    break;
                case CFG_W_LGHT_HYSMIN:
                    parSetConfig += LightConfig.GetHysteresisMinParamString().ToString("X");
                    break;
                case CFG_W_LGHT_HYSTIME:
                    parSetConfig += LightConfig.GetHysteresisTimeParamString().ToString("X");
                    break;
                case CFG_W_ABS_DEAD:
                    parSetConfig += AbsolutConfig.GetDeadTimeParamString().ToString("X");
                    break;
                case CFG_W_ABS_REPORT:
                    parSetConfig += AbsolutConfig.GetReportTimeParamString().ToString("X");
                    break;
                case CFG_W_PUSH_SHORT:
                    parSetConfig += PushConfig.GetShortTimeParamString().ToString("X");
                    break;
                case CFG_W_PUSH_DOUBLE:
                    parSetConfig += PushConfig.GetDoubleTimeParamString().ToString("X");
                    break;
                case CFG_W_PUSH_REPEAT:
                    parSetConfig += PushConfig.GetRepeatTimeParamString().ToString("X");
                    break;
                case CFG_W_PUSH_STUCK:
                    parSetConfig += PushConfig.GetStuckTimeParamString().ToString("X");
                    break;
            }

            parSetConfig += "]";
            return parSetConfig;
        }
        /// <summary>
        /// Builds a read request for every register that applies to the instance type. Each
        /// register is produced by the shared empty-parameter helper and separated by ";".
        /// Resolution, status and the event filter are always requested.
        /// </summary>
        public string GetAskParamsStringInstance(int sa)
        {
            string askParams = "";
            askParams += "SA[" + sa.ToString("X") + "]:IN[" + InstanceNumber.ToString("X") + "];";

            askParams += JalvirixDali.GetEmptyParamString(CFG_R_ALL_RESOLUTION) + ";";
            askParams += JalvirixDali.GetEmptyParamString(CFG_R_ALL_STATUS) + ";";
            askParams += JalvirixDali.GetEmptyParamString(CFG_R_ALL_EVENTFILTER) + ";";
            switch (Type)
            {
                case DaliInstanceType.OCCUPANCY:
                    askParams += JalvirixDali.GetEmptyParamString(CFG_R_OCC_HOLDTIME) + ";";
                    askParams += JalvirixDali.GetEmptyParamString(CFG_R_OCC_REPORTTIME) + ";";
                    askParams += JalvirixDali.GetEmptyParamString(CFG_R_OCC_DEADTIME) + ";";
                    break;
                case DaliInstanceType.LIGHT:
                    askParams += JalvirixDali.GetEmptyParamString(CFG_R_LGHT_REPORTTIME) + ";";
                    askParams += JalvirixDali.GetEmptyParamString(CFG_R_LGHT_DEADTIME) + ";";
                    askParams += JalvirixDali.GetEmptyParamString(CFG_R_LGHT_HYSMIN) + ";";
                    askParams += JalvirixDali.GetEmptyParamString(CFG_R_LGHT_HYSTIME) + ";";
                    break;
                case DaliInstanceType.PUSH_BUTTONS:
                    askParams += JalvirixDali.GetEmptyParamString(CFG_R_PUSH_SHORT) + ";";
                    // Push buttons also request the short-press and double-press minimum
                    // registers. These have no write counterparts in GetAllParamSetConfigString.
                    askParams += JalvirixDali.GetEmptyParamString(CFG_R_PUSH_SHORTMIN) + ";";
                    askParams += JalvirixDali.GetEmptyParamString(CFG_R_PUSH_DOUBLE) + ";";
                    askParams += JalvirixDali.GetEmptyParamString(CFG_R_PUSH_DOUBLEMIN) + ";";
                    askParams += JalvirixDali.GetEmptyParamString(CFG_R_PUSH_REPEAT) + ";";
                    askParams += JalvirixDali.GetEmptyParamString(CFG_R_PUSH_STUCK) + ";";
                    break;
                case DaliInstanceType.ABSOLUTE_ID:
                    askParams += JalvirixDali.GetEmptyParamString(CFG_R_ABS_DEAD) + ";";
                    askParams += JalvirixDali.GetEmptyParamString(CFG_R_ABS_REPORT) + ";";
                    break;
            }
            return askParams;
        }

        /// <summary>
        /// For events recovering.
        /// </summary>
        /// <param name="sa">The current short address/</param>
        /// <returns>Ask sensor status param string.</returns>
        public string GetAskSensorStatusString(int sa)
        {
            // Same header as the other strings, followed by only the status register. Its reply is
            // handled by ParseInstanceStatusFromLine through UpdateInstanceConfigWithParam.
            string askMsg = "";
            askMsg += "SA[" + sa.ToString("X") + "]:IN[" + InstanceNumber.ToString("X") + "];";

            askMsg += JalvirixDali.GetEmptyParamString(CFG_R_ALL_STATUS) + ";";

            return askMsg;
        }
        /// <summary>
        /// Applies one reply parameter to the instance. Resolution, status and event filter are
        /// stored here and return true. Every other known register returns the result of the
        /// matching configuration parser. An unknown register is ignored and reported as success.
        /// Any exception, including a malformed string, is logged and reported as false.
        /// </summary>
        internal bool UpdateInstanceConfigWithParam(string paramString)
        {
            try
            {
                // The register is the hexadecimal text between the first character and the first
                // "[". For example, "P3[1F]" gives register 3. A string without "[" makes
                // Substring throw, and the catch below turns that into false.
                int reg = Convert.ToInt32(paramString.Substring(1, paramString.IndexOf("[") - 1), 16);
                // Extracts the value part of the parameter; the register cases below read it as
                // hexadecimal.
                string value = JalvirixUtils.TypeUtils.ParseParameter(paramString);
                switch (reg)
                {
                    case CFG_R_ALL_RESOLUTION:
                        Resolution = Convert.ToInt32(value, 16);
                        break;
                    case CFG_R_ALL_STATUS:
                        ParseInstanceStatusFromLine(value);
                        break;
                    case CFG_R_ALL_EVENTFILTER:
                        ParseEventFilterFromLine(value);
                        break;
                    case CFG_R_OCC_HOLDTIME:
                        return OccConfig.ParseHoldTime(value);
                    case CFG_R_OCC_REPORTTIME:
                        return OccConfig.ParseReportTime(value);
                    case CFG_R_OCC_DEADTIME:
                        return OccConfig.ParseDeadTime(value);
                    case CFG_R_LGHT_REPORTTIME:
                        return LightConfig.ParseReportTime(value);
                    case CFG_R_LGHT_DEADTIME:
                        return LightConfig.ParseDeadTime(value);
                    case CFG_R_LGHT_HYSMIN:
                        return LightConfig.ParseHysteresisMin(value);
                    case CFG_R_LGHT_HYSTIME:
                        return LightConfig.ParseHysteresisTime(value);
                    case CFG_R_PUSH_SHORT:
                        return PushConfig.ParseShortTime(value);
                    case CFG_R_PUSH_SHORTMIN:
                        return PushConfig.ParseShortMinTime(value);
                    case CFG_R_PUSH_DOUBLE:
                        return PushConfig.ParseDoubleTime(value);
                    case CFG_R_PUSH_DOUBLEMIN:
                        return PushConfig.ParseDoubleMinTime(value);
                    case CFG_R_PUSH_REPEAT:
                        return PushConfig.ParseRepeatTime(value);
                    case CFG_R_PUSH_STUCK:
                        return PushConfig.ParseStuckTime(value);
                    case CFG_R_ABS_REPORT:
                        return AbsolutConfig.ParseReportTime(value);
                    case CFG_R_ABS_DEAD:
                        return AbsolutConfig.ParseDeadTime(value);
                }
                return true;
            }
            catch (Exception ex)
            {
                // Parse errors are logged rather than rethrown, so a caller sees only the false
                // result.
                SessionLog.WriteError("Unable to parse param: ", ex);
                return false;
            }
        }
        /// <summary>
        /// Unpacks the event-filter bitmask into the flags of the current type, using the same bit
        /// order that GetEventFilterParamString packs. For example, an occupancy value of 0x05
        /// turns on occupied and repeat events and turns off vacant events.
        /// </summary>
        private void ParseEventFilterFromLine(string value)
        {
            int val = Convert.ToInt32(value, 16);
            switch (Type)
            {
                case DaliInstanceType.OCCUPANCY:
                    OccConfig.OccEvEnabled = Convert.ToBoolean(val & 0x01);
                    OccConfig.VacantEvEnabled = Convert.ToBoolean((val & 0x02) >> 1);
                    OccConfig.RepeatEvEnabled = Convert.ToBoolean((val & 0x04) >> 2);
                    OccConfig.MovementEvEnabled = Convert.ToBoolean((val & 0x08) >> 3);
                    OccConfig.NoMovementEvEnabled = Convert.ToBoolean((val & 0x10) >> 4);
                    break;
                case DaliInstanceType.LIGHT:
                    LightConfig.IlumEvEnabled = Convert.ToBoolean(val & 0x01);
                    break;
                case DaliInstanceType.ABSOLUTE_ID:
                    AbsolutConfig.PositionEvEnabled = Convert.ToBoolean(val & 0x01);
                    break;
                // Push buttons use all eight bits, from release (bit 0) to stuck (bit 7).
                case DaliInstanceType.PUSH_BUTTONS:
                    PushConfig.ButtonReleaseEvEnabled = Convert.ToBoolean(val & 0x01);
                    PushConfig.ButtonPressedEvEnabled = Convert.ToBoolean((val & 0x02) >> 1);
                    PushConfig.ShortPressEvEnabled = Convert.ToBoolean((val & 0x04) >> 2);
                    PushConfig.DoublePressEvEnabled = Convert.ToBoolean((val & 0x08) >> 3);
                    PushConfig.LongPressStartEvEnabled = Convert.ToBoolean((val & 0x10) >> 4);
                    PushConfig.LongPressRptEvEnabled = Convert.ToBoolean((val & 0x20) >> 5);
                    PushConfig.LongPressStopEvEnabled = Convert.ToBoolean((val & 0x40) >> 6);
                    PushConfig.ButtonStuckEvEnabled = Convert.ToBoolean((val & 0x80) >> 7);
                    break;
            }
        }
        /// <summary>
        /// Only bit 1 of the status byte is used, and it sets InstanceActive. For example, "2" or
        /// "3" gives true, and "1" gives false.
        /// </summary>
        private void ParseInstanceStatusFromLine(string value)
        {
            int val = Convert.ToInt32(value, 16);
            InstanceActive = Convert.ToBoolean((val & 0x02) >> 1);
        }

        /// <summary>
        /// Packs the current type's event flags into one integer, one bit per flag. For example,
        /// occupancy with only occupied and vacant events on gives 1 + 2 = 3. Light and absolute
        /// input use bit 0 only.
        /// </summary>
        private int GetEventFilterParamString()
        {
            switch (Type)
            {
                case DaliInstanceType.OCCUPANCY:
                    return Convert.ToInt32(OccConfig.OccEvEnabled) +
                        (Convert.ToInt32(OccConfig.VacantEvEnabled) << 1) + (Convert.ToInt32(OccConfig.RepeatEvEnabled) << 2) +
                        (Convert.ToInt32(OccConfig.MovementEvEnabled) << 3) + (Convert.ToInt32(OccConfig.NoMovementEvEnabled) << 4);

                case DaliInstanceType.LIGHT:
                    return Convert.ToInt32(LightConfig.IlumEvEnabled);

                case DaliInstanceType.ABSOLUTE_ID:
                    return Convert.ToInt32(AbsolutConfig.PositionEvEnabled);

                case DaliInstanceType.PUSH_BUTTONS:
                    return Convert.ToInt32(PushConfig.ButtonReleaseEvEnabled) +
                       (Convert.ToInt32(PushConfig.ButtonPressedEvEnabled) << 1) + (Convert.ToInt32(PushConfig.ShortPressEvEnabled) << 2) +
                       (Convert.ToInt32(PushConfig.DoublePressEvEnabled) << 3) + (Convert.ToInt32(PushConfig.LongPressStartEvEnabled) << 4) +
                       (Convert.ToInt32(PushConfig.LongPressRptEvEnabled) << 5) + (Convert.ToInt32(PushConfig.LongPressStopEvEnabled) << 6) +
                       (Convert.ToInt32(PushConfig.ButtonStuckEvEnabled) << 7);
            }
            // Returned for types with no event layout. When written as a parameter it hex-formats
            // as "FFFFFFFF".
            return -1;
        }

        /// <summary>
        /// The tree label is the description followed by a short type suffix, for example "Hall -
        /// OCC".
        /// </summary>
        public string GetInstanceNodeName()
        {
            switch (Type)
            {
                case DaliInstanceType.ABSOLUTE_ID:
                    return Description + " - AI";
                case DaliInstanceType.LIGHT:
                    return Description + " - LIGHT";
                case DaliInstanceType.OCCUPANCY:
                    return Description + " - OCC";
                case DaliInstanceType.PUSH_BUTTONS:
                    return Description + " - PB";
            }
            // An unknown type yields an empty name.
            return "";
        }

        /// <summary>
        /// The node's name and text are the same label, and its check box mirrors
        /// AppControllerEnabled.
        /// </summary>
        public TreeNode GetInstanceTreeNode()
        {
            return new TreeNode()
            {
                Name = GetInstanceNodeName(),
                Text = GetInstanceNodeName(),
                Checked = AppControllerEnabled
            };
        }

        /// <summary>
        /// Checks whether the instance is active and the selected push-button and occupancy events
        /// and the report time are all on, whatever the instance type. It returns true if any of
        /// them was off. With modifyEvents false it only reports; otherwise it also switches them
        /// on and sets ModifiedToSend when something was off.
        /// </summary>
        internal bool CheckEvents(bool modifyEvents = true)
        {
            bool fixWasDone = false;
            // Double-press and long-press-stop events are not part of this check, and neither is
            // AppControllerEnabled.
            if (!InstanceActive || !PushConfig.ButtonReleaseEvEnabled ||
                !PushConfig.ButtonPressedEvEnabled ||
                !PushConfig.ShortPressEvEnabled ||
                !PushConfig.LongPressStartEvEnabled ||
                !PushConfig.LongPressRptEvEnabled ||
                !PushConfig.ButtonStuckEvEnabled ||
                !OccConfig.OccEvEnabled ||
                !OccConfig.VacantEvEnabled ||
                !OccConfig.ReportTimeEnabled
                )
            {
                fixWasDone = true;
            }
            // Nothing is modified in report-only mode.
            if (!modifyEvents)
                return fixWasDone;

            // ModifiedToSend is only ever set to true here, never cleared. An instance that needed
            // no change keeps whatever value it had.
            if (fixWasDone)
                ModifiedToSend = true;

            InstanceActive = true;
            // AppControllerEnabled is forced on even though it is not checked above. Turning it on
            // alone does not set ModifiedToSend.
            AppControllerEnabled = true;
            //Only the ones that user are interested
            PushConfig.ButtonReleaseEvEnabled = true;
            PushConfig.ButtonPressedEvEnabled = true;
            PushConfig.ShortPressEvEnabled = true;
            PushConfig.LongPressStartEvEnabled = true;
            PushConfig.LongPressRptEvEnabled = true;
            PushConfig.ButtonStuckEvEnabled = true;
            OccConfig.OccEvEnabled = true;
            OccConfig.VacantEvEnabled = true;
            // An existing report time is kept. Only when reporting was disabled is it enabled and
            // set to 20.
            if (!OccConfig.ReportTimeEnabled)
            {
                OccConfig.ReportTimeEnabled = true;
                OccConfig.ReportTime = 20f;
            }

            return fixWasDone;

        }
        #endregion
    }
}
