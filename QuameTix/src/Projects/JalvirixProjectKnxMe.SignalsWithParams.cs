/*
 * Builds every signal object for one controller group by running the same decision tree twice,
 * first through CreateKNXMEObject and then through mExternal.CreateMEObject. The group's Type,
 * FanSpeed count and DualSetPoint flag decide which calls happen. So do the OperatingMode,
 * FanSpeed, VanePosition and TempSensor options, the controller model and the compatibility mode.
 * The order of the calls alone decides each object's ID. Each controller-side call repeats, as its
 * ninth argument, the signal number of the bus-side call at the same position, so the two passes
 * describe one list of paired signals. Any change to a condition or to the call order has to be
 * made the same way in both passes.
 */
using System;
using QuameTix.Common_classes;
using QuameTix.Common_classes.Functionallity.Specific;
using QuameTix.Protocols.KNX;
using QuameTix.Protocols.ME;
using Newtonsoft.Json;

namespace QuameTix.Projects
{
    public partial class JalvirixProjectKnxMe : IntesisProject
    {
        /// <summary>
        /// Builds every object for one group in two passes, first the bus objects and then the
        /// controller-side objects. Which objects exist depends on the group type, the controller
        /// model, the compatibility mode and the user's mode, fan, vane and temperature settings.
        /// Each created object takes the next ID from a running counter.
        /// </summary>
        private void CreateSignalsWithParams(int g50Index, ControllerModel controllerModel, CompatibilityMode compatibility, MeGroup group, OperatingMode opMode, FanSpeed fanSpeed, TempSensor tempSensor, VanePosition vanePos, int configID = -1)
        {
            // With configID -1, numbering continues from the current object count. Otherwise both
            // passes start from the same given configID.
            int cfgID;
            // The start value is read once from mInternal.KnxObjects.Count, and after that only
            // the cfgID++ increments move the counter. For example, with 10 bus objects present
            // and configID -1, the two common objects get 10 and 11 and the next object gets 12.
            // Any other configID is used unchanged, including negative values other than -1.
            if (configID == -1)
                cfgID = mInternal.KnxObjects.Count;
            else
                cfgID = configID;
            // These first two objects are created for every group type, before any type-specific
            // block.
            CreateKNXMEObject(group.Idx, g50Index, 0, cfgID++, false, true, 0, false, false, -1, false);
            // Both common objects are created before any type check, so for every group type they
            // hold the group's first two IDs, start and start + 1. In this pass the fifth argument
            // is false for every C_ signal and true for every S_ signal. The pairs below keep the
            // same false-then-true order as these two objects.
            CreateKNXMEObject(group.Idx, g50Index, 1, cfgID++, true, true, 0, false, false, -1, false);
            //Operation mode
            if (group.Type == MEGroupType.IC || group.Type == MEGroupType.FU)
            {
                //main operation mode
                //status dpt operation mode
                if (opMode.OpmodeDpt == BaseDptHvac.DPT_20105)
                {
                    // Only one of the three operation-mode encodings is created. If OpmodeDpt
                    // matches none of them, no main mode objects exist for the group.
                    CreateKNXMEObject(group.Idx, g50Index, 2, cfgID++, false, true, 0, false, false, 0, false);
                    // Only two objects come from whichever encoding branch matches. For a group
                    // starting at ID 10, the common objects take 10 and 11, this DPT_20105 pair
                    // takes 12 and 13, and the objects after the encoding block begin at 14.
                    CreateKNXMEObject(group.Idx, g50Index, 3, cfgID++, true, true, 0, false, false, -1, false);
                }
                //0-3, legacy dpt
                else if (opMode.OpmodeDpt == BaseDptHvac.DPT_5X)
                {
                    // The DPT_5X pair uses signals 4 and 5 but takes the same two IDs the
                    // DPT_20105 pair would. Switching the encoding therefore changes the signal
                    // numbers of these two objects and leaves the IDs of every later object in the
                    // group unchanged.
                    CreateKNXMEObject(group.Idx, g50Index, 4, cfgID++, false, true, 0, false, false, SIG_KNX_ME_S_SBACK_COOLMODE_IC, false);
                    CreateKNXMEObject(group.Idx, g50Index, 5, cfgID++, true, true, 0, false, false, -1, false);
                }
                else if (opMode.OpmodeDpt == BaseDptHvac.DPT_5X_LEG_ME)
                {
                    // If OpmodeDpt matches none of the three tested values, no encoding pair is
                    // created, and every later ID of the group is two lower than with any of the
                    // three encodings. The controller pass repeats the same three tests, so both
                    // passes lose the same two positions.
                    CreateKNXMEObject(group.Idx, g50Index, 6, cfgID++, false, true, 0, false, false, SIG_KNX_ME_S_AUTOMODE_LS, false);
                    CreateKNXMEObject(group.Idx, g50Index, 7, cfgID++, true, true, 0, false, false, -1, false);
                }
                //simple mode
                if (opMode.Dpt1100Enabled)
                {
                    // The simple and preset tests are separate ifs, not part of the encoding
                    // else-if chain. A group can therefore carry an encoding pair, a simple pair
                    // and a preset pair at once, six objects, or any subset of them. Each enabled
                    // option adds exactly two IDs.
                    CreateKNXMEObject(group.Idx, g50Index, 8, cfgID++, false, true, 0, false, false, 5, false);
                    CreateKNXMEObject(group.Idx, g50Index, 9, cfgID++, true, true, 0, false, false, -1, false);
                }
                //preset mode
                if (opMode.Dpt5001Enabled)
                {
                    // Both preset objects pass false as the fifth argument, the value used for C_
                    // signals elsewhere in this pass. The controller pass keeps that by passing
                    // false as its seventh argument for both, and it repeats signals 10 and 11 as
                    // its ninth argument.
                    CreateKNXMEObject(group.Idx, g50Index, 10, cfgID++, false, true, 0, false, false, -1, false);
                    CreateKNXMEObject(group.Idx, g50Index, 11, cfgID++, false, true, 0, false, false, -1, false);
                }

                //binary op mode
                if (opMode.BitControlEnabled && opMode.BitStatusEnabled)
                {
                    // The two bit flags form a three-way choice, tested in this order. Both flags
                    // give ten objects as five control-then-status pairs, control only gives the
                    // five control objects, status only gives the five status objects, and neither
                    // flag gives none. Because the combined case is tested first, a group with
                    // both flags never reaches the control-only branch.
                    CreateKNXMEObject(group.Idx, g50Index, 12, cfgID++, false, true, 0, false, false, 6, false);
                    CreateKNXMEObject(group.Idx, g50Index, 13, cfgID++, true, true, 0, false, false, -1, false);
                    CreateKNXMEObject(group.Idx, g50Index, 14, cfgID++, false, true, 0, false, false, 7, false);
                    // From this object on, the signals are SIG_ constants rather than plain
                    // numbers. The call pattern does not change: each status object passes true as
                    // the fifth argument and -1 as the tenth.
                    CreateKNXMEObject(group.Idx, g50Index, SIG_KNX_ME_S_HEATMODE_IC, cfgID++, true, true, 0, false, false, -1, false);
                    CreateKNXMEObject(group.Idx, g50Index, SIG_KNX_ME_C_COOLMODE_IC, cfgID++, false, true, 0, false, false, 8, false);
                    CreateKNXMEObject(group.Idx, g50Index, SIG_KNX_ME_S_COOLMODE_IC, cfgID++, true, true, 0, false, false, -1, false);
                    CreateKNXMEObject(group.Idx, g50Index, SIG_KNX_ME_C_FANMODE_IC, cfgID++, false, true, 0, false, false, 9, false);
                    CreateKNXMEObject(group.Idx, g50Index, SIG_KNX_ME_S_FANMODE_IC, cfgID++, true, true, 0, false, false, -1, false);
                    CreateKNXMEObject(group.Idx, g50Index, SIG_KNX_ME_C_DRYMODE_IC, cfgID++, false, true, 0, false, false, 10, false);
                    CreateKNXMEObject(group.Idx, g50Index, SIG_KNX_ME_S_DRYMODE_IC, cfgID++, true, true, 0, false, false, -1, false);
                }
                //controll only
                else if (opMode.BitControlEnabled)
                {
                    // These control objects keep the same signals and the tenth arguments 6, 7, 8,
                    // 9 and 10 of the combined branch, but take five consecutive IDs instead of
                    // ten. The IDs of all later objects in the group therefore depend on which bit
                    // flags are set.
                    CreateKNXMEObject(group.Idx, g50Index, 12, cfgID++, false, true, 0, false, false, 6, false);
                    CreateKNXMEObject(group.Idx, g50Index, 14, cfgID++, false, true, 0, false, false, 7, false);
                    CreateKNXMEObject(group.Idx, g50Index, SIG_KNX_ME_C_COOLMODE_IC, cfgID++, false, true, 0, false, false, 8, false);
                    CreateKNXMEObject(group.Idx, g50Index, SIG_KNX_ME_C_FANMODE_IC, cfgID++, false, true, 0, false, false, 9, false);
                    CreateKNXMEObject(group.Idx, g50Index, SIG_KNX_ME_C_DRYMODE_IC, cfgID++, false, true, 0, false, false, 10, false);
                }
                //status only
                else if (opMode.BitStatusEnabled)
                {
                    // Status only gives five objects, each with true as the fifth argument and -1
                    // as the tenth, the same as the status halves of the combined branch.
                    CreateKNXMEObject(group.Idx, g50Index, 13, cfgID++, true, true, 0, false, false, -1, false);
                    CreateKNXMEObject(group.Idx, g50Index, SIG_KNX_ME_S_HEATMODE_IC, cfgID++, true, true, 0, false, false, -1, false);
                    CreateKNXMEObject(group.Idx, g50Index, SIG_KNX_ME_S_COOLMODE_IC, cfgID++, true, true, 0, false, false, -1, false);
                    CreateKNXMEObject(group.Idx, g50Index, SIG_KNX_ME_S_FANMODE_IC, cfgID++, true, true, 0, false, false, -1, false);
                    CreateKNXMEObject(group.Idx, g50Index, SIG_KNX_ME_S_DRYMODE_IC, cfgID++, true, true, 0, false, false, -1, false);
                }
                // The two auto heat and auto cool status objects are created for every IU and FU
                // group, whatever the bit settings.
                CreateKNXMEObject(group.Idx, g50Index, SIG_KNX_ME_S_AUTOHEATMODE_IC, cfgID++, true, true, 0, false, false, -1, false);
                // Worked count for an IC group starting at 10 with DPT_20105, both bit flags and
                // no simple, preset or setback option. The common objects take 10 and 11, the
                // encoding pair 12 and 13, the bit objects 14 to 23, the auto heat status 24, and
                // this auto cool status 25.
                CreateKNXMEObject(group.Idx, g50Index, SIG_KNX_ME_S_AUTOCOOLMODE_IC, cfgID++, true, true, 0, false, false, -1, false);

                //setback
                if (opMode.EnableSetback)
                {
                    // Setback mode objects need both the setback option and an AE_200 or EB_50GU
                    // controller. With any other model the option has no effect here.
                    if (controllerModel == ControllerModel.AE_200 || controllerModel == ControllerModel.EB_50GU)
                    {
                        // When these four are skipped, every later object of the group takes an ID
                        // four lower than it would with setback enabled on an AE_200 or EB_50GU
                        // controller.
                        CreateKNXMEObject(group.Idx, g50Index, SIG_KNX_ME_C_SBACKMODE_IC, cfgID++, false, true, 0, false, false, 13, false);
                        CreateKNXMEObject(group.Idx, g50Index, SIG_KNX_ME_S_SBACKMODE_IC, cfgID++, true, true, 0, false, false, -1, false);
                        CreateKNXMEObject(group.Idx, g50Index, SIG_KNX_ME_S_SBACK_HEATMODE_IC, cfgID++, true, true, 0, false, false, -1, false);
                        CreateKNXMEObject(group.Idx, g50Index, SIG_KNX_ME_S_SBACK_COOLMODE_IC, cfgID++, true, true, 0, false, false, -1, false);
                    }
                }
            }
            //LC group
            if (group.Type == MEGroupType.LC)
            {
                // LC groups skip the IC/FU mode section, so OpmodeDpt, Dpt1100Enabled,
                // Dpt5001Enabled and the auto heat and auto cool objects never apply to them.
                // Their mode pair is always created and directly follows the common objects, for
                // example with IDs 12 and 13 for a group starting at 10.
                CreateKNXMEObject(group.Idx, g50Index, SIG_KNX_ME_C_MODE_LS, cfgID++, false, true, 0, false, false, -1, false);
                CreateKNXMEObject(group.Idx, g50Index, SIG_KNX_ME_S_MODE_LS, cfgID++, true, true, 0, false, false, -1, false);
                if (opMode.BitControlEnabled && opMode.BitStatusEnabled)
                {
                    // The same operation-mode bit flags choose among three LC mode pairs. Both
                    // flags give six objects, control only three, status only three, and neither
                    // flag none.
                    CreateKNXMEObject(group.Idx, g50Index, SIG_KNX_ME_C_AUTOMODE_LS, cfgID++, false, true, 0, false, false, 6, false);
                    CreateKNXMEObject(group.Idx, g50Index, SIG_KNX_ME_S_AUTOMODE_LS, cfgID++, true, true, 0, false, false, -1, false);
                    CreateKNXMEObject(group.Idx, g50Index, SIG_KNX_ME_C_RECOVMODE_LS, cfgID++, false, true, 0, false, false, 7, false);
                    CreateKNXMEObject(group.Idx, g50Index, SIG_KNX_ME_S_RECOVMODE_LS, cfgID++, true, true, 0, false, false, -1, false);
                    CreateKNXMEObject(group.Idx, g50Index, SIG_KNX_ME_C_BYPASSMODE_LS, cfgID++, false, true, 0, false, false, 10, false);
                    CreateKNXMEObject(group.Idx, g50Index, SIG_KNX_ME_S_BYPASSMODE_LS, cfgID++, true, true, 0, false, false, -1, false);
                }
                //controll only
                else if (opMode.BitControlEnabled)
                {
                    // Control only keeps the tenth arguments 6, 7 and 10 of the combined branch
                    // and takes three consecutive IDs.
                    CreateKNXMEObject(group.Idx, g50Index, SIG_KNX_ME_C_AUTOMODE_LS, cfgID++, false, true, 0, false, false, 6, false);
                    CreateKNXMEObject(group.Idx, g50Index, SIG_KNX_ME_C_RECOVMODE_LS, cfgID++, false, true, 0, false, false, 7, false);
                    CreateKNXMEObject(group.Idx, g50Index, SIG_KNX_ME_C_BYPASSMODE_LS, cfgID++, false, true, 0, false, false, 10, false);

                }
                //status only
                else if (opMode.BitStatusEnabled)
                {
                    CreateKNXMEObject(group.Idx, g50Index, SIG_KNX_ME_S_AUTOMODE_LS, cfgID++, true, true, 0, false, false, -1, false);
                    CreateKNXMEObject(group.Idx, g50Index, SIG_KNX_ME_S_RECOVMODE_LS, cfgID++, true, true, 0, false, false, -1, false);
                    CreateKNXMEObject(group.Idx, g50Index, SIG_KNX_ME_S_BYPASSMODE_LS, cfgID++, true, true, 0, false, false, -1, false);
                }
            }

            //ATW group

            if (group.Type == MEGroupType.BU || group.Type == MEGroupType.WH || group.Type == MEGroupType.CEH)
            {
                // BU, WH and CEH share this block. Their mode pair is always created, and then the
                // operation-mode bit flags choose among five pairs: ten objects with both flags,
                // five with control only and five with status only.
                CreateKNXMEObject(group.Idx, g50Index, SIG_KNX_ME_C_MODE_ATW, cfgID++, false, true, 0, false, false, -1, false);
                CreateKNXMEObject(group.Idx, g50Index, SIG_KNX_ME_S_MODE_ATW, cfgID++, true, true, 0, false, false, -1, false);
                if (opMode.BitControlEnabled && opMode.BitStatusEnabled)
                {
                    CreateKNXMEObject(group.Idx, g50Index, SIG_KNX_ME_C_HWATERMODE_ATW, cfgID++, false, true, 0, false, false, 6, false);
                    CreateKNXMEObject(group.Idx, g50Index, SIG_KNX_ME_S_HWATERMODE_ATW, cfgID++, true, true, 0, false, false, -1, false);
                    CreateKNXMEObject(group.Idx, g50Index, SIG_KNX_ME_C_HEATMODE_ATW, cfgID++, false, true, 0, false, false, 7, false);
                    CreateKNXMEObject(group.Idx, g50Index, SIG_KNX_ME_S_HEATMODE_ATW, cfgID++, true, true, 0, false, false, -1, false);
                    CreateKNXMEObject(group.Idx, g50Index, SIG_KNX_ME_C_COOLMODE_ATW, cfgID++, false, true, 0, false, false, 8, false);
                    CreateKNXMEObject(group.Idx, g50Index, SIG_KNX_ME_S_COOLMODE_ATW, cfgID++, true, true, 0, false, false, -1, false);
                    // IDs follow call order, so the ECOMODE pair takes lower IDs than the
                    // FREEZEMODE pair even though its tenth argument, 10, is higher than the
                    // freeze value, 9. The controller pass also creates eco before freeze, which
                    // keeps the two passes aligned.
                    CreateKNXMEObject(group.Idx, g50Index, SIG_KNX_ME_C_ECOMODE_ATW, cfgID++, false, true, 0, false, false, 10, false);
                    CreateKNXMEObject(group.Idx, g50Index, SIG_KNX_ME_S_ECOMODE_ATW, cfgID++, true, true, 0, false, false, -1, false);
                    CreateKNXMEObject(group.Idx, g50Index, SIG_KNX_ME_C_FREEZEMODE_ATW, cfgID++, false, true, 0, false, false, 9, false);
                    CreateKNXMEObject(group.Idx, g50Index, SIG_KNX_ME_S_FREEZEMODE_ATW, cfgID++, true, true, 0, false, false, -1, false);
                }
                //controll only
                else if (opMode.BitControlEnabled)
                {
                    // Control only: five objects, with tenth arguments 6, 7, 8, 10 and 9 in call
                    // order.
                    CreateKNXMEObject(group.Idx, g50Index, SIG_KNX_ME_C_HWATERMODE_ATW, cfgID++, false, true, 0, false, false, 6, false);
                    CreateKNXMEObject(group.Idx, g50Index, SIG_KNX_ME_C_HEATMODE_ATW, cfgID++, false, true, 0, false, false, 7, false);
                    CreateKNXMEObject(group.Idx, g50Index, SIG_KNX_ME_C_COOLMODE_ATW, cfgID++, false, true, 0, false, false, 8, false);
                    CreateKNXMEObject(group.Idx, g50Index, SIG_KNX_ME_C_ECOMODE_ATW, cfgID++, false, true, 0, false, false, 10, false);
                    CreateKNXMEObject(group.Idx, g50Index, SIG_KNX_ME_C_FREEZEMODE_ATW, cfgID++, false, true, 0, false, false, 9, false);

                }
                //status only
                else if (opMode.BitStatusEnabled)
                {
                    // Status only: five objects, each with -1 as the tenth argument.
                    CreateKNXMEObject(group.Idx, g50Index, SIG_KNX_ME_S_HWATERMODE_ATW, cfgID++, true, true, 0, false, false, -1, false);
                    CreateKNXMEObject(group.Idx, g50Index, SIG_KNX_ME_S_HEATMODE_ATW, cfgID++, true, true, 0, false, false, -1, false);
                    CreateKNXMEObject(group.Idx, g50Index, SIG_KNX_ME_S_COOLMODE_ATW, cfgID++, true, true, 0, false, false, -1, false);
                    CreateKNXMEObject(group.Idx, g50Index, SIG_KNX_ME_S_ECOMODE_ATW, cfgID++, true, true, 0, false, false, -1, false);
                    CreateKNXMEObject(group.Idx, g50Index, SIG_KNX_ME_S_FREEZEMODE_ATW, cfgID++, true, true, 0, false, false, -1, false);
                }
            }

            //Fan speed
            if (group.Type == MEGroupType.IC || group.Type == MEGroupType.LC || group.Type == MEGroupType.FU)
            {
                //enum DPT
                if (fanSpeed.DptValue == DptFanSpeed.DPT_VALUE1)
                {
                    // An enum fan object is created only for 2, 3 or 4 speeds. Any other FanSpeed
                    // value leaves the enum or scale choice without an object.
                    if (group.FanSpeed == 4)
                    {
                        // The enum and scaling choices sit in an else-if on fanSpeed.DptValue, so
                        // at most one applies. Inside each, the tests are equalities on
                        // group.FanSpeed, so FanSpeed 4 creates only the ENUM4 pair and never
                        // ENUM3 or ENUM2 as well. Fan objects are built for IC, LC and FU groups,
                        // never for BU, WH or CEH.
                        CreateKNXMEObject(group.Idx, g50Index, SIG_KNX_ME_C_FANSPEED_ENUM4, cfgID++, false, true, 0, false, false, 1, false);
                        CreateKNXMEObject(group.Idx, g50Index, SIG_KNX_ME_S_FANSPEED_ENUM4, cfgID++, true, true, 0, false, false, -1, false);
                    }
                    else if (group.FanSpeed == 3)
                    {
                        CreateKNXMEObject(group.Idx, g50Index, SIG_KNX_ME_C_FANSPEED_ENUM3, cfgID++, false, true, 0, false, false, 1, false);
                        CreateKNXMEObject(group.Idx, g50Index, SIG_KNX_ME_S_FANSPEED_ENUM3, cfgID++, true, true, 0, false, false, -1, false);
                    }
                    else if (group.FanSpeed == 2)
                    {
                        CreateKNXMEObject(group.Idx, g50Index, SIG_KNX_ME_C_FANSPEED_ENUM2, cfgID++, false, true, 0, false, false, 1, false);
                        CreateKNXMEObject(group.Idx, g50Index, SIG_KNX_ME_S_FANSPEED_ENUM2, cfgID++, true, true, 0, false, false, -1, false);
                    }
                }
                //scale dpt
                else if (fanSpeed.DptValue == DptFanSpeed.DPT_SCALING)
                {
                    if (group.FanSpeed == 4)
                    {
                        // The scaling control objects pass SIG_ constants as the tenth argument,
                        // where the enum control objects pass 1. Either way the pair takes two
                        // IDs, so for FanSpeed 2, 3 or 4 the choice of DPT does not shift later
                        // IDs.
                        CreateKNXMEObject(group.Idx, g50Index, SIG_KNX_ME_C_FANSPEED_SCALE4, cfgID++, false, true, 0, false, false, SIG_KNX_ME_C_COOLMODE_IC, false);
                        CreateKNXMEObject(group.Idx, g50Index, SIG_KNX_ME_S_FANSPEED_SCALE4, cfgID++, true, true, 0, false, false, -1, false);
                    }
                    else if (group.FanSpeed == 3)
                    {
                        CreateKNXMEObject(group.Idx, g50Index, SIG_KNX_ME_C_FANSPEED_SCALE3, cfgID++, false, true, 0, false, false, SIG_KNX_ME_C_FANMODE_IC, false);
                        CreateKNXMEObject(group.Idx, g50Index, SIG_KNX_ME_S_FANSPEED_SCALE3, cfgID++, true, true, 0, false, false, -1, false);
                    }
                    else if (group.FanSpeed == 2)
                    {
                        CreateKNXMEObject(group.Idx, g50Index, SIG_KNX_ME_C_FANSPEED_SCALE2, cfgID++, false, true, 0, false, false, SIG_KNX_ME_C_DRYMODE_IC, false);
                        CreateKNXMEObject(group.Idx, g50Index, SIG_KNX_ME_S_FANSPEED_SCALE2, cfgID++, true, true, 0, false, false, -1, false);
                    }
                }

                //binary control/status
                if (fanSpeed.BitControlEnabled && fanSpeed.BitStatusEnabled)
                {
                    // The binary speed objects grow with the speed count. For example, FanSpeed 3
                    // gives speeds 1, 2 and 3, and FanSpeed 1 or less gives none.
                    if (group.FanSpeed > 1)
                    {
                        // The speed tests are separate ifs, so they add up. FanSpeed 4 passes all
                        // three and creates eight objects: speed 1 control and status, speed 2
                        // control and status, then the speed 3 and speed 4 pairs. The control
                        // tenth arguments are 7, 10, 9 and 8 for speeds 1 to 4.
                        CreateKNXMEObject(group.Idx, g50Index, SIG_KNX_ME_C_FANSPEED_1, cfgID++, false, true, 0, false, false, 7, false);
                        CreateKNXMEObject(group.Idx, g50Index, SIG_KNX_ME_S_FANSPEED_1, cfgID++, true, true, 0, false, false, -1, false);
                        CreateKNXMEObject(group.Idx, g50Index, SIG_KNX_ME_C_FANSPEED_2, cfgID++, false, true, 0, false, false, 10, false);
                        CreateKNXMEObject(group.Idx, g50Index, SIG_KNX_ME_S_FANSPEED_2, cfgID++, true, true, 0, false, false, -1, false);
                    }

                    if (group.FanSpeed > 2)
                    {
                        CreateKNXMEObject(group.Idx, g50Index, SIG_KNX_ME_C_FANSPEED_3, cfgID++, false, true, 0, false, false, 9, false);
                        CreateKNXMEObject(group.Idx, g50Index, SIG_KNX_ME_S_FANSPEED_3, cfgID++, true, true, 0, false, false, -1, false);
                    }


                    if (group.FanSpeed > 3)
                    {
                        CreateKNXMEObject(group.Idx, g50Index, SIG_KNX_ME_C_FANSPEED_4, cfgID++, false, true, 0, false, false, 8, false);
                        CreateKNXMEObject(group.Idx, g50Index, SIG_KNX_ME_S_FANSPEED_4, cfgID++, true, true, 0, false, false, -1, false);
                    }
                }
                //binary control only
                else if (fanSpeed.BitControlEnabled)
                {
                    // Control only: FanSpeed 2 gives two objects, 3 gives three and 4 gives four,
                    // with the same tenth argument per speed as in the combined branch.
                    if (group.FanSpeed > 1)
                    {
                        CreateKNXMEObject(group.Idx, g50Index, SIG_KNX_ME_C_FANSPEED_1, cfgID++, false, true, 0, false, false, 7, false);
                        CreateKNXMEObject(group.Idx, g50Index, SIG_KNX_ME_C_FANSPEED_2, cfgID++, false, true, 0, false, false, 10, false);
                    }


                    if (group.FanSpeed > 2)
                    {
                        CreateKNXMEObject(group.Idx, g50Index, SIG_KNX_ME_C_FANSPEED_3, cfgID++, false, true, 0, false, false, 9, false);
                    }


                    if (group.FanSpeed > 3)
                    {
                        CreateKNXMEObject(group.Idx, g50Index, SIG_KNX_ME_C_FANSPEED_4, cfgID++, false, true, 0, false, false, 8, false);
                    }

                }
                //binary status only
                else if (fanSpeed.BitStatusEnabled)
                {
                    // Status only matches the control-only counts, one status object per speed,
                    // each with -1 as the tenth argument.
                    if (group.FanSpeed > 1)
                    {
                        CreateKNXMEObject(group.Idx, g50Index, SIG_KNX_ME_S_FANSPEED_1, cfgID++, true, true, 0, false, false, -1, false);
                        CreateKNXMEObject(group.Idx, g50Index, SIG_KNX_ME_S_FANSPEED_2, cfgID++, true, true, 0, false, false, -1, false);
                    }

                    if (group.FanSpeed > 2)
                    {
                        CreateKNXMEObject(group.Idx, g50Index, SIG_KNX_ME_S_FANSPEED_3, cfgID++, true, true, 0, false, false, -1, false);

                    }


                    if (group.FanSpeed > 3)
                    {
                        CreateKNXMEObject(group.Idx, g50Index, SIG_KNX_ME_S_FANSPEED_4, cfgID++, true, true, 0, false, false, -1, false);
                    }
                }

                //Auto speed
                if (fanSpeed.AutoEnabled && group.FanSpeed != 0)
                {
                    // The FanSpeed != 0 test is weaker than the binary tests. A group with
                    // FanSpeed 1 and AutoEnabled gets this auto pair even though it gets no enum,
                    // scaling or binary speed objects. Any nonzero value passes, including values
                    // above 4.
                    CreateKNXMEObject(group.Idx, g50Index, SIG_KNX_ME_C_FANSPEED_AUTO, cfgID++, false, true, 0, false, false, 3, false);
                    CreateKNXMEObject(group.Idx, g50Index, SIG_KNX_ME_S_FANSPEED_AUTO, cfgID++, true, true, 0, false, false, -1, false);
                }

            }

            //Vane position
            if (group.Type == MEGroupType.IC)
            {

                if (vanePos.DptValue == DptVanePosition.DPT_VALUE1)
                {
                    // Vane objects exist only for IC groups, so FU and LC groups get fan objects
                    // but no vane objects. DptValue selects either the enum pair or the scaling
                    // pair, never both, and any other value creates neither.
                    CreateKNXMEObject(group.Idx, g50Index, SIG_KNX_ME_C_VANEPOS_ENUM, cfgID++, false, true, 0, false, false, 2, false);
                    CreateKNXMEObject(group.Idx, g50Index, SIG_KNX_ME_S_VANEPOS_ENUM, cfgID++, true, true, 0, false, false, -1, false);
                }
                //scale dpt
                else if (vanePos.DptValue == DptVanePosition.DPT_SCALING)
                {
                    CreateKNXMEObject(group.Idx, g50Index, SIG_KNX_ME_C_VANEPOS_SCALE, cfgID++, false, true, 0, false, false, SIG_KNX_ME_S_AUTOHEATMODE_IC, false);
                    CreateKNXMEObject(group.Idx, g50Index, SIG_KNX_ME_S_VANEPOS_SCALE, cfgID++, true, true, 0, false, false, -1, false);
                }

                //Auto position
                if (vanePos.AutoEnabled)
                {
                    // AutoEnabled is read twice: here for the auto position pair, and again after
                    // the binary objects for the swing pair. Enabling it adds four objects in two
                    // pairs separated by the binary position objects, not four consecutive IDs.
                    CreateKNXMEObject(group.Idx, g50Index, SIG_KNX_ME_C_VANEPOS_AUTO, cfgID++, false, true, 0, false, false, 3, false);
                    CreateKNXMEObject(group.Idx, g50Index, SIG_KNX_ME_S_VANEPOS_AUTO, cfgID++, true, true, 0, false, false, -1, false);
                }

                //binary control/status
                if (vanePos.BitControlEnabled && vanePos.BitStatusEnabled)
                {
                    // Unlike the fan binary block, no count limits these objects. Both flags
                    // always give the five positions HORIZ, POS2, POS3, POS4 and VERT as ten
                    // objects, control before status for each.
                    CreateKNXMEObject(group.Idx, g50Index, SIG_KNX_ME_C_VANEPOS_HORIZ, cfgID++, false, true, 0, false, false, 7, false);
                    CreateKNXMEObject(group.Idx, g50Index, SIG_KNX_ME_S_VANEPOS_HORIZ, cfgID++, true, true, 0, false, false, -1, false);
                    CreateKNXMEObject(group.Idx, g50Index, SIG_KNX_ME_C_VANEPOS_POS2, cfgID++, false, true, 0, false, false, 10, false);
                    CreateKNXMEObject(group.Idx, g50Index, SIG_KNX_ME_S_VANEPOS_POS2, cfgID++, true, true, 0, false, false, -1, false);
                    CreateKNXMEObject(group.Idx, g50Index, SIG_KNX_ME_C_VANEPOS_POS3, cfgID++, false, true, 0, false, false, 9, false);
                    CreateKNXMEObject(group.Idx, g50Index, SIG_KNX_ME_S_VANEPOS_POS3, cfgID++, true, true, 0, false, false, -1, false);
                    CreateKNXMEObject(group.Idx, g50Index, SIG_KNX_ME_C_VANEPOS_POS4, cfgID++, false, true, 0, false, false, 8, false);
                    CreateKNXMEObject(group.Idx, g50Index, SIG_KNX_ME_S_VANEPOS_POS4, cfgID++, true, true, 0, false, false, -1, false);
                    CreateKNXMEObject(group.Idx, g50Index, SIG_KNX_ME_C_VANEPOS_VERT, cfgID++, false, true, 0, false, false, SIG_KNX_ME_C_SBACKMODE_IC, false);
                    CreateKNXMEObject(group.Idx, g50Index, SIG_KNX_ME_S_VANEPOS_VERT, cfgID++, true, true, 0, false, false, -1, false);

                }
                //binary control only
                else if (vanePos.BitControlEnabled)
                {
                    // Control only: five consecutive objects with the same tenth arguments as in
                    // the combined branch.
                    CreateKNXMEObject(group.Idx, g50Index, SIG_KNX_ME_C_VANEPOS_HORIZ, cfgID++, false, true, 0, false, false, 7, false);
                    CreateKNXMEObject(group.Idx, g50Index, SIG_KNX_ME_C_VANEPOS_POS2, cfgID++, false, true, 0, false, false, 10, false);
                    CreateKNXMEObject(group.Idx, g50Index, SIG_KNX_ME_C_VANEPOS_POS3, cfgID++, false, true, 0, false, false, 9, false);
                    CreateKNXMEObject(group.Idx, g50Index, SIG_KNX_ME_C_VANEPOS_POS4, cfgID++, false, true, 0, false, false, 8, false);
                    CreateKNXMEObject(group.Idx, g50Index, SIG_KNX_ME_C_VANEPOS_VERT, cfgID++, false, true, 0, false, false, SIG_KNX_ME_C_SBACKMODE_IC, false);
                }
                //binary status only
                else if (vanePos.BitStatusEnabled)
                {
                    // Status only: five objects, each with true as the fifth argument and -1 as
                    // the tenth.
                    CreateKNXMEObject(group.Idx, g50Index, SIG_KNX_ME_S_VANEPOS_HORIZ, cfgID++, true, true, 0, false, false, -1, false);
                    CreateKNXMEObject(group.Idx, g50Index, SIG_KNX_ME_S_VANEPOS_POS2, cfgID++, true, true, 0, false, false, -1, false);
                    CreateKNXMEObject(group.Idx, g50Index, SIG_KNX_ME_S_VANEPOS_POS3, cfgID++, true, true, 0, false, false, -1, false);
                    CreateKNXMEObject(group.Idx, g50Index, SIG_KNX_ME_S_VANEPOS_POS4, cfgID++, true, true, 0, false, false, -1, false);
                    CreateKNXMEObject(group.Idx, g50Index, SIG_KNX_ME_S_VANEPOS_VERT, cfgID++, true, true, 0, false, false, -1, false);
                }

                //Auto Swing
                if (vanePos.AutoEnabled)
                {
                    // Worked count for an IC group with the enum vane DPT, AutoEnabled and both
                    // bit flags: enum pair 2, auto position 2, binary positions 10 and swing 2.
                    // The vane section adds 16 objects, and this swing pair holds its last two
                    // IDs.
                    CreateKNXMEObject(group.Idx, g50Index, SIG_KNX_ME_C_VANEPOS_SWING, cfgID++, false, true, 0, false, false, 4, false);
                    CreateKNXMEObject(group.Idx, g50Index, SIG_KNX_ME_S_VANEPOS_SWING, cfgID++, true, true, 0, false, false, -1, false);
                }
            }
            //Common setpoint
            if (group.Type == MEGroupType.IC || group.Type == MEGroupType.FU)
            {
                // IC and FU use the _IC setpoint signals, while BU, WH and CEH use the plain ones.
                // LC groups match neither branch and get no setpoint pair.
                CreateKNXMEObject(group.Idx, g50Index, SIG_KNX_ME_C_SETPOINT_IC, cfgID++, false, true, 0, false, false, -1, false);
                CreateKNXMEObject(group.Idx, g50Index, SIG_KNX_ME_S_SETPOINT_IC, cfgID++, true, true, 0, false, false, -1, false);
            }
            else if (group.Type == MEGroupType.BU || group.Type == MEGroupType.WH || group.Type == MEGroupType.CEH)
            {
                CreateKNXMEObject(group.Idx, g50Index, SIG_KNX_ME_C_SETPOINT, cfgID++, false, true, 0, false, false, -1, false);
                CreateKNXMEObject(group.Idx, g50Index, SIG_KNX_ME_S_SETPOINT, cfgID++, true, true, 0, false, false, -1, false);
            }
            //common Ambient Temp
            if (group.Type != MEGroupType.LC)
            {
                // This single status object has no control partner at this point. For IC and FU
                // groups with tempSensor.Enabled, the control object below follows it directly, so
                // there the status comes before the control, the reverse of the usual pair order.
                CreateKNXMEObject(group.Idx, g50Index, SIG_KNX_ME_S_AMBTEMP, cfgID++, true, true, 0, false, false, -1, false);
            }
            //Room temp localy
            //This exists only for FU and IU and can be enebled or disabled by user
            if (group.Type == MEGroupType.IC || group.Type == MEGroupType.FU)
            {
                if (tempSensor.Enabled)
                {
                    // For BU, WH and CEH groups the sensor flag creates no object here, but the
                    // controller pass still reads it for their setpoint control object.
                    CreateKNXMEObject(group.Idx, g50Index, SIG_KNX_ME_C_AMBTEMP, cfgID++, false, true, 0, false, false, -1, false);
                }
            }
            //operating status
            if (group.Type == MEGroupType.IC)
            {
                // The operating status pair is IC only, so an FU group with otherwise identical
                // settings has two fewer objects from here on than an IC group.
                CreateKNXMEObject(group.Idx, g50Index, SIG_KNX_ME_C_OPSTATUS_LS, cfgID++, false, true, 0, false, false, -1, false);
                CreateKNXMEObject(group.Idx, g50Index, SIG_KNX_ME_S_OPSTATUS_LS, cfgID++, true, true, 0, false, false, -1, false);
            }
            //on/off disable, exists in all groups
            CreateKNXMEObject(group.Idx, g50Index, SIG_KNX_ME_C_ONOFF_DIS, cfgID++, false, true, 0, false, false, -1, false);
            // The on/off and op mode disable pairs, the five status and reset objects further
            // down, and the two common objects at the start are created for every group type
            // without any condition.
            CreateKNXMEObject(group.Idx, g50Index, SIG_KNX_ME_S_ONOFF_DIS, cfgID++, true, true, 0, false, false, -1, false);
            //op mode disable, exists in all groups
            CreateKNXMEObject(group.Idx, g50Index, SIG_KNX_ME_C_OPMODE_DIS, cfgID++, false, true, 0, false, false, -1, false);
            CreateKNXMEObject(group.Idx, g50Index, SIG_KNX_ME_S_OPMODE_DIS, cfgID++, true, true, 0, false, false, -1, false);

            //setpoint disable, exists only in IU and ATW groups
            if (group.Type != MEGroupType.LC)
            {
                // This pair uses the same != LC test as the ambient temperature status above, so
                // the two are always created together.
                CreateKNXMEObject(group.Idx, g50Index, SIG_KNX_ME_C_SPOINT_DIS, cfgID++, false, true, 0, false, false, -1, false);
                CreateKNXMEObject(group.Idx, g50Index, SIG_KNX_ME_S_SPOINT_DIS, cfgID++, true, true, 0, false, false, -1, false);
            }

            //filter disable, exists only in IU and FU groups
            if (group.Type == MEGroupType.IC || group.Type == MEGroupType.FU)
            {
                // Filter disable is IC and FU only, the same type test as the operation-mode
                // section.
                CreateKNXMEObject(group.Idx, g50Index, SIG_KNX_ME_C_FILTER_DIS, cfgID++, false, true, 0, false, false, -1, false);
                CreateKNXMEObject(group.Idx, g50Index, SIG_KNX_ME_S_FILTER_DIS, cfgID++, true, true, 0, false, false, -1, false);
            }

            //common objects status only
            //operating time, exists in all groups
            CreateKNXMEObject(group.Idx, g50Index, SIG_KNX_ME_S_OPTIME, cfgID++, true, true, 0, false, false, -1, false);
            //common error, exists in all groups
            CreateKNXMEObject(group.Idx, g50Index, SIG_KNX_ME_S_GROUPERR, cfgID++, true, true, 0, false, false, -1, false);
            //common error code, exists in all groups
            CreateKNXMEObject(group.Idx, g50Index, SIG_KNX_ME_S_GROUPERRCODE, cfgID++, true, true, 0, false, false, -1, false);
            //common error reset, exists in all groups
            CreateKNXMEObject(group.Idx, g50Index, SIG_KNX_ME_C_GROUPERRRST, cfgID++, false, true, 0, false, false, -1, false);
            //common model obj, exists in all groups
            CreateKNXMEObject(group.Idx, g50Index, SIG_KNX_ME_S_MODEL, cfgID++, true, true, 0, false, false, -1, false);
            //setback obj, exists in indoor unit and filter unit group
            if (group.Type == MEGroupType.IC || group.Type == MEGroupType.FU)
            {
                // The setback on/off pair uses the same nested option-and-model test as the four
                // setback mode objects. A group therefore has all six of these setback objects or
                // none of them.
                if (opMode.EnableSetback)
                {
                    if (controllerModel == ControllerModel.AE_200 ||
                        controllerModel == ControllerModel.EB_50GU)
                    {
                        CreateKNXMEObject(group.Idx, g50Index, SIG_KNX_ME_C_SBACK, cfgID++, false, true, 0, false, false, -1, false);
                        CreateKNXMEObject(group.Idx, g50Index, SIG_KNX_ME_S_SBACK, cfgID++, true, true, 0, false, false, -1, false);
                    }
                }
            }

            //IU dual setpoint
            if (group.Type == MEGroupType.IC || group.Type == MEGroupType.FU)
            {
                // The dual setpoint blocks alternate between IC/FU and BU/WH/CEH forms. A group
                // has one type, so only one block of each adjacent pair runs, and the alternation
                // only fixes the order within a type. IC and FU get DUAL_UPPER, DUAL_LOWER, AUTO,
                // SBACKU and SBACKL, while BU, WH and CEH get HEAT_ATW, ECO, HWATER, FREEZE and
                // COOLATW. LC groups get none.
                if (group.DualSetPoint && compatibility == CompatibilityMode.NEW_MODEL)
                {
                    // DualSetPoint alone is not enough: compatibility must be exactly NEW_MODEL.
                    // Any other mode removes all dual setpoint objects for every type.
                    CreateKNXMEObject(group.Idx, g50Index, SIG_KNX_ME_C_SPOINT_DUAL_UPPER, cfgID++, false, true, 0, false, false, -1, false);
                    CreateKNXMEObject(group.Idx, g50Index, SIG_KNX_ME_S_SPOINT_DUAL_UPPER, cfgID++, true, true, 0, false, false, -1, false);
                }
            }
            //ATW dual setpoint
            if (group.Type == MEGroupType.BU || group.Type == MEGroupType.WH || group.Type == MEGroupType.CEH)
            {
                if (group.DualSetPoint && compatibility == CompatibilityMode.NEW_MODEL)
                {
                    // For a BU, WH or CEH group with DualSetPoint and NEW_MODEL, all five pairs
                    // are created, ten objects. None of these blocks checks EnableSetback or the
                    // controller model.
                    CreateKNXMEObject(group.Idx, g50Index, SIG_KNX_ME_C_SPOINT_HEAT_ATW, cfgID++, false, true, 0, false, false, -1, false);
                    CreateKNXMEObject(group.Idx, g50Index, SIG_KNX_ME_S_SPOINT_HEAT_ATW, cfgID++, true, true, 0, false, false, -1, false);
                }
            }
            //IU Dual setpoints
            if (group.Type == MEGroupType.IC || group.Type == MEGroupType.FU)
            {
                if (group.DualSetPoint && compatibility == CompatibilityMode.NEW_MODEL)
                {
                    CreateKNXMEObject(group.Idx, g50Index, SIG_KNX_ME_C_SPOINT_DUAL_LOWER, cfgID++, false, true, 0, false, false, -1, false);
                    CreateKNXMEObject(group.Idx, g50Index, SIG_KNX_ME_S_SPOINT_DUAL_LOWER, cfgID++, true, true, 0, false, false, -1, false);
                }
            }
            //ATW Dual setpoints
            if (group.Type == MEGroupType.BU || group.Type == MEGroupType.WH || group.Type == MEGroupType.CEH)
            {
                if (group.DualSetPoint && compatibility == CompatibilityMode.NEW_MODEL)
                {
                    CreateKNXMEObject(group.Idx, g50Index, SIG_KNX_ME_C_SPOINT_ECO, cfgID++, false, true, 0, false, false, -1, false);
                    CreateKNXMEObject(group.Idx, g50Index, SIG_KNX_ME_S_SPOINT_ECO, cfgID++, true, true, 0, false, false, -1, false);
                }
            }
            //IU Dual setpoints
            if (group.Type == MEGroupType.IC || group.Type == MEGroupType.FU)
            {
                if (group.DualSetPoint && compatibility == CompatibilityMode.NEW_MODEL)
                {
                    // For IC or FU with DualSetPoint and NEW_MODEL but EnableSetback false, only
                    // the UPPER, LOWER and AUTO pairs are created, six objects. With EnableSetback
                    // the two setback pairs add four more, ten in all.
                    CreateKNXMEObject(group.Idx, g50Index, SIG_KNX_ME_C_SPOINT_AUTO, cfgID++, false, true, 0, false, false, -1, false);
                    CreateKNXMEObject(group.Idx, g50Index, SIG_KNX_ME_S_SPOINT_AUTO, cfgID++, true, true, 0, false, false, -1, false);
                }
            }
            //ATW Dual setpoints
            if (group.Type == MEGroupType.BU || group.Type == MEGroupType.WH || group.Type == MEGroupType.CEH)
            {
                if (group.DualSetPoint && compatibility == CompatibilityMode.NEW_MODEL)
                {
                    CreateKNXMEObject(group.Idx, g50Index, SIG_KNX_ME_C_SPOINT_HWATER, cfgID++, false, true, 0, false, false, -1, false);
                    CreateKNXMEObject(group.Idx, g50Index, SIG_KNX_ME_S_SPOINT_HWATER, cfgID++, true, true, 0, false, false, -1, false);
                }
            }
            //IU Dual setpoints
            if (group.Type == MEGroupType.IC || group.Type == MEGroupType.FU)
            {
                // The two setback setpoint pairs also require the setback option. Unlike the
                // setback mode objects, they do not check the controller model.
                if (group.DualSetPoint && compatibility == CompatibilityMode.NEW_MODEL && opMode.EnableSetback)
                {
                    CreateKNXMEObject(group.Idx, g50Index, SIG_KNX_ME_C_SPOINT_SBACKU, cfgID++, false, true, 0, false, false, -1, false);
                    CreateKNXMEObject(group.Idx, g50Index, SIG_KNX_ME_S_SPOINT_SBACKU, cfgID++, true, true, 0, false, false, -1, false);
                }
            }
            //ATW Dual setpoints
            if (group.Type == MEGroupType.BU || group.Type == MEGroupType.WH || group.Type == MEGroupType.CEH)
            {
                if (group.DualSetPoint && compatibility == CompatibilityMode.NEW_MODEL)
                {
                    CreateKNXMEObject(group.Idx, g50Index, SIG_KNX_ME_C_SPOINT_FREEZE, cfgID++, false, true, 0, false, false, -1, false);
                    CreateKNXMEObject(group.Idx, g50Index, SIG_KNX_ME_S_SPOINT_FREEZE, cfgID++, true, true, 0, false, false, -1, false);
                }
            }
            //IU Dual setpoints
            if (group.Type == MEGroupType.IC || group.Type == MEGroupType.FU)
            {
                if (group.DualSetPoint && compatibility == CompatibilityMode.NEW_MODEL && opMode.EnableSetback)
                {
                    CreateKNXMEObject(group.Idx, g50Index, SIG_KNX_ME_C_SPOINT_SBACKL, cfgID++, false, true, 0, false, false, -1, false);
                    CreateKNXMEObject(group.Idx, g50Index, SIG_KNX_ME_S_SPOINT_SBACKL, cfgID++, true, true, 0, false, false, -1, false);
                }
            }
            //ATW Dual setpoints
            if (group.Type == MEGroupType.BU || group.Type == MEGroupType.WH || group.Type == MEGroupType.CEH)
            {
                if (group.DualSetPoint && compatibility == CompatibilityMode.NEW_MODEL)
                {
                    CreateKNXMEObject(group.Idx, g50Index, SIG_KNX_ME_C_SPOINT_COOLATW, cfgID++, false, true, 0, false, false, -1, false);
                    CreateKNXMEObject(group.Idx, g50Index, SIG_KNX_ME_S_SPOINT_COOLATW, cfgID++, true, true, 0, false, false, -1, false);
                }
            }
            //ATW mem only
            if (group.Type == MEGroupType.CEH && controllerModel == ControllerModel.AE_200)
            {
                // The test requires CEH and exactly AE_200. An EB_50GU controller, which does
                // qualify for the setback objects, does not qualify here, and BU and WH groups
                // never get this object. It is a single status object.
                CreateKNXMEObject(group.Idx, g50Index, SIG_KNX_ME_S_OUTDOOR_TEMP, cfgID++, true, true, 0, false, false, -1, false);
            }
            //filter status and reset obj
            if (group.Type == MEGroupType.IC || group.Type == MEGroupType.LC || group.Type == MEGroupType.FU)
            {
                // Filter status and reset exist for IC, LC and FU, the same types that get fan
                // objects. For BU, WH and CEH groups this block is skipped and the pass ends with
                // cfgID already advanced, which has no effect because cfgID is reassigned next.
                CreateKNXMEObject(group.Idx, g50Index, SIG_KNX_ME_S_FILTER, cfgID++, true, true, 0, false, false, -1, false);
                // This is the last bus object and nothing is numbered after it, so the counter is
                // not advanced.
                CreateKNXMEObject(group.Idx, g50Index, SIG_KNX_ME_S_FILTER_RST, cfgID, false, true, 0, false, false, -1, false);
            }
            // The counter restarts for the second pass. With an explicit configID, the
            // controller-side objects reuse the same starting ID as the bus objects. Because the
            // two passes go through the branches in the same order, the Nth controller object then
            // gets the same ID as the Nth bus object. Adding, removing or reordering a call in
            // only one pass breaks that pairing.
            if (configID == -1)
                cfgID = mExternal.MeObjects.Count;
            else
                cfgID = configID;
            //ME objects
            mExternal.CreateMEObject(cfgID, cfgID++, group.Idx, g50Index, false, true, false, 0, 0, -1, false);
            // The first two arguments are evaluated left to right, so both receive the current
            // cfgID before it is incremented. The object's two ID fields therefore always match.
            mExternal.CreateMEObject(cfgID, cfgID++, group.Idx, g50Index, false, true, true, 0, 1, -1, false);
            // The controller-side operation-mode objects mirror the bus-side branch conditions
            // above, one object per bus object.
            if (group.Type == MEGroupType.IC || group.Type == MEGroupType.FU)
            {
                //main operation mode
                //status dpt operation mode
                if (opMode.OpmodeDpt == BaseDptHvac.DPT_20105)
                {
                    // Here the seventh argument does the job of the bus fifth argument, false for
                    // control and true for status. The ninth repeats the bus signal, 2 and 3 as in
                    // the bus DPT_20105 pair. The eighth argument is 1 for the objects of this
                    // section except the preset pair, while the two common objects above pass 0.
                    mExternal.CreateMEObject(cfgID, cfgID++, group.Idx, g50Index, false, true, false, 1, 2, -1, false);
                    mExternal.CreateMEObject(cfgID, cfgID++, group.Idx, g50Index, false, true, true, 1, 3, SIG_KNX_ME_S_MODE_LS, false);
                }
                //0-3, legacy dpt
                else if (opMode.OpmodeDpt == BaseDptHvac.DPT_5X)
                {
                    // With configID -1, this pass counts from mExternal.MeObjects.Count, which
                    // need not equal the bus start. For example, with 12 bus objects and 10
                    // controller objects already present, the bus DPT_5X pair gets 14 and 15 while
                    // this controller pair gets 12 and 13.
                    mExternal.CreateMEObject(cfgID, cfgID++, group.Idx, g50Index, false, true, false, 1, 4, -1, false);
                    mExternal.CreateMEObject(cfgID, cfgID++, group.Idx, g50Index, false, true, true, 1, 5, SIG_KNX_ME_C_MODE_LS, false);
                }
                else if (opMode.OpmodeDpt == BaseDptHvac.DPT_5X_LEG_ME)
                {
                    // Because the controller pass repeats the same three encoding tests, an
                    // unmatched OpmodeDpt drops two positions from both passes and keeps their
                    // lengths equal.
                    mExternal.CreateMEObject(cfgID, cfgID++, group.Idx, g50Index, false, true, false, 1, 6, -1, false);
                    mExternal.CreateMEObject(cfgID, cfgID++, group.Idx, g50Index, false, true, true, 1, 7, SIG_KNX_ME_C_RECOVMODE_LS, false);
                }
                //simple mode
                if (opMode.Dpt1100Enabled)
                {
                    // Simple mode: two objects under the same Dpt1100Enabled flag as the bus pair,
                    // with ninth arguments 8 and 9.
                    mExternal.CreateMEObject(cfgID, cfgID++, group.Idx, g50Index, false, true, false, 1, 8, -1, false);
                    mExternal.CreateMEObject(cfgID, cfgID++, group.Idx, g50Index, false, true, true, 1, 9, 11, false);
                }
                //preset mode
                if (opMode.Dpt5001Enabled)
                {
                    // Both preset objects pass false as the seventh argument, matching the bus
                    // preset objects, which both pass false as the fifth. They repeat the bus
                    // signals 10 and 11 as the ninth argument.
                    mExternal.CreateMEObject(cfgID, cfgID++, group.Idx, g50Index, false, true, false, SIG_KNX_ME_S_FREEZEMODE_ATW, 10, -1, false);
                    mExternal.CreateMEObject(cfgID, cfgID++, group.Idx, g50Index, false, true, false, SIG_KNX_ME_C_FREEZEMODE_ATW, 11, -1, false);
                }
                //binary op mode
                if (opMode.BitControlEnabled && opMode.BitStatusEnabled)
                {
                    // From the second pair on, each status object passes true as the last
                    // argument. Its tenth argument is the value the bus pass gives the matching
                    // control object: 7, 8, 9 and 10. The control objects pass -1 and false.
                    mExternal.CreateMEObject(cfgID, cfgID++, group.Idx, g50Index, false, true, false, 1, 12, -1, false);
                    mExternal.CreateMEObject(cfgID, cfgID++, group.Idx, g50Index, false, true, true, 1, 13, SIG_KNX_ME_S_SBACKMODE_IC, false);
                    mExternal.CreateMEObject(cfgID, cfgID++, group.Idx, g50Index, false, true, false, 1, 14, -1, false);
                    mExternal.CreateMEObject(cfgID, cfgID++, group.Idx, g50Index, false, true, true, 1, SIG_KNX_ME_S_HEATMODE_IC, 7, true);
                    mExternal.CreateMEObject(cfgID, cfgID++, group.Idx, g50Index, false, true, false, 1, SIG_KNX_ME_C_COOLMODE_IC, -1, false);
                    mExternal.CreateMEObject(cfgID, cfgID++, group.Idx, g50Index, false, true, true, 1, SIG_KNX_ME_S_COOLMODE_IC, 8, true);
                    mExternal.CreateMEObject(cfgID, cfgID++, group.Idx, g50Index, false, true, false, 1, SIG_KNX_ME_C_FANMODE_IC, -1, false);
                    mExternal.CreateMEObject(cfgID, cfgID++, group.Idx, g50Index, false, true, true, 1, SIG_KNX_ME_S_FANMODE_IC, 9, true);
                    mExternal.CreateMEObject(cfgID, cfgID++, group.Idx, g50Index, false, true, false, 1, SIG_KNX_ME_C_DRYMODE_IC, -1, false);
                    mExternal.CreateMEObject(cfgID, cfgID++, group.Idx, g50Index, false, true, true, 1, SIG_KNX_ME_S_DRYMODE_IC, 10, true);
                }
                //controll only
                else if (opMode.BitControlEnabled)
                {
                    // Control only: five objects, each with -1 and false as the last two
                    // arguments, in the same order as the bus control-only branch.
                    mExternal.CreateMEObject(cfgID, cfgID++, group.Idx, g50Index, false, true, false, 1, 12, -1, false);
                    mExternal.CreateMEObject(cfgID, cfgID++, group.Idx, g50Index, false, true, false, 1, 14, -1, false);
                    mExternal.CreateMEObject(cfgID, cfgID++, group.Idx, g50Index, false, true, false, 1, SIG_KNX_ME_C_COOLMODE_IC, -1, false);
                    mExternal.CreateMEObject(cfgID, cfgID++, group.Idx, g50Index, false, true, false, 1, SIG_KNX_ME_C_FANMODE_IC, -1, false);
                    mExternal.CreateMEObject(cfgID, cfgID++, group.Idx, g50Index, false, true, false, 1, SIG_KNX_ME_C_DRYMODE_IC, -1, false);
                }
                //status only
                else if (opMode.BitStatusEnabled)
                {
                    // Status only: five objects, all passing true as the last argument, with the
                    // same ninth arguments as the status halves of the combined branch.
                    mExternal.CreateMEObject(cfgID, cfgID++, group.Idx, g50Index, false, true, true, 1, 13, SIG_KNX_ME_S_SBACKMODE_IC, true);
                    mExternal.CreateMEObject(cfgID, cfgID++, group.Idx, g50Index, false, true, true, 1, SIG_KNX_ME_S_HEATMODE_IC, 7, true);
                    mExternal.CreateMEObject(cfgID, cfgID++, group.Idx, g50Index, false, true, true, 1, SIG_KNX_ME_S_COOLMODE_IC, 8, true);
                    mExternal.CreateMEObject(cfgID, cfgID++, group.Idx, g50Index, false, true, true, 1, SIG_KNX_ME_S_FANMODE_IC, 9, true);
                    mExternal.CreateMEObject(cfgID, cfgID++, group.Idx, g50Index, false, true, true, 1, SIG_KNX_ME_S_DRYMODE_IC, 10, true);
                }
                // Continuing the earlier worked count with an explicit configID of 10, these two
                // objects get IDs 24 and 25, the same IDs as the bus auto heat and auto cool
                // status objects.
                mExternal.CreateMEObject(cfgID, cfgID++, group.Idx, g50Index, false, true, true, 1, SIG_KNX_ME_S_AUTOHEATMODE_IC, 11, false);
                mExternal.CreateMEObject(cfgID, cfgID++, group.Idx, g50Index, false, true, true, 1, SIG_KNX_ME_S_AUTOCOOLMODE_IC, 12, false);

                //IU setback
                if (opMode.EnableSetback)
                {
                    if (controllerModel == ControllerModel.AE_200 ||
                        controllerModel == ControllerModel.EB_50GU)
                    {
                        // This is the same nested option-and-model test as in the bus pass.
                        // Dropping either condition here alone would give the controller pass four
                        // objects the bus pass lacks and shift every later controller ID by four.
                        mExternal.CreateMEObject(cfgID, cfgID++, group.Idx, g50Index, false, true, false, 1, SIG_KNX_ME_C_SBACKMODE_IC, -1, false);
                        mExternal.CreateMEObject(cfgID, cfgID++, group.Idx, g50Index, false, true, true, 1, SIG_KNX_ME_S_SBACKMODE_IC, SIG_KNX_ME_S_SBACK_HEATMODE_IC, false);
                        mExternal.CreateMEObject(cfgID, cfgID++, group.Idx, g50Index, false, true, true, 1, SIG_KNX_ME_S_SBACK_HEATMODE_IC, 14, true);
                        mExternal.CreateMEObject(cfgID, cfgID++, group.Idx, g50Index, false, true, true, 1, SIG_KNX_ME_S_SBACK_COOLMODE_IC, SIG_KNX_ME_S_HEATMODE_IC, true);
                    }
                }
            }
            //LC group
            else if (group.Type == MEGroupType.LC)
            {
                // This pass joins the IC/FU, LC and BU/WH/CEH mode blocks with else-if, where the
                // bus pass used separate ifs. A group has one type, so both forms run exactly one
                // block and create the same number of objects.
                mExternal.CreateMEObject(cfgID, cfgID++, group.Idx, g50Index, false, true, false, 1, SIG_KNX_ME_C_MODE_LS, -1, false);
                mExternal.CreateMEObject(cfgID, cfgID++, group.Idx, g50Index, false, true, true, 1, SIG_KNX_ME_S_MODE_LS, -1, false);
                if (opMode.BitControlEnabled && opMode.BitStatusEnabled)
                {
                    mExternal.CreateMEObject(cfgID, cfgID++, group.Idx, g50Index, false, true, false, 1, SIG_KNX_ME_C_AUTOMODE_LS, -1, false);
                    // The LC status objects pass 6, 7 and 10 as tenth arguments, the values the
                    // bus pass gives the matching LC control objects, and true as the last
                    // argument.
                    mExternal.CreateMEObject(cfgID, cfgID++, group.Idx, g50Index, false, true, true, 1, SIG_KNX_ME_S_AUTOMODE_LS, 6, true);
                    mExternal.CreateMEObject(cfgID, cfgID++, group.Idx, g50Index, false, true, false, 1, SIG_KNX_ME_C_RECOVMODE_LS, -1, false);
                    mExternal.CreateMEObject(cfgID, cfgID++, group.Idx, g50Index, false, true, true, 1, SIG_KNX_ME_S_RECOVMODE_LS, 7, true);
                    mExternal.CreateMEObject(cfgID, cfgID++, group.Idx, g50Index, false, true, false, 1, SIG_KNX_ME_C_BYPASSMODE_LS, -1, false);
                    mExternal.CreateMEObject(cfgID, cfgID++, group.Idx, g50Index, false, true, true, 1, SIG_KNX_ME_S_BYPASSMODE_LS, 10, true);
                }
                //controll only
                else if (opMode.BitControlEnabled)
                {
                    mExternal.CreateMEObject(cfgID, cfgID++, group.Idx, g50Index, false, true, false, 1, SIG_KNX_ME_C_AUTOMODE_LS, -1, false);
                    mExternal.CreateMEObject(cfgID, cfgID++, group.Idx, g50Index, false, true, false, 1, SIG_KNX_ME_C_RECOVMODE_LS, -1, false);
                    mExternal.CreateMEObject(cfgID, cfgID++, group.Idx, g50Index, false, true, false, 1, SIG_KNX_ME_C_BYPASSMODE_LS, -1, false);


                }
                //status only
                else if (opMode.BitStatusEnabled)
                {
                    mExternal.CreateMEObject(cfgID, cfgID++, group.Idx, g50Index, false, true, true, 1, SIG_KNX_ME_S_AUTOMODE_LS, 6, true);
                    mExternal.CreateMEObject(cfgID, cfgID++, group.Idx, g50Index, false, true, true, 1, SIG_KNX_ME_S_RECOVMODE_LS, 7, true);
                    mExternal.CreateMEObject(cfgID, cfgID++, group.Idx, g50Index, false, true, true, 1, SIG_KNX_ME_S_BYPASSMODE_LS, 10, true);
                }
            }

            //ATW mod object
            else if (group.Type == MEGroupType.BU || group.Type == MEGroupType.WH || group.Type == MEGroupType.CEH)
            {
                // For BU, WH and CEH the mode pair comes first, then the same three-way bit
                // choice. The status tenth arguments 6, 7, 8, 10 and 9 repeat the bus control
                // values for HWATERMODE, HEATMODE, COOLMODE, ECOMODE and FREEZEMODE in that order.
                mExternal.CreateMEObject(cfgID, cfgID++, group.Idx, g50Index, false, true, false, 1, SIG_KNX_ME_C_MODE_ATW, -1, false);
                mExternal.CreateMEObject(cfgID, cfgID++, group.Idx, g50Index, false, true, true, 1, SIG_KNX_ME_S_MODE_ATW, -1, false);
                if (opMode.BitControlEnabled && opMode.BitStatusEnabled)
                {
                    mExternal.CreateMEObject(cfgID, cfgID++, group.Idx, g50Index, false, true, false, 1, SIG_KNX_ME_C_HWATERMODE_ATW, -1, false);
                    mExternal.CreateMEObject(cfgID, cfgID++, group.Idx, g50Index, false, true, true, 1, SIG_KNX_ME_S_HWATERMODE_ATW, 6, true);
                    mExternal.CreateMEObject(cfgID, cfgID++, group.Idx, g50Index, false, true, false, 1, SIG_KNX_ME_C_HEATMODE_ATW, -1, false);
                    mExternal.CreateMEObject(cfgID, cfgID++, group.Idx, g50Index, false, true, true, 1, SIG_KNX_ME_S_HEATMODE_ATW, 7, true);
                    mExternal.CreateMEObject(cfgID, cfgID++, group.Idx, g50Index, false, true, false, 1, SIG_KNX_ME_C_COOLMODE_ATW, -1, false);
                    mExternal.CreateMEObject(cfgID, cfgID++, group.Idx, g50Index, false, true, true, 1, SIG_KNX_ME_S_COOLMODE_ATW, 8, true);
                    mExternal.CreateMEObject(cfgID, cfgID++, group.Idx, g50Index, false, true, false, 1, SIG_KNX_ME_C_ECOMODE_ATW, -1, false);
                    mExternal.CreateMEObject(cfgID, cfgID++, group.Idx, g50Index, false, true, true, 1, SIG_KNX_ME_S_ECOMODE_ATW, 10, true);
                    mExternal.CreateMEObject(cfgID, cfgID++, group.Idx, g50Index, false, true, false, 1, SIG_KNX_ME_C_FREEZEMODE_ATW, -1, false);
                    mExternal.CreateMEObject(cfgID, cfgID++, group.Idx, g50Index, false, true, true, 1, SIG_KNX_ME_S_FREEZEMODE_ATW, 9, true);
                }
                //controll only
                else if (opMode.BitControlEnabled)
                {
                    mExternal.CreateMEObject(cfgID, cfgID++, group.Idx, g50Index, false, true, false, 1, SIG_KNX_ME_C_HWATERMODE_ATW, -1, false);
                    mExternal.CreateMEObject(cfgID, cfgID++, group.Idx, g50Index, false, true, false, 1, SIG_KNX_ME_C_HEATMODE_ATW, -1, false);
                    mExternal.CreateMEObject(cfgID, cfgID++, group.Idx, g50Index, false, true, false, 1, SIG_KNX_ME_C_COOLMODE_ATW, -1, false);
                    mExternal.CreateMEObject(cfgID, cfgID++, group.Idx, g50Index, false, true, false, 1, SIG_KNX_ME_C_ECOMODE_ATW, -1, false);
                    mExternal.CreateMEObject(cfgID, cfgID++, group.Idx, g50Index, false, true, false, 1, SIG_KNX_ME_C_FREEZEMODE_ATW, -1, false);

                }
                //status only
                else if (opMode.BitStatusEnabled)
                {
                    mExternal.CreateMEObject(cfgID, cfgID++, group.Idx, g50Index, false, true, true, 1, SIG_KNX_ME_S_HWATERMODE_ATW, 6, true);
                    mExternal.CreateMEObject(cfgID, cfgID++, group.Idx, g50Index, false, true, true, 1, SIG_KNX_ME_S_HEATMODE_ATW, 7, true);
                    mExternal.CreateMEObject(cfgID, cfgID++, group.Idx, g50Index, false, true, true, 1, SIG_KNX_ME_S_COOLMODE_ATW, 8, true);
                    mExternal.CreateMEObject(cfgID, cfgID++, group.Idx, g50Index, false, true, true, 1, SIG_KNX_ME_S_ECOMODE_ATW, 10, true);
                    mExternal.CreateMEObject(cfgID, cfgID++, group.Idx, g50Index, false, true, true, 1, SIG_KNX_ME_S_FREEZEMODE_ATW, 9, true);
                }
            }

            //fan speed
            if (group.Type == MEGroupType.IC || group.Type == MEGroupType.LC || group.Type == MEGroupType.FU)
            {
                //enum dpt fan speed
                if (fanSpeed.DptValue == DptFanSpeed.DPT_VALUE1)
                {
                    if (group.FanSpeed == 4)
                    {
                        // The fan section passes 2 as the eighth argument throughout and copies
                        // the bus tests exactly: one else-if on DptValue, equality on FanSpeed for
                        // the enum and scaling pairs, and adding-up greater-than tests for the
                        // binary objects.
                        mExternal.CreateMEObject(cfgID, cfgID++, group.Idx, g50Index, false, true, false, 2, SIG_KNX_ME_C_FANSPEED_ENUM4, -1, false);
                        // Each enum status object passes 1 and true as its last two arguments, 1
                        // being the tenth argument of the bus enum control object.
                        mExternal.CreateMEObject(cfgID, cfgID++, group.Idx, g50Index, false, true, true, 2, SIG_KNX_ME_S_FANSPEED_ENUM4, 1, true);
                    }
                    else if (group.FanSpeed == 3)
                    {
                        mExternal.CreateMEObject(cfgID, cfgID++, group.Idx, g50Index, false, true, false, 2, SIG_KNX_ME_C_FANSPEED_ENUM3, -1, false);
                        mExternal.CreateMEObject(cfgID, cfgID++, group.Idx, g50Index, false, true, true, 2, SIG_KNX_ME_S_FANSPEED_ENUM3, 1, true);
                    }
                    else if (group.FanSpeed == 2)
                    {
                        mExternal.CreateMEObject(cfgID, cfgID++, group.Idx, g50Index, false, true, false, 2, SIG_KNX_ME_C_FANSPEED_ENUM2, -1, false);
                        mExternal.CreateMEObject(cfgID, cfgID++, group.Idx, g50Index, false, true, true, 2, SIG_KNX_ME_S_FANSPEED_ENUM2, 1, true);
                    }
                }
                //scale dpt fan speed
                else if (fanSpeed.DptValue == DptFanSpeed.DPT_SCALING)
                {
                    if (group.FanSpeed == 4)
                    {
                        mExternal.CreateMEObject(cfgID, cfgID++, group.Idx, g50Index, false, true, false, 2, SIG_KNX_ME_C_FANSPEED_SCALE4, -1, false);
                        mExternal.CreateMEObject(cfgID, cfgID++, group.Idx, g50Index, false, true, true, 2, SIG_KNX_ME_S_FANSPEED_SCALE4, SIG_KNX_ME_S_COOLMODE_IC, false);
                    }
                    else if (group.FanSpeed == 3)
                    {
                        mExternal.CreateMEObject(cfgID, cfgID++, group.Idx, g50Index, false, true, false, 2, SIG_KNX_ME_C_FANSPEED_SCALE3, -1, false);
                        mExternal.CreateMEObject(cfgID, cfgID++, group.Idx, g50Index, false, true, true, 2, SIG_KNX_ME_S_FANSPEED_SCALE3, SIG_KNX_ME_S_FANMODE_IC, false);
                    }
                    else if (group.FanSpeed == 2)
                    {
                        mExternal.CreateMEObject(cfgID, cfgID++, group.Idx, g50Index, false, true, false, 2, SIG_KNX_ME_C_FANSPEED_SCALE2, -1, false);
                        mExternal.CreateMEObject(cfgID, cfgID++, group.Idx, g50Index, false, true, true, 2, SIG_KNX_ME_S_FANSPEED_SCALE2, SIG_KNX_ME_S_DRYMODE_IC, false);
                    }

                }
                //binary status/control
                if (fanSpeed.BitControlEnabled && fanSpeed.BitStatusEnabled)
                {
                    // With FanSpeed 3 and both flags, this creates six controller objects for
                    // speeds 1 to 3, the same six as the bus pass. The FanSpeed > 3 test fails, so
                    // speed 4 is skipped.
                    if (group.FanSpeed > 1)
                    {
                        mExternal.CreateMEObject(cfgID, cfgID++, group.Idx, g50Index, false, true, false, 2, SIG_KNX_ME_C_FANSPEED_1, -1, false);
                        // The binary status objects pass the bus control values 7, 10, 9 and 8 for
                        // speeds 1 to 4 as their tenth argument.
                        mExternal.CreateMEObject(cfgID, cfgID++, group.Idx, g50Index, false, true, true, 2, SIG_KNX_ME_S_FANSPEED_1, 7, true);
                        mExternal.CreateMEObject(cfgID, cfgID++, group.Idx, g50Index, false, true, false, 2, SIG_KNX_ME_C_FANSPEED_2, -1, false);
                        mExternal.CreateMEObject(cfgID, cfgID++, group.Idx, g50Index, false, true, true, 2, SIG_KNX_ME_S_FANSPEED_2, 10, true);
                    }
                    if (group.FanSpeed > 2)
                    {
                        mExternal.CreateMEObject(cfgID, cfgID++, group.Idx, g50Index, false, true, false, 2, SIG_KNX_ME_C_FANSPEED_3, -1, false);
                        mExternal.CreateMEObject(cfgID, cfgID++, group.Idx, g50Index, false, true, true, 2, SIG_KNX_ME_S_FANSPEED_3, 9, true);
                    }
                    if (group.FanSpeed > 3)
                    {
                        mExternal.CreateMEObject(cfgID, cfgID++, group.Idx, g50Index, false, true, false, 2, SIG_KNX_ME_C_FANSPEED_4, -1, false);
                        mExternal.CreateMEObject(cfgID, cfgID++, group.Idx, g50Index, false, true, true, 2, SIG_KNX_ME_S_FANSPEED_4, 8, true);
                    }

                }
                //binary control only
                else if (fanSpeed.BitControlEnabled)
                {
                    // Control only: one object per speed, each with -1 and false as the last two
                    // arguments.
                    if (group.FanSpeed > 1)
                    {
                        mExternal.CreateMEObject(cfgID, cfgID++, group.Idx, g50Index, false, true, false, 2, SIG_KNX_ME_C_FANSPEED_1, -1, false);
                        mExternal.CreateMEObject(cfgID, cfgID++, group.Idx, g50Index, false, true, false, 2, SIG_KNX_ME_C_FANSPEED_2, -1, false);
                    }
                    if (group.FanSpeed > 2)
                    {
                        mExternal.CreateMEObject(cfgID, cfgID++, group.Idx, g50Index, false, true, false, 2, SIG_KNX_ME_C_FANSPEED_3, -1, false);
                    }
                    if (group.FanSpeed > 3)
                    {
                        mExternal.CreateMEObject(cfgID, cfgID++, group.Idx, g50Index, false, true, false, 2, SIG_KNX_ME_C_FANSPEED_4, -1, false);
                    }

                }
                //binary status only
                else if (fanSpeed.BitStatusEnabled)
                {
                    // Status only: one object per speed, with the same tenth arguments as in the
                    // combined branch.
                    if (group.FanSpeed > 1)
                    {
                        mExternal.CreateMEObject(cfgID, cfgID++, group.Idx, g50Index, false, true, true, 2, SIG_KNX_ME_S_FANSPEED_1, 7, true);
                        mExternal.CreateMEObject(cfgID, cfgID++, group.Idx, g50Index, false, true, true, 2, SIG_KNX_ME_S_FANSPEED_2, 10, true);
                    }

                    if (group.FanSpeed > 2)
                    {
                        mExternal.CreateMEObject(cfgID, cfgID++, group.Idx, g50Index, false, true, true, 2, SIG_KNX_ME_S_FANSPEED_3, 9, true);
                    }


                    if (group.FanSpeed > 3)
                    {
                        mExternal.CreateMEObject(cfgID, cfgID++, group.Idx, g50Index, false, true, true, 2, SIG_KNX_ME_S_FANSPEED_4, 8, true);
                    }
                }
                //Auto speed
                if (fanSpeed.AutoEnabled && group.FanSpeed != 0)
                {
                    // This is the same FanSpeed != 0 test as on the bus side. The status object
                    // passes 3, the tenth argument of the bus auto control object.
                    mExternal.CreateMEObject(cfgID, cfgID++, group.Idx, g50Index, false, true, false, 2, SIG_KNX_ME_C_FANSPEED_AUTO, -1, false);
                    mExternal.CreateMEObject(cfgID, cfgID++, group.Idx, g50Index, false, true, true, 2, SIG_KNX_ME_S_FANSPEED_AUTO, 3, true);
                }
            }

            //vane position
            if (group.Type == MEGroupType.IC)
            {
                if (vanePos.DptValue == DptVanePosition.DPT_VALUE1)
                {
                    // The vane section passes 3 as the eighth argument throughout and runs only
                    // for IC. It follows the bus order: enum or scaling, auto position, binary
                    // positions, then auto swing.
                    mExternal.CreateMEObject(cfgID, cfgID++, group.Idx, g50Index, false, true, false, 3, SIG_KNX_ME_C_VANEPOS_ENUM, -1, false);
                    mExternal.CreateMEObject(cfgID, cfgID++, group.Idx, g50Index, false, true, true, 3, SIG_KNX_ME_S_VANEPOS_ENUM, 2, true);
                }
                //scale dpt
                else if (vanePos.DptValue == DptVanePosition.DPT_SCALING)
                {
                    mExternal.CreateMEObject(cfgID, cfgID++, group.Idx, g50Index, false, true, false, 3, SIG_KNX_ME_C_VANEPOS_SCALE, -1, false);
                    mExternal.CreateMEObject(cfgID, cfgID++, group.Idx, g50Index, false, true, true, 3, SIG_KNX_ME_S_VANEPOS_SCALE, SIG_KNX_ME_S_AUTOCOOLMODE_IC, false);
                }
                //Auto  position
                if (vanePos.AutoEnabled)
                {
                    // Auto position and, further down, auto swing both depend on AutoEnabled, as
                    // in the bus pass, which keeps the same split around the binary objects.
                    mExternal.CreateMEObject(cfgID, cfgID++, group.Idx, g50Index, false, true, false, 3, SIG_KNX_ME_C_VANEPOS_AUTO, -1, false);
                    mExternal.CreateMEObject(cfgID, cfgID++, group.Idx, g50Index, false, true, true, 3, SIG_KNX_ME_S_VANEPOS_AUTO, 3, true);
                }
                //vane position, binary status/control
                if (vanePos.BitControlEnabled && vanePos.BitStatusEnabled)
                {
                    // The status tenth arguments 7, 10, 9, 8 and SIG_KNX_ME_C_SBACKMODE_IC repeat
                    // the values of the matching bus control objects for HORIZ, POS2, POS3, POS4
                    // and VERT.
                    mExternal.CreateMEObject(cfgID, cfgID++, group.Idx, g50Index, false, true, false, 3, SIG_KNX_ME_C_VANEPOS_HORIZ, -1, false);
                    mExternal.CreateMEObject(cfgID, cfgID++, group.Idx, g50Index, false, true, true, 3, SIG_KNX_ME_S_VANEPOS_HORIZ, 7, true);
                    mExternal.CreateMEObject(cfgID, cfgID++, group.Idx, g50Index, false, true, false, 3, SIG_KNX_ME_C_VANEPOS_POS2, -1, false);
                    mExternal.CreateMEObject(cfgID, cfgID++, group.Idx, g50Index, false, true, true, 3, SIG_KNX_ME_S_VANEPOS_POS2, 10, true);
                    mExternal.CreateMEObject(cfgID, cfgID++, group.Idx, g50Index, false, true, false, 3, SIG_KNX_ME_C_VANEPOS_POS3, -1, false);
                    mExternal.CreateMEObject(cfgID, cfgID++, group.Idx, g50Index, false, true, true, 3, SIG_KNX_ME_S_VANEPOS_POS3, 9, true);
                    mExternal.CreateMEObject(cfgID, cfgID++, group.Idx, g50Index, false, true, false, 3, SIG_KNX_ME_C_VANEPOS_POS4, -1, false);
                    mExternal.CreateMEObject(cfgID, cfgID++, group.Idx, g50Index, false, true, true, 3, SIG_KNX_ME_S_VANEPOS_POS4, 8, true);
                    mExternal.CreateMEObject(cfgID, cfgID++, group.Idx, g50Index, false, true, false, 3, SIG_KNX_ME_C_VANEPOS_VERT, -1, false);
                    mExternal.CreateMEObject(cfgID, cfgID++, group.Idx, g50Index, false, true, true, 3, SIG_KNX_ME_S_VANEPOS_VERT, SIG_KNX_ME_C_SBACKMODE_IC, true);

                }
                //binary control only
                else if (vanePos.BitControlEnabled)
                {
                    // Control only: five objects, each with -1 and false as the last two
                    // arguments.
                    mExternal.CreateMEObject(cfgID, cfgID++, group.Idx, g50Index, false, true, false, 3, SIG_KNX_ME_C_VANEPOS_HORIZ, -1, false);
                    mExternal.CreateMEObject(cfgID, cfgID++, group.Idx, g50Index, false, true, false, 3, SIG_KNX_ME_C_VANEPOS_POS2, -1, false);
                    mExternal.CreateMEObject(cfgID, cfgID++, group.Idx, g50Index, false, true, false, 3, SIG_KNX_ME_C_VANEPOS_POS3, -1, false);
                    mExternal.CreateMEObject(cfgID, cfgID++, group.Idx, g50Index, false, true, false, 3, SIG_KNX_ME_C_VANEPOS_POS4, -1, false);
                    mExternal.CreateMEObject(cfgID, cfgID++, group.Idx, g50Index, false, true, false, 3, SIG_KNX_ME_C_VANEPOS_VERT, -1, false);
                }
                //binary status only
                else if (vanePos.BitStatusEnabled)
                {
                    // Status only: the same five status calls as in the combined branch.
                    mExternal.CreateMEObject(cfgID, cfgID++, group.Idx, g50Index, false, true, true, 3, SIG_KNX_ME_S_VANEPOS_HORIZ, 7, true);
                    mExternal.CreateMEObject(cfgID, cfgID++, group.Idx, g50Index, false, true, true, 3, SIG_KNX_ME_S_VANEPOS_POS2, 10, true);
                    mExternal.CreateMEObject(cfgID, cfgID++, group.Idx, g50Index, false, true, true, 3, SIG_KNX_ME_S_VANEPOS_POS3, 9, true);
                    mExternal.CreateMEObject(cfgID, cfgID++, group.Idx, g50Index, false, true, true, 3, SIG_KNX_ME_S_VANEPOS_POS4, 8, true);
                    mExternal.CreateMEObject(cfgID, cfgID++, group.Idx, g50Index, false, true, true, 3, SIG_KNX_ME_S_VANEPOS_VERT, SIG_KNX_ME_C_SBACKMODE_IC, true);
                }
                //Auto swing
                if (vanePos.AutoEnabled)
                {
                    // The swing status passes 4, the tenth argument of the bus swing control
                    // object.
                    mExternal.CreateMEObject(cfgID, cfgID++, group.Idx, g50Index, false, true, false, 3, SIG_KNX_ME_C_VANEPOS_SWING, -1, false);
                    mExternal.CreateMEObject(cfgID, cfgID++, group.Idx, g50Index, false, true, true, 3, SIG_KNX_ME_S_VANEPOS_SWING, 4, true);
                }
            }

            // When the local temperature sensor is enabled, the setpoint control object takes a
            // different signal value. Its status object keeps 4 either way.
            if (group.Type == MEGroupType.IC || group.Type == MEGroupType.FU)
            {
                //common setpoint
                int signalVal = 4;
                // The eighth argument keeps one value per feature from here on: 4 for the setpoint
                // pair, 5 for ambient temperature, 6 for operating status, and 13 and 14 for the
                // two disable pairs.
                if (tempSensor.Enabled)
                {
                    signalVal = SIG_KNX_ME_C_HEATMODE_ATW; //get int from configured local temperature control signal
                }
                mExternal.CreateMEObject(cfgID, cfgID++, group.Idx, g50Index, false, true, false, signalVal, SIG_KNX_ME_C_SETPOINT_IC, -1, false);
                mExternal.CreateMEObject(cfgID, cfgID++, group.Idx, g50Index, false, true, true, 4, SIG_KNX_ME_S_SETPOINT_IC, -1, false);
            }
            else if (group.Type == MEGroupType.BU || group.Type == MEGroupType.WH || group.Type == MEGroupType.CEH)
            {
                //common setpoint
                int signalVal = 4;
                // The same tempSensor.Enabled flag also changes the setpoint control value for BU,
                // WH and CEH groups, although those types never get the local temperature objects.
                if (tempSensor.Enabled)
                {
                    signalVal = SIG_KNX_ME_C_HEATMODE_ATW; //get int from configured local temperature control signal
                }
                mExternal.CreateMEObject(cfgID, cfgID++, group.Idx, g50Index, false, true, false, signalVal, SIG_KNX_ME_C_SETPOINT, -1, false);
                mExternal.CreateMEObject(cfgID, cfgID++, group.Idx, g50Index, false, true, true, 4, SIG_KNX_ME_S_SETPOINT, -1, false);
            }
            //ambient temp
            if (group.Type != MEGroupType.LC)
            {
                // Ambient status is a single object under the same != LC test as on the bus side.
                mExternal.CreateMEObject(cfgID, cfgID++, group.Idx, g50Index, false, true, true, 5, SIG_KNX_ME_S_AMBTEMP, -1, false);
            }
            //room temp localy
            if (group.Type == MEGroupType.IC || group.Type == MEGroupType.FU)
            {
                // This mirrors the bus-side local temperature object, which has the same IU/FU and
                // sensor-enabled conditions.
                if (tempSensor.Enabled)
                {
                    // For IC and FU with the sensor enabled, the ambient status and this control
                    // object take two consecutive IDs, status first, in the same order as the bus
                    // pass.
                    mExternal.CreateMEObject(cfgID, cfgID++, group.Idx, g50Index, false, true, false, SIG_KNX_ME_S_HWATERMODE_ATW, SIG_KNX_ME_C_AMBTEMP, -1, false);
                }
            }
            //operating status
            if (group.Type == MEGroupType.IC)
            {
                // This pair is IC only on both sides, so an FU group has two fewer controller
                // objects from here on than an IC group with the same settings.
                mExternal.CreateMEObject(cfgID, cfgID++, group.Idx, g50Index, false, true, false, 6, SIG_KNX_ME_C_OPSTATUS_LS, -1, false);
                mExternal.CreateMEObject(cfgID, cfgID++, group.Idx, g50Index, false, true, true, 6, SIG_KNX_ME_S_OPSTATUS_LS, -1, false);
            }
            //on/off disable
            mExternal.CreateMEObject(cfgID, cfgID++, group.Idx, g50Index, false, true, false, 13, SIG_KNX_ME_C_ONOFF_DIS, -1, false);
            // The on/off and op mode disable pairs are unconditional. Each pair shares one eighth
            // argument, and only the seventh argument tells control from status.
            mExternal.CreateMEObject(cfgID, cfgID++, group.Idx, g50Index, false, true, true, 13, SIG_KNX_ME_S_ONOFF_DIS, -1, false);
            //op mode disable
            mExternal.CreateMEObject(cfgID, cfgID++, group.Idx, g50Index, false, true, false, 14, SIG_KNX_ME_C_OPMODE_DIS, -1, false);
            mExternal.CreateMEObject(cfgID, cfgID++, group.Idx, g50Index, false, true, true, 14, SIG_KNX_ME_S_OPMODE_DIS, -1, false);

            if (group.Type != MEGroupType.LC)
            {
                //setpoint disable, not for LC
                mExternal.CreateMEObject(cfgID, cfgID++, group.Idx, g50Index, false, true, false, SIG_KNX_ME_S_HEATMODE_IC, SIG_KNX_ME_C_SPOINT_DIS, -1, false);
                // Setpoint disable uses != LC, as on the bus side, and both objects share the
                // eighth argument SIG_KNX_ME_S_HEATMODE_IC.
                mExternal.CreateMEObject(cfgID, cfgID++, group.Idx, g50Index, false, true, true, SIG_KNX_ME_S_HEATMODE_IC, SIG_KNX_ME_S_SPOINT_DIS, -1, false);
            }
            if (group.Type == MEGroupType.IC || group.Type == MEGroupType.FU)
            {
                //filter disable, not for LC an ATW
                mExternal.CreateMEObject(cfgID, cfgID++, group.Idx, g50Index, false, true, false, SIG_KNX_ME_C_COOLMODE_IC, SIG_KNX_ME_C_FILTER_DIS, -1, false);
                // Filter disable is IC and FU only, and both objects share the eighth argument
                // SIG_KNX_ME_C_COOLMODE_IC.
                mExternal.CreateMEObject(cfgID, cfgID++, group.Idx, g50Index, false, true, true, SIG_KNX_ME_C_COOLMODE_IC, SIG_KNX_ME_S_FILTER_DIS, -1, false);
            }
            //op time
            mExternal.CreateMEObject(cfgID, cfgID++, group.Idx, g50Index, false, true, true, 8, SIG_KNX_ME_S_OPTIME, SIG_KNX_ME_C_AUTOMODE_LS, false);
            //error
            mExternal.CreateMEObject(cfgID, cfgID++, group.Idx, g50Index, false, true, true, 9, SIG_KNX_ME_S_GROUPERR, -1, false);
            //error code
            mExternal.CreateMEObject(cfgID, cfgID++, group.Idx, g50Index, false, true, true, 10, SIG_KNX_ME_S_GROUPERRCODE, -1, false);
            //error reset
            mExternal.CreateMEObject(cfgID, cfgID++, group.Idx, g50Index, false, true, false, 11, SIG_KNX_ME_C_GROUPERRRST, -1, false);
            //model
            mExternal.CreateMEObject(cfgID, cfgID++, group.Idx, g50Index, false, true, true, 12, SIG_KNX_ME_S_MODEL, -1, false);
            // This is mirrored from the bus pass: setback on/off needs the setback option and an
            // AE_200 or EB_50GU controller.
            if (group.Type == MEGroupType.IC || group.Type == MEGroupType.FU)
            {
                // The five unconditional objects just above pass eighth arguments 8 to 12 in order
                // and keep the bus order OPTIME, GROUPERR, GROUPERRCODE, GROUPERRRST, MODEL. The
                // setback pair here repeats the bus nested test, so on this side too a group has
                // all six setback objects or none.
                if (opMode.EnableSetback)
                {
                    if (controllerModel == ControllerModel.AE_200 ||
                       controllerModel == ControllerModel.EB_50GU)
                    {
                        mExternal.CreateMEObject(cfgID, cfgID++, group.Idx, g50Index, false, true, false, SIG_KNX_ME_C_DRYMODE_IC, SIG_KNX_ME_C_SBACK, -1, false);
                        mExternal.CreateMEObject(cfgID, cfgID++, group.Idx, g50Index, false, true, true, SIG_KNX_ME_C_DRYMODE_IC, SIG_KNX_ME_S_SBACK, -1, false);
                    }
                }
            }
            //IU dual setpoint upper
            if (group.Type == MEGroupType.IC || group.Type == MEGroupType.FU)
            {
                // The dual setpoint blocks follow the bus alternation. Adjacent IC/FU and
                // BU/WH/CEH blocks share one eighth argument, for example
                // SIG_KNX_ME_S_SBACK_COOLMODE_IC for DUAL_UPPER here and for HEAT_ATW next, and
                // both objects of each pair use it.
                if (group.DualSetPoint && compatibility == CompatibilityMode.NEW_MODEL)
                {
                    mExternal.CreateMEObject(cfgID, cfgID++, group.Idx, g50Index, false, true, false, SIG_KNX_ME_S_SBACK_COOLMODE_IC, SIG_KNX_ME_C_SPOINT_DUAL_UPPER, -1, false);
                    mExternal.CreateMEObject(cfgID, cfgID++, group.Idx, g50Index, false, true, true, SIG_KNX_ME_S_SBACK_COOLMODE_IC, SIG_KNX_ME_S_SPOINT_DUAL_UPPER, -1, false);
                }
            }
            //ATW dual setpoint
            if (group.Type == MEGroupType.BU || group.Type == MEGroupType.WH || group.Type == MEGroupType.CEH)
            {
                if (group.DualSetPoint && compatibility == CompatibilityMode.NEW_MODEL)
                {
                    mExternal.CreateMEObject(cfgID, cfgID++, group.Idx, g50Index, false, true, false, SIG_KNX_ME_S_SBACK_COOLMODE_IC, SIG_KNX_ME_C_SPOINT_HEAT_ATW, -1, false);
                    mExternal.CreateMEObject(cfgID, cfgID++, group.Idx, g50Index, false, true, true, SIG_KNX_ME_S_SBACK_COOLMODE_IC, SIG_KNX_ME_S_SPOINT_HEAT_ATW, -1, false);
                }
            }
            //IU dual setpoint lower
            if (group.Type == MEGroupType.IC || group.Type == MEGroupType.FU)
            {
                if (group.DualSetPoint && compatibility == CompatibilityMode.NEW_MODEL)
                {
                    // The LOWER and ECO pairs both use SIG_KNX_ME_C_MODE_LS as the eighth
                    // argument.
                    mExternal.CreateMEObject(cfgID, cfgID++, group.Idx, g50Index, false, true, false, SIG_KNX_ME_C_MODE_LS, SIG_KNX_ME_C_SPOINT_DUAL_LOWER, -1, false);
                    mExternal.CreateMEObject(cfgID, cfgID++, group.Idx, g50Index, false, true, true, SIG_KNX_ME_C_MODE_LS, SIG_KNX_ME_S_SPOINT_DUAL_LOWER, -1, false);
                }
            }
            //ATW dual setpoint
            if (group.Type == MEGroupType.BU || group.Type == MEGroupType.WH || group.Type == MEGroupType.CEH)
            {
                if (group.DualSetPoint && compatibility == CompatibilityMode.NEW_MODEL)
                {
                    mExternal.CreateMEObject(cfgID, cfgID++, group.Idx, g50Index, false, true, false, SIG_KNX_ME_C_MODE_LS, SIG_KNX_ME_C_SPOINT_ECO, -1, false);
                    mExternal.CreateMEObject(cfgID, cfgID++, group.Idx, g50Index, false, true, true, SIG_KNX_ME_C_MODE_LS, SIG_KNX_ME_S_SPOINT_ECO, -1, false);
                }
            }
            //IU dual setpoint
            if (group.Type == MEGroupType.IC || group.Type == MEGroupType.FU)
            {
                if (group.DualSetPoint && compatibility == CompatibilityMode.NEW_MODEL)
                {
                    // The AUTO and HWATER pairs both use SIG_KNX_ME_S_MODE_LS as the eighth
                    // argument.
                    mExternal.CreateMEObject(cfgID, cfgID++, group.Idx, g50Index, false, true, false, SIG_KNX_ME_S_MODE_LS, SIG_KNX_ME_C_SPOINT_AUTO, -1, false);
                    mExternal.CreateMEObject(cfgID, cfgID++, group.Idx, g50Index, false, true, true, SIG_KNX_ME_S_MODE_LS, SIG_KNX_ME_S_SPOINT_AUTO, -1, false);
                }
            }
            //ATW dual setpoint
            if (group.Type == MEGroupType.BU || group.Type == MEGroupType.WH || group.Type == MEGroupType.CEH)
            {
                if (group.DualSetPoint && compatibility == CompatibilityMode.NEW_MODEL)
                {
                    mExternal.CreateMEObject(cfgID, cfgID++, group.Idx, g50Index, false, true, false, SIG_KNX_ME_S_MODE_LS, SIG_KNX_ME_C_SPOINT_HWATER, -1, false);
                    mExternal.CreateMEObject(cfgID, cfgID++, group.Idx, g50Index, false, true, true, SIG_KNX_ME_S_MODE_LS, SIG_KNX_ME_S_SPOINT_HWATER, -1, false);
                }
            }
            //IU dual setpoint
            if (group.Type == MEGroupType.IC || group.Type == MEGroupType.FU)
            {
                // As in the bus pass, the setback setpoint pairs additionally need EnableSetback
                // but not a particular controller model.
                if (group.DualSetPoint && compatibility == CompatibilityMode.NEW_MODEL && opMode.EnableSetback)
                {
                    // As on the bus side, the IC/FU setback setpoint pairs need EnableSetback,
                    // while the BU/WH/CEH FREEZE block at the same position does not. With
                    // DualSetPoint and NEW_MODEL, a BU, WH or CEH group's dual section is
                    // therefore ten objects, and an IC or FU group's is six or ten.
                    mExternal.CreateMEObject(cfgID, cfgID++, group.Idx, g50Index, false, true, false, SIG_KNX_ME_C_AUTOMODE_LS, SIG_KNX_ME_C_SPOINT_SBACKU, -1, false);
                    mExternal.CreateMEObject(cfgID, cfgID++, group.Idx, g50Index, false, true, true, SIG_KNX_ME_C_AUTOMODE_LS, SIG_KNX_ME_S_SPOINT_SBACKU, -1, false);
                }
            }
            //ATW common
            if (group.Type == MEGroupType.BU || group.Type == MEGroupType.WH || group.Type == MEGroupType.CEH)
            {
                if (group.DualSetPoint && compatibility == CompatibilityMode.NEW_MODEL)
                {
                    mExternal.CreateMEObject(cfgID, cfgID++, group.Idx, g50Index, false, true, false, SIG_KNX_ME_C_AUTOMODE_LS, SIG_KNX_ME_C_SPOINT_FREEZE, -1, false);
                    mExternal.CreateMEObject(cfgID, cfgID++, group.Idx, g50Index, false, true, true, SIG_KNX_ME_C_AUTOMODE_LS, SIG_KNX_ME_S_SPOINT_FREEZE, -1, false);
                }
            }
            //IU common
            if (group.Type == MEGroupType.IC || group.Type == MEGroupType.FU)
            {
                if (group.DualSetPoint && compatibility == CompatibilityMode.NEW_MODEL && opMode.EnableSetback)
                {
                    mExternal.CreateMEObject(cfgID, cfgID++, group.Idx, g50Index, false, true, false, SIG_KNX_ME_S_AUTOMODE_LS, SIG_KNX_ME_C_SPOINT_SBACKL, -1, false);
                    mExternal.CreateMEObject(cfgID, cfgID++, group.Idx, g50Index, false, true, true, SIG_KNX_ME_S_AUTOMODE_LS, SIG_KNX_ME_S_SPOINT_SBACKL, -1, false);
                }
            }
            //ATW common
            if (group.Type == MEGroupType.BU || group.Type == MEGroupType.WH || group.Type == MEGroupType.CEH)
            {
                if (group.DualSetPoint && compatibility == CompatibilityMode.NEW_MODEL)
                {
                    mExternal.CreateMEObject(cfgID, cfgID++, group.Idx, g50Index, false, true, false, SIG_KNX_ME_S_AUTOMODE_LS, SIG_KNX_ME_C_SPOINT_COOLATW, -1, false);
                    mExternal.CreateMEObject(cfgID, cfgID++, group.Idx, g50Index, false, true, true, SIG_KNX_ME_S_AUTOMODE_LS, SIG_KNX_ME_S_SPOINT_COOLATW, -1, false);
                }
            }
            //outdoor temp
            if (group.Type == MEGroupType.CEH && controllerModel == ControllerModel.AE_200)
            {
                // Outdoor temperature is a single status object under the same CEH and AE_200 test
                // as on the bus side.
                mExternal.CreateMEObject(cfgID, cfgID++, group.Idx, g50Index, false, true, true, SIG_KNX_ME_S_BYPASSMODE_LS, SIG_KNX_ME_S_OUTDOOR_TEMP, -1, false);
            }
            //filter status
            if (group.Type == MEGroupType.IC || group.Type == MEGroupType.LC || group.Type == MEGroupType.FU)
            {
                // Filter status passes true and the reset passes false as the seventh argument,
                // matching the fifth arguments true and false of the bus filter objects. The two
                // passes therefore end on the same pair.
                mExternal.CreateMEObject(cfgID, cfgID++, group.Idx, g50Index, false, true, true, SIG_KNX_ME_C_MODE_ATW, SIG_KNX_ME_S_FILTER, -1, false);
                // This is the last controller object and nothing follows, so cfgID is passed
                // without incrementing.
                mExternal.CreateMEObject(cfgID, cfgID, group.Idx, g50Index, false, true, false, SIG_KNX_ME_S_MODE_ATW, SIG_KNX_ME_S_FILTER_RST, -1, false);
            }
        }
    }
}
