/*
 * Presents a KNX-to-ME gateway project as a grid of signals: each row pairs
 * mInternal.KnxObjects[i] with mExternal.MeObjects[i], and the two lists are kept parallel by
 * index. Cell 0 holds the row's 1-based number, and methods recover the list index by subtracting
 * one. A row's cells run in a fixed order: internal cells first, then external cells starting at
 * mInternal.ColumnsCount, then two optional conversion cells. Licensing, project checks,
 * change-of-value parsing and command-line creation pick the internal or external side and hand
 * the work to it. Form events update the configuration and raise UpdateNeedSave or
 * UpdateSignalsGridView, while two mutexes keep grid building from running while group signals are
 * being created or deleted.
 */
using QuameTix.Common_classes.Models.Consumption;
using QuameTix.Protocols.KNX;
using QuameTix.Protocols.KNX.Internal.HVAC;
using QuameTix.Protocols.ME;
using Microsoft.VisualBasic.FileIO;
using Newtonsoft.Json.Linq;
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using System.Runtime.Remoting.Messaging;
using System.Threading;
using System.Windows.Forms;
using System.Xml.Serialization;
using Color = System.Drawing.Color;

namespace QuameTix.Projects
{
    public partial class JalvirixProjectKnxMe_RT : IntesisProject
    {



        public override void UpdateProjectLicense(String appLicense)
        {
            // Se comprueban los límites de licencias de las versiones private según lo establecido:
            // 0 = Genérica para KNX HVAC
            // 1 = KNX ME Basic
            // 2 = KNX ME PRO --> DEPRECATED
            // -1 = KNX ME PRO (antigua) --> DEPRECATED
            if (Int32.TryParse(appLicense, out int license))
            {
                // Cases 0, 4 and any unlisted number all get one controller with the
                // SIG_KNX_ME_S_HEATMODE_IC limit; cases -1, 1 and 2 use
                // SIG_KNX_ME_C_FANSPEED_ENUM3, and only -1 and 2 allow two controllers.
                switch (license)
                {
                    case -1:    // KNX ME PRO (antigua) --> DEPRECATED
                        mExternal.MaxControllers = 2;
                        mExternal.MaxGroups = SIG_KNX_ME_C_FANSPEED_ENUM3;
                        break;
                    case 0:     // Generica para KNX_HVAC
                        mExternal.MaxControllers = 1;
                        mExternal.MaxGroups = SIG_KNX_ME_S_HEATMODE_IC;
                        break;
                    case 1:     // KNX ME Basic
                        mExternal.MaxControllers = 1;
                        mExternal.MaxGroups = SIG_KNX_ME_C_FANSPEED_ENUM3;
                        break;
                    case 2:     // KNX ME PRO --> DEPRECATED
                        mExternal.MaxControllers = 2;
                        mExternal.MaxGroups = SIG_KNX_ME_C_FANSPEED_ENUM3;
                        break;
                    case 4:     // KNX ME Basic
                        mExternal.MaxControllers = 1;
                        mExternal.MaxGroups = SIG_KNX_ME_S_HEATMODE_IC;
                        break;
                    default:
                        mExternal.MaxControllers = 1;
                        mExternal.MaxGroups = SIG_KNX_ME_S_HEATMODE_IC;
                        break;
                }
            }
            else
            {
                // A license string that is not an integer, such as "" or "abc", gets the
                // two-controller setting rather than the default branch's single controller.
                mExternal.MaxControllers = 2;
                mExternal.MaxGroups = SIG_KNX_ME_C_FANSPEED_ENUM3;
            }

            // The object ceiling is set on both sides whatever the license, and the internal side
            // is refreshed only after these limits are in place.
            mInternal.MaxObjects = 9000;
            mExternal.MaxObjects = 9000;
            mInternal.UpdateProjectLicense();
        }
        public override int GetMaxLicense()
        {
            return 2;
        }
        public override int GetActiveSignals()
        {
            // Only enabled objects count, so a project of 9000 objects with 10 enabled reports 10.
            int nConfigObjects = 0;
            foreach (KnxComObject obj in mInternal.KnxObjects)
                if (obj.Enabled)
                    nConfigObjects++;
            return nConfigObjects;
        }

        public override int GetMaxSignals()
        {
            // This is the value that UpdateProjectLicense sets, so it reads 9000 once that method
            // has run.
            return mInternal.MaxObjects;
        }

        internal static string GetLicenseComment(string appLicense)
        {
            // Se comprueban los límites de licencias de las versiones private según lo establecido:
            // 0 = Genérica para KNX HVAC
            // 1 = KNX ME Basic
            // 2 = KNX ME PRO --> DEPRECATED
            // -1 = KNX ME PRO (antigua) --> DEPRECATED
            if (Int32.TryParse(appLicense, out int license))
                switch (license)
                {
                    // Only licenses 1 and 2 have their own text; -1, 0, 4 and any other integer
                    // all report "15 Groups", and a non-numeric string gives "-".
                    case 1:
                        return "50 Groups";
                    case 2:
                        return "100 Groups";
                    case 4:
                        return "15 Groups";
                    default:
                        return "15 Groups";
                }
            return "-";
        }

        private void UpdateSignals(Object sender, EventArgs e)
        {
            // The sender is replaced by an empty string, so grid-refresh subscribers never see the
            // original sender.
            UpdateSignalsGridView.Invoke("", e);
        }

        private void UpdateThisSignal(Object sender, EventArgs e)
        {
            // The sender must be a CellModificationModel; any other sender type throws
            // InvalidCastException here.
            CellModificationModel cellModification = (CellModificationModel)sender;
            UpdateThisSignalGridView.Invoke(cellModification, e);
        }

        public override DataGridViewRow CheckThisRowSpecific(DataGridViewRow dataGridViewRow, int indexChanged, int rowIndex = -1)
        {
            // The row number in cell 0 is 1-based, so "5" maps to list index 4 in both object
            // lists.
            int index = Convert.ToInt32(dataGridViewRow.Cells[0].Value) - 1;
            // Write flags
            if (!mExternal.MeObjects[index].IsStatus)
            {
                // Control (non-status) objects show only the W flag; the U and RI cells are left
                // as they were.
                dataGridViewRow.Cells[mInternal.COL_R].Value = "  ";
                dataGridViewRow.Cells[mInternal.COL_T].Value = "  ";
                dataGridViewRow.Cells[mInternal.COL_W].Value = "W";
            }
            else
            {
                // Status objects show R and T and have the write-side flags blanked.
                dataGridViewRow.Cells[mInternal.COL_W].Value = "  ";
                dataGridViewRow.Cells[mInternal.COL_U].Value = "  ";
                dataGridViewRow.Cells[mInternal.COL_RI].Value = "  ";
                dataGridViewRow.Cells[mInternal.COL_R].Value = "R";
                dataGridViewRow.Cells[mInternal.COL_T].Value = "T";
            }


            // Set readonly columns for fixed objetcs
            if (mInternal.KnxObjects[index].IsFixed)
            {
                // External columns come after the internal ones, so their indexes are shifted by
                // the internal column count.
                dataGridViewRow.Cells[mInternal.ColumnsCount + mExternal.COL_INDEX].ReadOnly = true;
                dataGridViewRow.Cells[mInternal.ColumnsCount + mExternal.COL_GROUP].ReadOnly = true;
                dataGridViewRow.Cells[mInternal.ColumnsCount + mExternal.COL_CONTROLLER].ReadOnly = true;
            }

            // Always readonly although it is not automatic
            dataGridViewRow.Cells[mInternal.COL_DESCRIPTION].ReadOnly = true;
            dataGridViewRow.Cells[mInternal.COL_VALUES].ReadOnly = true;
            dataGridViewRow.Cells[mInternal.COL_DPT].ReadOnly = true;
            dataGridViewRow.Cells[mInternal.COL_U].ReadOnly = true;
            dataGridViewRow.Cells[mInternal.COL_T].ReadOnly = true;
            dataGridViewRow.Cells[mInternal.COL_RI].ReadOnly = true;
            dataGridViewRow.Cells[mInternal.COL_W].ReadOnly = true;
            dataGridViewRow.Cells[mInternal.COL_R].ReadOnly = true;

            // Always editable
            dataGridViewRow.Cells[mInternal.COL_LISTENING].ReadOnly = false;
            dataGridViewRow.Cells[mInternal.COL_SENDING].ReadOnly = false;

            return dataGridViewRow;
        }

        public override bool PopulateSignalsGridView(out List<DataGridViewRow> rows, out string errorMessage)
        {
            // The mutexes are taken in the same order as they are released below;
            // enableGroupsMutex is also held by EnableGroup, so the rows are never built while
            // group signals are being added or removed.
            UpdateSignalsMutex.WaitOne();
            enableGroupsMutex.WaitOne();

            List<DataGridViewRow> newRows = new List<DataGridViewRow>();
            int i = 0;
            try
            {
                // One row is built per KNX object, and the loop index doubles as the ME index
                // because both lists are kept the same length and order.
                for (i = 0; i < mInternal.KnxObjects.Count; i++)
                {
                    DataGridViewRow row = new DataGridViewRow();

                    // Internal cells must be added before external cells, because every later
                    // column lookup adds mInternal.ColumnsCount to reach the external part.
                    mInternal.PopulateRow(ref row, i);

                    mExternal.PopulateRow(ref row, i);
                    if (ConversionsEnabled())
                    {
                        PopulateExtraParameters(ref row, i);

                    }

                    // Colours are applied to every cell before the visualization and flag pass, so
                    // those later steps can still override individual cells.
                    Color backColor = GetRowBackColor(i);
                    Color foreColor = GetRowForeColor(i);
                    foreach (DataGridViewCell dataGridViewCell in row.Cells)
                    {
                        dataGridViewCell.Style.BackColor = backColor;
                        dataGridViewCell.Style.ForeColor = foreColor;
                    }

                    newRows.Add(row);
                    ApplyRowVisualization(row, i);
                    // The row is adjusted after it has been added to the list, so the row index
                    // passed is its position in newRows.
                    CheckThisRowSpecific(row, -1, newRows.Count - 1);
                }
            }
            catch (Exception ex)
            {
                // Both mutexes are released on the failure path too; without this, later grid
                // builds and EnableGroup calls would wait on mutexes that are never freed.
                SessionLog.WriteError(ex);
                errorMessage = QuameTix.Properties.Resources.message_errorDataGrid + ex.Message;
                rows = null;
                UpdateSignalsMutex.ReleaseMutex();
                enableGroupsMutex.ReleaseMutex();
                return false;
            }

            rows = newRows;
            errorMessage = "";

            UpdateSignalsMutex.ReleaseMutex();
            enableGroupsMutex.ReleaseMutex();
            return true;
        }

        private void PopulateExtraParameters(ref DataGridViewRow row, int i)
        {

            // The button cell shows whether conversions exist, and its handler opens the
            // conversion dialog for the row the user has selected.
            DataGridViewTextButtonCell b = new DataGridViewTextButtonCell
            {
                ButtonClickHandler = (o, e) =>
                {

                    Control sender = (Control)o;
                    // The handler expects the clicking control's grandparent to be the
                    // DataGridView, and it takes the first selected cell as the clicked one.
                    DataGridViewCell selectedCell = ((DataGridView)sender.Parent.Parent).SelectedCells[0];
                    // The text cell is added just before the button cell, so the cell one column
                    // to the left holds the conversion string that gets rewritten.
                    DataGridViewCell buttonCell = ((DataGridView)sender.Parent.Parent).Rows[selectedCell.RowIndex].Cells[selectedCell.ColumnIndex - 1];

                    // The captured index is overwritten from the selected row's number, so the
                    // dialog edits the object the row shows now rather than the index the row was
                    // built with.
                    i = Convert.ToInt32(selectedCell.OwningRow.Cells[0].Value) - 1;


                    // The dialog works on ConversionObject wrappers, and the stored objects change
                    // only through ReplaceConversions when the user saves.
                    ConversionObject comObject = new ConversionObject(mInternal.KnxObjects[i]);
                    ConversionObject meObject = new ConversionObject(mExternal.MeObjects[i]);

                    using (frmSelectConversion frm = new frmSelectConversion(mFilters, mOperations, comObject, meObject, Internal_Protocol.KNX, External_Protocol.ME))
                    {
                        frm.StartPosition = FormStartPosition.CenterParent;
                        frm.ShowDialog();
                        if (frm.SaveResults)
                        {
                            mInternal.KnxObjects[i] = JalvirixConversion.ReplaceConversions(mInternal.KnxObjects[i], frm.InternalObject);
                            mExternal.MeObjects[i] = JalvirixConversion.ReplaceConversions(mExternal.MeObjects[i], frm.ExternalObject);

                            // The row counts as having conversions if any of the four ID lists,
                            // filters or operations on either side, is non-empty.
                            if (frm.InternalObject.FilterIDs.Count != 0 || frm.InternalObject.OperationIDs.Count != 0 || frm.ExternalObject.FilterIDs.Count != 0 || frm.ExternalObject.OperationIDs.Count != 0)
                            {
                                buttonCell.Value = JalvirixConversion.CreateStringFromConversions(frm.InternalObject.FilterIDs, frm.InternalObject.OperationIDs, frm.ExternalObject.FilterIDs, frm.ExternalObject.OperationIDs, -1);
                                e.Text = QuameTix.Properties.Resources.text_enabled;
                            }
                            else
                            {
                                buttonCell.Value = "";
                                e.Text = "-";
                            }


                            UpdateNeedSave.Invoke("", e);
                        }

                    }

                    // The click is marked handled whether the dialog was saved or cancelled.
                    e.Handled = true;
                }
            };

            DataGridViewTextBoxCell c = new DataGridViewTextBoxCell();
            c.Value = "";

            // This is the same four-list test as in the handler, so freshly built rows and edited
            // rows show the same text.
            if (mInternal.KnxObjects[i].FilterIDs.Count != 0 || mInternal.KnxObjects[i].OperationIDs.Count != 0 || mExternal.MeObjects[i].FilterIDs.Count != 0 || mExternal.MeObjects[i].OperationIDs.Count != 0)
            {
                c.Value = JalvirixConversion.CreateStringFromConversions(mInternal.KnxObjects[i].FilterIDs, mInternal.KnxObjects[i].OperationIDs, mExternal.MeObjects[i].FilterIDs, mExternal.MeObjects[i].OperationIDs, -1);
                b.Value = QuameTix.Properties.Resources.text_enabled;

            }
            else
                b.Value = "-";

            // The text cell must come before the button cell, because the click handler finds the
            // text cell at the button's column minus one.
            row.Cells.Add(c);
            row.Cells.Add(b);

            if (mInternal.KnxObjects[i].IsVirtual)
            {
                // Virtual objects show their conversion state but cannot open the dialog.
                b.ReadOnly = true;
            }
        }

        public override void UpdateObjectsFromRowInfo(DataGridViewRow oldDataRow, int rowIndex)
        {
            DataGridViewRow dataRow = new DataGridViewRow();

            // Temp - Read old info and get index
            int index = Convert.ToInt32(oldDataRow.Cells[0].Value) - 1;

            // Take internal column and save
            for (int i = 0; i < mInternal.GetInternalCols().Count; i++)
            {
                // Each cell is cloned and then given the old value, so the save methods receive
                // stand-alone cells that do not belong to the grid row.
                DataGridViewCell cellClone = (DataGridViewCell)oldDataRow.Cells[i].Clone();
                cellClone.Value = oldDataRow.Cells[i].Value;
                dataRow.Cells.Add(cellClone);
            }

            mInternal.SaveThisRow(dataRow, index);

            // Take external columns and save
            dataRow = new DataGridViewRow();
            // The external part is the next GetExternalCols().Count cells; for example, with 12
            // internal and 6 external columns, cells 12 to 17 are used and the conversion cells
            // after them are ignored.
            for (int i = mInternal.GetInternalCols().Count; i < (mInternal.GetInternalCols().Count + mExternal.GetExternalCols().Count); i++)
            {
                DataGridViewCell cellClone = (DataGridViewCell)oldDataRow.Cells[i].Clone();
                cellClone.Value = oldDataRow.Cells[i].Value;
                dataRow.Cells.Add(cellClone);
            }

            mExternal.SaveThisRow(dataRow, index);
            // The address store is refreshed from the objects only after both sides have been
            // saved, so it reflects the new values.
            StoreUserAddress(index);
        }

        private void StoreUserAddress(int idxConfig)
        {
            string listeningGA = JalvirixKnx.GetListeningGAString(mInternal.KnxObjects[idxConfig].ListeningGAList);
            string flags = JalvirixKnx.GetFlagsStringFromObject(mInternal.KnxObjects[idxConfig]);
            // UnitID -1 means a group-level signal, which uses GroupID; an indoor unit uses its
            // UnitID; otherwise the unit index is -1.
            int unitIndex = mExternal.MeObjects[idxConfig].UnitID == -1 ? mExternal.MeObjects[idxConfig].GroupID :  // indoor signal
                                                     mExternal.MeObjects[idxConfig].IsIndoorSignal ? mExternal.MeObjects[idxConfig].UnitID : // indoor signal (inside a group)
                                                     -1; // outdoor signal
            // Works together with unitIndex: UnitID 7 with IsIndoorSignal gives unit 7 and outdoor
            // index -1, UnitID 7 without it gives unit -1 and outdoor index 7, and UnitID -1 gives
            // -1 here.
            int ouIndex = mExternal.MeObjects[idxConfig].UnitID == -1 ? -1 : // indoor signal
                                mExternal.MeObjects[idxConfig].IsIndoorSignal ? -1 : mExternal.MeObjects[idxConfig].UnitID; // outdoot signal
            HvacCharacter hvacCharacter = new HvacCharacter()
            {
                Signal = mExternal.MeObjects[idxConfig].SignalSpecIndex,
                HvacUnitIndex = unitIndex,
                OuIndex = ouIndex,
                PortIndex = mExternal.MeObjects[idxConfig].G50ID
            };
         				
            // The item is keyed by the HVAC signal description and carries the sending address,
            // enabled state, listening addresses and flags of the KNX object.
            AddressesStorer.AddItem(hvacCharacter, mInternal.KnxObjects[idxConfig].SendingGA.AddressString ,
                                     mInternal.KnxObjects[idxConfig].Enabled, false, listeningGA, flags);
        }

        public override void DeleteObject(int index)
        {
            // The same index is removed from both lists so that row i still pairs KnxObjects[i]
            // with MeObjects[i].
            mInternal.KnxObjects.RemoveAt(index);
            mExternal.MeObjects.RemoveAt(index);

            // IDs are renumbered to match list positions; deleting index 2 of five objects turns
            // the former IDs 3 and 4 into 2 and 3.
            for (int i = 0; i < mInternal.KnxObjects.Count; i++)
            {
                mInternal.KnxObjects[i].ConfigID = (short)i;
                mInternal.KnxObjects[i].ExternalID = (short)i;
            }
            for (int i = 0; i < mExternal.MeObjects.Count; i++)
            {
                mExternal.MeObjects[i].ConfigID = (short)i;
                mExternal.MeObjects[i].ExternalID = (short)i;
            }
        }

        // Extended rows can not be removed
        public override bool IsRemovableRow(int index)
        {
            return false;
        }

        // Only signals with flags are virtual colored
        public override bool IsVirtualRow(int index)
        {
            if (mInternal.KnxObjects[index].IsVirtual)
            {
                return true;
            }
            return false;
        }

        internal bool IsControl(int index)
        {
            // Any object that is not a status object counts as a control.
            if (!mExternal.MeObjects[index].IsStatus)
                return true;
            return false;
        }

        public override Color GetRowBackColor(int objectIndex)
        {
            // The checks run in order: general rows first, then virtual rows, and only then does
            // the group colour apply.
            if (IsGeneralRow(objectIndex))
            {
                return JalvirixColors.BACK_CELL_GENERAL;
            }
            else if (IsVirtualRow(objectIndex))
            {
                return JalvirixColors.BACK_CELL_VIRTUAL;
            }
            else
            {
                return GetColorTemplate(mExternal.MeObjects[objectIndex].GroupID);
            }
        }

        public override bool IsGeneralRow(int index)
        {
            // A row is general only when it belongs to neither a group nor a unit.
            if (mExternal.MeObjects[index].GroupID == -1 && mExternal.MeObjects[index].UnitID == -1)
                return true;
            return false;
        }

        private Color GetColorTemplate(int groupID)
        {
            // Even group IDs get the plain base colour and odd ones the alternate, so neighbouring
            // groups alternate; -1 % 2 is -1 in C#, so GroupID -1 takes the alternate colour.
            if (groupID % 2 == 0)
            {
                return JalvirixColors.GetBaseColor(5, false);
            }
            else
            {
                return JalvirixColors.GetBaseColor(5, true);
            }
        }

        public override Color GetRowForeColor(int objectIndex)
        {
            // The fore colour follows the enabled state of the ME device that owns the object, not
            // the object's own Enabled flag.
            if (!mExternal.IsEnabledDevice(mExternal.MeObjects[objectIndex]))
            {
                return JalvirixColors.FORE_CELL_DISABLED;
            }
            return Color.Black;
        }

        public override bool CheckProject(ref int firstError, bool isDHCP, out ErrorCheckProject error, out string errorMessage, out bool showWarning, out string warningMessage)
        {
            errorMessage = "";
            showWarning = false;
            warningMessage = "";

            // Check All objects
            if (!mInternal.CheckMinimumObjectEnabled())
            {
                // This check runs first because, as noted, it changes cross references that the
                // later checks see.
                error = ErrorCheckProject.NO_SIGNALS; // ¡¡¡¡ Attention !!!! The knx check of minimum object adds/removes cross references
                return false;
            }
            if (!CheckMEParams())
            {
                error = ErrorCheckProject.GENERAL;
                errorMessage = Protocols.ME.Resources.error_params;
                return false;
            }

            // CheckLicense also fills and clears the enabled-object lists that both license checks
            // read.
            if (!(CheckLicense(out errorMessage)))
            {
                error = ErrorCheckProject.LICENSE;
                return false;
            }

            // The outcome depends on firstError, set by the object checks; when no object fails,
            // errorMessage ends up as "0".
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

        public override void UpdateConversionIndexes()
        {
            // Both sides refresh their conversion indexes against the same shared filter and
            // operation lists.
            mInternal.UpdateConversionIndexes(mFilters, mOperations);
            mExternal.UpdateConversionIndexes(mFilters, mOperations);
        }

        public override Form LoadInternalForm()
        {
            // The base form must be a frmInternalKNX_HVAC, or the cast throws.
            frmInternalKNX_HVAC frmInternalKNX = (frmInternalKNX_HVAC)GetInternalForm();

            frmInternalKNX.UpdateInfo += UpdateInfoInternal;
            // The form is not top-level so that it can be docked and filled inside a host control.
            frmInternalKNX.TopLevel = false;
            frmInternalKNX.AutoScroll = true;   // Activar scroll
            frmInternalKNX.Dock = DockStyle.Fill;

            // Mapping events between controls and object 
            frmInternalKNX.UpdateOpMode += UpdateOpMode;
            frmInternalKNX.UpdateFanSpeed += UpdateFanSpeed;
            frmInternalKNX.UpdateVanePos += UpdateVanePos;
            frmInternalKNX.UpdateTempSensor += UpdateTempSensor;

            // Vane positions are set once, after the events are wired, so handlers are already
            // attached if this raises any.
            frmInternalKNX.SetVanesPosition(true);

            return frmInternalKNX;
        }

        public override Form LoadExternalForm()
        {
            // The base form must be a frmExternalMe, or the cast throws.
            frmExternalMe frmExternal = (frmExternalMe)GetExternalForm();
            // Control form of ME group to intersect with ensure all is valid
            frmExternal.UpdateInfo += this.UpdateInfoExternal;
            frmExternal.ModifyControllerNoUpdate += this.ModifyControllerNoUpdate;
            frmExternal.EnableGroup += this.EnableGroup;
            frmExternal.ModifyGroupUpdate += this.ModifyGroupType;
            frmExternal.ModifyController += this.ModifyController;
            frmExternal.StopUpdate += this.StopUpdate;
            frmExternal.UpdateConsumptionFunction += this.UpdateConsumptionFunction;

            // The URC option is hidden, while adding error signals and consumption are turned on
            // for this project.
            frmExternal.SetURCVisible(false);
            frmExternal.SetAddErrorSignalsEnabled(true);
            frmExternal.SetInternalProtocol(Internal_Protocol.KNX);
            frmExternal.SetConsumptionEnabled(true);

            frmExternal.TopLevel = false;
            frmExternal.AutoScroll = true;  // Activar scroll
            frmExternal.Dock = DockStyle.Fill;

            return frmExternal;
        }

        private bool CheckMEParams()
        {
            return true;
        }

        private string CheckObjects(ref int firstError)
        {
            //Only Check objects enabled
            List<KnxComObject> enabledObjects = mInternal.KnxObjects.Where(x => x.Enabled).ToList();
            for (int i = 0; i < enabledObjects.Count; i++)
            {
                string result = mInternal.CheckProjectObjects(enabledObjects[i], ref firstError);
                // "0" means the object passed; the first other result stops the loop and is
                // returned as the error text.
                if (result != "0")
                {
                    return result;
                }
            }
            return "0";
        }

        public bool CheckLicense(out String errorMessage)
        {
            // Copy objects
            mInternal.EnabledKnxObjects = new List<KnxComObject>();
            mExternal.EnabledMEObjects = new List<MeObject>();

            for (int i = 0; i < mInternal.KnxObjects.Count; i++)
            {
                if (mInternal.KnxObjects[i].Enabled)
                {
                    // Internal objects are copied and numbered by their place in the enabled list;
                    // enabled objects at 0, 3 and 4 get ExternalID 0, 1 and 2. The ME objects are
                    // added as the same references.
                    mInternal.EnabledKnxObjects.Add(new KnxComObject(mInternal.KnxObjects[i]) { ExternalID = (short)mInternal.EnabledKnxObjects.Count });
                    mExternal.EnabledMEObjects.Add(mExternal.MeObjects[i]);
                }
            }

            // The internal license is checked first, and its message is returned if it fails; the
            // lists stay filled on a failed check.
            if (!mInternal.CheckLicense(out errorMessage))
            {
                return false;
            }
            if (!mExternal.CheckLicense(out errorMessage))
            {
                return false;
            }
            // Remove enabled objects to save memory
            mInternal.EnabledKnxObjects.Clear();
            mExternal.EnabledMEObjects.Clear();
            errorMessage = "";

            return true;
        }

        // Empty EndLine, \n\r in Linux and \r in Windows
        // Difference with base class, detecting if id is from internal or external list

        public override void ParseChangeOfValue(string line, ref int id, ref double value, int idProtocol, ref int optParam, ref string stringValue)
        {
            try
            {
                // Up to two trailing line-break characters are removed, one per pass, so "\r\n" is
                // fully stripped.
                if (line.EndsWith("\n") || line.EndsWith("\r"))
                {
                    line = line.Substring(0, line.Length - 1);
                }

                if (line.EndsWith("\n") || line.EndsWith("\r"))
                {
                    line = line.Substring(0, line.Length - 1);
                }

                // Lines starting with "0" belong to the KNX side and all other lines to the ME
                // side; idProtocol, optParam and stringValue are left unchanged.
                if(line.StartsWith("0"))
                    mInternal.ParseInternalChangeOfValue(line, ref value, ref id);
                else
                    mExternal.ParseExternalChangeOfValue(line, ref value, ref id, true);
            }
            catch (Exception ex)
            {
                SessionLog.WriteError("ParseChangeOfValue " + line + ": ", ex);
                // On any parse failure, id and value are both set to -1 for the caller to detect.
                id = -1;
                value = -1;
            }
        }

        public override string CreateUpdateValueLine(string value, int rowIndex, int columnIndex, int cfgId, string priority = "16")
        {
            string line = "";
            try
            {
                // Column 1 selects the KNX object and any other column the ME object; rowIndex is
                // passed only to the internal side and priority is not used.
                if (columnIndex == 1) // internalobject
                {
                    line = mInternal.CreateInternalUpdateValueLine(value, cfgId, rowIndex);
                }
                else //external object
                {
                    line = mExternal.CreateExternalUpdateValueLine(value, cfgId);
                }
                return line;
            }
            catch (Exception ex)
            {
                // Failures are logged, and the empty string returned tells the caller there is no
                // line to send.
                SessionLog.WriteError("Unable to CreateUpdateValueLine: " + ex.Message, 0);
                return "";
            }
        }

        public override string CreateAskValueLine(int columnIndex, int objConfigID)
        {
            try
            {
                string line = "";
                if (columnIndex == 1) // internal object
                {
                    line = mInternal.CreateInternalAskValueLine(objConfigID);
                }
                else // external object
                {
                    line = mExternal.CreateExternalAskValueLine(objConfigID);
                }
                return line;
            }
            catch (Exception ex)
            {
                SessionLog.WriteError("Unable to CreateAskValueLine: " + ex.Message, 0);
                return "";
            }
        }

        public override string[] CreateAskValueLines(int objConfigID)
        {
            try
            {
                // The internal line comes first and the external line second; if either throws,
                // both come back empty.
                return new string[] { mInternal.CreateInternalAskValueLine(objConfigID), mExternal.CreateExternalAskValueLine(objConfigID) };
            }
            catch (Exception ex)
            {
                string[] lines = new string[] { "", "" };
                SessionLog.WriteError("Unable to CreateAskValueLine: " + ex.Message, 0);
                return lines;
            }
        }

        internal override bool ReplaceObjectsFromExcel(List<DataGridViewRow> excelRows, out int firstError)
        {
            firstError = -1;
            try
            {
                List<KnxComObject> internalObjects = new List<KnxComObject>();
                List<MeObject> externalObjects = new List<MeObject>();
                for (int i = 0; i < excelRows.Count; i++)
                {
                    // The internal object is read from column 0 and the external object from the
                    // column just after the internal block; the current list counts are passed
                    // along to each extractor.
                    internalObjects.Add(mInternal.ExtractObjectInfoFromRow(excelRows[i], 0, mInternal.KnxObjects.Count, false));
                    externalObjects.Add(mExternal.ExtractObjectInfoFromRow(excelRows[i], mInternal.ColumnsCount, mExternal.MeObjects.Count, false));
                }

                // The extracted lists are passed on to RestoreUserConfig, and the grid is then
                // rebuilt from the result.
                RestoreUserConfig(internalObjects, externalObjects);

                UpdateSignalsGridView.Invoke("", new EventArgs());
            }
            catch (Exception ex)
            {
                // A failure leaves firstError at -1 and returns false.
                SessionLog.WriteError("PopulateProjectFromDataGridView", ex);
                return false;
            }
            return true;
        }

        public override RowValidation CheckExcelRowIntegrity(DataGridViewRow row, out string errorMessage)
        {
            RowValidation valid;

            DataGridViewRow dataRow = new DataGridViewRow();

            // Take internal column and save
            for (int i = 0; i < mInternal.GetInternalCols().Count; i++)
            {
                DataGridViewCell cellClone = (DataGridViewCell)row.Cells[i].Clone();
                cellClone.Value = row.Cells[i].Value;
                dataRow.Cells.Add(cellClone);
                // Cells are made editable so that the validator is not held back by read-only
                // flags copied from the grid.
                cellClone.ReadOnly = false;
            }

            valid = mInternal.CheckThisExcelRow(dataRow, out errorMessage);

            // The external part and conversions are checked only if the internal part is not an
            // ERROR.
            if (valid != RowValidation.ERROR)
            {
                dataRow = new DataGridViewRow();

                for (int i = mInternal.GetInternalCols().Count; i < (mExternal.GetExternalCols().Count + mInternal.GetInternalCols().Count); i++)
                {
                    DataGridViewCell cellClone = (DataGridViewCell)row.Cells[i].Clone();
                    cellClone.Value = row.Cells[i].Value;
                    dataRow.Cells.Add(cellClone);
                    cellClone.ReadOnly = false;
                }
                // Add conversions columns
                DataGridViewCell cell = (DataGridViewCell)row.Cells[(mExternal.GetExternalCols().Count + mInternal.GetInternalCols().Count)].Clone();
                cell.Value = row.Cells[(mExternal.GetExternalCols().Count + mInternal.GetInternalCols().Count)].Value;
                dataRow.Cells.Add(cell);
                cell.ReadOnly = false;
                cell = (DataGridViewCell)row.Cells[(mExternal.GetExternalCols().Count + mInternal.GetInternalCols().Count + 1)].Clone();
                cell.Value = row.Cells[(mExternal.GetExternalCols().Count + mInternal.GetInternalCols().Count + 1)].Value;
                dataRow.Cells.Add(cell);
                cell.ReadOnly = false;

                RowValidation valid2 = mExternal.CheckThisExcelRow(dataRow, out string externalErrorMessage);

                // RowValidation values are compared by size, and the larger result wins and brings
                // its own message.
                if (valid2 > valid)
                {
                    errorMessage = externalErrorMessage;
                    return valid2;
                }

                // Check conversions values
                RowValidation convValidation = CheckConversionRowIntegrity(row, null);
                // When the conversion result is larger it is returned, but errorMessage still
                // holds the internal validator's text.
                if (convValidation > valid2)
                {
                    return convValidation;
                }
            }

            return valid;
        }

        #region Events

        private void UpdateInfoInternal(Object sender, EventArgs e)
        {
            Control c = (Control)sender;
            bool hasChanged = false;

            // Only the physical-address box and the extended-address checkbox are handled; other
            // controls are ignored.
            switch (c.Name)
            {
                case "tb_physicalAddress":
                    int result = JalvirixKnx.ConvertStringToPhysicalKNXAddress(c.Text);
                    if (mInternal.PhysicalAddress != result)
                    {
                        hasChanged = true;
                    }
                    // The value is stored even when unchanged, but a save is requested only if it
                    // differs.
                    mInternal.PhysicalAddress = result;
                    break;
                case "cb_useExtAddresses":
                    CheckBox c2 = (CheckBox)c;
                    if (mInternal.UseExtendedAddresses != c2.Checked)
                    {
                        hasChanged = true;
                    }
                    mInternal.UseExtendedAddresses = c2.Checked;
                    break;
            }
            if (hasChanged)
            {
                UpdateNeedSave.Invoke(sender, e);
            }
        }

        private void UpdateInfoExternal(Object sender, EventArgs e)
        {
            bool hasChanged = false;
            // The external side decides whether anything changed, through the ref flag.
            mExternal.UpdateInfoExternal(sender, e, ref hasChanged);
            if (hasChanged)
            {
                UpdateNeedSave.Invoke(sender, e);
            }
        }

        private void StopUpdate(Object sender, EventArgs e)
        {
            StopUpdateSignalsGridView("", e);
        }

        private void UpdateConsumptionFunction(Object sender, EventArgs e)
        {
            ConsumptionFunction newConsumption = (ConsumptionFunction)sender;

            // The differences are measured before the replacement, since afterwards the old
            // settings are gone.
            var neededToRestore = (mExternal.ConsumptionFunc.Enabled != newConsumption.Enabled) ||
                                  (mExternal.ConsumptionFunc.SignalMode != newConsumption.SignalMode) ||
                                  (mExternal.ConsumptionFunc.Units != newConsumption.Units);

            mExternal.ConsumptionFunc = new ConsumptionFunction((ConsumptionFunction)sender);

            // Only changes to Enabled, SignalMode or Units rebuild the signals; other changes are
            // just stored and marked as needing a save.
            if (neededToRestore) InitializeAndRestore();

            UpdateNeedSave.Invoke("", e);
        }

        #endregion

        #region Callbacks

        // Event controller group of one controller or two controllers
        private void EnableGroup(Object sender, EventArgs e)
        {
            // The mutex shared with PopulateSignalsGridView keeps grid building out while signals
            // are created or deleted.
            enableGroupsMutex.WaitOne();
            MyEventArgs myArgs = (MyEventArgs)e;
            // Args hold the controller index, the 0-based group index and whether to save and
            // refresh afterwards.
            int nC = (int)myArgs.Args[0];
            int nG = (int)myArgs.Args[1];
            bool needUpdate = (bool)myArgs.Args[2];
            MeController newC = new MeController((MeController)sender);
            // The stored controller is replaced by a copy of the sender.
            mExternal.G50List[nC] = newC;

            if (newC.Groups[nG].Enabled == true)
            {
                int id;
                // Signals for the first controller start at id 0, while any other controller's
                // signals start after all existing ME objects.
                if (nC == 0)
                {
                    id = 0;
                }
                else
                {
                    id = mExternal.MeObjects.Count;
                }
                CreateControllerSignals(newC, id);
                // Group numbers are 1-based here, so group index 0 is created as group 1.
                CreateGroupSignals(newC, nC, nG + 1);
                // Error signals are created only if this controller has no unit-level objects yet,
                // which keeps repeated enables from adding them again.
                if (newC.AddErrorSignals && mExternal.MeObjects.Where(x => x.G50ID == newC.Index && x.UnitID != -1).ToList().Count == 0)
                    CreateErrorSignals(newC, nC);
            }
            else
            {
                // Group signals are deleted before the controller's own signals.
                DeleteGroupSignals(newC, nG + 1);
                DeleteControllerSignals(newC);
            }
            // The lock is released before the save and refresh events are raised, so those
            // handlers run without this method holding it.
            enableGroupsMutex.ReleaseMutex();
            if (needUpdate)
            {
                UpdateNeedSave.Invoke("", e);
                UpdateSignalsGridView.Invoke("", e);
            }

        }

        private void SaveMetersConfig(Object sender, EventArgs e)
        {

        }

        private int CalculteIdToInsert(int selectedController, int selectedGroup)
        {
            // Takes the highest ConfigID among this controller's group-level objects in lower
            // groups and adds one; IDs 4 and 9 in groups 1 and 2 give 10 for group 3. If no such
            // object exists, First throws InvalidOperationException.
            return mExternal.MeObjects.Where(x => x.G50ID == selectedController && x.GroupID < selectedGroup && x.UnitID == -1).OrderByDescending(x => x.ConfigID).ToList().First().ConfigID + 1;
        }
        #endregion
    }
}
