/*
 * Holds one DALI port's bus, timing, fail-safe and feature settings together with the lists of
 * control gear, groups, binary inputs and input devices attached to it. The copy constructor gives
 * the copy its own four lists, each filled with new elements built through the element types' copy
 * constructors, and it assigns the remaining settings directly. The parameterless constructor
 * starts with four empty lists, so callers can add items at once.
 */
using System.Collections.Generic;
using System.Windows.Forms;
using QuameTix.Protocols.DALI.Inputs;

namespace QuameTix.Protocols.DALI
{
    /// <summary>
    /// Object used for store a DALI port and all his components.
    /// </summary>
    public class DaliPort
    {
        public int Index { get; set; }

        public bool UpdateOnInit { get; set; }

        /// <summary>
        /// Is powered bus.
        /// </summary>
        public bool PowerBus { get; set; }

        /// <summary>
        /// ChannelID.
        /// </summary>
        public int ChannelID { get; set; }

        /// <summary>
        /// Time between frames.
        /// </summary>
        public int TimeInterFrame { get; set; }

        /// <summary>
        /// Time between poll cycles.
        /// </summary>
        public int TimeBetweenPollCycles { get; set; }

        /// <summary>
        /// Dimming curve.
        /// </summary>
        public DALIDimmingCurve DimmingCurve { get; set; }

        public List<DaliEcg> EcgList { get; set; }

        public List<DaliGroup> GroupList { get; set; }

        public List<DaliBinaryInput> BinaryInputs { get; set; }

        public List<DaliInputDevice> InputDeviceList { get; set; }

        public float FailSafeLevel { get; set; }

        public bool EnabledFailsafe { get; set; }

        public DaliFailSignalMode FailSignalMode { get; set; }

        public bool EnableInstEvents { get; set; }

        public bool EnableInstPoll { get; set; }

        public bool LocalMngmntEnabled { get; set; }

        public bool AreaConfigEnabled { get; set; }

        /// <summary>
        /// Copy the properties from other Port.
        /// </summary>
        /// <param name="baseObject">Object to copy.</param>
        public DaliPort(DaliPort baseObject)
        {
            // Fresh lists mean that adding to or removing from the copy's lists leaves
            // baseObject's lists unchanged.
            EcgList = new List<DaliEcg>();

            foreach (DaliEcg ecg in baseObject.EcgList)
                EcgList.Add(new DaliEcg(ecg));

            InputDeviceList = new List<DaliInputDevice>();
            foreach (DaliInputDevice iDev in baseObject.InputDeviceList)
                InputDeviceList.Add(new DaliInputDevice(iDev));

            GroupList = new List<DaliGroup>();
            foreach (DaliGroup grp in baseObject.GroupList)
                GroupList.Add(new DaliGroup(grp));

            BinaryInputs = new List<DaliBinaryInput>();
            foreach (DaliBinaryInput sens in baseObject.BinaryInputs)
                BinaryInputs.Add(new DaliBinaryInput(sens, false));

            // The remaining properties are plain assignments, and the order among them does not
            // matter.
            ChannelID = baseObject.ChannelID;
            Index = baseObject.Index;
            PowerBus = baseObject.PowerBus;
            UpdateOnInit = baseObject.UpdateOnInit;

            FailSafeLevel = baseObject.FailSafeLevel;
            EnabledFailsafe = baseObject.EnabledFailsafe;
            FailSignalMode = baseObject.FailSignalMode;
            EnableInstEvents = baseObject.EnableInstEvents;
            EnableInstPoll = baseObject.EnableInstPoll;
            TimeInterFrame = baseObject.TimeInterFrame;
            DimmingCurve = baseObject.DimmingCurve;
            LocalMngmntEnabled = baseObject.LocalMngmntEnabled;
            AreaConfigEnabled = baseObject.AreaConfigEnabled;
            TimeBetweenPollCycles = baseObject.TimeBetweenPollCycles;
        }

        /// <summary>
        /// Only the four lists are initialised; every other setting keeps its default of 0, false
        /// or the enum's zero value.
        /// </summary>
        public DaliPort()
        {
            EcgList = new List<DaliEcg>();
            GroupList = new List<DaliGroup>();
            BinaryInputs = new List<DaliBinaryInput>();
            InputDeviceList = new List<DaliInputDevice>();
        }
    }
}
