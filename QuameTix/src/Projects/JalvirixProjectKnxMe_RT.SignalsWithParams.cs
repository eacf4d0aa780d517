/*
 * Builds, for one ME group, the KNX-side objects and then the ME-side objects that go with them.
 * The group type, controller model, compatibility mode and the operating-mode, fan-speed, vane and
 * temperature-sensor settings decide which objects exist. One running index numbers the objects.
 * The KNX pass starts it at the current KnxObjects count, or at configID. The ME pass resets it to
 * the MeObjects count, or to configID. Every create call then moves it on by exactly one. The ME
 * pass repeats the KNX pass's conditions in the same order, so both passes create the same number
 * of objects for a given group. Consumption objects come last on both sides.
 */
using System;
using QuameTix.Common_classes.Functionallity.Specific;
using QuameTix.Protocols.ME;
using QuameTix.Protocols.KNX;
using QuameTix.Common_classes.Models;
using QuameTix.Common_classes.Models.Consumption;

namespace QuameTix.Projects
{
    /// <summary>
    /// Project for KNX-ME in RT 
    /// </summary>
    public partial class JalvirixProjectKnxMe_RT : IntesisProject
    {
        /// <summary>
        /// Creates the signals with parameters.
        /// </summary>
        /// <param name="g50Index">Index of the g50.</param>
        /// <param name="opMode">The opmode.</param>
        /// <param name="fanSpeed">The fan speed.</param>
        /// <param name="tempSensor">The temp sensor.</param>
        /// <param name="vanePos">The van position.</param>
        private void CreateSignalsWithParams(int g50Index, ControllerModel controllerModel, CompatibilityMode compatibility, MeGroup group, OperatingMode opMode, FanSpeed fanSpeed, TempSensor tempSensor, VanePosition vanePos, int configID = -1)
        {
            // Running number for the next object. Every create call below takes it with a postfix
            // increment, so objects get consecutive numbers in the exact order the calls run.
            // Adding, removing or moving any call shifts the number of every later object in this
            // group, on that side.
            int idx;

            // A configID of -1, the default, means append: numbering continues after the objects
            // already held. Any other value makes numbering start there, so a caller can place a
            // group at a known position. With configID 20, the two objects created first get 20
            // and 21.
            if (configID == -1)
            {
                // Example: with 37 KNX objects already present, this group's first object gets 37
                // and its second gets 38. The count is read once here, so it does not change while
                // this method is adding objects.
                idx = mInternal.KnxObjects.Count;
            }
            else
            {
                // A supplied configID is used as given. Nothing here compares it with the current
                // object count or with the count on the ME side.
                idx = configID;
            }
            // This first pair is created for every group type, before any type-specific branch. It
            // uses signals 0 and 1. The second call passes true as its fifth argument, the same
            // way the calls for S_-named signals below do.
            CreateKNXMEObject(group.Idx, g50Index, 0, idx++);
            CreateKNXMEObject(group.Idx, g50Index, 1, idx++, true);

            // IC and FU groups share this operating-mode block. The DPT choice is an if/else-if
            // chain: DPT_20105, DPT_5X or DPT_5X_LEG_ME each create one pair, and any other
            // OpmodeDpt value creates none. The flags that follow are tested independently of that
            // chain.
            if (group.Type == MEGroupType.IC || group.Type == MEGroupType.FU)
            {
                if (opMode.OpmodeDpt == BaseDptHvac.DPT_20105)
                {
                    // The DPT_20105 pair passes 0 as its trailing argument, while the other two
                    // DPT branches pass named constants there. The status call in each branch
                    // relies on the method's defaults for everything after the fifth argument.
                    CreateKNXMEObject(group.Idx, g50Index, 2, idx++, false, true, 0, false, false, 0);
                    CreateKNXMEObject(group.Idx, g50Index, 3, idx++, true);
                }
                else if (opMode.OpmodeDpt == BaseDptHvac.DPT_5X)
                {
                    CreateKNXMEObject(group.Idx, g50Index, 4, idx++, false, true, 0, false, false, SIG_KNX_ME_S_SBACK_COOLMODE_IC);
                    CreateKNXMEObject(group.Idx, g50Index, 5, idx++, true);
                }
                else if (opMode.OpmodeDpt == BaseDptHvac.DPT_5X_LEG_ME)
                {
                    CreateKNXMEObject(group.Idx, g50Index, 6, idx++, false, true, 0, false, false, SIG_KNX_ME_S_AUTOMODE_LS);
                    CreateKNXMEObject(group.Idx, g50Index, 7, idx++, true);
                }
                // Dpt1100Enabled and Dpt5001Enabled each add their own pair, whatever DPT was
                // chosen above. A group can therefore end up with as many as three operating-mode
                // value pairs: one per DPT branch plus these two.
                if (opMode.Dpt1100Enabled)
                {
                    CreateKNXMEObject(group.Idx, g50Index, 8, idx++, false, true, 0, false, false, 5);
                    CreateKNXMEObject(group.Idx, g50Index, 9, idx++, true);
                }
                if (opMode.Dpt5001Enabled)
                {
                    // The Dpt5001 pair passes nothing beyond the index. Both calls rely on the
                    // method's defaults for every later argument, including the fifth, which the
                    // S_-named status calls elsewhere set to true.
                    CreateKNXMEObject(group.Idx, g50Index, 10, idx++);
                    CreateKNXMEObject(group.Idx, g50Index, 11, idx++);
                }
                // The two bit flags choose one of four layouts. Both flags give interleaved
                // control and status objects, ten in all. Control alone gives only the five
                // control objects. Status alone gives only the five status objects. Neither flag
                // gives none. The same four-way pattern recurs below for LC modes, ATW modes, fan
                // speeds and vane positions.
                if (opMode.BitControlEnabled && opMode.BitStatusEnabled)
                {
                    CreateKNXMEObject(group.Idx, g50Index, 12, idx++, false, true, 0, false, false, 6);
                    CreateKNXMEObject(group.Idx, g50Index, 13, idx++, true);
                    CreateKNXMEObject(group.Idx, g50Index, 14, idx++, false, true, 0, false, false, 7);
                    CreateKNXMEObject(group.Idx, g50Index, SIG_KNX_ME_S_HEATMODE_IC, idx++, true);
                    CreateKNXMEObject(group.Idx, g50Index, SIG_KNX_ME_C_COOLMODE_IC, idx++, false, true, 0, false, false, 8);
                    CreateKNXMEObject(group.Idx, g50Index, SIG_KNX_ME_S_COOLMODE_IC, idx++, true);
                    CreateKNXMEObject(group.Idx, g50Index, SIG_KNX_ME_C_FANMODE_IC, idx++, false, true, 0, false, false, 9);
                    CreateKNXMEObject(group.Idx, g50Index, SIG_KNX_ME_S_FANMODE_IC, idx++, true);
                    CreateKNXMEObject(group.Idx, g50Index, SIG_KNX_ME_C_DRYMODE_IC, idx++, false, true, 0, false, false, 10);
                    CreateKNXMEObject(group.Idx, g50Index, SIG_KNX_ME_S_DRYMODE_IC, idx++, true);
                }
                else if (opMode.BitControlEnabled)
                {
                    CreateKNXMEObject(group.Idx, g50Index, 12, idx++, false, true, 0, false, false, 6);
                    CreateKNXMEObject(group.Idx, g50Index, 14, idx++, false, true, 0, false, false, 7);
                    CreateKNXMEObject(group.Idx, g50Index, SIG_KNX_ME_C_COOLMODE_IC, idx++, false, true, 0, false, false, 8);
                    CreateKNXMEObject(group.Idx, g50Index, SIG_KNX_ME_C_FANMODE_IC, idx++, false, true, 0, false, false, 9);
                    CreateKNXMEObject(group.Idx, g50Index, SIG_KNX_ME_C_DRYMODE_IC, idx++, false, true, 0, false, false, 10);
                }
                else if (opMode.BitStatusEnabled)
                {
                    CreateKNXMEObject(group.Idx, g50Index, 13, idx++, true);
                    CreateKNXMEObject(group.Idx, g50Index, SIG_KNX_ME_S_HEATMODE_IC, idx++, true);
                    CreateKNXMEObject(group.Idx, g50Index, SIG_KNX_ME_S_COOLMODE_IC, idx++, true);
                    CreateKNXMEObject(group.Idx, g50Index, SIG_KNX_ME_S_FANMODE_IC, idx++, true);
                    CreateKNXMEObject(group.Idx, g50Index, SIG_KNX_ME_S_DRYMODE_IC, idx++, true);
                }
                
                // These two status objects are created for every IC and FU group, whatever the bit
                // flags say. They sit after the bit block, so their numbers depend on how many bit
                // objects came before them.
                CreateKNXMEObject(group.Idx, g50Index, SIG_KNX_ME_S_AUTOHEATMODE_IC, idx++, true);
                CreateKNXMEObject(group.Idx, g50Index, SIG_KNX_ME_S_AUTOCOOLMODE_IC, idx++, true);

                // The setback mode objects need EnableSetback and an AE_200 or EB_50GU controller
                // as well. With any other controller the flag alone creates nothing here. The same
                // two-part test guards the SBACK pair further down and both matching ME blocks.
                if (opMode.EnableSetback)
                {
                    if(controllerModel == ControllerModel.AE_200 || controllerModel == ControllerModel.EB_50GU)
                    {
                        // When the test passes it adds four objects: one control and three status.
                        // The three status objects share no control partner apart from the first
                        // one.
                        CreateKNXMEObject(group.Idx, g50Index, SIG_KNX_ME_C_SBACKMODE_IC, idx++, false, true, 0, false, false, 13);
                        CreateKNXMEObject(group.Idx, g50Index, SIG_KNX_ME_S_SBACKMODE_IC, idx++, true);
                        CreateKNXMEObject(group.Idx, g50Index, SIG_KNX_ME_S_SBACK_HEATMODE_IC, idx++, true);
                        CreateKNXMEObject(group.Idx, g50Index, SIG_KNX_ME_S_SBACK_COOLMODE_IC, idx++, true);
                    }
                }
            }

            // LC groups always get the mode control and status pair. After it comes the four-way
            // bit-flag layout over three modes. With both flags set, an LC group gets eight
            // objects from this block.
            if (group.Type == MEGroupType.LC)
            {
                // This control call passes five arguments after the index and leaves the last
                // parameter to its default. The LC mode pair is the only part of this block that
                // does not depend on a flag.
                CreateKNXMEObject(group.Idx, g50Index, SIG_KNX_ME_C_MODE_LS, idx++, false, true, 0, false, false);
                CreateKNXMEObject(group.Idx, g50Index, SIG_KNX_ME_S_MODE_LS, idx++, true);
                if (opMode.BitControlEnabled && opMode.BitStatusEnabled)
                {
                    CreateKNXMEObject(group.Idx, g50Index, SIG_KNX_ME_C_AUTOMODE_LS, idx++, false, true, 0, false, false, 6);
                    CreateKNXMEObject(group.Idx, g50Index, SIG_KNX_ME_S_AUTOMODE_LS, idx++, true);
                    CreateKNXMEObject(group.Idx, g50Index, SIG_KNX_ME_C_RECOVMODE_LS, idx++, false, true, 0, false, false, 7);
                    CreateKNXMEObject(group.Idx, g50Index, SIG_KNX_ME_S_RECOVMODE_LS, idx++, true);
                    CreateKNXMEObject(group.Idx, g50Index, SIG_KNX_ME_C_BYPASSMODE_LS, idx++, false, true, 0, false, false, 10);
                    CreateKNXMEObject(group.Idx, g50Index, SIG_KNX_ME_S_BYPASSMODE_LS, idx++, true);
                }
                else if (opMode.BitControlEnabled)
                {
                    CreateKNXMEObject(group.Idx, g50Index, SIG_KNX_ME_C_AUTOMODE_LS, idx++, false, true, 0, false, false, 6);
                    CreateKNXMEObject(group.Idx, g50Index, SIG_KNX_ME_C_RECOVMODE_LS, idx++, false, true, 0, false, false, 7);
                    CreateKNXMEObject(group.Idx, g50Index, SIG_KNX_ME_C_BYPASSMODE_LS, idx++, false, true, 0, false, false, 10);
                }
                else if (opMode.BitStatusEnabled)
                {
                    CreateKNXMEObject(group.Idx, g50Index, SIG_KNX_ME_S_AUTOMODE_LS, idx++, true);
                    CreateKNXMEObject(group.Idx, g50Index, SIG_KNX_ME_S_RECOVMODE_LS, idx++, true);
                    CreateKNXMEObject(group.Idx, g50Index, SIG_KNX_ME_S_BYPASSMODE_LS, idx++, true);
                }
            }

            // BU, WH and CEH share one block. The mode control call passes only up to the sixth
            // argument and relies on the method's defaults for the rest. The bit-flag layout
            // covers five modes, so both flags give ten objects after the mode pair.
            if (group.Type == MEGroupType.BU || group.Type == MEGroupType.WH || group.Type == MEGroupType.CEH)
            {
                CreateKNXMEObject(group.Idx, g50Index, SIG_KNX_ME_C_MODE_ATW, idx++, false, true);
                CreateKNXMEObject(group.Idx, g50Index, SIG_KNX_ME_S_MODE_ATW, idx++, true);
                // The trailing arguments for the ATW bit objects are not in the order the modes
                // appear: freeze passes 9 while eco passes 10. The control-only branch below keeps
                // the same pairing of mode and trailing argument.
                if (opMode.BitControlEnabled && opMode.BitStatusEnabled)
                {
                    CreateKNXMEObject(group.Idx, g50Index, SIG_KNX_ME_C_HWATERMODE_ATW, idx++, false, true, 0, false, false, 6);
                    CreateKNXMEObject(group.Idx, g50Index, SIG_KNX_ME_S_HWATERMODE_ATW, idx++, true);
                    CreateKNXMEObject(group.Idx, g50Index, SIG_KNX_ME_C_HEATMODE_ATW, idx++, false, true, 0, false, false, 7);
                    CreateKNXMEObject(group.Idx, g50Index, SIG_KNX_ME_S_HEATMODE_ATW, idx++, true);
                    CreateKNXMEObject(group.Idx, g50Index, SIG_KNX_ME_C_COOLMODE_ATW, idx++, false, true, 0, false, false, 8);
                    CreateKNXMEObject(group.Idx, g50Index, SIG_KNX_ME_S_COOLMODE_ATW, idx++, true);
                    CreateKNXMEObject(group.Idx, g50Index, SIG_KNX_ME_C_ECOMODE_ATW, idx++, false, true, 0, false, false, 10);
                    CreateKNXMEObject(group.Idx, g50Index, SIG_KNX_ME_S_ECOMODE_ATW, idx++, true);
                    CreateKNXMEObject(group.Idx, g50Index, SIG_KNX_ME_C_FREEZEMODE_ATW, idx++, false, true, 0, false, false, 9);
                    CreateKNXMEObject(group.Idx, g50Index, SIG_KNX_ME_S_FREEZEMODE_ATW, idx++, true);
                }
                else if (opMode.BitControlEnabled)
                {
                    CreateKNXMEObject(group.Idx, g50Index, SIG_KNX_ME_C_HWATERMODE_ATW, idx++, false, true, 0, false, false, 6);
                    CreateKNXMEObject(group.Idx, g50Index, SIG_KNX_ME_C_HEATMODE_ATW, idx++, false, true, 0, false, false, 7);
                    CreateKNXMEObject(group.Idx, g50Index, SIG_KNX_ME_C_COOLMODE_ATW, idx++, false, true, 0, false, false, 8);
                    CreateKNXMEObject(group.Idx, g50Index, SIG_KNX_ME_C_ECOMODE_ATW, idx++, false, true, 0, false, false, 10);
                    CreateKNXMEObject(group.Idx, g50Index, SIG_KNX_ME_C_FREEZEMODE_ATW, idx++, false, true, 0, false, false, 9);
                }
                else if (opMode.BitStatusEnabled)
                {
                    CreateKNXMEObject(group.Idx, g50Index, SIG_KNX_ME_S_HWATERMODE_ATW, idx++, true);
                    CreateKNXMEObject(group.Idx, g50Index, SIG_KNX_ME_S_HEATMODE_ATW, idx++, true);
                    CreateKNXMEObject(group.Idx, g50Index, SIG_KNX_ME_S_COOLMODE_ATW, idx++, true);
                    CreateKNXMEObject(group.Idx, g50Index, SIG_KNX_ME_S_ECOMODE_ATW, idx++, true);
                    CreateKNXMEObject(group.Idx, g50Index, SIG_KNX_ME_S_FREEZEMODE_ATW, idx++, true);
                }
            }

            // Fan-speed objects exist for IC, LC and FU. group.FanSpeed is tested as a number of
            // speeds. The value-type pair is picked by an exact match on 4, 3 or 2, so 0, 1 or any
            // value above 4 gives no value-type pair even when a DPT is selected.
            if (group.Type == MEGroupType.IC || group.Type == MEGroupType.LC || group.Type == MEGroupType.FU)
            {
                // DPT_VALUE1 and DPT_SCALING are exclusive, so at most one value-type pair is
                // created. The enum variant passes a fixed trailing 1 for every speed count.
                if (fanSpeed.DptValue == DptFanSpeed.DPT_VALUE1)
                {
                    if (group.FanSpeed == 4)
                    {
                        CreateKNXMEObject(group.Idx, g50Index, SIG_KNX_ME_C_FANSPEED_ENUM4, idx++, false, true, 0, false, false, 1);
                        CreateKNXMEObject(group.Idx, g50Index, SIG_KNX_ME_S_FANSPEED_ENUM4, idx++, true);
                    }
                    else if (group.FanSpeed == 3)
                    {
                        CreateKNXMEObject(group.Idx, g50Index, SIG_KNX_ME_C_FANSPEED_ENUM3, idx++, false, true, 0, false, false, 1);
                        CreateKNXMEObject(group.Idx, g50Index, SIG_KNX_ME_S_FANSPEED_ENUM3, idx++, true);
                    }
                    else if (group.FanSpeed == 2)
                    {
                        CreateKNXMEObject(group.Idx, g50Index, SIG_KNX_ME_C_FANSPEED_ENUM2, idx++, false, true, 0, false, false, 1);
                        CreateKNXMEObject(group.Idx, g50Index, SIG_KNX_ME_S_FANSPEED_ENUM2, idx++, true);
                    }
                }
                else if (fanSpeed.DptValue == DptFanSpeed.DPT_SCALING)
                {
                    // The scaling variant passes a different named constant as its trailing
                    // argument for each speed count. These are the same constants used as signal
                    // ids elsewhere in this method.
                    if (group.FanSpeed == 4)
                    {
                        CreateKNXMEObject(group.Idx, g50Index, SIG_KNX_ME_C_FANSPEED_SCALE4, idx++, false, true, 0, false, false, SIG_KNX_ME_C_COOLMODE_IC);
                        CreateKNXMEObject(group.Idx, g50Index, SIG_KNX_ME_S_FANSPEED_SCALE4, idx++, true);
                    }
                    else if (group.FanSpeed == 3)
                    {
                        CreateKNXMEObject(group.Idx, g50Index, SIG_KNX_ME_C_FANSPEED_SCALE3, idx++, false, true, 0, false, false, SIG_KNX_ME_C_FANMODE_IC);
                        CreateKNXMEObject(group.Idx, g50Index, SIG_KNX_ME_S_FANSPEED_SCALE3, idx++, true);
                    }
                    else if (group.FanSpeed == 2)
                    {
                        CreateKNXMEObject(group.Idx, g50Index, SIG_KNX_ME_C_FANSPEED_SCALE2, idx++, false, true, 0, false, false, SIG_KNX_ME_C_DRYMODE_IC);
                        CreateKNXMEObject(group.Idx, g50Index, SIG_KNX_ME_S_FANSPEED_SCALE2, idx++, true);
                    }
                }

                // The per-speed bit objects use cumulative thresholds rather than a switch.
                // FanSpeed 3 passes the >1 and >2 tests and gets speeds 1, 2 and 3: six objects
                // with both flags, or three with one flag. FanSpeed 1 or 0 gets none.
                if (fanSpeed.BitControlEnabled && fanSpeed.BitStatusEnabled)
                {
                    // Speeds 1 and 2 are created together under the same >1 test. A group with
                    // exactly two speeds therefore gets both at once, and no speed-count value
                    // creates speed 1 on its own.
                    if (group.FanSpeed > 1)
                    {
                        CreateKNXMEObject(group.Idx, g50Index, SIG_KNX_ME_C_FANSPEED_1, idx++, false, true, 0, false, false, 7);
                        CreateKNXMEObject(group.Idx, g50Index, SIG_KNX_ME_S_FANSPEED_1, idx++, true);
                        CreateKNXMEObject(group.Idx, g50Index, SIG_KNX_ME_C_FANSPEED_2, idx++, false, true, 0, false, false, 10);
                        CreateKNXMEObject(group.Idx, g50Index, SIG_KNX_ME_S_FANSPEED_2, idx++, true);
                    }
                    if (group.FanSpeed > 2)
                    {
                        CreateKNXMEObject(group.Idx, g50Index, SIG_KNX_ME_C_FANSPEED_3, idx++, false, true, 0, false, false, 9);
                        CreateKNXMEObject(group.Idx, g50Index, SIG_KNX_ME_S_FANSPEED_3, idx++, true);
                    }
                    if (group.FanSpeed > 3)
                    {
                        CreateKNXMEObject(group.Idx, g50Index, SIG_KNX_ME_C_FANSPEED_4, idx++, false, true, 0, false, false, 8);
                        CreateKNXMEObject(group.Idx, g50Index, SIG_KNX_ME_S_FANSPEED_4, idx++, true);
                    }
                }
                else if (fanSpeed.BitControlEnabled)
                {
                    if (group.FanSpeed > 1)
                    {
                        CreateKNXMEObject(group.Idx, g50Index, SIG_KNX_ME_C_FANSPEED_1, idx++, false, true, 0, false, false, 7);
                        CreateKNXMEObject(group.Idx, g50Index, SIG_KNX_ME_C_FANSPEED_2, idx++, false, true, 0, false, false, 10);
                    }
                    if (group.FanSpeed > 2)
                    {
                        CreateKNXMEObject(group.Idx, g50Index, SIG_KNX_ME_C_FANSPEED_3, idx++, false, true, 0, false, false, 9);
                    }
                    if (group.FanSpeed > 3)
                    {
                        CreateKNXMEObject(group.Idx, g50Index, SIG_KNX_ME_C_FANSPEED_4, idx++, false, true, 0, false, false, 8);
                    }
                }
                else if (fanSpeed.BitStatusEnabled)
                {
                    if (group.FanSpeed > 1)
                    {
                        CreateKNXMEObject(group.Idx, g50Index, SIG_KNX_ME_S_FANSPEED_1, idx++, true);
                        CreateKNXMEObject(group.Idx, g50Index, SIG_KNX_ME_S_FANSPEED_2, idx++, true);
                    }
                    if (group.FanSpeed > 2)
                    {
                        CreateKNXMEObject(group.Idx, g50Index, SIG_KNX_ME_S_FANSPEED_3, idx++, true);
                    }
                    if (group.FanSpeed > 3)
                    {
                        CreateKNXMEObject(group.Idx, g50Index, SIG_KNX_ME_S_FANSPEED_4, idx++, true);
                    }
                }

                // The auto fan pair needs AutoEnabled and a non-zero FanSpeed. FanSpeed 1 still
                // qualifies, even though it gets no per-speed or value-type objects, so such a
                // group has only the auto pair here.
                if (fanSpeed.AutoEnabled && group.FanSpeed != 0)
                {
                    CreateKNXMEObject(group.Idx, g50Index, SIG_KNX_ME_C_FANSPEED_AUTO, idx++, false, true, 0, false, false, 3);
                    CreateKNXMEObject(group.Idx, g50Index, SIG_KNX_ME_S_FANSPEED_AUTO, idx++, true);
                }
            }

            // Vane objects exist only for IC groups. The DPT choice again creates at most one
            // pair, and an unmatched DptValue creates none while the flags below still apply.
            if (group.Type == MEGroupType.IC)
            {
                if (vanePos.DptValue == DptVanePosition.DPT_VALUE1)
                {
                    CreateKNXMEObject(group.Idx, g50Index, SIG_KNX_ME_C_VANEPOS_ENUM, idx++, false, true, 0, false, false, 2);
                    CreateKNXMEObject(group.Idx, g50Index, SIG_KNX_ME_S_VANEPOS_ENUM, idx++, true);
                }
                else if (vanePos.DptValue == DptVanePosition.DPT_SCALING)
                {
                    CreateKNXMEObject(group.Idx, g50Index, SIG_KNX_ME_C_VANEPOS_SCALE, idx++, false, true, 0, false, false, SIG_KNX_ME_S_AUTOHEATMODE_IC);
                    CreateKNXMEObject(group.Idx, g50Index, SIG_KNX_ME_S_VANEPOS_SCALE, idx++, true);
                }

                // AutoEnabled controls two separate pairs: the VANEPOS_AUTO pair here, before the
                // bit objects, and the swing pair after them. Because they sit on either side of
                // the bit block, turning the flag on moves the numbers of the bit objects as well
                // as adding four objects.
                if (vanePos.AutoEnabled)
                {
                    CreateKNXMEObject(group.Idx, g50Index, SIG_KNX_ME_C_VANEPOS_AUTO, idx++, false, true, 0, false, false, 3);
                    CreateKNXMEObject(group.Idx, g50Index, SIG_KNX_ME_S_VANEPOS_AUTO, idx++, true);
                }

                // Five vane positions follow the four-way bit-flag layout. With both flags set
                // this adds ten objects, and the trailing arguments for POS2 to POS4 run 10, 9, 8,
                // as with the fan speeds.
                if (vanePos.BitControlEnabled && vanePos.BitStatusEnabled)
                {
                    CreateKNXMEObject(group.Idx, g50Index, SIG_KNX_ME_C_VANEPOS_HORIZ, idx++, false, true, 0, false, false, 7);
                    CreateKNXMEObject(group.Idx, g50Index, SIG_KNX_ME_S_VANEPOS_HORIZ, idx++, true);
                    CreateKNXMEObject(group.Idx, g50Index, SIG_KNX_ME_C_VANEPOS_POS2, idx++, false, true, 0, false, false, 10);
                    CreateKNXMEObject(group.Idx, g50Index, SIG_KNX_ME_S_VANEPOS_POS2, idx++, true);
                    CreateKNXMEObject(group.Idx, g50Index, SIG_KNX_ME_C_VANEPOS_POS3, idx++, false, true, 0, false, false, 9);
                    CreateKNXMEObject(group.Idx, g50Index, SIG_KNX_ME_S_VANEPOS_POS3, idx++, true);
                    CreateKNXMEObject(group.Idx, g50Index, SIG_KNX_ME_C_VANEPOS_POS4, idx++, false, true, 0, false, false, 8);
                    CreateKNXMEObject(group.Idx, g50Index, SIG_KNX_ME_S_VANEPOS_POS4, idx++, true);
                    CreateKNXMEObject(group.Idx, g50Index, SIG_KNX_ME_C_VANEPOS_VERT, idx++, false, true, 0, false, false, SIG_KNX_ME_C_SBACKMODE_IC);
                    CreateKNXMEObject(group.Idx, g50Index, SIG_KNX_ME_S_VANEPOS_VERT, idx++, true);
                }
                else if (vanePos.BitControlEnabled)
                {
                    CreateKNXMEObject(group.Idx, g50Index, SIG_KNX_ME_C_VANEPOS_HORIZ, idx++, false, true, 0, false, false, 7);
                    CreateKNXMEObject(group.Idx, g50Index, SIG_KNX_ME_C_VANEPOS_POS2, idx++, false, true, 0, false, false, 10);
                    CreateKNXMEObject(group.Idx, g50Index, SIG_KNX_ME_C_VANEPOS_POS3, idx++, false, true, 0, false, false, 9);
                    CreateKNXMEObject(group.Idx, g50Index, SIG_KNX_ME_C_VANEPOS_POS4, idx++, false, true, 0, false, false, 8);
                    CreateKNXMEObject(group.Idx, g50Index, SIG_KNX_ME_C_VANEPOS_VERT, idx++, false, true, 0, false, false, SIG_KNX_ME_C_SBACKMODE_IC);
                }
                else if (vanePos.BitStatusEnabled)
                {
                    CreateKNXMEObject(group.Idx, g50Index, SIG_KNX_ME_S_VANEPOS_HORIZ, idx++, true);
                    CreateKNXMEObject(group.Idx, g50Index, SIG_KNX_ME_S_VANEPOS_POS2, idx++, true);
                    CreateKNXMEObject(group.Idx, g50Index, SIG_KNX_ME_S_VANEPOS_POS3, idx++, true);
                    CreateKNXMEObject(group.Idx, g50Index, SIG_KNX_ME_S_VANEPOS_POS4, idx++, true);
                    CreateKNXMEObject(group.Idx, g50Index, SIG_KNX_ME_S_VANEPOS_VERT, idx++, true);
                }

                // This is the second object pair controlled by vanePos.AutoEnabled. It comes after
                // the position bits, so with both bit flags and auto enabled an IC group gets
                // sixteen vane objects, plus a value-type pair if a DPT matched.
                if (vanePos.AutoEnabled)
                {
                    CreateKNXMEObject(group.Idx, g50Index, SIG_KNX_ME_C_VANEPOS_SWING, idx++, false, true, 0, false, false, 4);
                    CreateKNXMEObject(group.Idx, g50Index, SIG_KNX_ME_S_VANEPOS_SWING, idx++, true);
                }
            }

            // Setpoint pair. IC and FU use the _IC signals, BU, WH and CEH use the plain ones, and
            // LC gets none. The control call relies on defaults after the index, so unlike most
            // control calls here it does not pass the fifth and sixth arguments.
            if (group.Type == MEGroupType.IC || group.Type == MEGroupType.FU)
            {
                CreateKNXMEObject(group.Idx, g50Index, SIG_KNX_ME_C_SETPOINT_IC, idx++);
                CreateKNXMEObject(group.Idx, g50Index, SIG_KNX_ME_S_SETPOINT_IC, idx++, true);
            }
            else if (group.Type == MEGroupType.BU || group.Type == MEGroupType.WH || group.Type == MEGroupType.CEH)
            {
                CreateKNXMEObject(group.Idx, g50Index, SIG_KNX_ME_C_SETPOINT, idx++);
                CreateKNXMEObject(group.Idx, g50Index, SIG_KNX_ME_S_SETPOINT, idx++, true);
            }

            // Every type except LC gets the ambient temperature status object. That includes any
            // group type not named elsewhere in this method.
            if (group.Type != MEGroupType.LC)
            {
                CreateKNXMEObject(group.Idx, g50Index, SIG_KNX_ME_S_AMBTEMP, idx++, true);
            }

            // The ambient temperature control object is added only for IC and FU with the sensor
            // enabled. It has no status partner here, so it adds a single number.
            if (group.Type == MEGroupType.IC || group.Type == MEGroupType.FU)
            {
                if (tempSensor.Enabled)
                {
                    CreateKNXMEObject(group.Idx, g50Index, SIG_KNX_ME_C_AMBTEMP, idx++);
                }
            }

            // The operating-status pair is only created for IC groups, even though the signal
            // names end in _LS.
            if (group.Type == MEGroupType.IC)
            {
                CreateKNXMEObject(group.Idx, g50Index, SIG_KNX_ME_C_OPSTATUS_LS, idx++);
                CreateKNXMEObject(group.Idx, g50Index, SIG_KNX_ME_S_OPSTATUS_LS, idx++, true);
            }

            // These two display pairs are created for every group type.
            CreateKNXMEObject(group.Idx, g50Index, SIG_KNX_ME_C_ONOFF_DIS, idx++);
            CreateKNXMEObject(group.Idx, g50Index, SIG_KNX_ME_S_ONOFF_DIS, idx++, true);

            CreateKNXMEObject(group.Idx, g50Index, SIG_KNX_ME_C_OPMODE_DIS, idx++);
            CreateKNXMEObject(group.Idx, g50Index, SIG_KNX_ME_S_OPMODE_DIS, idx++, true);

            // The setpoint display pair follows the same rule as the ambient status object: every
            // type except LC.
            if (group.Type != MEGroupType.LC)
            {
                CreateKNXMEObject(group.Idx, g50Index, SIG_KNX_ME_C_SPOINT_DIS, idx++);
                CreateKNXMEObject(group.Idx, g50Index, SIG_KNX_ME_S_SPOINT_DIS, idx++, true);
            }

            if (group.Type == MEGroupType.IC || group.Type == MEGroupType.FU)
            {
                CreateKNXMEObject(group.Idx, g50Index, SIG_KNX_ME_C_FILTER_DIS, idx++);
                CreateKNXMEObject(group.Idx, g50Index, SIG_KNX_ME_S_FILTER_DIS, idx++, true);
            }

            // These five objects are created for every group: three status objects, the
            // error-reset control and the model status. The reset control has no status partner.
            CreateKNXMEObject(group.Idx, g50Index, SIG_KNX_ME_S_OPTIME, idx++, true);
            CreateKNXMEObject(group.Idx, g50Index, SIG_KNX_ME_S_GROUPERR, idx++, true);
            CreateKNXMEObject(group.Idx, g50Index, SIG_KNX_ME_S_GROUPERRCODE, idx++, true);
            CreateKNXMEObject(group.Idx, g50Index, SIG_KNX_ME_C_GROUPERRRST, idx++);
            CreateKNXMEObject(group.Idx, g50Index, SIG_KNX_ME_S_MODEL, idx++, true);


            // The same two-part setback test as in the mode block above. For a given group, either
            // both the setback mode objects and this SBACK pair appear, or neither does.
            if (group.Type == MEGroupType.IC || group.Type == MEGroupType.FU)
            {
                if (opMode.EnableSetback)
                {
                    if (controllerModel == ControllerModel.AE_200 || controllerModel == ControllerModel.EB_50GU)
                    {
                        CreateKNXMEObject(group.Idx, g50Index, SIG_KNX_ME_C_SBACK, idx++);
                        CreateKNXMEObject(group.Idx, g50Index, SIG_KNX_ME_S_SBACK, idx++, true);
                    }
                }
            }

            // Dual setpoint objects need DualSetPoint and CompatibilityMode.NEW_MODEL. The IC/FU
            // and BU/WH/CEH blocks alternate, but a group has a single type, so only one block of
            // each adjacent pair runs. IC/FU get upper, lower, auto, setback upper and setback
            // lower. The others get heat, eco, hot water, freeze and cool.
            if (group.Type == MEGroupType.IC || group.Type == MEGroupType.FU)
            {
                if (group.DualSetPoint && compatibility == CompatibilityMode.NEW_MODEL)
                {
                    CreateKNXMEObject(group.Idx, g50Index, SIG_KNX_ME_C_SPOINT_DUAL_UPPER, idx++);
                    CreateKNXMEObject(group.Idx, g50Index, SIG_KNX_ME_S_SPOINT_DUAL_UPPER, idx++, true);
                }
            }
            // For BU, WH and CEH groups this is the first dual setpoint pair. It takes the numbers
            // that upper would take for an IC group. The ME side follows the same alternation.
            if (group.Type == MEGroupType.BU || group.Type == MEGroupType.WH || group.Type == MEGroupType.CEH)
            {
                if (group.DualSetPoint && compatibility == CompatibilityMode.NEW_MODEL)
                {
                    CreateKNXMEObject(group.Idx, g50Index, SIG_KNX_ME_C_SPOINT_HEAT_ATW, idx++);
                    CreateKNXMEObject(group.Idx, g50Index, SIG_KNX_ME_S_SPOINT_HEAT_ATW, idx++, true);
                }
            }

            if (group.Type == MEGroupType.IC || group.Type == MEGroupType.FU)
            {
                if (group.DualSetPoint && compatibility == CompatibilityMode.NEW_MODEL)
                {
                    CreateKNXMEObject(group.Idx, g50Index, SIG_KNX_ME_C_SPOINT_DUAL_LOWER, idx++);
                    CreateKNXMEObject(group.Idx, g50Index, SIG_KNX_ME_S_SPOINT_DUAL_LOWER, idx++, true);
                }
            }
            if (group.Type == MEGroupType.BU || group.Type == MEGroupType.WH || group.Type == MEGroupType.CEH)
            {
                if (group.DualSetPoint && compatibility == CompatibilityMode.NEW_MODEL)
                {
                    CreateKNXMEObject(group.Idx, g50Index, SIG_KNX_ME_C_SPOINT_ECO, idx++);
                    CreateKNXMEObject(group.Idx, g50Index, SIG_KNX_ME_S_SPOINT_ECO, idx++, true);
                }
            }

            if (group.Type == MEGroupType.IC || group.Type == MEGroupType.FU)
            {
                if (group.DualSetPoint && compatibility == CompatibilityMode.NEW_MODEL)
                {
                    CreateKNXMEObject(group.Idx, g50Index, SIG_KNX_ME_C_SPOINT_AUTO, idx++);
                    CreateKNXMEObject(group.Idx, g50Index, SIG_KNX_ME_S_SPOINT_AUTO, idx++, true);
                }
            }
            if (group.Type == MEGroupType.BU || group.Type == MEGroupType.WH || group.Type == MEGroupType.CEH)
            {
                if (group.DualSetPoint && compatibility == CompatibilityMode.NEW_MODEL)
                {
                    CreateKNXMEObject(group.Idx, g50Index, SIG_KNX_ME_C_SPOINT_HWATER, idx++);
                    CreateKNXMEObject(group.Idx, g50Index, SIG_KNX_ME_S_SPOINT_HWATER, idx++, true);
                }
            }

            // The two setback setpoint pairs for IC and FU also need EnableSetback. Unlike the
            // setback mode and SBACK objects, they do not test the controller model. With
            // DualSetPoint, NEW_MODEL and EnableSetback set on any controller, these four objects
            // are created.
            if (group.Type == MEGroupType.IC || group.Type == MEGroupType.FU)
            {
                if (group.DualSetPoint && compatibility == CompatibilityMode.NEW_MODEL
                    && opMode.EnableSetback)
                {
                    CreateKNXMEObject(group.Idx, g50Index, SIG_KNX_ME_C_SPOINT_SBACKU, idx++);
                    CreateKNXMEObject(group.Idx, g50Index, SIG_KNX_ME_S_SPOINT_SBACKU, idx++, true);
                }
            }
            // The freeze pair for BU, WH and CEH needs only DualSetPoint and NEW_MODEL. So an ATW
            // group always gets five dual setpoint pairs once those two hold, while an IC/FU group
            // gets three or five.
            if (group.Type == MEGroupType.BU || group.Type == MEGroupType.WH || group.Type == MEGroupType.CEH)
            {
                if (group.DualSetPoint && compatibility == CompatibilityMode.NEW_MODEL)
                {
                    CreateKNXMEObject(group.Idx, g50Index, SIG_KNX_ME_C_SPOINT_FREEZE, idx++);
                    CreateKNXMEObject(group.Idx, g50Index, SIG_KNX_ME_S_SPOINT_FREEZE, idx++, true);
                }
            }

            if (group.Type == MEGroupType.IC || group.Type == MEGroupType.FU)
            {
                if (group.DualSetPoint && compatibility == CompatibilityMode.NEW_MODEL
                    && opMode.EnableSetback)
                {
                    CreateKNXMEObject(group.Idx, g50Index, SIG_KNX_ME_C_SPOINT_SBACKL, idx++);
                    CreateKNXMEObject(group.Idx, g50Index, SIG_KNX_ME_S_SPOINT_SBACKL, idx++, true);
                }
            }
            if (group.Type == MEGroupType.BU || group.Type == MEGroupType.WH || group.Type == MEGroupType.CEH)
            {
                if (group.DualSetPoint && compatibility == CompatibilityMode.NEW_MODEL)
                {
                    CreateKNXMEObject(group.Idx, g50Index, SIG_KNX_ME_C_SPOINT_COOLATW, idx++);
                    CreateKNXMEObject(group.Idx, g50Index, SIG_KNX_ME_S_SPOINT_COOLATW, idx++, true);
                }
            }

            // The outdoor temperature status object appears only for CEH groups on an AE_200
            // controller. BU and WH groups, and CEH groups on other controllers, get none.
            if(group.Type == MEGroupType.CEH && controllerModel == ControllerModel.AE_200)
            {
                CreateKNXMEObject(group.Idx, g50Index, SIG_KNX_ME_S_OUTDOOR_TEMP, idx++, true);
            }
            // Filter status and filter reset are created for IC, LC and FU. The reset passes no
            // fifth argument, so it takes the method's default like the other control-only
            // objects.
            if (group.Type == MEGroupType.IC || group.Type == MEGroupType.LC || group.Type == MEGroupType.FU)
            {
                CreateKNXMEObject(group.Idx, g50Index, SIG_KNX_ME_S_FILTER, idx++, true);
                CreateKNXMEObject(group.Idx, g50Index, SIG_KNX_ME_S_FILTER_RST, idx++);
            }

            // Consumption objects depend on the external consumption settings, not on the group
            // type, so every group gets them when the function is enabled. consumptionOption is
            // SIG_KNX_ME_S_RECOVMODE_LS for kWh and -1 otherwise. It goes in the last position of
            // each consumption call.
            if (mExternal.ConsumptionFunc.Enabled)
            {
                int consumptionOption = mExternal.ConsumptionFunc.Units == MeterUnits.KWH
                                    ? SIG_KNX_ME_S_RECOVMODE_LS
                                    : -1;

                // GENERAL_CONSUMPTION gives three objects: yesterday, today and total. Any other
                // SignalMode gives six, a heat triple followed by a cool triple. All of them pass
                // true as the fifth argument, like the status objects.
                if (mExternal.ConsumptionFunc.SignalMode == MeterSignalMode.GENERAL_CONSUMPTION)
                {
                    CreateKNXMEObject(group.Idx, g50Index, SIG_KNX_ME_CONS_YESTERDAY, idx++, true, true, 0, false, false, consumptionOption);
                    CreateKNXMEObject(group.Idx, g50Index, SIG_KNX_ME_CONS_TODAY, idx++, true, true, 0, false, false, consumptionOption);
                    CreateKNXMEObject(group.Idx, g50Index, SIG_KNX_ME_CONS_TOTAL, idx++, true, true, 0, false, false, consumptionOption);
                }
                else
                {
                    CreateKNXMEObject(group.Idx, g50Index, SIG_KNX_ME_CONS_YESTERDAY_HEAT, idx++, true, true, 0, false, false, consumptionOption);
                    CreateKNXMEObject(group.Idx, g50Index, SIG_KNX_ME_CONS_TODAY_HEAT, idx++, true, true, 0, false, false, consumptionOption);
                    CreateKNXMEObject(group.Idx, g50Index, SIG_KNX_ME_CONS_TOTAL_HEAT, idx++, true, true, 0, false, false, consumptionOption);

                    CreateKNXMEObject(group.Idx, g50Index, SIG_KNX_ME_CONS_YESTERDAY_COOL, idx++, true, true, 0, false, false, consumptionOption);
                    CreateKNXMEObject(group.Idx, g50Index, SIG_KNX_ME_CONS_TODAY_COOL, idx++, true, true, 0, false, false, consumptionOption);
                    CreateKNXMEObject(group.Idx, g50Index, SIG_KNX_ME_CONS_TOTAL_COOL, idx++, true, true, 0, false, false, consumptionOption);
                }
            }

            // Create external signals

            if (configID == -1)
            {
                // Numbering restarts for the ME side. With configID -1 it continues after the
                // existing MeObjects, and that count can differ from the KNX count read earlier.
                // With a given configID both sides start at the same number, and since both passes
                // create the same objects in the same order, the nth KNX and nth ME objects of
                // this group then share a number.
                idx = mExternal.MeObjects.Count;
            }
            else
            {
                idx = configID;
            }

            // ME_ONOFF
            mExternal.CreateMEObject(idx, idx++, group.Idx, g50Index, false, true, false, 0, 0, -1, false);
            // Each call passes idx twice. C# evaluates arguments left to right, so the first
            // argument gets the current value, the postfix idx++ yields that same value, and only
            // then does idx grow. With idx at 12, both arguments are 12 and the next call sees 13.
            mExternal.CreateMEObject(idx, idx++, group.Idx, g50Index, false, true, true, 0, 1, -1, false);

            // The ME operating-mode block repeats the KNX branch structure and order exactly.
            // Control calls pass false as the seventh argument and -1 as the tenth. Status calls
            // pass true as the seventh argument and usually a value in the tenth.
            if (group.Type == MEGroupType.IC || group.Type == MEGroupType.FU)
            {
                if (opMode.OpmodeDpt == BaseDptHvac.DPT_20105)
                {
                    // ME_OPMODE
                    mExternal.CreateMEObject(idx, idx++, group.Idx, g50Index, false, true, false, 1, 2, -1, false);
                    // The DPT_20105 status object passes SIG_KNX_ME_S_MODE_LS as its tenth
                    // argument, while the other two DPT branches pass different named constants
                    // there.
                    mExternal.CreateMEObject(idx, idx++, group.Idx, g50Index, false, true, true, 1, 3, SIG_KNX_ME_S_MODE_LS, false);
                }
                else if (opMode.OpmodeDpt == BaseDptHvac.DPT_5X)
                {
                    // ME_OPMODE_LEG
                    mExternal.CreateMEObject(idx, idx++, group.Idx, g50Index, false, true, false, 1, 4, -1, false);
                    mExternal.CreateMEObject(idx, idx++, group.Idx, g50Index, false, true, true, 1, 5, SIG_KNX_ME_C_MODE_LS, false);
                }
                else if (opMode.OpmodeDpt == BaseDptHvac.DPT_5X_LEG_ME)
                {
                    // ME_OPMODE_LEG_ME
                    mExternal.CreateMEObject(idx, idx++, group.Idx, g50Index, false, true, false, 1, 6, -1, false);
                    mExternal.CreateMEObject(idx, idx++, group.Idx, g50Index, false, true, true, 1, 7, SIG_KNX_ME_C_RECOVMODE_LS, false);
                }

                if (opMode.Dpt1100Enabled)
                {
                    // ME_DRYMODE
                    mExternal.CreateMEObject(idx, idx++, group.Idx, g50Index, false, true, false, 1, 8, -1, false);
                    // The Dpt1100 status call passes a literal 11 in the tenth position, where the
                    // DPT branches above pass named constants.
                    mExternal.CreateMEObject(idx, idx++, group.Idx, g50Index, false, true, true, 1, 9, 11, false);
                }
                // Both calls for the Dpt5001 pair pass false as the seventh argument and -1 as the
                // tenth, which is how the control calls are set up elsewhere. Their eighth
                // arguments are named constants rather than the 1 used by the other operating-mode
                // objects.
                if (opMode.Dpt5001Enabled)
                {
                    // ME_COOLATW_UINT
                    mExternal.CreateMEObject(idx, idx++, group.Idx, g50Index, false, true, false, SIG_KNX_ME_S_FREEZEMODE_ATW, 10, -1, false);
                    mExternal.CreateMEObject(idx, idx++, group.Idx, g50Index, false, true, false, SIG_KNX_ME_C_FREEZEMODE_ATW, 11, -1, false);
                }
                // The bit-flag layout matches the KNX side object for object. Status calls here
                // pass true as the last argument and control calls pass false. That final flag is
                // the only difference between the status objects in this branch and in the
                // status-only branch.
                if (opMode.BitControlEnabled && opMode.BitStatusEnabled)
                {
                    mExternal.CreateMEObject(idx, idx++, group.Idx, g50Index, false, true, false, 1, 12, -1, false);
                    mExternal.CreateMEObject(idx, idx++, group.Idx, g50Index, false, true, true, 1, 13, SIG_KNX_ME_S_SBACKMODE_IC, true);

                    // ME_HEATMODE_IC
                    mExternal.CreateMEObject(idx, idx++, group.Idx, g50Index, false, true, false, 1, 14, -1, false);
                    mExternal.CreateMEObject(idx, idx++, group.Idx, g50Index, false, true, true, 1, SIG_KNX_ME_S_HEATMODE_IC, 7, true);

                    // ME_COOLMODE_IC
                    mExternal.CreateMEObject(idx, idx++, group.Idx, g50Index, false, true, false, 1, SIG_KNX_ME_C_COOLMODE_IC, -1, false);
                    mExternal.CreateMEObject(idx, idx++, group.Idx, g50Index, false, true, true, 1, SIG_KNX_ME_S_COOLMODE_IC, 8, true);

                    // ME_FANMODE_IC
                    mExternal.CreateMEObject(idx, idx++, group.Idx, g50Index, false, true, false, 1, SIG_KNX_ME_C_FANMODE_IC, -1, false);
                    mExternal.CreateMEObject(idx, idx++, group.Idx, g50Index, false, true, true, 1, SIG_KNX_ME_S_FANMODE_IC, 9, true);

                    // ME_DRYMODE_IC
                    mExternal.CreateMEObject(idx, idx++, group.Idx, g50Index, false, true, false, 1, SIG_KNX_ME_C_DRYMODE_IC, -1, false);
                    mExternal.CreateMEObject(idx, idx++, group.Idx, g50Index, false, true, true, 1, SIG_KNX_ME_S_DRYMODE_IC, 10, true);
                }
                else if (opMode.BitControlEnabled)
                {
                    // The control-only branch creates the five control objects in the same order
                    // as the KNX control-only branch, so the two sides keep equal counts.
                    mExternal.CreateMEObject(idx, idx++, group.Idx, g50Index, false, true, false, 1, 12, -1, false);

                    // ME_HEATMODE_IC
                    mExternal.CreateMEObject(idx, idx++, group.Idx, g50Index, false, true, false, 1, 14, -1, false);

                    // ME_COOLMODE_IC 
                    mExternal.CreateMEObject(idx, idx++, group.Idx, g50Index, false, true, false, 1, SIG_KNX_ME_C_COOLMODE_IC, -1, false);

                    // ME_FANMODE_IC
                    mExternal.CreateMEObject(idx, idx++, group.Idx, g50Index, false, true, false, 1, SIG_KNX_ME_C_FANMODE_IC, -1, false);

                    // ME_DRYMODE_IC
                    mExternal.CreateMEObject(idx, idx++, group.Idx, g50Index, false, true, false, 1, SIG_KNX_ME_C_DRYMODE_IC, -1, false);
                }
                else if (opMode.BitStatusEnabled)
                {
                    // The status-only branch uses the same arguments as the status half of the
                    // paired layout, including the trailing values 7 to 10 and the final true.
                    mExternal.CreateMEObject(idx, idx++, group.Idx, g50Index, false, true, true, 1, 13, SIG_KNX_ME_S_SBACKMODE_IC, true);

                    // ME_HEATMODE_IC
                    mExternal.CreateMEObject(idx, idx++, group.Idx, g50Index, false, true, true, 1, SIG_KNX_ME_S_HEATMODE_IC, 7, true);

                    // ME_COOLMODE_IC
                    mExternal.CreateMEObject(idx, idx++, group.Idx, g50Index, false, true, true, 1, SIG_KNX_ME_S_COOLMODE_IC, 8, true);

                    // ME_FANMODE_IC
                    mExternal.CreateMEObject(idx, idx++, group.Idx, g50Index, false, true, true, 1, SIG_KNX_ME_S_FANMODE_IC, 9, true);

                    // ME_DRYMODE_IC
                    mExternal.CreateMEObject(idx, idx++, group.Idx, g50Index, false, true, true, 1, SIG_KNX_ME_S_DRYMODE_IC, 10, true);
                }

                // These two status objects are created for every IC and FU group, mirroring the
                // KNX side. Unlike the bit status objects, they pass false as the last argument.
                mExternal.CreateMEObject(idx, idx++, group.Idx, g50Index, false, true, true, 1, SIG_KNX_ME_S_AUTOHEATMODE_IC, 11, false);
                mExternal.CreateMEObject(idx, idx++, group.Idx, g50Index, false, true, true, 1, SIG_KNX_ME_S_AUTOCOOLMODE_IC, 12, false);
                // The same EnableSetback and controller test as on the KNX side, creating the same
                // four objects in the same order. Any change to one test must be made to the
                // other, or the two sides get different counts.
                if (opMode.EnableSetback)
                {
                    if (controllerModel == ControllerModel.AE_200 || controllerModel == ControllerModel.EB_50GU)
                    {
                        // ME_SBACKMODE_IC
                        mExternal.CreateMEObject(idx, idx++, group.Idx, g50Index, false, true, false, 1, SIG_KNX_ME_C_SBACKMODE_IC, -1, false);
                        mExternal.CreateMEObject(idx, idx++, group.Idx, g50Index, false, true, true, 1, SIG_KNX_ME_S_SBACKMODE_IC, SIG_KNX_ME_S_SBACK_HEATMODE_IC, false);

                        // ME_SBACK_HEATMODE_IC
                        mExternal.CreateMEObject(idx, idx++, group.Idx, g50Index, false, true, true, 1, SIG_KNX_ME_S_SBACK_HEATMODE_IC, 14, true);

                        // ME_SBACK_COOLMODE_IC
                        mExternal.CreateMEObject(idx, idx++, group.Idx, g50Index, false, true, true, 1, SIG_KNX_ME_S_SBACK_COOLMODE_IC, SIG_KNX_ME_S_HEATMODE_IC, true);
                    }
                }
            }
            else if (group.Type == MEGroupType.LC)
            {
                // ME_MODE_LS
                mExternal.CreateMEObject(idx, idx++, group.Idx, g50Index, false, true, false, 1, SIG_KNX_ME_C_MODE_LS, -1, false);
                // LC groups get the mode pair first, as on the KNX side. The status call here
                // passes -1 as its tenth argument.
                mExternal.CreateMEObject(idx, idx++, group.Idx, g50Index, false, true, true, 1, SIG_KNX_ME_S_MODE_LS, -1, false);

                // The three LC modes pass 6, 7 and 10 as the tenth argument of their status calls.
                // These are the same values the KNX side passes as trailing arguments for those
                // modes.
                if (opMode.BitControlEnabled && opMode.BitStatusEnabled)
                {
                    // ME_AUTOMODE_LS
                    mExternal.CreateMEObject(idx, idx++, group.Idx, g50Index, false, true, false, 1, SIG_KNX_ME_C_AUTOMODE_LS, -1, false);
                    mExternal.CreateMEObject(idx, idx++, group.Idx, g50Index, false, true, true, 1, SIG_KNX_ME_S_AUTOMODE_LS, 6, true);

                    // ME_RECOVMODE_LS
                    mExternal.CreateMEObject(idx, idx++, group.Idx, g50Index, false, true, false, 1, SIG_KNX_ME_C_RECOVMODE_LS, -1, false);
                    mExternal.CreateMEObject(idx, idx++, group.Idx, g50Index, false, true, true, 1, SIG_KNX_ME_S_RECOVMODE_LS, 7, true);

                    // ME_BYPASSMODE
                    mExternal.CreateMEObject(idx, idx++, group.Idx, g50Index, false, true, false, 1, SIG_KNX_ME_C_BYPASSMODE_LS, -1, false);
                    mExternal.CreateMEObject(idx, idx++, group.Idx, g50Index, false, true, true, 1, SIG_KNX_ME_S_BYPASSMODE_LS, 10, true);
                }
                else if (opMode.BitControlEnabled)
                {
                    // ME_AUTOMODE_LS
                    mExternal.CreateMEObject(idx, idx++, group.Idx, g50Index, false, true, false, 1, SIG_KNX_ME_C_AUTOMODE_LS, -1, false);

                    // ME_RECOVMODE_LS
                    mExternal.CreateMEObject(idx, idx++, group.Idx, g50Index, false, true, false, 1, SIG_KNX_ME_C_RECOVMODE_LS, -1, false);

                    // ME_BYPASSMODE
                    mExternal.CreateMEObject(idx, idx++, group.Idx, g50Index, false, true, false, 1, SIG_KNX_ME_C_BYPASSMODE_LS, -1, false);
                }
                else if (opMode.BitStatusEnabled)
                {
                    // ME_AUTOMODE_LS
                    mExternal.CreateMEObject(idx, idx++, group.Idx, g50Index, false, true, true, 1, SIG_KNX_ME_S_AUTOMODE_LS, 6, true);

                    // ME_RECOVMODE_LS
                    mExternal.CreateMEObject(idx, idx++, group.Idx, g50Index, false, true, true, 1, SIG_KNX_ME_S_RECOVMODE_LS, 7, true);

                    // ME_BYPASSMODE
                    mExternal.CreateMEObject(idx, idx++, group.Idx, g50Index, false, true, true, 1, SIG_KNX_ME_S_BYPASSMODE_LS, 10, true);
                }
            }
            else if (group.Type == MEGroupType.BU || group.Type == MEGroupType.WH || group.Type == MEGroupType.CEH)
            {
                // ME_ATW_MODE
                mExternal.CreateMEObject(idx, idx++, group.Idx, g50Index, false, true, false, 1, SIG_KNX_ME_C_MODE_ATW, -1, false);
                // ATW groups mirror the KNX mode block: the mode pair, then five modes under the
                // four-way bit-flag layout. Freeze passes 9 and eco passes 10, as on the KNX side.
                mExternal.CreateMEObject(idx, idx++, group.Idx, g50Index, false, true, true, 1, SIG_KNX_ME_S_MODE_ATW, -1, false);

                if (opMode.BitControlEnabled && opMode.BitStatusEnabled)
                {
                    // ME_HWATERMODE_ATW
                    mExternal.CreateMEObject(idx, idx++, group.Idx, g50Index, false, true, false, 1, SIG_KNX_ME_C_HWATERMODE_ATW, -1, false);
                    mExternal.CreateMEObject(idx, idx++, group.Idx, g50Index, false, true, true, 1, SIG_KNX_ME_S_HWATERMODE_ATW, 6, true);

                    // ME_HEATMODE_ATW
                    mExternal.CreateMEObject(idx, idx++, group.Idx, g50Index, false, true, false, 1, SIG_KNX_ME_C_HEATMODE_ATW, -1, false);
                    mExternal.CreateMEObject(idx, idx++, group.Idx, g50Index, false, true, true, 1, SIG_KNX_ME_S_HEATMODE_ATW, 7, true);

                    // ME_COOLMODE_ATW
                    mExternal.CreateMEObject(idx, idx++, group.Idx, g50Index, false, true, false, 1, SIG_KNX_ME_C_COOLMODE_ATW, -1, false);
                    mExternal.CreateMEObject(idx, idx++, group.Idx, g50Index, false, true, true, 1, SIG_KNX_ME_S_COOLMODE_ATW, 8, true);

                    // ME_ECOMODE_ATW
                    mExternal.CreateMEObject(idx, idx++, group.Idx, g50Index, false, true, false, 1, SIG_KNX_ME_C_ECOMODE_ATW, -1, false);
                    mExternal.CreateMEObject(idx, idx++, group.Idx, g50Index, false, true, true, 1, SIG_KNX_ME_S_ECOMODE_ATW, 10, true);

                    // ME_FREEZEMODE_ATW
                    mExternal.CreateMEObject(idx, idx++, group.Idx, g50Index, false, true, false, 1, SIG_KNX_ME_C_FREEZEMODE_ATW, -1, false);
                    mExternal.CreateMEObject(idx, idx++, group.Idx, g50Index, false, true, true, 1, SIG_KNX_ME_S_FREEZEMODE_ATW, 9, true);
                }
                else if (opMode.BitControlEnabled)
                {
                    // HWATERMODE_ATW
                    mExternal.CreateMEObject(idx, idx++, group.Idx, g50Index, false, true, false, 1, SIG_KNX_ME_C_HWATERMODE_ATW, -1, false);

                    // HEATMODE_ATW
                    mExternal.CreateMEObject(idx, idx++, group.Idx, g50Index, false, true, false, 1, SIG_KNX_ME_C_HEATMODE_ATW, -1, false);

                    // COOLMODE_ATW
                    mExternal.CreateMEObject(idx, idx++, group.Idx, g50Index, false, true, false, 1, SIG_KNX_ME_C_COOLMODE_ATW, -1, false);

                    // ECOMODE_ATW
                    mExternal.CreateMEObject(idx, idx++, group.Idx, g50Index, false, true, false, 1, SIG_KNX_ME_C_ECOMODE_ATW, -1, false);

                    // FROSTMODE_ATW
                    mExternal.CreateMEObject(idx, idx++, group.Idx, g50Index, false, true, false, 1, SIG_KNX_ME_C_FREEZEMODE_ATW, -1, false);
                }
                else if (opMode.BitStatusEnabled)
                {
                    // ME_HWATERMODE_ATW
                    mExternal.CreateMEObject(idx, idx++, group.Idx, g50Index, false, true, true, 1, SIG_KNX_ME_S_HWATERMODE_ATW, 6, true);

                    // ME_HEATMODE_ATW
                    mExternal.CreateMEObject(idx, idx++, group.Idx, g50Index, false, true, true, 1, SIG_KNX_ME_S_HEATMODE_ATW, 7, true);

                    // ME_COOLMODE_ATW
                    mExternal.CreateMEObject(idx, idx++, group.Idx, g50Index, false, true, true, 1, SIG_KNX_ME_S_COOLMODE_ATW, 8, true);

                    // ME_ECOMODE_ATW
                    mExternal.CreateMEObject(idx, idx++, group.Idx, g50Index, false, true, true, 1, SIG_KNX_ME_S_ECOMODE_ATW, 10, true);

                    // ME_FREEZEMODE_ATW
                    mExternal.CreateMEObject(idx, idx++, group.Idx, g50Index, false, true, true, 1, SIG_KNX_ME_S_FREEZEMODE_ATW, 9, true);
                }
            }

            // Fan-speed ME objects pass 2 as the eighth argument throughout. They follow the same
            // exact-match and threshold rules as the KNX side. FanSpeed 4 with both bit flags
            // gives eight bit objects here, as it does there.
            if (group.Type == MEGroupType.IC || group.Type == MEGroupType.LC || group.Type == MEGroupType.FU)
            {
                if (fanSpeed.DptValue == DptFanSpeed.DPT_VALUE1)
                {
                    if (group.FanSpeed == 4)
                    {
                        mExternal.CreateMEObject(idx, idx++, group.Idx, g50Index, false, true, false, 2, SIG_KNX_ME_C_FANSPEED_ENUM4, -1, false);
                        mExternal.CreateMEObject(idx, idx++, group.Idx, g50Index, false, true, true, 2, SIG_KNX_ME_S_FANSPEED_ENUM4, 1, true);
                    }
                    else if (group.FanSpeed == 3)
                    {
                        mExternal.CreateMEObject(idx, idx++, group.Idx, g50Index, false, true, false, 2, SIG_KNX_ME_C_FANSPEED_ENUM3, -1, false);
                        mExternal.CreateMEObject(idx, idx++, group.Idx, g50Index, false, true, true, 2, SIG_KNX_ME_S_FANSPEED_ENUM3, 1, true);
                    }
                    else if (group.FanSpeed == 2)
                    {
                        mExternal.CreateMEObject(idx, idx++, group.Idx, g50Index, false, true, false, 2, SIG_KNX_ME_C_FANSPEED_ENUM2, -1, false);
                        mExternal.CreateMEObject(idx, idx++, group.Idx, g50Index, false, true, true, 2, SIG_KNX_ME_S_FANSPEED_ENUM2, 1, true);
                    }
                }
                else if (fanSpeed.DptValue == DptFanSpeed.DPT_SCALING)
                {
                    // The scaling status objects pass false as the last argument, while the enum
                    // status objects above pass true. Each speed count uses a different named
                    // constant as the tenth argument.
                    if (group.FanSpeed == 4)
                    {
                        mExternal.CreateMEObject(idx, idx++, group.Idx, g50Index, false, true, false, 2, SIG_KNX_ME_C_FANSPEED_SCALE4, -1, false);
                        mExternal.CreateMEObject(idx, idx++, group.Idx, g50Index, false, true, true, 2, SIG_KNX_ME_S_FANSPEED_SCALE4, SIG_KNX_ME_S_COOLMODE_IC, false);
                    }
                    else if (group.FanSpeed == 3)
                    {
                        mExternal.CreateMEObject(idx, idx++, group.Idx, g50Index, false, true, false, 2, SIG_KNX_ME_C_FANSPEED_SCALE3, -1, false);
                        mExternal.CreateMEObject(idx, idx++, group.Idx, g50Index, false, true, true, 2, SIG_KNX_ME_S_FANSPEED_SCALE3, SIG_KNX_ME_S_FANMODE_IC, false);
                    }
                    else if (group.FanSpeed == 2)
                    {
                        mExternal.CreateMEObject(idx, idx++, group.Idx, g50Index, false, true, false, 2, SIG_KNX_ME_C_FANSPEED_SCALE2, -1, false);
                        mExternal.CreateMEObject(idx, idx++, group.Idx, g50Index, false, true, true, 2, SIG_KNX_ME_S_FANSPEED_SCALE2, SIG_KNX_ME_S_DRYMODE_IC, false);
                    }
                }

                // The per-speed status calls pass 7, 10, 9 and 8 for speeds 1 to 4, the same
                // values the KNX side passes as trailing arguments for those speeds.
                if (fanSpeed.BitControlEnabled && fanSpeed.BitStatusEnabled)
                {
                    if (group.FanSpeed > 1)
                    {
                        mExternal.CreateMEObject(idx, idx++, group.Idx, g50Index, false, true, false, 2, SIG_KNX_ME_C_FANSPEED_1, -1, false);
                        mExternal.CreateMEObject(idx, idx++, group.Idx, g50Index, false, true, true, 2, SIG_KNX_ME_S_FANSPEED_1, 7, true);
                        mExternal.CreateMEObject(idx, idx++, group.Idx, g50Index, false, true, false, 2, SIG_KNX_ME_C_FANSPEED_2, -1, false);
                        mExternal.CreateMEObject(idx, idx++, group.Idx, g50Index, false, true, true, 2, SIG_KNX_ME_S_FANSPEED_2, 10, true);
                    }
                    if (group.FanSpeed > 2)
                    {
                        mExternal.CreateMEObject(idx, idx++, group.Idx, g50Index, false, true, false, 2, SIG_KNX_ME_C_FANSPEED_3, -1, false);
                        mExternal.CreateMEObject(idx, idx++, group.Idx, g50Index, false, true, true, 2, SIG_KNX_ME_S_FANSPEED_3, 9, true);
                    }
                    if (group.FanSpeed > 3)
                    {
                        mExternal.CreateMEObject(idx, idx++, group.Idx, g50Index, false, true, false, 2, SIG_KNX_ME_C_FANSPEED_4, -1, false);
                        mExternal.CreateMEObject(idx, idx++, group.Idx, g50Index, false, true, true, 2, SIG_KNX_ME_S_FANSPEED_4, 8, true);
                    }
                }
                else if (fanSpeed.BitControlEnabled)
                {
                    if (group.FanSpeed > 1)
                    {
                        mExternal.CreateMEObject(idx, idx++, group.Idx, g50Index, false, true, false, 2, SIG_KNX_ME_C_FANSPEED_1, -1, false);
                        mExternal.CreateMEObject(idx, idx++, group.Idx, g50Index, false, true, false, 2, SIG_KNX_ME_C_FANSPEED_2, -1, false);
                    }
                    if (group.FanSpeed > 2)
                    {
                        mExternal.CreateMEObject(idx, idx++, group.Idx, g50Index, false, true, false, 2, SIG_KNX_ME_C_FANSPEED_3, -1, false);
                    }
                    if (group.FanSpeed > 3)
                    {
                        mExternal.CreateMEObject(idx, idx++, group.Idx, g50Index, false, true, false, 2, SIG_KNX_ME_C_FANSPEED_4, -1, false);
                    }
                }
                else if (fanSpeed.BitStatusEnabled)
                {
                    if (group.FanSpeed > 1)
                    {
                        mExternal.CreateMEObject(idx, idx++, group.Idx, g50Index, false, true, true, 2, SIG_KNX_ME_S_FANSPEED_1, 7, true);
                        mExternal.CreateMEObject(idx, idx++, group.Idx, g50Index, false, true, true, 2, SIG_KNX_ME_S_FANSPEED_2, 10, true);
                    }
                    if (group.FanSpeed > 2)
                    {
                        mExternal.CreateMEObject(idx, idx++, group.Idx, g50Index, false, true, true, 2, SIG_KNX_ME_S_FANSPEED_3, 9, true);
                    }
                    if (group.FanSpeed > 3)
                    {
                        mExternal.CreateMEObject(idx, idx++, group.Idx, g50Index, false, true, true, 2, SIG_KNX_ME_S_FANSPEED_4, 8, true);
                    }
                }
                // The same condition as on the KNX side, AutoEnabled and a non-zero FanSpeed, so
                // the auto pair appears on both sides or on neither.
                if (fanSpeed.AutoEnabled && group.FanSpeed != 0)
                {
                    mExternal.CreateMEObject(idx, idx++, group.Idx, g50Index, false, true, false, 2, SIG_KNX_ME_C_FANSPEED_AUTO, -1, false);
                    mExternal.CreateMEObject(idx, idx++, group.Idx, g50Index, false, true, true, 2, SIG_KNX_ME_S_FANSPEED_AUTO, 3, true);
                }
            }

            // Vane ME objects pass 3 as the eighth argument and exist only for IC groups. The
            // order is the same as on the KNX side: value-type pair, auto pair, position bits,
            // swing pair.
            if (group.Type == MEGroupType.IC)
            {
                if (vanePos.DptValue == DptVanePosition.DPT_VALUE1)
                {
                    mExternal.CreateMEObject(idx, idx++, group.Idx, g50Index, false, true, false, 3, SIG_KNX_ME_C_VANEPOS_ENUM, -1, false);
                    mExternal.CreateMEObject(idx, idx++, group.Idx, g50Index, false, true, true, 3, SIG_KNX_ME_S_VANEPOS_ENUM, 2, true);
                }
                else if (vanePos.DptValue == DptVanePosition.DPT_SCALING)
                {
                    mExternal.CreateMEObject(idx, idx++, group.Idx, g50Index, false, true, false, 3, SIG_KNX_ME_C_VANEPOS_SCALE, -1, false);
                    mExternal.CreateMEObject(idx, idx++, group.Idx, g50Index, false, true, true, 3, SIG_KNX_ME_S_VANEPOS_SCALE, SIG_KNX_ME_S_AUTOCOOLMODE_IC, false);
                }

                if (vanePos.AutoEnabled)
                {
                    mExternal.CreateMEObject(idx, idx++, group.Idx, g50Index, false, true, false, 3, SIG_KNX_ME_C_VANEPOS_AUTO, -1, false);
                    mExternal.CreateMEObject(idx, idx++, group.Idx, g50Index, false, true, true, 3, SIG_KNX_ME_S_VANEPOS_AUTO, 3, true);
                }

                // The vertical position's status call passes SIG_KNX_ME_C_SBACKMODE_IC as its
                // tenth argument. That is the same constant the KNX side passes as the trailing
                // argument of its vertical control object.
                if (vanePos.BitControlEnabled && vanePos.BitStatusEnabled)
                {
                    mExternal.CreateMEObject(idx, idx++, group.Idx, g50Index, false, true, false, 3, SIG_KNX_ME_C_VANEPOS_HORIZ, -1, false);
                    mExternal.CreateMEObject(idx, idx++, group.Idx, g50Index, false, true, true, 3, SIG_KNX_ME_S_VANEPOS_HORIZ, 7, true);
                    mExternal.CreateMEObject(idx, idx++, group.Idx, g50Index, false, true, false, 3, SIG_KNX_ME_C_VANEPOS_POS2, -1, false);
                    mExternal.CreateMEObject(idx, idx++, group.Idx, g50Index, false, true, true, 3, SIG_KNX_ME_S_VANEPOS_POS2, 10, true);
                    mExternal.CreateMEObject(idx, idx++, group.Idx, g50Index, false, true, false, 3, SIG_KNX_ME_C_VANEPOS_POS3, -1, false);
                    mExternal.CreateMEObject(idx, idx++, group.Idx, g50Index, false, true, true, 3, SIG_KNX_ME_S_VANEPOS_POS3, 9, true);
                    mExternal.CreateMEObject(idx, idx++, group.Idx, g50Index, false, true, false, 3, SIG_KNX_ME_C_VANEPOS_POS4, -1, false);
                    mExternal.CreateMEObject(idx, idx++, group.Idx, g50Index, false, true, true, 3, SIG_KNX_ME_S_VANEPOS_POS4, 8, true);
                    mExternal.CreateMEObject(idx, idx++, group.Idx, g50Index, false, true, false, 3, SIG_KNX_ME_C_VANEPOS_VERT, -1, false);
                    mExternal.CreateMEObject(idx, idx++, group.Idx, g50Index, false, true, true, 3, SIG_KNX_ME_S_VANEPOS_VERT, SIG_KNX_ME_C_SBACKMODE_IC, true);
                }
                else if (vanePos.BitControlEnabled)
                {
                    mExternal.CreateMEObject(idx, idx++, group.Idx, g50Index, false, true, false, 3, SIG_KNX_ME_C_VANEPOS_HORIZ, -1, false);
                    mExternal.CreateMEObject(idx, idx++, group.Idx, g50Index, false, true, false, 3, SIG_KNX_ME_C_VANEPOS_POS2, -1, false);
                    mExternal.CreateMEObject(idx, idx++, group.Idx, g50Index, false, true, false, 3, SIG_KNX_ME_C_VANEPOS_POS3, -1, false);
                    mExternal.CreateMEObject(idx, idx++, group.Idx, g50Index, false, true, false, 3, SIG_KNX_ME_C_VANEPOS_POS4, -1, false);
                    mExternal.CreateMEObject(idx, idx++, group.Idx, g50Index, false, true, false, 3, SIG_KNX_ME_C_VANEPOS_VERT, -1, false);
                }
                else if (vanePos.BitStatusEnabled)
                {
                    mExternal.CreateMEObject(idx, idx++, group.Idx, g50Index, false, true, true, 3, SIG_KNX_ME_S_VANEPOS_HORIZ, 7, true);
                    mExternal.CreateMEObject(idx, idx++, group.Idx, g50Index, false, true, true, 3, SIG_KNX_ME_S_VANEPOS_POS2, 10, true);
                    mExternal.CreateMEObject(idx, idx++, group.Idx, g50Index, false, true, true, 3, SIG_KNX_ME_S_VANEPOS_POS3, 9, true);
                    mExternal.CreateMEObject(idx, idx++, group.Idx, g50Index, false, true, true, 3, SIG_KNX_ME_S_VANEPOS_POS4, 8, true);
                    mExternal.CreateMEObject(idx, idx++, group.Idx, g50Index, false, true, true, 3, SIG_KNX_ME_S_VANEPOS_VERT, SIG_KNX_ME_C_SBACKMODE_IC, true);
                }
                // The swing pair, the second object pair controlled by AutoEnabled. It must stay
                // after the position bits to keep the ME numbering in line with the KNX numbering.
                if (vanePos.AutoEnabled)
                {
                    mExternal.CreateMEObject(idx, idx++, group.Idx, g50Index, false, true, false, 3, SIG_KNX_ME_C_VANEPOS_SWING, -1, false);
                    mExternal.CreateMEObject(idx, idx++, group.Idx, g50Index, false, true, true, 3, SIG_KNX_ME_S_VANEPOS_SWING, 4, true);
                }
            }
            // groupType changes only the control setpoint's eighth argument: 4 without a
            // temperature sensor, SIG_KNX_ME_C_HEATMODE_ATW with one. The status setpoint passes 4
            // in both cases.
            if (group.Type == MEGroupType.IC || group.Type == MEGroupType.FU)
            {
                int groupType = 4;
                if (tempSensor.Enabled)
                {
                    groupType = SIG_KNX_ME_C_HEATMODE_ATW;
                }

                // ME_SETPOINT
                mExternal.CreateMEObject(idx, idx++, group.Idx, g50Index, false, true, false, groupType, SIG_KNX_ME_C_SETPOINT_IC, -1, false);
                mExternal.CreateMEObject(idx, idx++, group.Idx, g50Index, false, true, true, 4, SIG_KNX_ME_S_SETPOINT_IC, -1, false);
            }
            else if (group.Type == MEGroupType.BU || group.Type == MEGroupType.WH || group.Type == MEGroupType.CEH)
            {
                // This branch also reads tempSensor.Enabled, so a BU, WH or CEH group with the
                // sensor enabled gets the other eighth argument on its control setpoint. On the
                // KNX side, the sensor affects only IC and FU groups.
                int groupType = 4;
                if (tempSensor.Enabled)
                {
                    groupType = SIG_KNX_ME_C_HEATMODE_ATW;
                }

                // ME_SETPOINT
                mExternal.CreateMEObject(idx, idx++, group.Idx, g50Index, false, true, false, groupType, SIG_KNX_ME_C_SETPOINT, -1, false);
                mExternal.CreateMEObject(idx, idx++, group.Idx, g50Index, false, true, true, 4, SIG_KNX_ME_S_SETPOINT, -1, false);
            }

            // Every type except LC gets this single status object, with 5 as the eighth argument.
            // This mirrors the KNX ambient status object.
            if (group.Type != MEGroupType.LC) {
                // ME_AMBTEMP
                mExternal.CreateMEObject(idx, idx++, group.Idx, g50Index, false, true, true, 5, SIG_KNX_ME_S_AMBTEMP, -1, false);
            }

            // The sensor's control object is added for IC and FU only, as a single object with no
            // status partner. Its eighth argument is a named constant rather than a literal.
            if (group.Type == MEGroupType.IC || group.Type == MEGroupType.FU)
            {
                if (tempSensor.Enabled)
                {
                    mExternal.CreateMEObject(idx, idx++, group.Idx, g50Index, false, true, false, SIG_KNX_ME_S_HWATERMODE_ATW, SIG_KNX_ME_C_AMBTEMP, -1, false);
                }
            }

            // IC-only operating-status pair, passing 6 as the eighth argument on both calls.
            if (group.Type == MEGroupType.IC)
            {
                // ME_OPSTATUS_LS
                mExternal.CreateMEObject(idx, idx++, group.Idx, g50Index, false, true, false, 6, SIG_KNX_ME_C_OPSTATUS_LS, -1, false);
                mExternal.CreateMEObject(idx, idx++, group.Idx, g50Index, false, true, true, 6, SIG_KNX_ME_S_OPSTATUS_LS, -1, false);
            }

            // ME_ONOFF_DIS
            mExternal.CreateMEObject(idx, idx++, group.Idx, g50Index, false, true, false, 13, SIG_KNX_ME_C_ONOFF_DIS, -1, false);
            // The display pairs for on/off and operating mode pass 13 and 14 as their eighth
            // arguments and are created for every group type.
            mExternal.CreateMEObject(idx, idx++, group.Idx, g50Index, false, true, true, 13, SIG_KNX_ME_S_ONOFF_DIS, -1, false);

            // ME_OPMODE_DIS
            mExternal.CreateMEObject(idx, idx++, group.Idx, g50Index, false, true, false, 14, SIG_KNX_ME_C_OPMODE_DIS, -1, false);
            mExternal.CreateMEObject(idx, idx++, group.Idx, g50Index, false, true, true, 14, SIG_KNX_ME_S_OPMODE_DIS, -1, false);

            // The setpoint display pair is created for every type except LC. Both calls pass the
            // same named constant as their eighth argument.
            if (group.Type != MEGroupType.LC)
            {
                // ME_SPOINT_DIS
                mExternal.CreateMEObject(idx, idx++, group.Idx, g50Index, false, true, false, SIG_KNX_ME_S_HEATMODE_IC, SIG_KNX_ME_C_SPOINT_DIS, -1, false);
                mExternal.CreateMEObject(idx, idx++, group.Idx, g50Index, false, true, true, SIG_KNX_ME_S_HEATMODE_IC, SIG_KNX_ME_S_SPOINT_DIS, -1, false);
            }

            // The filter display pair is created for IC and FU only, matching the KNX side.
            if (group.Type == MEGroupType.IC || group.Type == MEGroupType.FU)
            {
                // ME_FILTER_DIS
                mExternal.CreateMEObject(idx, idx++, group.Idx, g50Index, false, true, false, SIG_KNX_ME_C_COOLMODE_IC, SIG_KNX_ME_C_FILTER_DIS, -1, false);
                mExternal.CreateMEObject(idx, idx++, group.Idx, g50Index, false, true, true, SIG_KNX_ME_C_COOLMODE_IC, SIG_KNX_ME_S_FILTER_DIS, -1, false);
            }
            // ME_OPTIME
            mExternal.CreateMEObject(idx, idx++, group.Idx, g50Index, false, true, true, 8, SIG_KNX_ME_S_OPTIME, SIG_KNX_ME_C_AUTOMODE_LS, false);

            // ME_GROUPERR_DIS
            mExternal.CreateMEObject(idx, idx++, group.Idx, g50Index, false, true, true, 9, SIG_KNX_ME_S_GROUPERR, -1, false);

            // ME_GROUPERRCODE
            mExternal.CreateMEObject(idx, idx++, group.Idx, g50Index, false, true, true, 10, SIG_KNX_ME_S_GROUPERRCODE, -1, false);
           
            // ME_GROUPERRRST
            mExternal.CreateMEObject(idx, idx++, group.Idx, g50Index, false, true, false, 11, SIG_KNX_ME_C_GROUPERRRST, -1, false);

            // ME_MODEL
            mExternal.CreateMEObject(idx, idx++, group.Idx, g50Index, false, true, true, 12, SIG_KNX_ME_S_MODEL, -1, false);

            // The five objects just above are created for every group, as on the KNX side. This
            // setback pair uses the same two-part test as the setback mode objects, so both sides
            // agree on whether it exists.
            if (group.Type == MEGroupType.IC || group.Type == MEGroupType.FU)
            {
                if (opMode.EnableSetback)
                {
                    if (controllerModel == ControllerModel.AE_200 || controllerModel == ControllerModel.EB_50GU)
                    {
                        // ME_SBACK
                        mExternal.CreateMEObject(idx, idx++, group.Idx, g50Index, false, true, false, SIG_KNX_ME_C_DRYMODE_IC, SIG_KNX_ME_C_SBACK, -1, false);
                        mExternal.CreateMEObject(idx, idx++, group.Idx, g50Index, false, true, true, SIG_KNX_ME_C_DRYMODE_IC, SIG_KNX_ME_S_SBACK, -1, false);
                    }
                }
            }

            // The dual setpoint ME objects repeat the KNX alternation between the IC/FU and
            // BU/WH/CEH blocks. Each adjacent pair of blocks shares one named constant as the
            // eighth argument, so the nth pair for either kind of group uses the same constant.
            if (group.Type == MEGroupType.IC || group.Type == MEGroupType.FU)
            {
                if (group.DualSetPoint && compatibility == CompatibilityMode.NEW_MODEL)
                {
                    // ME_SPOINT_DUAL_UPPER
                    mExternal.CreateMEObject(idx, idx++, group.Idx, g50Index, false, true, false, SIG_KNX_ME_S_SBACK_COOLMODE_IC, SIG_KNX_ME_C_SPOINT_DUAL_UPPER, -1, false);
                    mExternal.CreateMEObject(idx, idx++, group.Idx, g50Index, false, true, true, SIG_KNX_ME_S_SBACK_COOLMODE_IC, SIG_KNX_ME_S_SPOINT_DUAL_UPPER, -1, false);
                }
            }
            if (group.Type == MEGroupType.BU || group.Type == MEGroupType.WH || group.Type == MEGroupType.CEH)
            {
                if (group.DualSetPoint && compatibility == CompatibilityMode.NEW_MODEL)
                {
                    // ME_SPOINT_HEAT_ATW
                    mExternal.CreateMEObject(idx, idx++, group.Idx, g50Index, false, true, false, SIG_KNX_ME_S_SBACK_COOLMODE_IC, SIG_KNX_ME_C_SPOINT_HEAT_ATW, -1, false);
                    mExternal.CreateMEObject(idx, idx++, group.Idx, g50Index, false, true, true, SIG_KNX_ME_S_SBACK_COOLMODE_IC, SIG_KNX_ME_S_SPOINT_HEAT_ATW, -1, false);
                }
            }

            if (group.Type == MEGroupType.IC || group.Type == MEGroupType.FU)
            {
                if (group.DualSetPoint && compatibility == CompatibilityMode.NEW_MODEL)
                {
                    // ME_SPOINT_DUAL_LOWER
                    mExternal.CreateMEObject(idx, idx++, group.Idx, g50Index, false, true, false, SIG_KNX_ME_C_MODE_LS, SIG_KNX_ME_C_SPOINT_DUAL_LOWER, -1, false);
                    mExternal.CreateMEObject(idx, idx++, group.Idx, g50Index, false, true, true, SIG_KNX_ME_C_MODE_LS, SIG_KNX_ME_S_SPOINT_DUAL_LOWER, -1, false);
                }
            }
            if (group.Type == MEGroupType.BU || group.Type == MEGroupType.WH || group.Type == MEGroupType.CEH)
            {
                if (group.DualSetPoint && compatibility == CompatibilityMode.NEW_MODEL)
                {
                    // ME_SPOINT_ECO_ATW
                    mExternal.CreateMEObject(idx, idx++, group.Idx, g50Index, false, true, false, SIG_KNX_ME_C_MODE_LS, SIG_KNX_ME_C_SPOINT_ECO, -1, false);
                    mExternal.CreateMEObject(idx, idx++, group.Idx, g50Index, false, true, true, SIG_KNX_ME_C_MODE_LS, SIG_KNX_ME_S_SPOINT_ECO, -1, false);
                }
            }
            if (group.Type == MEGroupType.IC || group.Type == MEGroupType.FU)
            {
                if (group.DualSetPoint && compatibility == CompatibilityMode.NEW_MODEL)
                {
                    // ME_SPOINT_AUTO
                    mExternal.CreateMEObject(idx, idx++, group.Idx, g50Index, false, true, false, SIG_KNX_ME_S_MODE_LS, SIG_KNX_ME_C_SPOINT_AUTO, -1, false);
                    mExternal.CreateMEObject(idx, idx++, group.Idx, g50Index, false, true, true, SIG_KNX_ME_S_MODE_LS, SIG_KNX_ME_S_SPOINT_AUTO, -1, false);
                }
            }
            if (group.Type == MEGroupType.BU || group.Type == MEGroupType.WH || group.Type == MEGroupType.CEH)
            {
                if (group.DualSetPoint && compatibility == CompatibilityMode.NEW_MODEL)
                {
                    // ME_SPOINT_HWATER
                    mExternal.CreateMEObject(idx, idx++, group.Idx, g50Index, false, true, false, SIG_KNX_ME_S_MODE_LS, SIG_KNX_ME_C_SPOINT_HWATER, -1, false);
                    mExternal.CreateMEObject(idx, idx++, group.Idx, g50Index, false, true, true, SIG_KNX_ME_S_MODE_LS, SIG_KNX_ME_S_SPOINT_HWATER, -1, false);
                }
            }

            if (group.Type == MEGroupType.IC || group.Type == MEGroupType.FU)
            {
                // The setback setpoint pairs need EnableSetback here too and do not test the
                // controller model, exactly as on the KNX side.
                if (group.DualSetPoint && compatibility == CompatibilityMode.NEW_MODEL 
                    && opMode.EnableSetback)
                {
                    // ME_SPOINT_SBACKU
                    mExternal.CreateMEObject(idx, idx++, group.Idx, g50Index, false, true, false, SIG_KNX_ME_C_AUTOMODE_LS, SIG_KNX_ME_C_SPOINT_SBACKU, -1, false);
                    mExternal.CreateMEObject(idx, idx++, group.Idx, g50Index, false, true, true, SIG_KNX_ME_C_AUTOMODE_LS, SIG_KNX_ME_S_SPOINT_SBACKU, -1, false);
                }
            }
            if (group.Type == MEGroupType.BU || group.Type == MEGroupType.WH || group.Type == MEGroupType.CEH)
            {
                if (group.DualSetPoint && compatibility == CompatibilityMode.NEW_MODEL)
                {
                    // ME_SPOINT_FREEZE
                    mExternal.CreateMEObject(idx, idx++, group.Idx, g50Index, false, true, false, SIG_KNX_ME_C_AUTOMODE_LS, SIG_KNX_ME_C_SPOINT_FREEZE, -1, false);
                    mExternal.CreateMEObject(idx, idx++, group.Idx, g50Index, false, true, true, SIG_KNX_ME_C_AUTOMODE_LS, SIG_KNX_ME_S_SPOINT_FREEZE, -1, false);
                }
            }

            if (group.Type == MEGroupType.IC || group.Type == MEGroupType.FU)
            {
                if (group.DualSetPoint && compatibility == CompatibilityMode.NEW_MODEL
                    && opMode.EnableSetback)
                {
                    // ME_SPOINT_SBACKL
                    mExternal.CreateMEObject(idx, idx++, group.Idx, g50Index, false, true, false, SIG_KNX_ME_S_AUTOMODE_LS, SIG_KNX_ME_C_SPOINT_SBACKL, -1, false);
                    mExternal.CreateMEObject(idx, idx++, group.Idx, g50Index, false, true, true, SIG_KNX_ME_S_AUTOMODE_LS, SIG_KNX_ME_S_SPOINT_SBACKL, -1, false);
                }
            }
            if (group.Type == MEGroupType.BU || group.Type == MEGroupType.WH || group.Type == MEGroupType.CEH)
            {
                if (group.DualSetPoint && compatibility == CompatibilityMode.NEW_MODEL)
                {
                    // ME_SPOINT_COOLATW
                    mExternal.CreateMEObject(idx, idx++, group.Idx, g50Index, false, true, false, SIG_KNX_ME_S_AUTOMODE_LS, SIG_KNX_ME_C_SPOINT_COOLATW, -1, false);
                    mExternal.CreateMEObject(idx, idx++, group.Idx, g50Index, false, true, true, SIG_KNX_ME_S_AUTOMODE_LS, SIG_KNX_ME_S_SPOINT_COOLATW, -1, false);
                }
            }

            // CEH on AE_200 only, matching the KNX outdoor temperature object. This is a single
            // status object.
            if(group.Type == MEGroupType.CEH && controllerModel == ControllerModel.AE_200)
            {
              // ME_OUTDOOR_TEMP
              mExternal.CreateMEObject(idx, idx++, group.Idx, g50Index, false, true, true, SIG_KNX_ME_S_BYPASSMODE_LS, SIG_KNX_ME_S_OUTDOOR_TEMP, -1, false);
            }

            // ME_FILTER
            if (group.Type == MEGroupType.IC || group.Type == MEGroupType.LC || group.Type == MEGroupType.FU)
            {
                // The filter status and reset objects for IC, LC and FU. The reset passes false as
                // the seventh argument, like the other control objects.
                mExternal.CreateMEObject(idx, idx++, group.Idx, g50Index, false, true, true, SIG_KNX_ME_C_MODE_ATW, SIG_KNX_ME_S_FILTER, -1, false);
                mExternal.CreateMEObject(idx, idx++, group.Idx, g50Index, false, true, false, SIG_KNX_ME_S_MODE_ATW, SIG_KNX_ME_S_FILTER_RST, -1, false);
            }

            // unitOption is worked out from the same Units setting as consumptionOption on the KNX
            // side, so both sides pass the same final value to their consumption objects.
            if (mExternal.ConsumptionFunc.Enabled)
            {
                int unitOption = mExternal.ConsumptionFunc.Units == MeterUnits.KWH
                                ? SIG_KNX_ME_S_RECOVMODE_LS
                                : -1;

                // The branches match the KNX consumption branches: three objects for
                // GENERAL_CONSUMPTION, six otherwise. Each passes a different named constant as
                // its eighth argument and true as its last.
                if (mExternal.ConsumptionFunc.SignalMode == MeterSignalMode.GENERAL_CONSUMPTION)
                {
                    // ME_CONS_YESTERDAY
                    mExternal.CreateMEObject(idx, idx++, group.Idx, g50Index, false, true, true, SIG_KNX_ME_C_FANSPEED_SCALE4, SIG_KNX_ME_CONS_YESTERDAY, unitOption, true);

                    // TODAY
                    mExternal.CreateMEObject(idx, idx++, group.Idx, g50Index, false, true, true, SIG_KNX_ME_S_FANSPEED_ENUM3, SIG_KNX_ME_CONS_TODAY, unitOption, true);

                    // TOTAL
                    mExternal.CreateMEObject(idx, idx++, group.Idx, g50Index, false, true, true, SIG_KNX_ME_S_FANSPEED_SCALE3, SIG_KNX_ME_CONS_TOTAL, unitOption, true);
                }
                else
                {

                    // YESTERDAY
                    mExternal.CreateMEObject(idx, idx++, group.Idx, g50Index, false, true, true, SIG_KNX_ME_C_FANSPEED_ENUM2, SIG_KNX_ME_CONS_YESTERDAY_HEAT, unitOption, true);

                    // TODAY
                    mExternal.CreateMEObject(idx, idx++, group.Idx, g50Index, false, true, true, SIG_KNX_ME_S_FANSPEED_ENUM4, SIG_KNX_ME_CONS_TODAY_HEAT, unitOption, true);

                    // TOTAL
                    mExternal.CreateMEObject(idx, idx++, group.Idx, g50Index, false, true, true, SIG_KNX_ME_S_FANSPEED_SCALE4, SIG_KNX_ME_CONS_TOTAL_HEAT, unitOption, true);

                    // YESTERDAY COOL
                    mExternal.CreateMEObject(idx, idx++, group.Idx, g50Index, false, true, true, SIG_KNX_ME_S_FANSPEED_ENUM2, SIG_KNX_ME_CONS_YESTERDAY_COOL, unitOption, true);

                    // TODAY COOL
                    mExternal.CreateMEObject(idx, idx++, group.Idx, g50Index, false, true, true, SIG_KNX_ME_C_FANSPEED_ENUM3, SIG_KNX_ME_CONS_TODAY_COOL, unitOption, true);

                    // TOTAL
                    mExternal.CreateMEObject(idx, idx++, group.Idx, g50Index, false, true, true, SIG_KNX_ME_C_FANSPEED_SCALE3, SIG_KNX_ME_CONS_TOTAL_COOL, unitOption, true);
                }
            }
        }
    }
}
