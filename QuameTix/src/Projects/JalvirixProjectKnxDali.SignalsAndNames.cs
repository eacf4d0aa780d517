/*
 * Builds the paired KNX and DALI signal objects for a DALI group, for a port's broadcast and for
 * an input-device instance, and supplies the names, default group addresses, signal counts and
 * insert positions used around them. Each CreateSignalsWithParams method adds KNX objects through
 * CreateDALIKNXObject and then matching DALI objects through mExternal.CreateDaliObject. Both
 * passes are numbered from one start ID: the configID passed in or, for -1, the current size of
 * the list being filled. The CalculteIdToInsert methods scan mExternal.DlObjects and return one
 * past the highest ConfigID among the objects that sort before the new ones, the kind of value the
 * create methods take as configID. The GetSignalsToAdd methods report how many signals an ECG,
 * group, broadcast or instance contributes, and light instances may also append a conversion to
 * the shared mOperations list.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using QuameTix.Forms;
using QuameTix.Protocols;
using QuameTix.Protocols.DALI;
using QuameTix.Protocols.DALI.Inputs;

namespace QuameTix.Projects
{
    public partial class JalvirixProjectKnxDali : IntesisProject
    {
        #region Create Signals
        /// <summary>
        /// Adds the fourteen group commands for one group on one port, first as KNX objects and
        /// then as DALI objects of type GROUP with command codes 128 through 141 in the same order.
        /// With configID of -1 the two passes are numbered from the end of their own lists, which
        /// can differ in length; with a given configID both passes start at the same ID. For
        /// example, configID 50 gives KNX IDs 50 to 63 and DALI IDs 50 to 63.
        /// </summary>
        private void CreateSignalsWithParamsGroup(int portIndex, DaliGroup group, int configID)
        {
            int num;
            // A configID of -1 means append: the first ID is the current count of KNX objects, so
            // with 40 objects already present the new ones take IDs 40 to 53.
            if (configID == -1)
            {
                num = mInternal.KnxObjects.Count;
            }
            else
            {
                num = configID;
            }
            DaliSignalType group2 = DaliSignalType.GROUP;
            // Each call takes the next consecutive ID, so the order of these calls fixes which ID
            // each group command gets. Group KNX objects are active, with the update and
            // write flags set, and neither virtual nor general.
            CreateDALIKNXObject(-1, group.Index, -1, SIG_KNX_DALI_GROUP_ARCPOWER_LVL, portIndex, num++, true, true, false, false, true, false, false, false, -1, -1, -1, false);
            CreateDALIKNXObject(-1, group.Index, -1, SIG_KNX_DALI_GROUP_ARC_POWERONOFF, portIndex, num++, true, true, false, false, true, false, false, false, -1, -1, -1, false);
            CreateDALIKNXObject(-1, group.Index, -1, SIG_KNX_DALI_GROUP_STEP_UPDOWN, portIndex, num++, true, true, false, false, true, false, false, false, -1, -1, -1, false);
            CreateDALIKNXObject(-1, group.Index, -1, SIG_KNX_DALI_GROUP_RECALL_MINLEVEL, portIndex, num++, true, true, false, false, true, false, false, false, -1, -1, -1, false);
            CreateDALIKNXObject(-1, group.Index, -1, SIG_KNX_DALI_GROUP_RECALL_MAXLEVEL, portIndex, num++, true, true, false, false, true, false, false, false, -1, -1, -1, false);
            CreateDALIKNXObject(-1, group.Index, -1, SIG_KNX_DALI_GROUP_GOTO_SCENE, portIndex, num++, true, true, false, false, true, false, false, false, -1, -1, -1, false);
            CreateDALIKNXObject(-1, group.Index, -1, SIG_KNX_DALI_GROUP_STORE_CURRLEVAN_ASSCENE, portIndex, num++, true, true, false, false, true, false, false, false, -1, -1, -1, false);
            CreateDALIKNXObject(-1, group.Index, -1, SIG_KNX_DALI_GROUP_CLEARREMOVE_SCENE, portIndex, num++, true, true, false, false, true, false, false, false, -1, -1, -1, false);
            CreateDALIKNXObject(-1, group.Index, -1, SIG_KNX_DALI_GROUP_SET_FADETIME, portIndex, num++, true, true, false, false, true, false, false, false, -1, -1, -1, false);
            CreateDALIKNXObject(-1, group.Index, -1, SIG_KNX_DALI_GROUP_SET_FADERATE, portIndex, num++, true, true, false, false, true, false, false, false, -1, -1, -1, false);
            CreateDALIKNXObject(-1, group.Index, -1, SIG_KNX_DALI_GROUP_SET_MINLVL, portIndex, num++, true, true, false, false, true, false, false, false, -1, -1, -1, false);
            CreateDALIKNXObject(-1, group.Index, -1, SIG_KNX_DALI_GROUP_SET_MAXLVL, portIndex, num++, true, true, false, false, true, false, false, false, -1, -1, -1, false);
            CreateDALIKNXObject(-1, group.Index, -1, SIG_KNX_DALI_GROUP_SET_POWERON_LVLTIME, portIndex, num++, true, true, false, false, true, false, false, false, -1, -1, -1, false);
            // The last call uses num without incrementing it, so num ends on the last ID used
            // rather than one past it.
            CreateDALIKNXObject(-1, group.Index, -1, SIG_KNX_DALI_GROUP_SET_SYSFAILURE_LVL, portIndex, num, true, true, false, false, true, false, false, false, -1, -1, -1, false);
            // The counter is reset because the DALI objects are numbered apart from the KNX ones;
            // when appending, the start is the size of mExternal.DlObjects rather than that of the
            // KNX list.
            if (configID == -1)
            {
                num = mExternal.DlObjects.Count;
            }
            else
            {
                num = configID;
            }
            // Each DALI object carries the same signal constant as its KNX counterpart above,
            // which ties the two together. Read type NONE and an operation of -1 are passed for
            // every group command, so none of them gets a conversion.
            mExternal.CreateDaliObject(num++, portIndex, -1, group.Index, -1, -1, -1, false, true, false, 128, SIG_KNX_DALI_GROUP_ARCPOWER_LVL, group2, DaliReadType.NONE, -1, false);
            mExternal.CreateDaliObject(num++, portIndex, -1, group.Index, -1, -1, -1, false, true, false, 129, SIG_KNX_DALI_GROUP_ARC_POWERONOFF, group2, DaliReadType.NONE, -1, false);
            mExternal.CreateDaliObject(num++, portIndex, -1, group.Index, -1, -1, -1, false, true, false, 130, SIG_KNX_DALI_GROUP_STEP_UPDOWN, group2, DaliReadType.NONE, -1, false);
            mExternal.CreateDaliObject(num++, portIndex, -1, group.Index, -1, -1, -1, false, true, false, 131, SIG_KNX_DALI_GROUP_RECALL_MINLEVEL, group2, DaliReadType.NONE, -1, false);
            mExternal.CreateDaliObject(num++, portIndex, -1, group.Index, -1, -1, -1, false, true, false, 132, SIG_KNX_DALI_GROUP_RECALL_MAXLEVEL, group2, DaliReadType.NONE, -1, false);
            mExternal.CreateDaliObject(num++, portIndex, -1, group.Index, -1, -1, -1, false, true, false, 133, SIG_KNX_DALI_GROUP_GOTO_SCENE, group2, DaliReadType.NONE, -1, false);
            mExternal.CreateDaliObject(num++, portIndex, -1, group.Index, -1, -1, -1, false, true, false, 134, SIG_KNX_DALI_GROUP_STORE_CURRLEVAN_ASSCENE, group2, DaliReadType.NONE, -1, false);
            mExternal.CreateDaliObject(num++, portIndex, -1, group.Index, -1, -1, -1, false, true, false, 135, SIG_KNX_DALI_GROUP_CLEARREMOVE_SCENE, group2, DaliReadType.NONE, -1, false);
            mExternal.CreateDaliObject(num++, portIndex, -1, group.Index, -1, -1, -1, false, true, false, 136, SIG_KNX_DALI_GROUP_SET_FADETIME, group2, DaliReadType.NONE, -1, false);
            mExternal.CreateDaliObject(num++, portIndex, -1, group.Index, -1, -1, -1, false, true, false, 137, SIG_KNX_DALI_GROUP_SET_FADERATE, group2, DaliReadType.NONE, -1, false);
            mExternal.CreateDaliObject(num++, portIndex, -1, group.Index, -1, -1, -1, false, true, false, 138, SIG_KNX_DALI_GROUP_SET_MINLVL, group2, DaliReadType.NONE, -1, false);
            mExternal.CreateDaliObject(num++, portIndex, -1, group.Index, -1, -1, -1, false, true, false, 139, SIG_KNX_DALI_GROUP_SET_MAXLVL, group2, DaliReadType.NONE, -1, false);
            mExternal.CreateDaliObject(num++, portIndex, -1, group.Index, -1, -1, -1, false, true, false, 140, SIG_KNX_DALI_GROUP_SET_POWERON_LVLTIME, group2, DaliReadType.NONE, -1, false);
            mExternal.CreateDaliObject(num, portIndex, -1, group.Index, -1, -1, -1, false, true, false, 141, SIG_KNX_DALI_GROUP_SET_SYSFAILURE_LVL, group2, DaliReadType.NONE, -1, false);
        }

        /// <summary>
        /// Adds the fourteen broadcast commands for one port in the same two passes as the group
        /// method, but with group index -1 and DALI type BDCAST. The KNX calls differ from the
        /// group ones only in setting the seventh and eighth boolean flags to true.
        /// </summary>
        private void CreateSignalsWithParamsBroadcast(int portIndex, int configID)
        {
            int num;
            DaliSignalType bdcast = DaliSignalType.BDCAST;
            // With configID -1 the KNX IDs continue from the end of mInternal.KnxObjects;
            // otherwise both passes begin at configID.
            if (configID == -1)
            {
                num = mInternal.KnxObjects.Count;
            }
            else
            {
                num = configID;
            }
            CreateDALIKNXObject(-1, -1, -1, SIG_KNX_DALI_BDCAST_ARCPOWER_LVL, portIndex, num++, true, true, false, false, true, false, true, true, -1, -1, -1, false);
            CreateDALIKNXObject(-1, -1, -1, SIG_KNX_DALI_BDCAST_ARC_POWER_ONOFF, portIndex, num++, true, true, false, false, true, false, true, true, -1, -1, -1, false);
            CreateDALIKNXObject(-1, -1, -1, SIG_KNX_DALI_BDCAST_STEP_UPDOWN, portIndex, num++, true, true, false, false, true, false, true, true, -1, -1, -1, false);
            CreateDALIKNXObject(-1, -1, -1, SIG_KNX_DALI_BDCAST_RECALL_MINLEVEL, portIndex, num++, true, true, false, false, true, false, true, true, -1, -1, -1, false);
            CreateDALIKNXObject(-1, -1, -1, SIG_KNX_DALI_BDCAST_RECALL_MAXLEVEL, portIndex, num++, true, true, false, false, true, false, true, true, -1, -1, -1, false);
            CreateDALIKNXObject(-1, -1, -1, SIG_KNX_DALI_BDCAST_GOTO_SCENE, portIndex, num++, true, true, false, false, true, false, true, true, -1, -1, -1, false);
            CreateDALIKNXObject(-1, -1, -1, SIG_KNX_DALI_BDCAST_STORE_CURRLVL_ASSCENE, portIndex, num++, true, true, false, false, true, false, true, true, -1, -1, -1, false);
            CreateDALIKNXObject(-1, -1, -1, SIG_KNX_DALI_BDCAST_CLEARREMOVE_SCENE, portIndex, num++, true, true, false, false, true, false, true, true, -1, -1, -1, false);
            CreateDALIKNXObject(-1, -1, -1, SIG_KNX_DALI_BDCAST_SET_FADETIME, portIndex, num++, true, true, false, false, true, false, true, true, -1, -1, -1, false);
            CreateDALIKNXObject(-1, -1, -1, SIG_KNX_DALI_BDCAST_SET_FADERATE, portIndex, num++, true, true, false, false, true, false, true, true, -1, -1, -1, false);
            CreateDALIKNXObject(-1, -1, -1, SIG_KNX_DALI_BDCAST_SET_MINLVL, portIndex, num++, true, true, false, false, true, false, true, true, -1, -1, -1, false);
            CreateDALIKNXObject(-1, -1, -1, SIG_KNX_DALI_BDCAST_SET_MAXLVL, portIndex, num++, true, true, false, false, true, false, true, true, -1, -1, -1, false);
            CreateDALIKNXObject(-1, -1, -1, SIG_KNX_DALI_BDCAST_SET_POWERON_LVL, portIndex, num++, true, true, false, false, true, false, true, true, -1, -1, -1, false);
            CreateDALIKNXObject(-1, -1, -1, SIG_KNX_DALI_BDCAST_SET_SYSFAILURE_LVL, portIndex, num, true, true, false, false, true, false, true, true, -1, -1, -1, false);
            // Reset for the DALI pass; when appending, it continues from the size of
            // mExternal.DlObjects, independent of where the KNX IDs ended.
            if (configID == -1)
            {
                num = mExternal.DlObjects.Count;
            }
            else
            {
                num = configID;
            }
            // Every index argument after the port is -1, so these objects are tied only to the
            // port and carry no operation.
            mExternal.CreateDaliObject(num++, portIndex, -1, -1, -1, -1, -1, false, true, false, 128, SIG_KNX_DALI_BDCAST_ARCPOWER_LVL, bdcast, DaliReadType.NONE, -1, false);
            mExternal.CreateDaliObject(num++, portIndex, -1, -1, -1, -1, -1, false, true, false, 129, SIG_KNX_DALI_BDCAST_ARC_POWER_ONOFF, bdcast, DaliReadType.NONE, -1, false);
            mExternal.CreateDaliObject(num++, portIndex, -1, -1, -1, -1, -1, false, true, false, 130, SIG_KNX_DALI_BDCAST_STEP_UPDOWN, bdcast, DaliReadType.NONE, -1, false);
            mExternal.CreateDaliObject(num++, portIndex, -1, -1, -1, -1, -1, false, true, false, 131, SIG_KNX_DALI_BDCAST_RECALL_MINLEVEL, bdcast, DaliReadType.NONE, -1, false);
            mExternal.CreateDaliObject(num++, portIndex, -1, -1, -1, -1, -1, false, true, false, 132, SIG_KNX_DALI_BDCAST_RECALL_MAXLEVEL, bdcast, DaliReadType.NONE, -1, false);
            mExternal.CreateDaliObject(num++, portIndex, -1, -1, -1, -1, -1, false, true, false, 133, SIG_KNX_DALI_BDCAST_GOTO_SCENE, bdcast, DaliReadType.NONE, -1, false);
            mExternal.CreateDaliObject(num++, portIndex, -1, -1, -1, -1, -1, false, true, false, 134, SIG_KNX_DALI_BDCAST_STORE_CURRLVL_ASSCENE, bdcast, DaliReadType.NONE, -1, false);
            mExternal.CreateDaliObject(num++, portIndex, -1, -1, -1, -1, -1, false, true, false, 135, SIG_KNX_DALI_BDCAST_CLEARREMOVE_SCENE, bdcast, DaliReadType.NONE, -1, false);
            mExternal.CreateDaliObject(num++, portIndex, -1, -1, -1, -1, -1, false, true, false, 137, SIG_KNX_DALI_BDCAST_SET_FADETIME, bdcast, DaliReadType.NONE, -1, false);
            mExternal.CreateDaliObject(num++, portIndex, -1, -1, -1, -1, -1, false, true, false, 136, SIG_KNX_DALI_BDCAST_SET_FADERATE, bdcast, DaliReadType.NONE, -1, false);
            mExternal.CreateDaliObject(num++, portIndex, -1, -1, -1, -1, -1, false, true, false, 138, SIG_KNX_DALI_BDCAST_SET_MINLVL, bdcast, DaliReadType.NONE, -1, false);
            mExternal.CreateDaliObject(num++, portIndex, -1, -1, -1, -1, -1, false, true, false, 139, SIG_KNX_DALI_BDCAST_SET_MAXLVL, bdcast, DaliReadType.NONE, -1, false);
            mExternal.CreateDaliObject(num++, portIndex, -1, -1, -1, -1, -1, false, true, false, 140, SIG_KNX_DALI_BDCAST_SET_POWERON_LVL, bdcast, DaliReadType.NONE, -1, false);
            mExternal.CreateDaliObject(num, portIndex, -1, -1, -1, -1, -1, false, true, false, 141, SIG_KNX_DALI_BDCAST_SET_SYSFAILURE_LVL, bdcast, DaliReadType.NONE, -1, false);
        }

        /// <summary>
        /// Adds the single KNX object and single DALI object for an occupancy or light instance of
        /// an input device. Any other instance type adds nothing in either pass. The clone indices
        /// reach only the KNX object and default to -1.
        /// </summary>
        private void CreateSignalsWithParamsInstance(int portIndex, int inputDeviceIndex, DaliInstance instance, int configID, int inputDeviceToClone = -1, int instanceToClone = -1)
        {
            int num;
            if (configID == -1)
            {
                num = mInternal.KnxObjects.Count;
            }
            else
            {
                num = configID;
            }
            // The KNX pass and the DALI pass each test the type again, so both create an object
            // for the same two types and skip the rest.
            if (instance.Type == DaliInstanceType.OCCUPANCY)
            {
                // Occupancy and light use the same flags and differ only in the signal constant.
                // Compared with the group and broadcast objects, the second and fifth boolean
                // flags are cleared and the third and sixth are set.
                CreateDALIKNXObject(inputDeviceIndex, -1, instance.Index, SIG_KNX_DALI_OCC_INPVALUE, portIndex, num, true, false, true, false, false, true, false, false, instanceToClone, inputDeviceToClone, -1, false);
            }
            else if (instance.Type == DaliInstanceType.LIGHT)
            {
                CreateDALIKNXObject(inputDeviceIndex, -1, instance.Index, SIG_KNX_DALI_LIGHT_INPVALUE, portIndex, num, true, false, true, false, false, true, false, false, instanceToClone, inputDeviceToClone, -1, false);
            }

            // Reset for the DALI pass, which is numbered separately from the KNX pass when
            // appending.
            if (configID == -1)
            {
                num = mExternal.DlObjects.Count;
            }
            else
            {
                num = configID;
            }
            if (instance.Type == DaliInstanceType.OCCUPANCY)
            {
                // Occupancy uses command code 0 and passes an operation of -1, so it never gets a
                // conversion.
                mExternal.CreateDaliObject(num, portIndex, -1, -1, -1, inputDeviceIndex, instance.Index, false, true, true, 0, SIG_KNX_DALI_OCC_INPVALUE, DaliSignalType.INSTANCE, DaliReadType.NONE, -1, false);
            }
            else if (instance.Type == DaliInstanceType.LIGHT)
            {
                // GenerateConversion receives true only when the port has both instance events and
                // instance polling enabled; either one alone gives false.
                bool flag = mExternal.PortsList[portIndex].EnableInstEvents && mExternal.PortsList[portIndex].EnableInstPoll;
                Conversion conversion = instance.LightConfig.Calibration.GenerateConversion(instance.Resolution, flag);
                int operation = -1;
                // A null conversion leaves operation at -1, so the DALI object is created without
                // one and mOperations is left unchanged.
                if (conversion != null)
                {
                    // The index is read before Add, so it equals the conversion's position in
                    // mOperations. With 3 operations already present, the new one gets index 3 and
                    // the list grows to 4.
                    conversion.Index = mOperations.Count;
                    operation = mOperations.Count;
                    mOperations.Add(conversion);
                }

                // Light uses command code 1 and carries the operation index found above, or -1.
                mExternal.CreateDaliObject(num, portIndex, -1, -1, -1, inputDeviceIndex, instance.Index, false, true, true, 1, SIG_KNX_DALI_LIGHT_INPVALUE, DaliSignalType.INSTANCE, DaliReadType.NONE, operation, false);
            }
        }
        #endregion
        #region Signal Name
        /// <summary>
        /// Maps a signal spec index to its display name. The indices fall in separate blocks: low
        /// numbers, 6400 to 6415, 6800 to 6815, and 14000 and 14001. Several names repeat across
        /// blocks (Failure Status at 42 and 80, Features at 58 and 84), so a name alone does not
        /// identify a signal.
        /// </summary>
        private string GetSignalName(int signalSpecIndex, DaliFailSignalMode mode)
        {
            switch (signalSpecIndex)
            {
                case 0:
                    // The mode is compared with the enum's zero value. Any non-zero mode gives the
                    // short name, and only the zero mode adds the ballast and lamp failure
                    // wording.
                    if (mode != 0)
                    {
                        return "DALI Comm. Error";
                    }

                    return "DALI Comm. Error, Ballast / Lamp Failure";
                case 4:
                    return "Update All ECG Status";
                case 5:
                    return "Ballast Status";
                case 6:
                    return "Actual Level";
                case 7:
                    return "Device Type";
                case 8:
                    return "Physical Minimum Level";
                case 9:
                    return "Min Level";
                case 10:
                    return "Max Level";
                case 11:
                    return "Power On Level";
                case 12:
                    return "System Failure Level";
                case 13:
                    return "Fade Time";
                case 14:
                    return "Fade Rate";
                case 15:
                    return "Arc Power Level";
                case 16:
                    return "Arc Power Off / On";
                case 17:
                    return "Step Down / Up";
                case 18:
                    return "Recall Min Level";
                case 19:
                    return "Recall Max Level";
                case 20:
                    return "Go to Scene";
                case 21:
                    return "Store Current Lvl as Scene";
                case 22:
                    return "Clear/Remove Scene";
                case 23:
                    return "Add to DALI Group";
                case 24:
                    return "Remove from DALI Group";
                case 25:
                    return "Set Fade Time";
                case 26:
                    return "Set Fade Rate";
                case 27:
                    return "Set Min Level";
                case 28:
                    return "Set Max Level";
                case 29:
                    return "Set Power-on Level";
                case 30:
                    return "Set System-failure Level";
                case 35:
                    return "Burn-in time period";
                case 42:
                    return "Failure Status";
                case 43:
                    return "Emergency Mode";
                case 44:
                    return "Emergency Status";
                case 45:
                    return "Emergency Battery Charge";
                case 46:
                    return "Next Function Test";
                case 47:
                    return "Next Duration Test";
                case 48:
                    return "Function Test Interval";
                case 49:
                    return "Duration Test Interval";
                case 50:
                    return "Test Execution Timeout";
                case 51:
                    return "Prolong Time";
                case 52:
                    return "Duration Test Result";
                case 53:
                    return "Lamp Total Operation Time";
                case 54:
                    return "Emergency Level";
                case 55:
                    return "Emergency Min Level";
                case 56:
                    return "Emergency Max Level";
                case 57:
                    return "Rated Duration";
                case 58:
                    return "Features";
                case 59:
                    return "Lamp Emergency Time";
                case 60:
                    return "Rest";
                case 61:
                    return "Inhibit";
                case 62:
                    return "Re-Light/Reset Inhibit";
                case 63:
                    return "Start Function Test";
                case 64:
                    return "Start Duration Test";
                case 65:
                    return "Stop Test";
                case 66:
                    return "Reset Function T. Done Fl.";
                case 67:
                    return "Reset Duration T. Done Fl.";
                case 68:
                    return "Reset Lamp Time";
                case 69:
                    return "Store T. Execution Timeout";
                case 70:
                    return "Store Prolong Time";
                case 71:
                    return "Store Function T. Interval";
                case 72:
                    return "Store Duration T. Interval";
                case 73:
                    return "Store Emergency Level";
                case 80:
                    return "Failure Status";
                case 81:
                    return "Gear Type";
                case 82:
                    return "Dimming Curve";
                case 83:
                    return "Possible Operating Modes";
                case 84:
                    return "Features";
                case 85:
                    return "Reference Running";
                case 86:
                    return "Current Protector";
                case 87:
                    return "Operating Mode";
                case 88:
                    return "Fast Fade Time";
                case 89:
                    return "Min Fast Fade Time";
                case 90:
                    return "Reference System Power";
                case 91:
                    return "Enable/Disable Curr. Prot.";
                case 92:
                    return "Select Dimming Curve";
                case 93:
                    return "Store Fast Fade Time";
                // This block and the one from 6800 name the same sixteen commands. The only
                // wording differences are that 6802 reads Step Up / Down and 6806 spells out
                // Level.
                case 6400:
                    return "Arc Power Level";
                case 6401:
                    return "Arc Power Off / On";
                case 6402:
                    return "Step Down / Up";
                case 6403:
                    return "Recall Min Level";
                case 6404:
                    return "Recall Max Level";
                case 6405:
                    return "Go to Scene";
                case 6406:
                    return "Store Current Lvl as Scene";
                case 6407:
                    return "Clear/Remove Scene";
                case 6408:
                    return "Set Fade Time";
                case 6409:
                    return "Set Fade Rate";
                case 6410:
                    return "Set Min Level";
                case 6411:
                    return "Set Max Level";
                case 6412:
                    return "Set Power-on Level";
                case 6413:
                    return "Set System-failure Level";
                case 6414:
                    return "Burn-in time Status";
                case 6415:
                    return "Burn-in time";
                case 6800:
                    return "Arc Power Level";
                case 6801:
                    return "Arc Power Off / On";
                case 6802:
                    return "Step Up / Down";
                case 6803:
                    return "Recall Min Level";
                case 6804:
                    return "Recall Max Level";
                case 6805:
                    return "Go to Scene";
                case 6806:
                    return "Store Current Level as Scene";
                case 6807:
                    return "Clear/Remove Scene";
                case 6808:
                    return "Set Fade Time";
                case 6809:
                    return "Set Fade Rate";
                case 6810:
                    return "Set Min Level";
                case 6811:
                    return "Set Max Level";
                case 6812:
                    return "Set Power-on Level";
                case 6813:
                    return "Set System-failure Level";
                case 6814:
                    return "Burn-in time Status";
                case 6815:
                    return "Burn-in time";
                case 14000:
                    return "Occupancy InputValue";
                case 14001:
                    return "Light InputValue";
                // Indices with no case, such as 1 to 3 or 31, return an empty name rather than
                // raising an error.
                default:
                    return "";
            }
        }
        #endregion
        #region Calculate DA
        /// <summary>
        /// Returns the group address for a signal. A defaultGAList entry that matches all five
        /// indices wins, and only when none matches is a default computed. Because all five must be
        /// equal, -1 placeholders for unused indices must also match exactly. The fallback receives
        /// no port index.
        /// </summary>
        private string GetKNXAddressInOrder(int ecgIndex, int groupIdx, int portIndex, int signalIdx, int instanceIndex)
        {
            // FindIndex returns the first match or -1, so if the list holds several entries for
            // one key, the earliest one is used.
            int num = defaultGAList.FindIndex((GroupAddressDALI x) => x.ecgIdx == ecgIndex && x.groupIdx == groupIdx && x.portIdx == portIndex && x.signalIdx == signalIdx && x.instanceIndex == instanceIndex);
            if (num != -1)
            {
                return defaultGAList[num].groupAddress;
            }

            return GetDefaultGAValue(ecgIndex, groupIdx, signalIdx, instanceIndex);
        }
        #endregion
        #region Signal Number ConfigId
        /// <summary>
        /// Counts the signals an ECG contributes: a base of SIG_KNX_DALI_SET_MAXLVL for every type,
        /// plus 32 more for emergency units or SIG_KNX_DALI_FADERATE more for LED units.
        /// Fluorescent, OTHER and any type without a case get only the base. The port index does
        /// not affect the result.
        /// </summary>
        private int GetSignalsToAddECG(int portIndex, DaliEcg unit)
        {
            int num = 0;
            num += SIG_KNX_DALI_SET_MAXLVL;
            switch (unit.Type)
            {
                case DaliTypeEcg.FLUORESCENT:
                    break;
                case DaliTypeEcg.EMERGENCY:
                    num += 32;
                    break;
                case DaliTypeEcg.LED:
                    num += SIG_KNX_DALI_FADERATE;
                    break;
                case DaliTypeEcg.OTHER:
                    break;
            }

            return num;
        }

        /// <summary>
        /// Every group gets the same count; the group argument does not change the result.
        /// </summary>
        private int GetSignalsToAddGroup(DaliGroup group)
        {
            return SIG_KNX_DALI_FADERATE;
        }

        /// <summary>
        /// The broadcast block of every port has this fixed count.
        /// </summary>
        private int GetSignalsToAddBroadcast()
        {
            return SIG_KNX_DALI_FADERATE;
        }

        /// <summary>
        /// One signal per instance, matching the single object created for an occupancy or light
        /// instance; an instance of unknown type gets no object, so it adds none.
        /// </summary>
        private int GetSignalsToAddInstance(DaliInstanceType type)
        {
            return type == DaliInstanceType.UNKNOWN ? 0 : 1;
        }

        /// <summary>
        /// Returns the first ConfigID for a new ECG's objects: one past the highest ID among
        /// objects on earlier ports and objects of lower-indexed ECGs on the same port that have no
        /// group. For example, if port 0 ends at ID 20 and ECG 2 on port 1 ends at ID 35, inserting
        /// ECG 3 on port 1 returns 36. It returns 0 when nothing precedes, as for the first ECG of
        /// the first port.
        /// </summary>
        private int CalculteIdToInsertECG(int portIndex, DaliEcg ecg)
        {
            // Same-port objects that have a group index or an ECG index of -1 are ignored, so they
            // do not push the ECG start past them.
            List<DaliObject> list = mExternal.DlObjects.Where((DaliObject x) => x.PortIndex < portIndex || (x.GroupIndex == -1 && x.PortIndex == portIndex && x.EcgIndex < ecg.Index && x.EcgIndex != -1)).ToList();
            if (list.Count == 0)
            {
                return 0;
            }

            // The highest ConfigID is used rather than the count of matches, so gaps in the
            // numbering do not shift the result.
            return list.OrderByDescending((DaliObject x) => x.ConfigID).First().ConfigID + 1;
        }

        /// <summary>
        /// Places a group's objects after everything on earlier ports, after the ECG objects on the
        /// same port, and after lower-indexed groups on that port; it returns 0 when nothing
        /// precedes. For example, if the port's ECG objects end at 60 and group 1 ends at 88, group
        /// 2 starts at 89.
        /// </summary>
        private int CalculteIdToInsertGroup(int portIndex, DaliGroup group)
        {
            // The ECG clause has no group test, so any same-port object with an ECG index counts
            // as coming before the group.
            List<DaliObject> list = mExternal.DlObjects.Where((DaliObject x) => x.PortIndex < portIndex || (x.PortIndex == portIndex && x.EcgIndex != -1) || (x.PortIndex == portIndex && x.GroupIndex < group.Index && x.GroupIndex != -1)).ToList();
            if (list.Count == 0)
            {
                return 0;
            }

            return list.OrderByDescending((DaliObject x) => x.ConfigID).First().ConfigID + 1;
        }

        /// <summary>
        /// A broadcast block follows every object already on its own port and on earlier ports, so
        /// it starts one past the highest ConfigID at or below this port. If those ports hold no
        /// objects, the result is 0.
        /// </summary>
        private int CalculteIdToInsertBroadcast(int portIndex)
        {
            List<DaliObject> list = mExternal.DlObjects.Where((DaliObject x) => x.PortIndex <= portIndex).ToList();
            if (list.Count == 0)
            {
                return 0;
            }

            return list.OrderByDescending((DaliObject x) => x.ConfigID).First().ConfigID + 1;
        }

        /// <summary>
        /// Places an instance's object after earlier ports and, on its own port, after error,
        /// broadcast and group objects and after instances that sort before it by input device and
        /// then by instance index. For example, for device 2 instance 1, the objects of device 1
        /// and of device 2 instance 0 come before it, while device 2 instance 3 does not.
        /// </summary>
        private int CalculteIdToInsertInstance(int portIndex, int inputDeviceIndex, DaliInstance instance)
        {
            // Only these four types count on the same port; a same-port object of any other type
            // does not affect the result.
            List<DaliObject> list = mExternal.DlObjects.Where((DaliObject x) => x.PortIndex < portIndex || (x.PortIndex == portIndex && x.Type == DaliSignalType.ERROR) || (x.PortIndex == portIndex && x.Type == DaliSignalType.BDCAST) || (x.PortIndex == portIndex && x.Type == DaliSignalType.GROUP) || (x.PortIndex == portIndex && x.Type == DaliSignalType.INSTANCE && (x.InputDeviceIndex < inputDeviceIndex || (x.InputDeviceIndex == inputDeviceIndex && x.InstanceIndex < instance.Index)))).ToList();
            if (list.Count == 0)
            {
                return 0;
            }

            // As in the other insert methods, the result is 0 when nothing precedes, and otherwise
            // the highest preceding ConfigID plus one.
            return list.OrderByDescending((DaliObject x) => x.ConfigID).First().ConfigID + 1;
        }
        #endregion
    }
}
