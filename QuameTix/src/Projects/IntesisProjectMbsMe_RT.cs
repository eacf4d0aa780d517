/*
 * Links an internal side (mInternal, holding MbsObject signals) with an external side (mExternal,
 * holding MeObject signals) in one project. It validates the setup, sends each parse and
 * line-building request to the matching side, and keeps both signal lists in step as the user
 * edits forms. Form events swap controller or group definitions in mExternal.G50List, then delete
 * and rebuild the affected signals by ConfigID. The rebuild shifts and re-sorts both object lists
 * so that entries at the same position stay paired. CheckProject runs its checks in a fixed order,
 * and the license step builds temporary enabled lists that it clears only on success.
 */
using QuameTix.Common_classes.Models.Consumption;
using QuameTix.Protocols.MB;
using QuameTix.Protocols.MB.Internal;
using QuameTix.Protocols.ME;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;

namespace QuameTix.Projects
{
    public partial class JalvirixProjectMbsMe_RT : IntesisProject
    {
        /// <summary>
        /// Checks run in order (enabled signals, parameters, ME parameters, license, per-object
        /// checks) and the first failure decides the returned error kind. Success depends only on
        /// firstError coming back as -1 from the object checks, not on the message string.
        /// </summary>
        public override bool CheckProject(ref int firstError, bool isDHCP, out ErrorCheckProject error, out string errorMessage, out bool showWarning, out string warningMessage)
        {
            // The warning outputs are never set to anything else here, and errorMessage stays
            // empty on the NO_SIGNALS path.
            errorMessage = "";
            showWarning = false;
            warningMessage = "";
            if (!mInternal.CheckMinimumObjectEnabled())
            {
                error = ErrorCheckProject.NO_SIGNALS;
                return false;
            }
            if (!mInternal.CheckParams(out errorMessage))
            {
                error = ErrorCheckProject.GENERAL;
                return false;
            }
            else if (!CheckMEParams())
            {
                error = ErrorCheckProject.GENERAL;
                errorMessage = Protocols.MB.Internal.Resources.error_maxGroup;
                return false;
            }
            else if (!CheckLicense(out errorMessage))
            {
                error = ErrorCheckProject.LICENSE;
                return false;
            }

            // The object-check message is handed back as errorMessage whether or not a signal
            // failed.
            errorMessage = CheckObjects(ref firstError);
            if (firstError == -1)
            {
                error = ErrorCheckProject.NO_ERROR;
                return true;
            }
            else
            {
                error = ErrorCheckProject.SIGNAL;
                return false;
            }
        }

        /// <summary>
        /// Both sides get the same filter and operation collections, so their conversion indexes
        /// are computed from one shared source.
        /// </summary>
        public override void UpdateConversionIndexes()
        {
            mInternal.UpdateConversionIndexes(mFilters, mOperations);
            mExternal.UpdateConversionIndexes(mFilters, mOperations);
        }

        /// <summary>
        /// Each call subscribes this project's handlers to the form returned by GetInternalForm.
        /// The form's controls are then fixed for this project type: only address mode, temperature
        /// setpoint and slave address mode stay editable.
        /// </summary>
        public override Form LoadInternalForm()
        {
            internalForm = (frmInternalMBS)GetInternalForm();
            internalForm.UpdateInfo += UpdateInfoInternal;
            internalForm.AddressModeChanged += AddressModeChanged;
            internalForm.TempSetpointChanged += TempSetpointChanged;
            internalForm.SlaveNumberChangedCallback += SlaveNumberChangedCallback;
            internalForm.SetByteOrderEnabled(false);
            internalForm.SetUpdateModeEnabled(false);
            internalForm.SetAddressModeEnabled(true, true);
            internalForm.SetRegisterBaseEnabled(false);
            internalForm.SetTempSetpointEnabled(true);
            internalForm.SetConnectionTypeEnabled(false);
            internalForm.SetSlaveAddressModeEnabled(true);
            mInternal.TempSetpointEnabled = true;

            // Same mapping as in AddressModeChanged: V4_COMP uses BASE_1 and every other mode uses
            // BASE_0, so a loaded project shows the base that matches its saved mode.
            if (mInternal.AddressMode != MbsAddressMode.V4_COMP)
            {
                mInternal.RegisterBase = ModbusBase.BASE_0;
            }
            else
            {
                mInternal.RegisterBase = ModbusBase.BASE_1;
            }

            return internalForm;
        }

        public override Form LoadExternalForm()
        {
            frmExternalMe externalForm = (frmExternalMe)GetExternalForm();
            externalForm.UpdateInfo += UpdateInfoExternal;
            externalForm.ModifyControllerNoUpdate += ModifyControllerNoUpdate;
            externalForm.EnableGroup += EnableGroup;
            externalForm.ModifyGroupUpdate += ModifyGroupUpdate;
            externalForm.ModifyController += ModifyController;
            externalForm.StopUpdate += StopUpdate;
            externalForm.UpdateConsumptionFunction += UpdateConsumptionFunction;
            externalForm.SetInternalProtocol(Internal_Protocol.MBS);
            // TopLevel false lets the form be hosted inside another container control, and Dock
            // Fill sizes it to that host.
            externalForm.TopLevel = false;
            externalForm.AutoScroll = true;
            externalForm.Dock = DockStyle.Fill;
            externalForm.SetAddErrorSignalsEnabled(true);
            externalForm.SetConsumptionEnabled(true);

            return externalForm;
        }

        #region Check methodes

        private bool CheckMEParams()
        {
            return true;
        }

        /// <summary>
        /// CheckProjectObjects only sees objects that are enabled themselves and whose ConfigID
        /// passes IsEnabledObject. A return of "0" means no error.
        /// </summary>
        private string CheckObjects(ref int firstError)
        {

            List<MbsObject> enabledSignals = new List<MbsObject>(mInternal.MbsObjects.Where(x => x.IsEnabled && IsEnabledObject(x.ConfigID)));
            string error = mInternal.CheckProjectObjects(enabledSignals, ref firstError);
            if (error != "0")
            {
                return error;
            }

            return "0";
        }

        /// <summary>
        /// Builds temporary enabled lists by pairing MbsObjects[i] with MeObjects[i] by index, so
        /// both lists must have the same order and at least the same length. A pair is kept only
        /// when the internal object is enabled and mExternal accepts the external object as an
        /// enabled device.
        /// </summary>
        public bool CheckLicense(out string errorMessage)
        {
            mInternal.EnabledMbsObjects = new List<MbsObject>();
            mExternal.EnabledMEObjects = new List<MeObject>();

            for (int i = 0; i < mInternal.MbsObjects.Count; i++)
            {
                if (mInternal.MbsObjects[i].IsEnabled)
                {
                    if (mExternal.IsEnabledDevice(mExternal.MeObjects[i]))
                    {
                        // ExternalID is the object's position in the enabled list. For example, if
                        // only indexes 0 and 2 qualify, they get ExternalID 0 and 1.
                        mInternal.EnabledMbsObjects.Add(new MbsObject(mInternal.MbsObjects[i]) { ExternalID = (short)mInternal.EnabledMbsObjects.Count });
                        mExternal.EnabledMEObjects.Add(mExternal.MeObjects[i]);
                    }
                }
            }

            if (!mInternal.CheckLicense(out errorMessage))
            {
                return false;
            }
            else if (!mExternal.CheckLicense(out errorMessage))
            {
                return false;
            }
            else
            {
                // The enabled lists are emptied only after both license checks pass; on a failure
                // they keep the pairs built above.
                mInternal.EnabledMbsObjects.Clear();
                mExternal.EnabledMEObjects.Clear();
                errorMessage = "";
                return true;
            }
        }
        #endregion

        #region Parse methods

        /// <summary>
        /// Up to two trailing line-end characters are removed, so both "\n" and "\r\n" endings are
        /// stripped. Lines starting with "0" go to the internal parser and all others to the
        /// external parser. Any exception is logged and reported as id and value -1.
        /// </summary>
        public override void ParseChangeOfValue(string line, ref int id, ref double value, int idProtocol, ref int optParam, ref string stringValue)
        {
            try
            {
                if (line.EndsWith("\n") || line.EndsWith("\r"))
                {
                    line = line.Substring(0, line.Length - 1);
                }

                if (line.EndsWith("\n") || line.EndsWith("\r"))
                {
                    line = line.Substring(0, line.Length - 1);
                }

                if (line.StartsWith("0"))
                {
                    mInternal.ParseInternalChangeOfValue(line, ref value, ref id, ref stringValue);
                }
                else
                {
                    mExternal.ParseExternalChangeOfValue(line, ref value, ref id, false);
                }
            }
            catch (Exception e)
            {
                SessionLog.WriteError("ParseChangeOfValue " + line + ": ", e);
                id = -1;
                value = -1;
            }
        }

        #endregion

        #region Creator methods
        /// <summary>
        /// Column 1 builds the line on the internal side; any other column index builds it on the
        /// external side. An exception is logged and yields an empty string.
        /// </summary>
        public override string CreateUpdateValueLine(string value, int rowIndex, int columnIndex, int cfgId, string priority = "16")
        {
            string updateValue = "";

            try
            {
                if (columnIndex == 1)
                {
                    updateValue = mInternal.CreateInternalUpdateValueLine(value, cfgId);
                }
                else
                {
                    updateValue = mExternal.CreateExternalUpdateValueLine(value, cfgId);
                }
                return updateValue;
            }
            catch (Exception e)
            {
                SessionLog.WriteError("Unable to CreateUpdateValueLine: " + e.Message, 0);
                return "";
            }
        }

        public override string CreateAskValueLine(int columnIndex, int objConfigID)
        {
            try
            {
                string askValue;

                if (columnIndex == 1)
                {
                    askValue = mInternal.CreateInternalAskValueLine(objConfigID);
                }
                else
                {
                    askValue = mExternal.CreateExternalAskValueLine(objConfigID);
                }

                return askValue;
            }
            catch (Exception e)
            {
                SessionLog.WriteError("Unable to CreateAskValueLine: " + e.Message, 0);
                return "";
            }
        }

        /// <summary>
        /// Both lines are built inside one try block, so if either side throws, both entries come
        /// back empty.
        /// </summary>
        public override string[] CreateAskValueLines(int objConfigID)
        {
            try
            {
                return new string[2] { mInternal.CreateInternalAskValueLine(objConfigID), mExternal.CreateExternalAskValueLine(objConfigID) };
            }
            catch (Exception e)
            {
                SessionLog.WriteError("Unable to CreateAskValueLine: " + e.Message, 0);
                return new string[2] { "", "" };
            }
        }

        #endregion

        #region InternalForm methods

        /// <summary>
        /// mInternal decides, through the three flags, whether to mark the project as needing a
        /// save, refresh the grid, or rename the address column for the current register base.
        /// </summary>
        private void UpdateInfoInternal(Object sender, EventArgs e)
        {
            Boolean changed, updateGrid, updateLabels;

            changed = updateGrid = updateLabels = false;

            mInternal.UpdateInfoInternal(sender, e, ref changed, ref updateGrid, ref updateLabels);

            if (changed)
            {
                UpdateNeedSave(sender, e);
            }

            if (updateGrid)
            {
                UpdateSignalsGridView("", e);
            }

            if (updateLabels)
            {
                UpdateColumnNameGridView(this.mInternal.COL_ADDRESS, new MyEventArgs() { Args = mInternal.GetNameColumnByBase() });
            }
        }

        /// <summary>
        /// The sender carries the new MbsAddressMode value itself, not the form.
        /// </summary>
        private void AddressModeChanged(Object sender, EventArgs e)
        {
            MbsAddressMode addrMode = (MbsAddressMode)sender;
            mInternal.AddressMode = addrMode;

            if (addrMode == MbsAddressMode.V4_COMP)
            {
                mInternal.RegisterBase = ModbusBase.BASE_1;
            }
            else
            {
                mInternal.RegisterBase = ModbusBase.BASE_0;
            }

            UpdateSignalsWithReadMode();
            UpdateNeedSave(sender, e);
        }

        private void TempSetpointChanged(Object sender, EventArgs e)
        {
            mInternal.TempSetpoint = (MbsTempSetpoint)sender;
            UpdateSignalsWithReadMode();
            UpdateNeedSave(sender, e);
        }

        /// <summary>
        /// The sender is the new slave count and Args[0] says whether object ConfigIDs must be
        /// rebuilt. The gateways table is refreshed after the slave addresses shift.
        /// </summary>
        private void SlaveNumberChangedCallback(Object sender, MyEventArgs e)
        {
            bool shouldUpdateObjectConfigID = (bool)e.Args[0];
            UpdateMBArrayNewSlaveNum((int)sender);

            if (internalForm != null)
            {
                internalForm.InitializeGatewaysTable(mInternal.MbSlavesArray);
            }

            if (shouldUpdateObjectConfigID)
            {
                // The current lists are copied before InitializeControllers rebuilds them, so
                // RestoreUserConfig can apply the earlier user settings to the new objects.
                List<MbsObject> auxInternal = new List<MbsObject>(mInternal.MbsObjects);
                List<MeObject> auxExternal = new List<MeObject>(mExternal.MeObjects);
                InitializeControllers();
                RestoreUserConfig(auxInternal, auxExternal);
                UpdateNeedSave("", e);
            }
        }

        /// <summary>
        /// Shifts every slave address by the change in slave count, read against
        /// mInternal.SlaveNumber. Going from 3 to 5 adds 2 to each address, and going from 5 to 3
        /// subtracts 2.
        /// </summary>
        private void UpdateMBArrayNewSlaveNum(int newSlaveNum)
        {
            int diff = newSlaveNum - mInternal.SlaveNumber;
            foreach (MBSlave mbslave in mInternal.MbSlavesArray)
            {
                mbslave.Address += diff;
            }
        }

        /// <summary>
        /// Only FIXED and V4_COMP clear the stored addresses and rebuild the controllers; the
        /// signal refresh runs for every mode.
        /// </summary>
        private void UpdateSignalsWithReadMode()
        {
            switch (mInternal.AddressMode)
            {
                case MbsAddressMode.FIXED:
                case MbsAddressMode.V4_COMP:
                    AddressesStorer = new StoredHvacAddresses();
                    InitializeControllers();
                    break;
                default:
                    break;
            }

            UpdateSignals(null, new EventArgs());
        }

        #endregion

        #region ExternalFormMethods

        private void UpdateInfoExternal(Object sender, EventArgs e)
        {
            Boolean changed = false;

            mExternal.UpdateInfoExternal(sender, e, ref changed);

            if (changed)
            {
                UpdateNeedSave(sender, e);
            }
        }

        /// <summary>
        /// Args holds the controller index, the zero-based group index and whether to refresh the
        /// grid. Group signals use the one-based number, hence selectedGroup + 1.
        /// </summary>
        private void EnableGroup(Object sender, EventArgs e)
        {
            MyEventArgs args = (MyEventArgs)e;
            int selectedController = (int)args.Args[0];
            int selectedGroup = (int)args.Args[1];
            bool updateSignals = (bool)args.Args[2];
            MeController tempGroup = new MeController((MeController)sender);
            mExternal.G50List[selectedController] = tempGroup;
            InitializeMbSlaves();

            if (tempGroup.Groups[selectedGroup].Enabled)
            {
                int configIDOffset;

                // Controller 0 starts its ConfigIDs at 0, while any other controller appends after
                // all current external objects.
                if (selectedController == 0)
                {
                    configIDOffset = 0;
                }
                else
                {
                    configIDOffset = mExternal.MeObjects.Count;
                }


                CreateControllerSignals(tempGroup, configIDOffset);

                CreateGroupSignals(tempGroup, selectedController, selectedGroup + 1);

                // In MULTIPLE slave mode, every internal object whose ConfigID lies past the last
                // matching object of this group moves to the next slave index.
                if (mInternal.SlaveAddressMode == SlaveAddressMode.MULTIPLE)
                {
                    List<MeObject> currentController = new List<MeObject>(mExternal.MeObjects.Where(x => x.GroupID == selectedGroup && x.G50ID == tempGroup.Index));
                    if (currentController.Count > 0)
                    {
                        int lastInserted = currentController.Last().ConfigID;
                        new List<MbsObject>(mInternal.MbsObjects.Where(x => x.ConfigID > lastInserted)).ForEach(x => { x.SlaveIndex++; });
                    }
                }

                // Error signals are only created when no object of this controller has a UnitID
                // other than -1.
                if (tempGroup.AddErrorSignals && mExternal.MeObjects.Where(x => x.G50ID == tempGroup.Index && x.UnitID != -1).ToList().Count == 0)
                {
                    CreateErrorSignals(tempGroup, selectedController);
                }
            }
            else
            {
                // The group's signals go first; the controller's shared signals are then removed
                // only if no group of it stays enabled.
                DeleteGroupSignals(tempGroup, selectedGroup + 1);
                DeleteControllerSignals(tempGroup);
            }

            if (internalForm != null)
            {
                internalForm.InitializeGatewaysTable(mInternal.MbSlavesArray);
            }

            if (updateSignals)
            {
                UpdateNeedSave("", e);
                UpdateSignalsGridView("", e);
            }
        }

        /// <summary>
        /// Returns one past the highest ConfigID among this controller's objects that have UnitID
        /// -1 and a lower group number. For example, ConfigIDs 4 and 7 give 8; with no match,
        /// First() throws.
        /// </summary>
        private int CalculteIdToInsert(int selectedController, int selectedGroup)
        {
            return mExternal.MeObjects.Where(x => x.G50ID == selectedController && x.GroupID < selectedGroup && x.UnitID == -1).ToList().OrderByDescending(x => x.ConfigID).First().ConfigID + 1;
        }

        /// <summary>
        /// Returns 0 when the controller has no objects yet, otherwise one past its highest
        /// ConfigID.
        /// </summary>
        private int CalculteIdToInsert(int selectedController)
        {
            if (!mExternal.MeObjects.Where(x => x.G50ID == selectedController).Any()) // no groups inserted
            {
                return 0;
            }
            return mExternal.MeObjects.Where(x => x.G50ID == selectedController).ToList().OrderByDescending(x => x.ConfigID).First().ConfigID + 1;
        }

        /// <summary>
        /// Stores the edited controller and marks the project as needing a save without rebuilding
        /// any signals.
        /// </summary>
        private void ModifyControllerNoUpdate(Object sender, EventArgs e)
        {
            MyEventArgs args = (MyEventArgs)e;
            MeController tempController = new MeController((MeController)sender);
            int selectedController = (int)args.Args[0];
            mExternal.G50List[selectedController] = tempController;
            UpdateNeedSave("", e);
        }

        private void ModifyGroupUpdate(Object sender, EventArgs e)
        {
            MyEventArgs args = (MyEventArgs)e;
            MeGroup tempGroup = new MeGroup((MeGroup)sender);
            int selectedController = (int)args.Args[0];
            int selectedGroup = (int)args.Args[1];
            EventHandler UpdateNeed = UpdateNeedSave;
            mExternal.G50List[selectedController].Groups[selectedGroup] = tempGroup;

            // A disabled group only marks the project as needing a save; its existing signals are
            // left as they are.
            if (!mExternal.G50List[selectedController].Groups[selectedGroup].Enabled)
            {
                UpdateNeed("", e);
                return;
            }

            // The ToList snapshot lets DeleteObject change MeObjects during the loop without
            // breaking enumeration, and deletion goes from the highest ConfigID down.
            foreach (MeObject meObject in mExternal.MeObjects.Where(x => x.G50ID == selectedController && x.GroupID == selectedGroup).ToList().OrderByDescending(x => x.ConfigID).ToList())
            {
                DeleteObject(meObject.ConfigID);
            }
            CreateGroupSignals(mExternal.G50List[selectedController], selectedController, selectedGroup + 1);
            UpdateSignalsGridView("", e);
            UpdateNeed("", e);
        }

        private void StopUpdate(object sender, EventArgs e)
        {
            StopUpdateSignalsGridView("", e);
        }

        /// <summary>
        /// The old and new settings must be compared before the assignment below replaces them. A
        /// change to Enabled, SignalMode or Units triggers InitializeAndRestore.
        /// </summary>
        private void UpdateConsumptionFunction(Object sender, EventArgs e)
        {
            ConsumptionFunction consFunc = (ConsumptionFunction)sender;
            bool shouldRedefineID = mExternal.ConsumptionFunc.Enabled != consFunc.Enabled
                || mExternal.ConsumptionFunc.SignalMode != consFunc.SignalMode
                || mExternal.ConsumptionFunc.Units != consFunc.Units;

            mExternal.ConsumptionFunc = new ConsumptionFunction((ConsumptionFunction)sender);

            if (shouldRedefineID)
            {
                InitializeAndRestore();
            }

            UpdateNeedSave("", e);
        }

        /// <summary>
        /// If no group of the edited controller is enabled, the project is only marked as needing a
        /// save. Otherwise all of the controller's signals are deleted and rebuilt: controller
        /// signals, each enabled group, then error signals if requested.
        /// </summary>
        private void ModifyController(Object sender, EventArgs e)
        {
            MyEventArgs args = (MyEventArgs)e;
            MeController tempController = new MeController((MeController)sender);
            int selectedController = (int)args.Args[0];
            EventHandler UpdateNeed = UpdateNeedSave;
            mExternal.G50List[selectedController] = tempController;
            bool isEnabled = false;

            foreach (MeGroup s in tempController.Groups)
            {
                if (s.Enabled)
                {
                    isEnabled = true;
                }
            }

            if (!isEnabled)
            {
                UpdateNeed("", e);
                return;
            }

            InitializeMbSlaves();

            foreach (MeObject meObject in mExternal.MeObjects.Where(x => x.G50ID == selectedController).ToList().OrderByDescending(x => x.ConfigID).ToList())
            {
                DeleteObject(meObject.ConfigID);
            }

            int configIDOffset;
            if (selectedController == 0)
            {
                configIDOffset = 0;
            }
            else
            {
                // This count is read after the deletions above, so the offset is the number of
                // objects that remain.
                configIDOffset = mExternal.MeObjects.Count;
            }
            CreateControllerSignals(tempController, configIDOffset);
            for (int k = 0; k < mExternal.G50List[selectedController].Groups.Count; k++)
            {
                if (mExternal.G50List[selectedController].Groups[k].Enabled)
                {
                    CreateGroupSignals(mExternal.G50List[selectedController], selectedController, k + 1);
                }
            }
            if (tempController.AddErrorSignals)
            {
                CreateErrorSignals(tempController, selectedController);
            }
            if (internalForm != null)
            {
                internalForm.InitializeGatewaysTable(mInternal.MbSlavesArray);
            }
            UpdateSignalsGridView("", e);
            UpdateNeed("", e);
        }

        /// <summary>
        /// Deletes the controller's signals only when every group is disabled; a controller with an
        /// empty Groups list also qualifies.
        /// </summary>
        private void DeleteControllerSignals(MeController g50)
        {
            bool can_delete_controller_signals = true;
            foreach (MeGroup group in g50.Groups)
            {
                if (group.Enabled)
                {
                    can_delete_controller_signals = false;
                    break;
                }
            }
            if (can_delete_controller_signals)
            {
                DeleteThisControllerSignals(g50);
            }
        }
        /// <summary>
        /// Runs only when the controller has no objects yet. Existing ConfigIDs from the offset on
        /// are first shifted within the SIG_MBS_ME_AUTOMAX limit to make room. The new signals are
        /// then inserted, and both lists are re-sorted by ConfigID so the index pairing in
        /// CheckLicense still holds.
        /// </summary>
        public void CreateControllerSignals(MeController g50, int configIDOffset)
        {
            if (mExternal.MeObjects.Where(x => x.G50ID == g50.Index).ToList().Count == 0)
            {
                int no_incrementar_mas_alla_de_esto = SIG_MBS_ME_AUTOMAX;
                mInternal.IncrementIdxConfig(configIDOffset - 1, no_incrementar_mas_alla_de_esto);
                mExternal.IncrementIdxConfig(configIDOffset - 1, no_incrementar_mas_alla_de_esto);
                CreateThisControllerSignals(g50, configIDOffset);
                mInternal.MbsObjects = mInternal.MbsObjects.OrderBy(x => x.ConfigID).ToList();
                mExternal.MeObjects = mExternal.MeObjects.OrderBy(x => x.ConfigID).ToList();
            }
        }
        private void DeleteThisControllerSignals(MeController g50)
        {
            foreach (var sig in mExternal.MeObjects.Where(x => x.G50ID == g50.Index).ToList().OrderByDescending(x => x.ConfigID).ToList())
            {
                DeleteObject(sig.ConfigID);
            }
        }

        /// <summary>
        /// The insertion point is one past the controller's highest ConfigID, or 0 if it has none.
        /// Existing ConfigIDs are shifted within a limit of 100 before the error signals are
        /// inserted, and both lists are then re-sorted by ConfigID.
        /// </summary>
        public void CreateErrorSignals(MeController g50, int selectedController)
        {
            int configIDOffset = CalculteIdToInsert(selectedController);
            int no_incrementar_mas_alla_de_esto = 100;
            mInternal.IncrementIdxConfig(configIDOffset - 1, no_incrementar_mas_alla_de_esto);
            mExternal.IncrementIdxConfig(configIDOffset - 1, no_incrementar_mas_alla_de_esto);
            CreateErrorSignalsWithParams(g50, configIDOffset);
            mInternal.MbsObjects = mInternal.MbsObjects.OrderBy(x => x.ConfigID).ToList();
            mExternal.MeObjects = mExternal.MeObjects.OrderBy(x => x.ConfigID).ToList();
        }
        #endregion
    }
}
