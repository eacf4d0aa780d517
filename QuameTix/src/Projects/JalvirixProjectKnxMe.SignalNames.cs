/*
 * Supplies the KNX-to-ME gateway side of the project: display names for signal indices, a
 * version-driven rebuild of the signal configuration, the tables of conversions and remappings,
 * grid validation and row visibility, extra Excel export columns, and fixed gateway information.
 * The KNX list (mInternal.KnxObjects) and the ME list (mExternal.MeObjects) are treated as
 * parallel: the same index addresses the KNX object and the ME object of one row, and several
 * methods here rely on that. A rebuild runs in a fixed order: InitializeConversions, then a
 * snapshot of both user lists, then InitializeControllersConfig, then RestoreUserConfig.
 */
using QuameTix.Enums;
using QuameTix.Protocols;
using QuameTix.Protocols.KNX;
using QuameTix.Protocols.KNX.Internal.HVAC;
using QuameTix.Protocols.ME;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;

namespace QuameTix.Projects
{
    /// <summary>
    /// This class manages the KNX to ME gateway. Only specific related data is introduced here
    /// </summary>
    public partial class JalvirixProjectKnxMe : IntesisProject
    {
        #region SigIDs

        #endregion

        #region Properties
        #endregion

        #region Override KnxMe functions
        // This function is related to the type of signal that is managed. 
        private string GetSignalName(int signalSpecIndex, bool isGeneral = false)
        {
            // The isGeneral flag chooses between two independent tables that share the same index
            // range. The general table has entries 0 to 14 and the per-group table has entries 0
            // to 133. An index outside the chosen table returns an empty string rather than
            // throwing, so callers must treat "" as "no name".
            if (isGeneral)
            {
                switch (signalSpecIndex)
                {
                    // General signals cover all groups at once. Indices 3, 4 and 5 return the same
                    // text, so a name cannot be mapped back to a unique index. Entry 0 keeps a
                    // trailing space, so any exact string comparison has to include it.
                    case 0:
                        return "Centralized controller communication error ";
                    case 1:
                        return "Reset errors for all the groups";
                    case 2:
                        return "On/Off (all the groups)";
                    case 3:
                        return "Operation Mode (all the IC groups)";
                    case 4:
                        return "Operation Mode (all the IC groups)";
                    case 5:
                        return "Operation Mode (all the IC groups)";
                    case 6:
                        return "Operation Mode (all the LOSSNAY groups)";
                    case 7:
                        return "Operation Mode (all the ATW & HWHP groups)";
                    case 8:
                        return "Fan Speed (all the IC groups)";
                    case 9:
                        return "Fan Speed (all the LOSSNAY groups)";
                    case 10:
                        return "Fan Speed AUTO (all the IC groups)";
                    case 11:
                        return "Vane position (all the groups)";
                    case 12:
                        return "Vane position AUTO (all the groups)";
                    case 13:
                        return "Vane position Swing (all the groups)";
                    case 14:
                        return "Individual Temperature Setpoint (ºC) (all the groups)";
                    default:
                        return "";
                }
            }

            // Per-group names start with "Control_" for values written to the group and "Status_"
            // for values read back. Some texts repeat across indices, for example 2, 4 and 6, and
            // also 88 and 90, so only the index tells these signals apart.
            switch (signalSpecIndex)
            {
                // IC models (inch-up, regular, slim and HVRF)

                case 0:
                    return "Control_On/Off";
                case 1:
                    return "Status_On/Off";
                case 2:
                    return "Control_Operation mode IC";
                case 3:
                    return "Status_Operation mode IC";
                case 4:
                    return "Control_Operation mode IC";
                case 5:
                    return "Status_Operation mode IC";
                case 6:
                    return "Control_Operation mode IC";
                case 7:
                    return "Status_Operation mode IC";
                case 8:
                    return "Control_Mode Cool/Heat IC";
                case 9:
                    return "Status_Mode Cool/Heat IC";
                case 10:
                    return "Control_Heat mode&ON IC";
                case 11:
                    return "Control_Cool mode&ON IC";
                case 12:
                    return "Control_Auto mode IC";
                case 13:
                    return "Status_Auto mode IC";
                case 14:
                    return "Control_Heat mode IC";
                case 15:
                    return "Status_Heat mode IC";
                case 16:
                    return "Control_Cool mode IC";
                case 17:
                    return "Status_Cool mode IC";
                case 18:
                    return "Control_Fan mode IC";
                case 19:
                    return "Status_Fan mode IC";
                case 20:
                    return "Control_Dry mode IC";
                case 21:
                    return "Status_Dry mode IC";
                case 22:
                    return "Status_Auto heat mode IC";
                case 23:
                    return "Status_Auto cool mode IC";
                case 24:
                    return "Control_Setback mode IC";
                case 25:
                    return "Status_Setback mode IC";
                case 26:
                    return "Status_Setbackheat mode IC";
                case 27:
                    return "Status_Setbackcool mode IC";
                // LOSSNAY models
                case 28:
                    return "Control_Operation mode LOSSNAY";
                case 29:
                    return "Status_Operation mode LOSSNAY";
                case 30:
                    return "Control_LC_auto mode LOSSNAY";
                case 31:
                    return "Status_LC_auto mode LOSSNAY";
                case 32:
                    return "Control_Heat recovery mode LOSSNAY";
                case 33:
                    return "Status_Heat recovery mode LOSSNAY";
                case 34:
                    return "Control_Bypass mode LOSSNAY";
                case 35:
                    return "Status_Bypass mode LOSSNAY";
                // ATW & HWHP models
                case 36:
                    return "Control_Operation mode ATW & HWHP";
                case 37:
                    return "Status_Operation mode ATW & HWHP";
                case 38:
                    return "Control_Hot water mode ATW & HWHP";
                case 39:
                    return "Status_Hot water mode ATW & HWHP";
                case 40:
                    return "Control_Heating mode ATW & HWHP";
                case 41:
                    return "Status_Heating mode ATW & HWHP";
                case 42:
                    return "Control_Cooling mode ATW & HWHP";
                case 43:
                    return "Status_Cooling mode ATW & HWHP";
                case 44:
                    return "Control_Heating_Eco mode ATW & HWHP";
                case 45:
                    return "Status_Heating_Eco mode ATW & HWHP";
                case 46:
                    return "Control_Anti_Freeze mode ATW & HWHP";
                case 47:
                    return "Status_Anti_Freeze mode ATW & HWHP";
                case 48:
                    return "Control_Fan Speed enumerated (4stages)";
                case 49:
                    return "Status_Fan Speed enumerated (4stages)";
                case 50:
                    return "Control_Fan Speed enumerated (3stages)";
                case 51:
                    return "Status_Fan Speed enumerated (3stages)";
                case 52:
                    return "Control_Fan Speed enumerated (2stages)";
                case 53:
                    return "Status_Fan Speed enumerated (2stages)";
                case 54:
                    return "Control_Fan Speed scaling (4stages)";
                case 55:
                    return "Status_Fan Speed scaling (4stages)";
                case 56:
                    return "Control_Fan Speed scaling (3stages)";
                case 57:
                    return "Status_Fan Speed scaling (3stages)";
                case 58:
                    return "Control_Fan Speed scaling (2stages)";
                case 59:
                    return "Status_Fan Speed scaling (2stages)";
                case 60:
                    return "Control_Fan speed 1";
                case 61:
                    return "Status_Fan speed 1";
                case 62:
                    return "Control_Fan speed 2";
                case 63:
                    return "Status_Fan speed 2";
                case 64:
                    return "Control_Fan speed 3";
                case 65:
                    return "Status_Fan speed 3";

                case 66:
                    return "Control_Fan speed 4";
                case 67:
                    return "Status_Fan speed 4";
                case 68:
                    return "Control_Fan speed Man/Auto";
                case 69:
                    return "Status_Fan speed Man/Auto";
                case 70:
                    return "Control_Vane position enumerated";
                case 71:
                    return "Status_Vane position enumerated";
                case 72:
                    return "Control_Vane position scaling";
                case 73:
                    return "Status_Vane position scaling";
                case 74:
                    return "Control_Vane position auto";
                case 75:
                    return "Status_Vane position auto";
                case 76:
                    return "Control_Vane position horizontal";
                case 77:
                    return "Status_Vane position horizontal";
                case 78:
                    return "Control_Vane position-2";
                case 79:
                    return "Status_Vane position-2";
                case 80:
                    return "Control_Vane position-3";
                case 81:
                    return "Status_Vane position-3";
                case 82:
                    return "Control_Vane position-4";
                case 83:
                    return "Status_Vane position-4";
                case 84:
                    return "Control_Vane position vertical";
                case 85:
                    return "Status_Vane position vertical";
                case 86:
                    return "Control_Vane position swing";
                case 87:
                    return "Status_Vane position swing";
                case 88:
                    return "Control_Temperature Setpoint (ºC)";
                case 89:
                    return "Status_Temperature Setpoint (ºC)";
                case 90:
                    return "Control_Temperature Setpoint (ºC)";
                case 91:
                    return "Status_Temperature Setpoint (ºC)";
                case 92:
                    return "Status_AC Ambient Temperature (ºC)";
                case 93:
                    return "Control_KNX ambient Temperature (ºC)";
                case 94:
                    return "Control_Operational Status for Lossnay or OA";
                case 95:
                    return "Status_Operational Status for Lossnay or OA";
                case 96:
                    return "Control_On/Off control disablement";
                case 97:
                    return "Status_On/Off control disablement";
                case 98:
                    return "Control_operating mode control disablement";
                case 99:
                    return "Status_operating mode control disablement";
                case 100:
                    return "Control_set point control disablement";
                case 101:
                    return "Status_set point control disablement";
                case 102:
                    return "Control_filter reset control disablement";
                case 103:
                    return "Status_filter reset control disablement";
                case 104:
                    return "Status_Group operation time (secs)";
                case 105:
                    return "Status_group error";
                case 106:
                    return "Status_group error code";
                case 107:
                    return "Control_group error reset";
                case 108:
                    return "Status_group model";
                case 109:
                    return "Control_Setback";
                case 110:
                    return "Status_Setback";
                case 111:
                    return "Control_Cool/dry/auto(upper) dual temperature setpoint (ºC)";
                case 112:
                    return "Status_Cool/dry/auto(upper) dual temperature setpoint (ºC)";
                case 113:
                    return "Control_Heating ATW temperature setpoint (ºC)";
                case 114:
                    return "Status_Heating ATW temperature setpoint (ºC)";
                case 115:
                    return "Control_Heat/auto(lower) dual temperature setpoint (ºC)";
                case 116:
                    return "Status_Heat/auto(lower) dual temperature setpoint (ºC)";
                case 117:
                    return "Control_Heating ECO ATW temperature setpoint (ºC)";
                case 118:
                    return "Status_Heating ECO ATW temperature setpoint (ºC)";
                case 119:
                    return "Control_Auto single temperature setpoint (ºC)";
                case 120:
                    return "Status_Auto single temperature setpoint (ºC)";
                case 121:
                    return "Control_Hot water ATW temperature setpoint (ºC)";
                case 122:
                    return "Status_Hot water ATW temperature setpoint (ºC)";
                case 123:
                    return "Control_Setback upper temperature setpoint (ºC)";
                case 124:
                    return "Status_Setback upper temperature setpoint (ºC)";
                case 125:
                    return "Control_Anti-Freeze ATW temperature setpoint (ºC)";
                case 126:
                    return "Status_Anti-Freeze ATW temperature setpoint (ºC)";
                case 127:
                    return "Control_Setback lower temperature setpoint (ºC)";
                case 128:
                    return "Status_Setback lower temperature setpoint (ºC)";
                case 129:
                    return "Control_Cooling ATW temperature setpoint  (ºC)";
                case 130:
                    return "Status_Cooling ATW temperature setpoint  (ºC)";
                case 131:
                    return "Status_Outdoor temperature";
                case 132:
                    return "Status_Filter";
                case 133:
                    return "Control_Dirty filter indication reset";
                default:
                    return "";
            }
        }

        // This infra check if the config need to be updated (with new values) in a new version
        public override bool NeedRecreateSignals(Version projVersion)
        {
            if ((projVersion == new Version("0.0.0.0")) || (projVersion < JalvirixUtils.VersioningUtils.GetSWVersion()))
            {
                return true;
            }
            else
            {
                return false;
            }
        }

        // Update in the new configuration for this project the updated values. This function is just a redirect to the ME config since all links are dependend on the ME gateways the inits functions are in this class
        public override void RecreateSignals(Version projVersion)
        {
            // Conversions are rebuilt first, so the configuration built below is populated from
            // fresh mOperations and mRemappings tables rather than from whatever a previous load
            // left behind.
            InitializeConversions();
            //Firstly we take the actual user KNX config as it was
            List<KnxComObject> mUserKNXObjects = mInternal.KnxObjects.ToList();
            List<MeObject> mUserMEObjects = mExternal.MeObjects.ToList();
            //We take the config from this class from the scratch for ME and KNX
            InitializeControllersConfig();

            //We try to recover as much as possible the old user config
            RestoreUserConfig(mUserKNXObjects, mUserMEObjects);
        }

        // This function is responsible for recovering old parameters defined in old project versions
        private void RestoreUserConfig(List<KnxComObject> _userKNXObjects, List<MeObject> _userMEObjects)
        {
            // The loop runs over the KNX snapshot but reads _userMEObjects[i] at the same
            // position. Both snapshots must therefore have the same length and the same row order,
            // which holds when both come from the parallel lists in RecreateSignals. A shorter ME
            // list would throw an index exception here.
            for (int i = 0; i < _userKNXObjects.Count; i++)
            {
                // An old row is matched to a new one only when all four keys agree: GroupID,
                // SignalIndex, SignalSpecIndex and G50ID. FindIndex returns the first match, so
                // duplicate keys restore only the first new row. Old rows with no match are
                // skipped, and their user settings are lost.
                int idx = mExternal.MeObjects.FindIndex(x => x.GroupID == _userMEObjects[i].GroupID && x.SignalIndex == _userMEObjects[i].SignalIndex && x.SignalSpecIndex == _userMEObjects[i].SignalSpecIndex && x.G50ID == _userMEObjects[i].G50ID);
                //If the object is found we check the values recorded previously
                if (idx != -1)
                {
                    // The match index found in the ME list is used directly on the KNX list, which
                    // relies on the two lists staying parallel after the rebuild. A new object is
                    // built from the rebuilt KNX object, and only the user-editable fields below
                    // are taken from the old one. Protocol-defined fields therefore keep their
                    // new-version values.
                    KnxComObject _growInstance = new KnxComObject(mInternal.KnxObjects[idx]);
                    _growInstance.Enabled = _userKNXObjects[i].Enabled;
                    _growInstance.SendingGA = _userKNXObjects[i].SendingGA;
                    _growInstance.ListeningGAList = _userKNXObjects[i].ListeningGAList;
                    _growInstance.Ri = _userKNXObjects[i].Ri;
                    _growInstance.U = _userKNXObjects[i].U;
                    _growInstance.T = _userKNXObjects[i].T;
                    // Assigning at idx replaces the rebuilt entry in place, so list length and row
                    // order stay unchanged for the grid and for later parallel lookups.
                    mInternal.KnxObjects[idx] = _growInstance;
                }
            }
        }

        // All the conversions that are applied to the ME class, this will be used to populate the ME objects. Insert here all the conversions and remappings that are neeeded.
        public void InitializeConversions()
        {
            // Every list is cleared before it is filled, so calling this method again does not
            // duplicate entries. mFilters is emptied and nothing is added to it here.
            mOperations.Clear();
            mFilters.Clear();
            // one to one conversion general IC general
            mOperations.Add(JalvirixConversion.CreateConversion(0, ConversionType.LUT_REMAP, 0, 0, 0, 0));
            mOperations.Add(JalvirixConversion.CreateConversion(1, ConversionType.LUT_REMAP, 1, 0, 0, 0));
            mOperations.Add(JalvirixConversion.CreateConversion(2, ConversionType.LUT_REMAP, 2, 0, 0, 0));
            mOperations.Add(JalvirixConversion.CreateConversion(3, ConversionType.LUT_REMAP, 3, 4, 0, 0));
            mOperations.Add(JalvirixConversion.CreateConversion(4, ConversionType.LUT_REMAP, 4, 4, 0, 0));
            mOperations.Add(JalvirixConversion.CreateConversion(5, ConversionType.LUT_REMAP, 5, 0, 0, 0));
            mOperations.Add(JalvirixConversion.CreateConversion(6, ConversionType.LUT_REMAP, 6, 4, 0, 0));
            mOperations.Add(JalvirixConversion.CreateConversion(7, ConversionType.LUT_REMAP, 7, 4, 0, 0));
            mOperations.Add(JalvirixConversion.CreateConversion(8, ConversionType.LUT_REMAP, 8, 4, 0, 0));
            mOperations.Add(JalvirixConversion.CreateConversion(9, ConversionType.LUT_REMAP, 9, 4, 0, 0));
            mOperations.Add(JalvirixConversion.CreateConversion(10, ConversionType.LUT_REMAP, 10, 4, 0, 0));
            mOperations.Add(JalvirixConversion.CreateConversion(11, ConversionType.LUT_REMAP, 11, 2, 0, 0));
            mOperations.Add(JalvirixConversion.CreateConversion(12, ConversionType.LUT_REMAP, 12, 2, 0, 0));
            mOperations.Add(JalvirixConversion.CreateConversion(13, ConversionType.LUT_REMAP, 13, 4, 0, 0));
            mOperations.Add(JalvirixConversion.CreateConversion(14, ConversionType.LUT_REMAP, 14, 4, 0, 0));
            // one to one conversion general IC models
            mOperations.Add(JalvirixConversion.CreateConversion(SIG_KNX_ME_S_HEATMODE_IC, ConversionType.LUT_REMAP, 15, 4, 0, 0));
            mOperations.Add(JalvirixConversion.CreateConversion(SIG_KNX_ME_C_COOLMODE_IC, ConversionType.LUT_REMAP, 16, 1, 0, 0));
            mOperations.Add(JalvirixConversion.CreateConversion(SIG_KNX_ME_S_COOLMODE_IC, ConversionType.LUT_REMAP, 17, 0, 0, 0));
            mOperations.Add(JalvirixConversion.CreateConversion(SIG_KNX_ME_C_FANMODE_IC, ConversionType.LUT_REMAP, 18, 1, 0, 0));
            mOperations.Add(JalvirixConversion.CreateConversion(SIG_KNX_ME_S_FANMODE_IC, ConversionType.LUT_REMAP, 19, 0, 0, 0));
            mOperations.Add(JalvirixConversion.CreateConversion(SIG_KNX_ME_C_DRYMODE_IC, ConversionType.LUT_REMAP, 20, 1, 0, 0));
            mOperations.Add(JalvirixConversion.CreateConversion(SIG_KNX_ME_S_DRYMODE_IC, ConversionType.LUT_REMAP, 21, 0, 0, 0));
            mOperations.Add(JalvirixConversion.CreateConversion(SIG_KNX_ME_S_AUTOHEATMODE_IC, ConversionType.LUT_REMAP, 22, 1, 0, 0));
            mOperations.Add(JalvirixConversion.CreateConversion(SIG_KNX_ME_S_AUTOCOOLMODE_IC, ConversionType.LUT_REMAP, 23, 0, 0, 0));
            mOperations.Add(JalvirixConversion.CreateConversion(SIG_KNX_ME_C_SBACKMODE_IC, ConversionType.LUT_REMAP, 24, 4, 0, 0));
            mOperations.Add(JalvirixConversion.CreateConversion(SIG_KNX_ME_S_SBACKMODE_IC, ConversionType.LUT_REMAP, 25, 2, 0, 0));
            mOperations.Add(JalvirixConversion.CreateConversion(SIG_KNX_ME_S_SBACK_HEATMODE_IC, ConversionType.LUT_REMAP, 26, 2, 0, 0));
            mOperations.Add(JalvirixConversion.CreateConversion(SIG_KNX_ME_S_SBACK_COOLMODE_IC, ConversionType.LUT_REMAP, 27, 0, 0, 0));
            // one to one conversions LS models
            mOperations.Add(JalvirixConversion.CreateConversion(SIG_KNX_ME_C_MODE_LS, ConversionType.LUT_REMAP, 28, 0, 0, 0));
            mOperations.Add(JalvirixConversion.CreateConversion(SIG_KNX_ME_S_MODE_LS, ConversionType.LUT_REMAP, 29, 0, 0, 0));
            // This is the only ARITH conversion in the list. Its signal id also receives a
            // remapping entry further down, so changing either list for this id should be checked
            // against the other.
            mOperations.Add(JalvirixConversion.CreateConversion(SIG_KNX_ME_C_AUTOMODE_LS, ConversionType.ARITH, 0, 3600, 0, 0));
            mOperations.Add(JalvirixConversion.CreateConversion(SIG_KNX_ME_S_AUTOMODE_LS, ConversionType.LUT_REMAP, 30, 0, 0, 0));
            mOperations.Add(JalvirixConversion.CreateConversion(SIG_KNX_ME_C_RECOVMODE_LS, ConversionType.LUT_REMAP, 31, 0, 0, 0));
            // Remappings
            mRemappings.Clear();
            mRemappings.Add(JalvirixConversion.CreateRemapping(0, 5, 0, 0, new float[] { 0, 1, 3, 9, 14 }, new float[] { 0, 1, 4, 3, 2 }));
            mRemappings.Add(JalvirixConversion.CreateRemapping(1, 4, 0, 0, new float[] { 1, 2, 3, 4 }, new float[] { 1, 2, 3, 4 }));
            mRemappings.Add(JalvirixConversion.CreateRemapping(2, 5, 0, 0, new float[] { 1, 2, 3, 4, 5 }, new float[] { 1, 2, 3, 4, 5 }));
            mRemappings.Add(JalvirixConversion.CreateRemapping(3, 2, 0, 0, new float[] { 1, 0 }, new float[] { 0, 1 }));
            mRemappings.Add(JalvirixConversion.CreateRemapping(4, 2, 0, 0, new float[] { 1, 0 }, new float[] { 6, 1 }));
            mRemappings.Add(JalvirixConversion.CreateRemapping(5, 2, 0, 0, new float[] { 0, 1 }, new float[] { 4, 1 }));
            mRemappings.Add(JalvirixConversion.CreateRemapping(6, 1, 0, 0, new float[] { 1 }, new float[] { 0 }));
            mRemappings.Add(JalvirixConversion.CreateRemapping(7, 1, 0, 0, new float[] { 1 }, new float[] { 1 }));
            mRemappings.Add(JalvirixConversion.CreateRemapping(8, 1, 0, 0, new float[] { 1 }, new float[] { 4 }));
            mRemappings.Add(JalvirixConversion.CreateRemapping(9, 1, 0, 0, new float[] { 1 }, new float[] { 3 }));
            mRemappings.Add(JalvirixConversion.CreateRemapping(10, 1, 0, 0, new float[] { 1 }, new float[] { 2 }));
            mRemappings.Add(JalvirixConversion.CreateRemapping(11, 2, 0, 0, new float[] { 5, 1 }, new float[] { 1, 1 }));
            mRemappings.Add(JalvirixConversion.CreateRemapping(12, 2, 0, 0, new float[] { 6, 4 }, new float[] { 1, 1 }));
            mRemappings.Add(JalvirixConversion.CreateRemapping(13, 1, 0, 0, new float[] { 1 }, new float[] { 7 }));
            mRemappings.Add(JalvirixConversion.CreateRemapping(14, 1, 0, 0, new float[] { 1 }, new float[] { 8 }));
            mRemappings.Add(JalvirixConversion.CreateRemapping(SIG_KNX_ME_S_HEATMODE_IC, 1, 0, 0, new float[] { 1 }, new float[] { 9 }));
            mRemappings.Add(JalvirixConversion.CreateRemapping(SIG_KNX_ME_C_COOLMODE_IC, 4, 0, 0, new float[] { 37, 62, 87, 100 }, new float[] { 1, 2, 3, 4 }));
            mRemappings.Add(JalvirixConversion.CreateRemapping(SIG_KNX_ME_S_COOLMODE_IC, 4, 0, 0, new float[] { 1, 2, 3, 4 }, new float[] { 25, 50, 75, 100 }));
            mRemappings.Add(JalvirixConversion.CreateRemapping(SIG_KNX_ME_C_FANMODE_IC, 3, 0, 0, new float[] { 49, 82, 100 }, new float[] { 1, 2, 3 }));
            mRemappings.Add(JalvirixConversion.CreateRemapping(SIG_KNX_ME_S_FANMODE_IC, 3, 0, 0, new float[] { 1, 2, 3 }, new float[] { 33, 67, 100 }));
            mRemappings.Add(JalvirixConversion.CreateRemapping(SIG_KNX_ME_C_DRYMODE_IC, 2, 0, 0, new float[] { 74, 100 }, new float[] { 1, 2 }));
            mRemappings.Add(JalvirixConversion.CreateRemapping(SIG_KNX_ME_S_DRYMODE_IC, 2, 0, 0, new float[] { 1, 2 }, new float[] { 50, 100 }));
            mRemappings.Add(JalvirixConversion.CreateRemapping(SIG_KNX_ME_S_AUTOHEATMODE_IC, 5, 0, 0, new float[] { 30, 50, 70, 90, 100 }, new float[] { 1, 2, 3, 4, 5 }));
            mRemappings.Add(JalvirixConversion.CreateRemapping(SIG_KNX_ME_S_AUTOCOOLMODE_IC, 5, 0, 0, new float[] { 1, 2, 3, 4, 5 }, new float[] { 20, 40, 60, 80, 100 }));
            mRemappings.Add(JalvirixConversion.CreateRemapping(SIG_KNX_ME_C_SBACKMODE_IC, 1, 0, 0, new float[] { 1 }, new float[] { 5 }));
            mRemappings.Add(JalvirixConversion.CreateRemapping(SIG_KNX_ME_S_SBACKMODE_IC, 3, 0, 0, new float[] { 0, 5, 6 }, new float[] { 1, 1, 1 }));
            mRemappings.Add(JalvirixConversion.CreateRemapping(SIG_KNX_ME_S_SBACK_HEATMODE_IC, 3, 0, 0, new float[] { 7, 8, 9 }, new float[] { 1, 1, 1 }));
            mRemappings.Add(JalvirixConversion.CreateRemapping(SIG_KNX_ME_S_SBACK_COOLMODE_IC, 6, 0, 0, new float[] { 0, 1, 2, 3, 4, 5 }, new float[] { 0, 1, 2, 3, 4, 7 }));
            // remapping LS models
            mRemappings.Add(JalvirixConversion.CreateRemapping(SIG_KNX_ME_C_MODE_LS, 10, 0, 0, new float[] { 0, 5, 6, 1, 2, 3, 4, 7, 8, 9 }, new float[] { 0, 0, 0, 1, 2, 3, 4, 5, 5 , 5} ));
            mRemappings.Add(JalvirixConversion.CreateRemapping(SIG_KNX_ME_S_MODE_LS, 7, 0, 0, new float[] { 0, 5, 6, 1, 4, 3, 2}, new float[] { 0, 0, 0, 1, 3, 9, 14 }));
            mRemappings.Add(JalvirixConversion.CreateRemapping(SIG_KNX_ME_C_AUTOMODE_LS, 6, 0, 0, new float[] { 0, 1, 2, 3, 4, 5 }, new float[] { 4, 2, 3, 1, 0, 7 }));
            mRemappings.Add(JalvirixConversion.CreateRemapping(SIG_KNX_ME_S_AUTOMODE_LS, 10, 0, 0, new float[] { 0, 5, 6, 1, 2, 3, 4, 7, 8, 9 }, new float[] { 4, 4, 4, 3, 1, 2, 0, 5, 5 , 5}));
        }

        public override bool IncludeTableBorder(int objIndex, int lastIndex)
        {
            try
            {
                // An objIndex equal to Count is one past the last object. It returns false before
                // any indexing, so the grid can ask about the row after the end without reaching
                // the catch below.
                if (objIndex == mExternal.MeObjects.Count) return false;

                // A border is drawn between two rows when they belong to a different G50ID or a
                // different GroupID. For example, rows 4 and 5 with the same G50ID but GroupID 1
                // and 2 return true, while rows that differ only in signal return false.
                if ((mExternal.MeObjects[objIndex].G50ID != mExternal.MeObjects[lastIndex].G50ID)
                    || (mExternal.MeObjects[objIndex].GroupID != mExternal.MeObjects[lastIndex].GroupID))
                {
                    return true;
                }
            }
            catch (Exception ex)
            {
                // Any failure, such as a lastIndex outside the list, is logged and then falls
                // through to return false, so a bad index only suppresses the border.
                SessionLog.WriteError(ex);
            }
            return false;
        }

        public override DataGridViewRow CheckInternalRow(DataGridViewRow tempDataRow, int indexChanged, ref bool isCorrect)
        {
            return mInternal.CheckThisRow(tempDataRow, indexChanged, ref isCorrect);
        }

        public override DataGridViewRow CheckExternalRow(DataGridViewRow tempDataRow, int indexChanged, ref bool isCorrect)
        {
            return mExternal.CheckThisRow(tempDataRow, indexChanged, ref isCorrect);
        }

        public override bool ValidateCell(int colIndex, int rowIndex, object formattedValue, out string errorMessage)
        {
            // errorMessage is set first so it always holds a value, even on the final return true
            // where neither checker runs.
            errorMessage = "";
            RowValidation rowValidation;
            // Grid columns are laid out with all KNX columns first and the ME columns after them.
            // Columns below mInternal.ColumnsCount go to the KNX checker unchanged.
            if (colIndex < mInternal.ColumnsCount)
            {
                return mInternal.CheckAllowedValue(colIndex, rowIndex, formattedValue, out errorMessage, out rowValidation);
            }
            else
            {
                // For ME columns, subtracting the KNX column count converts the grid index into
                // the ME list's own column index. For example, with 6 KNX columns, grid column 8
                // is checked as ME column 2.
                if ((colIndex >= mInternal.ColumnsCount) && (colIndex < (mInternal.ColumnsCount + mExternal.ColumnsCount)))
                {
                    return mExternal.CheckAllowedValue(colIndex - mInternal.ColumnsCount, rowIndex, formattedValue, out errorMessage, out rowValidation);
                }
            }
            // Columns past both ranges have no checker and are accepted as valid.
            return true;
        }

        // This is needed to hide some rows if the user preferences it to be so, it should work to apply more colors.
        internal override void ApplyRowVisualization(DataGridViewRow row, int objCfgId)
        {
            // When HideDisabledRows is set, a row stays visible only if its ME device is enabled
            // and its KNX object is enabled. objCfgId indexes both lists, so it relies on the
            // parallel order. When the option is off, every row is shown again, which undoes any
            // earlier hiding.
            if (HideDisabledRows)
            {
                //In this project, the row will be hidden if the ME controller is disabled or the KNX signals is disabled
                row.Visible = mExternal.IsEnabledDevice(mExternal.MeObjects[objCfgId]) && mInternal.KnxObjects[objCfgId].Enabled;
            }
            else
            {
                row.Visible = true;
            }
        }

        internal override bool AddSpecificExcelSignalValues(int signalIndex, out List<string> values)
        {
            // The two values must stay in the same order as the headers from
            // AddSpecificExcelColumnValues: SignalSpecIndex under "Sig Specific Index", then
            // SignalIndex under "Sig Internal Index".
            values = new List<string>
            {
                mExternal.MeObjects[signalIndex].SignalSpecIndex.ToString(),
                mExternal.MeObjects[signalIndex].SignalIndex.ToString()
            };
            return true;
        }
        internal override bool AddSpecificExcelColumnValues(out List<string> values)
        {
            // The header texts and their order must match the values produced by
            // AddSpecificExcelSignalValues, otherwise exported values land under the wrong
            // heading.
            values = new List<string>
            {
                "Sig Specific Index",
                "Sig Internal Index"
            };
            return true;
        }
        #endregion

        #region Override firmware management information

        /// <summary>
        /// These capability flags are fixed to true for this project type, so the base class always
        /// offers the image, model selector, information, license and order-code parts for it.
        /// </summary>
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
                return true;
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
            get
            {
                return true;
            }
        }
        public override bool HasSupportedOrderCodes
        {
            get
            {
                return true;
            }
        }

        public override string GetImagePath
        {
            get
            {
                // The path getter returns null while HasGatewayImage reports true, so callers
                // reading it must handle a null value.
                return null;
            }
        }

        public override string[] GetInformationGateway
        {
            get
            {
                // A single fixed line of information text is returned, and a new array is created
                // on each read.
                return new string[] { "*Some extra features are only available for S700 products" };
            }
        }
        public override string[] GetAvailableLicense(bool isDualTemplate = false)
        {
            // The license list comes from the ME side for the KTS platform. The isDualTemplate
            // argument is not passed on, so both template modes get the same list.
            return mExternal.GetAvailableLicense(PlatformGw.KTS);
        }

        public override string[] GetOrderCodes(bool isDualTemplate = false)
        {
            // A single fixed order code is returned for both template modes, and a new array is
            // created on each call.
            return new string[]
            {
                "INKNXMITxxxCvoo"
            };
        }
        #endregion
    }
}
