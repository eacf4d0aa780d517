/*
 * Keeps the project's per-unit signal objects in step with the list of air units held in
 * mExternal.AirUnits. Event handlers store copies of the unit they receive as sender, then create
 * signals for enabled units and delete them for disabled ones. Creation counts the signals a unit
 * needs and shifts the internal and external config indexes by that count from the insertion
 * point. It then builds indoor or outdoor signals there and re-sorts both object lists by
 * ConfigID. Most handlers finish by refreshing the signals grid view and the need-save state.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using System.Windows.Forms;
using System.IO.Ports;
using PeterO.Cbor;
using Newtonsoft.Json;
using System.IO.Compression;
using RestSharp;
using ClosedXML.Excel;

using QuameTix.Protocols.KNX.Internal.HVAC;
using QuameTix.Protocols.FJ;
using QuameTix.Protocols.KNX;
using QuameTix.Common_classes.Functionallity.Specific;

using MeterSignalMode = QuameTix.Common_classes.Models.Consumption.MeterSignalMode;

namespace QuameTix.Projects.Internal_KNX.RT_AIR
{
    public partial class JalvirixProjectKNXFJ_RT : IntesisProject
    {
        private void DeleteUnitSignals(int unitIndex)
        {
            // Only FJ objects whose AirUnitID equals the argument are removed, highest ConfigID
            // first; ToList takes a snapshot, so the loop does not enumerate FjObjects while
            // DeleteObject runs.
            foreach (var item in (from x in mExternal.FjObjects.ToList().Where(x => x.AirUnitID == unitIndex) orderby x.ConfigID descending select x).ToList())
            {
                DeleteObject(item.ConfigID);
            }
        }
        public void CreateUnitSignals(FjAirUnit unit)
        {
            //Contamos cuantos internals tenemos para saber por donde tenemos que empezar a insertar los signals
            var idToInsert = CalculteIdToInsert(unit.Index);
            // The count must be known before any signal is created, because it is the amount the
            // indexes are shifted by.
            var signals = GetSignalsToAdd(unit, mInternal.OperatingModeConfig, mInternal.FanSpeedConfig, mInternal.VanePositionConfig, mInternal.TempSensorConfig, IntesisFj.MedFlagEnabled(unit));
            // Both sides get the same start point and count, so the internal and external indexes
            // are shifted in step before the new signals are placed at idToInsert.
            mInternal.IncrementIdxConfig(idToInsert - 1, signals);
            mExternal.IncrementIdxConfig(idToInsert - 1, signals);
            if (unit.IsIndoor)
            {
                CreateIndoorSignalsWithParams(unit, mInternal.OperatingModeConfig, mInternal.FanSpeedConfig, mInternal.VanePositionConfig, mInternal.TempSensorConfig, IntesisFj.MedFlagEnabled(unit), idToInsert);
            }
            else
            {
                CreateOutdoorSignalsWithParams(unit, mInternal.OperatingModeConfig, mInternal.FanSpeedConfig, mInternal.VanePositionConfig, mInternal.TempSensorConfig, idToInsert);
            }
            //Ordenamos las lista de Knx object con un linq que ordena por ConfigId
            mInternal.KnxObjects = mInternal.KnxObjects.OrderBy(x => x.ConfigID).ToList();
            //Ordenamos las lista de FJ object con un linq que ordena por ConfigId
            mExternal.FjObjects = mExternal.FjObjects.OrderBy(x => x.ConfigID).ToList();
        }
        /// <summary>
        /// Returns how many signals a unit adds. For example, an indoor unit with opmode DPT_20105,
        /// only bit control, fan DPT_VALUE1 without bits or auto, vane DPT_VALUE1 without bits, no
        /// temperature sensor and no consumption gives 3+2+5+2+2+2+2+5+15 = 38.
        /// </summary>
        private int GetSignalsToAdd(FjAirUnit unit, OperatingMode opMode, FanSpeed fanSpeed, VanePosition vanePos, TempSensor knxTempSensor, bool medEnabled)
        {
            int inputSignals = 0;
            if (!unit.IsIndoor)
            {
                // Outdoor units always take six signals, whatever the operating mode, fan, vane or
                // sensor settings.
                return 6;
            }
            inputSignals += 3;
            if (opMode.OpmodeDpt == BaseDptHvac.DPT_20105 || opMode.OpmodeDpt == BaseDptHvac.DPT_5X)
            {
                inputSignals += 2;
            }

            if (opMode.Dpt1100Enabled)
            {
                inputSignals += 2;
            }
            if (opMode.Dpt5001Enabled)
            {
                inputSignals += 2;
            }
            // Control and status bits together add ten; either one alone adds five.
            if (opMode.BitControlEnabled && opMode.BitStatusEnabled)
            {
                inputSignals += 10;
            }
            else if (opMode.BitControlEnabled || opMode.BitStatusEnabled)
            {
                inputSignals += 5;
            }

            // The fan DPT needs its pair of signals whichever of the two DPTs is chosen, with or
            // without med.
            if (fanSpeed.DptValue == DptFanSpeed.DPT_VALUE1 && !medEnabled || fanSpeed.DptValue == DptFanSpeed.DPT_SCALING && !medEnabled || fanSpeed.DptValue == DptFanSpeed.DPT_VALUE1 && medEnabled || fanSpeed.DptValue == DptFanSpeed.DPT_SCALING && medEnabled)
            {
                inputSignals += 2;
            }
            // With both bit sets the fan adds eight, or twelve when med is enabled; with only one
            // set it adds four, or six with med.
            if (fanSpeed.BitControlEnabled && fanSpeed.BitStatusEnabled)
            {
                inputSignals += 2;
                if (medEnabled)
                {
                    inputSignals += 2;
                }
                inputSignals += 2;
                if (medEnabled)
                {
                    inputSignals += 2;
                }
                inputSignals += 4;
            }
            else if (fanSpeed.BitControlEnabled || fanSpeed.BitStatusEnabled)
            {
                inputSignals += 1;
                if (medEnabled)
                {
                    inputSignals += 1;
                }
                inputSignals += 1;
                if (medEnabled)
                {
                    inputSignals += 1;
                }
                inputSignals += 2;
            }
            if (fanSpeed.AutoEnabled)
            {
                inputSignals += 2;
            }

            // A vane DPT of DPT_VALUE1 or DPT_SCALING adds two; any other value adds nothing here.
            if (vanePos.DptValue == DptVanePosition.DPT_VALUE1 || vanePos.DptValue == DptVanePosition.DPT_SCALING)
            {
                inputSignals += 2;
            }
            if (vanePos.BitControlEnabled && vanePos.BitStatusEnabled)
            {
                inputSignals += 8;
            }
            else if (vanePos.BitControlEnabled || vanePos.BitStatusEnabled)
            {
                inputSignals += 4;
            }

            // This second vane block always adds two, another two for DPT_VALUE1 or DPT_SCALING,
            // and ten or five more for the bit settings.
            inputSignals += 2;
            if (vanePos.DptValue == DptVanePosition.DPT_VALUE1)
            {
                inputSignals += 2;
            }
            if (vanePos.DptValue == DptVanePosition.DPT_SCALING)
            {
                inputSignals += 2;
            }
            if (vanePos.BitControlEnabled && vanePos.BitStatusEnabled)
            {
                inputSignals += 10;
            }
            else if (vanePos.BitControlEnabled || vanePos.BitStatusEnabled)
            {
                inputSignals += 5;
            }

            // Five and fifteen signals are counted for every indoor unit, with one more when the
            // KNX temperature sensor is enabled.
            inputSignals += 5;
            if (knxTempSensor.Enabled)
            {
                inputSignals += 1;
            }
            inputSignals += 15;
            // The consumption setting is read from mExternal, not from the parameters.
            // ON_OFF_STATUS adds three, COOL_HEAT_MODES adds six, and any other mode adds none.
            if (mExternal.ConsumptionFunc.Enabled)
            {
                if (mExternal.ConsumptionFunc.SignalMode == MeterSignalMode.ON_OFF_STATUS)
                {
                    inputSignals += 3;
                }
                else if (mExternal.ConsumptionFunc.SignalMode == MeterSignalMode.COOL_HEAT_MODES)
                {
                    inputSignals += 6;
                }
            }
            return inputSignals;
        }

        private void AddUnit(object sender, EventArgs e)
        {
            // The unit is stored as a copy of the sender, and no signals are created for it here.
            FjAirUnit unit = new FjAirUnit((FjAirUnit)sender);
            mExternal.AirUnits.Add(unit);
        }
        private void EnableUnit(object sender, EventArgs e)
        {
            // Args[0] is the list position and args[1] says whether the views are refreshed.
            var args = ((MyEventArgs)e).Args;
            var index = (int)args[0];
            var updateGridView = (bool)args[1];
            FjAirUnit unitAux = new FjAirUnit((FjAirUnit)sender);
            // The stored entry is replaced only when the index is inside the list; signals are
            // still created or deleted even when it is not.
            if (mExternal.AirUnits.Count > index)
            {
                mExternal.AirUnits[index] = unitAux;
            }
            if(unitAux.Enabled)
            {
                CreateUnitSignals(unitAux);
            }
            else
            {
                // Signals are matched by the unit's own Index, not by the list position received
                // in args.
                DeleteUnitSignals(unitAux.Index);
            }
            if(updateGridView)
            {
                UpdateNeedSave("", e);
                UpdateSignalsGridView("", e);
            }
        }
        private void StopUpdate(object sender, EventArgs e)
        {
            StopUpdateSignalsGridView("", e);
        }
        private void AddRemoveUnit(object sender, EventArgs e)
        {
            // Args are the list position, whether the unit is indoor, whether to refresh, and
            // whether the grid view is also wanted.
            var args = ((MyEventArgs)e).Args;
            var indexAirUnit = (int)args[0];
            var isIndoor = (bool)args[1];
            var updateAirUnits = (bool)args[2];
            var updateGridView = (bool)args[3];
            FjAirUnit unitAux = new FjAirUnit((FjAirUnit)sender);
            // Both enabled flags are read before the list entry is overwritten, so the old state
            // is still known for the transition check.
            bool auxUnitEnabled = mExternal.AirUnits[indexAirUnit].Enabled;
            bool unitAuxEnabled = unitAux.Enabled;
            // An unchanged unit leaves the signals untouched and refreshes only when both refresh
            // flags are set.
            if (IntesisFj.FJUnitsEqual(unitAux, mExternal.AirUnits[indexAirUnit]))
            {
                if (updateAirUnits && updateGridView)
                {
                    UpdateSignalsGridView("", e);
                    UpdateNeedSave("", e);
                }
                return;
            }

            mExternal.AirUnits[indexAirUnit] = unitAux;
            if (!mExternal.AirUnits[indexAirUnit].Enabled)
            {
                // Signals are matched here by the list position, which is passed as the AirUnitID
                // to delete.
                DeleteUnitSignals(indexAirUnit);
            }
            else if (unitAuxEnabled && !auxUnitEnabled)
            {
                // Signals are created only on a change from disabled to enabled; an already
                // enabled unit whose other settings change keeps its existing signals.
                CreateUnitSignals(mExternal.AirUnits[indexAirUnit]);
            }
            // On this path the refresh depends only on updateAirUnits; updateGridView is not read.
            if (updateAirUnits)
            {
                UpdateSignalsGridView("", e);
                UpdateNeedSave("", e);
            }
        }
        private void InitializeUnits(object sender, MyEventArgs e)
        {
            // The sender must be a List of FjAirUnit, and each unit in it is copied into a new
            // list.
            List<FjAirUnit> unitList = (List<FjAirUnit>)sender;
            mExternal.AirUnits = new List<FjAirUnit>();
            foreach (FjAirUnit item in unitList)
            {
                mExternal.AirUnits.Add(new FjAirUnit(item));
            }
            // Every FJ object tied to a unit, meaning any AirUnitID other than -1, is removed
            // before rebuilding; objects with -1 stay.
            foreach (FJObject item in (from x in mExternal.FjObjects.ToList().Where(x => x.AirUnitID != -1) orderby x.ConfigID descending select x).ToList())
            {
                DeleteObject(item.ConfigID);
            }
            foreach(FjAirUnit item in mExternal.AirUnits)
            {
                // Signals are rebuilt in list order for enabled units only, and the views are
                // refreshed once at the end instead of per unit.
                if(item.Enabled)
                {
                    CreateUnitSignals(item);
                }
            }
            UpdateSignalsGridView("", e);
            UpdateNeedSave("", e);
        }
    }
}
