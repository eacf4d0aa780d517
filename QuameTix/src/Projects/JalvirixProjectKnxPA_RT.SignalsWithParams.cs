/*
 * Builds all data objects for one indoor unit in two passes that run the same option checks. The
 * bus pass calls CreateKNXPAObject with ids starting at mInternal.KnxObjects.Count. The unit-side
 * pass calls mExternal.CreatePAObject with ids starting at mExternal.PaObjects.Count. An explicit
 * configID replaces both starting points. Every block creates as many objects in one pass as in
 * the other, in the same order. So with an explicit configID, the k-th bus object and the k-th
 * unit-side object share id configID + k and belong to the same setting.
 */
using System;

using QuameTix.Common_classes;
using QuameTix.Protocols.PA;
using QuameTix.Protocols.KNX;
using QuameTix.Common_classes.Functionallity.Specific;

namespace QuameTix.Projects
{
    public partial class JalvirixProjectKnxPA_RT : IntesisProject
    {
        /// <summary>
        /// Creates, for one indoor unit, all bus objects and then all unit-side objects. Which ones
        /// depends on the chosen options. configID of -1 means numbering continues after the
        /// objects already in each collection. Any other value is used as the first id for both
        /// collections.
        /// </summary>
        private void CreateSignalsWithParams(int lineIdx, PAUnit unit, OperatingMode opMode, FanSpeed fanSpeed, VanePosition vanePosition, TempSensor knxTempSensor, int configID = -1)
        {
            // Ids are handed out one by one with id++ in call order. Reordering or adding a call
            // shifts the id of every object after it for this unit.
            int id;
            // With the default, the first id equals the current count. For example, if 40 bus
            // objects already exist, this unit's first bus object gets id 40, the next 41, and so
            // on.
            if (configID == -1)
                id = mInternal.KnxObjects.Count; 
            else 
                id = configID;

            // The unit index and type are read once and used by both passes below.
            int castedIndex = unit.Index;
            // type is used once in each pass, in the PAC test. A unit whose Type is any value
            // other than PAC, not only an ERV, gets the five discharge objects on both sides.
            PAUnitType type = unit.Type;



            // Mode ON/OFF
            CreateKNXPAObject(lineIdx, castedIndex, -1, 0, id++, false, true, 0);
            // In this pass the fifth argument is the running id and the argument after it is false
            // for command objects and true for status objects. Objects are created in
            // command/status pairs wherever both exist.
            CreateKNXPAObject(lineIdx, castedIndex, -1, 1, id++, true, true, 0);


            // DPT MODES
            if (opMode.OpmodeDpt == BaseDptHvac.DPT_20105)
            {
                // The mode DPT branches are exclusive. An OpmodeDpt value other than these three
                // creates no mode DPT objects at all. The unit-side pass below uses the same three
                // branches, so both passes skip together.
                CreateKNXPAObject(lineIdx, castedIndex, -1, 2, id++, false, true, 0, false, false, 0);
                // This status uses the short eight-argument form, so its optional trailing
                // parameters take their defaults. In the mode, fan and vane groups only some
                // commands pass the three extra trailing arguments, and no status does. The
                // consumption statuses do pass them.
                CreateKNXPAObject(lineIdx, castedIndex, -1, 3, id++, true, true, 0);
            }
            else if (opMode.OpmodeDpt == BaseDptHvac.DPT_5X)
            {
                // The DPT_5X pair has no trailing arguments. The other two DPT branches give their
                // command a final value, 0 or 1.
                CreateKNXPAObject(lineIdx, castedIndex, -1, 4, id++, false, true, 0);
                CreateKNXPAObject(lineIdx, castedIndex, -1, 5, id++, true, true, 0);
            }
            else if (opMode.OpmodeDpt == BaseDptHvac.DPT_5X_LEG_ME)
            {
                // Signal numbers 2 to 7 follow the three DPT choices in command/status order. The
                // unit-side pass uses the same numbers as its tenth argument, which is how the two
                // sides are matched.
                CreateKNXPAObject(lineIdx, castedIndex, -1, 6, id++, false, true, 0, false, false, 1);
                CreateKNXPAObject(lineIdx, castedIndex, -1, 7, id++, true, true, 0);
            }

            // The DPT options are checked independently of OpmodeDpt. Any combination of them adds
            // its objects after the DPT pair.
            if (opMode.Dpt1100Enabled)
            {
                // Dpt1100Enabled can be on together with any OpmodeDpt choice. With DPT_5X and
                // this flag, starting at id 60, the 5X command gets 60, the 5X status 61, this
                // command 62 and this status 63.
                CreateKNXPAObject(lineIdx, castedIndex, -1, 8, id++, false, true, 0, false, false, 7);
                CreateKNXPAObject(lineIdx, castedIndex, -1, 9, id++, true, true, 0);
            }

			// Both objects here are commands. No matching status objects are created.
			if (opMode.Dpt5001Enabled)
			{
				// These two take the named constants SIG_KNX_PA_IU_C_MODEON_HEAT and _COOL as
				// their signal numbers. The unit-side pass passes the same two constants, in the
				// same order, as its tenth argument.
				CreateKNXPAObject(lineIdx, castedIndex, -1, SIG_KNX_PA_IU_C_MODEON_HEAT, id++, false, true, 0);
				CreateKNXPAObject(lineIdx, castedIndex, -1, SIG_KNX_PA_IU_C_MODEON_COOL, id++, false, true, 0);
			}

            // MODE bitC+bitS
            if (opMode.BitControlEnabled && opMode.BitStatusEnabled)
            {
                // The combined test has to come first in this else-if chain. If BitControlEnabled
                // were tested first, a unit with both flags would take the command-only branch and
                // get no mode status objects at all.
                CreateKNXPAObject(lineIdx, castedIndex, -1, SIG_KNX_PA_IU_C_MODE_AUTO, id++, false, true, 0, false, false, 8);
                CreateKNXPAObject(lineIdx, castedIndex, -1, SIG_KNX_PA_IU_S_MODE_AUTO, id++, true, true, 0);

                // AUTOHEAT and AUTOCOOL have no command, so two statuses follow the AUTO pair
                // before the HEAT pair. This branch makes 12 objects, 5 commands and 7 statuses,
                // which is exactly the union of the two single-flag branches below.
                CreateKNXPAObject(lineIdx, castedIndex, -1, SIG_KNX_PA_IU_S_MODE_AUTOHEAT, id++, true, true, 0);

                CreateKNXPAObject(lineIdx, castedIndex, -1, SIG_KNX_PA_IU_S_MODE_AUTOCOOL, id++, true, true, 0);

                CreateKNXPAObject(lineIdx, castedIndex, -1, SIG_KNX_PA_IU_C_MODE_HEAT, id++, false, true, 0, false, false, 5);
                CreateKNXPAObject(lineIdx, castedIndex, -1, SIG_KNX_PA_IU_S_MODE_HEAT, id++, true, true, 0);

                CreateKNXPAObject(lineIdx, castedIndex, -1, SIG_KNX_PA_IU_C_MODE_COOL, id++, false, true, 0, false, false, SIG_KNX_PA_IU_C_MODEON_COOL);
                CreateKNXPAObject(lineIdx, castedIndex, -1, SIG_KNX_PA_IU_S_MODE_COOL, id++, true, true, 0);

                // This one line uses a plain 20 as its signal number instead of a named constant.
                // The same 20 appears in the bit-control-only branch and in the unit-side pass, so
                // change all of them together.
                CreateKNXPAObject(lineIdx, castedIndex, -1, 20, id++, false, true, 0, false, false, SIG_KNX_PA_IU_C_MODE_AUTO);
                CreateKNXPAObject(lineIdx, castedIndex, -1, SIG_KNX_PA_IU_S_MODE_FAN, id++, true, true, 0);

                CreateKNXPAObject(lineIdx, castedIndex, -1, SIG_KNX_PA_IU_C_MODE_DRY, id++, false, true, 0, false, false, SIG_KNX_PA_IU_S_MODE_AUTO);
                CreateKNXPAObject(lineIdx, castedIndex, -1, SIG_KNX_PA_IU_S_MODE_DRY, id++, true, true, 0);
            }
            //MODE bitC
            else if (opMode.BitControlEnabled)
            {
                // These are the same five commands as in the combined branch, in the same order
                // and with the same last arguments, but without statuses between them. Starting at
                // id 50, AUTO gets 50, HEAT 51, COOL 52, signal 20 gets 53 and DRY 54.
                CreateKNXPAObject(lineIdx, castedIndex, -1, SIG_KNX_PA_IU_C_MODE_AUTO, id++, false, true, 0, false, false, 8);
                CreateKNXPAObject(lineIdx, castedIndex, -1, SIG_KNX_PA_IU_C_MODE_HEAT, id++, false, true, 0, false, false, 5);
                CreateKNXPAObject(lineIdx, castedIndex, -1, SIG_KNX_PA_IU_C_MODE_COOL, id++, false, true, 0, false, false, SIG_KNX_PA_IU_C_MODEON_COOL);
                CreateKNXPAObject(lineIdx, castedIndex, -1, 20, id++, false, true, 0, false, false, SIG_KNX_PA_IU_C_MODE_AUTO);
                CreateKNXPAObject(lineIdx, castedIndex, -1, SIG_KNX_PA_IU_C_MODE_DRY, id++, false, true, 0, false, false, SIG_KNX_PA_IU_S_MODE_AUTO);
            }
            //MODE bitS
            else if (opMode.BitStatusEnabled)
            {
                // Seven statuses in the combined branch's status order: AUTO, AUTOHEAT, AUTOCOOL,
                // HEAT, COOL, FAN, DRY. When neither bit flag is set, none of the three branches
                // runs and no bit mode objects exist.
                CreateKNXPAObject(lineIdx, castedIndex, -1, SIG_KNX_PA_IU_S_MODE_AUTO, id++, true, true, 0);
                CreateKNXPAObject(lineIdx, castedIndex, -1, SIG_KNX_PA_IU_S_MODE_AUTOHEAT, id++, true, true, 0);
                CreateKNXPAObject(lineIdx, castedIndex, -1, SIG_KNX_PA_IU_S_MODE_AUTOCOOL, id++, true, true, 0);
                CreateKNXPAObject(lineIdx, castedIndex, -1, SIG_KNX_PA_IU_S_MODE_HEAT, id++, true, true, 0);
                CreateKNXPAObject(lineIdx, castedIndex, -1, SIG_KNX_PA_IU_S_MODE_COOL, id++, true, true, 0);
                CreateKNXPAObject(lineIdx, castedIndex, -1, SIG_KNX_PA_IU_S_MODE_FAN, id++, true, true, 0);
                CreateKNXPAObject(lineIdx, castedIndex, -1, SIG_KNX_PA_IU_S_MODE_DRY, id++, true, true, 0);
            }

            // FANSPEED ENUM DPT (ENUM8)
            if (fanSpeed.DptValue == DptFanSpeed.DPT_VALUE1)
            {
                // The ENUM and SCALING tests are two separate if statements rather than an
                // else-if. Both compare the same DptValue with different values, so at most one of
                // the two pairs is created.
                CreateKNXPAObject(lineIdx, castedIndex, -1, SIG_KNX_PA_IU_C_FANSPEED_ENUM, id++, false, true, 0, false, false, 2);
                CreateKNXPAObject(lineIdx, castedIndex, -1, SIG_KNX_PA_IU_S_FANSPEED_ENUM, id++, true, true, 0);
            }

            //FANSPEED SCALING DPT
            if (fanSpeed.DptValue == DptFanSpeed.DPT_SCALING)
            {
                // The scaling pair takes the place of the ENUM pair, so the objects after it keep
                // the same ids whichever of the two is chosen.
                CreateKNXPAObject(lineIdx, castedIndex, -1, SIG_KNX_PA_IU_C_FANSPEED_SCALE, id++, false, true, 0, false, false, SIG_KNX_PA_IU_S_MODE_AUTOCOOL);
                CreateKNXPAObject(lineIdx, castedIndex, -1, SIG_KNX_PA_IU_S_FANSPEED_SCALE, id++, true, true, 0);
            }

            // FANSPEED bitC+bitS
            if (fanSpeed.BitControlEnabled && fanSpeed.BitStatusEnabled)
            {
                // Fan bits follow the mode pattern. There are three commands, LOW, MED and HIGH,
                // and five statuses that add LOWPLUS and MEDPLUS. They are interleaved as C_LOW,
                // S_LOW, S_LOWPLUS, C_MED, S_MED, S_MEDPLUS, C_HIGH, S_HIGH, eight objects in all.
                CreateKNXPAObject(lineIdx, castedIndex, -1, SIG_KNX_PA_IU_C_FANSPEED_LOW, id++, false, true, 0, false, false, 5);
                CreateKNXPAObject(lineIdx, castedIndex, -1, SIG_KNX_PA_IU_S_FANSPEED_LOW, id++, true, true, 0);

                CreateKNXPAObject(lineIdx, castedIndex, -1, SIG_KNX_PA_IU_S_FANSPEED_LOWPLUS, id++, true, true, 0);

                CreateKNXPAObject(lineIdx, castedIndex, -1, SIG_KNX_PA_IU_C_FANSPEED_MED, id++, false, true, 0, false, false, SIG_KNX_PA_IU_C_MODE_AUTO);
                CreateKNXPAObject(lineIdx, castedIndex, -1, SIG_KNX_PA_IU_S_FANSPEED_MED, id++, true, true, 0);

                CreateKNXPAObject(lineIdx, castedIndex, -1, SIG_KNX_PA_IU_S_FANSPEED_MEDPLUS, id++, true, true, 0);

                CreateKNXPAObject(lineIdx, castedIndex, -1, SIG_KNX_PA_IU_C_FANSPEED_HIGH, id++, false, true, 0, false, false, 9);
                CreateKNXPAObject(lineIdx, castedIndex, -1, SIG_KNX_PA_IU_S_FANSPEED_HIGH, id++, true, true, 0);
            }

            //FANSPEED bitC
            else if (fanSpeed.BitControlEnabled)
            {
                // Command-only branch with three objects. Each command keeps the last argument it
                // has in the combined branch, so a command's arguments don't change when status
                // objects are turned on or off.
                CreateKNXPAObject(lineIdx, castedIndex, -1, SIG_KNX_PA_IU_C_FANSPEED_LOW, id++, false, true, 0, false, false, 5);
                CreateKNXPAObject(lineIdx, castedIndex, -1, SIG_KNX_PA_IU_C_FANSPEED_MED, id++, false, true, 0, false, false, SIG_KNX_PA_IU_C_MODE_AUTO);
                CreateKNXPAObject(lineIdx, castedIndex, -1, SIG_KNX_PA_IU_C_FANSPEED_HIGH, id++, false, true, 0, false, false, 9);
            }

            //FANSPEED bitS
            else if (fanSpeed.BitStatusEnabled)
            {
                // Status-only branch with five objects. Depending on the two flags, the fan bit
                // block is 8, 3, 5 or 0 objects long.
                CreateKNXPAObject(lineIdx, castedIndex, -1, SIG_KNX_PA_IU_S_FANSPEED_LOW, id++, true, true, 0);
                CreateKNXPAObject(lineIdx, castedIndex, -1, SIG_KNX_PA_IU_S_FANSPEED_LOWPLUS, id++, true, true, 0);

                CreateKNXPAObject(lineIdx, castedIndex, -1, SIG_KNX_PA_IU_S_FANSPEED_MED, id++, true, true, 0);
                CreateKNXPAObject(lineIdx, castedIndex, -1, SIG_KNX_PA_IU_S_FANSPEED_MEDPLUS, id++, true, true, 0);

                CreateKNXPAObject(lineIdx, castedIndex, -1, SIG_KNX_PA_IU_S_FANSPEED_HIGH, id++, true, true, 0);
            }

            // FANSPEED AUTO
            if (fanSpeed.AutoEnabled)
            {
                // The manual/auto pair is added whatever DPT or bit options are chosen, and always
                // after them, so turning it on shifts only the vane and later ids.
                CreateKNXPAObject(lineIdx, castedIndex, -1, SIG_KNX_PA_IU_C_FANSPEED_MANAUTO, id++, false, true, 0, false, false, 3);
                CreateKNXPAObject(lineIdx, castedIndex, -1, SIG_KNX_PA_IU_S_FANSPEED_MANAUTO, id++, true, true, 0);
            }

            // VANEPOS ENUM DPT (ENUM8)
            if (vanePosition.DptValue == DptVanePosition.DPT_VALUE1)
            {
                // The vane DPT tests use else-if, while the fan tests used two ifs. Since both
                // read one DptValue, at most one pair is created either way.
                CreateKNXPAObject(lineIdx, castedIndex, -1, SIG_KNX_PA_IU_C_VANES_ENUM, id++, false, true, 0, false, false, 4);
                CreateKNXPAObject(lineIdx, castedIndex, -1, SIG_KNX_PA_IU_S_VANES_ENUM, id++, true, true, 0);
            }

            // VANEPOS SCALING DPT
            else if (vanePosition.DptValue == DptVanePosition.DPT_SCALING)
            {
                CreateKNXPAObject(lineIdx, castedIndex, -1, SIG_KNX_PA_IU_C_VANES_SCALING, id++, false, true, 0, false, false, SIG_KNX_PA_IU_S_MODE_HEAT);
                CreateKNXPAObject(lineIdx, castedIndex, -1, SIG_KNX_PA_IU_S_VANES_SCALING, id++, true, true, 0);
            }

            // VANEPOS bitC+bitS
            if (vanePosition.BitControlEnabled && vanePosition.BitStatusEnabled)
            {
                // Every vane position, 1 to 5, is a command/status pair, so this branch makes 10
                // objects. Unlike mode and fan, no position here is status-only.
                CreateKNXPAObject(lineIdx, castedIndex, -1, SIG_KNX_PA_IU_C_VANES_POS1, id++, false, true, 0, false, false, SIG_KNX_PA_IU_S_MODE_AUTO);
                CreateKNXPAObject(lineIdx, castedIndex, -1, SIG_KNX_PA_IU_S_VANES_POS1, id++, true, true, 0);

                CreateKNXPAObject(lineIdx, castedIndex, -1, SIG_KNX_PA_IU_C_VANES_POS2, id++, false, true, 0, false, false, SIG_KNX_PA_IU_C_MODE_AUTO);
                CreateKNXPAObject(lineIdx, castedIndex, -1, SIG_KNX_PA_IU_S_VANES_POS2, id++, true, true, 0);

                CreateKNXPAObject(lineIdx, castedIndex, -1, SIG_KNX_PA_IU_C_VANES_POS3, id++, false, true, 0, false, false, SIG_KNX_PA_IU_C_MODEON_COOL);
                CreateKNXPAObject(lineIdx, castedIndex, -1, SIG_KNX_PA_IU_S_VANES_POS3, id++, true, true, 0);

                CreateKNXPAObject(lineIdx, castedIndex, -1, SIG_KNX_PA_IU_C_VANES_POS4, id++, false, true, 0, false, false, 9);
                CreateKNXPAObject(lineIdx, castedIndex, -1, SIG_KNX_PA_IU_S_VANES_POS4, id++, true, true, 0);

                CreateKNXPAObject(lineIdx, castedIndex, -1, SIG_KNX_PA_IU_C_VANES_POS5, id++, false, true, 0, false, false, SIG_KNX_PA_IU_C_MODEON_HEAT);
                CreateKNXPAObject(lineIdx, castedIndex, -1, SIG_KNX_PA_IU_S_VANES_POS5, id++, true, true, 0);
            }

            // VANEPOS bitC
            else if (vanePosition.BitControlEnabled)
            {
                // These five commands carry the same last arguments as in the combined branch, in
                // position order 1 to 5.
                CreateKNXPAObject(lineIdx, castedIndex, -1, SIG_KNX_PA_IU_C_VANES_POS1, id++, false, true, 0, false, false, SIG_KNX_PA_IU_S_MODE_AUTO);
                CreateKNXPAObject(lineIdx, castedIndex, -1, SIG_KNX_PA_IU_C_VANES_POS2, id++, false, true, 0, false, false, SIG_KNX_PA_IU_C_MODE_AUTO);
                CreateKNXPAObject(lineIdx, castedIndex, -1, SIG_KNX_PA_IU_C_VANES_POS3, id++, false, true, 0, false, false, SIG_KNX_PA_IU_C_MODEON_COOL);
                CreateKNXPAObject(lineIdx, castedIndex, -1, SIG_KNX_PA_IU_C_VANES_POS4, id++, false, true, 0, false, false, 9);
                CreateKNXPAObject(lineIdx, castedIndex, -1, SIG_KNX_PA_IU_C_VANES_POS5, id++, false, true, 0, false, false, SIG_KNX_PA_IU_C_MODEON_HEAT);
            }

            // VANEPOS bitS
            else if (vanePosition.BitStatusEnabled)
            {
                // Five statuses in position order. With neither flag set the vane bit block adds
                // nothing.
                CreateKNXPAObject(lineIdx, castedIndex, -1, SIG_KNX_PA_IU_S_VANES_POS1, id++, true, true, 0);
                CreateKNXPAObject(lineIdx, castedIndex, -1, SIG_KNX_PA_IU_S_VANES_POS2, id++, true, true, 0);
                CreateKNXPAObject(lineIdx, castedIndex, -1, SIG_KNX_PA_IU_S_VANES_POS3, id++, true, true, 0);
                CreateKNXPAObject(lineIdx, castedIndex, -1, SIG_KNX_PA_IU_S_VANES_POS4, id++, true, true, 0);
                CreateKNXPAObject(lineIdx, castedIndex, -1, SIG_KNX_PA_IU_S_VANES_POS5, id++, true, true, 0);
            }

            // VANEPOS AUTO
            if (vanePosition.AutoEnabled)
            {
                // Under AutoEnabled this block creates two pairs, STOP then SWING, so it adds four
                // objects.
                CreateKNXPAObject(lineIdx, castedIndex, -1, SIG_KNX_PA_IU_C_VANES_STOP, id++, false, true, 0, false, false, 3);
                CreateKNXPAObject(lineIdx, castedIndex, -1, SIG_KNX_PA_IU_S_VANES_STOP, id++, true, true, 0);

                CreateKNXPAObject(lineIdx, castedIndex, -1, SIG_KNX_PA_IU_C_VANES_SWING, id++, false, true, 0, false, false, 5);
                CreateKNXPAObject(lineIdx, castedIndex, -1, SIG_KNX_PA_IU_S_VANES_SWING, id++, true, true, 0);
            }

            //SETPOINT
            CreateKNXPAObject(lineIdx, castedIndex, -1, SIG_KNX_PA_IU_C_SETPOINT, id++, false, true, 0);
            // From the setpoint on, objects are created for every unit whatever the options. The
            // only exceptions are the KNX temperature command, the non-PAC block and consumption.
            CreateKNXPAObject(lineIdx, castedIndex, -1, SIG_KNX_PA_IU_S_SETPOINT, id++, true, true, 0);

            //S_AC_TEMP
            CreateKNXPAObject(lineIdx, castedIndex, -1, SIG_KNX_PA_IU_S_AC_TEMP, id++, true, true, 0);

            // KNX_TEMP
            if (knxTempSensor.Enabled)
            {
                // A single command with no status. When knxTempSensor.Enabled is false, every
                // later id in this pass is one lower.
                CreateKNXPAObject(lineIdx, castedIndex, -1, SIG_KNX_PA_IU_C_KNX_TEMP, id++, false, true, 0);
            }

            //RCWIRED
            CreateKNXPAObject(lineIdx, castedIndex, -1, SIG_KNX_PA_IU_C_WIRED_RC, id++, false, true, 0);
            // The wired remote-control pair always takes the two ids just after the optional
            // temperature command.
            CreateKNXPAObject(lineIdx, castedIndex, -1, SIG_KNX_PA_IU_S_WIRED_RC, id++, true, true, 0);

            //ERV ONLY (PAC DOESN'T SUPPORT COOL/HEAT MODE, JUST NORMAL SETPOINT)
            if (type != PAUnitType.PAC)
            {
                // Two command/status pairs, cool then heat, plus one status-only current
                // temperature, five objects in all. For a PAC unit every later id is five lower
                // than for another unit type with the same options.
                CreateKNXPAObject(lineIdx, castedIndex, -1, SIG_KNX_PA_IU_C_DISCH_SETPOINT_COOL, id++, false, true, 0);
                CreateKNXPAObject(lineIdx, castedIndex, -1, SIG_KNX_PA_IU_S_DISCH_SETPOINT_COOL, id++, true, true, 0);
                CreateKNXPAObject(lineIdx, castedIndex, -1, SIG_KNX_PA_IU_C_DISCH_SETPOINT_HEAT, id++, false, true, 0);
                CreateKNXPAObject(lineIdx, castedIndex, -1, SIG_KNX_PA_IU_S_DISCH_SETPOINT_HEAT, id++, true, true, 0);
                // This is the only object in the block without a command partner, which is why the
                // block has an odd count.
                CreateKNXPAObject(lineIdx, castedIndex, -1, SIG_KNX_PA_IU_S_DISCH_CURRTEMP, id++, true, true, 0);
            }

            // Exchanger temperature and the two error objects are status only. Filter sign is a
            // status and filter reset a command, so that pair runs status first.
            CreateKNXPAObject(lineIdx, castedIndex, -1, SIG_KNX_PA_IU_S_EXCHG_TEMP, id++, true, true, 0);
            CreateKNXPAObject(lineIdx, castedIndex, -1, SIG_KNX_PA_IU_S_ERROR_UNIT, id++, true, true, 0);
            CreateKNXPAObject(lineIdx, castedIndex, -1, SIG_KNX_PA_IU_S_ERROR_CODE, id++, true, true, 0);

            CreateKNXPAObject(lineIdx, castedIndex, -1, SIG_KNX_PA_IU_S_FILTER_SIGN, id++, true, true, 0);
            // Filter reset is the only command between the AC temperature status and the lock
            // pairs, apart from the optional KNX temperature command and the wired remote-control
            // command.
            CreateKNXPAObject(lineIdx, castedIndex, -1, SIG_KNX_PA_IU_C_FILTER_RESET, id++, false, true, 0);

            // This communication status has no command and sits between the filter pair and the
            // lock pairs on both sides.
            CreateKNXPAObject(lineIdx, castedIndex, -1, SIG_KNX_PA_IU_S_COMM_STATUS, id++, true, true, 0);

            // Each remote-control lock is a command/status pair. All three commands pass the same
            // last argument.
            CreateKNXPAObject(lineIdx, castedIndex, -1, SIG_KNX_PA_IU_C_RC_ONOFF_DISABLED, id++, false, true, 0, false, false, SIG_KNX_PA_IU_S_MODE_DRY);
            CreateKNXPAObject(lineIdx, castedIndex, -1, SIG_KNX_PA_IU_S_RC_ONOFF_DISABLED, id++, true, true, 0);
            CreateKNXPAObject(lineIdx, castedIndex, -1, SIG_KNX_PA_IU_C_RC_MODE_DISABLED, id++, false, true, 0, false, false, SIG_KNX_PA_IU_S_MODE_DRY);
            CreateKNXPAObject(lineIdx, castedIndex, -1, SIG_KNX_PA_IU_S_RC_MODE_DISABLED, id++, true, true, 0);
            CreateKNXPAObject(lineIdx, castedIndex, -1, SIG_KNX_PA_IU_C_RC_SETPOINT_DISABLED, id++, false, true, 0, false, false, SIG_KNX_PA_IU_S_MODE_DRY);
            CreateKNXPAObject(lineIdx, castedIndex, -1, SIG_KNX_PA_IU_S_RC_SETPOINT_DISABLED, id++, true, true, 0);

            // The type object ends the fixed part. With OpmodeDpt matching none of the three
            // values, every flag off and consumption disabled, a non-PAC unit gets 25 bus objects,
            // ids 40 to 64 when the collection already held 40. A PAC unit gets 20, ids 40 to 59.
            CreateKNXPAObject(lineIdx, castedIndex, -1, SIG_KNX_PA_IU_S_TYPE, id++, true, true, 0);


            //CONSUMPTION OBJECTS
            if (mExternal.ConsumptionFunction.Enabled)
            {
                // The consumption objects get a unit reference only when the meter units are kWh.
                // With any other unit they get -1.
                int parentConsumptionSignalUnits = mExternal.ConsumptionFunction.Units == Common_classes.Models.Consumption.MeterUnits.KWH ? SIG_KNX_PA_IU_S_MODE_FAN : -1;
                // SINGLE mode creates three status objects: yesterday, today and total. Any other
                // mode creates six: the same three for heat, then for cool.
                if (mExternal.ConsumptionFunction.SignalMode == Common_classes.Models.Consumption.MeterSignalMode.GENERAL_CONSUMPTION)
                {
                    // The test is for GENERAL_CONSUMPTION, so every other SignalMode value takes
                    // the six-object branch. These three are all statuses, ordered yesterday,
                    // today, total.
                    CreateKNXPAObject(lineIdx, castedIndex, -1, SIG_KNX_PA_CONS_YESTERDAY, id++, true, true, 0, false, false, parentConsumptionSignalUnits);
                    CreateKNXPAObject(lineIdx, castedIndex, -1, SIG_KNX_PA_CONS_TODAY, id++, true, true, 0, false, false, parentConsumptionSignalUnits);
                    CreateKNXPAObject(lineIdx, castedIndex, -1, SIG_KNX_PA_CONS_TOTAL, id++, true, true, 0, false, false, parentConsumptionSignalUnits);
                }
                else
                {
                    // Heat triple first, then cool, each in yesterday, today, total order. The
                    // unit-side pass keeps the same order.
                    CreateKNXPAObject(lineIdx, castedIndex, -1, SIG_KNX_PA_CONS_YESTERDAY_HEAT, id++, true, true, 0, false, false, parentConsumptionSignalUnits);
                    CreateKNXPAObject(lineIdx, castedIndex, -1, SIG_KNX_PA_CONS_TODAY_HEAT, id++, true, true, 0, false, false, parentConsumptionSignalUnits);
                    CreateKNXPAObject(lineIdx, castedIndex, -1, SIG_KNX_PA_CONS_TOTAL_HEAT, id++, true, true, 0, false, false, parentConsumptionSignalUnits);

                    CreateKNXPAObject(lineIdx, castedIndex, -1, SIG_KNX_PA_CONS_YESTERDAY_COOL, id++, true, true, 0, false, false, parentConsumptionSignalUnits);
                    CreateKNXPAObject(lineIdx, castedIndex, -1, SIG_KNX_PA_CONS_TODAY_COOL, id++, true, true, 0, false, false, parentConsumptionSignalUnits);
                    CreateKNXPAObject(lineIdx, castedIndex, -1, SIG_KNX_PA_CONS_TOTAL_COOL, id++, true, true, 0, false, false, parentConsumptionSignalUnits);
                }
            }


            // EXERNAL OBJECTS
            if (configID == -1)
				id = mExternal.PaObjects.Count;
            else
                id = configID;

			// mode on/off
			mExternal.CreatePAObject(id, id++, lineIdx, castedIndex, -1, false, true, false, 0, 0);
			// The first two arguments are evaluated left to right. id is passed as the first, the
			// same value again through id++ as the second, and then id is incremented. For
			// example, with id = 12 both arguments are 12 and the next call sees 13.
			mExternal.CreatePAObject(id, id++, lineIdx, castedIndex, -1, false, true, true, 0, 1);

			// DPT MODES
			if (opMode.OpmodeDpt == BaseDptHvac.DPT_20105)
			{
				// The three DPT branches mirror the bus pass. Each creates one command and one
				// status, so the object count stays the same on both sides.
				mExternal.CreatePAObject(id, id++, lineIdx, castedIndex, -1, false, true, false, 1, 2);
				// Some status objects carry two extra arguments, a number and true, that the
				// matching command does not. Keep them on the same line when moving a status.
				mExternal.CreatePAObject(id, id++, lineIdx, castedIndex, -1, false, true, true, 1, 3, 0, true);
			}
			else if (opMode.OpmodeDpt == BaseDptHvac.DPT_5X)
			{
				// In this pass the ninth argument is 1 for almost every mode object. The tenth
				// argument repeats the bus-pass signal number, for example 4 and 5 here, just like
				// the bus DPT_5X pair.
				mExternal.CreatePAObject(id, id++, lineIdx, castedIndex, -1, false, true, false, 1, 4);
				mExternal.CreatePAObject(id, id++, lineIdx, castedIndex, -1, false, true, true, 1, 5);
			}
			else if (opMode.OpmodeDpt == BaseDptHvac.DPT_5X_LEG_ME)
			{
				// The command passes no trailing pair. Its status adds 6 and true, while the
				// DPT_5X status above has no trailing pair.
				mExternal.CreatePAObject(id, id++, lineIdx, castedIndex, -1, false, true, false, 1, 6);
				mExternal.CreatePAObject(id, id++, lineIdx, castedIndex, -1, false, true, true, 1, 7, 6, true);
			}

            if (opMode.Dpt1100Enabled)
            {
                // The tenth arguments 8 and 9 match the bus Dpt1100 signals. The status gets the
                // trailing pair 7 and true, which matches the 7 the bus command passes last.
                mExternal.CreatePAObject(id, id++, lineIdx, castedIndex, -1, false, true, false, 1, 8);
                mExternal.CreatePAObject(id, id++, lineIdx, castedIndex, -1, false, true, true, 1, 9, 7, true);
            }

			// As in the bus pass, these are two command objects with no status.
			if (opMode.Dpt5001Enabled)
			{
				// The tenth arguments repeat the bus-pass signal constants in the same order, heat
				// then cool. Both objects have false as their eighth argument, so they are
				// commands.
				mExternal.CreatePAObject(id, id++, lineIdx, castedIndex, -1, false, true, false, SIG_KNX_PA_IU_S_FANSPEED_MED, SIG_KNX_PA_IU_C_MODEON_HEAT);
				mExternal.CreatePAObject(id, id++, lineIdx, castedIndex, -1, false, true, false, SIG_KNX_PA_IU_S_FANSPEED_MEDPLUS, SIG_KNX_PA_IU_C_MODEON_COOL);
			}

            // MODE bitC+bitS
            if (opMode.BitControlEnabled && opMode.BitStatusEnabled)
            {
                // Same interleaved order as the bus combined branch. Each status's trailing value
                // equals the last argument of the bus command for the same mode: 8 for AUTO, 5 for
                // HEAT, SIG_KNX_PA_IU_C_MODEON_COOL for COOL.
                mExternal.CreatePAObject(id, id++, lineIdx, castedIndex, -1, false, true, false, 1, SIG_KNX_PA_IU_C_MODE_AUTO);
                mExternal.CreatePAObject(id, id++, lineIdx, castedIndex, -1, false, true, true, 1, SIG_KNX_PA_IU_S_MODE_AUTO, 8, true);

                // AUTOHEAT and AUTOCOOL have no bus command, yet their statuses here still get a
                // trailing value and true, like the other mode statuses.
                mExternal.CreatePAObject(id, id++, lineIdx, castedIndex, -1, false, true, true, 1, SIG_KNX_PA_IU_S_MODE_AUTOHEAT, 9, true);

                mExternal.CreatePAObject(id, id++, lineIdx, castedIndex, -1, false, true, true, 1, SIG_KNX_PA_IU_S_MODE_AUTOCOOL, SIG_KNX_PA_IU_C_MODEON_HEAT, true);

                mExternal.CreatePAObject(id, id++, lineIdx, castedIndex, -1, false, true, false, 1, SIG_KNX_PA_IU_C_MODE_HEAT);
                mExternal.CreatePAObject(id, id++, lineIdx, castedIndex, -1, false, true, true, 1, SIG_KNX_PA_IU_S_MODE_HEAT, 5, true);

                mExternal.CreatePAObject(id, id++, lineIdx, castedIndex, -1, false, true, false, 1, SIG_KNX_PA_IU_C_MODE_COOL);
                mExternal.CreatePAObject(id, id++, lineIdx, castedIndex, -1, false, true, true, 1, SIG_KNX_PA_IU_S_MODE_COOL, SIG_KNX_PA_IU_C_MODEON_COOL, true);

                // The plain 20 appears here as the tenth argument, matching the bus-pass signal
                // number. Its status takes the next id with trailing SIG_KNX_PA_IU_C_MODE_AUTO.
                mExternal.CreatePAObject(id, id++, lineIdx, castedIndex, -1, false, true, false, 1, 20);
                mExternal.CreatePAObject(id, id++, lineIdx, castedIndex, -1, false, true, true, 1, SIG_KNX_PA_IU_S_MODE_FAN, SIG_KNX_PA_IU_C_MODE_AUTO, true);

                mExternal.CreatePAObject(id, id++, lineIdx, castedIndex, -1, false, true, false, 1, SIG_KNX_PA_IU_C_MODE_DRY);
                mExternal.CreatePAObject(id, id++, lineIdx, castedIndex, -1, false, true, true, 1, SIG_KNX_PA_IU_S_MODE_DRY, SIG_KNX_PA_IU_S_MODE_AUTO, true);

            }
            //MODE bitC
            else if (opMode.BitControlEnabled)
            {
                // Command-only branch. No command anywhere in this pass passes the trailing pair;
                // only statuses have it.
                mExternal.CreatePAObject(id, id++, lineIdx, castedIndex, -1, false, true, false, 1, SIG_KNX_PA_IU_C_MODE_AUTO);
                mExternal.CreatePAObject(id, id++, lineIdx, castedIndex, -1, false, true, false, 1, SIG_KNX_PA_IU_C_MODE_HEAT);
                mExternal.CreatePAObject(id, id++, lineIdx, castedIndex, -1, false, true, false, 1, SIG_KNX_PA_IU_C_MODE_COOL);
                mExternal.CreatePAObject(id, id++, lineIdx, castedIndex, -1, false, true, false, 1, 20);
                mExternal.CreatePAObject(id, id++, lineIdx, castedIndex, -1, false, true, false, 1, SIG_KNX_PA_IU_C_MODE_DRY);
            }
            //MODE bitS
            else if (opMode.BitStatusEnabled)
            {
                // The same seven statuses as in the combined branch, with identical trailing
                // values. This keeps a status's arguments independent of whether commands are
                // enabled.
                mExternal.CreatePAObject(id, id++, lineIdx, castedIndex, -1, false, true, true, 1, SIG_KNX_PA_IU_S_MODE_AUTO, 8, true);
                mExternal.CreatePAObject(id, id++, lineIdx, castedIndex, -1, false, true, true, 1, SIG_KNX_PA_IU_S_MODE_AUTOHEAT, 9, true);
                mExternal.CreatePAObject(id, id++, lineIdx, castedIndex, -1, false, true, true, 1, SIG_KNX_PA_IU_S_MODE_AUTOCOOL, SIG_KNX_PA_IU_C_MODEON_HEAT, true);
                mExternal.CreatePAObject(id, id++, lineIdx, castedIndex, -1, false, true, true, 1, SIG_KNX_PA_IU_S_MODE_HEAT, 5, true);
                mExternal.CreatePAObject(id, id++, lineIdx, castedIndex, -1, false, true, true, 1, SIG_KNX_PA_IU_S_MODE_COOL, SIG_KNX_PA_IU_C_MODEON_COOL, true);
                mExternal.CreatePAObject(id, id++, lineIdx, castedIndex, -1, false, true, true, 1, SIG_KNX_PA_IU_S_MODE_FAN, SIG_KNX_PA_IU_C_MODE_AUTO, true);
                mExternal.CreatePAObject(id, id++, lineIdx, castedIndex, -1, false, true, true, 1, SIG_KNX_PA_IU_S_MODE_DRY, SIG_KNX_PA_IU_S_MODE_AUTO, true);
            }

            // FANSPEED ENUM DPT (ENUM8)
            if (fanSpeed.DptValue == DptFanSpeed.DPT_VALUE1)
            {
                // Every fan object in this pass takes 3 as its ninth argument, whether it is a
                // DPT, bit or auto object.
                mExternal.CreatePAObject(id, id++, lineIdx, castedIndex, -1, false, true, false, 3, SIG_KNX_PA_IU_C_FANSPEED_ENUM);
                mExternal.CreatePAObject(id, id++, lineIdx, castedIndex, -1, false, true, true, 3, SIG_KNX_PA_IU_S_FANSPEED_ENUM, SIG_KNX_PA_IU_S_MODE_AUTOHEAT, true);
            }

            //FANSPEED SCALING DPT
            if (fanSpeed.DptValue == DptFanSpeed.DPT_SCALING)
            {
                // Like the bus pass, this is a separate if on the same DptValue, so at most one of
                // the enum and scaling pairs is created here too.
                mExternal.CreatePAObject(id, id++, lineIdx, castedIndex, -1, false, true, false, 3, SIG_KNX_PA_IU_C_FANSPEED_SCALE);
                mExternal.CreatePAObject(id, id++, lineIdx, castedIndex, -1, false, true, true, 3, SIG_KNX_PA_IU_S_FANSPEED_SCALE, SIG_KNX_PA_IU_C_MODE_HEAT, true);
            }

            // FANSPEED bitC+bitS
            if (fanSpeed.BitControlEnabled && fanSpeed.BitStatusEnabled)
            {

                // Same eight-object interleave as the bus combined fan branch. Each status's
                // trailing value matches the bus command's last argument for the same speed, such
                // as 5 for LOW and 9 for HIGH.
                mExternal.CreatePAObject(id, id++, lineIdx, castedIndex, -1, false, true, false, 3, SIG_KNX_PA_IU_C_FANSPEED_LOW);
                mExternal.CreatePAObject(id, id++, lineIdx, castedIndex, -1, false, true, true, 3, SIG_KNX_PA_IU_S_FANSPEED_LOW, 5, true);

                mExternal.CreatePAObject(id, id++, lineIdx, castedIndex, -1, false, true, true, 3, SIG_KNX_PA_IU_S_FANSPEED_LOWPLUS, SIG_KNX_PA_IU_S_MODE_AUTO, true);

                mExternal.CreatePAObject(id, id++, lineIdx, castedIndex, -1, false, true, false, 3, SIG_KNX_PA_IU_C_FANSPEED_MED);
                mExternal.CreatePAObject(id, id++, lineIdx, castedIndex, -1, false, true, true, 3, SIG_KNX_PA_IU_S_FANSPEED_MED, SIG_KNX_PA_IU_C_MODE_AUTO, true);

                mExternal.CreatePAObject(id, id++, lineIdx, castedIndex, -1, false, true, true, 3, SIG_KNX_PA_IU_S_FANSPEED_MEDPLUS, SIG_KNX_PA_IU_C_MODEON_COOL, true);

                mExternal.CreatePAObject(id, id++, lineIdx, castedIndex, -1, false, true, false, 3, SIG_KNX_PA_IU_C_FANSPEED_HIGH);
                mExternal.CreatePAObject(id, id++, lineIdx, castedIndex, -1, false, true, true, 3, SIG_KNX_PA_IU_S_FANSPEED_HIGH, 9, true);
            }

            //FANSPEED bitC
            else if (fanSpeed.BitControlEnabled)
            {
                // Three commands, ninth argument 3, no trailing pair. This mirrors the bus
                // command-only branch object for object.
                mExternal.CreatePAObject(id, id++, lineIdx, castedIndex, -1, false, true, false, 3, SIG_KNX_PA_IU_C_FANSPEED_LOW);
                mExternal.CreatePAObject(id, id++, lineIdx, castedIndex, -1, false, true, false, 3, SIG_KNX_PA_IU_C_FANSPEED_MED);
                mExternal.CreatePAObject(id, id++, lineIdx, castedIndex, -1, false, true, false, 3, SIG_KNX_PA_IU_C_FANSPEED_HIGH);
            }

            //FANSPEED bitS
            else if (fanSpeed.BitStatusEnabled)
            {
                // Five statuses with the same trailing values as in the combined branch, so the
                // fan bit block has the same size as in the bus pass.
                mExternal.CreatePAObject(id, id++, lineIdx, castedIndex, -1, false, true, true, 3, SIG_KNX_PA_IU_S_FANSPEED_LOW, 5, true);
                mExternal.CreatePAObject(id, id++, lineIdx, castedIndex, -1, false, true, true, 3, SIG_KNX_PA_IU_S_FANSPEED_LOWPLUS, SIG_KNX_PA_IU_S_MODE_AUTO, true);
                mExternal.CreatePAObject(id, id++, lineIdx, castedIndex, -1, false, true, true, 3, SIG_KNX_PA_IU_S_FANSPEED_MED, SIG_KNX_PA_IU_C_MODE_AUTO, true);
                mExternal.CreatePAObject(id, id++, lineIdx, castedIndex, -1, false, true, true, 3, SIG_KNX_PA_IU_S_FANSPEED_MEDPLUS, SIG_KNX_PA_IU_C_MODEON_COOL, true);
                mExternal.CreatePAObject(id, id++, lineIdx, castedIndex, -1, false, true, true, 3, SIG_KNX_PA_IU_S_FANSPEED_HIGH, 9, true);
            }

            // FANSPEED AUTO
            if (fanSpeed.AutoEnabled)
            {
                // The status trailing value 3 matches the 3 the bus manual/auto command passes
                // last.
                mExternal.CreatePAObject(id, id++, lineIdx, castedIndex, -1, false, true, false, 3, SIG_KNX_PA_IU_C_FANSPEED_MANAUTO);
                mExternal.CreatePAObject(id, id++, lineIdx, castedIndex, -1, false, true, true, 3, SIG_KNX_PA_IU_S_FANSPEED_MANAUTO, 3, true);
            }

            // VANEPOS ENUM DPT (ENUM8)
            if (vanePosition.DptValue == DptVanePosition.DPT_VALUE1)
            {
                // Every vane object in this pass takes 4 as its ninth argument. The enum status's
                // trailing 4 matches the bus enum command's last argument.
                mExternal.CreatePAObject(id, id++, lineIdx, castedIndex, -1, false, true, false, 4, SIG_KNX_PA_IU_C_VANES_ENUM);
                mExternal.CreatePAObject(id, id++, lineIdx, castedIndex, -1, false, true, true, 4, SIG_KNX_PA_IU_S_VANES_ENUM, 4, true);
            }

            // VANEPOS SCALING DPT
            else if (vanePosition.DptValue == DptVanePosition.DPT_SCALING)
            {
                mExternal.CreatePAObject(id, id++, lineIdx, castedIndex, -1, false, true, false, 4, SIG_KNX_PA_IU_C_VANES_SCALING);
                mExternal.CreatePAObject(id, id++, lineIdx, castedIndex, -1, false, true, true, 4, SIG_KNX_PA_IU_S_VANES_SCALING, SIG_KNX_PA_IU_C_MODE_COOL, true);
            }

            // VANEPOS bitC+bitS
            if (vanePosition.BitControlEnabled && vanePosition.BitStatusEnabled)
            {
                // Five command/status pairs in position order. Each status's trailing value
                // matches the bus command's last argument for that position, such as 9 for
                // position 4.
                mExternal.CreatePAObject(id, id++, lineIdx, castedIndex, -1, false, true, false, 4, SIG_KNX_PA_IU_C_VANES_POS1);
                mExternal.CreatePAObject(id, id++, lineIdx, castedIndex, -1, false, true, true, 4, SIG_KNX_PA_IU_S_VANES_POS1, SIG_KNX_PA_IU_S_MODE_AUTO, true);

                mExternal.CreatePAObject(id, id++, lineIdx, castedIndex, -1, false, true, false, 4, SIG_KNX_PA_IU_C_VANES_POS2);
                mExternal.CreatePAObject(id, id++, lineIdx, castedIndex, -1, false, true, true, 4, SIG_KNX_PA_IU_S_VANES_POS2, SIG_KNX_PA_IU_C_MODE_AUTO, true);

                mExternal.CreatePAObject(id, id++, lineIdx, castedIndex, -1, false, true, false, 4, SIG_KNX_PA_IU_C_VANES_POS3);
                mExternal.CreatePAObject(id, id++, lineIdx, castedIndex, -1, false, true, true, 4, SIG_KNX_PA_IU_S_VANES_POS3, SIG_KNX_PA_IU_C_MODEON_COOL, true);

                mExternal.CreatePAObject(id, id++, lineIdx, castedIndex, -1, false, true, false, 4, SIG_KNX_PA_IU_C_VANES_POS4);
                mExternal.CreatePAObject(id, id++, lineIdx, castedIndex, -1, false, true, true, 4, SIG_KNX_PA_IU_S_VANES_POS4, 9, true);

                mExternal.CreatePAObject(id, id++, lineIdx, castedIndex, -1, false, true, false, 4, SIG_KNX_PA_IU_C_VANES_POS5);
                mExternal.CreatePAObject(id, id++, lineIdx, castedIndex, -1, false, true, true, 4, SIG_KNX_PA_IU_S_VANES_POS5, SIG_KNX_PA_IU_C_MODEON_HEAT, true);
            }

            // VANEPOS bitC
            else if (vanePosition.BitControlEnabled)
            {
                // Five commands in position order with no trailing pair, one for each bus command
                // in the matching branch.
                mExternal.CreatePAObject(id, id++, lineIdx, castedIndex, -1, false, true, false, 4, SIG_KNX_PA_IU_C_VANES_POS1);
                mExternal.CreatePAObject(id, id++, lineIdx, castedIndex, -1, false, true, false, 4, SIG_KNX_PA_IU_C_VANES_POS2);
                mExternal.CreatePAObject(id, id++, lineIdx, castedIndex, -1, false, true, false, 4, SIG_KNX_PA_IU_C_VANES_POS3);
                mExternal.CreatePAObject(id, id++, lineIdx, castedIndex, -1, false, true, false, 4, SIG_KNX_PA_IU_C_VANES_POS4);
                mExternal.CreatePAObject(id, id++, lineIdx, castedIndex, -1, false, true, false, 4, SIG_KNX_PA_IU_C_VANES_POS5);
            }

            // VANEPOS bitS
            else if (vanePosition.BitStatusEnabled)
            {
                // Five statuses with the same trailing values as in the combined branch.
                mExternal.CreatePAObject(id, id++, lineIdx, castedIndex, -1, false, true, true, 4, SIG_KNX_PA_IU_S_VANES_POS1, SIG_KNX_PA_IU_S_MODE_AUTO, true);
                mExternal.CreatePAObject(id, id++, lineIdx, castedIndex, -1, false, true, true, 4, SIG_KNX_PA_IU_S_VANES_POS2, SIG_KNX_PA_IU_C_MODE_AUTO, true);
                mExternal.CreatePAObject(id, id++, lineIdx, castedIndex, -1, false, true, true, 4, SIG_KNX_PA_IU_S_VANES_POS3, SIG_KNX_PA_IU_C_MODEON_COOL, true);
                mExternal.CreatePAObject(id, id++, lineIdx, castedIndex, -1, false, true, true, 4, SIG_KNX_PA_IU_S_VANES_POS4, 9, true);
                mExternal.CreatePAObject(id, id++, lineIdx, castedIndex, -1, false, true, true, 4, SIG_KNX_PA_IU_S_VANES_POS5, SIG_KNX_PA_IU_C_MODEON_HEAT, true);
            }

            // VANEPOS AUTO
            if (vanePosition.AutoEnabled)
            {
                // STOP and SWING statuses pass 3 and 5, the same values their bus commands pass
                // last.
                mExternal.CreatePAObject(id, id++, lineIdx, castedIndex, -1, false, true, false, 4, SIG_KNX_PA_IU_C_VANES_STOP);
                mExternal.CreatePAObject(id, id++, lineIdx, castedIndex, -1, false, true, true, 4, SIG_KNX_PA_IU_S_VANES_STOP, 3, true);

                mExternal.CreatePAObject(id, id++, lineIdx, castedIndex, -1, false, true, false, 4, SIG_KNX_PA_IU_C_VANES_SWING);
                mExternal.CreatePAObject(id, id++, lineIdx, castedIndex, -1, false, true, true, 4, SIG_KNX_PA_IU_S_VANES_SWING, 5, true);
            }

            //SETPOINT - no depende de nada
            mExternal.CreatePAObject(id, id++, lineIdx, castedIndex, -1, false, true, false, 2, SIG_KNX_PA_IU_C_SETPOINT);
            // The setpoint pair shares ninth argument 2. Neither half passes a trailing pair,
            // unlike the mode, fan and vane statuses.
            mExternal.CreatePAObject(id, id++, lineIdx, castedIndex, -1, false, true, true, 2, SIG_KNX_PA_IU_S_SETPOINT);

            //S_AC_TEMP - no depende de nada
            mExternal.CreatePAObject(id, id++, lineIdx, castedIndex, -1, false, true, true, 5, SIG_KNX_PA_IU_S_AC_TEMP);

            // KNX_TEMP
            if (knxTempSensor.Enabled)
            {
                // A single command, matching the single bus command. It exists only when
                // knxTempSensor.Enabled is true on both sides.
                mExternal.CreatePAObject(id, id++, lineIdx, castedIndex, -1, false, true, false, SIG_KNX_PA_IU_C_FANSPEED_LOW, SIG_KNX_PA_IU_C_KNX_TEMP);
            }

            //RCWIRED (dependend de nada) - true
            mExternal.CreatePAObject(id, id++, lineIdx, castedIndex, -1, false, true, false, 6, SIG_KNX_PA_IU_C_WIRED_RC);
            // The wired remote-control pair shares ninth argument 6, in the same way each lock
            // pair below shares one ninth value.
            mExternal.CreatePAObject(id, id++, lineIdx, castedIndex, -1, false, true, true, 6, SIG_KNX_PA_IU_S_WIRED_RC);

            //ERV ONLY  - true
            if (type != PAUnitType.PAC)
            {
                // Each discharge pair shares its ninth argument, 7 for cool and 8 for heat. The
                // status-only current temperature below takes 9.
                mExternal.CreatePAObject(id, id++, lineIdx, castedIndex, -1, false, true, false, 7, SIG_KNX_PA_IU_C_DISCH_SETPOINT_COOL);
                mExternal.CreatePAObject(id, id++, lineIdx, castedIndex, -1, false, true, true, 7, SIG_KNX_PA_IU_S_DISCH_SETPOINT_COOL);

                mExternal.CreatePAObject(id, id++, lineIdx, castedIndex, -1, false, true, false, 8, SIG_KNX_PA_IU_C_DISCH_SETPOINT_HEAT);
                mExternal.CreatePAObject(id, id++, lineIdx, castedIndex, -1, false, true, true, 8, SIG_KNX_PA_IU_S_DISCH_SETPOINT_HEAT);

                // Five objects in the same order as the bus non-PAC block, so PAC units drop the
                // same five ids on both sides.
                mExternal.CreatePAObject(id, id++, lineIdx, castedIndex, -1, false, true, true, 9, SIG_KNX_PA_IU_S_DISCH_CURRTEMP);
            }

            // These always-created objects follow the same order as the bus pass: exchanger
            // temperature, error unit, error code, filter sign, filter reset, then communication
            // status.
            mExternal.CreatePAObject(id, id++, lineIdx, castedIndex, -1, false, true, true, SIG_KNX_PA_IU_C_MODEON_HEAT, SIG_KNX_PA_IU_S_EXCHG_TEMP);
            // The two error statuses pass the same ninth argument. Neither has a trailing pair.
            mExternal.CreatePAObject(id, id++, lineIdx, castedIndex, -1, false, true, true, SIG_KNX_PA_IU_S_MODE_COOL, SIG_KNX_PA_IU_S_ERROR_UNIT);
            mExternal.CreatePAObject(id, id++, lineIdx, castedIndex, -1, false, true, true, SIG_KNX_PA_IU_S_MODE_COOL, SIG_KNX_PA_IU_S_ERROR_CODE);

            // Filter sign is a status and reset a command, the same status-first order as in the
            // bus pass.
            mExternal.CreatePAObject(id, id++, lineIdx, castedIndex, -1, false, true, true, 20, SIG_KNX_PA_IU_S_FILTER_SIGN);
            mExternal.CreatePAObject(id, id++, lineIdx, castedIndex, -1, false, true, false, SIG_KNX_PA_IU_S_MODE_FAN, SIG_KNX_PA_IU_C_FILTER_RESET);

            // The communication status is the last object before the lock pairs, in the same
            // position as in the bus pass.
            mExternal.CreatePAObject(id, id++, lineIdx, castedIndex, -1, false, true, true, SIG_KNX_PA_IU_C_FANSPEED_SCALE, SIG_KNX_PA_IU_S_COMM_STATUS);

            // Lock pairs in the same order as the bus pass. Each status carries the extra argument
            // pair and its command does not.
            mExternal.CreatePAObject(id, id++, lineIdx, castedIndex, -1, false, true, false, SIG_KNX_PA_IU_C_MODE_DRY, SIG_KNX_PA_IU_C_RC_ONOFF_DISABLED);
            // The status gets trailing SIG_KNX_PA_IU_S_MODE_DRY and true, matching the last
            // argument of the bus lock command.
            mExternal.CreatePAObject(id, id++, lineIdx, castedIndex, -1, false, true, true, SIG_KNX_PA_IU_C_MODE_DRY, SIG_KNX_PA_IU_S_RC_ONOFF_DISABLED, SIG_KNX_PA_IU_S_MODE_DRY, true);

            mExternal.CreatePAObject(id, id++, lineIdx, castedIndex, -1, false, true, false, SIG_KNX_PA_IU_S_MODE_DRY, SIG_KNX_PA_IU_C_RC_MODE_DISABLED);
            // Same trailing pair as the on/off lock status. The command above shares this status's
            // ninth argument.
            mExternal.CreatePAObject(id, id++, lineIdx, castedIndex, -1, false, true, true, SIG_KNX_PA_IU_S_MODE_DRY, SIG_KNX_PA_IU_S_RC_MODE_DISABLED, SIG_KNX_PA_IU_S_MODE_DRY, true);

            mExternal.CreatePAObject(id, id++, lineIdx, castedIndex, -1, false, true, false, SIG_KNX_PA_IU_C_FANSPEED_ENUM, SIG_KNX_PA_IU_C_RC_SETPOINT_DISABLED);
            // The setpoint lock pair again shares its ninth argument, and the status takes the
            // same trailing pair as the other two locks.
            mExternal.CreatePAObject(id, id++, lineIdx, castedIndex, -1, false, true, true, SIG_KNX_PA_IU_C_FANSPEED_ENUM, SIG_KNX_PA_IU_S_RC_SETPOINT_DISABLED, SIG_KNX_PA_IU_S_MODE_DRY, true);

            // The type object is status only and is the last object before the optional
            // consumption block.
            mExternal.CreatePAObject(id, id++, lineIdx, castedIndex, -1, false, true, true, SIG_KNX_PA_IU_S_FANSPEED_ENUM, SIG_KNX_PA_IU_S_TYPE, SIG_KNX_PA_IU_S_MODE_COOL, true);

            
            //CONSUMPTION OBJECTS
            if (mExternal.ConsumptionFunction.Enabled)
            {
                // This is the same expression as in the bus pass. It is evaluated again because
                // the earlier variable was local to that block.
                int parentConsumptionSignalUnits = mExternal.ConsumptionFunction.Units == Common_classes.Models.Consumption.MeterUnits.KWH ? SIG_KNX_PA_IU_S_MODE_FAN : -1;
                // In both modes every consumption object receives the same unit reference computed
                // just above.
                if (mExternal.ConsumptionFunction.SignalMode == Common_classes.Models.Consumption.MeterSignalMode.GENERAL_CONSUMPTION)
                {
                    // Three statuses in yesterday, today, total order. Each has its own ninth
                    // argument and ends with the unit reference and true.
                    mExternal.CreatePAObject(id, id++, lineIdx, castedIndex, -1, false, true, true, SIG_KNX_PA_IU_S_FANSPEED_MANAUTO, SIG_KNX_PA_CONS_YESTERDAY, parentConsumptionSignalUnits, true);
                    mExternal.CreatePAObject(id, id++, lineIdx, castedIndex, -1, false, true, true, SIG_KNX_PA_IU_C_FANSPEED_MANAUTO, SIG_KNX_PA_CONS_TODAY, parentConsumptionSignalUnits, true);
                    mExternal.CreatePAObject(id, id++, lineIdx, castedIndex, -1, false, true, true, SIG_KNX_PA_IU_S_FANSPEED_HIGH, SIG_KNX_PA_CONS_TOTAL, parentConsumptionSignalUnits, true);
                }
                else
                {
                    // Heat triple, in the same order as the bus pass and with the same unit
                    // reference.
                    mExternal.CreatePAObject(id, id++, lineIdx, castedIndex, -1, false, true, true, SIG_KNX_PA_IU_C_FANSPEED_MED, SIG_KNX_PA_CONS_YESTERDAY_HEAT, parentConsumptionSignalUnits, true);
                    mExternal.CreatePAObject(id, id++, lineIdx, castedIndex, -1, false, true, true, SIG_KNX_PA_IU_S_FANSPEED_LOWPLUS, SIG_KNX_PA_CONS_TODAY_HEAT, parentConsumptionSignalUnits, true);
                    mExternal.CreatePAObject(id, id++, lineIdx, castedIndex, -1, false, true, true, SIG_KNX_PA_IU_S_FANSPEED_LOW, SIG_KNX_PA_CONS_TOTAL_HEAT, parentConsumptionSignalUnits, true);

                    // Cool triple, ordered yesterday, today, total.
                    mExternal.CreatePAObject(id, id++, lineIdx, castedIndex, -1, false, true, true, SIG_KNX_PA_IU_C_FANSPEED_HIGH, SIG_KNX_PA_CONS_YESTERDAY_COOL, parentConsumptionSignalUnits, true);
                    mExternal.CreatePAObject(id, id++, lineIdx, castedIndex, -1, false, true, true, SIG_KNX_PA_IU_S_FANSPEED_MEDPLUS, SIG_KNX_PA_CONS_TODAY_COOL, parentConsumptionSignalUnits, true);
                    // After this call id is one past the last unit-side id, but it is a local and
                    // is dropped. With configID -1, the next unit's ids come again from the two
                    // collection counts.
                    mExternal.CreatePAObject(id, id++, lineIdx, castedIndex, -1, false, true, true, SIG_KNX_PA_IU_S_FANSPEED_MED, SIG_KNX_PA_CONS_TOTAL_COOL, parentConsumptionSignalUnits, true);
                }
            }
        }

    }
}
