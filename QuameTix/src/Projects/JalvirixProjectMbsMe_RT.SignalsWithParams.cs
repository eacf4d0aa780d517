/*
 * Builds, for one group on a controller at position g50Index, two parallel sets of signal objects.
 * The first pass creates Modbus-side objects through CreateMEMBSObject, and the second pass
 * creates ME-side objects through mExternal.CreateMEObject. Both passes test the same conditions
 * in the same order: group type, address mode, controller model, compatibility mode, FanSpeed,
 * DualSetPoint, Urc and the consumption settings. As a result, every signal number given to a
 * Modbus object appears again as the ninth argument of exactly one ME object. Each pass numbers
 * its objects with a running counter. Changing a condition in only one pass would leave that
 * signal on one side only.
 */
using System;
using System.Linq;

using QuameTix.Protocols;
using QuameTix.Protocols.ME;
using QuameTix.Protocols.MB;
using QuameTix.Common_classes.Models;

namespace QuameTix.Projects
{
    public partial class JalvirixProjectMbsMe_RT : IntesisProject
    {
        /// <summary>
        /// The group's Type, FanSpeed, DualSetPoint and Urc, together with the controller model and
        /// compatibility mode, decide which signals exist. With configID at its default of -1, each
        /// pass numbers from the current size of its own object list. With any other value, both
        /// passes start numbering at configID, so the Modbus and ME objects of this group share
        /// their starting number. The method returns nothing; its result is the objects the two
        /// creation calls produce.
        /// </summary>
        private void CreateSignalsWithParams(int g50Index, ControllerModel controllerModel, CompatibilityMode compatibility, MeGroup group, int configID = -1)
        {
            // ii is post-incremented inside each CreateMEMBSObject call, so created objects take
            // consecutive numbers and a skipped signal leaves no gap. Example: take an LC group
            // starting at 0, outside V4_COMP, with FanSpeed 4, an EB_50GU controller in NEW_MODEL
            // mode, DualSetPoint, Urc and consumption off. It gets signals 0, 2, 5, 11 to 18, 20,
            // 22 and the two filter signals: fifteen objects numbered 0 to 14. The ME pass creates
            // fifteen matching objects.
            var ii = (configID == -1) ? mInternal.MbsObjects.Count : configID;

            // -1 is kept unless the slave address mode is MULTIPLE. In that mode it is replaced by
            // the value from GetSlaveIndex. That value is computed once, before any object exists,
            // and is passed unchanged to every Modbus object of the group.
            var slaveAddress = -1;
            if (mInternal.SlaveAddressMode == SlaveAddressMode.MULTIPLE)
            {
                slaveAddress = GetSlaveIndex(g50Index, group, false);
            }

            //MEMBS signals
            //0 ON/OFF
            CreateMEMBSObject(g50Index, group.Idx, 0, ii++, 16, 0, 255,
                (byte)MbsReadWrite.READWRITE, true, false, slaveAddress, -1, false);
            //1 OPMODE [ c3 ]
            if (mInternal.AddressMode != MbsAddressMode.V4_COMP)
            {
                // Outside V4_COMP mode, the operating mode signal number depends only on the type:
                // 1 for IC and FU, 2 for LC, and 3 for BU, WH and CEH. A type outside these lists
                // gets no operating mode object, and ii is not advanced.
                if (group.Type == MEGroupType.IC || group.Type == MEGroupType.FU)
                {
                    // The three branches differ only in the third argument. All of them pass -1
                    // and false as the last two arguments, where the V4_COMP branches below pass
                    // 12, 13 or 14.
                    CreateMEMBSObject(g50Index, group.Idx, 1, ii++, 16, 0, 255,
                    (byte)MbsReadWrite.READWRITE, true, false, slaveAddress, -1, false);
                }
                else if (group.Type == MEGroupType.LC)
                {
                    CreateMEMBSObject(g50Index, group.Idx, 2, ii++, 16, 0, 255,
                    (byte)MbsReadWrite.READWRITE, true, false, slaveAddress, -1, false);
                }
                else if (group.Type == MEGroupType.BU || group.Type == MEGroupType.WH || group.Type == MEGroupType.CEH)
                {
                    CreateMEMBSObject(g50Index, group.Idx, 3, ii++, 16, 0, 255,
                    (byte)MbsReadWrite.READWRITE, true, false, slaveAddress, -1, false);
                }
            }
            else
            {
                // In V4_COMP mode the signal numbers come from the _V4 constants and FU is grouped
                // differently: it shares SIG_MBS_ME_OPMODE_LOSS_V4 with LC instead of sharing IC's
                // signal. Each branch passes its own value in the twelfth argument: 12 for IC, 13
                // for LC and FU, and 14 for BU, WH and CEH.
                if (group.Type == MEGroupType.IC)
                {
                    CreateMEMBSObject(g50Index, group.Idx, SIG_MBS_ME_OPMODE_IC_V4, ii++, 16, 0, 255,
                    (byte)MbsReadWrite.READWRITE, true, false, slaveAddress, 12, false);
                }
                else if (group.Type == MEGroupType.LC || group.Type == MEGroupType.FU)
                {
                    CreateMEMBSObject(g50Index, group.Idx, SIG_MBS_ME_OPMODE_LOSS_V4, ii++, 16, 0, 255,
                    (byte)MbsReadWrite.READWRITE, true, false, slaveAddress, 13, false);
                }
                else if (group.Type == MEGroupType.BU || group.Type == MEGroupType.WH || group.Type == MEGroupType.CEH)
                {
                    CreateMEMBSObject(g50Index, group.Idx, SIG_MBS_ME_OPMODE_ATW_V4, ii++, 16, 0, 255,
                    (byte)MbsReadWrite.READWRITE, true, false, slaveAddress, 14, false);
                }
            }
            //2 FAN SPEED [ c3 ]
            if (mInternal.AddressMode != MbsAddressMode.V4_COMP)
            {
                // Outside V4_COMP, a fan speed object exists only when FanSpeed is exactly 4, 3 or
                // 2 and the type is IC, FU or LC. The signal is 4 for IC and FU and 5 for LC.
                // Example: an LC group with FanSpeed 3 gets signal 5 with 21 in the twelfth
                // argument. A FanSpeed of 0, 1 or 5 creates nothing, and neither do BU, WH or CEH.
                if (group.FanSpeed == 4)
                {
                    if (group.Type == MEGroupType.IC || group.Type == MEGroupType.FU)
                    {
                        // The twelfth argument depends on both the fan speed count and the type:
                        // 17, 18 or 19 for IC and FU with 4, 3 or 2 speeds, and 20, 21 or 22 for
                        // LC. The signal number stays 4 or 5.
                        CreateMEMBSObject(g50Index, group.Idx, 4, ii++, 16, 0, 255,
                        (byte)MbsReadWrite.READWRITE, true, false, slaveAddress, 17, false);
                    }
                    else if (group.Type == MEGroupType.LC)
                    {
                        CreateMEMBSObject(g50Index, group.Idx, 5, ii++, 16, 0, 255,
                        (byte)MbsReadWrite.READWRITE, true, false, slaveAddress, 20, false);
                    }
                }
                else if (group.FanSpeed == 3)
                {
                    if (group.Type == MEGroupType.IC || group.Type == MEGroupType.FU)
                    {
                        CreateMEMBSObject(g50Index, group.Idx, 4, ii++, 16, 0, 255,
                        (byte)MbsReadWrite.READWRITE, true, false, slaveAddress, 18, false);
                    }
                    else if (group.Type == MEGroupType.LC)
                    {
                        CreateMEMBSObject(g50Index, group.Idx, 5, ii++, 16, 0, 255,
                        (byte)MbsReadWrite.READWRITE, true, false, slaveAddress, 21, false);
                    }
                }
                else if (group.FanSpeed == 2)
                {
                    if (group.Type == MEGroupType.IC || group.Type == MEGroupType.FU)
                    {
                        CreateMEMBSObject(g50Index, group.Idx, 4, ii++, 16, 0, 255,
                        (byte)MbsReadWrite.READWRITE, true, false, slaveAddress, 19, false);
                    }
                    else if (group.Type == MEGroupType.LC)
                    {
                        CreateMEMBSObject(g50Index, group.Idx, 5, ii++, 16, 0, 255,
                        (byte)MbsReadWrite.READWRITE, true, false, slaveAddress, 22, false);
                    }
                }
            }
            else
            {
                // V4_COMP mode ignores FanSpeed entirely. IC, LC and FU groups all get
                // SIG_MBS_ME_FANSPEED_V4 with 15 in the twelfth argument, and the other types get
                // nothing.
                if (group.Type == MEGroupType.IC || group.Type == MEGroupType.LC || group.Type == MEGroupType.FU)
                {
                    CreateMEMBSObject(g50Index, group.Idx, SIG_MBS_ME_FANSPEED_V4, ii++, 16, 0, 255,
                    (byte)MbsReadWrite.READWRITE, true, false, slaveAddress, 15, false);
                }
            }

            //3 AIRFLOW DIRECTION
            if (mInternal.AddressMode != MbsAddressMode.V4_COMP)
            {
                // Only IC groups get the vane object. Outside V4_COMP it is signal 6 with -1 in
                // the twelfth argument; inside V4_COMP it is SIG_MBS_ME_VANEPOS_V4 with 16.
                if (group.Type == MEGroupType.IC)
                {
                    CreateMEMBSObject(g50Index, group.Idx, 6, ii++, 16, 0, 255,
                    (byte)MbsReadWrite.READWRITE, true, false, slaveAddress, -1, false);
                }
            }
            else
            {
                if (group.Type == MEGroupType.IC)
                {
                    CreateMEMBSObject(g50Index, group.Idx, SIG_MBS_ME_VANEPOS_V4, ii++, 16, 0, 255,
                       (byte)MbsReadWrite.READWRITE, true, false, slaveAddress, 16, false);
                }
            }

            //4 SETPOINT
            if (group.Type == MEGroupType.IC || group.Type == MEGroupType.FU)
            {
                // IC and FU use setpoint signal 7. The last two arguments are -1 and false only
                // when V4_COMP mode, TempSetpointEnabled and a TempSetpoint of 0 all hold. Every
                // other case passes 0 and true. Whichever branch runs, ii advances by exactly one.
                if ((mInternal.AddressMode == MbsAddressMode.V4_COMP) && (mInternal.TempSetpointEnabled == true))
                {
                    if (mInternal.TempSetpoint == 0)
                    {
                        // This is the only setpoint variant with -1 and false in the last two
                        // arguments. The signal number, the sixth argument of 1 and the READWRITE
                        // access are the same as in the other two calls.
                        CreateMEMBSObject(g50Index, group.Idx, 7, ii++, 16, 1, 255,
                        (byte)MbsReadWrite.READWRITE, true, false, slaveAddress, -1, false);
                    }
                    else
                    {
                        CreateMEMBSObject(g50Index, group.Idx, 7, ii++, 16, 1, 255,
                        (byte)MbsReadWrite.READWRITE, true, false, slaveAddress, 0, true);
                    }
                }
                else
                {
                    CreateMEMBSObject(g50Index, group.Idx, 7, ii++, 16, 1, 255,
                        (byte)MbsReadWrite.READWRITE, true, false, slaveAddress, 0, true);
                }

            }
            else if (group.Type == MEGroupType.IC || group.Type == MEGroupType.BU || group.Type == MEGroupType.WH ||
                       group.Type == MEGroupType.CEH)
            {
                // BU, WH and CEH groups use setpoint signal 8 with the same TempSetpoint rule as
                // signal 7. LC groups match neither this branch nor the one above, so they get no
                // setpoint object.
                if ((mInternal.AddressMode == MbsAddressMode.V4_COMP) && (mInternal.TempSetpointEnabled == true))
                {
                    if (mInternal.TempSetpoint == 0)
                    {
                        CreateMEMBSObject(g50Index, group.Idx, 8, ii++, 16, 1, 255,
                        (byte)MbsReadWrite.READWRITE, true, false, slaveAddress, -1, false);
                    }
                    else
                    {
                        CreateMEMBSObject(g50Index, group.Idx, 8, ii++, 16, 1, 255,
                        (byte)MbsReadWrite.READWRITE, true, false, slaveAddress, 0, true);
                    }
                }
                else
                {
                    CreateMEMBSObject(g50Index, group.Idx, 8, ii++, 16, 1, 255,
                        (byte)MbsReadWrite.READWRITE, true, false, slaveAddress, 0, true);
                }
            }

            // Signal 9 is read-only and is skipped for LC groups. Like the setpoints, it passes 1
            // rather than 0 as the sixth argument.
            if (group.Type != MEGroupType.LC)
            {
                CreateMEMBSObject(g50Index, group.Idx, 9, ii++, 16, 1, 255,
                (byte)MbsReadWrite.READ, true, false, slaveAddress, -1, false);
            }
            //6 AirflowV_AUTO
            if (group.Type == MEGroupType.IC)
            {
                // Signal 10 is created only for IC groups and sits between signal 9 and the
                // unconditional run below.
                CreateMEMBSObject(g50Index, group.Idx, 10, ii++, 16, 0, 255,
                (byte)MbsReadWrite.READWRITE, true, false, slaveAddress, -1, false);
            }

            // Signals 11 to 18 are created for every group whatever its type, mode or controller,
            // so they always occupy eight consecutive numbers. 11, 12, 13, 14 and 16 are READ, and
            // 17 and 18 are READWRITE.
            CreateMEMBSObject(g50Index, group.Idx, 11, ii++, 16, 0, 255,
                (byte)MbsReadWrite.READ, true, false, slaveAddress, -1, false);

            CreateMEMBSObject(g50Index, group.Idx, 12, ii++, 16, 0, 255,
                (byte)MbsReadWrite.READ, true, false, slaveAddress, -1, false);

            CreateMEMBSObject(g50Index, group.Idx, 13, ii++, 16, 0, 255,
                (byte)MbsReadWrite.READ, true, false, slaveAddress, -1, false);

            // Signal 14 is the only object in this unconditional run that passes 1 as the sixth
            // argument.
            CreateMEMBSObject(g50Index, group.Idx, 14, ii++, 16, 1, 255,
                (byte)MbsReadWrite.READ, true, false, slaveAddress, -1, false);

            // Signal 15 is the one object in this run created with the TRIGGER access mode.
            CreateMEMBSObject(g50Index, group.Idx, 15, ii++, 16, 0, 255,
                (byte)MbsReadWrite.TRIGGER, true, false, slaveAddress, -1, false);

            CreateMEMBSObject(g50Index, group.Idx, 16, ii++, 16, 0, 255,
                (byte)MbsReadWrite.READ, true, false, slaveAddress, -1, false);

            CreateMEMBSObject(g50Index, group.Idx, 17, ii++, 16, 0, 255,
                (byte)MbsReadWrite.READWRITE, true, false, slaveAddress, -1, false);

            CreateMEMBSObject(g50Index, group.Idx, 18, ii++, 16, 0, 255,
                (byte)MbsReadWrite.READWRITE, true, false, slaveAddress, -1, false);

            // Signal 19 is skipped for LC groups, following the same rule as signal 9.
            if (group.Type != MEGroupType.LC)
            {
                CreateMEMBSObject(g50Index, group.Idx, 19, ii++, 16, 0, 255,
                    (byte)MbsReadWrite.READWRITE, true, false, slaveAddress, -1, false);
            }

            // Signal 20 is created for IC, LC and FU, so BU, WH and CEH groups skip it.
            if (group.Type == MEGroupType.IC || group.Type == MEGroupType.LC || group.Type == MEGroupType.FU)
                CreateMEMBSObject(g50Index, group.Idx, 20, ii++, 16, 0, 255,
                    (byte)MbsReadWrite.READWRITE, true, false, slaveAddress, -1, false);

            // Signals 21 to 23 need an EB_50GU or AE_200 controller and NEW_MODEL compatibility.
            // Within that gate, 21 is IC only, 22 is IC, FU and LC, and 23 is IC and FU. Example:
            // an FU group on an AE_200 in NEW_MODEL mode gets 22 and 23 and takes two numbers. BU,
            // WH and CEH get none of the three.
            if ((controllerModel == ControllerModel.EB_50GU)
                || (controllerModel == ControllerModel.AE_200))
            {
                if (compatibility == CompatibilityMode.NEW_MODEL)
                {
                    if (group.Type == MEGroupType.IC)
                        CreateMEMBSObject(g50Index, group.Idx, 21, ii++, 16, 0, 255,
                            (byte)MbsReadWrite.READWRITE, true, false, slaveAddress, -1, false);

                    if ((group.Type == MEGroupType.IC) || (group.Type == MEGroupType.FU) || (group.Type == MEGroupType.LC))
                        CreateMEMBSObject(g50Index, group.Idx, 22, ii++, 16, 0, 255,
                            (byte)MbsReadWrite.READWRITE, true, false, slaveAddress, -1, false);

                    if ((group.Type == MEGroupType.IC) || (group.Type == MEGroupType.FU))
                        CreateMEMBSObject(g50Index, group.Idx, 23, ii++, 16, 0, 255,
                            (byte)MbsReadWrite.READWRITE, true, false, slaveAddress, -1, false);
                }
            }

            // For IC and FU groups, signal 24 is added only on EB_50GU or AE_200 controllers.
            // Signals 25 to 29 and SIG_MBS_ME_AUTOMAX are added on any controller model. Those six
            // objects all pass 1 in the sixth argument and 0 and true in the last two.
            if ((group.Type == MEGroupType.IC) || (group.Type == MEGroupType.FU))
            {
                if ((controllerModel == ControllerModel.EB_50GU)
                    || (controllerModel == ControllerModel.AE_200))
                {
                    CreateMEMBSObject(g50Index, group.Idx, 24, ii++, 16, 0, 255,
                        (byte)MbsReadWrite.READWRITE, true, false, slaveAddress, -1, false);
                }

                // Signal 25 takes the number right after 24 when 24 exists. Otherwise it follows
                // directly after the last object created above.
                CreateMEMBSObject(g50Index, group.Idx, 25, ii++, 16, 1, 255,
                    (byte)MbsReadWrite.READWRITE, true, false, slaveAddress, 0, true);

                CreateMEMBSObject(g50Index, group.Idx, 26, ii++, 16, 1, 255,
                    (byte)MbsReadWrite.READWRITE, true, false, slaveAddress, 0, true);

                CreateMEMBSObject(g50Index, group.Idx, 27, ii++, 16, 1, 255,
                    (byte)MbsReadWrite.READWRITE, true, false, slaveAddress, 0, true);

                CreateMEMBSObject(g50Index, group.Idx, 28, ii++, 16, 1, 255,
                    (byte)MbsReadWrite.READWRITE, true, false, slaveAddress, 0, true);

                CreateMEMBSObject(g50Index, group.Idx, 29, ii++, 16, 1, 255,
                    (byte)MbsReadWrite.READWRITE, true, false, slaveAddress, 0, true);

                CreateMEMBSObject(g50Index, group.Idx, SIG_MBS_ME_AUTOMAX, ii++, 16, 1, 255,
                    (byte)MbsReadWrite.READWRITE, true, false, slaveAddress, 0, true);
            }
            // The extra setpoints are interleaved by setpoint number rather than grouped by type.
            // The order is SETTEMP1 for IC and FU, then SETTEMP1_ATW for BU, WH and CEH, then the
            // second pair, and so on up to five. A group's type matches at most one block of each
            // pair, so ii advances at most once per setpoint number.
            if (group.Type == MEGroupType.IC || group.Type == MEGroupType.FU)
            {
                if ((controllerModel == ControllerModel.EB_50GU)
                    || (controllerModel == ControllerModel.AE_200))
                {
                    //Setpoint first setting
                    if ((compatibility == CompatibilityMode.NEW_MODEL) && group.DualSetPoint)
                    {
                        // For IC and FU, SETTEMP1 and SETTEMP2 need NEW_MODEL compatibility as
                        // well as DualSetPoint, while SETTEMP3 to SETTEMP5 check only
                        // DualSetPoint. Example: an IC group on an EB_50GU with DualSetPoint set
                        // but not in NEW_MODEL mode gets three of the five setpoint objects.
                        CreateMEMBSObject(g50Index, group.Idx, SIG_MBS_ME_SETTEMP1, ii++, 16, 1, 255,
                            (byte)MbsReadWrite.READWRITE, true, false, slaveAddress, 0, true);
                    }
                }
            }
            if (group.Type == MEGroupType.BU || group.Type == MEGroupType.WH || group.Type == MEGroupType.CEH)
            {
                // ATW SETPOINT
                if ((controllerModel == ControllerModel.EB_50GU)
                    || (controllerModel == ControllerModel.AE_200))
                {
                    // BU, WH and CEH groups get the _ATW setpoint variants on EB_50GU or AE_200
                    // controllers whenever DualSetPoint is set. Compatibility mode is checked for
                    // none of the five.
                    if (group.DualSetPoint)
                    {
                        CreateMEMBSObject(g50Index, group.Idx, SIG_MBS_ME_SETTEMP1_ATW, ii++, 16, 1, 255,
                            (byte)MbsReadWrite.READWRITE, true, false, slaveAddress, 0, true);
                    }
                }
            }
            if (group.Type == MEGroupType.IC || group.Type == MEGroupType.FU)
            {
                if ((controllerModel == ControllerModel.EB_50GU)
                    || (controllerModel == ControllerModel.AE_200))
                {
                    //Setpoint second setting
                    if ((compatibility == CompatibilityMode.NEW_MODEL) && group.DualSetPoint)
                    {
                        // The second IC and FU setpoint keeps the NEW_MODEL requirement of the
                        // first. Changing one without the other would change how many numbers this
                        // group uses.
                        CreateMEMBSObject(g50Index, group.Idx, SIG_MBS_ME_SETTEMP2, ii++, 16, 1, 255,
                            (byte)MbsReadWrite.READWRITE, true, false, slaveAddress, 0, true);
                    }
                }
            }
            if (group.Type == MEGroupType.BU || group.Type == MEGroupType.WH || group.Type == MEGroupType.CEH)
            {
                // ATW SETPOINT2
                if ((controllerModel == ControllerModel.EB_50GU)
                    || (controllerModel == ControllerModel.AE_200))
                {
                    if (group.DualSetPoint)
                    {
                        CreateMEMBSObject(g50Index, group.Idx, SIG_MBS_ME_SETTEMP2_ATW, ii++, 16, 1, 255,
                            (byte)MbsReadWrite.READWRITE, true, false, slaveAddress, 0, true);
                    }
                }
            }
            if (group.Type == MEGroupType.IC || group.Type == MEGroupType.FU)
            {
                if ((controllerModel == ControllerModel.EB_50GU)
                    || (controllerModel == ControllerModel.AE_200))
                {
                    //Setpoint third setting
                    if (group.DualSetPoint)
                    {
                        // From the third setpoint on, the IC and FU blocks no longer check the
                        // compatibility mode. They depend only on the controller model and
                        // DualSetPoint.
                        CreateMEMBSObject(g50Index, group.Idx, SIG_MBS_ME_SETTEMP3, ii++, 16, 1, 255,
                            (byte)MbsReadWrite.READWRITE, true, false, slaveAddress, 0, true);
                    }
                }
            }

            if (group.Type == MEGroupType.BU || group.Type == MEGroupType.WH || group.Type == MEGroupType.CEH)
            {
                // ATW SETPOINT3
                if ((controllerModel == ControllerModel.EB_50GU)
                    || (controllerModel == ControllerModel.AE_200))
                {
                    if (group.DualSetPoint)
                    {
                        CreateMEMBSObject(g50Index, group.Idx, SIG_MBS_ME_SETTEMP3_ATW, ii++, 16, 1, 255,
                            (byte)MbsReadWrite.READWRITE, true, false, slaveAddress, 0, true);
                    }
                }
            }
            if (group.Type == MEGroupType.IC || group.Type == MEGroupType.FU)
            {
                if ((controllerModel == ControllerModel.EB_50GU)
                    || (controllerModel == ControllerModel.AE_200))
                {
                    //Setpoint fourth setting
                    if (group.DualSetPoint)
                    {
                        CreateMEMBSObject(g50Index, group.Idx, SIG_MBS_ME_SETTEMP4, ii++, 16, 1, 255,
                            (byte)MbsReadWrite.READWRITE, true, false, slaveAddress, 0, true);
                    }
                }
            }
            if (group.Type == MEGroupType.BU || group.Type == MEGroupType.WH || group.Type == MEGroupType.CEH)
            {
                // ATW SETPOINT4
                if ((controllerModel == ControllerModel.EB_50GU)
                    || (controllerModel == ControllerModel.AE_200))
                {
                    if (group.DualSetPoint)
                    {
                        CreateMEMBSObject(g50Index, group.Idx, SIG_MBS_ME_SETTEMP4_ATW, ii++, 16, 1, 255,
                            (byte)MbsReadWrite.READWRITE, true, false, slaveAddress, 0, true);
                    }
                }
            }
            if (group.Type == MEGroupType.IC || group.Type == MEGroupType.FU)
            {
                if ((controllerModel == ControllerModel.EB_50GU)
                    || (controllerModel == ControllerModel.AE_200))
                {
                    //Setpoint fifth setting
                    if (group.DualSetPoint)
                    {
                        CreateMEMBSObject(g50Index, group.Idx, SIG_MBS_ME_SETTEMP5, ii++, 16, 1, 255,
                            (byte)MbsReadWrite.READWRITE, true, false, slaveAddress, 0, true);
                    }
                }
            }
            if (group.Type == MEGroupType.BU || group.Type == MEGroupType.WH || group.Type == MEGroupType.CEH)
            {
                // ATW SETPOINT5
                if ((controllerModel == ControllerModel.EB_50GU)
                    || (controllerModel == ControllerModel.AE_200))
                {
                    if (group.DualSetPoint)
                    {
                        CreateMEMBSObject(g50Index, group.Idx, SIG_MBS_ME_SETTEMP5_ATW, ii++, 16, 1, 255,
                            (byte)MbsReadWrite.READWRITE, true, false, slaveAddress, 0, true);
                    }
                }
            }
            if (group.Type == MEGroupType.IC || group.Type == MEGroupType.FU)
            {
                if ((controllerModel == ControllerModel.EB_50GU)
                    || (controllerModel == ControllerModel.AE_200))
                {
                    // Room humidity, brightness and occupancy form a block of three read-only
                    // objects with consecutive numbers. They exist only for IC or FU groups with
                    // Urc set, on EB_50GU or AE_200 controllers.
                    if (group.Urc)
                    {
                        CreateMEMBSObject(g50Index, group.Idx, SIG_MBS_ME_ROOMHUMIDTY, ii++, 16, 0, 255,
                            (byte)MbsReadWrite.READ, true, false, slaveAddress, -1, false);

                        // % Brightness value
                        CreateMEMBSObject(g50Index, group.Idx, SIG_MBS_ME_BRIGHTNESS, ii++, 16, 0, 255,
                            (byte)MbsReadWrite.READ, true, false, slaveAddress, -1, false);

                        // Occupancy value
                        CreateMEMBSObject(g50Index, group.Idx, SIG_MBS_ME_OCCUPANCY, ii++, 16, 0, 255,
                            (byte)MbsReadWrite.READ, true, false, slaveAddress, -1, false);
                    }
                }
            }

            // Outside temperature value
            if ((controllerModel == ControllerModel.AE_200) && (group.Type == MEGroupType.CEH))
            {
                // The outdoor temperature object is limited to CEH groups on AE_200 controllers;
                // EB_50GU does not qualify here. Example: a CEH group on an AE_200 outside V4_COMP
                // with DualSetPoint set gets signals 0, 3, 8, 9, 11 to 18, 19, the five _ATW
                // setpoints and this one: nineteen objects.
                CreateMEMBSObject(g50Index, group.Idx, SIG_MBS_ME_OUTDOORTEMP, ii++, 16, 1, 255,
                    (byte)MbsReadWrite.READ, true, false, slaveAddress, -1, false);
            }

            // Filter sign
            if (group.Type == MEGroupType.IC || group.Type == MEGroupType.LC || group.Type == MEGroupType.FU)
            {
                // The filter sign applies only to IC, LC and FU groups. It passes 0 as the sixth
                // argument, like most read-only status signals here.
                CreateMEMBSObject(g50Index, group.Idx, SIG_MBS_ME_FILTERSIGN, ii++, 16, 0, 255,
                    (byte)MbsReadWrite.READ, true, false, slaveAddress, -1, false);
                // The TRIGGER companion is created directly after the filter sign inside the same
                // block, so the two always take adjacent numbers.
                CreateMEMBSObject(g50Index, group.Idx, SIG_MBS_ME_FILTERSIGN_TGR, ii++, 16, 0, 255,
                    (byte)MbsReadWrite.TRIGGER, true, false, slaveAddress, -1, false);
            }

            // Power consumption values
            if (mExternal.ConsumptionFunc.Enabled)
            {
                //Calculem el valor de multiplicador
                var mul = (mExternal.ConsumptionFunc.Units == Common_classes.Models.Consumption.MeterUnits.KWH) ? 23 : -1;

                // mul is 23 when the consumption units are KWH and -1 otherwise. It goes to every
                // consumption object in the twelfth argument. COOL_HEAT_MODES yields three objects
                // (yesterday, today, total). Any other signal mode yields six, split into heat and
                // cool.
                if (mExternal.ConsumptionFunc.SignalMode == Common_classes.Models.Consumption.MeterSignalMode.COOL_HEAT_MODES)
                {
                    // Every consumption object is READ-only and passes false as the last argument,
                    // whatever the units.
                    CreateMEMBSObject(g50Index, group.Idx, SIG_MBS_ME_CONS_YESTERDAY, ii++, SIG_MBS_ME_SETTEMP1_ATW, 0, 255,
                        (byte)MbsReadWrite.READ, true, false, slaveAddress, mul, false);

                    CreateMEMBSObject(g50Index, group.Idx, SIG_MBS_ME_CONS_TODAY, ii++, SIG_MBS_ME_SETTEMP1_ATW, 0, 255,
                        (byte)MbsReadWrite.READ, true, false, slaveAddress, mul, false);

                    CreateMEMBSObject(g50Index, group.Idx, SIG_MBS_ME_CONS_TOTAL, ii++, SIG_MBS_ME_SETTEMP1_ATW, 0, 255,
                        (byte)MbsReadWrite.READ, true, false, slaveAddress, mul, false);
                }
                else
                {
                    // Heat objects are created before cool objects, each in yesterday, today,
                    // total order. The ME pass below repeats this order.
                    CreateMEMBSObject(g50Index, group.Idx, SIG_MBS_ME_CONS_YESTERDAY_HEAT, ii++, SIG_MBS_ME_SETTEMP1_ATW, 0, 255,
                       (byte)MbsReadWrite.READ, true, false, slaveAddress, mul, false);

                    CreateMEMBSObject(g50Index, group.Idx, SIG_MBS_ME_CONS_TODAY_HEAT, ii++, SIG_MBS_ME_SETTEMP1_ATW, 0, 255,
                        (byte)MbsReadWrite.READ, true, false, slaveAddress, mul, false);

                    CreateMEMBSObject(g50Index, group.Idx, SIG_MBS_ME_CONS_TOTAL_HEAT, ii++, SIG_MBS_ME_SETTEMP1_ATW, 0, 255,
                        (byte)MbsReadWrite.READ, true, false, slaveAddress, mul, false);

                    CreateMEMBSObject(g50Index, group.Idx, SIG_MBS_ME_CONS_YESTERDAY_COOL, ii++, SIG_MBS_ME_SETTEMP1_ATW, 0, 255,
                        (byte)MbsReadWrite.READ, true, false, slaveAddress, mul, false);

                    CreateMEMBSObject(g50Index, group.Idx, SIG_MBS_ME_CONS_TODAY_COOL, ii++, SIG_MBS_ME_SETTEMP1_ATW, 0, 255,
                       (byte)MbsReadWrite.READ, true, false, slaveAddress, mul, false);

                    CreateMEMBSObject(g50Index, group.Idx, SIG_MBS_ME_CONS_TOTAL_COOL, ii++, SIG_MBS_ME_SETTEMP1_ATW, 0, 255,
                        (byte)MbsReadWrite.READ, true, false, slaveAddress, mul, false);
                }
            }

            //MEMBS2 ME objects

            ii = (configID == -1) ? mExternal.MeObjects.Count : configID;

            //**************************************************************************
            //* 0 - SIG_MBS_ME_ONOFF
            //**************************************************************************
            mExternal.CreateMEObject(ii, ii, group.Idx, g50Index, false, true, true, 0, 0, -1, false);
            // ii was reset just above, to configID or to the ME object count, and here it is
            // incremented on its own line after each call. The ninth argument of each
            // CreateMEObject repeats the signal number of its Modbus twin. The eighth argument
            // follows a separate numbering that runs in literals from 0 up to 29 before switching
            // to named constants.
            ii++;

            //**************************************************************************
            //* 1 - SIG_MBS_ME_OPMODE
            //**************************************************************************
            if (mInternal.AddressMode != MbsAddressMode.V4_COMP)
            {
                // The conditions mirror the Modbus operating mode branch: 1 for IC and FU, 2 for
                // LC, and 3 for BU, WH and CEH. The eighth argument is 1 in all three.
                if (group.Type == MEGroupType.IC || group.Type == MEGroupType.FU)
                {
                    mExternal.CreateMEObject(ii, ii, group.Idx, g50Index, false, true, true, 1, 1, -1, false);
                    ii++;
                }
                else if (group.Type == MEGroupType.LC)
                {
                    mExternal.CreateMEObject(ii, ii, group.Idx, g50Index, false, true, true, 1, 2, -1, false);
                    ii++;
                }
                else if (group.Type == MEGroupType.BU || group.Type == MEGroupType.WH || group.Type == MEGroupType.CEH)
                {
                    mExternal.CreateMEObject(ii, ii, group.Idx, g50Index, false, true, true, 1, 3, -1, false);
                    ii++;
                }
            }
            else
            {
                // In V4_COMP mode the tenth argument repeats the 12, 13 or 14 used on the Modbus
                // side, and the last argument is true. The non-V4 operating mode objects pass -1
                // and false.
                if (group.Type == MEGroupType.IC)
                {
                    mExternal.CreateMEObject(ii, ii, group.Idx, g50Index, false, true, true, 1, SIG_MBS_ME_OPMODE_IC_V4, 12, true);
                    ii++;
                }
                else if (group.Type == MEGroupType.LC || group.Type == MEGroupType.FU)
                {
                    mExternal.CreateMEObject(ii, ii, group.Idx, g50Index, false, true, true, 1, SIG_MBS_ME_OPMODE_LOSS_V4, 13, true);
                    ii++;
                }
                else if (group.Type == MEGroupType.BU || group.Type == MEGroupType.WH || group.Type == MEGroupType.CEH)
                {
                    mExternal.CreateMEObject(ii, ii, group.Idx, g50Index, false, true, true, 1, SIG_MBS_ME_OPMODE_ATW_V4, 14, true);
                    ii++;
                }
            }

            //**************************************************************************
            //* 2 - SIG_MBS_ME_FANSPEED
            //**************************************************************************
            if (mInternal.AddressMode != MbsAddressMode.V4_COMP)
            {
                // The outer FanSpeed > 0 test admits the same cases as the Modbus pass, because
                // inside it only 2, 3 and 4 create an object. The tenth argument carries the same
                // 17 to 22 values chosen there, and the last argument is true.
                if (group.FanSpeed > 0)
                {
                    //Fan speed - 4 speeds
                    if (group.FanSpeed == 4)
                    {
                        if ((group.Type == MEGroupType.IC) || (group.Type == MEGroupType.FU))
                        {
                            mExternal.CreateMEObject(ii, ii, group.Idx, g50Index, false, true, true, 2, 4, 17, true);
                            ii++;
                        }
                        else if (group.Type == MEGroupType.LC)
                        {
                            mExternal.CreateMEObject(ii, ii, group.Idx, g50Index, false, true, true, 2, 5, 20, true);
                            ii++;
                        }
                    }
                    //Fan speed - 3 speeds
                    else if (group.FanSpeed == 3)
                    {
                        if ((group.Type == MEGroupType.IC) || (group.Type == MEGroupType.FU))
                        {
                            mExternal.CreateMEObject(ii, ii, group.Idx, g50Index, false, true, true, 2, 4, 18, true);
                            ii++;
                        }
                        else if (group.Type == MEGroupType.LC)
                        {
                            mExternal.CreateMEObject(ii, ii, group.Idx, g50Index, false, true, true, 2, 5, 21, true);
                            ii++;
                        }
                    }
                    else if (group.FanSpeed == 2)
                    {
                        //Fan speed - 2 speeds
                        if ((group.Type == MEGroupType.IC) || (group.Type == MEGroupType.FU))
                        {
                            mExternal.CreateMEObject(ii, ii, group.Idx, g50Index, false, true, true, 2, 4, 19, true);
                            ii++;
                        }
                        else if (group.Type == MEGroupType.LC)
                        {
                            mExternal.CreateMEObject(ii, ii, group.Idx, g50Index, false, true, true, 2, 5, 22, true);
                            ii++;
                        }
                    }
                }
            }
            else 
            {
                // V4_COMP mode creates one fan speed object for IC, LC and FU, with 15 in the
                // tenth argument and true as the last, regardless of FanSpeed.
                if (group.Type == MEGroupType.IC || group.Type == MEGroupType.LC || group.Type == MEGroupType.FU)
                {
                    mExternal.CreateMEObject(ii, ii, group.Idx, g50Index, false, true, true, 2, SIG_MBS_ME_FANSPEED_V4, 15, true);
                    ii++;
                }
            }

            //**************************************************************************
            //* 3 - SIG_MBS_ME_VANEPOS
            //**************************************************************************
            if (mInternal.AddressMode != MbsAddressMode.V4_COMP)
            {
                // Vane position applies to IC only. The tenth argument is 16 with true in V4_COMP
                // mode, and -1 with false otherwise.
                if (group.Type == MEGroupType.IC)
                {
                    mExternal.CreateMEObject(ii, ii, group.Idx, g50Index, false, true, true, 3, 6, -1, false);
                    ii++;
                }
            }
            else
            {
                if (group.Type == MEGroupType.IC)
                {
                    mExternal.CreateMEObject(ii, ii, group.Idx, g50Index, false, true, true, 3, SIG_MBS_ME_VANEPOS_V4, 16, true);
                    ii++;
                }
            }

            //**************************************************************************
            //* 4 - SIG_MBS_ME_SETPOINT
            //**************************************************************************
            if (group.Type == MEGroupType.IC || group.Type == MEGroupType.FU)
            {
                // The setpoint ME objects pass false as the last argument in every branch. Only
                // the tenth argument varies: -1 when V4_COMP, TempSetpointEnabled and a zero
                // TempSetpoint all hold, and 0 otherwise.
                if ((mInternal.AddressMode == MbsAddressMode.V4_COMP) && (mInternal.TempSetpointEnabled == true))
                {
                    if (mInternal.TempSetpoint == 0)
                    {
                        mExternal.CreateMEObject(ii, ii, group.Idx, g50Index, false, true, true, 4, 7, -1, false);
                    }
                    else
                    {
                        mExternal.CreateMEObject(ii, ii, group.Idx, g50Index, false, true, true, 4, 7, 0, false);
                    }
                    // ii is advanced once after either branch, so the tenth argument chosen here
                    // has no effect on numbering.
                    ii++;
                }
                else
                {
                    mExternal.CreateMEObject(ii, ii, group.Idx, g50Index, false, true, true, 4, 7, 0, false);
                    ii++;
                }
            }
            else if (group.Type == MEGroupType.IC || group.Type == MEGroupType.BU || group.Type == MEGroupType.WH || group.Type == MEGroupType.CEH)
            {
                // BU, WH and CEH follow the same rule with signal 8. LC groups again get no
                // setpoint ME object.
                if ((mInternal.AddressMode == MbsAddressMode.V4_COMP) && (mInternal.TempSetpointEnabled == true))
                {
                    if (mInternal.TempSetpoint == 0)
                    {
                        mExternal.CreateMEObject(ii, ii, group.Idx, g50Index, false, true, true, 4, 8, -1, false);
                    }
                    else
                    {
                        mExternal.CreateMEObject(ii, ii, group.Idx, g50Index, false, true, true, 4, 8, 0, false);
                    }
                    ii++;
                }
                else
                {
                    mExternal.CreateMEObject(ii, ii, group.Idx, g50Index, false, true, true, 4, 8, 0, false);
                    ii++;
                }
            }

            // Signal 9 is skipped for LC, as on the Modbus side, and passes 0 in the tenth
            // argument.
            if (group.Type != MEGroupType.LC)
            {
                mExternal.CreateMEObject(ii, ii, group.Idx, g50Index, false, true, true, 5, 9, 0, false);
                ii++;
            }

            //**************************************************************************
            //* 6 - SIG_MBS_ME_AIRFLOW_AUTO
            //**************************************************************************
            if (group.Type == MEGroupType.IC)
            {
                // Signal 10 is IC only, with -1 in the tenth argument.
                mExternal.CreateMEObject(ii, ii, group.Idx, g50Index, false, true, true, 6, 10, -1, false);
                ii++;
            }

            // The next eight calls match the unconditional Modbus run of signals 11 to 18 and are
            // created for every group. Signal 11 is the only one of them with 1 in the tenth
            // argument.
            mExternal.CreateMEObject(ii, ii, group.Idx, g50Index, false, true, true, 8, 11, 1, false);
            ii++;

            mExternal.CreateMEObject(ii, ii, group.Idx, g50Index, false, true, true, SIG_MBS_ME_OPMODE_LOSS_V4, 12, -1, false);
            ii++;

            mExternal.CreateMEObject(ii, ii, group.Idx, g50Index, false, true, true, 9, 13, -1, false);
            ii++;

            mExternal.CreateMEObject(ii, ii, group.Idx, g50Index, false, true, true, 10, 14, -1, false);
            ii++;

            // Signal 15, created with TRIGGER access on the Modbus side, is the only object in
            // this run that passes false as the seventh argument.
            mExternal.CreateMEObject(ii, ii, group.Idx, g50Index, false, true, false, 11, 15, -1, false);
            ii++;

            mExternal.CreateMEObject(ii, ii, group.Idx, g50Index, false, true, true, 12, 16, -1, false);
            ii++;

            mExternal.CreateMEObject(ii, ii, group.Idx, g50Index, false, true, true, 13, 17, -1, false);
            ii++;

            mExternal.CreateMEObject(ii, ii, group.Idx, g50Index, false, true, true, 14, 18, -1, false);
            ii++;

            // Signal 19 is skipped for LC, and signal 20 below is limited to IC, LC and FU,
            // exactly as in the Modbus pass.
            if (group.Type != MEGroupType.LC)
            {
                mExternal.CreateMEObject(ii, ii, group.Idx, g50Index, false, true, true, 15, 19, -1, false);
                ii++;
            }

            if ((group.Type == MEGroupType.IC) || (group.Type == MEGroupType.LC) || (group.Type == MEGroupType.FU))
            {
                mExternal.CreateMEObject(ii, ii, group.Idx, g50Index, false, true, true, 16, 20, -1, false);
                ii++;
            }

            // Signals 21 to 23 repeat the controller model and NEW_MODEL gate of the Modbus pass,
            // with the same per-type split and -1 in the tenth argument.
            if ((controllerModel == ControllerModel.EB_50GU)
                 || (controllerModel == ControllerModel.AE_200))
            {
                if (compatibility == CompatibilityMode.NEW_MODEL)
                {
                    if (group.Type == MEGroupType.IC)
                    {
                        mExternal.CreateMEObject(ii, ii, group.Idx, g50Index, false, true, true, 17, 21, -1, false);
                        ii++;
                    }
                    if ((group.Type == MEGroupType.IC) || (group.Type == MEGroupType.FU) || (group.Type == MEGroupType.LC))
                    {
                        mExternal.CreateMEObject(ii, ii, group.Idx, g50Index, false, true, true, 18, 22, -1, false);
                        ii++;
                    }
                    if ((group.Type == MEGroupType.IC) || (group.Type == MEGroupType.FU))
                    {
                        mExternal.CreateMEObject(ii, ii, group.Idx, g50Index, false, true, true, 19, 23, -1, false);
                        ii++;
                    }
                }
            }
            // For IC and FU, signal 24 needs an EB_50GU or AE_200 controller. Signals 25 to 29 and
            // SIG_MBS_ME_AUTOMAX are unconditional within this block and pass 0 in the tenth
            // argument.
            if ((group.Type == MEGroupType.IC) || (group.Type == MEGroupType.FU))
            {
                if ((controllerModel == ControllerModel.EB_50GU)
                    || (controllerModel == ControllerModel.AE_200))
                {
                    mExternal.CreateMEObject(ii, ii, group.Idx, g50Index, false, true, true, 20, 24, -1, false);
                    ii++;
                }
                mExternal.CreateMEObject(ii, ii, group.Idx, g50Index, false, true, true, 21, 25, 0, false);
                ii++;

                mExternal.CreateMEObject(ii, ii, group.Idx, g50Index, false, true, true, 22, 26, 0, false);
                ii++;

                mExternal.CreateMEObject(ii, ii, group.Idx, g50Index, false, true, true, 23, 27, 0, false);
                ii++;

                mExternal.CreateMEObject(ii, ii, group.Idx, g50Index, false, true, true, 24, 28, 0, false);
                ii++;

                mExternal.CreateMEObject(ii, ii, group.Idx, g50Index, false, true, true, 25, 29, 0, false);
                ii++;

                mExternal.CreateMEObject(ii, ii, group.Idx, g50Index, false, true, true, 26, SIG_MBS_ME_AUTOMAX, 0, false);
                ii++;
            }

            //SIG_MBS_ME_SETPOINT1
            if (group.Type == MEGroupType.IC || group.Type == MEGroupType.FU)
            {
                // Each setpoint number uses the same eighth argument for the IC/FU object and the
                // _ATW object: 27 for the first, 28 for the second, 29 for the third. Only one of
                // each pair can be created for a group.
                if ((controllerModel == ControllerModel.EB_50GU)
                    || (controllerModel == ControllerModel.AE_200))
                {
                    if ((compatibility == CompatibilityMode.NEW_MODEL) && group.DualSetPoint)
                    {
                        mExternal.CreateMEObject(ii, ii, group.Idx, g50Index, false, true, true, 27, SIG_MBS_ME_SETTEMP1, 0, false);
                        ii++;
                    }
                }
            }

            if (group.Type == MEGroupType.BU || group.Type == MEGroupType.WH || group.Type == MEGroupType.CEH)
            {
                // ATW SETPOINT1
                if ((controllerModel == ControllerModel.EB_50GU)
                    || (controllerModel == ControllerModel.AE_200))
                {
                    if (group.DualSetPoint)
                    {
                        mExternal.CreateMEObject(ii, ii, group.Idx, g50Index, false, true, true, 27, SIG_MBS_ME_SETTEMP1_ATW, 0, false);
                        ii++;
                    }
                }
            }
            //SIG_MBS_ME_SETPOINT2
            if (group.Type == MEGroupType.IC || group.Type == MEGroupType.FU)
            {
                if ((controllerModel == ControllerModel.EB_50GU)
                    || (controllerModel == ControllerModel.AE_200))
                {
                    // SETTEMP2 keeps the NEW_MODEL condition of the Modbus pass, so the two sides
                    // keep the same count.
                    if ((compatibility == CompatibilityMode.NEW_MODEL) && group.DualSetPoint)
                    {
                        mExternal.CreateMEObject(ii, ii, group.Idx, g50Index, false, true, true, 28, SIG_MBS_ME_SETTEMP2, 0, false);
                        ii++;
                    }
                }
            }

            if (group.Type == MEGroupType.BU || group.Type == MEGroupType.WH || group.Type == MEGroupType.CEH)
            {
                // ATW SETPOINT2
                if ((controllerModel == ControllerModel.EB_50GU)
                    || (controllerModel == ControllerModel.AE_200))
                {
                    if (group.DualSetPoint)
                    {
                        mExternal.CreateMEObject(ii, ii, group.Idx, g50Index, false, true, true, 28, SIG_MBS_ME_SETTEMP2_ATW, 0, false);
                        ii++;
                    }
                }
            }
            //SIG_MBS_ME_SETPOINT3
            if (group.Type == MEGroupType.IC || group.Type == MEGroupType.FU)
            {
                if ((controllerModel == ControllerModel.EB_50GU)
                    || (controllerModel == ControllerModel.AE_200))
                {
                    if (group.DualSetPoint)
                    {
                        mExternal.CreateMEObject(ii, ii, group.Idx, g50Index, false, true, true, 29, SIG_MBS_ME_SETTEMP3, 0, false);
                        ii++;
                    }
                }
            }
            if (group.Type == MEGroupType.BU || group.Type == MEGroupType.WH || group.Type == MEGroupType.CEH)
            {
                // ATW SETPOINT3
                if ((controllerModel == ControllerModel.EB_50GU)
                    || (controllerModel == ControllerModel.AE_200))
                {
                    if (group.DualSetPoint)
                    {
                        mExternal.CreateMEObject(ii, ii, group.Idx, g50Index, false, true, true, 29, SIG_MBS_ME_SETTEMP3_ATW, 0, false);
                        ii++;
                    }
                }
            }

            //SIG_MBS_ME_SETPOINT4
            if (group.Type == MEGroupType.IC || group.Type == MEGroupType.FU)
            {
                if ((controllerModel == ControllerModel.EB_50GU)
                    || (controllerModel == ControllerModel.AE_200))
                {
                    if (group.DualSetPoint)
                    {
                        // From the fourth setpoint on, the eighth argument is a named constant
                        // instead of a literal. It is still shared between the IC/FU and _ATW
                        // variants of the same setpoint number.
                        mExternal.CreateMEObject(ii, ii, group.Idx, g50Index, false, true, true, SIG_MBS_ME_AUTOMAX, SIG_MBS_ME_SETTEMP4, 0, false);
                        ii++;
                    }
                }
            }
            if (group.Type == MEGroupType.BU || group.Type == MEGroupType.WH || group.Type == MEGroupType.CEH)
            {
                // ATW SETPOINT4
                if ((controllerModel == ControllerModel.EB_50GU)
                    || (controllerModel == ControllerModel.AE_200))
                {
                    if (group.DualSetPoint)
                    {
                        mExternal.CreateMEObject(ii, ii, group.Idx, g50Index, false, true, true, SIG_MBS_ME_AUTOMAX, SIG_MBS_ME_SETTEMP4_ATW, 0, false);
                        ii++;
                    }
                }
            }

            //SIG_MBS_ME_SETPOINT5
            if (group.Type == MEGroupType.IC || group.Type == MEGroupType.FU)
            {
                if ((controllerModel == ControllerModel.EB_50GU)
                    || (controllerModel == ControllerModel.AE_200))
                {
                    if (group.DualSetPoint)
                    {
                        mExternal.CreateMEObject(ii, ii, group.Idx, g50Index, false, true, true, SIG_MBS_ME_SETTEMP1, SIG_MBS_ME_SETTEMP5, 0, false);
                        ii++;
                    }
                }
            }
            if (group.Type == MEGroupType.BU || group.Type == MEGroupType.WH || group.Type == MEGroupType.CEH)
            {
                // ATW SETPOINT5
                if ((controllerModel == ControllerModel.EB_50GU)
                    || (controllerModel == ControllerModel.AE_200))
                {
                    if (group.DualSetPoint)
                    {
                        mExternal.CreateMEObject(ii, ii, group.Idx, g50Index, false, true, true, SIG_MBS_ME_SETTEMP1, SIG_MBS_ME_SETTEMP5_ATW, 0, false);
                        ii++;
                    }
                }
            }
            if (group.Type == MEGroupType.IC || group.Type == MEGroupType.FU)
            {
                if ((controllerModel == ControllerModel.EB_50GU)
                    || (controllerModel == ControllerModel.AE_200))
                {
                    // The three Urc objects are created back to back with -1 in the tenth
                    // argument, under the same IC/FU, controller and Urc conditions as the Modbus
                    // side.
                    if (group.Urc)
                    {
                        mExternal.CreateMEObject(ii, ii, group.Idx, g50Index, false, true, true, SIG_MBS_ME_SETTEMP1_ATW, SIG_MBS_ME_ROOMHUMIDTY, -1, false);
                        ii++;
                        mExternal.CreateMEObject(ii, ii, group.Idx, g50Index, false, true, true, SIG_MBS_ME_SETTEMP2, SIG_MBS_ME_BRIGHTNESS, -1, false);
                        ii++;
                        mExternal.CreateMEObject(ii, ii, group.Idx, g50Index, false, true, true, SIG_MBS_ME_SETTEMP2_ATW, SIG_MBS_ME_OCCUPANCY, -1, false);
                        ii++;
                    }
                }
            }
            // The outdoor temperature object is for CEH groups on AE_200 controllers only and
            // passes 0 in the tenth argument.
            if ((controllerModel == ControllerModel.AE_200) && (group.Type == MEGroupType.CEH))
            {
                mExternal.CreateMEObject(ii, ii, group.Idx, g50Index, false, true, true, SIG_MBS_ME_SETTEMP3, SIG_MBS_ME_OUTDOORTEMP, 0, false);
                ii++;
            }

            if (group.Type == MEGroupType.IC || group.Type == MEGroupType.LC || group.Type == MEGroupType.FU)
            {
                //**************************************************************************
                //* SIG_MBS_ME_FILTERSIGN
                //**************************************************************************
                mExternal.CreateMEObject(ii, ii, group.Idx, g50Index, false, true, true, SIG_MBS_ME_SETTEMP3_ATW, SIG_MBS_ME_FILTERSIGN, -1, false);
                // The filter trigger object is write-only, so it passes false for the third flag.
                // Its second argument comes from ii, like the other objects.
                ii++;
                //**************************************************************************
                //* SIG_MBS_ME_FILTERSIGN_TGR
                //**************************************************************************
                mExternal.CreateMEObject(ii, ii, group.Idx,
                    g50Index, false, true, false, SIG_MBS_ME_SETTEMP4, SIG_MBS_ME_FILTERSIGN_TGR, -1, false);
                ii++;
            }


            // The consumption objects recompute mul with the same rule as the Modbus pass, 23 for
            // KWH and -1 otherwise, and pass true as the last argument.
            if (mExternal.ConsumptionFunc.Enabled)
            {
                //Calculem el valor de multiplicador
                var mul = (mExternal.ConsumptionFunc.Units == Common_classes.Models.Consumption.MeterUnits.KWH) ? 23 : -1;

                if (mExternal.ConsumptionFunc.SignalMode == Common_classes.Models.Consumption.MeterSignalMode.COOL_HEAT_MODES)
                {
                    mExternal.CreateMEObject(ii, ii, group.Idx, g50Index, false, true, true,
                        SIG_MBS_ME_CONS_TOTAL, SIG_MBS_ME_CONS_YESTERDAY, mul, true);
                    ii++;
                    mExternal.CreateMEObject(ii, ii, group.Idx, g50Index, false, true, true,
                        SIG_MBS_ME_VANEPOS_V4, SIG_MBS_ME_CONS_TODAY, mul, true);
                    ii++;

                    // ii is not read after the final call in either branch, so any object added
                    // below these calls must advance ii first.
                    mExternal.CreateMEObject(ii, ii, group.Idx, g50Index, false, true, true,
                        SIG_MBS_ME_CONS_TOTAL_HEAT, SIG_MBS_ME_CONS_TOTAL, mul, true);
                }
                else
                {
                    // In any signal mode other than COOL_HEAT_MODES, six objects are created in
                    // the Modbus order: heat yesterday, today and total, then cool yesterday,
                    // today and total.
                    mExternal.CreateMEObject(ii, ii, group.Idx, g50Index, false, true, true,
                        SIG_MBS_ME_CONS_YESTERDAY, SIG_MBS_ME_CONS_YESTERDAY_HEAT, mul, true);
                    ii++;

                    mExternal.CreateMEObject(ii, ii, group.Idx, g50Index, false, true, true,
                        SIG_MBS_ME_OPMODE_ATW_V4, SIG_MBS_ME_CONS_TODAY_HEAT, mul, true);
                    ii++;

                    mExternal.CreateMEObject(ii, ii, group.Idx, g50Index, false, true, true,
                        SIG_MBS_ME_CONS_YESTERDAY_HEAT, SIG_MBS_ME_CONS_TOTAL_HEAT, mul, true);
                    ii++;

                    mExternal.CreateMEObject(ii, ii, group.Idx, g50Index, false, true, true,
                        SIG_MBS_ME_CONS_TODAY, SIG_MBS_ME_CONS_YESTERDAY_COOL, mul, true);
                    ii++;

                    mExternal.CreateMEObject(ii, ii, group.Idx, g50Index, false, true, true,
                        SIG_MBS_ME_FANSPEED_V4, SIG_MBS_ME_CONS_TODAY_COOL, mul, true);
                    ii++;

                    mExternal.CreateMEObject(ii, ii, group.Idx, g50Index, false, true, true,
                        SIG_MBS_ME_CONS_TODAY_HEAT, SIG_MBS_ME_CONS_TOTAL_COOL, mul, true);
                }
            }
        }
    }
}
