/*
 * Rebuilds the paired signal tables of this project: the internal list `mInternal.MbsObjects` and
 * the OCPP list `mExternal.OcppObjects`, both ordered by `ConfigID`. `InitializeSignals` copies
 * the charger configuration it receives and calls `DeleteObject` for every existing OCPP object.
 * It then recreates global signals (central-system mode only), signals for each enabled charger,
 * and smart-charging signals when enabled. Each creation path picks an insertion `ConfigID`,
 * shifts both lists with `IncrementIdxConfig` by the number of signals it will add, creates
 * objects at consecutive IDs and re-sorts both lists. The rebuild runs under
 * `enableChargersMutex`, and the two update events are raised afterwards.
 */
using System;
using System.Collections.Generic;
using System.Linq;

namespace QuameTix.Projects
{
    public partial class JalvirixProjectMBSOCPP : IntesisProject
    {
        /// <summary>
        /// The `sender` must be a `List&lt;OcppCharger&gt;`; any other type makes the cast below
        /// throw `InvalidCastException`. The `e` argument is not read here except to be forwarded
        /// unchanged to both update events.
        /// </summary>
        public void InitializeSignals(System.Object sender, EventArgs e)
        {
            // Blocks until the mutex is free and holds it for the whole rebuild; the `finally`
            // block releases it even if the cast, a deletion or a creation step throws.
            enableChargersMutex.WaitOne();
            try
            {
                var chargerslist = (List<Protocols.OCPP.OcppCharger>)sender;

                // The old charger list is replaced, not cleared. Each charger is rebuilt as a new
                // `OcppCharger` carrying only the listed fields from the sender, so any other
                // field gets whatever the parameterless constructor gives it.
                mExternal.ChargersList = new List<Protocols.OCPP.OcppCharger>();

                foreach (Protocols.OCPP.OcppCharger chargerConfig in chargerslist)
                {
                    mExternal.ChargersList.Add(new Protocols.OCPP.OcppCharger()
                    {
                        Index = chargerConfig.Index,
                        Description = chargerConfig.Description,
                        Identifier = chargerConfig.Identifier,
                        Enabled = chargerConfig.Enabled,
                        Connectors = chargerConfig.Connectors,
                        IP = chargerConfig.IP,
                        ProtocolVersions = chargerConfig.ProtocolVersions
                    });
                }


                // `ToList` takes a snapshot, so `DeleteObject` can change `OcppObjects` while the
                // loop runs. Going from the highest `ConfigID` down means each ID still to be
                // deleted is lower than every ID already removed.
                foreach (Protocols.OCPP.OcppObject obj in mExternal.OcppObjects.ToList().OrderByDescending(x => x.ConfigID).ToList())
                {
                    DeleteObject(obj.ConfigID);
                }


                // In any other working mode no global signals are recreated, even though the loop
                // above has already deleted them.
                if (mExternal.WorkingMode == Protocols.OCPP.OCPPWorkingMode.MB_SERVER_AS_OCPP_CENTRAL_SYSTEM)
                {
                    InitializeGlobalSignals();
                }

                // Chargers are processed in list order and disabled chargers get no signals at
                // all. Global signals, created first, sit at `ConfigID` 0 ahead of them.
                foreach (Protocols.OCPP.OcppCharger charger in mExternal.ChargersList)
                {
                    if (charger.Enabled)
                    {
                        CreateChargerSignals(charger);
                    }
                }

                // Smart-charging signals are appended after everything created above, because
                // their insertion point is one past the highest OCPP `ConfigID`.
                if (mExternal.EnableSmartCharging)
                {
                    CreateSmartChargingSignals();
                }


                // Both events are raised with an empty string as sender. The null checks skip an
                // event that has no subscriber.
                if (UpdateSignalsGridView != null)
                {
                    UpdateSignalsGridView("", e);
                }
                if (UpdateNeedSave != null)
                {
                    UpdateNeedSave("", e);
                }
            }
            finally
            {
                enableChargersMutex.ReleaseMutex();
            }

        }

        /// <summary>
        /// Removes only the OCPP objects whose `ChargerIndex` equals this charger's `Index`,
        /// highest `ConfigID` first, from a snapshot of the list.
        /// </summary>
        private void DeleteChargerSignals(Protocols.OCPP.OcppCharger charger)
        {
            var chargerIndex = charger.Index;

            foreach (Protocols.OCPP.OcppObject obj in mExternal.OcppObjects.ToList().Where(o => o.ChargerIndex == chargerIndex).ToList().OrderByDescending(x => x.ConfigID).ToList())
            {
                DeleteObject(obj.ConfigID);
            }
        }

        /// <summary>
        /// Makes room and then creates one charger's signals. Both lists are shifted with the same
        /// start and count before creation, so the new IDs are free in both. Both are then
        /// re-sorted so they are ordered by `ConfigID` again, wherever the new objects were placed.
        /// </summary>
        public void CreateChargerSignals(Protocols.OCPP.OcppCharger charger)
        {
            int ConfigIDToinsert = mExternal.GetIdToInsert(charger.Index);
            // The count depends on the smart-charging flag and must equal the number of objects
            // `CreateSignalsWithParams` creates for this charger, or the shifted gap and the new
            // IDs will not line up.
            int signalsToAdd = GetSignalsToAdd(charger, mExternal.EnableSmartCharging);
            mInternal.IncrementIdxConfig(ConfigIDToinsert - 1, signalsToAdd);
            mExternal.IncrementIdxConfig(ConfigIDToinsert - 1, signalsToAdd);
            CreateSignalsWithParams(charger, mExternal.EnableSmartCharging, ConfigIDToinsert);
            mInternal.MbsObjects = mInternal.MbsObjects.OrderBy(x => x.ConfigID).ToList();
            mExternal.OcppObjects = mExternal.OcppObjects.OrderBy(x => x.ConfigID).ToList();
        }

        private void InitializeGlobalSignals()
        {
            DeleteGlobalSignals();
            CreateGlobalSignals();
        }

        /// <summary>
        /// Appends the smart-charging block at the end of the OCPP list, using the same shift,
        /// create and re-sort steps as the charger path.
        /// </summary>
        public void CreateSmartChargingSignals()
        {
            var ConfigIDToinsert = CalculteIdToInsertSmartCharging();
            // 28 equals the number of objects created on each side by
            // `CreateSignalsWithParamsSmartCharging`. Changing one without the other misaligns
            // `ConfigID`s.
            var signalsToAdd = 28;
            mInternal.IncrementIdxConfig(ConfigIDToinsert - 1, signalsToAdd);
            mExternal.IncrementIdxConfig(ConfigIDToinsert - 1, signalsToAdd);
            CreateSignalsWithParamsSmartCharging(mExternal.EnableSmartCharging, ConfigIDToinsert);
            mInternal.MbsObjects = mInternal.MbsObjects.OrderBy(x => x.ConfigID).ToList();
            mExternal.OcppObjects = mExternal.OcppObjects.OrderBy(x => x.ConfigID).ToList();
        }


        /// <summary>
        /// A `configID` of -1 means append: the internal block then starts at the internal count
        /// and the OCPP block at the OCPP count. Otherwise both blocks start at the same given ID.
        /// For example, `configID` 41 gives internal IDs 41 through 68.
        /// </summary>
        private void CreateSignalsWithParamsSmartCharging(bool smartChargingEnabled, int configID = -1)
        {
            var ConfigID = configID == -1 ? mInternal.MbsObjects.Count : configID;

            // Each call takes the current `ConfigID` and then advances it. The final call omits
            // `++`, so `ConfigID` ends on the last ID used.
            CreateOCPPMBSObject(-1, -1, SIG_MBS_OCPP_PRF_ID, ConfigID++, SIG_MBS_OCPP_AUTH_RESULT, 0);
            CreateOCPPMBSObject(-1, -1, SIG_MBS_OCPP_PRF_TRANS_ID, ConfigID++, SIG_MBS_OCPP_AUTH_RESULT, 0);
            CreateOCPPMBSObject(-1, -1, SIG_MBS_OCPP_PRF_STACK_LVL, ConfigID++, SIG_MBS_OCPP_AUTH_RESULT, 0);
            CreateOCPPMBSObject(-1, -1, SIG_MBS_OCPP_PRF_PURPOSE, ConfigID++, SIG_MBS_OCPP_AUTH_RESULT, 0);
            CreateOCPPMBSObject(-1, -1, SIG_MBS_OCPP_PRF_KIND, ConfigID++, SIG_MBS_OCPP_AUTH_RESULT, 0);
            CreateOCPPMBSObject(-1, -1, SIG_MBS_OCPP_PRF_RECURR_KIND, ConfigID++, SIG_MBS_OCPP_AUTH_RESULT, 0);
            CreateOCPPMBSObject(-1, -1, SIG_MBS_OCPP_PRF_VALIDFROM, ConfigID++, 32, 0);
            CreateOCPPMBSObject(-1, -1, SIG_MBS_OCPP_PRF_VALIDTO, ConfigID++, 32, 0);
            CreateOCPPMBSObject(-1, -1, SIG_MBS_OCPP_PRF_SET, ConfigID++, SIG_MBS_OCPP_AUTH_RESULT, 0, -1, 1);
            CreateOCPPMBSObject(-1, -1, SIG_MBS_OCPP_PRF_CLEAR, ConfigID++, SIG_MBS_OCPP_AUTH_RESULT, 0, -1, 1);
            CreateOCPPMBSObject(-1, -1, SIG_MBS_OCPP_SCH_ID, ConfigID++, SIG_MBS_OCPP_AUTH_RESULT, 0);
            CreateOCPPMBSObject(-1, -1, SIG_MBS_OCPP_SCH_DURATION, ConfigID++, 32, 0);
            CreateOCPPMBSObject(-1, -1, SIG_MBS_OCPP_SCH_START, ConfigID++, 32, 0);
            CreateOCPPMBSObject(-1, -1, SIG_MBS_OCPP_SCH_RATE_UNIT, ConfigID++, SIG_MBS_OCPP_AUTH_RESULT, 0);
            CreateOCPPMBSObject(-1, -1, SIG_MBS_OCPP_SCH_RATE_MIN, ConfigID++, SIG_MBS_OCPP_AUTH_RESULT, 0);
            CreateOCPPMBSObject(-1, -1, SIG_MBS_OCPP_SCH_SET, ConfigID++, SIG_MBS_OCPP_AUTH_RESULT, 0, -1, 1);
            CreateOCPPMBSObject(-1, -1, SIG_MBS_OCPP_PERIOD_IDX, ConfigID++, SIG_MBS_OCPP_AUTH_RESULT, 0);
            CreateOCPPMBSObject(-1, -1, SIG_MBS_OCPP_PERIOD_START, ConfigID++, 32, 0);
            CreateOCPPMBSObject(-1, -1, SIG_MBS_OCPP_PERIOD_LIMIT, ConfigID++, 32, 0);
            CreateOCPPMBSObject(-1, -1, SIG_MBS_OCPP_PERIOD_NUM_PHASES, ConfigID++, SIG_MBS_OCPP_AUTH_RESULT, 0);
            CreateOCPPMBSObject(-1, -1, SIG_MBS_OCPP_PERIOD_SET, ConfigID++, SIG_MBS_OCPP_AUTH_RESULT, 0, -1, 1);
            CreateOCPPMBSObject(-1, -1, SIG_MBS_OCPP_CHARGER_ID, ConfigID++, SIG_MBS_OCPP_AUTH_RESULT, 0);
            CreateOCPPMBSObject(-1, -1, SIG_MBS_OCPP_CONNECTOR_ID, ConfigID++, SIG_MBS_OCPP_AUTH_RESULT, 0);
            CreateOCPPMBSObject(-1, -1, SIG_MBS_OCPP_INF_MAX_STACK_LVL, ConfigID++, SIG_MBS_OCPP_AUTH_RESULT, 0, -1, 0);
            CreateOCPPMBSObject(-1, -1, SIG_MBS_OCPP_INF_SCH_ALLOW_CH_RATE_UNIT, ConfigID++, SIG_MBS_OCPP_AUTH_RESULT, 0, -1, 0);
            CreateOCPPMBSObject(-1, -1, SIG_MBS_OCPP_INF_SCH_MAX_PERIOD, ConfigID++, SIG_MBS_OCPP_AUTH_RESULT, 0, -1, 0);
            CreateOCPPMBSObject(-1, -1, SIG_MBS_OCPP_INF_MAX_CHARGE_PRF_INSTALL, ConfigID++, SIG_MBS_OCPP_AUTH_RESULT, 0, -1, 0);
            CreateOCPPMBSObject(-1, -1, SIG_MBS_OCPP_INF_OP_ERROR, ConfigID, SIG_MBS_OCPP_AUTH_RESULT, 0, -1, 0);

            // Restarts numbering for the OCPP side. With an explicit `configID`, the internal and
            // OCPP objects created in the same position share the same `ConfigID`.
            ConfigID = configID == -1 ? mExternal.OcppObjects.Count : configID;

            // Arguments are evaluated left to right, so the first two parameters both receive the
            // same value before `ConfigID` advances. The tenth argument steps through the same
            // constants, in the same order, as the internal objects above.
            mExternal.CreateOcppObject(ConfigID, ConfigID++, -1, -1, false, true, true, SIG_MBS_OCPP_PRF_VALIDFROM, SIG_MBS_OCPP_PRF_ID, Protocols.OCPP.OcppObjectType.NUMERIC);
            mExternal.CreateOcppObject(ConfigID, ConfigID++, -1, -1, false, true, true, SIG_MBS_OCPP_PRF_VALIDTO, SIG_MBS_OCPP_PRF_TRANS_ID, Protocols.OCPP.OcppObjectType.NUMERIC);
            mExternal.CreateOcppObject(ConfigID, ConfigID++, -1, -1, false, true, true, SIG_MBS_OCPP_PRF_SET, SIG_MBS_OCPP_PRF_STACK_LVL, Protocols.OCPP.OcppObjectType.NUMERIC);
            mExternal.CreateOcppObject(ConfigID, ConfigID++, -1, -1, false, true, true, SIG_MBS_OCPP_PRF_CLEAR, SIG_MBS_OCPP_PRF_PURPOSE, Protocols.OCPP.OcppObjectType.NUMERIC);
            mExternal.CreateOcppObject(ConfigID, ConfigID++, -1, -1, false, true, true, SIG_MBS_OCPP_SCH_ID, SIG_MBS_OCPP_PRF_KIND, Protocols.OCPP.OcppObjectType.NUMERIC);
            mExternal.CreateOcppObject(ConfigID, ConfigID++, -1, -1, false, true, true, SIG_MBS_OCPP_SCH_DURATION, SIG_MBS_OCPP_PRF_RECURR_KIND, Protocols.OCPP.OcppObjectType.NUMERIC);
            mExternal.CreateOcppObject(ConfigID, ConfigID++, -1, -1, false, true, true, SIG_MBS_OCPP_SCH_START, SIG_MBS_OCPP_PRF_VALIDFROM, Protocols.OCPP.OcppObjectType.NUMERIC);
            mExternal.CreateOcppObject(ConfigID, ConfigID++, -1, -1, false, true, true, SIG_MBS_OCPP_SCH_RATE_UNIT, SIG_MBS_OCPP_PRF_VALIDTO, Protocols.OCPP.OcppObjectType.NUMERIC);
            mExternal.CreateOcppObject(ConfigID, ConfigID++, -1, -1, false, true, true, SIG_MBS_OCPP_SCH_RATE_MIN, SIG_MBS_OCPP_PRF_SET, Protocols.OCPP.OcppObjectType.NUMERIC);
            mExternal.CreateOcppObject(ConfigID, ConfigID++, -1, -1, false, true, true, SIG_MBS_OCPP_SCH_SET, SIG_MBS_OCPP_PRF_CLEAR, Protocols.OCPP.OcppObjectType.NUMERIC);
            mExternal.CreateOcppObject(ConfigID, ConfigID++, -1, -1, false, true, true, SIG_MBS_OCPP_PERIOD_IDX, SIG_MBS_OCPP_SCH_ID, Protocols.OCPP.OcppObjectType.NUMERIC);
            mExternal.CreateOcppObject(ConfigID, ConfigID++, -1, -1, false, true, true, 155, SIG_MBS_OCPP_SCH_DURATION, Protocols.OCPP.OcppObjectType.NUMERIC);
            mExternal.CreateOcppObject(ConfigID, ConfigID++, -1, -1, false, true, true, SIG_MBS_OCPP_PERIOD_START, SIG_MBS_OCPP_SCH_START, Protocols.OCPP.OcppObjectType.NUMERIC);
            mExternal.CreateOcppObject(ConfigID, ConfigID++, -1, -1, false, true, true, SIG_MBS_OCPP_PERIOD_LIMIT, SIG_MBS_OCPP_SCH_RATE_UNIT, Protocols.OCPP.OcppObjectType.NUMERIC);
            mExternal.CreateOcppObject(ConfigID, ConfigID++, -1, -1, false, true, true, SIG_MBS_OCPP_PERIOD_NUM_PHASES, SIG_MBS_OCPP_SCH_RATE_MIN, Protocols.OCPP.OcppObjectType.NUMERIC);
            mExternal.CreateOcppObject(ConfigID, ConfigID++, -1, -1, false, true, true, SIG_MBS_OCPP_PERIOD_SET, SIG_MBS_OCPP_SCH_SET, Protocols.OCPP.OcppObjectType.NUMERIC);
            mExternal.CreateOcppObject(ConfigID, ConfigID++, -1, -1, false, true, true, SIG_MBS_OCPP_CHARGER_ID, SIG_MBS_OCPP_PERIOD_IDX, Protocols.OCPP.OcppObjectType.NUMERIC);
            mExternal.CreateOcppObject(ConfigID, ConfigID++, -1, -1, false, true, true, SIG_MBS_OCPP_INF_MAX_STACK_LVL, SIG_MBS_OCPP_PERIOD_START, Protocols.OCPP.OcppObjectType.NUMERIC);
            mExternal.CreateOcppObject(ConfigID, ConfigID++, -1, -1, false, true, true, SIG_MBS_OCPP_INF_SCH_ALLOW_CH_RATE_UNIT, SIG_MBS_OCPP_PERIOD_LIMIT, Protocols.OCPP.OcppObjectType.NUMERIC);
            mExternal.CreateOcppObject(ConfigID, ConfigID++, -1, -1, false, true, true, SIG_MBS_OCPP_INF_SCH_MAX_PERIOD, SIG_MBS_OCPP_PERIOD_NUM_PHASES, Protocols.OCPP.OcppObjectType.NUMERIC);
            mExternal.CreateOcppObject(ConfigID, ConfigID++, -1, -1, false, true, true, SIG_MBS_OCPP_INF_MAX_CHARGE_PRF_INSTALL, SIG_MBS_OCPP_PERIOD_SET, Protocols.OCPP.OcppObjectType.NUMERIC);
            mExternal.CreateOcppObject(ConfigID, ConfigID++, -1, -1, false, true, true, SIG_MBS_OCPP_INF_OP_ERROR, SIG_MBS_OCPP_CHARGER_ID, Protocols.OCPP.OcppObjectType.NUMERIC);
            mExternal.CreateOcppObject(ConfigID, ConfigID++, -1, -1, false, true, true, SIG_MBS_OCPP_CURRENTTX_LAST_TRANSACTION_ID, SIG_MBS_OCPP_CONNECTOR_ID, Protocols.OCPP.OcppObjectType.NUMERIC);
            mExternal.CreateOcppObject(ConfigID, ConfigID++, -1, -1, false, true, true, 168, SIG_MBS_OCPP_INF_MAX_STACK_LVL, Protocols.OCPP.OcppObjectType.NUMERIC);
            mExternal.CreateOcppObject(ConfigID, ConfigID++, -1, -1, false, true, true, 169, SIG_MBS_OCPP_INF_SCH_ALLOW_CH_RATE_UNIT, Protocols.OCPP.OcppObjectType.NUMERIC);
            mExternal.CreateOcppObject(ConfigID, ConfigID++, -1, -1, false, true, true, 170, SIG_MBS_OCPP_INF_SCH_MAX_PERIOD, Protocols.OCPP.OcppObjectType.NUMERIC);
            mExternal.CreateOcppObject(ConfigID, ConfigID++, -1, -1, false, true, true, 171, SIG_MBS_OCPP_INF_MAX_CHARGE_PRF_INSTALL, Protocols.OCPP.OcppObjectType.NUMERIC);
            // No `++` on the last object, so this block also spans exactly 28 IDs, the same count
            // reserved in `CreateSmartChargingSignals`.
            mExternal.CreateOcppObject(ConfigID, ConfigID, -1, -1, false, true, true, 172, SIG_MBS_OCPP_INF_OP_ERROR, Protocols.OCPP.OcppObjectType.NUMERIC);
        }

        /// <summary>
        /// Inserts the seven global signals at `ConfigID` 0. Every existing object in both lists is
        /// first shifted up by seven, so the global block precedes all charger and smart-charging
        /// signals.
        /// </summary>
        public void CreateGlobalSignals()
        {
            var ConfigIDToinsert = CalculteIdToInsertGlobal();
            var signalsToAdd = 7;
            mInternal.IncrementIdxConfig(ConfigIDToinsert - 1, signalsToAdd);
            mExternal.IncrementIdxConfig(ConfigIDToinsert - 1, signalsToAdd);
            CreateSignalsWithParamsGlobal(ConfigIDToinsert);
            mInternal.MbsObjects = mInternal.MbsObjects.OrderBy(x => x.ConfigID).ToList();
            mExternal.OcppObjects = mExternal.OcppObjects.OrderBy(x => x.ConfigID).ToList();
        }
        /// <summary>
        /// Always returns 0, so global signals are inserted at the start of both lists.
        /// </summary>
        private int CalculteIdToInsertGlobal()
        {
            return 0;
        }

        /// <summary>
        /// Returns one past the highest OCPP `ConfigID`, or 0 for an empty list. For example, with
        /// a highest ID of 40 the block starts at 41.
        /// </summary>
        private int CalculteIdToInsertSmartCharging()
        {
            if (mExternal.OcppObjects.Count > 0)
            {
                return mExternal.OcppObjects.OrderByDescending(x => x.ConfigID).First().ConfigID + 1;
            }

            return 0;
        }

        /// <summary>
        /// Selects OCPP objects whose `ChargerIndex` is -1 and deletes them from a snapshot,
        /// highest `ConfigID` first.
        /// </summary>
        private void DeleteGlobalSignals()
        {
            foreach (Protocols.OCPP.OcppObject obj in mExternal.OcppObjects.ToList().Where(x => x.ChargerIndex == -1).ToList().OrderByDescending(x => x.ConfigID).ToList())
            {
                DeleteObject(obj.ConfigID);
            }
        }


        /// <summary>
        /// Creates the seven global objects on each side. The internal objects use the literal
        /// identifiers 0 to 6 as their third argument, and the OCPP objects refer to those same
        /// values, in the same order, as their tenth argument.
        /// </summary>
        private void CreateSignalsWithParamsGlobal(int configID = -1)
        {
            var ConfigID = configID == -1 ? mInternal.MbsObjects.Count : configID;
            CreateOCPPMBSObject(-1, -1, 0, ConfigID++, SIG_MBS_OCPP_AUTH_RESULT, 0);
            CreateOCPPMBSObject(-1, -1, 1, ConfigID++, SIG_MBS_OCPP_AUTH_RESULT, 0);
            CreateOCPPMBSObject(-1, -1, 2, ConfigID++, SIG_MBS_OCPP_AUTH_RESULT, 0);
            CreateOCPPMBSObject(-1, -1, 3, ConfigID++, SIG_MBS_OCPP_AUTH_RESULT, 0);
            CreateOCPPMBSObject(-1, -1, 4, ConfigID++, SIG_MBS_OCPP_AUTH_RESULT, 0);
            CreateOCPPMBSObject(-1, -1, 5, ConfigID++, SIG_MBS_OCPP_AUTH_RESULT, 0);
            // The last internal object keeps `ConfigID` without incrementing, ending the block on
            // its seventh ID.
            CreateOCPPMBSObject(-1, -1, 6, ConfigID, SIG_MBS_OCPP_AUTH_RESULT, 0);

            // Numbering restarts for the OCPP side, so with an explicit `configID` each OCPP
            // object gets the same `ConfigID` as the internal object created in the same position.
            ConfigID = configID == -1 ? mExternal.OcppObjects.Count : configID;

            mExternal.CreateOcppObject(ConfigID, ConfigID++, -1, -1, false, true, true, SIG_MBS_OCPP_CURRENTTX_TIMESTAMP, 0, Protocols.OCPP.OcppObjectType.NUMERIC);
            mExternal.CreateOcppObject(ConfigID, ConfigID++, -1, -1, false, true, true, SIG_MBS_OCPP_COMM_ERROR, 1, Protocols.OCPP.OcppObjectType.NUMERIC);
            mExternal.CreateOcppObject(ConfigID, ConfigID++, -1, -1, false, true, true, SIG_MBS_OCPP_PRF_ID, 2, Protocols.OCPP.OcppObjectType.NUMERIC);
            mExternal.CreateOcppObject(ConfigID, ConfigID++, -1, -1, false, true, true, SIG_MBS_OCPP_PRF_TRANS_ID, 3, Protocols.OCPP.OcppObjectType.NUMERIC);
            mExternal.CreateOcppObject(ConfigID, ConfigID++, -1, -1, false, true, true, SIG_MBS_OCPP_PRF_STACK_LVL, 4, Protocols.OCPP.OcppObjectType.NUMERIC);
            mExternal.CreateOcppObject(ConfigID, ConfigID++, -1, -1, false, true, true, SIG_MBS_OCPP_PRF_PURPOSE, 5, Protocols.OCPP.OcppObjectType.NUMERIC);
            // The final OCPP object also skips `++`, keeping this block at exactly seven IDs, the
            // count reserved in `CreateGlobalSignals`.
            mExternal.CreateOcppObject(ConfigID, ConfigID, -1, -1, false, true, true, SIG_MBS_OCPP_PRF_KIND, 6, Protocols.OCPP.OcppObjectType.NUMERIC);
        }

    }
}
