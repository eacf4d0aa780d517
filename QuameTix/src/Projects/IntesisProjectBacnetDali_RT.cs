using QuameTix.Protocols.DALI;
using System;
using System.Linq;
using System.ServiceModel.Configuration;
using System.Windows.Forms;

namespace QuameTix.Projects
{
  /// <summary>
  /// Bacnet project for Dali Gateway - RT version
  /// </summary>
  public partial class JalvirixProjectBacnetDali_RT : IntesisProject
  {
    #region Bacnet to Dali Protocol Specific Constants













    #endregion


    #region Bacnet offset calculation from index
    
    /// <summary>
    /// Calculates the BACnet instance of a signal from its port, unit,
    /// signal index and signal type.
    /// </summary>
    private int GetBACInstanceFromUnit(int idxPort, int idxUnit, int idxSignal, 
      DaliSignalType signalType, int instanceIdx, int bitIdx = 0, 
      DaliTypeEcg typeEcg = DaliTypeEcg.UNKNOWN)
    {
      // The result is a base chosen by signal type plus an offset chosen by idxSignal. Both steps
      // must run, in this order. An idxSignal with no case (for example 71 or 114 to 125) leaves
      // the base unchanged.
      int BACid;

      // The base blocks for each port are 7000 apart. Unit and group bases sit low in a port's
      // block, and the 6400 and 6800 offsets below reach into its upper part.
      switch (signalType)
      {
        // ECG and ERROR share one formula, so an error signal gets the same base as the unit it
        // belongs to.
        case DaliSignalType.ECG:
        case DaliSignalType.ERROR:
          // An instanceIdx of -1 selects the per-unit base. Any other value uses the same formula
          // as INSTANCE. Example: port 1, unit 3, instance 2, bitIdx 1 gives 14000 + 640 + 30 + 2
          // + 1280 = 15952.
          if (instanceIdx != -1)
            BACid = 14000 + 640*idxPort + 10*idxUnit + instanceIdx + 1280*bitIdx;
          else if ((typeEcg == DaliTypeEcg.COLOUR) || (typeEcg == DaliTypeEcg.ENERGY_REPORT) || 
                   (typeEcg == DaliTypeEcg.DIAGNOSTIC))
            BACid = 25000 + 3200 * idxPort + 50 * idxUnit;
          else
            BACid = 7000 * idxPort + 100 * idxUnit;
          // Colour, energy report and diagnostic gear use a separate range from 25000, with 3200
          // per port and 50 per unit. Example: port 0, unit 2 gives 25100, and "Active energy"
          // (offset 8) then gives 25108. Other gear uses 7000 per port and 100 per unit, so port
          // 1, unit 3 is 7300.
          break;
        case DaliSignalType.GROUP:
          // Groups step by 20 within the port's 7000 block. Group 5 on port 0 has base 100, and
          // the group cases 93 to 111 add 6800 or more, so its "Arc Power Level" is 6900.
          BACid = 7000 * idxPort + 20 * idxUnit;
          break;
        case DaliSignalType.INSTANCE:
          // bitIdx defaults to 0. Each step of bitIdx moves the instance by 1280, which is twice
          // the 640 per port.
          BACid = 14000 + 640 * idxPort + 10 * idxUnit + instanceIdx + 1280 * bitIdx;
          break;
        case DaliSignalType.BDCAST:
          // Broadcast has one base per port, with no unit term. idxUnit is ignored here.
          BACid = 7000 * idxPort;
          break;
        case DaliSignalType.AREA:
          // Areas step by 9 from 6840 within each port. Example: port 1, area 2 gives 6840 + 7000
          // + 18 = 13858.
          BACid = 6840 + 7000 * idxPort + 9*idxUnit;
          break;
        default:
          // An unknown signal type starts from 0, so the result is just the idxSignal offset.
          BACid = 0;
          break;
      }

      // Offsets repeat across indexes. For example, 12, 13 and 2 all add 0, and 17 and 14 both add
      // 1. Two such signals on the same base get the same instance number, so check for clashes
      // before adding a case.
      switch (idxSignal)
      {
        case 0:   //Comm Error
          BACid += 0;
          break;
        case 1:   //Update all ECG Status
          BACid += 0;
          break;
        case 2:   //Ballast Status
          BACid += 0;
          break;
        case 3:   //Actual Level
          BACid += 1;
          break;
        case 4:   //Main Device Type
          BACid += 2;
          break;
        case 5:   //Physical Min Level
          BACid += 3;
          break;
        case 6:   //Min Level
          BACid += 4;
          break;
        case 7:   //Max Level
          BACid += 5;
          break;
        case 8:   //Power on Level
          BACid += 6;
          break;
        case 9:   //System Failure Level
          BACid += 7;
          break;
        case 10:  //Fade Time
          BACid += 8;
          break;
        case 11:  //Fade Rate
          BACid += 9;
          break;
        // Indexes 12 to 19 restart the offsets at 0. This overlaps the read-only offsets used by
        // indexes 2 to 11.
        case 12:  //Arc Power Level
          BACid += 0;
          break;
        case 13:  //Arc Power On/Off
          BACid += 0;
          break;
        case 14:  //Step Down/Up
          BACid += 1;
          break;
        case 15:  //Recall Min Level
          BACid += 2;
          break;
        case 16:  //Recall Max Level
          BACid += 3;
          break;
        case 17:  //Go to scene
          BACid += 1;
          break;
        case 18:  //Store Current Level as scene
          BACid += 2;
          break;
        case 19:  //Remove from Scene
          BACid += 3;
          break;
        // These two group-membership commands have high index numbers but use offsets 10 and 11,
        // next to the unit offsets.
        case 112:  //Add to DALI Group
          BACid += 10;
          break;
        case 113:  //Remove from DALI Group
          BACid += 11;
          break;
        case 20:    //Set Fade time
          BACid += 4;
          break;
        case 21:    //Set Fade rate
          BACid += 5;
          break;
        case 22:    //Set Min lvl
          BACid += 6;
          break;
        case 23:    //Set Max lvl
          BACid += 7;
          break;
        case 24:    //Set poweron lvl
          BACid += 8;
          break;
        case 25:    //Set sysfailure lvl
          BACid += 9;
          break;
        // Burn-in period and emergency error status both add 15.
        case 26:    //Burnin time period
          BACid += 15;
          break;
        case 27:    //Get emergency error status
          BACid += 15;
          break;
        case 28:    //Get emergency Mode
          BACid += 16;
          break;
        case 29:    //Get emergeny Status
          BACid += 17;
          break;
        case 30:    //Get batt charge
          BACid += 18;
          break;
        case 31:    //Get next functest timing
          BACid += 19;
          break;
        case 32:    //Get next durationtest timing
          BACid += 20;
          break;
        case 33:    //Get Functest interval
          BACid += 21;
          break;
        case 34:    //Get Durationtest interval
          BACid += 22;
          break;
        case 35:    //Get testexec timeout
          BACid += 23;
          break;
        case 36:    //Get prolong time
          BACid += 24;
          break;
        case 37:    //Get Duration test result
          BACid += 25;
          break;
        case 38:    //Get lamp operation time
          BACid += 26;
          break;
        case 39:    //Get emergency level
          BACid += 27;
          break;
        case 40:    //Get emergency min lvl
          BACid += 28;
          break;
        case 41:    //Get emergency max lvl
          BACid += 29;
          break;
        case 42:    //Get rated duration
          BACid += 30;
          break;
        case 43:    //Get features
          BACid += 31;
          break;
        case 44:    //Get lamp emergency time
          BACid += 32;
          break;
        case 45:    //SetREST
          BACid += 9;
          break;
        case 46:    //SetInhibit
          BACid += 10;
          break;
        case 47:    //set Relight/Reset Inhibit
          BACid += 11;
          break;
        case 48:    //Set Start functest
          BACid += 12;
          break;
        case 49:    //Set Start Durationtest
          BACid += 13;
          break;
        case 50:    //Set Stop test
          BACid += 14;
          break;
        case 51:    //Set Reset functest flag
          BACid += 15;
          break;
        case 52:    //set Reset durationtest flag
          BACid += 16;
          break;
        case 53:    //Reset lamp time
          BACid += 17;
          break;
        case 54:    //Store test execution timeout
          BACid += 21;
          break;
        case 55:    //Store prolong time
          BACid += 22;
          break;
        case 56:    //Store function test interval
          BACid += 23;
          break;
        case 57:    //Store duration test interval
          BACid += 24;
          break;
        case 58:    //Store emergency level
          BACid += 25;
          break;
        case 59:    //Failure status
          BACid += 38;
          break;
        case 60:  //Gear Type
          BACid += 39;
          break;
        case 61:  //Dimming Curve
          BACid += 1;
          break;
        case 62:  //Poss. Op Modes
          BACid += 40;
          break;
        case 63:  //Features
          BACid += 41;
          break;
        case 64:  //Ref. Running
          BACid += 2;
          break;
        case 65:  //Current Protector
          BACid += 3;
          break;
        case 66:  //Operating Mode
          BACid += 42;
          break;
        case 67:  //Fast Fade Time
          BACid += 43;
          break;
        case 68:  //Min Fast Fade Time
          BACid += 44;
          break;
        case 69:  //Reference System Power
          BACid += 23;
          break;
        case 70:  //Enable/Disable Current Protector
          BACid += 24;
          break;
        case 72:  //Store Fast Fade Time
          BACid += 31;
          break;
        // Indexes 73 to 92 add 6400 or more to a unit base. Example: port 0, unit 2 (base 200)
        // with index 73 gives 6600.
        case 73:    //Arc Power lvl
          BACid += 6400;
          break;
        case 74:    //Arc Power ON/OFF
          BACid += 6400;
          break;
        case 75:    //step down/up
          BACid += 6401;
          break;
        case 76:    //Recall min lvl
          BACid += 6402;
          break;
        case 77:    //Recall max lvl
          BACid += 6403;
          break;
        case 78:    //Go to scene
          BACid += 6401;
          break;
        #region DALI Scene
        case 79:    //Store Current Level as scene
          BACid += 6402;
          break;
        case 80:    //Remove from Scene
          BACid += 6403;
          break;
        case 81:    //Set Fade Time
          BACid += 6404;
          break;
        case 82:    //Set Fade Rate
          BACid += 6405;
          break;
        case 83:    //Set Min Level
          BACid += 6406;
          break;
        case 84:    //Set Max Level
          BACid += 6407;
          break;
        case 85:    //Set Power on Level
          BACid += 6408;
          break;
        case 86:    //Set System Failure Level
          BACid += 6409;
          break;
        #endregion
        case 87:    //Group Daylight active
          BACid += 6400;
          break;
        #region Colour commands
        case 88:    //Colour powlvl
          BACid += 6410;
          break;
        case 89:    //Set Colour WhiteLvl RGBW
          BACid += 6411;
          break;
        #endregion
        #region DALI Scene
        case 90:    //Colour Warmer/Cooler
          BACid += 6404;
          break;
        #endregion
        case 91:    //Burnin time status
          BACid += 6400;
          break;
        #region Colour commands
        case 92:    //Burnin time
          BACid += 6404;
          break;
        #endregion
        #region DALI Scene - Group
        // Indexes 93 to 111 add 6800 or more and pair with the GROUP base.
        case 93:    //Arc Power lvl
          BACid += 6800;
          break;
        case 94:    //Arc Power ON/OFF
          BACid += 6800;
          break;
        case 95:    //step down/up
          BACid += 6801;
          break;
        case 96:    //Recall min lvl
          BACid += 6802;
          break;
        case 97:    //Recall max lvl
          BACid += 6803;
          break;
        case 98:    //Go to scene
          BACid += 6801;
          break;
        #region DALI Scene
        case 99:    //Store Current Level as scene
          BACid += 6802;
          break;
        case 100:   //Remove from Scene
          BACid += 6803;
          break;
        case 101:   //Set Fade Time
          BACid += 6804;
          break;
        case 102:   //Set Fade Rate
          BACid += 6805;
          break;
        case 103:   //Set Min Level
          BACid += 6806;
          break;
        case 104:   //Set Max Level
          BACid += 6807;
          break;
        case 105:   //Set Power on Level
          BACid += 6808;
          break;
        case 106:   //Set System Failure Level
          BACid += 6809;
          break;
        #endregion
        #region Colour commands - Group
        case 107:   //Colour powlvl
          BACid += 6810;
          break;
        case 108:   //Set Colour WhiteLvl RGBW
          BACid += 6811;
          break;
        case 109:   //Colour Warmer/Cooler
          BACid += 6804;
          break;
        case 110:   //Burnin time status
          BACid += 6800;
          break;
        case 111:   //Burnin time
          BACid += 6804;
          break;
        #endregion
        // Indexes 126 to 144 use small offsets and are meant for the 25000 colour range. Set and
        // read colour values share offsets 4 to 7.
        case 126:   //Store current colour levels as scene
          BACid += 0;
          break;
        case 127:   //Remove colour from scene
          BACid += 1;
          break;
        case 128:   //Arc Colour lvl
          BACid += 2;
          break;
        case 129:   //Arc White lvl RGBW
          BACid += 3;
          break;
        #region DALI Scene
        case 130:   //Colour Tc step
          BACid += 0;
          break;
        #endregion
        case 131:   //Colour Current lvl
          BACid += 0;
          break;
        case 132:   //Colour Current White lvl
          BACid += 1;
          break;
        case 133:   //Power-on Colour
          BACid += 2;
          break;
        case 134:   //Power-on colour White lvl
          BACid += 3;
          break;
        case 135:   //Failure colour
          BACid += 4;
          break;
        case 136:   //Failure colour W lvl
          BACid += 5;
          break;
        case 137:   //Min Colour Temperature
          BACid += 6;
          break;
        case 138:   //Max Colour Temperature
          BACid += 7;
          break;
        case 139:   //Set Power-on Colour
          BACid += 4;
          break;
        case 140:   //Set Colour White Power-on lvl
          BACid += 5;
          break;
        case 141:   //Set Failure colour
          BACid += 6;
          break;
        case 142:   //Set failure White Level
          BACid += 7;
          break;
        case 143:   //Set Min Colour Temperature
          BACid += 8;
          break;
        case 144:   //Set Max Tc
          BACid += 9;
          break;
        #region Energy Report 
        // Energy-report offsets 8 to 17 fall inside the 50-instance step per unit of the 25000
        // range.
        case 145:   //Active energy (Wh)
          BACid += 8;
          break;
        case 146:   //Active power (W)
          BACid += 9;
          break;
        case 147:   //Apparent energy (VAh)
          BACid += 10;
          break;
        case 148:   //Apparent power (VA)
          BACid += 11;
          break;
        case 149:   //Active energy at load side (Wh)
          BACid += 12;
          break;
        case 150:   //Active power at load side (W)
          BACid += 13;
          break;
        case 151:   //Power supply operating time (S)
          BACid += 14;
          break;
        case 152:   //Power supply start counter
          BACid += 15;
          break;
        case 153:   //Power supply surrounding temperature (ºC)
          BACid += 16;
          break;
        case 154:   //Power supply failure
          BACid += 17;
          break;
        #endregion
        #region Diagnostic Report
        // The cases are listed out of numeric order (156 before 155). Order does not matter in a
        // switch, but each number may appear only once.
        case 156:   //Set Reset counter
          BACid += 10;
          break;
        case 155:   //Lamp start counter
          BACid += 18;
          break;
        case 157:   //Total lamp start counter
          BACid += 19;
          break;
        case 159:   //Set Reset Lamp hours
          BACid += 11;
          break;
        case 158:   //Resettable lamp operating time
          BACid += 20;
          break;
        case 160:   //Lamp operating hours
          BACid += 21;
          break;
        case 161:   //Lamp temperature
          BACid += 22;
          break;
        case 162:   //Lamp failure
          BACid += 23;
          break;
        case 163:   //Rated median useful life
          BACid += 24;
          break;
        case 164:   //Internal control gear reference temperature
          BACid += 25;
          break;
        case 165:   //Rated median starts
          BACid += 26;
          break;
        #endregion
        // Sensor states add nothing and return the bare base, for example an AREA base.
        case 166:   //Occupancy state
          break;
        case 167:   //Light state
          break;
        case 168:   //Daylighting area
          break;
        #endregion

      }

      // No range check is made. Large port or unit values simply produce larger numbers.
      return BACid;
    }

    /// <summary>
    /// Builds the readable name as a prefix plus a signal label. signalSpecIndex uses the same
    /// numbering as idxSignal above. An instanceIdx of -1 (the default) means the unit form for ECG
    /// and ERROR.
    /// </summary>
    private string GetBACNameFromIndex(int idx, int signalSpecIndex, DaliPortType port, 
      DaliSignalType signalType, DaliFailSignalMode mode = DaliFailSignalMode.COMM_BALLAST, int instanceIdx = -1)
    {
      string strDaliSignalid;

      switch (signalType)
      {
        case DaliSignalType.ECG:
        case DaliSignalType.ERROR:
          // PadLeft pads to at least two digits, so 7 becomes "07" and 123 stays "123". Example:
          // unit 7 with instance 3 gives "I" + port + "07_03_".
          if (instanceIdx != -1)
            strDaliSignalid = "I" + JalvirixDali.GetPortTypeString(port) + 
              idx.ToString().PadLeft(2, '0') + "_" +
              instanceIdx.ToString().PadLeft(2, '0') + "_";
          else
            strDaliSignalid = "U" + JalvirixDali.GetPortTypeString(port) + 
              idx.ToString().PadLeft(2, '0') + "_";
          break;
        case DaliSignalType.GROUP:
          // For a group, idx is the group number, for example "G" + port + "05_".
          strDaliSignalid = "G" + JalvirixDali.GetPortTypeString(port) +
            idx.ToString().PadLeft(2, '0') + "_";
          break;
        case DaliSignalType.INSTANCE:
          strDaliSignalid = "I" + JalvirixDali.GetPortTypeString(port) +
            idx.ToString().PadLeft(2, '0') + "_" +
            instanceIdx.ToString().PadLeft(2, '0') + "_";
          break;
        case DaliSignalType.BDCAST:
          // Broadcast names carry no index, so idx is ignored.
          strDaliSignalid = "B" + JalvirixDali.GetPortTypeString(port) + "_";
          break;
        case DaliSignalType.AREA:
          // Area names add a dash before the number, unlike the other types.
          strDaliSignalid = "A" + JalvirixDali.GetPortTypeString(port) + 
            "-" + idx.ToString().PadLeft(2, '0') + "_";
          break;
        default:
          // An unknown signal type gives an empty prefix, so only the label is returned.
          strDaliSignalid = "";
          break;
      }

      switch (signalSpecIndex)
      {
        case 0:
          // Only COMM_BALLAST, which is the default, gets the combined label. Every other mode
          // names only the communication error.
          if (mode != DaliFailSignalMode.COMM_BALLAST)
            return strDaliSignalid + "Comm. Error";
          else
            return strDaliSignalid + "CommErr, Ballast/Lamp Fail";
        case 1:
          return strDaliSignalid + "Update All ECG Status";
        case 2:
          return strDaliSignalid + "Ballast Status";
        case 3:
          return strDaliSignalid + "Actual Level";
        case 4:
          return strDaliSignalid + "Main Device Type";
        case 5:
          return strDaliSignalid + "Physical Minimum Level";
        case 6:
          return strDaliSignalid + "Min Level";
        case 7:
          return strDaliSignalid + "Max Level";
        case 8:
          return strDaliSignalid + "Power On Level";
        case 9:
          return strDaliSignalid + "System Failure Level";
        case 10:
          return strDaliSignalid + "Fade Time";
        case 11:
          return strDaliSignalid + "Fade Rate";
        case 12:
          return strDaliSignalid + "Arc Power Level";
        case 13:
          return strDaliSignalid + "Arc Power Off / On";
        case 14:
          return strDaliSignalid + "Step Down / Up";
        case 15:
          return strDaliSignalid + "Recall Min Level";
        case 16:
          return strDaliSignalid + "Recall Max Level";
        case 17:
          return strDaliSignalid + "Go to Scene";
        case 18:
          return strDaliSignalid + "Store Current Lvl as Scene";
        case 19:
          return strDaliSignalid + "Clear/Remove Scene";
        case 112:
          return strDaliSignalid + "Add to DALI Group";
        case 113:
          return strDaliSignalid + "Remove from DALI Group";
        case 20:
          return strDaliSignalid + "Set Fade Time";
        case 21:
          return strDaliSignalid + "Set Fade Rate";
        case 22:
          return strDaliSignalid + "Set Min Level";
        case 23:
          return strDaliSignalid + "Set Max Level";
        case 24:
          return strDaliSignalid + "Set Power-on Level";
        case 25:
          return strDaliSignalid + "Set System-failure Level";
        case 26:
          return strDaliSignalid + "Burn-in time period";
        case 27:
          // Indexes 27 and 59 both give "Failure Status", and 43 and 63 both give "Features". The
          // names alone do not tell them apart.
          return strDaliSignalid + "Failure Status";
        case 28:
          return strDaliSignalid + "Emergency Mode";
        case 29:
          return strDaliSignalid + "Emergency Status";
        case 30:
          return strDaliSignalid + "Emergency Battery Charge";
        case 31:
          return strDaliSignalid + "Next Function Test";
        case 32:
          return strDaliSignalid + "Next Duration Test";
        case 33:
          return strDaliSignalid + "Function Test Interval";
        case 34:
          return strDaliSignalid + "Duration Test Interval";
        case 35:
          return strDaliSignalid + "Test Execution Timeout";
        case 36:
          return strDaliSignalid + "Prolong Time";
        case 37:
          return strDaliSignalid + "Duration Test Result";
        case 38:
          return strDaliSignalid + "Lamp Total Operation Time";
        case 39:
          return strDaliSignalid + "Emergency Level";
        case 40:
          return strDaliSignalid + "Emergency Min Level";
        case 41:
          return strDaliSignalid + "Emergency Max Level";
        case 42:
          return strDaliSignalid + "Rated Duration";
        case 43:
          return strDaliSignalid + "Features";
        case 44:
          return strDaliSignalid + "Lamp Emergency Time";
        case 45:
          return strDaliSignalid + "Rest";
        case 46:
          return strDaliSignalid + "Inhibit";
        case 47:
          return strDaliSignalid + "Re-Light/Reset Inhibit";
        case 48:
          return strDaliSignalid + "Start Function Test";
        case 49:
          return strDaliSignalid + "Start Duration Test";
        case 50:
          return strDaliSignalid + "Stop Test";
        case 51:
          return strDaliSignalid + "Reset Function T. Done Fl.";
        case 52:
          return strDaliSignalid + "Reset Duration T. Done Fl.";
        case 53:
          return strDaliSignalid + "Reset Lamp Time";
        case 54:
          return strDaliSignalid + "Store T. Execution Timeout";
        case 55:
          return strDaliSignalid + "Store Prolong Time";
        case 56:
          return strDaliSignalid + "Store Function T. Interval";
        case 57:
          return strDaliSignalid + "Store Duration T. Interval";
        case 58:
          return strDaliSignalid + "Store Emergency Level";
        case 59:
          return strDaliSignalid + "Failure Status";
        case 60:  //Gear Type
          return strDaliSignalid + "Gear Type";
        case 61:  //Dimming Curve
          return strDaliSignalid + "Dimming Curve";
        case 62:  //Poss. Op Modes
          return strDaliSignalid + "Possible Operating Modes";
        case 63:  //Features
          return strDaliSignalid + "Features";
        case 64:  //Ref. Running
          return strDaliSignalid + "Reference Running";
        case 65:  //Current Protector
          return strDaliSignalid + "Current Protector";
        case 66:  //Operating Mode
          return strDaliSignalid + "Operating Mode";
        case 67:  //Fast Fade Time
          return strDaliSignalid + "Fast Fade Time";
        case 68:  //Min Fast Fade Time
          return strDaliSignalid + "Min Fast Fade Time";
        case 69:  //Reference System Power
          return strDaliSignalid + "Reference System Power";
        case 70:  //Enable/Disable Current Protector
          return strDaliSignalid + "Enable/Disable Curr. Prot.";
        case 72:  //Store Fast Fade Time
          return strDaliSignalid + "Store Fast Fade Time";
        case 73:
          return strDaliSignalid + "Arc Power Level";
        case 74:
          return strDaliSignalid + "Arc Power Off / On";
        case 75:
          return strDaliSignalid + "Step Down / Up";
        case 76:
          return strDaliSignalid + "Recall Min Level";
        case 77:
          return strDaliSignalid + "Recall Max Level";
        case 78:
          return strDaliSignalid + "Go to Scene";
        #region DALI Scene Group
        case 79:
          return strDaliSignalid + "Store Current Lvl as Scene";
        case 80:
          return strDaliSignalid + "Clear/Remove Scene";
        case 81:
          return strDaliSignalid + "Set Fade Time";
        case 82:
          return strDaliSignalid + "Set Fade Rate";
        case 83:
          return strDaliSignalid + "Set Min Level";
        case 84:
          return strDaliSignalid + "Set Max Level";
        case 85:
          return strDaliSignalid + "Set Power-on Level";
        case 86:
          return strDaliSignalid + "Set System-failure Level";
        #endregion
        case 87:
          return strDaliSignalid + "Group Daylight active";
        #region Colour control (A4 - Colour control 209 standard)
        case 88:
          return strDaliSignalid + "Arc Colour Level";
        case 89:
          return strDaliSignalid + "Arc Colour White Level RGBW";
        #endregion
        #region DALI Scene Group
        case 90:
          return strDaliSignalid + "Colour Tc Step W/C";
        #endregion
        case 91:
          return strDaliSignalid + "Burn-in time Status";
        case 92:
          return strDaliSignalid + "Burn-in time";
        #region DALI Scene Group
        case 93:
          return strDaliSignalid + "Arc Power Level";
        case 94:
          return strDaliSignalid + "Arc Power Off / On";
        case 95:
          // The group label reads "Up / Down", while the unit label at index 14 reads "Down / Up".
          return strDaliSignalid + "Step Up / Down";
        case 96:
          return strDaliSignalid + "Recall Min Level";
        case 97:
          return strDaliSignalid + "Recall Max Level";
        case 98:
          return strDaliSignalid + "Go to Scene";
        case 99:
          return strDaliSignalid + "Store Current Level as Scene";
        case 100:
          return strDaliSignalid + "Clear/Remove Scene";
        case 101:
          return strDaliSignalid + "Set Fade Time";
        case 102:
          return strDaliSignalid + "Set Fade Rate";
        case 103:
          return strDaliSignalid + "Set Min Level";
        case 104:
          return strDaliSignalid + "Set Max Level";
        case 105:
          return strDaliSignalid + "Set Power-on Level";
        case 106:
          return strDaliSignalid + "Set System-failure Level";
        #endregion
        #region Colour Group
        case 107:
          return strDaliSignalid + "Arc Colour Level";
        case 108:
          return strDaliSignalid + "Arc Colour White lvl for RGBW";
        #endregion
        #region DALI Scene Group
        case 109:
          return strDaliSignalid + "Colour Tc Step Warmer/Cooler";
        #endregion
        case 110:
          return strDaliSignalid + "Burn-in time Status";
        case 111:
          return strDaliSignalid + "Burn-in time";

          #region IO
        // Indexes 114 to 125 have names but no case in GetBACInstanceFromUnit, so their instance
        // number is the bare base.
        case 114:
          return strDaliSignalid + "Occupancy InputValue";
        case 115:
          return strDaliSignalid + "Light InputValue";
        case 116:
          return strDaliSignalid + "PB Input V-Release";
        case 117:
          return strDaliSignalid + "PB Input V-Pressed";
        case 118:
          return strDaliSignalid + "PB Input V-Short Press";
        case 119:
          return strDaliSignalid + "PB Input V-Double Press";
        case 120:
          return strDaliSignalid + "PB Input V-Long press Start";
        case 121:
          return strDaliSignalid + "PB Input V-Long press Rep";
        case 122:
          return strDaliSignalid + "PB Input V-Long Press Stop";
        case 123:
          return strDaliSignalid + "PB Input V-Button stuck";
        case 124:
          return strDaliSignalid + "Absolute input";
        case 125:
          return strDaliSignalid + "Input Device Comm Error";
          #endregion

        #region Colour
        case 126://Store current colour levels as scene
          return strDaliSignalid + "Store Current Lvl & Colour as Scene";
        case 127://Remove colour from scene
          return strDaliSignalid + "Clear/Remove Colour from Scene";
        case 128://Set Arc Colour lvl
          return strDaliSignalid + "Arc Colour level";
        case 129://Set Arc White lvl for RGBW
          return strDaliSignalid + "Arc Colour White Level-RGBW";
        #region DALI Scene
        case 130://Step colour Tc W/C
          return strDaliSignalid + "Colour Tc Step W/C";
        #endregion
        case 131://Colour Current lvl
          return strDaliSignalid + "Actual Colour level";
        case 132://Colour Current White lvl
          return strDaliSignalid + "Actual Colour White Level-RGBW";
        case 133://Power-on Colour
          return strDaliSignalid + "Power ON Colour";
        case 134://Power-on colour White lvl
          return strDaliSignalid + "Power ON Colour White Level-RGBW";
        case 135://Failure colour
          return strDaliSignalid + "System Fail Colour";
        case 136://Failure colour W lvl
          return strDaliSignalid + "System Fail Colour White Level-RGBW";
        case 137://Min Colour Temperature
          return strDaliSignalid + "Min Colour Range (ºK)";
        case 138://Max Colour Temperature
          return strDaliSignalid + "Max Colour Range (ºK)";
        case 139://Set Power-on Colour
          return strDaliSignalid + "Set Power ON Colour";
        case 140://Set Colour White Power-on lvl
          return strDaliSignalid + "Set PWR ON Colour White Level-RGBW";
        case 141://Set Failure colour
          return strDaliSignalid + "Set System Fail Colour";
        case 142://Set failure White Level
          return strDaliSignalid + "Set Syst Fail Colour White Level-RGBW";
        case 143://Set Min Colour Temperature
          return strDaliSignalid + "Set Min Colour Range (ºK)";
        case 144://Set Max Tc
          return strDaliSignalid + "Set Max Colour Range (ºK)";
        #endregion
        #region Energy Report
        case 145://Active energy (Wh)
          return strDaliSignalid + "Active Energy (Wh)";
        case 146://Active power (W)
          return strDaliSignalid + "Active Power (W)";
        case 147://Apparent energy (VAh)
          return strDaliSignalid + "Apparent Energy (VAh)";
        case 148://Apparent power (VA)
          return strDaliSignalid + "Apparent Power (VA)";
        case 149://Active energy at load side (Wh)
          return strDaliSignalid + "Active Energy Loadside (Wh)";
        case 150://Active power at load side (W)
          return strDaliSignalid + "Active Power Loadside (W)";
        case 151://Power supply operating time (S)
          return strDaliSignalid + "Control Gear Operating Time (S)";
        case 152://Power supply start counter
          return strDaliSignalid + "Control Gear Start Counter";
        case 153://Power supply surrounding temperature (ºC)
          return strDaliSignalid + "Control Gear Temperature (ºC)";
        case 154://Power supply failure
          return strDaliSignalid + "Control Gear Failure";
        #endregion
        #region Diagnostic Report
        case 156://Set Reset counter
          return strDaliSignalid + "Light Source Set Start Counter Resettable";
        case 155://Lamp start counter
          return strDaliSignalid + "Light Source Start Counter Resettable";
        case 157://Total lamp start counter
          return strDaliSignalid + "Light Source Start Counter";
        case 159://Set Reset Lamp hours
          return strDaliSignalid + "Light Source Set On Time Resettable";
        case 158://Resettable lamp operating time
          return strDaliSignalid + "Light Source On Time Resettable (S)";
        case 160://Lamp operating hours
          return strDaliSignalid + "Light Source On Time (S)";
        case 161://Lamp temperature
          return strDaliSignalid + "Light Source Temperature";
        case 162://Lamp failure
          return strDaliSignalid + "Lamp Failure";
        case 163://Rated median useful life
          return strDaliSignalid + "Rated Median Useful Life Of Luminaire";
        case 164://Internal ref. Lamp Temperature
          return strDaliSignalid + "Internal Control Gear Reference Temperature";
        case 165://Rated median useful starts
          return strDaliSignalid + "Rated Median Useful Light Source Starts";
        #endregion
        #region Sensor
        case 166://Occupancy state
          return strDaliSignalid + "Occupancy State";
        case 167://Light state
          return strDaliSignalid + "Light Average";
        case 168://Daylighting area active
          return strDaliSignalid + "Daylighting Area Active";
        #endregion

      }
      // An unknown signalSpecIndex returns an empty string, not the prefix alone.
      return "";
    }
    #endregion
  }
}
