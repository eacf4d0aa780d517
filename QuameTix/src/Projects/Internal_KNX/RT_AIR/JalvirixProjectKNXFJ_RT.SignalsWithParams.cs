/*
 * Builds one indoor unit's objects in two parallel passes. The first pass calls CreateKNXFJObject
 * and numbers from the KNX list in mInternal. The second calls mExternal.CreateFJObject and
 * numbers from the FJ list in mExternal. One running counter hands out consecutive IDs; it is
 * seeded before the KNX pass and reseeded before the FJ pass. Both passes test the same option
 * flags in the same order, so a given set of options yields equally long runs on each side. Each
 * signal index used in the KNX pass comes back as the eighth argument of the FJ call made at the
 * same point.
 */
using System;
using System.Timers;
using QuameTix.Common_classes.Functionallity.Specific;
using QuameTix.Protocols.FJ;
using QuameTix.Protocols.KNX;

namespace QuameTix.Projects.Internal_KNX.RT_AIR
{
    public partial class JalvirixProjectKNXFJ_RT : IntesisProject
    {
        /// <summary>
        /// Builds every bus-side (KNX) and unit-side (FJ) object for one indoor unit, driven by the
        /// chosen options. Each option group adds a contiguous run of objects. Changing the order,
        /// or the conditions around a call, shifts the ID of every object created after it.
        /// </summary>
        private void CreateIndoorSignalsWithParams(FjAirUnit newUnit, OperatingMode opMode, FanSpeed fanSpeed, VanePosition vanePos, TempSensor knxTempSensor, bool medEnabled, int configID = -1)
        {

            // Start ID for the KNX objects. With the default configID of -1 the new objects are
            // appended after the existing ones. Otherwise numbering starts at the given ID.
            int signalID;
            // Only the exact value -1 selects append mode. Any other number, including another
            // negative one, goes to the else branch and is used as the first ID unchanged. The
            // method does no range check on configID.
            if (configID == -1)
            {
                // The current count is the next free index only if existing IDs run 0..Count-1.
                // For example, with 40 objects the first new one gets ID 40.
                signalID = mInternal.KnxObjects.Count;
            }
            else
            {
                // A caller-supplied start applies to both passes, because the FJ pass reseeds from
                // the same configID. The KNX and FJ objects made at the same point therefore share
                // an ID. For example, configID 100 gives the three base objects IDs 100, 101 and
                // 102 on both sides.
                signalID = configID;
            }
            // The unit's Index is read once. It is passed unchanged as the first argument of every
            // KNX call and the third argument of every FJ call, so every object built here is tied
            // to this one unit.
            var unitID = newUnit.Index;
            //Signals to KNX
            var counter = signalID;
            // These three base objects are created for every unit whatever the options.
            CreateKNXFJObject(unitID, -1, counter++, 0, true, true, 0, false, false, -1, false);
            // The base objects use plain signal indexes 0, 1 and 2 as the fourth argument. Only
            // the middle one passes false as its fifth argument. Across this pass the fifth
            // argument is usually false for C_ objects and true for S_ ones.
            CreateKNXFJObject(unitID, -1, counter++, 1, false, true, 0, false, false, -1, false);
            CreateKNXFJObject(unitID, -1, counter++, 2, true, true, 0, false, false, -1, false);
            // At most one of these two operating-mode pairs is created, because OpmodeDpt matches
            // only one value.
            if (opMode.OpmodeDpt == BaseDptHvac.DPT_20105)
            {
                // The first object of each operating-mode pair carries a tenth argument other than
                // -1: 1 here, 7 for the DPT_5X pair and 8 for the Dpt1100 pair. The second object
                // passes -1. The FJ pass repeats these numbers as the tenth argument of its
                // matching status objects, so a change on one side needs the same change on the
                // other.
                CreateKNXFJObject(unitID, -1, counter++, 3, false, true, 0, false, false, 1, false);
                CreateKNXFJObject(unitID, -1, counter++, 4, true, true, 0, false, false, -1, false);
            }
            else if (opMode.OpmodeDpt == BaseDptHvac.DPT_5X)
            {
                // Signal indexes 5 and 6 appear only in this branch, and the DPT_20105 branch uses
                // 3 and 4. When OpmodeDpt matches neither value, no pair is created, and every
                // later ID is two lower than it would be with a pair.
                CreateKNXFJObject(unitID, -1, counter++, 5, false, true, 0, false, false, 7, false);
                CreateKNXFJObject(unitID, -1, counter++, 6, true, true, 0, false, false, -1, false);
            }
            // The two flags below are checked independently, so they add their pairs on top of the
            // branch above.
            if (opMode.Dpt1100Enabled)
            {
                CreateKNXFJObject(unitID, -1, counter++, 7, false, true, 0, false, false, 8, false);
                // Both extra flags can be true alongside either DPT branch, so this operating-mode
                // section holds 0, 2, 4 or 6 objects. Example: DPT_5X with Dpt1100Enabled and
                // Dpt5001Enabled gives six objects, with IDs start+3 through start+8, after the
                // three base objects.
                CreateKNXFJObject(unitID, -1, counter++, 8, true, true, 0, false, false, -1, false);
            }
            // Dpt5001Enabled is tested after Dpt1100Enabled, so when both are set the 1100 pair
            // takes the lower IDs.
            if (opMode.Dpt5001Enabled)
            {
                // Unlike the other operating-mode pairs, both objects of this pair pass false as
                // the fifth argument and -1 as the tenth.
                CreateKNXFJObject(unitID, -1, counter++, 9, false, true, 0, false, false, -1, false);
                CreateKNXFJObject(unitID, -1, counter++, 10, false, true, 0, false, false, -1, false);
            }
            // When both control and status are on, each control object is followed by its status
            // object. With only one flag set, just that kind is created, in the same mode order.
            if (opMode.BitControlEnabled && opMode.BitStatusEnabled)
            {
                // The tenth arguments in this group mix literals (9, 10, 3) with SIG_ constants.
                // The control-only branch below repeats the same values in the same mode order,
                // and the FJ status objects for these modes repeat them as well.
                CreateKNXFJObject(unitID, -1, counter++, SIG_KNX_FJ_IU_C_MODE_AUTO, false, true, 0, false, false, 9, false);
                CreateKNXFJObject(unitID, -1, counter++, SIG_KNX_FJ_IU_S_MODE_AUTO, true, true, 0, false, false, -1, false);
                CreateKNXFJObject(unitID, -1, counter++, SIG_KNX_FJ_IU_C_MODE_HEAT, false, true, 0, false, false, SIG_KNX_FJ_IU_C_MODE_AUTO, false);
                CreateKNXFJObject(unitID, -1, counter++, SIG_KNX_FJ_IU_S_MODE_HEAT, true, true, 0, false, false, -1, false);
                CreateKNXFJObject(unitID, -1, counter++, SIG_KNX_FJ_IU_C_MODE_COOL, false, true, 0, false, false, SIG_KNX_FJ_IU_S_MODE_AUTO, false);
                CreateKNXFJObject(unitID, -1, counter++, SIG_KNX_FJ_IU_S_MODE_COOL, true, true, 0, false, false, -1, false);
                CreateKNXFJObject(unitID, -1, counter++, SIG_KNX_FJ_IU_C_MODE_FAN, false, true, 0, false, false, 10, false);
                CreateKNXFJObject(unitID, -1, counter++, SIG_KNX_FJ_IU_S_MODE_FAN, true, true, 0, false, false, -1, false);
                CreateKNXFJObject(unitID, -1, counter++, SIG_KNX_FJ_IU_C_MODE_DRY, false, true, 0, false, false, 3, false);
                CreateKNXFJObject(unitID, -1, counter++, SIG_KNX_FJ_IU_S_MODE_DRY, true, true, 0, false, false, -1, false);
            }
            else if (opMode.BitControlEnabled)
            {
                // In the control-only layout there are five objects, in AUTO, HEAT, COOL, FAN, DRY
                // order, and each keeps the tenth argument it has in the paired layout. The
                // section is five IDs long instead of ten. With only the base objects before it,
                // it would take start+3 to start+7.
                CreateKNXFJObject(unitID, -1, counter++, SIG_KNX_FJ_IU_C_MODE_AUTO, false, true, 0, false, false, 9, false);
                CreateKNXFJObject(unitID, -1, counter++, SIG_KNX_FJ_IU_C_MODE_HEAT, false, true, 0, false, false, SIG_KNX_FJ_IU_C_MODE_AUTO, false);
                CreateKNXFJObject(unitID, -1, counter++, SIG_KNX_FJ_IU_C_MODE_COOL, false, true, 0, false, false, SIG_KNX_FJ_IU_S_MODE_AUTO, false);
                CreateKNXFJObject(unitID, -1, counter++, SIG_KNX_FJ_IU_C_MODE_FAN, false, true, 0, false, false, 10, false);
                CreateKNXFJObject(unitID, -1, counter++, SIG_KNX_FJ_IU_C_MODE_DRY, false, true, 0, false, false, 3, false);
            }
            else if (opMode.BitStatusEnabled)
            {
                // In the status-only layout there are five S_ objects, each with true as the fifth
                // argument and -1 as the tenth, the same values they carry in the paired layout.
                // When neither bit flag is set, this section adds nothing.
                CreateKNXFJObject(unitID, -1, counter++, SIG_KNX_FJ_IU_S_MODE_AUTO, true, true, 0, false, false, -1, false);
                CreateKNXFJObject(unitID, -1, counter++, SIG_KNX_FJ_IU_S_MODE_HEAT, true, true, 0, false, false, -1, false);
                CreateKNXFJObject(unitID, -1, counter++, SIG_KNX_FJ_IU_S_MODE_COOL, true, true, 0, false, false, -1, false);
                CreateKNXFJObject(unitID, -1, counter++, SIG_KNX_FJ_IU_S_MODE_FAN, true, true, 0, false, false, -1, false);
                CreateKNXFJObject(unitID, -1, counter++, SIG_KNX_FJ_IU_S_MODE_DRY, true, true, 0, false, false, -1, false);
            }
            // Exactly one pair is chosen here, by the DPT and by whether the extra medium steps
            // are enabled. With any other DPT value no fan-speed value pair is created.
            if (fanSpeed.DptValue == DptFanSpeed.DPT_VALUE1 && !medEnabled)
            {

                // The fourth argument picks the value-object variant: ENUM or SCALE, or the MH
                // variants when medEnabled is true. The tenth argument of the control object
                // differs from branch to branch. In the two ENUM branches, the FJ status object of
                // the same pair repeats it.
                CreateKNXFJObject(unitID, -1, counter++, SIG_KNX_FJ_IU_C_FANSPEED_ENUM, false, true, 0, false, false, SIG_KNX_FJ_IU_C_MODE_HEAT, false);
                CreateKNXFJObject(unitID, -1, counter++, SIG_KNX_FJ_IU_S_FANSPEED_ENUM, true, true, 0, false, false, -1, false);
            }
            else if (fanSpeed.DptValue == DptFanSpeed.DPT_SCALING && !medEnabled)
            {

                CreateKNXFJObject(unitID, -1, counter++, SIG_KNX_FJ_IU_C_FANSPEED_SCALE, false, true, 0, false, false, SIG_KNX_FJ_IU_S_MODE_HEAT, false);
                CreateKNXFJObject(unitID, -1, counter++, SIG_KNX_FJ_IU_S_FANSPEED_SCALE, true, true, 0, false, false, -1, false);
            }
            else if (fanSpeed.DptValue == DptFanSpeed.DPT_VALUE1 & medEnabled)
            {

                // The condition above this pair uses a single & on two bools. C# then evaluates
                // both operands, but the result equals &&, so exactly one of the four branches
                // runs whenever DptValue is DPT_VALUE1 or DPT_SCALING. Trace: DPT_SCALING with
                // medEnabled true fails the first three tests and reaches the last branch.
                CreateKNXFJObject(unitID, -1, counter++, SIG_KNX_FJ_IU_C_FANSPEEDMH_ENUM, false, true, 0, false, false, 2, false);
                CreateKNXFJObject(unitID, -1, counter++, SIG_KNX_FJ_IU_S_FANSPEEDMH_ENUM, true, true, 0, false, false, -1, false);
            }
            else if (fanSpeed.DptValue == DptFanSpeed.DPT_SCALING & medEnabled)
            {

                CreateKNXFJObject(unitID, -1, counter++, SIG_KNX_FJ_IU_C_FANSPEEDMH_SCALE, false, true, 0, false, false, SIG_KNX_FJ_IU_S_MODE_COOL, false);
                CreateKNXFJObject(unitID, -1, counter++, SIG_KNX_FJ_IU_S_FANSPEEDMH_SCALE, true, true, 0, false, false, -1, false);
            }
            // Per-speed bit objects: LOW, MED, HIGH and QUIET always, plus MEDLOW and MEDHIGH
            // between them when medEnabled. That gives 4 or 6 speeds, or 8 or 12 objects when
            // control and status are both on.
            if (fanSpeed.BitControlEnabled && fanSpeed.BitStatusEnabled)
            {
                // Speeds are created in a fixed order: LOW, optional MEDLOW, MED, optional
                // MEDHIGH, HIGH, then QUIET. With both flags on and medEnabled true, LOW takes
                // offsets 0 and 1 of this section, MEDLOW 2 and 3, MED 4 and 5, MEDHIGH 6 and 7,
                // HIGH 8 and 9, and QUIET 10 and 11.
                CreateKNXFJObject(unitID, -1, counter++, SIG_KNX_FJ_IU_C_FANSPEED_LOW, false, true, 0, false, false, SIG_KNX_FJ_IU_S_MODE_AUTO, false);
                CreateKNXFJObject(unitID, -1, counter++, SIG_KNX_FJ_IU_S_FANSPEED_LOW, true, true, 0, false, false, -1, false);

                // medEnabled is a separate method parameter, not part of fanSpeed. It is tested
                // both in the value-pair choice above and around these two inner pairs. When it is
                // false, the MED pair follows LOW directly.
                if (medEnabled)
                {
                    CreateKNXFJObject(unitID, -1, counter++, SIG_KNX_FJ_IU_C_FANSPEED_MEDLOW, false, true, 0, false, false, SIG_KNX_FJ_IU_S_MODE_FAN, false);
                    CreateKNXFJObject(unitID, -1, counter++, SIG_KNX_FJ_IU_S_FANSPEED_MEDLOW, true, true, 0, false, false, -1, false);
                }
                CreateKNXFJObject(unitID, -1, counter++, SIG_KNX_FJ_IU_C_FANSPEED_MED, false, true, 0, false, false, 10, false);
                CreateKNXFJObject(unitID, -1, counter++, SIG_KNX_FJ_IU_S_FANSPEED_MED, true, true, 0, false, false, -1, false);

                if (medEnabled)
                {
                    CreateKNXFJObject(unitID, -1, counter++, SIG_KNX_FJ_IU_C_FANSPEED_MEDHIGH, false, true, 0, false, false, SIG_KNX_FJ_IU_C_MODE_DRY, false);
                    CreateKNXFJObject(unitID, -1, counter++, SIG_KNX_FJ_IU_S_FANSPEED_MEDHIGH, true, true, 0, false, false, -1, false);
                }

                // HIGH and QUIET come after the optional MEDHIGH pair, so medEnabled shifts their
                // IDs by four in the paired layout and by two in either single layout. With both
                // flags on, the HIGH control object sits at offset 4 of this section without the
                // MED steps and at offset 8 with them.
                CreateKNXFJObject(unitID, -1, counter++, SIG_KNX_FJ_IU_C_FANSPEED_HIGH, false, true, 0, false, false, SIG_KNX_FJ_IU_C_MODE_AUTO, false);
                CreateKNXFJObject(unitID, -1, counter++, SIG_KNX_FJ_IU_S_FANSPEED_HIGH, true, true, 0, false, false, -1, false);
                CreateKNXFJObject(unitID, -1, counter++, SIG_KNX_FJ_IU_C_FANSPEED_QUIET, false, true, 0, false, false, 9, false);
                CreateKNXFJObject(unitID, -1, counter++, SIG_KNX_FJ_IU_S_FANSPEED_QUIET, true, true, 0, false, false, -1, false);
            }
            else if (fanSpeed.BitControlEnabled)
            {

                // The control-only layout keeps the paired layout's speed order and tenth
                // arguments. Each optional MED step adds one object instead of two, so the section
                // is 4 or 6 objects long.
                CreateKNXFJObject(unitID, -1, counter++, SIG_KNX_FJ_IU_C_FANSPEED_LOW, false, true, 0, false, false, SIG_KNX_FJ_IU_S_MODE_AUTO, false);
                if (medEnabled)
                {
                    CreateKNXFJObject(unitID, -1, counter++, SIG_KNX_FJ_IU_C_FANSPEED_MEDLOW, false, true, 0, false, false, SIG_KNX_FJ_IU_S_MODE_FAN, false);
                }
                CreateKNXFJObject(unitID, -1, counter++, SIG_KNX_FJ_IU_C_FANSPEED_MED, false, true, 0, false, false, 10, false);
                if (medEnabled)
                {
                    CreateKNXFJObject(unitID, -1, counter++, SIG_KNX_FJ_IU_C_FANSPEED_MEDHIGH, false, true, 0, false, false, SIG_KNX_FJ_IU_C_MODE_DRY, false);
                }
                CreateKNXFJObject(unitID, -1, counter++, SIG_KNX_FJ_IU_C_FANSPEED_HIGH, false, true, 0, false, false, SIG_KNX_FJ_IU_C_MODE_AUTO, false);
                CreateKNXFJObject(unitID, -1, counter++, SIG_KNX_FJ_IU_C_FANSPEED_QUIET, false, true, 0, false, false, 9, false);
            }
            else if (fanSpeed.BitStatusEnabled)
            {
                // The status-only layout creates the S_ speed objects in the same order, each
                // passing -1 as the tenth argument, for 4 or 6 objects.
                CreateKNXFJObject(unitID, -1, counter++, SIG_KNX_FJ_IU_S_FANSPEED_LOW, false, true, 0, false, false, -1, false);
                if (medEnabled)
                {
                    CreateKNXFJObject(unitID, -1, counter++, SIG_KNX_FJ_IU_S_FANSPEED_MEDLOW, false, true, 0, false, false, -1, false);
                }
                CreateKNXFJObject(unitID, -1, counter++, SIG_KNX_FJ_IU_S_FANSPEED_MED, true, true, 0, false, false, -1, false);
                if (medEnabled)
                {
                    CreateKNXFJObject(unitID, -1, counter++, SIG_KNX_FJ_IU_S_FANSPEED_MEDHIGH, false, true, 0, false, false, -1, false);
                }
                CreateKNXFJObject(unitID, -1, counter++, SIG_KNX_FJ_IU_S_FANSPEED_HIGH, false, true, 0, false, false, -1, false);
                CreateKNXFJObject(unitID, -1, counter++, SIG_KNX_FJ_IU_S_FANSPEED_QUIET, false, true, 0, false, false, -1, false);
            }
            // Manual/auto pair, created only when the auto option is enabled.
            if (fanSpeed.AutoEnabled)
            {
                // The tenth argument here is SIG_KNX_FJ_IU_C_FANSPEEDMH_SCALE, and the FJ status
                // partner for MANAUTO repeats that same constant. AutoEnabled does not depend on
                // the DPT or the bit flags, so this pair can exist even when no other fan-speed
                // object does.
                CreateKNXFJObject(unitID, -1, counter++, SIG_KNX_FJ_IU_C_FANSPEED_MANAUTO, false, true, 0, false, false, SIG_KNX_FJ_IU_C_FANSPEEDMH_SCALE, false);
                CreateKNXFJObject(unitID, -1, counter++, SIG_KNX_FJ_IU_S_FANSPEED_MANAUTO, true, true, 0, false, false, -1, false);
            }
            // The vane value type chosen here also decides the left-right value pair created
            // further down. Both axes share the same DPT setting.
            if (vanePos.DptValue == DptVanePosition.DPT_VALUE1)
            {
                // Unlike the fan-speed value pair, this choice has no medEnabled variant and uses
                // else-if, so at most one up-down value pair exists. With any other DptValue,
                // neither this pair nor the left-right value pair further down is created.
                CreateKNXFJObject(unitID, -1, counter++, SIG_KNX_FJ_IU_C_VANES_UD_ENUM, false, true, 0, false, false, SIG_KNX_FJ_IU_S_FANSPEEDMH_ENUM, false);
                CreateKNXFJObject(unitID, -1, counter++, SIG_KNX_FJ_IU_S_VANES_UD_ENUM, true, true, 0, false, false, -1, false);
            }
            else if (vanePos.DptValue == DptVanePosition.DPT_SCALING)
            {
                CreateKNXFJObject(unitID, -1, counter++, SIG_KNX_FJ_IU_C_VANES_UD_SCALE, false, true, 0, false, false, SIG_KNX_FJ_IU_S_MODE_DRY, false);
                CreateKNXFJObject(unitID, -1, counter++, SIG_KNX_FJ_IU_S_VANES_UD_SCALE, true, true, 0, false, false, -1, false);
            }
            // The up-down position bits cover POS1 to POS4: 8 objects with both flags on and 4
            // with one. Their tenth arguments (S_MODE_AUTO, C_MODE_AUTO, 10, 3) reappear unchanged
            // on the first four left-right positions below.
            if (vanePos.BitControlEnabled && vanePos.BitStatusEnabled)
            {
                CreateKNXFJObject(unitID, -1, counter++, SIG_KNX_FJ_IU_C_VANES_UD_POS1, false, true, 0, false, false, SIG_KNX_FJ_IU_S_MODE_AUTO, false);
                CreateKNXFJObject(unitID, -1, counter++, SIG_KNX_FJ_IU_S_VANES_UD_POS1, true, true, 0, false, false, -1, false);
                CreateKNXFJObject(unitID, -1, counter++, SIG_KNX_FJ_IU_C_VANES_UD_POS2, false, true, 0, false, false, SIG_KNX_FJ_IU_C_MODE_AUTO, false);
                CreateKNXFJObject(unitID, -1, counter++, SIG_KNX_FJ_IU_S_VANES_UD_POS2, true, true, 0, false, false, -1, false);
                CreateKNXFJObject(unitID, -1, counter++, SIG_KNX_FJ_IU_C_VANES_UD_POS3, false, true, 0, false, false, 10, false);
                CreateKNXFJObject(unitID, -1, counter++, SIG_KNX_FJ_IU_S_VANES_UD_POS3, true, true, 0, false, false, -1, false);
                CreateKNXFJObject(unitID, -1, counter++, SIG_KNX_FJ_IU_C_VANES_UD_POS4, false, true, 0, false, false, 3, false);
                CreateKNXFJObject(unitID, -1, counter++, SIG_KNX_FJ_IU_S_VANES_UD_POS4, true, true, 0, false, false, -1, false);
            }
            else if (vanePos.BitControlEnabled)
            {
                // Control-only gives four objects with the same tenth arguments as the paired
                // layout.
                CreateKNXFJObject(unitID, -1, counter++, SIG_KNX_FJ_IU_C_VANES_UD_POS1, false, true, 0, false, false, SIG_KNX_FJ_IU_S_MODE_AUTO, false);
                CreateKNXFJObject(unitID, -1, counter++, SIG_KNX_FJ_IU_C_VANES_UD_POS2, false, true, 0, false, false, SIG_KNX_FJ_IU_C_MODE_AUTO, false);
                CreateKNXFJObject(unitID, -1, counter++, SIG_KNX_FJ_IU_C_VANES_UD_POS3, false, true, 0, false, false, 10, false);
                CreateKNXFJObject(unitID, -1, counter++, SIG_KNX_FJ_IU_C_VANES_UD_POS4, false, true, 0, false, false, 3, false);
            }
            else if (vanePos.BitStatusEnabled)
            {
                // Status-only gives four objects, each with true as the fifth argument and -1 as
                // the tenth.
                CreateKNXFJObject(unitID, -1, counter++, SIG_KNX_FJ_IU_S_VANES_UD_POS1, true, true, 0, false, false, -1, false);
                CreateKNXFJObject(unitID, -1, counter++, SIG_KNX_FJ_IU_S_VANES_UD_POS2, true, true, 0, false, false, -1, false);
                CreateKNXFJObject(unitID, -1, counter++, SIG_KNX_FJ_IU_S_VANES_UD_POS3, true, true, 0, false, false, -1, false);
                CreateKNXFJObject(unitID, -1, counter++, SIG_KNX_FJ_IU_S_VANES_UD_POS4, true, true, 0, false, false, -1, false);
            }
            // The up-down swing pair is created whatever the vane options are.
            CreateKNXFJObject(unitID, -1, counter++, SIG_KNX_FJ_IU_C_VANES_UD_SWING, false, true, 0, false, false, 0, false);
            // The up-down swing pair sits between the up-down and left-right groups and is always
            // created, so its IDs depend only on how many objects the earlier groups produced.
            // Example: with every flag off and no DPT matched, only the base three come first, and
            // the swing pair takes start+3 and start+4.
            CreateKNXFJObject(unitID, -1, counter++, SIG_KNX_FJ_IU_S_VANES_UD_SWING, true, true, 0, false, false, -1, false);
            // This side uses two separate if statements where the up-down side uses else-if.
            // DptValue can equal only one of the two values, so the outcome is the same: at most
            // one left-right value pair.
            if (vanePos.DptValue == DptVanePosition.DPT_VALUE1)
            {
                CreateKNXFJObject(unitID, -1, counter++, SIG_KNX_FJ_IU_C_VANES_LR_ENUM, false, true, 0, false, false, SIG_KNX_FJ_IU_S_FANSPEED_SCALE, false);
                CreateKNXFJObject(unitID, -1, counter++, SIG_KNX_FJ_IU_S_VANES_LR_ENUM, true, true, 0, false, false, -1, false);
            }
            if (vanePos.DptValue == DptVanePosition.DPT_SCALING)
            {
                CreateKNXFJObject(unitID, -1, counter++, SIG_KNX_FJ_IU_C_VANES_LR_SCALE, false, true, 0, false, false, SIG_KNX_FJ_IU_S_FANSPEED_ENUM, false);
                CreateKNXFJObject(unitID, -1, counter++, SIG_KNX_FJ_IU_S_VANES_LR_SCALE, true, true, 0, false, false, -1, false);
            }
            // The left-right axis has five positions, where up-down has four.
            if (vanePos.BitControlEnabled && vanePos.BitStatusEnabled)
            {
                // Left-right adds POS5, whose control object carries 9 as the tenth argument. This
                // makes the section 10 objects with both flags on and 5 with one.
                CreateKNXFJObject(unitID, -1, counter++, SIG_KNX_FJ_IU_C_VANES_LR_POS1, false, true, 0, false, false, SIG_KNX_FJ_IU_S_MODE_AUTO, false);
                CreateKNXFJObject(unitID, -1, counter++, SIG_KNX_FJ_IU_S_VANES_LR_POS1, true, true, 0, false, false, -1, false);
                CreateKNXFJObject(unitID, -1, counter++, SIG_KNX_FJ_IU_C_VANES_LR_POS2, false, true, 0, false, false, SIG_KNX_FJ_IU_C_MODE_AUTO, false);
                CreateKNXFJObject(unitID, -1, counter++, SIG_KNX_FJ_IU_S_VANES_LR_POS2, true, true, 0, false, false, -1, false);
                CreateKNXFJObject(unitID, -1, counter++, SIG_KNX_FJ_IU_C_VANES_LR_POS3, false, true, 0, false, false, 10, false);
                CreateKNXFJObject(unitID, -1, counter++, SIG_KNX_FJ_IU_S_VANES_LR_POS3, true, true, 0, false, false, -1, false);
                CreateKNXFJObject(unitID, -1, counter++, SIG_KNX_FJ_IU_C_VANES_LR_POS4, false, true, 0, false, false, 3, false);
                CreateKNXFJObject(unitID, -1, counter++, SIG_KNX_FJ_IU_S_VANES_LR_POS4, true, true, 0, false, false, -1, false);
                CreateKNXFJObject(unitID, -1, counter++, SIG_KNX_FJ_IU_C_VANES_LR_POS5, false, true, 0, false, false, 9, false);
                CreateKNXFJObject(unitID, -1, counter++, SIG_KNX_FJ_IU_S_VANES_LR_POS5, true, true, 0, false, false, -1, false);
            }
            else if (vanePos.BitControlEnabled)
            {
                // Control-only gives five objects, POS1 to POS5, with the same tenth arguments as
                // the paired layout.
                CreateKNXFJObject(unitID, -1, counter++, SIG_KNX_FJ_IU_C_VANES_LR_POS1, false, true, 0, false, false, SIG_KNX_FJ_IU_S_MODE_AUTO, false);
                CreateKNXFJObject(unitID, -1, counter++, SIG_KNX_FJ_IU_C_VANES_LR_POS2, false, true, 0, false, false, SIG_KNX_FJ_IU_C_MODE_AUTO, false);
                CreateKNXFJObject(unitID, -1, counter++, SIG_KNX_FJ_IU_C_VANES_LR_POS3, false, true, 0, false, false, 10, false);
                CreateKNXFJObject(unitID, -1, counter++, SIG_KNX_FJ_IU_C_VANES_LR_POS4, false, true, 0, false, false, 3, false);
                CreateKNXFJObject(unitID, -1, counter++, SIG_KNX_FJ_IU_C_VANES_LR_POS5, false, true, 0, false, false, 9, false);
            }
            else if (vanePos.BitStatusEnabled)
            {
                // Status-only gives five objects, each passing -1 as the tenth argument.
                CreateKNXFJObject(unitID, -1, counter++, SIG_KNX_FJ_IU_S_VANES_LR_POS1, true, true, 0, false, false, -1, false);
                CreateKNXFJObject(unitID, -1, counter++, SIG_KNX_FJ_IU_S_VANES_LR_POS2, true, true, 0, false, false, -1, false);
                CreateKNXFJObject(unitID, -1, counter++, SIG_KNX_FJ_IU_S_VANES_LR_POS3, true, true, 0, false, false, -1, false);
                CreateKNXFJObject(unitID, -1, counter++, SIG_KNX_FJ_IU_S_VANES_LR_POS4, true, true, 0, false, false, -1, false);
                CreateKNXFJObject(unitID, -1, counter++, SIG_KNX_FJ_IU_S_VANES_LR_POS5, true, true, 0, false, false, -1, false);
            }
            // The left-right swing pair is created whatever the vane options are.
            CreateKNXFJObject(unitID, -1, counter++, SIG_KNX_FJ_IU_C_VANES_LR_SWING, false, true, 0, false, false, SIG_KNX_FJ_IU_S_FANSPEEDMH_SCALE, false);
            // Example count up to this pair: take DPT_20105 with both mode bit flags, DPT_VALUE1
            // fan without medEnabled and both fan bit flags, AutoEnabled, and DPT_VALUE1 vanes
            // with both vane bit flags. That gives 3+2+10+2+8+2+2+8+2+2+10+2 = 53 objects. With a
            // start of 40, this pair ends at ID 92.
            CreateKNXFJObject(unitID, -1, counter++, SIG_KNX_FJ_IU_S_VANES_LR_SWING, true, true, 0, false, false, -1, false);

            // From here to the consumption block every object is created for every unit, so this
            // tail always has a fixed size apart from the optional KNX ambient-temperature input.
            CreateKNXFJObject(unitID, -1, counter++, SIG_KNX_FJ_IU_C_SETPOINT, false, true, 0, false, false, -1, false);
            // The setpoint pair and the ambient-temperature status object come before the optional
            // bus-supplied input, so their IDs never depend on knxTempSensor.
            CreateKNXFJObject(unitID, -1, counter++, SIG_KNX_FJ_IU_S_SETPOINT, true, true, 0, false, false, -1, false);
            CreateKNXFJObject(unitID, -1, counter++, SIG_KNX_FJ_IU_S_AMBTEMP, true, true, 0, false, false, -1, false);
            // The bus-supplied ambient temperature input exists only when the KNX temperature
            // sensor option is enabled. It adds one object and shifts the IDs after it by one.
            if (knxTempSensor.Enabled)
            {
                CreateKNXFJObject(unitID, -1, counter++, SIG_KNX_FJ_IU_C_KNXAMBTEMP, false, true, 0, false, false, -1, false);
            }
            // From here on, IDs are one higher when knxTempSensor.Enabled is true. Continuing the
            // example that ended at 92, the setpoint and ambient objects take 93 to 95. S_ERROR
            // then takes 96 without the sensor input, or 97 with it.
            CreateKNXFJObject(unitID, -1, counter++, SIG_KNX_FJ_IU_S_ERROR, true, true, 0, false, false, -1, false);
            CreateKNXFJObject(unitID, -1, counter++, SIG_KNX_FJ_IU_S_ERRORCODE, true, true, 0, false, false, -1, false);
            CreateKNXFJObject(unitID, -1, counter++, SIG_KNX_FJ_IU_S_EMERGENCY, true, true, 0, false, false, -1, false);
            CreateKNXFJObject(unitID, -1, counter++, SIG_KNX_FJ_IU_S_FILTERSIGN, true, true, 0, false, false, -1, false);
            // C_FILTERRESET is the only object in this fixed tail that passes a SIG_ constant
            // rather than -1 as the tenth argument.
            CreateKNXFJObject(unitID, -1, counter++, SIG_KNX_FJ_IU_C_FILTERRESET, false, true, 0, false, false, SIG_KNX_FJ_IU_C_FANSPEEDMH_ENUM, false);
            // The remaining five pairs use the paired layout, C_ first and S_ second, with fifth
            // arguments false and then true.
            CreateKNXFJObject(unitID, -1, counter++, SIG_KNX_FJ_IU_C_RC_ALL, false, true, 0, false, false, -1, false);
            CreateKNXFJObject(unitID, -1, counter++, SIG_KNX_FJ_IU_S_RC_ALL, true, true, 0, false, false, -1, false);
            CreateKNXFJObject(unitID, -1, counter++, SIG_KNX_FJ_IU_C_RC_ONOFF, false, true, 0, false, false, -1, false);
            CreateKNXFJObject(unitID, -1, counter++, SIG_KNX_FJ_IU_S_RC_ONOFF, true, true, 0, false, false, -1, false);
            CreateKNXFJObject(unitID, -1, counter++, SIG_KNX_FJ_IU_C_RC_MODE, false, true, 0, false, false, -1, false);
            CreateKNXFJObject(unitID, -1, counter++, SIG_KNX_FJ_IU_S_RC_MODE, true, true, 0, false, false, -1, false);
            CreateKNXFJObject(unitID, -1, counter++, SIG_KNX_FJ_IU_C_RC_SETPOINT, false, true, 0, false, false, -1, false);
            CreateKNXFJObject(unitID, -1, counter++, SIG_KNX_FJ_IU_S_RC_SETPOINT, true, true, 0, false, false, -1, false);
            CreateKNXFJObject(unitID, -1, counter++, SIG_KNX_FJ_IU_C_THERMOSTATOFF, false, true, 0, false, false, -1, false);
            // Without the sensor input, the tail from C_SETPOINT to here is 17 objects; with it,
            // 18.
            CreateKNXFJObject(unitID, -1, counter++, SIG_KNX_FJ_IU_S_THERMOSTATOFF, true, true, 0, false, false, -1, false);
            // Energy-metering objects depend on the gateway-wide consumption settings in
            // mExternal, not on any per-unit parameter.
            if (mExternal.ConsumptionFunc.Enabled)
            {
                // The linked value is set only when the meter works in kWh. Any other unit passes
                // -1.
                int consumptionLinkedSignal = mExternal.ConsumptionFunc.Units == Common_classes.Models.Consumption.MeterUnits.KWH ? SIG_KNX_FJ_IU_C_FANSPEED_LOW : -1;
                // ALL gives three totals (yesterday, today, total). COOL_HEAT_MODES gives the same
                // three for heat and then for cool, six in all. Any other mode creates no
                // consumption objects.
                if (mExternal.ConsumptionFunc.SignalMode == Common_classes.Models.Consumption.MeterSignalMode.ALL)
                {
                    // Consumption objects pass true as the fifth argument like the S_ objects.
                    // They are the only objects in this pass with true there that carry something
                    // other than -1 as the tenth argument.
                    CreateKNXFJObject(unitID, -1, counter++, SIG_KNX_FJ_IU_CONSUM_YESTERDAY, true, true, 0, false, false, consumptionLinkedSignal, false);
                    CreateKNXFJObject(unitID, -1, counter++, SIG_KNX_FJ_IU_CONSUM_TODAY, true, true, 0, false, false, consumptionLinkedSignal, false);
                    CreateKNXFJObject(unitID, -1, counter++, SIG_KNX_FJ_IU_CONSUM_TOTAL, true, true, 0, false, false, consumptionLinkedSignal, false);
                }
                else if (mExternal.ConsumptionFunc.SignalMode == Common_classes.Models.Consumption.MeterSignalMode.COOL_HEAT_MODES)
                {
                    CreateKNXFJObject(unitID, -1, counter++, SIG_KNX_FJ_IU_CONSUM_YESTERDAY_HEAT, true, true, 0, false, false, consumptionLinkedSignal, false);
                    CreateKNXFJObject(unitID, -1, counter++, SIG_KNX_FJ_IU_CONSUM_TODAY_HEAT, true, true, 0, false, false, consumptionLinkedSignal, false);
                    CreateKNXFJObject(unitID, -1, counter++, SIG_KNX_FJ_IU_CONSUM_TOTAL_HEAT, true, true, 0, false, false, consumptionLinkedSignal, false);
                    CreateKNXFJObject(unitID, -1, counter++, SIG_KNX_FJ_IU_CONSUM_YESTERDAY_COOL, true, true, 0, false, false, consumptionLinkedSignal, false);
                    CreateKNXFJObject(unitID, -1, counter++, SIG_KNX_FJ_IU_CONSUM_TODAY_COOL, true, true, 0, false, false, consumptionLinkedSignal, false);
                    CreateKNXFJObject(unitID, -1, counter++, SIG_KNX_FJ_IU_CONSUM_TOTAL_COOL, true, true, 0, false, false, consumptionLinkedSignal, false);
                }
            }
            //Signals to FJ
            if (configID == -1)
            {
                // Reseeding here discards the KNX end value. In append mode, the FJ IDs start at
                // the FJ list's own count, which can differ from the KNX start. For example, 40
                // KNX objects and 38 FJ objects make the KNX run start at 40 and the FJ run start
                // at 38.
                counter = mExternal.FjObjects.Count;
            }
            else
            {
                // With an explicit configID, the FJ run restarts at exactly the KNX start, so
                // matching points of the two passes produce the same ID.
                counter = configID;
            }
            // Arguments are evaluated left to right, so the first parameter gets the current
            // counter and the second gets the same value before the increment. For example, with
            // counter 12 both are 12 and counter becomes 13.
            mExternal.CreateFJObject(counter, counter++, unitID, false, true, true, 0, 0, true, -1, false);
            // The sixth argument is false only for this base object, in line with the false fifth
            // argument given to KNX base signal 1. Objects 0 and 2 pass true in both passes. The
            // seventh and eighth arguments of the base objects are the plain indexes 0, 1 and 2.
            mExternal.CreateFJObject(counter, counter++, unitID, false, true, false, 1, 1, true, -1, false);
            mExternal.CreateFJObject(counter, counter++, unitID, false, true, true, 2, 2, true, -1, false);
            // The branches below follow the same conditions and order as the KNX block above, so
            // both sides get matching sets of objects for the same options.
            if (opMode.OpmodeDpt == BaseDptHvac.DPT_20105)
            {
                // In the operating-mode groups, the seventh argument is 3 for control objects and
                // 4 for status objects. The eighth is the KNX signal index from the same point: 3
                // and 4 here, 5 and 6 for DPT_5X, 7 and 8 for Dpt1100. The sixth argument follows
                // the same split, false for control and true for status.
                mExternal.CreateFJObject(counter, counter++, unitID, false, true, false, 3, 3, true, -1, false);
                // The status object passes 1 as its tenth argument, the same number the KNX
                // control object of this pair received.
                mExternal.CreateFJObject(counter, counter++, unitID, false, true, true, 4, 4, true, 1, true);
            }
            else if (opMode.OpmodeDpt == BaseDptHvac.DPT_5X)
            {
                mExternal.CreateFJObject(counter, counter++, unitID, false, true, false, 3, 5, true, -1, false);
                mExternal.CreateFJObject(counter, counter++, unitID, false, true, true, 4, 6, true, 7, true);
            }
            if (opMode.Dpt1100Enabled)
            {
                mExternal.CreateFJObject(counter, counter++, unitID, false, true, false, 3, 7, true, -1, false);
                mExternal.CreateFJObject(counter, counter++, unitID, false, true, true, 4, 8, true, 8, true);
            }
            if (opMode.Dpt5001Enabled)
            {
                // Both objects of this pair pass false as the sixth argument and -1, false as the
                // last two. This matches the KNX pair for signals 9 and 10, which passes -1 for
                // both.
                mExternal.CreateFJObject(counter, counter++, unitID, false, true, false, SIG_KNX_FJ_IU_S_FANSPEED_HIGH, 9, true, -1, false);
                mExternal.CreateFJObject(counter, counter++, unitID, false, true, false, SIG_KNX_FJ_IU_C_FANSPEED_HIGH, 10, true, -1, false);
            }
            // Control objects pass -1 and false for the last two arguments, and status objects
            // pass a value and true. This pattern holds throughout the FJ block.
            if (opMode.BitControlEnabled && opMode.BitStatusEnabled)
            {
                // In the paired layout, each status object's tenth argument is the value given to
                // the KNX control object of the same mode: 9 for AUTO, SIG_KNX_FJ_IU_C_MODE_AUTO
                // for HEAT, SIG_KNX_FJ_IU_S_MODE_AUTO for COOL, 10 for FAN and 3 for DRY.
                mExternal.CreateFJObject(counter, counter++, unitID, false, true, false, 3, SIG_KNX_FJ_IU_C_MODE_AUTO, true, -1, false);
                mExternal.CreateFJObject(counter, counter++, unitID, false, true, true, 4, SIG_KNX_FJ_IU_S_MODE_AUTO, true, 9, true);
                mExternal.CreateFJObject(counter, counter++, unitID, false, true, false, 3, SIG_KNX_FJ_IU_C_MODE_HEAT, true, -1, false);
                mExternal.CreateFJObject(counter, counter++, unitID, false, true, true, 4, SIG_KNX_FJ_IU_S_MODE_HEAT, true, SIG_KNX_FJ_IU_C_MODE_AUTO, true);
                mExternal.CreateFJObject(counter, counter++, unitID, false, true, false, 3, SIG_KNX_FJ_IU_C_MODE_COOL, true, -1, false);
                mExternal.CreateFJObject(counter, counter++, unitID, false, true, true, 4, SIG_KNX_FJ_IU_S_MODE_COOL, true, SIG_KNX_FJ_IU_S_MODE_AUTO, true);
                mExternal.CreateFJObject(counter, counter++, unitID, false, true, false, 3, SIG_KNX_FJ_IU_C_MODE_FAN, true, -1, false);
                mExternal.CreateFJObject(counter, counter++, unitID, false, true, true, 4, SIG_KNX_FJ_IU_S_MODE_FAN, true, 10, true);
                mExternal.CreateFJObject(counter, counter++, unitID, false, true, false, 3, SIG_KNX_FJ_IU_C_MODE_DRY, true, -1, false);
                mExternal.CreateFJObject(counter, counter++, unitID, false, true, true, 4, SIG_KNX_FJ_IU_S_MODE_DRY, true, 3, true);
            }
            else if (opMode.BitControlEnabled)
            {
                // The control-only FJ layout creates five objects in the KNX mode order, each with
                // seventh argument 3 and sixth argument false.
                mExternal.CreateFJObject(counter, counter++, unitID, false, true, false, 3, SIG_KNX_FJ_IU_C_MODE_AUTO, true, -1, false);
                mExternal.CreateFJObject(counter, counter++, unitID, false, true, false, 3, SIG_KNX_FJ_IU_C_MODE_HEAT, true, -1, false);
                mExternal.CreateFJObject(counter, counter++, unitID, false, true, false, 3, SIG_KNX_FJ_IU_C_MODE_COOL, true, -1, false);
                mExternal.CreateFJObject(counter, counter++, unitID, false, true, false, 3, SIG_KNX_FJ_IU_C_MODE_FAN, true, -1, false);
                mExternal.CreateFJObject(counter, counter++, unitID, false, true, false, 3, SIG_KNX_FJ_IU_C_MODE_DRY, true, -1, false);
            }
            else if (opMode.BitStatusEnabled)
            {
                // The status-only FJ layout keeps the paired layout's tenth arguments, so a status
                // object's settings do not depend on whether control objects exist.
                mExternal.CreateFJObject(counter, counter++, unitID, false, true, true, 4, SIG_KNX_FJ_IU_S_MODE_AUTO, true, 9, true);
                mExternal.CreateFJObject(counter, counter++, unitID, false, true, true, 4, SIG_KNX_FJ_IU_S_MODE_HEAT, true, SIG_KNX_FJ_IU_C_MODE_AUTO, true);
                mExternal.CreateFJObject(counter, counter++, unitID, false, true, true, 4, SIG_KNX_FJ_IU_S_MODE_COOL, true, SIG_KNX_FJ_IU_S_MODE_AUTO, true);
                mExternal.CreateFJObject(counter, counter++, unitID, false, true, true, 4, SIG_KNX_FJ_IU_S_MODE_FAN, true, 10, true);
                mExternal.CreateFJObject(counter, counter++, unitID, false, true, true, 4, SIG_KNX_FJ_IU_S_MODE_DRY, true, 3, true);
            }
            // Fan-speed objects use 5 as the seventh argument for control and 6 for status
            // throughout: in the value pair, the bit objects and the MANAUTO pair.
            if (fanSpeed.DptValue == DptFanSpeed.DPT_VALUE1 && !medEnabled)
            {
                mExternal.CreateFJObject(counter, counter++, unitID, false, true, false, 5, SIG_KNX_FJ_IU_C_FANSPEED_ENUM, true, -1, false);
                mExternal.CreateFJObject(counter, counter++, unitID, false, true, true, 6, SIG_KNX_FJ_IU_S_FANSPEED_ENUM, true, SIG_KNX_FJ_IU_C_MODE_HEAT, true);
            }
            else if (fanSpeed.DptValue == DptFanSpeed.DPT_SCALING && !medEnabled)
            {

                mExternal.CreateFJObject(counter, counter++, unitID, false, true, false, 5, SIG_KNX_FJ_IU_C_FANSPEED_SCALE, true, -1, false);
                mExternal.CreateFJObject(counter, counter++, unitID, false, true, true, 6, SIG_KNX_FJ_IU_S_FANSPEED_SCALE, true, SIG_KNX_FJ_IU_C_MODE_COOL, true);

            }
            else if (fanSpeed.DptValue == DptFanSpeed.DPT_VALUE1 & medEnabled)
            {

                mExternal.CreateFJObject(counter, counter++, unitID, false, true, false, 5, SIG_KNX_FJ_IU_C_FANSPEEDMH_ENUM, true, -1, false);
                mExternal.CreateFJObject(counter, counter++, unitID, false, true, true, 6, SIG_KNX_FJ_IU_S_FANSPEEDMH_ENUM, true, 2, true);

            }
            else if (fanSpeed.DptValue == DptFanSpeed.DPT_SCALING & medEnabled)
            {

                mExternal.CreateFJObject(counter, counter++, unitID, false, true, false, 5, SIG_KNX_FJ_IU_C_FANSPEEDMH_SCALE, true, -1, false);
                mExternal.CreateFJObject(counter, counter++, unitID, false, true, true, 6, SIG_KNX_FJ_IU_S_FANSPEEDMH_SCALE, true, SIG_KNX_FJ_IU_C_MODE_FAN, true);

            }

            // This section follows the KNX speed order. Its status objects repeat the KNX control
            // tenth arguments: S_MODE_AUTO for LOW, S_MODE_FAN for MEDLOW, 10 for MED, C_MODE_DRY
            // for MEDHIGH, C_MODE_AUTO for HIGH and 9 for QUIET.
            if (fanSpeed.BitControlEnabled && fanSpeed.BitStatusEnabled)
            {
                mExternal.CreateFJObject(counter, counter++, unitID, false, true, false, 5, SIG_KNX_FJ_IU_C_FANSPEED_LOW, true, -1, false);
                mExternal.CreateFJObject(counter, counter++, unitID, false, true, true, 6, SIG_KNX_FJ_IU_S_FANSPEED_LOW, true, SIG_KNX_FJ_IU_S_MODE_AUTO, true);
                if (medEnabled)
                {
                    mExternal.CreateFJObject(counter, counter++, unitID, false, true, false, 5, SIG_KNX_FJ_IU_C_FANSPEED_MEDLOW, true, -1, false);
                    mExternal.CreateFJObject(counter, counter++, unitID, false, true, true, 6, SIG_KNX_FJ_IU_S_FANSPEED_MEDLOW, true, SIG_KNX_FJ_IU_S_MODE_FAN, true);
                }
                mExternal.CreateFJObject(counter, counter++, unitID, false, true, false, 5, SIG_KNX_FJ_IU_C_FANSPEED_MED, true, -1, false);
                mExternal.CreateFJObject(counter, counter++, unitID, false, true, true, 6, SIG_KNX_FJ_IU_S_FANSPEED_MED, true, 10, true);
                if (medEnabled)
                {
                    mExternal.CreateFJObject(counter, counter++, unitID, false, true, false, 5, SIG_KNX_FJ_IU_C_FANSPEED_MEDHIGH, true, -1, false);
                    mExternal.CreateFJObject(counter, counter++, unitID, false, true, true, 6, SIG_KNX_FJ_IU_S_FANSPEED_MEDHIGH, true, SIG_KNX_FJ_IU_C_MODE_DRY, true);
                }
                mExternal.CreateFJObject(counter, counter++, unitID, false, true, false, 5, SIG_KNX_FJ_IU_C_FANSPEED_HIGH, true, -1, false);
                mExternal.CreateFJObject(counter, counter++, unitID, false, true, true, 6, SIG_KNX_FJ_IU_S_FANSPEED_HIGH, true, SIG_KNX_FJ_IU_C_MODE_AUTO, true);
                mExternal.CreateFJObject(counter, counter++, unitID, false, true, false, 5, SIG_KNX_FJ_IU_C_FANSPEED_QUIET, true, -1, false);
                mExternal.CreateFJObject(counter, counter++, unitID, false, true, true, 6, SIG_KNX_FJ_IU_S_FANSPEED_QUIET, true, 9, true);
            }
            else if (fanSpeed.BitControlEnabled)
            {
                // In the control-only layout, the optional MEDLOW and MEDHIGH objects are inserted
                // at the same points as in the KNX pass, so both sides hold 4 or 6 objects.
                mExternal.CreateFJObject(counter, counter++, unitID, false, true, false, 5, SIG_KNX_FJ_IU_C_FANSPEED_LOW, true, -1, false);
                if (medEnabled)
                {
                    mExternal.CreateFJObject(counter, counter++, unitID, false, true, false, 5, SIG_KNX_FJ_IU_C_FANSPEED_MEDLOW, true, -1, false);
                }
                mExternal.CreateFJObject(counter, counter++, unitID, false, true, false, 5, SIG_KNX_FJ_IU_C_FANSPEED_MED, true, -1, false);
                if (medEnabled)
                {
                    mExternal.CreateFJObject(counter, counter++, unitID, false, true, false, 5, SIG_KNX_FJ_IU_C_FANSPEED_MEDHIGH, true, -1, false);
                }
                mExternal.CreateFJObject(counter, counter++, unitID, false, true, false, 5, SIG_KNX_FJ_IU_C_FANSPEED_HIGH, true, -1, false);
                mExternal.CreateFJObject(counter, counter++, unitID, false, true, false, 5, SIG_KNX_FJ_IU_C_FANSPEED_QUIET, true, -1, false);
            }
            else if (fanSpeed.BitStatusEnabled)
            {
                // Status-only FJ objects all pass true as the sixth argument and keep the paired
                // layout's tenth arguments.
                mExternal.CreateFJObject(counter, counter++, unitID, false, true, true, 6, SIG_KNX_FJ_IU_S_FANSPEED_LOW, true, SIG_KNX_FJ_IU_S_MODE_AUTO, true);
                if (medEnabled)
                {
                    mExternal.CreateFJObject(counter, counter++, unitID, false, true, true, 6, SIG_KNX_FJ_IU_S_FANSPEED_MEDLOW, true, SIG_KNX_FJ_IU_S_MODE_FAN, true);
                }
                mExternal.CreateFJObject(counter, counter++, unitID, false, true, true, 6, SIG_KNX_FJ_IU_S_FANSPEED_MED, true, 10, true);
                if (medEnabled)
                {
                    mExternal.CreateFJObject(counter, counter++, unitID, false, true, true, 6, SIG_KNX_FJ_IU_S_FANSPEED_MEDHIGH, true, SIG_KNX_FJ_IU_C_MODE_DRY, true);
                }
                mExternal.CreateFJObject(counter, counter++, unitID, false, true, true, 6, SIG_KNX_FJ_IU_S_FANSPEED_HIGH, true, SIG_KNX_FJ_IU_C_MODE_AUTO, true);
                mExternal.CreateFJObject(counter, counter++, unitID, false, true, true, 6, SIG_KNX_FJ_IU_S_FANSPEED_QUIET, true, 9, true);
            }
            // Must stay under the same condition as the KNX manual/auto pair so both sides stay in
            // step.
            if (fanSpeed.AutoEnabled)
            {
                mExternal.CreateFJObject(counter, counter++, unitID, false, true, false, 5, SIG_KNX_FJ_IU_C_FANSPEED_MANAUTO, true, -1, false);
                mExternal.CreateFJObject(counter, counter++, unitID, false, true, true, 6, SIG_KNX_FJ_IU_S_FANSPEED_MANAUTO, true, SIG_KNX_FJ_IU_C_FANSPEEDMH_SCALE, true);
            }
            // Up-down vanes use 7 for control and 8 for status as the seventh argument, and
            // left-right vanes below use 9 and 10. The swing pairs use the same numbers as their
            // axis.
            if (vanePos.DptValue == DptVanePosition.DPT_VALUE1)
            {
                mExternal.CreateFJObject(counter, counter++, unitID, false, true, false, 7, SIG_KNX_FJ_IU_C_VANES_UD_ENUM, true, -1, false);
                mExternal.CreateFJObject(counter, counter++, unitID, false, true, true, 8, SIG_KNX_FJ_IU_S_VANES_UD_ENUM, true, SIG_KNX_FJ_IU_S_FANSPEEDMH_ENUM, true);
            }
            else if (vanePos.DptValue == DptVanePosition.DPT_SCALING)
            {
                mExternal.CreateFJObject(counter, counter++, unitID, false, true, false, 7, SIG_KNX_FJ_IU_C_VANES_UD_SCALE, true, -1, false);
                mExternal.CreateFJObject(counter, counter++, unitID, false, true, true, 8, SIG_KNX_FJ_IU_S_VANES_UD_SCALE, true, SIG_KNX_FJ_IU_C_FANSPEED_ENUM, true);
            }
            if (vanePos.BitControlEnabled && vanePos.BitStatusEnabled)
            {
                // The status objects repeat the KNX up-down control tenth arguments, S_MODE_AUTO,
                // C_MODE_AUTO, 10 and 3. The left-right status objects use the same sequence for
                // POS1 to POS4.
                mExternal.CreateFJObject(counter, counter++, unitID, false, true, false, 7, SIG_KNX_FJ_IU_C_VANES_UD_POS1, true, -1, false);
                mExternal.CreateFJObject(counter, counter++, unitID, false, true, true, 8, SIG_KNX_FJ_IU_S_VANES_UD_POS1, true, SIG_KNX_FJ_IU_S_MODE_AUTO, true);
                mExternal.CreateFJObject(counter, counter++, unitID, false, true, false, 7, SIG_KNX_FJ_IU_C_VANES_UD_POS2, true, -1, false);
                mExternal.CreateFJObject(counter, counter++, unitID, false, true, true, 8, SIG_KNX_FJ_IU_S_VANES_UD_POS2, true, SIG_KNX_FJ_IU_C_MODE_AUTO, true);
                mExternal.CreateFJObject(counter, counter++, unitID, false, true, false, 7, SIG_KNX_FJ_IU_C_VANES_UD_POS3, true, -1, false);
                mExternal.CreateFJObject(counter, counter++, unitID, false, true, true, 8, SIG_KNX_FJ_IU_S_VANES_UD_POS3, true, 10, true);
                mExternal.CreateFJObject(counter, counter++, unitID, false, true, false, 7, SIG_KNX_FJ_IU_C_VANES_UD_POS4, true, -1, false);
                mExternal.CreateFJObject(counter, counter++, unitID, false, true, true, 8, SIG_KNX_FJ_IU_S_VANES_UD_POS4, true, 3, true);
            }
            else if (vanePos.BitControlEnabled)
            {
                // Control-only gives four objects, each with sixth argument false and seventh
                // argument 7.
                mExternal.CreateFJObject(counter, counter++, unitID, false, true, false, 7, SIG_KNX_FJ_IU_C_VANES_UD_POS1, true, -1, false);
                mExternal.CreateFJObject(counter, counter++, unitID, false, true, false, 7, SIG_KNX_FJ_IU_C_VANES_UD_POS2, true, -1, false);
                mExternal.CreateFJObject(counter, counter++, unitID, false, true, false, 7, SIG_KNX_FJ_IU_C_VANES_UD_POS3, true, -1, false);
                mExternal.CreateFJObject(counter, counter++, unitID, false, true, false, 7, SIG_KNX_FJ_IU_C_VANES_UD_POS4, true, -1, false);
            }
            else if (vanePos.BitStatusEnabled)
            {
                // Status-only gives four objects, each with sixth argument true and seventh
                // argument 8, keeping the paired tenth arguments.
                mExternal.CreateFJObject(counter, counter++, unitID, false, true, true, 8, SIG_KNX_FJ_IU_S_VANES_UD_POS1, true, SIG_KNX_FJ_IU_S_MODE_AUTO, true);
                mExternal.CreateFJObject(counter, counter++, unitID, false, true, true, 8, SIG_KNX_FJ_IU_S_VANES_UD_POS2, true, SIG_KNX_FJ_IU_C_MODE_AUTO, true);
                mExternal.CreateFJObject(counter, counter++, unitID, false, true, true, 8, SIG_KNX_FJ_IU_S_VANES_UD_POS3, true, 10, true);
                mExternal.CreateFJObject(counter, counter++, unitID, false, true, true, 8, SIG_KNX_FJ_IU_S_VANES_UD_POS4, true, 3, true);
            }
            mExternal.CreateFJObject(counter, counter++, unitID, false, true, false, 7, SIG_KNX_FJ_IU_C_VANES_UD_SWING, true, -1, false);
            // The up-down swing status object passes 0 as its tenth argument, the value the KNX
            // up-down swing control object received. Like that object, it is created whatever the
            // options are.
            mExternal.CreateFJObject(counter, counter++, unitID, false, true, true, 8, SIG_KNX_FJ_IU_S_VANES_UD_SWING, true, 0, true);
            // This side uses else-if where the KNX pass uses two separate ifs. DptValue can match
            // only one value, so both forms create the same number of objects.
            if (vanePos.DptValue == DptVanePosition.DPT_VALUE1)
            {
                mExternal.CreateFJObject(counter, counter++, unitID, false, true, false, 9, SIG_KNX_FJ_IU_C_VANES_LR_ENUM, true, -1, false);
                mExternal.CreateFJObject(counter, counter++, unitID, false, true, true, 10, SIG_KNX_FJ_IU_S_VANES_LR_ENUM, true, SIG_KNX_FJ_IU_S_FANSPEED_SCALE, true);
            }
            else if (vanePos.DptValue == DptVanePosition.DPT_SCALING)
            {
                mExternal.CreateFJObject(counter, counter++, unitID, false, true, false, 9, SIG_KNX_FJ_IU_C_VANES_LR_SCALE, true, -1, false);
                mExternal.CreateFJObject(counter, counter++, unitID, false, true, true, 10, SIG_KNX_FJ_IU_S_VANES_LR_SCALE, true, SIG_KNX_FJ_IU_C_FANSPEED_SCALE, true);
            }
            if (vanePos.BitControlEnabled && vanePos.BitStatusEnabled)
            {
                // POS5 adds a pair whose status object carries 9 as the tenth argument, matching
                // the KNX left-right POS5 control object. This makes the section 10 objects long
                // when both flags are on.
                mExternal.CreateFJObject(counter, counter++, unitID, false, true, false, 9, SIG_KNX_FJ_IU_C_VANES_LR_POS1, true, -1, false);
                mExternal.CreateFJObject(counter, counter++, unitID, false, true, true, 10, SIG_KNX_FJ_IU_S_VANES_LR_POS1, true, SIG_KNX_FJ_IU_S_MODE_AUTO, true);
                mExternal.CreateFJObject(counter, counter++, unitID, false, true, false, 9, SIG_KNX_FJ_IU_C_VANES_LR_POS2, true, -1, false);
                mExternal.CreateFJObject(counter, counter++, unitID, false, true, true, 10, SIG_KNX_FJ_IU_S_VANES_LR_POS2, true, SIG_KNX_FJ_IU_C_MODE_AUTO, true);
                mExternal.CreateFJObject(counter, counter++, unitID, false, true, false, 9, SIG_KNX_FJ_IU_C_VANES_LR_POS3, true, -1, false);
                mExternal.CreateFJObject(counter, counter++, unitID, false, true, true, 10, SIG_KNX_FJ_IU_S_VANES_LR_POS3, true, 10, true);
                mExternal.CreateFJObject(counter, counter++, unitID, false, true, false, 9, SIG_KNX_FJ_IU_C_VANES_LR_POS4, true, -1, false);
                mExternal.CreateFJObject(counter, counter++, unitID, false, true, true, 10, SIG_KNX_FJ_IU_S_VANES_LR_POS4, true, 3, true);
                mExternal.CreateFJObject(counter, counter++, unitID, false, true, false, 9, SIG_KNX_FJ_IU_C_VANES_LR_POS5, true, -1, false);
                mExternal.CreateFJObject(counter, counter++, unitID, false, true, true, 10, SIG_KNX_FJ_IU_S_VANES_LR_POS5, true, 9, true);
            }
            else if (vanePos.BitControlEnabled)
            {
                // Control-only gives five objects with seventh argument 9 and sixth argument
                // false.
                mExternal.CreateFJObject(counter, counter++, unitID, false, true, false, 9, SIG_KNX_FJ_IU_C_VANES_LR_POS1, true, -1, false);
                mExternal.CreateFJObject(counter, counter++, unitID, false, true, false, 9, SIG_KNX_FJ_IU_C_VANES_LR_POS2, true, -1, false);
                mExternal.CreateFJObject(counter, counter++, unitID, false, true, false, 9, SIG_KNX_FJ_IU_C_VANES_LR_POS3, true, -1, false);
                mExternal.CreateFJObject(counter, counter++, unitID, false, true, false, 9, SIG_KNX_FJ_IU_C_VANES_LR_POS4, true, -1, false);
                mExternal.CreateFJObject(counter, counter++, unitID, false, true, false, 9, SIG_KNX_FJ_IU_C_VANES_LR_POS5, true, -1, false);
            }
            else if (vanePos.BitStatusEnabled)
            {
                // Status-only gives five objects with seventh argument 10, keeping the paired
                // tenth arguments, POS5 included.
                mExternal.CreateFJObject(counter, counter++, unitID, false, true, true, 10, SIG_KNX_FJ_IU_S_VANES_LR_POS1, true, SIG_KNX_FJ_IU_S_MODE_AUTO, true);
                mExternal.CreateFJObject(counter, counter++, unitID, false, true, true, 10, SIG_KNX_FJ_IU_S_VANES_LR_POS2, true, SIG_KNX_FJ_IU_C_MODE_AUTO, true);
                mExternal.CreateFJObject(counter, counter++, unitID, false, true, true, 10, SIG_KNX_FJ_IU_S_VANES_LR_POS3, true, 10, true);
                mExternal.CreateFJObject(counter, counter++, unitID, false, true, true, 10, SIG_KNX_FJ_IU_S_VANES_LR_POS4, true, 3, true);
                mExternal.CreateFJObject(counter, counter++, unitID, false, true, true, 10, SIG_KNX_FJ_IU_S_VANES_LR_POS5, true, 9, true);
            }
            mExternal.CreateFJObject(counter, counter++, unitID, false, true, false, 9, SIG_KNX_FJ_IU_C_VANES_LR_SWING, true, -1, false);
            // The left-right swing status object repeats SIG_KNX_FJ_IU_S_FANSPEEDMH_SCALE, the
            // value the KNX left-right swing control object received.
            mExternal.CreateFJObject(counter, counter++, unitID, false, true, true, 10, SIG_KNX_FJ_IU_S_VANES_LR_SWING, true, SIG_KNX_FJ_IU_S_FANSPEEDMH_SCALE, true);

            // Unconditional FJ objects mirror the unconditional KNX tail above, including the
            // optional ambient-temperature input.
            mExternal.CreateFJObject(counter, counter++, unitID, false, true, false, SIG_KNX_FJ_IU_C_MODE_AUTO, SIG_KNX_FJ_IU_C_SETPOINT, true, -1, false);
            // In this fixed tail, the eighth argument names the same signal as the KNX object
            // created at the same point. The sixth argument is true for S_ signals and false for
            // C_ signals.
            mExternal.CreateFJObject(counter, counter++, unitID, false, true, true, SIG_KNX_FJ_IU_S_MODE_AUTO, SIG_KNX_FJ_IU_S_SETPOINT, true, -1, false);
            mExternal.CreateFJObject(counter, counter++, unitID, false, true, true, SIG_KNX_FJ_IU_C_MODE_HEAT, SIG_KNX_FJ_IU_S_AMBTEMP, true, -1, false);
            // Must use the same condition as the KNX ambient-temperature input so the object
            // counts on both sides match.
            if (knxTempSensor.Enabled)
            {
                mExternal.CreateFJObject(counter, counter++, unitID, false, true, false, SIG_KNX_FJ_IU_C_FANSPEED_QUIET, SIG_KNX_FJ_IU_C_KNXAMBTEMP, true, -1, false);
            }
            // Every object in this fixed tail, status objects included, passes -1 and false as the
            // last two arguments, unlike the status objects of the option groups above.
            mExternal.CreateFJObject(counter, counter++, unitID, false, true, true, SIG_KNX_FJ_IU_C_FANSPEED_ENUM, SIG_KNX_FJ_IU_S_ERROR, true, -1, false);
            mExternal.CreateFJObject(counter, counter++, unitID, false, true, true, SIG_KNX_FJ_IU_S_FANSPEED_ENUM, SIG_KNX_FJ_IU_S_ERRORCODE, true, -1, false);
            mExternal.CreateFJObject(counter, counter++, unitID, false, true, true, SIG_KNX_FJ_IU_S_MODE_DRY, SIG_KNX_FJ_IU_S_EMERGENCY, true, -1, false);
            mExternal.CreateFJObject(counter, counter++, unitID, false, true, true, SIG_KNX_FJ_IU_C_MODE_DRY, SIG_KNX_FJ_IU_S_FILTERSIGN, true, -1, false);
            mExternal.CreateFJObject(counter, counter++, unitID, false, true, false, SIG_KNX_FJ_IU_S_MODE_FAN, SIG_KNX_FJ_IU_C_FILTERRESET, true, -1, false);
            mExternal.CreateFJObject(counter, counter++, unitID, false, true, false, SIG_KNX_FJ_IU_S_FANSPEED_QUIET, SIG_KNX_FJ_IU_C_RC_ALL, true, -1, false);
            mExternal.CreateFJObject(counter, counter++, unitID, false, true, true, SIG_KNX_FJ_IU_S_FANSPEED_QUIET, SIG_KNX_FJ_IU_S_RC_ALL, true, -1, false);
            mExternal.CreateFJObject(counter, counter++, unitID, false, true, false, SIG_KNX_FJ_IU_C_FANSPEED_MANAUTO, SIG_KNX_FJ_IU_C_RC_ONOFF, true, -1, false);
            mExternal.CreateFJObject(counter, counter++, unitID, false, true, true, SIG_KNX_FJ_IU_C_FANSPEED_MANAUTO, SIG_KNX_FJ_IU_S_RC_ONOFF, true, -1, false);
            mExternal.CreateFJObject(counter, counter++, unitID, false, true, false, SIG_KNX_FJ_IU_S_FANSPEED_MANAUTO, SIG_KNX_FJ_IU_C_RC_MODE, true, -1, false);
            mExternal.CreateFJObject(counter, counter++, unitID, false, true, true, SIG_KNX_FJ_IU_S_FANSPEED_MANAUTO, SIG_KNX_FJ_IU_S_RC_MODE, true, -1, false);
            mExternal.CreateFJObject(counter, counter++, unitID, false, true, false, SIG_KNX_FJ_IU_C_VANES_UD_ENUM, SIG_KNX_FJ_IU_C_RC_SETPOINT, true, -1, false);
            mExternal.CreateFJObject(counter, counter++, unitID, false, true, true, SIG_KNX_FJ_IU_C_VANES_UD_ENUM, SIG_KNX_FJ_IU_S_RC_SETPOINT, true, -1, false);
            mExternal.CreateFJObject(counter, counter++, unitID, false, true, false, SIG_KNX_FJ_IU_S_MODE_COOL, SIG_KNX_FJ_IU_C_THERMOSTATOFF, true, -1, false);
            // Without the sensor input this tail is 17 objects, the same length as the KNX tail,
            // so the consumption objects that follow take matching positions.
            mExternal.CreateFJObject(counter, counter++, unitID, false, true, true, SIG_KNX_FJ_IU_C_MODE_FAN, SIG_KNX_FJ_IU_S_THERMOSTATOFF, true, -1, false);
            // The linked value is worked out the same way as on the KNX side: set only for kWh,
            // otherwise -1.
            if (mExternal.ConsumptionFunc.Enabled)
            {
                // This local has the same name as the one in the KNX pass. Each is declared in a
                // separate if block, so C# treats them as independent variables, and each is
                // computed from the current consumption settings.
                int consumptionLinkedSignal = mExternal.ConsumptionFunc.Units == Common_classes.Models.Consumption.MeterUnits.KWH ? SIG_KNX_FJ_IU_C_FANSPEED_LOW : -1;
                if (mExternal.ConsumptionFunc.SignalMode == Common_classes.Models.Consumption.MeterSignalMode.ALL)
                {
                    // FJ consumption objects pass true as both the sixth and last arguments, and
                    // the computed value as the tenth. They are the only tail objects that carry
                    // something other than -1 there. The eighth argument names the consumption
                    // signal from the same KNX point.
                    mExternal.CreateFJObject(counter, counter++, unitID, false, true, true, SIG_KNX_FJ_IU_C_VANES_UD_POS4, SIG_KNX_FJ_IU_CONSUM_YESTERDAY, true, consumptionLinkedSignal, true);
                    mExternal.CreateFJObject(counter, counter++, unitID, false, true, true, SIG_KNX_FJ_IU_S_VANES_UD_POS3, SIG_KNX_FJ_IU_CONSUM_TODAY, true, consumptionLinkedSignal, true);
                    mExternal.CreateFJObject(counter, counter++, unitID, false, true, true, SIG_KNX_FJ_IU_C_VANES_UD_POS3, SIG_KNX_FJ_IU_CONSUM_TOTAL, true, consumptionLinkedSignal, true);
                }
                else if (mExternal.ConsumptionFunc.SignalMode == Common_classes.Models.Consumption.MeterSignalMode.COOL_HEAT_MODES)
                {
                    // COOL_HEAT_MODES gives six objects here, as in the KNX pass. With any other
                    // SignalMode, or with consumption disabled, the method ends after the fixed
                    // tail, and counter is left one past the last FJ ID.
                    mExternal.CreateFJObject(counter, counter++, unitID, false, true, true, SIG_KNX_FJ_IU_C_VANES_UD_POS1, SIG_KNX_FJ_IU_CONSUM_YESTERDAY_HEAT, true, consumptionLinkedSignal, true);
                    mExternal.CreateFJObject(counter, counter++, unitID, false, true, true, SIG_KNX_FJ_IU_S_VANES_UD_SCALE, SIG_KNX_FJ_IU_CONSUM_TODAY_HEAT, true, consumptionLinkedSignal, true);
                    mExternal.CreateFJObject(counter, counter++, unitID, false, true, true, SIG_KNX_FJ_IU_C_VANES_UD_SCALE, SIG_KNX_FJ_IU_CONSUM_TOTAL_HEAT, true, consumptionLinkedSignal, true);
                    mExternal.CreateFJObject(counter, counter++, unitID, false, true, true, SIG_KNX_FJ_IU_S_VANES_UD_POS2, SIG_KNX_FJ_IU_CONSUM_YESTERDAY_COOL, true, consumptionLinkedSignal, true);
                    mExternal.CreateFJObject(counter, counter++, unitID, false, true, true, SIG_KNX_FJ_IU_C_VANES_UD_POS2, SIG_KNX_FJ_IU_CONSUM_TODAY_COOL, true, consumptionLinkedSignal, true);
                    mExternal.CreateFJObject(counter, counter++, unitID, false, true, true, SIG_KNX_FJ_IU_S_VANES_UD_POS1, SIG_KNX_FJ_IU_CONSUM_TOTAL_COOL, true, consumptionLinkedSignal, true);
                }
            }
        }

    }
}
