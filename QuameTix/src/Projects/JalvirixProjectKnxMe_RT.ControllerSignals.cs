/*
 * Builds and rebuilds the paired KNX and ME signal lists for each controller in mExternal.G50List,
 * with both lists kept sorted by ConfigID. Edit handlers store a copy of the edited controller or
 * group and regenerate that controller's signals. Config handlers instead change one global
 * setting, rebuild everything through InitializeControllersConfig and restore the user's saved
 * objects. Each Create method first calls IncrementIdxConfig on both mInternal and mExternal with
 * the insert point minus one and the number of signals being added, then creates the signals there
 * and re-sorts both lists. Regeneration deletes a controller's objects first, because
 * CreateControllerSignals adds nothing while that controller still has objects.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using QuameTix.Common_classes.Functionallity.Specific;
using QuameTix.Protocols.KNX;
using QuameTix.Protocols.ME;

namespace QuameTix.Projects {
    // this class represent a RT envirnoment for KNX devices

    public partial class JalvirixProjectKnxMe_RT : IntesisProject {
        /// <summary>
        /// Returns the ConfigID just after the highest one among the ME objects whose G50ID
        /// matches; e.g. ConfigIDs 4, 7 and 5 give 8. A controller with no objects gets 0, not a
        /// position after other controllers.
        /// </summary>
        private int CalculteIdToInsert(int selectedController) {
            // if that controller has no objects
            if (!mExternal.MeObjects.Where(x => x.G50ID == selectedController).Any()) {
                return 0;
            }
            // otherwise return id of the last element + 1
            return (mExternal.MeObjects.Where(x => x.G50ID == selectedController)
                       .ToList()
                       .OrderByDescending(x => x.ConfigID)
                       .First()
                       .ConfigID + 1);
        }

        /// <summary>
        /// Stores a copy of the sender controller at the list position in Args[0] and only flags
        /// the project as needing a save; existing signals are not touched.
        /// </summary>
        private void ModifyControllerNoUpdate(object sender, EventArgs e) {
            MyEventArgs myEventArgs = (MyEventArgs)e;

            MeController meController = new MeController((MeController)sender);
            int selectedController = (int)myEventArgs.Args[0];
            mExternal.G50List[selectedController] = meController;
            this.UpdateNeedSave("", e);

        }

        /// <summary>
        /// Args[0] is the controller position and Args[1] the group position inside it. The sender
        /// group is copied into that slot. A disabled group only raises the save flag, while an
        /// enabled one causes all of the controller's signals to be rebuilt.
        /// </summary>
        private void ModifyGroupType(object sender, EventArgs e) {
            MyEventArgs myEventArgs = (MyEventArgs)e;

            MeGroup meGroup = new MeGroup((MeGroup)sender);
            int selectedController = (int)myEventArgs.Args[0];
            int selectedGroup = (int)myEventArgs.Args[1];

            var mUpdateNeedSave = UpdateNeedSave;

            mExternal.G50List[selectedController].Groups[selectedGroup] = meGroup;

            if (mExternal.G50List[selectedController].Groups[selectedGroup].Enabled == false) {
                mUpdateNeedSave("", e);
                return;
            }

            // we remove all my objects
            foreach (MeObject d in mExternal.MeObjects.Where(x => x.G50ID == selectedController).ToList().OrderByDescending(x => x.ConfigID).ToList()) {
                DeleteObject(d.ConfigID);
            }

            // Controller 0 restarts at ConfigID 0; any other controller starts at the count of
            // objects left after the deletion, e.g. 40 remaining objects give offset 40.
            int configIDOffset = (selectedController == 0) ? 0 : mExternal.MeObjects.Count;
            CreateControllerSignals(mExternal.G50List[selectedController], configIDOffset);

            for (int i = 0; i < mExternal.G50List[selectedController].Groups.Count; i++) {
                if (mExternal.G50List[selectedController].Groups[i].Enabled) {
                    // Groups are passed 1-based (i + 1) because CreateGroupSignals treats 0 as no
                    // group.
                    CreateGroupSignals(mExternal.G50List[selectedController], selectedController, i + 1);
                }
            }

            if (mExternal.G50List[selectedController].AddErrorSignals) {
                CreateErrorSignals(mExternal.G50List[selectedController], selectedController);
            }
            this.UpdateSignalsGridView("", e);
            mUpdateNeedSave("", e);
        }

        /// <summary>
        /// Works like ModifyGroupType but for a whole edited controller: its copy replaces slot
        /// Args[0], and signals are regenerated only if at least one of its groups is enabled.
        /// </summary>
        private void ModifyController(object sender, EventArgs e) {
            MyEventArgs myEventArgs = (MyEventArgs)e;

            MeController meController = new MeController((MeController)sender);
            int selectedController = (int)myEventArgs.Args[0];

            var mUpdateNeedSave = UpdateNeedSave;

            mExternal.G50List[selectedController] = meController;

            // we check that there are enabled groups
            bool selectedMeControllerHasEnabledGroups = false;
            foreach (MeGroup group in meController.Groups) {
                if (group.Enabled) {
                    selectedMeControllerHasEnabledGroups = true;
                }
            }

            // if there are no enabled groups, we do nothing
            if (selectedMeControllerHasEnabledGroups == false) {
                // With no enabled group the old signals stay in place and only the save flag is
                // raised.
                mUpdateNeedSave("", e);
                return;
            }

            // we remove all my objects
            foreach (MeObject meObject in mExternal.MeObjects.Where(x => x.G50ID == selectedController).ToList().OrderByDescending(x => x.ConfigID).ToList()) {
                DeleteObject(meObject.ConfigID);
            }

            // we update our controller IDs configuration
            int configIDOffset;
            if (selectedController == 0) {
                configIDOffset = 0;
            } else {
                configIDOffset = mExternal.MeObjects.Count;
            }

            // The new copy is passed here, and the group loop below reads it back through G50List;
            // after the assignment above both refer to the same object.
            CreateControllerSignals(meController, configIDOffset);

            for (int i = 0; i < mExternal.G50List[selectedController].Groups.Count; i++) {
                if (mExternal.G50List[selectedController].Groups[i].Enabled) {
                    CreateGroupSignals(mExternal.G50List[selectedController], selectedController, i + 1);
                }
            }

            if (meController.AddErrorSignals) {
                CreateErrorSignals(meController, selectedController);
            }

            this.UpdateSignalsGridView("", e);
            mUpdateNeedSave("", e);
        }

        /// <summary>
        /// Each of these four handlers stores one global config from the sender, snapshots both
        /// object lists, rebuilds every controller's signals for the new config and passes the
        /// snapshots to RestoreUserConfig.
        /// </summary>
        private void UpdateOpMode(object sender, EventArgs e) {
            mInternal.OperatingModeConfig = (OperatingMode)sender;

            // we save a copy of the configuration
            List<KnxComObject> mIntObjectSaved = mInternal.KnxObjects.ToList();
            // ToList builds new lists, so these snapshots survive the Clear calls inside
            // InitializeControllersConfig.
            List<MeObject> mMeObjectSaved = mExternal.MeObjects.ToList();

            // standard part
            this.InitializeControllersConfig();

            // we restore the saved objects
            RestoreUserConfig(mIntObjectSaved, mMeObjectSaved);
        }

        private void UpdateFanSpeed(object sender, EventArgs e) {
            mInternal.FanSpeedConfig = (FanSpeed)sender;

            // we save a copy of the configuration
            List<KnxComObject> mIntObjectSaved = mInternal.KnxObjects.ToList();
            List<MeObject> mMeObjectSaved = mExternal.MeObjects.ToList();

            // standard part
            this.InitializeControllersConfig();

            // we restore the saved objects
            RestoreUserConfig(mIntObjectSaved, mMeObjectSaved);
        }

        private void UpdateVanePos(object sender, System.EventArgs e) {
            mInternal.VanePositionConfig = (VanePosition)sender;

            // we save a copy of the configuration
            List<KnxComObject> mIntObjectSaved = mInternal.KnxObjects.ToList();
            List<MeObject> mMeObjectSaved = mExternal.MeObjects.ToList();

            // standard part
            this.InitializeControllersConfig();

            // we restore the saved objects
            RestoreUserConfig(mIntObjectSaved, mMeObjectSaved);
        }

        private void UpdateTempSensor(object sender, EventArgs e) {
            mInternal.TempSensorConfig = (TempSensor)sender;

            // we save a copy of the configuration
            List<KnxComObject> mIntObjectSaved = mInternal.KnxObjects.ToList();
            List<MeObject> mMeObjectSaved = mExternal.MeObjects.ToList();

            // standard part
            this.InitializeControllersConfig();

            // we restore the saved objects
            RestoreUserConfig(mIntObjectSaved, mMeObjectSaved);
        }

        /// <summary>
        /// Runs the same snapshot, rebuild and restore sequence without changing any config, then
        /// refreshes the signals grid.
        /// </summary>
        private void InitializeAndRestore() {
            // we save a copy of the configuration
            List<KnxComObject> mIntObjectSaved = mInternal.KnxObjects.ToList();
            List<MeObject> mMeObjectSaved = mExternal.MeObjects.ToList();

            // standard part
            this.InitializeControllersConfig();

            // we restore the saved objects
            RestoreUserConfig(mIntObjectSaved, mMeObjectSaved);


            this.UpdateSignalsGridView("", new EventArgs());
        }

        /// <summary>
        /// Clears both object lists and regenerates signals for every controller that has an
        /// enabled group, in list order, so each controller's block starts at the current MeObjects
        /// count. The rebuild runs while holding UpdateSignalsMutex; the grid refresh and save flag
        /// run after it is released.
        /// </summary>
        private void InitializeControllersConfig() {
            UpdateSignalsMutex.WaitOne();

            mInternal.KnxObjects.Clear();
            mExternal.MeObjects.Clear();

            foreach (MeController r in mExternal.G50List) {
                // we check that there are enabled groups
                bool selectedMeControllerHasEnabledGroups = false;
                foreach (MeGroup s in r.Groups) {
                    if (s.Enabled) {
                        selectedMeControllerHasEnabledGroups = true;
                    }
                }

                if (selectedMeControllerHasEnabledGroups) {
                    // E.g. if the first controller produced 25 objects, the second one starts at
                    // offset 25.
                    int configIDOffset = mExternal.MeObjects.Count;
                    CreateControllerSignals(r, configIDOffset);

                    for (int i = 0; i < r.Groups.Count; i++) {
                        if (r.Groups[i].Enabled) {
                            // Here the controller's own Index identifies it, whereas the Modify
                            // handlers pass its list position.
                            CreateGroupSignals(r, r.Index, i + 1);
                        }
                    }

                    if (r.AddErrorSignals) {
                        CreateErrorSignals(r, r.Index);
                    }
                }
            }

            UpdateSignalsMutex.ReleaseMutex();

            UpdateSignalsGridView("", new EventArgs());
            UpdateNeedSave("", new EventArgs());
        }

        /// <summary>
        /// The flag starts true and any enabled group clears it, so signals are deleted only when
        /// every group is disabled or the controller has no groups.
        /// </summary>
        private void DeleteControllerSignals(MeController g50) {
            // we check that there are no enabled groups
            bool meControllerHasEnabledGroups = true;
            foreach (MeGroup g in g50.Groups) {
                if (g.Enabled) {
                    meControllerHasEnabledGroups = false;
                }
            }
            if (meControllerHasEnabledGroups) {
                DeleteThisControllerSignals(g50);
            }
        }

        /// <summary>
        /// Returns configIDOffset unchanged, adding nothing, if any ME object already has this
        /// controller's Index as G50ID. Otherwise it calls IncrementIdxConfig with offset - 1 and
        /// 13 on both sides, creates the controller signals at configIDOffset, re-sorts both lists
        /// and returns configIDOffset + 10, e.g. offset 0 returns 10.
        /// </summary>
        public int CreateControllerSignals(MeController g50, int configIDOffset) {
            if (mExternal.MeObjects.Where(x => x.G50ID == g50.Index).ToList().Count != 0) {
                // if we have objects for this controller, nothing is added
                return configIDOffset;
            }

            const int _5islength = 1 + 2 + 10;
            mInternal.IncrementIdxConfig(configIDOffset - 1, _5islength);
            mExternal.IncrementIdxConfig(configIDOffset - 1, _5islength);

            this.CreateThisControllerSignals(g50, mInternal.OperatingModeConfig, configIDOffset);

            // order
            mInternal.KnxObjects = mInternal.KnxObjects.OrderBy(x => x.ConfigID).ToList();
            // Both lists are re-sorted by ConfigID so their order agrees after the insertion.
            mExternal.MeObjects = mExternal.MeObjects.OrderBy(x => x.ConfigID).ToList();

            return (configIDOffset + 10);
        }

        /// <summary>
        /// Deletes every ME object tagged with this controller's Index, highest ConfigID first,
        /// iterating over a snapshot list.
        /// </summary>
        private void DeleteThisControllerSignals(MeController g50) {
            // we remove all my objects
            foreach (MeObject meObject in mExternal.MeObjects.Where(x => x.G50ID == g50.Index).ToList().OrderByDescending(x => x.ConfigID).ToList()) {
                DeleteObject(meObject.ConfigID);
            }
        }




        /// <summary>
        /// Error signals go right after the controller's last existing object (position 0 if it has
        /// none), and SIG_KNX_ME_C_SPOINT_DIS positions are reserved for them.
        /// </summary>
        public void CreateErrorSignals(MeController g50, int selectedController) {
            int num = CalculteIdToInsert(selectedController);

            const int _102islength = SIG_KNX_ME_C_SPOINT_DIS;
            mInternal.IncrementIdxConfig(num - 1, _102islength);
            mExternal.IncrementIdxConfig(num - 1, _102islength);

            this.CreateErrorSignalsWithParams(g50, num);

            // order
            mInternal.KnxObjects = mInternal.KnxObjects.OrderBy(x => x.ConfigID).ToList();
            mExternal.MeObjects = mExternal.MeObjects.OrderBy(x => x.ConfigID).ToList();
        }

        /// <summary>
        /// enabledIndex is the group's 1-based position. A value of 0 adds nothing, and neither
        /// does a group of type SYS_COMPONENT.
        /// </summary>
        public void CreateGroupSignals(MeController g50, int selectedController, int enabledIndex) {
            if (enabledIndex != 0) {
                int index = enabledIndex - 1;
                // System components does not need objects specific for this jalvirix box's implementation
                if (g50.Groups[index].Type == MEGroupType.SYS_COMPONENT) {
                    // this is OK
                    return;
                }
                // The insert position comes from the two-argument CalculteIdToInsert, which is
                // given the 0-based group index.
                int num = CalculteIdToInsert(selectedController, index);

                // The number of positions to reserve depends on the controller's Index, model and
                // compatibility, on the group and on the four global configs; the same values are
                // then passed to CreateSignalsWithParams.
                int signalsToAdd = GetSignalsToAdd(g50.Index, g50.Model, g50.Compatibility, g50.Groups[index],
                    mInternal.OperatingModeConfig, mInternal.FanSpeedConfig, mInternal.TempSensorConfig,
                    mInternal.VanePositionConfig);

                mInternal.IncrementIdxConfig(num - 1,signalsToAdd);
                mExternal.IncrementIdxConfig(num - 1, signalsToAdd);

                this.CreateSignalsWithParams(g50.Index, g50.Model, g50.Compatibility, g50.Groups[index],
                    mInternal.OperatingModeConfig, mInternal.FanSpeedConfig, mInternal.TempSensorConfig,
                    mInternal.VanePositionConfig, num);

                // order
                mInternal.KnxObjects = mInternal.KnxObjects.OrderBy(x => x.ConfigID).ToList();
                // Re-sorting keeps both lists ordered by ConfigID, which the next insertion point
                // calculation relies on.
                mExternal.MeObjects = mExternal.MeObjects.OrderBy(x => x.ConfigID).ToList();
            }
        }
    }
}
