/*
 * Builds the runtime tables for a gateway that pairs BACnet server objects with DALI objects and a
 * third set of Modbus objects, and handles grid editing and license limits for those signals.
 * BacObjects and DlObjects are parallel lists, where index i on each side is one signal.
 * PreXBLActionsWithExtra filters them into enabled lists and creates a Modbus object for each
 * enabled pair. It then builds conversions, sorts the lists, and creates link items that
 * cross-reference the three sides by ConfigID. Grid methods split a row into internal then
 * external column slices, pass each slice to that protocol's check or save, and copy the results
 * back.
 */
using QuameTix.Protocols.BAC.Internal;
using QuameTix.Protocols.DALI.External;
using QuameTix.Protocols.MB;
using QuameTix.Protocols.MB.Internal;
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;

namespace QuameTix.Projects
{
    public partial class JalvirixProjectBacnetDali_RT : IntesisProject
    {
        #region VIRTUAL METHODS WPF PROJECTS XML
        /// <summary>
        /// This methos is called from IntesisProject.cs before Pre XBL actions.
        /// It must initialize the variable declared in the abstract project class
        /// </summary>
        public void PreXBLActionsWithExtra()
        {
            //declaring variables
            ProjectLinkTable = new LinkTable();
            // Every enabled list is recreated here, so a repeated call starts from empty lists
            // instead of appending to a previous run's objects.
            mInternal.EnabledBacObjects = new List<Protocols.BAC.BACNetSrvObject>();
            mExternal.EnabledDlbjects = new List<Protocols.DALI.DaliObject>();
            mExternal.EnabledDLECG = new List<List<Protocols.DALI.DaliEcg>>();
            mInternal.ErrorSignals = new List<Protocols.BAC.BACNetSrvObject>();
            mExternal.EnabledInstances = new List<List<Protocols.DALI.Inputs.DaliInstance>>();
            mExternal.EnabledAreas = new List<List<Protocols.DALI.External.DaliArea>>();

            mExtraMBS.MbsObjects = new List<Protocols.MB.MbsObject>();
            mExtraMBS.EnabledMbsObjects = new List<Protocols.MB.MbsObject>();

            /*Running all the objects if the object is active and the DALI object is valid are stored in the enabled lists*/
            int indx = 0;
            // Because the lists are parallel, DlObjects is read with the BacObjects index; a
            // DlObjects list shorter than BacObjects throws here.
            for (int i = 0; i < mInternal.BacObjects.Count; i++)
            {
                if (mInternal.BacObjects[i].Active && mExternal.IsValidDevice(mExternal.DlObjects[i]))
                {
                    // Each enabled BACnet object gets its position in the enabled list as
                    // ExternalID (0, 1, 2, ...), taken before any sorting.
                    mInternal.EnabledBacObjects.Add(new Protocols.BAC.BACNetSrvObject(mInternal.BacObjects[i]) { ExternalID = mInternal.EnabledBacObjects.Count });
                    mExternal.EnabledDlbjects.Add(new Protocols.DALI.DaliObject(mExternal.DlObjects[i]));

                    // indx is the Modbus position passed to CreateMBSObjectExtra; it advances by 2
                    // when FormatExtra is 1 and by 1 otherwise. Example: three enabled signals
                    // with FormatExtra 1 receive 0, 2 and 4, and with any other format they
                    // receive 0, 1 and 2.
                    MbsObject mbsobj = mExtraMBS.CreateMBSObjectExtra(mInternal.BacObjects[i], indx);// Create the MODBUS object
                    mExtraMBS.EnabledMbsObjects.Add(mbsobj);
                    if (mExtraMBS.FormatExtra == 1)
                    {
                        indx++;
                    }
                    indx++;
                }
            }

            // Runs once the enabled lists are filled; the internal and external sides both add to
            // the one ActiveConversions list.
            CreateConversionsTable();

            // BACnet and Modbus objects are still paired by position here because neither list has
            // been sorted yet. Moving the OrderBy calls above this loop would give Modbus objects
            // the wrong ConversionID.
            for (int i = 0; i < mInternal.EnabledBacObjects.Count; i++)
            {
                mExtraMBS.EnabledMbsObjects[i].ConversionID = mInternal.EnabledBacObjects[i].ConversionID;
            }

            // After this sort, ExternalID no longer equals list position, so every later
            // cross-reference searches by ConfigID instead of by index.
            mInternal.EnabledBacObjects = mInternal.EnabledBacObjects.OrderBy(x => x.ObjectID).ToList();

            mInternal.FillBacOnbjectAuxTable();

            mExternal.MountEnabledECGArray();
            mExternal.MountEnabledAreasArray();

            // OrderBy is a stable sort, so these two calls order by Address with Bit as the
            // tie-breaker. Example: (5,1), (3,0), (5,0) becomes (3,0), (5,0), (5,1).
            mExtraMBS.EnabledMbsObjects = mExtraMBS.EnabledMbsObjects.OrderBy(x => x.Bit).ToList();
            mExtraMBS.EnabledMbsObjects = mExtraMBS.EnabledMbsObjects.OrderBy(x => x.Address).ToList();

            // CreateLinkTables clears ProjectLinkTable and replaces each enabled object's
            // ExternalID with a new link-item ID. The loops below therefore read link-item IDs,
            // not the positions set earlier.
            CreateLinkTables();

            /*Creating linktable*/
            /*Objects configid -linktable- enabledobject externalid*/
            for (int i = 0, index; i < mInternal.EnabledBacObjects.Count; i++)
            {
                // FindIndex returns -1 when no DALI object has this ConfigID, and indexing with -1
                // throws. Every enabled BACnet object therefore needs a DALI partner and a Modbus
                // partner with the same ConfigID.
                index = mExternal.EnabledDlbjects.FindIndex(x => x.ConfigID == mInternal.EnabledBacObjects[i].ConfigID);
                int externalId = mExternal.EnabledDlbjects[index].ExternalID;
                // Pairs the DALI object's link-item ID with i, the BACnet object's position in the
                // ObjectID-sorted list.
                ProjectLinkTable.UpdateLinkTable(externalId, i);

                index = mExtraMBS.EnabledMbsObjects.FindIndex(x => x.ConfigID == mInternal.EnabledBacObjects[i].ConfigID);
                externalId = mExtraMBS.EnabledMbsObjects[index].ExternalID;
                ProjectLinkTable.UpdateLinkTable(externalId, i);
            }

            /*DALI objects, need to generate external address*/
            for (int i = 0, index; i < mExternal.EnabledDlbjects.Count; i++)
            {
                Protocols.DALI.DaliObject objDali = mExternal.EnabledDlbjects[i];
                // The DALI address value comes from the object and from the ChannelID of the port
                // at its PortIndex, so PortIndex must be a valid index into PortsList here.
                int externalIdDali = Protocols.DALI.JalvirixDali.ConstructDaliExternalID(objDali, mExternal.PortsList[objDali.PortIndex].ChannelID);
                index = mInternal.EnabledBacObjects.FindIndex(x => x.ConfigID == mExternal.EnabledDlbjects[i].ConfigID);
                int externalId = mInternal.EnabledBacObjects[index].ExternalID;
                // The BACnet partner's link-item ID is passed unchanged, while the Modbus partner
                // below is passed with +1.
                ProjectLinkTable.UpdateLinkTable(externalId, externalIdDali);

                index = mExtraMBS.EnabledMbsObjects.FindIndex(x => x.ConfigID == mExternal.EnabledDlbjects[i].ConfigID);
                externalId = mExtraMBS.EnabledMbsObjects[index].ExternalID;
                ProjectLinkTable.UpdateLinkTable(externalId + 1, externalIdDali);
            }

            // Each Modbus object is registered against both partners, with both link-item IDs
            // offset by one and paired with i, its position in the Address-sorted list.
            for (int i = 0, index; i < mExtraMBS.EnabledMbsObjects.Count; i++)
            {
                index = mInternal.EnabledBacObjects.FindIndex(x => x.ConfigID == mExtraMBS.EnabledMbsObjects[i].ConfigID);
                int externalIdMbs = mInternal.EnabledBacObjects[index].ExternalID;
                ProjectLinkTable.UpdateLinkTable(externalIdMbs + 1, i);

                index = mExternal.EnabledDlbjects.FindIndex(x => x.ConfigID == mExtraMBS.EnabledMbsObjects[i].ConfigID);
                externalIdMbs = mExternal.EnabledDlbjects[index].ExternalID;
                ProjectLinkTable.UpdateLinkTable(externalIdMbs + 1, i);
            }

            // The generator is reset to 0 before the alarm/fault tables and state tables are
            // built.
            mInternal.ProcIdGenerator = 0;
            mInternal.CreateAlarmFaultTables();
            mInternal.CreateStatesTable();
        }
        #endregion

        #region VIRTUAL METHODS WPF XML


        /// <summary>
        /// Function that create the internal and external information tables
        /// </summary>
        private void CreateLinkTables()
        {
            /*clear the table in order to have it clear it there is something*/
            ProjectLinkTable.ClearTable();

            // For each BACnet object, two link items are created from the object's current
            // ExternalID. The first uses argument 1 and the object's ConversionID, and the second
            // uses argument 2, conversion 255 and true. Only the first item's returned ID becomes
            // the new ExternalID.
            for (int i = 0; i < mInternal.EnabledBacObjects.Count; i++)
            {
                // A new object is built from the entry, changed and written back at index i, so
                // the enabled list holds the updated object.
                Protocols.BAC.BACNetSrvObject objBAC = new Protocols.BAC.BACNetSrvObject(mInternal.EnabledBacObjects[i]);
                /*Set them to use linktable*/
                objBAC.UseLinkTables = true;
                int externalIDNLink = ProjectLinkTable.CreateNewLinkItem(1, objBAC.ExternalID, objBAC.ConversionID, false);
                ProjectLinkTable.CreateNewLinkItem(2, objBAC.ExternalID, 255, true);
                objBAC.ExternalID = externalIDNLink;

                //Create the new LinkTable dispite of the active state
                mInternal.EnabledBacObjects[i] = objBAC;
            }

            for (int i = 0; i < mExternal.EnabledDlbjects.Count; i++)
            {
                //Get the linktable value from DALIISEGCABLE objects or create a new one
                Protocols.DALI.DaliObject objDALI = new Protocols.DALI.DaliObject(mExternal.EnabledDlbjects[i]);
                int idLinkTableDALI;
                // Push-button instances get shared link handling, but only when the port,
                // input-device and instance indexes are all set (not -1) and the object is not yet
                // linked. Short-circuit && runs these checks before EnabledInstances is indexed.
                // That list must hold an entry for the port and instance, or the indexer throws.
                if (objDALI.PortIndex != -1 && objDALI.InputDeviceIndex != -1 && objDALI.InstanceIndex != -1 && !objDALI.UseLinkTable && mExternal.EnabledInstances[objDALI.PortIndex][objDALI.InstanceIndex].Type == Protocols.DALI.Inputs.DaliInstanceType.PUSH_BUTTONS)
                {
                    /*Filtering by port, devideIndex, instanceidx and getting only the status ones*/
                    List<Protocols.DALI.DaliObject> ObjInst = mExternal.EnabledDlbjects.Where(x => x.IsStatus && x.PortIndex == objDALI.PortIndex && x.InputDeviceIndex == objDALI.InputDeviceIndex && x.InstanceIndex == objDALI.InstanceIndex).ToList();
                    // Status objects that share this port, input device and instance are grouped
                    // by SignalIndex, and each distinct SignalIndex is tested separately.
                    foreach (int SignalIndex in (ObjInst.Select(x => x.SignalIndex)).Distinct().ToList())
                    {
                        // A group qualifies only when more than one status object shares the
                        // SignalIndex, the index is not -1, and the current object is in the
                        // group. Example: for group A, B, C, lastSigIndx is false for B and true
                        // for C.
                        List<Protocols.DALI.DaliObject> sigIndx = ObjInst.Where(x => x.SignalIndex == SignalIndex && x.IsStatus && x.SignalIndex != -1).ToList();
                        //If theres more than 1 DaliDSI object with the same instance identifier
                        if (sigIndx.Count > 1 && sigIndx.Exists(x => x.ConfigID == objDALI.ConfigID))
                        {
                            //Check if its the last
                            bool lastSigIndx = ((sigIndx[sigIndx.Count - 1].ConfigID == objDALI.ConfigID));
                            // Setting the flag here keeps the generic block below from creating a
                            // second pair of link items for this object.
                            objDALI.UseLinkTable = true;
                            //Get the Link table value assigning this first object as the master one
                            idLinkTableDALI = ProjectLinkTable.CreateNewLinkItem(0, objDALI.ExternalID, objDALI.ConversionID, false);
                            // In a push-button group, the second item's last argument is true only
                            // for the group's last object, whereas the generic path always passes
                            // true.
                            ProjectLinkTable.CreateNewLinkItem(2, objDALI.ExternalID, objDALI.ConversionID, lastSigIndx);
                            objDALI.ExternalID = idLinkTableDALI;

                            // After the link items have taken the original conversion, the
                            // object's own ConversionID becomes 255. The generic path below leaves
                            // it unchanged.
                            objDALI.ConversionID = 255;
                            //Create the new LinkTable dispite of the active state
                            mExternal.EnabledDlbjects[i] = objDALI;
                        }
                    }
                }
                // This block links any object the group case did not handle. An object whose
                // UseLinkTable was already true on entry skips both blocks and keeps its
                // ExternalID.
                if (!objDALI.UseLinkTable)
                {
                    objDALI.UseLinkTable = true;
                    idLinkTableDALI = ProjectLinkTable.CreateNewLinkItem(0, objDALI.ExternalID, objDALI.ConversionID, false);
                    ProjectLinkTable.CreateNewLinkItem(2, objDALI.ExternalID, objDALI.ConversionID, true);
                    objDALI.ExternalID = idLinkTableDALI;

                    //Create the new LinkTable dispite of the active state
                    mExternal.EnabledDlbjects[i] = objDALI;
                }
            }

            // For each Modbus object, the first item uses argument 0 with conversion 255 and the
            // second uses argument 1 with the object's ConversionID. This is the reverse of the
            // BACnet pattern.
            for (int i = 0; i < mExtraMBS.EnabledMbsObjects.Count; i++)
            {
                MbsObject objMBS = new MbsObject(mExtraMBS.EnabledMbsObjects[i]);
                /*Set them to use linktable*/
                objMBS.UseLinkTables = true;
                int externalIDMBS = ProjectLinkTable.CreateNewLinkItem(0, objMBS.ExternalID, 255, false);
                ProjectLinkTable.CreateNewLinkItem(1, objMBS.ExternalID, objMBS.ConversionID, true);
                objMBS.ExternalID = externalIDMBS;
                mExtraMBS.EnabledMbsObjects[i] = objMBS;
            }
        }

        /// <summary>
        /// Resets ActiveConversions so both protocol sides fill it with the shared filters and
        /// operations. An exception is logged and swallowed, so the caller continues with whatever
        /// had been added before the failure.
        /// </summary>
        private void CreateConversionsTable()
        {
            try
            {
                ActiveConversions = new List<Conversion>();

                ActiveMappings = this.mRemappings;
                mInternal.CreateConversionsTable(mFilters, mOperations, ActiveConversions);

                mExternal.CreateConversionsTable(mFilters, mOperations, ActiveConversions);

            }
            catch (Exception ex)
            {
                SessionLog.WriteError(ex);
            }
        }


        /// <summary>
        /// This methods is called from IntesisProject.cs just before XBL to protocol conversions.
        /// At this point, all the main variables (BacObjects, DlObjects,...) are updated from the gridview
        /// </summary>
        /// <returns>True if pre-xbl actions are performed correctly and the program can continue with the XBL methods, 
        /// false if there are errors and the program need to stop</returns>
        public override bool PostXBLActions(out string messageError)
        {
            // No post-XBL checks are made; the method succeeds with an empty message.
            messageError = "";
            return true;
        }


        /// <summary>
        /// This methos is called from IntesisProject.cs after Post XBL actions
        /// </summary>
        public override bool CheckProjectAfterXblActions(out string messageError)
        {
            // && short-circuits. When the internal check fails, the external one is skipped and
            // messageError keeps the internal text; otherwise the external check overwrites
            // messageError.
            if (mInternal.CheckObjectsAfterXblActions(out messageError) && mExternal.CheckObjectsAfterXblActions(out messageError))
                return true;
            return false;
        }


        #endregion

        #region VIRTUAL METHODS - XBL CONFIG
        /// <summary>
        /// This methos is called from IntesisProject.cs before calling xbl to protocol conversions.
        /// When we have loaded the xbl file, we need to convert the xbl info to known variables
        /// (port parameters, BACNet parameters,...)
        /// </summary>
        /// <param name="xblInfo">xbl interpretation of the current file in a list format</param>
        /// <returns>True if pre-xbl actions are performed correctly and the program can continue with the XBL methods, 
        /// false if there are errors and the program need to stop</returns>
        public override bool UpdateProjectParametersFromXBL(List<XblElement> xblInfo)
        {
            try
            {
                // BACnet parameters are read from the third element cast to XblNode. A shorter
                // list or another element type throws, and the exception is logged and reported as
                // false.
                mInternal.UpdateBACNetParametersFromXBL((XblNode)xblInfo[2]);
            }
            catch (Exception ex)
            {
                SessionLog.WriteError(ex);
                return false;
            }
            return true;
        }
        #endregion

        #region VIRTUAL METHODS - FROM PROJECT CONTROL LICENSE

        public override void UpdateProjectLicense(string appLicense)
        {
            // The license code sets the BACnet object limit. -1 and SIG_BAC_COLOUR_ARC_LEVEL give
            // 8668. SIG_BAC_DALI_LED_REFRUNNING and any other number give 4334. Text that is not a
            // number gives 8668.
            if (Int32.TryParse(appLicense, out int license))
            {
                switch (license)
                {
                    case -1:
                        mInternal.MaxObjects = 8668;
                        break;
                    case SIG_BAC_DALI_LED_REFRUNNING:
                        mInternal.MaxObjects = 4334;
                        break;
                    case SIG_BAC_COLOUR_ARC_LEVEL:
                        mInternal.MaxObjects = 8668;
                        break;
                    default:
                        mInternal.MaxObjects = 4334;
                        break;
                }
            }
            else
            {
                mInternal.MaxObjects = 8668;
            }
            // When parsing fails, TryParse leaves license at 0, so the external side receives 0.
            mExternal.UpdateProjectLicense(license);
        }
        public override int GetMaxLicense()
        {
            // A single DALI port maps to SIG_BAC_DALI_LED_REFRUNNING; any other port count,
            // including zero, maps to SIG_BAC_COLOUR_ARC_LEVEL.
            if (mExternal.PortsList.Count == 1)
                return SIG_BAC_DALI_LED_REFRUNNING;
            else
                return SIG_BAC_COLOUR_ARC_LEVEL;
        }

        public override int GetActiveSignals()
        {
            int activeSignals = 0;
            // A signal counts when its BACnet object is active and its DALI partner passes
            // IsEnabledDevice, not the IsValidDevice test used to build the enabled lists.
            for (int i = 0; i < mInternal.BacObjects.Count; i++)
            {
                if (mInternal.BacObjects[i].Active && mExternal.IsEnabledDevice(mExternal.DlObjects[i]))
                {
                    activeSignals++;
                }
            }
            return activeSignals;
        }
        public override int GetMaxSignals()
        {
            return mInternal.MaxObjects;
        }
        public override int GetMaxSignalsDisconnected()
        {
            // This limit is fixed at 10000 and does not depend on the license.
            return 10000;
        }
        internal static string GetLicenseComment(string appLicense)
        {
            // Unlike the TryParse in UpdateProjectLicense, Convert.ToInt32 throws FormatException
            // for text that is not a number, and it returns 0 for null.
            switch (Convert.ToInt32(appLicense))
            {
                case SIG_BAC_DALI_LED_REFRUNNING:
                    return "Channel A";
                case SIG_BAC_COLOUR_ARC_LEVEL:
                    return "Channel A + Channel B";
                default:
                    return "-";
            }
        }

        #endregion

        #region VIRTUAL METHODS PROTOCOLS

        public override DataGridViewRow CheckThisRow(DataGridViewRow oldDataRow, ref bool isCorrect, int indexChanged)
        {
            // prevRow refers to the same row as oldDataRow, so checked values and ReadOnly flags
            // are written straight back into the caller's row.
            DataGridViewRow prevRow = oldDataRow;
            DataGridViewRow row_internal = new DataGridViewRow();

            //Define R/W to all cells
            for (int i = 0; i < mInternal.GetInternalCols().Count; i++)
            {
                // Cells are made writable first, so that the protocol check alone decides which
                // clones end up read-only.
                oldDataRow.Cells[i].ReadOnly = false;
                // DataGridViewCell.Clone does not copy Value, so the value is assigned explicitly.
                DataGridViewCell cell = (DataGridViewCell)oldDataRow.Cells[i].Clone();
                cell.Value = oldDataRow.Cells[i].Value;
                row_internal.Cells.Add(cell);
                cell.ReadOnly = false;
            }
            // The internal slice holds cells 0 to internal count minus 1, and indexChanged is
            // passed unchanged.
            row_internal = mInternal.CheckThisRow(row_internal, indexChanged, ref isCorrect);
            // On failure, null is returned and oldDataRow keeps the writable flags set by the loop
            // above.
            if(!isCorrect)
                return null;
            for (int i = 0; i < mInternal.GetInternalCols().Count; i++)
            {
                prevRow.Cells[i].Value = row_internal.Cells[i].Value;
                prevRow.Cells[i].ReadOnly = row_internal.Cells[i].ReadOnly;
            }

            row_internal = new DataGridViewRow();
            // The external slice is rebased to start at 0. Example: with 10 internal and 6
            // external columns, cells 10 to 15 become cells 0 to 5, and indexChanged 12 becomes 2.
            for (int i = mInternal.GetInternalCols().Count; i < mExternal.GetExternalCols().Count + mInternal.GetInternalCols().Count; i++)
            {
                oldDataRow.Cells[i].ReadOnly = false;
                DataGridViewCell cell = (DataGridViewCell)oldDataRow.Cells[i].Clone();
                cell.Value = oldDataRow.Cells[i].Value;
                row_internal.Cells.Add(cell);
                cell.ReadOnly = false;
            }
            row_internal = mExternal.CheckThisRow(row_internal, indexChanged - mInternal.GetInternalCols().Count, ref isCorrect);
            if (!isCorrect)
                return null;

            for (int i = mInternal.GetInternalCols().Count; i < mExternal.GetExternalCols().Count + mInternal.GetInternalCols().Count; i++)
            {
                // Maps each checked external cell back by adding the internal column count.
                prevRow.Cells[i].Value = row_internal.Cells[i - mInternal.GetInternalCols().Count].Value;
                prevRow.Cells[i].ReadOnly = row_internal.Cells[i - mInternal.GetInternalCols().Count].ReadOnly;
            }
            // Row-specific locks run last, so they override any ReadOnly flags the protocol checks
            // produced.
            prevRow = CheckThisRowSpecific(prevRow, indexChanged);
            return prevRow;
        }

        private void UpdateSignals(object sender, EventArgs e)
        {
            //Update the gridview info
            UpdateSignalsGridView("", e);
        }
        private void UpdateThisSignal(object sender, EventArgs e)
        {
            // The sender must be a CellModificationModel, or the cast throws InvalidCastException.
            CellModificationModel cmm = (CellModificationModel)sender;
            //Update the gridview info
            UpdateThisSignalGridView(cmm, e);
        }
        private void UpdateNeedSaveProtocol(object sender, EventArgs e)
        {
            //Update the gridview info
            UpdateNeedSave("", e);
        }
        public override DataGridViewRow CheckThisRowSpecific(DataGridViewRow dataGridViewRow, int indexChanged, int rowIndex = -1)
        {
            // These columns are locked whatever column changed. External columns are addressed by
            // adding mInternal.ColumnsCount to the external column constant.
            dataGridViewRow.Cells[mInternal.COL_CONFIGID].ReadOnly = true;
            dataGridViewRow.Cells[mInternal.COL_DESCRIPTION].ReadOnly = true;
            dataGridViewRow.Cells[mInternal.COL_BACNAME].ReadOnly = true;
            dataGridViewRow.Cells[mInternal.COL_BACTYPE].ReadOnly = true;
            dataGridViewRow.Cells[mInternal.COL_BACID].ReadOnly = true;
            dataGridViewRow.Cells[mInternal.COL_UNITS].ReadOnly = true;
            dataGridViewRow.Cells[mInternal.COL_MAPVALUE].ReadOnly = true;
            dataGridViewRow.Cells[mInternal.COL_NUMSTATES].ReadOnly = true;
            dataGridViewRow.Cells[mInternal.ColumnsCount + mExternal.COL_INDEX].ReadOnly = true; // Dali Index
            dataGridViewRow.Cells[mInternal.ColumnsCount + mExternal.COL_ECG].ReadOnly = true;// Dali ECG
            dataGridViewRow.Cells[mInternal.ColumnsCount + mExternal.COL_TRIGPOLL].ReadOnly = true;

            return dataGridViewRow;
        }

        public override bool PopulateSignalsGridView(out List<DataGridViewRow> rows, out string errorMessage)
        {
            List<DataGridViewRow> dataGridViewRows = new List<DataGridViewRow>();
            try
            {
                // One row is built per BacObjects index: internal cells, then external cells, then
                // two conversion cells when conversions are enabled.
                for (int i = 0; i < mInternal.BacObjects.Count; i++)
                {
                    DataGridViewRow row = new DataGridViewRow();
                    mInternal.PopulateRow(ref row, i, null, false, false, "");
                    mExternal.PopulateRow(ref row, i);
                    if (ConversionsEnabled())
                    {
                        PopulateExtraParameters(ref row, i);
                    }

                    Color ForeColor;
                    if (!mExternal.IsEnabledDevice(mExternal.DlObjects[i]))
                    {
                        ForeColor = JalvirixColors.FORE_CELL_DISABLED;
                    }
                    else
                    {
                        ForeColor = JalvirixColors.FORE_CELL_ENABLED;
                    }
                    foreach (DataGridViewCell cell in row.Cells)
                    {
                        // Back colour priority is general, then virtual, then the boolean in cell
                        // 1. A row matching none of these keeps its default style, while the fore
                        // colour always reflects the DALI device state.
                        if (mInternal.BacObjects[i].IsGeneral)
                        {
                            cell.Style.BackColor = JalvirixColors.BACK_CELL_GENERAL;
                        }
                        else if (mInternal.BacObjects[i].IsVirtual)
                        {
                            cell.Style.BackColor = JalvirixColors.BACK_CELL_VIRTUAL;
                        }
                        else if (Convert.ToBoolean(row.Cells[1].Value))
                        {
                            cell.Style.BackColor = JalvirixColors.BACK_CELL_DEFAULT;
                        }
                        cell.Style.ForeColor = ForeColor;
                    }

                    dataGridViewRows.Add(row);

                    ApplyRowVisualization(row, i);

                    /*Apply Specific checks*/
                    CheckThisRowSpecific(row, -1, dataGridViewRows.Count - 1);
                }
            }
            catch (Exception ex)
            {
                // Any exception discards all rows built so far: rows is null and the message
                // carries the exception text.
                errorMessage = Properties.Resources.message_errorDataGrid + ex.Message;
                rows = null;
                return false;
            }

            rows = dataGridViewRows;
            errorMessage = "";
            return true;
        }

        public override List<DataGridViewRow> PopulateSummaryGridView()
        {
            List<DataGridViewRow> dataGridViewRows = new List<DataGridViewRow>();
            try
            {
                for (int i = 0; i < mInternal.BacObjects.Count; i++)
                {
                    DataGridViewRow row = new DataGridViewRow();
                    mInternal.PopulateRow(ref row, i, null, false, false, "");
                    mExternal.PopulateRow(ref row, i);
                    mExtraMBS.PopulateExtraRow(ref row, i);// Column Extra

                    // A row whose cell count differs from the three column counts combined is
                    // dropped without a message. The summary can therefore have fewer rows than
                    // BacObjects.
                    if (row.Cells.Count == mInternal.ColumnsCount + mExternal.ColumnsCount + mExtraMBS.ColumnsCount)
                    {
                        foreach (DataGridViewCell cell in row.Cells)
                        {
                            if (Convert.ToBoolean(row.Cells[1].Value))
                            {
                                cell.Style.BackColor = Color.White;
                            }
                        }
                        dataGridViewRows.Add(row);
                    }
                }
            }
            catch (Exception ex)
            {
                SessionLog.WriteError(Properties.Resources.message_errorDataGrid, ex);

                // The message box is owned by OpenForms[0], so at least one form must be open. An
                // empty list is returned after the failure.
                MetroFramework.MetroMessageBox.Show(System.Windows.Forms.Application.OpenForms[0], Properties.Resources.message_errorDataGrid + ex.Message, "", MessageBoxButtons.OK, MessageBoxIcon.Information);
                dataGridViewRows.Clear();
            }
            return dataGridViewRows;
        }

        private void PopulateExtraParameters(ref DataGridViewRow row, int i)
        {
            DataGridViewTextButtonCell extraButtons;

            #region Set internal values
            // The text cell holds the conversion description, and the button cell next to it shows
            // the enabled text or "-".
            DataGridViewTextBoxCell cell = new DataGridViewTextBoxCell();
            cell.Value = "";

            extraButtons = new DataGridViewTextButtonCell();
            // The handler reassigns the captured i from the clicked row's first cell, which holds
            // a 1-based config number. Example: a value of 7 edits index 6, whatever row index it
            // was built with.
            extraButtons.ButtonClickHandler += (object o, TextButton.TextButtonEventArgs e) =>
            {
                Control owner = (Control)o;
                // The button control's grandparent is expected to be the DataGridView.
                DataGridView owningDataGridView = (DataGridView)owner.Parent.Parent;

                DataGridViewCell currentCell = owningDataGridView.SelectedCells[0];
                i = Convert.ToInt32(currentCell.OwningRow.Cells[0].Value) - 1;

                // The description cell is taken from the column left of the button, matching the
                // order the two cells are added below.
                DataGridViewCell extraCell = owningDataGridView.Rows[currentCell.RowIndex].Cells[currentCell.ColumnIndex - 1];

                ConversionObject tmpBacNet = new ConversionObject(mInternal.BacObjects[i]);
                ConversionObject tmpDali = new ConversionObject(mExternal.DlObjects[i]);

                // The dialog edits conversion objects built from the BACnet and DALI entries. The
                // results replace those entries only when SaveResults is true.
                using (frmSelectConversion frm = new frmSelectConversion(mFilters, mOperations, tmpBacNet, tmpDali, Internal_Protocol.BACNET, External_Protocol.DALI))
                {
                    frm.StartPosition = FormStartPosition.CenterParent;
                    frm.ShowDialog();
                    if (frm.SaveResults)
                    {
                        mInternal.BacObjects[i] = JalvirixConversion.ReplaceConversions(mInternal.BacObjects[i], frm.InternalObject, frm.MAPIndex);
                        mExternal.DlObjects[i] = JalvirixConversion.ReplaceConversions(mExternal.DlObjects[i], frm.ExternalObject);
                        if (frm.InternalObject.FilterIDs.Count != 0 || frm.InternalObject.OperationIDs.Count != 0 ||
                            frm.ExternalObject.FilterIDs.Count != 0 || frm.ExternalObject.OperationIDs.Count != 0)
                        {
                            extraCell.Value = JalvirixConversion.CreateStringFromConversions(
                                frm.InternalObject.FilterIDs,
                                frm.InternalObject.OperationIDs,
                                frm.ExternalObject.FilterIDs,
                                frm.ExternalObject.OperationIDs);
                            e.Text = Properties.Resources.text_enabled;
                        }
                        else
                        {
                            extraCell.Value = "";
                            e.Text = "-";
                        }

                        UpdateNeedSave("", e);
                    }
                }
                // The click is marked handled whether the dialog was saved or cancelled.
                e.Handled = true;
            };
            #endregion
            // The initial display follows the same rule as the handler: any filter or operation on
            // either side shows the description and the enabled text.
            if (mInternal.BacObjects[i].FilterIDs.Count != 0 || mInternal.BacObjects[i].OperationIDs.Count != 0 ||
                mExternal.DlObjects[i].FilterIDs.Count != 0 || mExternal.DlObjects[i].OperationIDs.Count != 0)
            {
                cell.Value = JalvirixConversion.CreateStringFromConversions(
                                    mInternal.BacObjects[i].FilterIDs,
                                    mInternal.BacObjects[i].OperationIDs,
                                    mExternal.DlObjects[i].FilterIDs,
                                    mExternal.DlObjects[i].OperationIDs);
                extraButtons.Value = Properties.Resources.text_enabled;
            }
            else
            {
                extraButtons.Value = "-";
            }
            row.Cells.Add(cell);
            row.Cells.Add(extraButtons);

            // On virtual rows the button is read-only, so their conversions cannot be edited from
            // the grid.
            if (mInternal.BacObjects[i].IsVirtual)
            {
                extraButtons.ReadOnly = true;
            }
        }


        public override void UpdateObjectsFromRowInfo(DataGridViewRow oldDataRow, int rowIndex)
        {
            DataGridViewRow prevRow = new DataGridViewRow();

            // The first cell holds the 1-based config number, so saves go to the object's list
            // index, not to rowIndex.
            int idxConfig = Convert.ToInt32(oldDataRow.Cells[0].Value) - 1;
            for (int i = 0; i < mInternal.GetInternalCols().Count; i++)
            {
                DataGridViewCell cell = (DataGridViewCell)oldDataRow.Cells[i].Clone();
                cell.Value = oldDataRow.Cells[i].Value;
                prevRow.Cells.Add(cell);
            }
            // Internal columns are saved first, then the external slice, which starts after the
            // internal column count.
            mInternal.SaveThisRow(prevRow, idxConfig);

            prevRow = new DataGridViewRow();
            for (int i = mInternal.GetInternalCols().Count; i < mInternal.GetInternalCols().Count + mExternal.GetExternalCols().Count; i++)
            {
                DataGridViewCell cell = (DataGridViewCell)oldDataRow.Cells[i].Clone();
                cell.Value = oldDataRow.Cells[i].Value;
                prevRow.Cells.Add(cell);
            }
            mExternal.SaveThisRow(prevRow, idxConfig);

            // Runs after both saves, so the stored address uses the updated BACnet and DALI
            // values.
            StoreUserAddress(idxConfig);
        }

        private void StoreUserAddress(int idxConfig)
        {
            DaliCharacter externalAddr = mExternal.GetDaliCharacter(idxConfig);
            // Stores the DALI address, the BACnet instance as text, the active flag, and whether
            // the instance mode is CUSTOM.
            AddressesStorer.AddItem(externalAddr, mInternal.BacObjects[idxConfig].BacInstance.ToString(), mInternal.BacObjects[idxConfig].Active, mInternal.InstanceMode == Protocols.BAC.BacInstanceMode.CUSTOM);
        }


        public override void DeleteObject(int index)
        {
            // Removing the same index from both lists keeps them parallel, and each side then
            // renumbers its config indexes.
            mInternal.BacObjects.RemoveAt(index);
            mExternal.DlObjects.RemoveAt(index);

            mInternal.ReorderIdxConfigs();
            mExternal.ReorderIdxConfigs();
        }

        public override bool IsRemovableRow(int index)
        {
            // No row can be removed through this check.
            return false;
        }
        public override bool IsVirtualRow(int index)
        {
            if (mInternal.BacObjects[index].IsVirtual)
                return true;
            else
                return false;
        }
        public override bool IsGeneralRow(int index)
        {
            if (mInternal.BacObjects[index].IsGeneral)
                return true;
            else
                return false;
        }

        public override Color GetRowForeColor(int objectIndex)
        {
            if (!mExternal.IsEnabledDevice(mExternal.DlObjects[objectIndex]))
            {
                return JalvirixColors.FORE_CELL_DISABLED;
            }
            else
            {
                // Enabled rows get Color.Black here, not the FORE_CELL_ENABLED colour used when
                // the grid is populated.
                return Color.Black;
            }
        }
        internal override bool CheckCreateColourSingalsGroupBroadcastDALI(out HashSet<int> groupsToUpdate, out HashSet<int> portsToUpdate)
        {
            groupsToUpdate = new HashSet<int>();
            portsToUpdate = new HashSet<int>();
            foreach (Protocols.DALI.DaliPort daliPort in mExternal.PortsList)
            {
                foreach (Protocols.DALI.DaliEcg ecg in daliPort.EcgList)
                {
                    // Only enabled colour ECGs with an assigned short address (not -1) contribute
                    // their groups and their port index. The method returns true even when both
                    // sets stay empty.
                    if (ecg.Enabled && ecg.ShortAddress != -1 && ecg.Type == Protocols.DALI.DaliTypeEcg.COLOUR)
                    {
                        groupsToUpdate.UnionWith(ecg.Groups);

                        if (!portsToUpdate.Contains(daliPort.Index))
                        {
                            portsToUpdate.Add(daliPort.Index);
                        }
                    }
                }
            }
            return true;
        }
        #endregion
    }
}
