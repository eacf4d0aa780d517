using QuameTix.Protocols.DALI.External;
using QuameTix.Protocols.DALI.Inputs;
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Xml;

namespace QuameTix.Protocols.DALI
{
    /// <summary>
    /// Behaviour of a binary input, or of the application controller of an instance or an area:
    /// the working mode, what it switches or dims, and which target (broadcast, group or ECG) it
    /// acts on. The port binary inputs use only the first part; instances and areas also use the
    /// application-control part (actions, occupancy and daylight settings).
    /// </summary>
    public class DaliBinaryInput
    {
        /// <summary>
        /// Size of the binary input configuration block sent to the gateway.
        /// </summary>
        public const int BINARY_CONFIG_LENGTH = 16;

        /// <summary>
        /// Number of binary inputs of each port.
        /// </summary>
        public const int BINARY_INPUTS_PER_PORT = 4;

        #region Properties

        public int Index { get; set; }

        public DaliBiMode WorkingMode { get; set; }

        public DaliBiSwitchMode SwitchMode { get; set; }

        /// <summary>
        /// Level in percent used by the switch mode LEVEL.
        /// </summary>
        public double Level { get; set; }

        public int Scene { get; set; }

        public bool CyclicSending { get; set; }

        /// <summary>
        /// Seconds between cyclic sendings.
        /// </summary>
        public int CyclicTime { get; set; }

        public DaliBiDimmerMode DimmerMode { get; set; }

        /// <summary>
        /// Dimmer step time in ms.
        /// </summary>
        public int Time { get; set; }

        public DaliBiTarget TargetMode { get; set; }

        public int GroupIndex { get; set; }

        public int ShortAddress { get; set; }

        /// <summary>
        /// Port of the ECGs or groups the input acts on.
        /// </summary>
        public int TargetPortIndex { get; set; }

        //Application control: push buttons
        public DaliToggleMode ToggleMode { get; set; }

        public DaliActionConfig State1 { get; set; }

        public DaliActionConfig State2 { get; set; }

        public DaliActionConfig ShortPress { get; set; }

        public DaliActionConfig LongPress { get; set; }

        public DaliActionConfig DoublePress { get; set; }

        //Application control: occupancy
        public bool OccupancySelectLevel { get; set; }

        public bool OccupancySelectScene { get; set; }

        public bool VacancySelectLevel { get; set; }

        public bool VacancySelectScene { get; set; }

        public bool TransitionSelectLevel { get; set; }

        public bool TransitionSelectScene { get; set; }

        public double LevelOccupancy { get; set; }

        public double LevelVacancy { get; set; }

        public double LevelStaircase { get; set; }

        public int SceneOccupancy { get; set; }

        public int SceneVacancy { get; set; }

        public int SceneStaircase { get; set; }

        /// <summary>
        /// Staircase time of an area, 1 to 255.
        /// </summary>
        public float StarcaiseTimer { get; set; }

        public float TransitionTime { get; set; }

        //Application control: daylight
        public int TargetLuxLevel { get; set; }

        public int DaylightStep { get; set; }

        public int DaylightHysteresis { get; set; }

        public int DaylightMinimum { get; set; }

        /// <summary>
        /// True when the daylight control continues after a power up, false when it waits to be
        /// activated again.
        /// </summary>
        public bool PowerUpBehaviour { get; set; }

        public ushort StartLevel { get; set; }

        public int SceneIndex { get; set; }

        #endregion

        #region Constructors

        /// <summary>
        /// Default application controller of an instance (isArea false) or of an area (isArea
        /// true). The long press dims up and down continuously when the RT features are on, and
        /// steps otherwise. An area starts in occupancy mode.
        /// </summary>
        public DaliBinaryInput(int portIndex, bool enableRtFeatures, bool isArea)
        {
            SetDefaults(enableRtFeatures);
            TargetPortIndex = portIndex;
            if (isArea)
            {
                WorkingMode = DaliBiMode.OCCUPANCY;
                TargetMode = DaliBiTarget.GROUP;
            }
        }

        /// <summary>
        /// Copies the binary input configuration. With copyState the application-control state
        /// (actions, occupancy and daylight settings) is copied too; otherwise it keeps its
        /// defaults. The actions are copied into new objects, so the copy shares nothing.
        /// </summary>
        public DaliBinaryInput(DaliBinaryInput baseObject, bool copyState)
        {
            SetDefaults(false);

            Index = baseObject.Index;
            WorkingMode = baseObject.WorkingMode;
            SwitchMode = baseObject.SwitchMode;
            Level = baseObject.Level;
            Scene = baseObject.Scene;
            CyclicSending = baseObject.CyclicSending;
            CyclicTime = baseObject.CyclicTime;
            DimmerMode = baseObject.DimmerMode;
            Time = baseObject.Time;
            TargetMode = baseObject.TargetMode;
            GroupIndex = baseObject.GroupIndex;
            ShortAddress = baseObject.ShortAddress;
            TargetPortIndex = baseObject.TargetPortIndex;

            if (!copyState)
                return;

            ToggleMode = baseObject.ToggleMode;
            State1 = new DaliActionConfig(baseObject.State1);
            State2 = new DaliActionConfig(baseObject.State2);
            ShortPress = new DaliActionConfig(baseObject.ShortPress);
            LongPress = new DaliActionConfig(baseObject.LongPress);
            DoublePress = new DaliActionConfig(baseObject.DoublePress);

            OccupancySelectLevel = baseObject.OccupancySelectLevel;
            OccupancySelectScene = baseObject.OccupancySelectScene;
            VacancySelectLevel = baseObject.VacancySelectLevel;
            VacancySelectScene = baseObject.VacancySelectScene;
            TransitionSelectLevel = baseObject.TransitionSelectLevel;
            TransitionSelectScene = baseObject.TransitionSelectScene;
            LevelOccupancy = baseObject.LevelOccupancy;
            LevelVacancy = baseObject.LevelVacancy;
            LevelStaircase = baseObject.LevelStaircase;
            SceneOccupancy = baseObject.SceneOccupancy;
            SceneVacancy = baseObject.SceneVacancy;
            SceneStaircase = baseObject.SceneStaircase;
            StarcaiseTimer = baseObject.StarcaiseTimer;
            TransitionTime = baseObject.TransitionTime;

            TargetLuxLevel = baseObject.TargetLuxLevel;
            DaylightStep = baseObject.DaylightStep;
            DaylightHysteresis = baseObject.DaylightHysteresis;
            DaylightMinimum = baseObject.DaylightMinimum;
            PowerUpBehaviour = baseObject.PowerUpBehaviour;
            StartLevel = baseObject.StartLevel;
            SceneIndex = baseObject.SceneIndex;
        }

        /// <summary>
        /// Reads a port binary input written by ToXML without the application-control part. The
        /// position in the list is the index when the file has none.
        /// </summary>
        public DaliBinaryInput(XmlNode node, int index)
        {
            SetDefaults(false);
            Index = index;
            ParseBinaryConfigXML(node, CultureInfo.InvariantCulture);
        }

        /// <summary>
        /// Reads the application controller of an instance or an area, written by ToXML with the
        /// application-control part. A missing node gives the defaults.
        /// </summary>
        public DaliBinaryInput(XmlNode node, CultureInfo cultureInfo)
        {
            SetDefaults(false);
            if (node == null)
                return;

            ParseBinaryConfigXML(node, cultureInfo);

            ToggleMode = (DaliToggleMode)XmlUtils.GetAttributeWithDefault(node, "ToggleMode", (int)ToggleMode);
            // Each action is read only when its child element exists, so older files keep the
            // default actions.
            if (node.SelectSingleNode("State1") != null)
                State1 = new DaliActionConfig(node, "State1");
            if (node.SelectSingleNode("State2") != null)
                State2 = new DaliActionConfig(node, "State2");
            if (node.SelectSingleNode("ShortPress") != null)
                ShortPress = new DaliActionConfig(node, "ShortPress");
            if (node.SelectSingleNode("LongPress") != null)
                LongPress = new DaliActionConfig(node, "LongPress");
            if (node.SelectSingleNode("DoublePress") != null)
                DoublePress = new DaliActionConfig(node, "DoublePress");

            OccupancySelectLevel = XmlUtils.GetAttributeWithDefault(node, "OccupancySelectLevel", OccupancySelectLevel);
            OccupancySelectScene = XmlUtils.GetAttributeWithDefault(node, "OccupancySelectScene", OccupancySelectScene);
            VacancySelectLevel = XmlUtils.GetAttributeWithDefault(node, "VacancySelectLevel", VacancySelectLevel);
            VacancySelectScene = XmlUtils.GetAttributeWithDefault(node, "VacancySelectScene", VacancySelectScene);
            TransitionSelectLevel = XmlUtils.GetAttributeWithDefault(node, "TransitionSelectLevel", TransitionSelectLevel);
            TransitionSelectScene = XmlUtils.GetAttributeWithDefault(node, "TransitionSelectScene", TransitionSelectScene);
            LevelOccupancy = ReadDouble(node, "LevelOccupancy", LevelOccupancy, cultureInfo);
            LevelVacancy = ReadDouble(node, "LevelVacancy", LevelVacancy, cultureInfo);
            LevelStaircase = ReadDouble(node, "LevelStaircase", LevelStaircase, cultureInfo);
            SceneOccupancy = XmlUtils.GetAttributeWithDefault(node, "SceneOccupancy", SceneOccupancy);
            SceneVacancy = XmlUtils.GetAttributeWithDefault(node, "SceneVacancy", SceneVacancy);
            SceneStaircase = XmlUtils.GetAttributeWithDefault(node, "SceneStaircase", SceneStaircase);
            StarcaiseTimer = (float)ReadDouble(node, "StaircaseTimer", StarcaiseTimer, cultureInfo);
            TransitionTime = (float)ReadDouble(node, "TransitionTime", TransitionTime, cultureInfo);

            TargetLuxLevel = XmlUtils.GetAttributeWithDefault(node, "TargetLuxLevel", TargetLuxLevel);
            DaylightStep = XmlUtils.GetAttributeWithDefault(node, "DaylightStep", DaylightStep);
            DaylightHysteresis = XmlUtils.GetAttributeWithDefault(node, "DaylightHysteresis", DaylightHysteresis);
            DaylightMinimum = XmlUtils.GetAttributeWithDefault(node, "DaylightMinimum", DaylightMinimum);
            PowerUpBehaviour = XmlUtils.GetAttributeWithDefault(node, "PowerUpBehaviour", PowerUpBehaviour);
            StartLevel = (ushort)XmlUtils.GetAttributeWithDefault(node, "StartLevel", (int)StartLevel);
            SceneIndex = XmlUtils.GetAttributeWithDefault(node, "SceneIndex", SceneIndex);
        }

        private void SetDefaults(bool enableRtFeatures)
        {
            Index = 0;
            WorkingMode = DaliBiMode.NONE;
            SwitchMode = DaliBiSwitchMode.LEVEL;
            Level = 100;
            Scene = 0;
            CyclicSending = false;
            CyclicTime = 60;
            DimmerMode = DaliBiDimmerMode.STEP_UP;
            Time = 500;
            TargetMode = DaliBiTarget.BDCAST;
            GroupIndex = 0;
            ShortAddress = 0;
            TargetPortIndex = 0;

            ToggleMode = DaliToggleMode.ONOFF;
            State1 = new DaliActionConfig(DaliActionType.LEVEL, 100, enableRtFeatures);
            State2 = new DaliActionConfig(DaliActionType.OFF, 0, enableRtFeatures);
            ShortPress = new DaliActionConfig(DaliActionType.LEVEL, 100, enableRtFeatures);
            LongPress = new DaliActionConfig(DaliActionType.DIM, 100, enableRtFeatures);
            DoublePress = new DaliActionConfig(DaliActionType.NONE, 100, enableRtFeatures);

            OccupancySelectLevel = true;
            OccupancySelectScene = false;
            VacancySelectLevel = true;
            VacancySelectScene = false;
            TransitionSelectLevel = true;
            TransitionSelectScene = false;
            LevelOccupancy = 100;
            LevelVacancy = 0;
            LevelStaircase = 50;
            SceneOccupancy = 0;
            SceneVacancy = 0;
            SceneStaircase = 0;
            StarcaiseTimer = 2;
            TransitionTime = 1;

            TargetLuxLevel = 400;
            DaylightStep = 5;
            DaylightHysteresis = 10;
            DaylightMinimum = 0;
            PowerUpBehaviour = true;
            StartLevel = 75;
            SceneIndex = 0;
        }

        #endregion

        #region XML

        private void ParseBinaryConfigXML(XmlNode node, CultureInfo cultureInfo)
        {
            Index = XmlUtils.GetAttributeWithDefault(node, "Index", Index);
            WorkingMode = (DaliBiMode)XmlUtils.GetAttributeWithDefault(node, "Mode", (int)WorkingMode);
            SwitchMode = (DaliBiSwitchMode)XmlUtils.GetAttributeWithDefault(node, "SwitchMode", (int)SwitchMode);
            Level = ReadDouble(node, "Level", Level, cultureInfo);
            Scene = XmlUtils.GetAttributeWithDefault(node, "Scene", Scene);
            CyclicSending = XmlUtils.GetAttributeWithDefault(node, "CyclicSending", CyclicSending);
            CyclicTime = XmlUtils.GetAttributeWithDefault(node, "CyclicTime", CyclicTime);
            DimmerMode = (DaliBiDimmerMode)XmlUtils.GetAttributeWithDefault(node, "DimmerMode", (int)DimmerMode);
            Time = XmlUtils.GetAttributeWithDefault(node, "Time", Time);
            TargetMode = (DaliBiTarget)XmlUtils.GetAttributeWithDefault(node, "TargetMode", (int)TargetMode);
            GroupIndex = XmlUtils.GetAttributeWithDefault(node, "GroupIndex", GroupIndex);
            ShortAddress = XmlUtils.GetAttributeWithDefault(node, "ShortAddress", ShortAddress);
            TargetPortIndex = XmlUtils.GetAttributeWithDefault(node, "TargetPortIndex", TargetPortIndex);
        }

        private static double ReadDouble(XmlNode node, string attributeName, double defaultValue, CultureInfo cultureInfo)
        {
            string text = XmlUtils.GetAttributeWithDefault(node, attributeName, "");
            return double.TryParse(text, NumberStyles.Float, cultureInfo, out double value) ? value : defaultValue;
        }

        /// <summary>
        /// Writes the attribute names the XML constructors read. With appControl the
        /// application-control part is written as well, for instances and areas.
        /// </summary>
        internal XmlNode ToXML(XmlDocument xDoc, CultureInfo cultureInfo, bool appControl)
        {
            XmlElement biNode = xDoc.CreateElement("BinaryInput");
            biNode.SetAttribute("Index", Index.ToString());
            biNode.SetAttribute("Mode", ((int)WorkingMode).ToString());
            biNode.SetAttribute("SwitchMode", ((int)SwitchMode).ToString());
            biNode.SetAttribute("Level", Level.ToString(cultureInfo));
            biNode.SetAttribute("Scene", Scene.ToString());
            biNode.SetAttribute("CyclicSending", CyclicSending.ToString());
            biNode.SetAttribute("CyclicTime", CyclicTime.ToString());
            biNode.SetAttribute("DimmerMode", ((int)DimmerMode).ToString());
            biNode.SetAttribute("Time", Time.ToString());
            biNode.SetAttribute("TargetMode", ((int)TargetMode).ToString());
            biNode.SetAttribute("GroupIndex", GroupIndex.ToString());
            biNode.SetAttribute("ShortAddress", ShortAddress.ToString());
            biNode.SetAttribute("TargetPortIndex", TargetPortIndex.ToString());

            if (!appControl)
                return biNode;

            biNode.SetAttribute("ToggleMode", ((int)ToggleMode).ToString());
            biNode.SetAttribute("OccupancySelectLevel", OccupancySelectLevel.ToString());
            biNode.SetAttribute("OccupancySelectScene", OccupancySelectScene.ToString());
            biNode.SetAttribute("VacancySelectLevel", VacancySelectLevel.ToString());
            biNode.SetAttribute("VacancySelectScene", VacancySelectScene.ToString());
            biNode.SetAttribute("TransitionSelectLevel", TransitionSelectLevel.ToString());
            biNode.SetAttribute("TransitionSelectScene", TransitionSelectScene.ToString());
            biNode.SetAttribute("LevelOccupancy", LevelOccupancy.ToString(cultureInfo));
            biNode.SetAttribute("LevelVacancy", LevelVacancy.ToString(cultureInfo));
            biNode.SetAttribute("LevelStaircase", LevelStaircase.ToString(cultureInfo));
            biNode.SetAttribute("SceneOccupancy", SceneOccupancy.ToString());
            biNode.SetAttribute("SceneVacancy", SceneVacancy.ToString());
            biNode.SetAttribute("SceneStaircase", SceneStaircase.ToString());
            biNode.SetAttribute("StaircaseTimer", StarcaiseTimer.ToString(cultureInfo));
            biNode.SetAttribute("TransitionTime", TransitionTime.ToString(cultureInfo));
            biNode.SetAttribute("TargetLuxLevel", TargetLuxLevel.ToString());
            biNode.SetAttribute("DaylightStep", DaylightStep.ToString());
            biNode.SetAttribute("DaylightHysteresis", DaylightHysteresis.ToString());
            biNode.SetAttribute("DaylightMinimum", DaylightMinimum.ToString());
            biNode.SetAttribute("PowerUpBehaviour", PowerUpBehaviour.ToString());
            biNode.SetAttribute("StartLevel", StartLevel.ToString());
            biNode.SetAttribute("SceneIndex", SceneIndex.ToString());

            State1.ToXML(xDoc, ref biNode, "State1", cultureInfo);
            State2.ToXML(xDoc, ref biNode, "State2", cultureInfo);
            ShortPress.ToXML(xDoc, ref biNode, "ShortPress", cultureInfo);
            LongPress.ToXML(xDoc, ref biNode, "LongPress", cultureInfo);
            DoublePress.ToXML(xDoc, ref biNode, "DoublePress", cultureInfo);

            return biNode;
        }

        #endregion

        #region XBL

        /// <summary>
        /// Fixed 16-byte configuration block of a port binary input, the layout
        /// ExternalDali.UpdateBIConfigFromXBL reads back: mode, switch mode, float level (bytes
        /// 2-5), scene, cyclic flag, UInt16 cyclic time (8-9), dimmer mode, UInt16 time (11-12),
        /// target, group, short address. Multi-byte values are written in machine byte order.
        /// </summary>
        internal byte[] GetBinaryConfigXBLArray()
        {
            byte[] bytes = new byte[BINARY_CONFIG_LENGTH];
            bytes[0] = (byte)WorkingMode;
            bytes[1] = (byte)SwitchMode;
            Buffer.BlockCopy(BitConverter.GetBytes((float)Level), 0, bytes, 2, 4);
            bytes[6] = (byte)Scene;
            bytes[7] = Convert.ToByte(CyclicSending);
            Buffer.BlockCopy(BitConverter.GetBytes((ushort)CyclicTime), 0, bytes, 8, 2);
            bytes[10] = (byte)DimmerMode;
            Buffer.BlockCopy(BitConverter.GetBytes((ushort)Time), 0, bytes, 11, 2);
            bytes[13] = (byte)TargetMode;
            bytes[14] = (byte)GroupIndex;
            bytes[15] = (byte)ShortAddress;
            return bytes;
        }

        /// <summary>
        /// Application-control block of an instance or an area for the given instance type.
        /// Layout: working mode, target mode, target port, target (group index, ECG short address,
        /// or 0xFF for broadcast), then the bytes of the mode:
        /// INT: switch mode, level, scene.
        /// DIMMER: dimmer mode.
        /// TOGGLE: toggle mode, then State1 and State2 as actions.
        /// MULTIACTION: short, long and double press as actions.
        /// VACANCY/OCCUPANCY/STAIRCASE: for occupied, vacant and transition, a flag (0 level, 1
        /// scene) and the level or scene.
        /// DAYLIGHT: scene index and the UInt16 start level, high byte first.
        /// SLIDER: nothing more.
        /// Each action is its two command bytes (slot index in the high byte) and one value byte.
        /// Levels are percent turned into bus levels 0 to 254 with the dimming curve of the target
        /// ECG when the target is an ECG listed in daliEcgs, else with the logarithmic curve.
        /// </summary>
        internal byte[] GetAppControlConfigXBLArray(DaliInstanceType type, List<List<DaliEcg>> daliEcgs)
        {
            DaliBiMode mode = WorkingMode;
            if (type == DaliInstanceType.ABSOLUTE_ID)
                mode = DaliBiMode.SLIDER;
            else if (type == DaliInstanceType.LIGHT)
                mode = DaliBiMode.DAYLIGHT;

            DALIDimmingCurve curve = GetTargetDimmingCurve(daliEcgs);

            List<byte> bytes = new List<byte>
            {
                (byte)mode,
                (byte)TargetMode,
                (byte)TargetPortIndex
            };
            switch (TargetMode)
            {
                case DaliBiTarget.GROUP:
                    bytes.Add((byte)GroupIndex);
                    break;
                case DaliBiTarget.ECG:
                    bytes.Add((byte)ShortAddress);
                    break;
                default:
                    bytes.Add(0xFF);
                    break;
            }

            switch (mode)
            {
                case DaliBiMode.INT:
                    bytes.Add((byte)SwitchMode);
                    bytes.Add(GetBusLevel(Level, curve));
                    bytes.Add((byte)Scene);
                    break;
                case DaliBiMode.DIMMER:
                    bytes.Add((byte)DimmerMode);
                    break;
                case DaliBiMode.TOGGLE:
                    bytes.Add((byte)ToggleMode);
                    AddAction(bytes, State1, 0);
                    AddAction(bytes, State2, 1);
                    break;
                case DaliBiMode.MULTIACTION:
                    AddAction(bytes, ShortPress, 0);
                    AddAction(bytes, LongPress, 1);
                    AddAction(bytes, DoublePress, 2);
                    break;
                case DaliBiMode.VACANCY:
                case DaliBiMode.OCCUPANCY:
                case DaliBiMode.STAIRCASE:
                    AddLevelOrScene(bytes, OccupancySelectScene, LevelOccupancy, SceneOccupancy, curve);
                    AddLevelOrScene(bytes, VacancySelectScene, LevelVacancy, SceneVacancy, curve);
                    AddLevelOrScene(bytes, TransitionSelectScene, LevelStaircase, SceneStaircase, curve);
                    break;
                case DaliBiMode.DAYLIGHT:
                    bytes.Add((byte)SceneIndex);
                    bytes.Add((byte)(StartLevel >> 8));
                    bytes.Add((byte)(StartLevel & 0xFF));
                    break;
            }

            return bytes.ToArray();
        }

        private DALIDimmingCurve GetTargetDimmingCurve(List<List<DaliEcg>> daliEcgs)
        {
            if (TargetMode == DaliBiTarget.ECG && daliEcgs != null && TargetPortIndex >= 0 && TargetPortIndex < daliEcgs.Count)
            {
                DaliEcg targetEcg = daliEcgs[TargetPortIndex].FirstOrDefault(x => x.ShortAddress == ShortAddress);
                if (targetEcg != null)
                    return targetEcg.DimmingCurve;
            }
            return DALIDimmingCurve.LOGARITHMIC;
        }

        /// <summary>
        /// Percent to bus level, for example 100 % gives 254 with either curve.
        /// </summary>
        private static byte GetBusLevel(double percent, DALIDimmingCurve curve)
        {
            bool validResult = true;
            if (curve == DALIDimmingCurve.LINEAR)
            {
                return (byte)Math.Round(JalvirixMath.EvaluateScaleFunction((decimal)percent, 0, 100, 0, 254, ref validResult, false));
            }
            return (byte)Math.Round(JalvirixMath.ApplyLogarithmicScale((decimal)percent, 0, 100, 0, 254, ref validResult, false));
        }

        private static void AddAction(List<byte> bytes, DaliActionConfig action, int slot)
        {
            bytes.AddRange(action.GetBytesForIndex(slot << 8));
            bytes.Add((byte)action.GetValue());
        }

        private static void AddLevelOrScene(List<byte> bytes, bool selectScene, double level, int scene, DALIDimmingCurve curve)
        {
            bytes.Add(Convert.ToByte(selectScene));
            bytes.Add(selectScene ? (byte)scene : GetBusLevel(level, curve));
        }

        #endregion
    }
}
