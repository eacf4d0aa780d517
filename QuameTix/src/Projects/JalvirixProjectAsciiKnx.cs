/*
 * Couples an ASCII-side protocol object (mInternal) with a KNX-side protocol object (mExternal)
 * into one project whose signals are held as two parallel lists, AsciiObjects and KnxObjects,
 * paired by list position. The Excel and KNX-grid imports add to both lists in the same loop, and
 * row creation, deletion and moves act on both lists so the pairing stays aligned. A grid row
 * holds the internal columns first, then the external columns offset by the internal column count,
 * then a conversion text cell and a conversion button cell. The row methods cut rows at that
 * offset, pass each slice to its protocol and merge the results back. Before XBL generation,
 * PreXBLActions builds enabled sublists with cross-linked ExternalIDs and the conversion table,
 * while events from both protocols and the embedded settings forms are re-raised through this
 * class's own events.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using System.Xml;
using QuameTix.JalvirixUtils;
using QuameTix.Protocols;
using QuameTix.Protocols.ASCII;
using QuameTix.Protocols.ASCII.Internal;
using QuameTix.Protocols.KNX;
using QuameTix.Protocols.KNX.External;
using QuameTix.Properties;
using QuameTix.Projects.Internal_ASCII;
using MetroFramework;
using Newtonsoft.Json;

namespace QuameTix.Projects
{
    /// <summary>
    /// Project for the ASCII-to-KNX application. Most members either delegate to mInternal and
    /// mExternal or coordinate the two so that object i on one side stays paired with object i on
    /// the other.
    /// </summary>
    public class JalvirixProjectAsciiKnx : IntesisProject
    {
        /// <summary>
        /// ASCII side of the project. Its AsciiObjects list is read by the same index as
        /// mExternal.KnxObjects throughout this class, so both lists must keep the same length and
        /// order.
        /// </summary>
        public InternalAscii mInternal { get; set; }
        /// <summary>
        /// KNX side of the project. Its KnxObjects entry at index i is the partner of
        /// mInternal.AsciiObjects[i].
        /// </summary>
        public ExternalKnx mExternal { get; set; }
        /// <summary>
        /// These events are invoked directly without a null check by the forwarding handlers below,
        /// so the hosting screen has to subscribe before either protocol object or a settings form
        /// raises anything; otherwise a NullReferenceException is thrown.
        /// </summary>
        public override event EventHandler UpdateSignalsGridView;
        public override event EventHandler UpdateThisSignalGridView;
        public override event EventHandler UpdateNeedSave;
        public override event EventHandler AutoEnumASCIIColMainHandler;
        public override event EventHandler AutoEnumKNXColMainHandler;
        public override AppId ApplicationID => AppId.IBOX_ASCII_KNX;
        const string ERROR_MAXOBJECTS = "MAXOBJECTS";
        /// <summary>
        /// CheckProject stops with a general KNX-parameter error when this flag is false. It starts
        /// as true.
        /// </summary>
        bool CheckKNXParams = true;

        /// <summary>
        /// Builds both protocol objects and subscribes to their events. initializeForm is passed
        /// through to the base class and to both protocol constructors.
        /// </summary>
        public JalvirixProjectAsciiKnx(bool initializeForm = true) : base(Internal_Protocol.ASCII, External_Protocol.KNX, initializeForm)
        {
            mInternal = new InternalAscii(false, initializeForm);
            // Grid refresh requests from the ASCII side are re-raised as UpdateSignalsGridView,
            // and single-cell updates from either side are re-raised as UpdateThisSignalGridView.
            mInternal.UpdateSignalsGridViewInternal += UpdateSignals;
            mInternal.UpdateObjectInDataGridView += UpdateThisSignal;
            mInternal.AutoEnumASCIIString += AutoEnumASCIIString;

            // The DptSpecificSelection argument is handed to ExternalKnx as it stands; the choice
            // of DPT list is made inside that class.
            mExternal = new ExternalKnx(initializeForm, DptSpecificSelection.INCLUDE_23_10_11_232);
            mExternal.AutoEnumKNXGroupAddress += AutoEnumKNXGroupAddress;
            mExternal.UpdateObjectInDataGridView += UpdateThisSignal;
            // Registers OEM code 0 as a supported code for this project.
            OemCodes.Add(0);
        }

        /// <summary>
        /// Re-raises a KNX group-address auto-enumeration request to the main handler, keeping the
        /// original sender.
        /// </summary>
        private void AutoEnumKNXGroupAddress(object sender, EventArgs e)
        {
            AutoEnumKNXColMainHandler(sender,e);
        }

        #region XML Import / OVERRIDDEN
       public override bool HasS700ProjectAvailable => true;
       public override bool WiringDiagramAllowed()
        {
            return true;
        }
        
       /// <summary>
       /// The XML members pass the node straight to the matching protocol object; this class adds
       /// no parsing of its own.
       /// </summary>
       public override void ParseInternalProtocol(XmlNode node)
        {
            mInternal.ParseProtocolXML(node);
        }

        public override void ParseExternalProtocol(XmlNode node)
        {
            mExternal.ParseProtocolXML(node);
        }

        public override XmlElement GetInternalXMLNode(ref XmlElement node, XmlDocument xDoc)
        {
            return mInternal.GetXMLProtocol(node, xDoc);
        }
        
        public override XmlElement GetExternalXMLNode(ref XmlElement node, XmlDocument xDoc)
        {
            return mExternal.GetXMLProtocol(node, xDoc);
        }
        #endregion XML Import

        #region V4 Import OVERRIDDEN
        /// <summary>
        /// Reads the ASCII settings from the "ASCII" section of a V4 ini file, then parses the
        /// signal list. Any exception, such as a value that Convert.ToInt32 cannot read, makes the
        /// method return false with PARSE_INT_PROTOCOL.
        /// </summary>
        public override bool ParseInternalProtocolFromV4(JalvirixIni iniFile, string signalsFile, string externalName, out ProjectErrorV4 error)
        {
            error = ProjectErrorV4.OK;
            try
            {
                // The baud rate is the only value read with a true first argument to
                // ExtractV4Value and with an empty default; the media and port keys default to
                // "0".
                mInternal.BaudRate = Convert.ToInt32(V4Utils.ExtractV4Value(true, iniFile.IniReadValue("ASCII", "Baudios", "")));
                mInternal.Media = Convert.ToInt32(V4Utils.ExtractV4Value(false, iniFile.IniReadValue("ASCII", "RS_TCP", "0")));
                mInternal.ConnectionType = 0;
                mInternal.TcpPort = Convert.ToInt32(V4Utils.ExtractV4Value(false, iniFile.IniReadValue("ASCII", "Port", "0")));
                //Estándar
                mInternal.WriteCommand = "=";
                // Fixed protocol settings for imported projects: "=" as the write command, "?" as
                // the read command and a keep-alive of 30. None of these are read from the ini
                // file.
                mInternal.ReadCommand = "?";
                mInternal.KeepAlive = 30;
                // The "KNX" argument tells the ASCII parser which external protocol the signals
                // file was written for.
                mInternal.ParseASCIIObjectsFromV4(signalsFile,"KNX");
            }
            catch
            {
                error = ProjectErrorV4.PARSE_INT_PROTOCOL;
                return false;
            }
            return true;
        }

        /// <summary>
        /// Reads the KNX physical address from the "EIB" section and the KNX objects from the
        /// signals file. Any exception returns false with PARSE_EXT_PROTOCOL. No conversions are
        /// produced, so the out list is null on every path.
        /// </summary>
        public override bool ParseExternalProtocolFromV4(JalvirixIni iniFile, string signalsFile, string externalName, out List<ConversionV4> conversions, out ProjectErrorV4 error)
        {
            conversions = null;
            bool ret = false;
            error = ProjectErrorV4.OK;
            try
            {
                mExternal.PhysicalAddress = JalvirixKnx.ConvertStringToPhysicalKNXAddress(iniFile.IniReadValue("EIB", "PhyAdd", ""));
                // The three keys are set to fixed values; the ini file is not consulted for them.
                mExternal.Key1 = "0001";
                mExternal.Key2 = "0002";
                mExternal.Key3 = "0003";
                mExternal.ParseKNXObjectsFromASCIIV4(signalsFile);
                // ret turns true only after the object parse finishes without throwing.
                ret = true;
            }
            catch
            {
                error = ProjectErrorV4.PARSE_EXT_PROTOCOL;
                return false;
            }

            return ret;
        }
        #endregion V4 Import

        #region XBL Actions OVERRIDDEN
        public override bool CreateInternalXBLNode(out XblNode internalNode, out string messageError)
        {
            return mInternal.CreateInternalXBLNode(out internalNode, out messageError);
        }

        public override bool CreateExternalXBLNode(out XblNode externalNode, out string messageError)
        {
            return mExternal.CreateExternalXBLNode(out externalNode, out messageError);
        }

        /// <summary>
        /// Prepares the enabled-object lists that XBL generation reads, then rebuilds the
        /// conversion table. On an exception it logs, sets a resource error message and returns
        /// false.
        /// </summary>
        public override bool PreXBLActions(out string messageError)
        {
            messageError = "";
            try
            {
                // The enabled lists and the link table are rebuilt from scratch on each call, so
                // nothing from a previous run survives.
                mInternal.EnabledAsciiObjects = new List<AsciiObject>();
                mExternal.EnabledKnxObjects = new List<KnxComObject>();
                ProjectLinkTable = new LinkTable();
                // Each enabled ASCII object is added as a new object constructed from the
                // original, with ExternalID set to its position in the enabled list. That position
                // equals the index of its KNX partner, which is appended in the same step.
                // Disabled pairs are skipped on both sides, so the two enabled lists have equal
                // length.
                for (int i = 0; i < mInternal.AsciiObjects.Count; i++)
                {
                    if (mInternal.AsciiObjects[i].Enabled)
                    {
                        AsciiObject o = new AsciiObject(mInternal.AsciiObjects[i]);
                        o.ExternalID = (short)mInternal.EnabledAsciiObjects.Count;
                        mInternal.EnabledAsciiObjects.Add(o);
                        mExternal.EnabledKnxObjects.Add(mExternal.KnxObjects[i]);
                    }

                }
                // Ordinal sort by ASCII string, so the ASCII list order no longer matches the KNX
                // list, and the ExternalIDs set above are the only record of the original pairing.
                // Example: enabled strings "B" then "A" with partners k0 and k1 become ["A"
                // (ExternalID 1), "B" (ExternalID 0)].
                mInternal.EnabledAsciiObjects = mInternal.EnabledAsciiObjects.OrderBy(x => x.AsciiString, StringComparer.Ordinal).ToList();

                // Points each KNX object back at its partner's new sorted position. Continuing the
                // example, i=0 ("A", ExternalID 1) gives k1 ExternalID 0, and i=1 ("B", ExternalID
                // 0) gives k0 ExternalID 1. The entry is replaced by a new object, so the object
                // shared with mExternal.KnxObjects is not modified.
                for (int i = 0; i < mInternal.EnabledAsciiObjects.Count; i++)
                {
                    int externalID = mInternal.EnabledAsciiObjects[i].ExternalID;
                    if (externalID != -1)
                    {
                        KnxComObject o = new KnxComObject(mExternal.EnabledKnxObjects[externalID]);
                        o.ExternalID = (short)i;
                        mExternal.EnabledKnxObjects[externalID] = o;
                    }
                }
                // Points each sorted ASCII object at its KNX partner's index. Continuing the
                // example, k0 (ExternalID 1) sets "B" to ExternalID 0, and k1 (ExternalID 0) sets
                // "A" to ExternalID 1. Each side now names its partner's index in the other list.
                for (int i = 0; i < mExternal.EnabledKnxObjects.Count; i++)
                {
                    int externalID = mExternal.EnabledKnxObjects[i].ExternalID;
                    if (externalID != -1)
                    {
                        AsciiObject o = new AsciiObject(mInternal.EnabledAsciiObjects[externalID]);
                        o.ExternalID = (short)i;
                        mInternal.EnabledAsciiObjects[externalID] = o;
                    }
                }
                // Must run after the enabled lists are built, because both protocols fill the
                // shared conversion list from their own objects.
                CreateConversionsTable();
            }
            catch(Exception ex)
            {
                SessionLog.WriteError(ex);
                messageError = Properties.Resources.error_preXBLActions;
                return false;
            }
            return true; 
        }

        /// <summary>
        /// Resets ActiveConversions and ActiveMappings, then lets the ASCII side and then the KNX
        /// side append to the same ActiveConversions list, so ASCII entries come first. Exceptions
        /// are only logged, so PreXBLActions still reports success when this step throws.
        /// </summary>
        private void CreateConversionsTable()
        {
            try
            { 
                ActiveConversions = new List<Conversion>();
                ActiveMappings = new List<RemapLut>();
                mInternal.CreateConversionsTable(mFilters, mOperations, ActiveConversions);
                mExternal.CreateConversionsTable(mFilters, mOperations, ActiveConversions);
            }
            catch(Exception ex)
            {
                SessionLog.WriteError(ex);
            }
        }

        public override bool PostXBLActions(out string messageError)
        {
            messageError = "";
            return true;
        }
        #endregion XBL Import

        #region XBL & JSON PostImport
        /// <summary>
        /// Both checks write the same messageError. When the ASCII check fails, the KNX check is
        /// not run and the ASCII message is returned. When it passes, the KNX check's message
        /// replaces it.
        /// </summary>
        public override bool CheckProjectAfterXblActions(out string messageError)
        {
            if(mInternal.CheckObjectsAfterXblActions(out messageError) && mExternal.CheckObjectsAfterXblActions(out messageError))
            {
                return true;
            }
            return false;
        }

        /// <summary>
        /// Only the KNX parameters are restored from XBL, and they are taken from element 3 of
        /// xblInfo, cast to XblNode. A shorter list or a different element type throws, which is
        /// logged and turns into a false return.
        /// </summary>
        public override bool UpdateProjectParametersFromXBL(List<XblElement> xblInfo)
        {
            try
            {
                mExternal.UpdateKNXParametersFromXBL((XblNode)xblInfo[3]);
                return true;
            }
            catch (Exception ex)
            {
                SessionLog.WriteError(ex);
            }
            return false;
        }

        /// <summary>
        /// Sets the object and KNX limits from the license code. Associations are always twice the
        /// group-address limit. A 600 license gives 600 objects, 600 GAs and 1200 associations.
        /// Both 3000 and -1 give 3000, 3000 and 6000. Any other number falls back to the 600
        /// limits, while a string that is not a number gets the 3000 limits.
        /// </summary>
        public override void UpdateProjectLicense(string appLicense)
        {
            if (int.TryParse(appLicense, out int license))
            {
                switch (license)
                {
                    case 600:
                        {
                            mInternal.MaxObjects = 600;
                            mExternal.MaxGAddress = 600;
                            mExternal.MaxAssociations = 1200;
                            mExternal.MaxObjects = 600;
                            break;
                        }
                    case -1:
                    case 3000:
                        {
                            mInternal.MaxObjects = 3000;
                            mExternal.MaxGAddress = 3000;
                            mExternal.MaxAssociations = 6000;
                            mExternal.MaxObjects = 3000;
                            break;
                        }
                    default:
                        {
                            mInternal.MaxObjects = 600;
                            mExternal.MaxGAddress = 600;
                            mExternal.MaxAssociations = 1200;
                            mExternal.MaxObjects = 600;
                            break; 
                        }
                }
            }
            else
            {
                mInternal.MaxObjects = 3000;
                mExternal.MaxGAddress = 3000;
                mExternal.MaxAssociations = 6000;
                mExternal.MaxObjects = 3000;
            }
        }
        #endregion XBL & JSON PostImport

        #region SIGNALS - General Utils
        /// <summary>
        /// GetMaxLicense and GetMaxSignalsDisconnected are fixed at 3000, while GetMaxSignals
        /// follows the limit set by UpdateProjectLicense.
        /// </summary>
        public override int GetMaxLicense()
        {
            return 3000;
        }
        /// <summary>
        /// Counts the ASCII objects whose Enabled flag is set. The KNX objects are not consulted,
        /// since each pair is enabled through its ASCII side.
        /// </summary>
        public override int GetActiveSignals()
        {
            int count = 0;
            foreach (AsciiObject obj in mInternal.AsciiObjects)
            {
                if (obj.Enabled) count++;
            }
            return count;
        }
        public override int GetMaxSignals()
        {
            return mInternal.MaxObjects;
        }
        public override int GetMaxSignalsDisconnected()
        {
            return 3000;
        }
        /// <summary>
        /// Returns the limit text for a license code. Convert.ToInt32 throws FormatException for
        /// text that is not a number, while a null string converts to 0 and so yields "-".
        /// </summary>
        internal static string GetLicenseComment(string license)
        {
            switch (Convert.ToInt32(license))
            {
                case 600:
                    return "Max GA=600 / Max Associations=1200";
                case 3000:
                    return "Max GA=3000 / Max Associations=6000";
                default:
                    return "-";
            }
        }
        #endregion

        #region DGV Actions OVERRIDDEN
        /// <summary>
        /// Validates an edited grid row in two stages. The internal columns are checked first, then
        /// the external columns, and the result is written back into the same row object. The
        /// method returns null as soon as either protocol reports isCorrect false. dataGridViewRow
        /// and oldDataRow are the same instance, so write-backs show up in the caller's row.
        /// </summary>
        public override DataGridViewRow CheckThisRow(DataGridViewRow oldDataRow, ref bool isCorrect, int indexChanged)
        {
            DataGridViewRow dataGridViewRow = oldDataRow;
            DataGridViewRow tempDataRow = new DataGridViewRow();
            // The protocol validators get clones holding the same values, with ReadOnly cleared,
            // so that they can freely rewrite values and the read-only state before the results
            // are copied back.
            for (int i = 0; i < mInternal.GetInternalCols().Count; i++)
            {
                oldDataRow.Cells[i].ReadOnly = false;
                DataGridViewCell clone = (DataGridViewCell)oldDataRow.Cells[i].Clone();
                clone.Value = oldDataRow.Cells[i].Value;
                tempDataRow.Cells.Add(clone);
                clone.ReadOnly = false;
            }

            tempDataRow = mInternal.CheckThisRow(tempDataRow, indexChanged, ref isCorrect);

            if (!isCorrect)
            {
                return null;
            }

            for (int i = 0; i < mInternal.GetInternalCols().Count; i++)
            {
                dataGridViewRow.Cells[i].Value = tempDataRow.Cells[i].Value;
                dataGridViewRow.Cells[i].ReadOnly = tempDataRow.Cells[i].ReadOnly;
            }

            tempDataRow = new DataGridViewRow();

            // The external slice runs from the internal column count up to internal count plus
            // external count, so the external validator sees indices starting at 0.
            for (int i = mInternal.GetInternalCols().Count; i < mExternal.GetExternalCols().Count + mInternal.GetInternalCols().Count; i++)
            {
                oldDataRow.Cells[i].ReadOnly = false;
                DataGridViewCell clone = (DataGridViewCell)oldDataRow.Cells[i].Clone();
                clone.Value = oldDataRow.Cells[i].Value;
                tempDataRow.Cells.Add(clone);
                clone.ReadOnly = false;
            }

            // indexChanged is shifted into external coordinates. Example: with 10 internal
            // columns, an edit in column 12 reaches the KNX validator as 2, and an edit in
            // internal column 3 reaches it as -7.
            tempDataRow = mExternal.CheckThisRow(tempDataRow, indexChanged - mInternal.GetInternalCols().Count, ref isCorrect);
            if (!isCorrect)
            {
                return null;
            }
            int p_offset = mInternal.GetInternalCols().Count;

            for (int i = p_offset; i < mExternal.GetExternalCols().Count + p_offset; i++)
            {
                int counterOff = i - p_offset;
                DataGridViewCell row = tempDataRow.Cells[counterOff];
                // Cells that the KNX validator leaves null are skipped, so the original value and
                // read-only state stay in place.
                if (row != null)
                {
                    dataGridViewRow.Cells[i].Value = row.Value;
                    dataGridViewRow.Cells[i].ReadOnly = row.ReadOnly;
                }
            }
            // Runs last so that the ASCII read/write and digital columns are derived from the KNX
            // values that have just been validated.
            dataGridViewRow = CheckThisRowSpecific(dataGridViewRow, indexChanged);

            return dataGridViewRow;
        }
        private void UpdateSignals(object sender, EventArgs e)
        {
            UpdateSignalsGridView("", e);
        }
        /// <summary>
        /// The sender must be a CellModificationModel; that object is passed on as the sender of
        /// UpdateThisSignalGridView. Any other sender type throws InvalidCastException.
        /// </summary>
        private void UpdateThisSignal(object sender, EventArgs e)
        {
            CellModificationModel eventArgs = (CellModificationModel)sender;
            UpdateThisSignalGridView(eventArgs, e);
        }
        private void AutoEnumASCIIString(object sender, EventArgs e)
        {
            AutoEnumASCIIColMainHandler(sender, e);
        }

        /// <summary>
        /// Builds one grid row per ASCII object index, filling the internal cells, then the KNX
        /// cells for the same index, then the two conversion cells. On any exception it returns
        /// false with rows set to null and the message appended to a resource text.
        /// </summary>
        public override bool PopulateSignalsGridView(out List<DataGridViewRow> rows, out string errorMessage)
        {
            List<DataGridViewRow> newRows = new List<DataGridViewRow>();
            try
            {
                for (int i = 0; i < mInternal.AsciiObjects.Count; i++)
                {
                    DataGridViewRow tempRow = new DataGridViewRow();

                    mInternal.PopulateRow(ref tempRow, i);
                    mExternal.PopulateRow(ref tempRow, i);
                    PopulateExtraParameters(ref tempRow, i);
                    Color auxColor = JalvirixColors.FORE_CELL_ENABLED;
                    foreach (DataGridViewCell cell in tempRow.Cells)
                    {
                        // Virtual objects get the virtual background on every cell. Other rows get
                        // a white background only when the second cell converts to true; otherwise
                        // their background is left unchanged. Every cell gets the enabled
                        // foreground colour.
                        if (mInternal.AsciiObjects[i].IsVirtual)
                        {
                            cell.Style.BackColor = JalvirixColors.BACK_CELL_VIRTUAL;
                        } else if(Convert.ToBoolean(tempRow.Cells[1].Value) == true)
                        {
                            cell.Style.BackColor = Color.White;
                        }
                        cell.Style.ForeColor = auxColor;
                    }

                    newRows.Add(tempRow);
                    // The row is added to the list before these calls, so newRows.Count - 1 is its
                    // own position, which is passed as the rowIndex argument.
                    ApplyRowVisualization(tempRow, i);
                    CheckThisRowSpecific(tempRow, -1, newRows.Count - 1);
                }
            }
            catch (Exception ex)
            {
                // The caller gets no partial rows, even though rows built before the failure
                // already exist.
                errorMessage = Properties.Resources.message_errorDataGrid + ex.Message;
                rows = null;
                return false;
            }

            rows = newRows;
            errorMessage = "";
            return true;
        }
        public override DataGridViewRow CheckThisRowSpecific(DataGridViewRow dataGridViewRow, int indexChanged, int rowIndex = -1)
        {
            dataGridViewRow = ModifyASCIIObjectTypeFromKNX(dataGridViewRow);
            // Cell 0 holds the 1-based configuration number, so subtracting 1 gives the index into
            // AsciiObjects. A row numbered 5 maps to AsciiObjects[4].
            int objectIndex = Convert.ToInt32(dataGridViewRow.Cells[0].Value) - 1;
            if (mInternal.AsciiObjects[objectIndex].IsVirtual)
            {
                // A virtual object locks its identity, description and derived columns, plus the
                // first cell after both protocols' columns.
                dataGridViewRow.Cells[mInternal.COL_CONFIGID].ReadOnly = true;
                dataGridViewRow.Cells[mInternal.COL_DESCRIPTION].ReadOnly = true;
                dataGridViewRow.Cells[mInternal.COL_DIGITAL].ReadOnly = true;
                dataGridViewRow.Cells[mInternal.COL_READWRITE].ReadOnly = true;
                dataGridViewRow.Cells[mInternal.ColumnsCount + mExternal.ColumnsCount].ReadOnly = true;
            } else
            {
                // For ordinary objects the digital and read/write columns stay locked, because
                // ModifyASCIIObjectTypeFromKNX rewrites them from the KNX values on every check.
                dataGridViewRow.Cells[mInternal.COL_DIGITAL].ReadOnly = true;
                dataGridViewRow.Cells[mInternal.COL_READWRITE].ReadOnly = true;
            }

            // When auto ASCII strings are on, the string column is locked so it can only be
            // changed through auto-enumeration.
            if (mInternal.UseAutoASCIIString)
            {
                dataGridViewRow.Cells[mInternal.COL_ASCIISTRING].ReadOnly = true;
            }
            else
            {
                dataGridViewRow.Cells[mInternal.COL_ASCIISTRING].ReadOnly = false;
            }
           
            return dataGridViewRow;
        }


        /// <summary>
        /// Derives the ASCII read/write mode and the analog/digital mode from the KNX columns of
        /// the same row and writes both into the row. KNX cells are read at the internal column
        /// count plus the KNX column index. A null value in any of the five cells throws on
        /// ToString.
        /// </summary>
        private DataGridViewRow ModifyASCIIObjectTypeFromKNX(DataGridViewRow row)
        {
            //Knx T|R|W|U|DPT DPT_MAIN DPT_SUB_NUM DPT_NUM DPT_SUB + ASCIISTRING RW AD MIN MAX DEFAULT DEFAULT_KNX DECIMALS ERROR ERRORVALUE STEP UNITS IGNORE LIST MIN_KNX MAX_KNX CFG_ENABLE DESCRIPTION
            AsciiReadWrite asciiReadWrite = AsciiReadWrite.READ;
            AsciiAdMode asciiAdMode;
            int offset = mInternal.GetInternalCols().Count;

            string tCommand = row.Cells[offset + mExternal.COL_T].Value.ToString();
            string rCommand = row.Cells[offset + mExternal.COL_R].Value.ToString();
            string wCommand = row.Cells[offset + mExternal.COL_W].Value.ToString();
            string uCommand = row.Cells[offset + mExternal.COL_U].Value.ToString();
            string dpt = row.Cells[offset + mExternal.COL_DPT].Value.ToString();
            
            // Mapping of the KNX flag values: T or R set together with W or U gives READ_WRITE; T
            // or R set alone gives WRITE. When neither T nor R is set, the result is READ, whether
            // or not W or U are set. Example: flags "T","","W","" give READ_WRITE, and
            // "","","W","" give READ.
            if (tCommand == "T" || rCommand == "R")
            {
                if(wCommand == "W" || uCommand == "U" )
                {
                    asciiReadWrite = AsciiReadWrite.READ_WRITE;
                } else
                {
                    asciiReadWrite = AsciiReadWrite.WRITE;
                }
            } else
            {
                if (wCommand == "W" || uCommand == "U")
                {
                    asciiReadWrite = AsciiReadWrite.READ;
                }
            }
            //Get from the knx dpt if it is digital or analog. 1.xxx es digital.
            if (dpt.StartsWith("1."))
            {
                asciiAdMode = AsciiAdMode.DIGITAL;
            }
            else
            {
                asciiAdMode = AsciiAdMode.ANALOG;
            }

            // Only the two derived cells are changed. The ASCII objects themselves are updated
            // later, when the row is saved.
            row.Cells[mInternal.COL_READWRITE].Value = JalvirixAscii.GetRWStringFromIndex(asciiReadWrite);
            row.Cells[mInternal.COL_DIGITAL].Value = JalvirixAscii.ConvertADToString(asciiAdMode);
            return row;
        }

        /// <summary>
        /// Appends the two conversion cells to a row: a text cell holding the conversion string and
        /// a text-button cell showing either the enabled text or "-". These must be the last two
        /// cells, because SaveConversionsFromRow reads the second-to-last cell.
        /// </summary>
        private void PopulateExtraParameters(ref DataGridViewRow row, int i)
        {
            DataGridViewTextBoxCell cellUseString = new DataGridViewTextBoxCell();
            cellUseString.Value = "";
            DataGridViewTextButtonCell textButton = new DataGridViewTextButtonCell();
            // The handler ignores the index captured when the row was built. It reassigns i from
            // the clicked row's cell 0, so the conversions edited are those of the row clicked at
            // that moment, even after rows have been moved or renumbered.
            textButton.ButtonClickHandler += (sender, e) =>
            {
                //CheckPropertyScrewedDGV method makes the program unstable thats why we have to specify exactly where the clicked DGV point is
                Control personalControl = (Control)sender;
                // The grid is found two parents above the button control, and only the first
                // selected cell is used.
                DataGridView dgUtilityScreen = (DataGridView)personalControl.Parent.Parent;
                DataGridViewSelectedCellCollection celdaClicada = dgUtilityScreen.SelectedCells;
                //We only accept one selection. End of the story.
                DataGridViewCell selCell = celdaClicada[0];
                i = Convert.ToInt32(selCell.OwningRow.Cells[0].Value) - 1;
                
                // The conversion text cell sits one column left of the button, so the text is
                // written there.
                DataGridViewCell cell = dgUtilityScreen.Rows[selCell.RowIndex].Cells[selCell.ColumnIndex - 1];

                // object with values to be filtered and operated (input)
                ConversionObject internalObject = new ConversionObject(mInternal.AsciiObjects[i]);
                // The dialog works on ConversionObject instances built from the pair. The project
                // objects are changed only when the dialog reports SaveResults.
                ConversionObject externalObject = new ConversionObject(mExternal.KnxObjects[i]);

                // Supported filter selection for ASCII - KNX projects
                using (frmSelectConversion frmSelect = new frmSelectConversion(mFilters, mOperations, internalObject, externalObject, Internal_Protocol.ASCII, External_Protocol.KNX))
                {
                    frmSelect.StartPosition = FormStartPosition.CenterParent;
                    frmSelect.ShowDialog();
                    if (frmSelect.SaveResults)
                    {
                        // save new results (output)
                        mInternal.AsciiObjects[i] = JalvirixConversion.ReplaceConversions(mInternal.AsciiObjects[i], frmSelect.InternalObject);
                        mExternal.KnxObjects[i] = JalvirixConversion.ReplaceConversions(mExternal.KnxObjects[i], frmSelect.ExternalObject);
                        // update gridview
                        if (frmSelect.InternalObject.FilterIDs.Count != 0 ||
                            frmSelect.InternalObject.OperationIDs.Count != 0 ||
                            frmSelect.ExternalObject.FilterIDs.Count != 0 ||
                            frmSelect.ExternalObject.OperationIDs.Count != 0)
                        {
                            // The text cell gets the encoded conversion string when either side
                            // has any filter or operation; otherwise it is cleared and the button
                            // shows "-".
                            cell.Value = JalvirixConversion.CreateStringFromConversions(
                                        frmSelect.InternalObject.FilterIDs,
                                        frmSelect.InternalObject.OperationIDs,
                                        frmSelect.ExternalObject.FilterIDs,
                                        frmSelect.ExternalObject.OperationIDs,
                                        -1);
                            e.Text = Properties.Resources.text_enabled;
                        }
                        else
                        {
                            cell.Value = "";
                            e.Text = "-";
                        }

                        // update Need to Save
                        UpdateNeedSave("", e);
                    }
                }
                // Marked as handled whether or not the dialog was saved.
                e.Handled = true;
            };
            // The initial text uses the same rule as the click handler: any filter or operation on
            // either side shows the encoded string and the enabled label.
            if (mInternal.AsciiObjects[i].FilterIDs.Count != 0 ||
                mInternal.AsciiObjects[i].OperationIDs.Count != 0 ||
                mExternal.KnxObjects[i].FilterIDs.Count != 0 ||
                mExternal.KnxObjects[i].OperationIDs.Count != 0)
            {
                cellUseString.Value = JalvirixConversion.CreateStringFromConversions(
                                            mInternal.AsciiObjects[i].FilterIDs,
                                            mInternal.AsciiObjects[i].OperationIDs,
                                            mExternal.KnxObjects[i].FilterIDs,
                                            mExternal.KnxObjects[i].OperationIDs,
                                            -1);
                textButton.Value = Properties.Resources.text_enabled;
            }
            else
            {
                textButton.Value = "-";
            }
            row.Cells.Add(cellUseString);
            row.Cells.Add(textButton);
            // Conversions cannot be edited for virtual objects.
            if (mInternal.AsciiObjects[i].IsVirtual)
            {
                textButton.ReadOnly = true;
            }
        }


        #endregion

        #region UPDATE NEW POINT
        /// <summary>
        /// Writes an edited grid row back into the object pair it belongs to. The row is split into
        /// the internal slice and the external slice, and each protocol saves its own cells,
        /// followed by the conversion string. The target index comes from cell 0 minus 1, not from
        /// rowIndex, so moved rows still reach the right objects.
        /// </summary>
        public override void UpdateObjectsFromRowInfo(DataGridViewRow oldDataRow, int rowIndex)
        {
            DataGridViewRow dataGridViewRow = new DataGridViewRow();
            int confID = Convert.ToInt32(oldDataRow.Cells[0].Value) - 1;

            for (int i = 0; i < mInternal.GetInternalCols().Count; i++)
            {
                DataGridViewCell clone = (DataGridViewCell)oldDataRow.Cells[i].Clone();
                clone.Value = oldDataRow.Cells[i].Value;
                dataGridViewRow.Cells.Add(clone);
            }

            mInternal.SaveThisRow(dataGridViewRow, confID);
            dataGridViewRow = new DataGridViewRow();

            for (int i = mInternal.GetInternalCols().Count; i < (mInternal.GetInternalCols().Count + mExternal.GetExternalCols().Count); i++)
            {
                DataGridViewCell clone = (DataGridViewCell)oldDataRow.Cells[i].Clone();
                clone.Value = oldDataRow.Cells[i].Value;
                dataGridViewRow.Cells.Add(clone);
            }

            mExternal.SaveThisRow(dataGridViewRow, confID);
            // Must follow the protocol saves, because it sets the conversion lists on the entries
            // those saves leave at confID.
            SaveConversionsFromRow(oldDataRow, confID);
        }

        /// <summary>
        /// Decodes the same conversion string from the second-to-last cell four times. The first
        /// flag selects the internal or external part and the second selects filters or operations.
        /// A null value in that cell throws.
        /// </summary>
        private void SaveConversionsFromRow(DataGridViewRow oldDataRow, int indexCfg)
        {
            mInternal.AsciiObjects[indexCfg].OperationIDs = JalvirixConversion.ConvertStringToConversion(true, false, oldDataRow.Cells[oldDataRow.Cells.Count-2].Value.ToString());
            mInternal.AsciiObjects[indexCfg].FilterIDs = JalvirixConversion.ConvertStringToConversion(true, true, oldDataRow.Cells[oldDataRow.Cells.Count - 2].Value.ToString());
            mExternal.KnxObjects[indexCfg].OperationIDs = JalvirixConversion.ConvertStringToConversion(false, false, oldDataRow.Cells[oldDataRow.Cells.Count - 2].Value.ToString());
            mExternal.KnxObjects[indexCfg].FilterIDs = JalvirixConversion.ConvertStringToConversion(false, true, oldDataRow.Cells[oldDataRow.Cells.Count - 2].Value.ToString());
        }

        #endregion

        #region NEW ROW
        /// <summary>
        /// Adds one object pair. With indexRow -1 or an empty project it appends at the end and
        /// returns a filled row. Otherwise it inserts after the selected object, re-sorts both
        /// lists by ConfigID and returns an empty row.
        /// </summary>
        public override DataGridViewRow CreateNewRow(int indexRow = -1)
        {
            DataGridViewRow row = new DataGridViewRow();
            if (indexRow == -1 || mInternal.AsciiObjects.Count == 0)
            {
                // The new ASCII object uses the current count as both of its IDs, the name "Obj_"
                // plus the count, and the string "D" plus the count padded to four digits.
                // Example: with 7 objects it gets "Obj_7" and "D0007". With 12345 objects it gets
                // "D12345", because PadLeft never truncates.
                mInternal.CreateASCIIObject(
                           mInternal.AsciiObjects.Count,
                           mInternal.AsciiObjects.Count,
                           "Obj_" + mInternal.AsciiObjects.Count.ToString(),
                           false,
                           "D" + mInternal.AsciiObjects.Count.ToString().PadLeft(4, '0'),
                           AsciiReadWrite.READ,
                           false,
                           AsciiAdMode.ANALOG,
                           false,
                           false,
                           false,
                           -1,
                           false);

                // The matching KNX object gets the same IDs and the 1.001 switch DPT. Because its
                // DPT starts with "1.", the next row check turns the new ASCII object digital,
                // even though it is created as ANALOG.
                mExternal.CreateKNXObject(
                           mExternal.KnxObjects.Count,
                           mExternal.KnxObjects.Count,
                           "1.001: switch",
                           "",
                           true,
                           false,
                           false,
                           true,
                           false,
                           true,
                           3,
                           0,
                           0,
                           null,
                           "");
                row = new DataGridViewRow();
                // Both lists now have the same count, so Count - 1 on either side is the index of
                // the new pair.
                mInternal.PopulateRow(ref row, mExternal.KnxObjects.Count - 1);
                mExternal.PopulateRow(ref row, mInternal.AsciiObjects.Count - 1);
                PopulateExtraParameters(ref row, mInternal.AsciiObjects.Count - 1);
            }
            else
            {
                // IncrementIdxConfig is called on both sides with a step of 1 to make room for the
                // inserted ID. The new ID is then read from the selected object's ConfigID plus 1.
                mInternal.IncrementIdxConfig(indexRow, 1);
                mExternal.IncrementIdxConfig(indexRow, 1);
                int newObjId = mInternal.AsciiObjects[indexRow].ConfigID + 1;
                mInternal.CreateASCIIObject(
                            newObjId,
                            newObjId,
                            "Obj_" + newObjId,
                            false,
                            "D" + newObjId.ToString().PadLeft(4, '0'),
                            AsciiReadWrite.READ,
                            false,
                            AsciiAdMode.ANALOG,
                            false,
                            false,
                            false,
                            -1,
                            false);

                mExternal.CreateKNXObject(
                            newObjId,
                            newObjId,
                            "1.001: switch",
                            "",
                            true,
                            false,
                            false,
                            true,
                            false,
                            true,
                            3,
                            0,
                            0,
                            null,
                            "");

                // The insert adds the pair at the end, and sorting by ConfigID moves it into
                // position on both sides, so the pairing by index holds afterwards.
                mInternal.AsciiObjects = mInternal.AsciiObjects.OrderBy(x => x.ConfigID).ToList();
                mExternal.KnxObjects = mExternal.KnxObjects.OrderBy(o => o.ConfigID).ToList();
            }

            return row;
        }

        /// <summary>
        /// Inserts count object pairs after the selected object, using the same defaults as
        /// CreateNewRow. With indexRow -1 nothing is created.
        /// </summary>
        public override void CreateRows(int count, int indexRow = -1)
        {
            // gets the selected item
            if (indexRow != -1)
            {
                mInternal.IncrementIdxConfig(indexRow, count);
                mExternal.IncrementIdxConfig(indexRow, count);
                // Example: with the selected ConfigID at 4 and count 3, the new pairs get IDs 5, 6
                // and 7 and the strings "D0005" to "D0007".
                int lastCreatedObjectId = mInternal.AsciiObjects[indexRow].ConfigID + 1;
                for (int i = lastCreatedObjectId; i < lastCreatedObjectId + count; i++)
                {
                    mInternal.CreateASCIIObject(
                            i,
                            i,
                            "Obj_" + i,
                            false,
                            "D" + i.ToString().PadLeft(4, '0'),
                            AsciiReadWrite.READ,
                            false,
                            AsciiAdMode.ANALOG,
                            false,
                            false,
                            false,
                            -1,
                            false);

                    mExternal.CreateKNXObject(
                            i,
                            i,
                            "1.001: switch",
                            "",
                            true,
                            false,
                            false,
                            true,
                            false,
                            true,
                            3,
                            0,
                            0,
                            null,
                            "");
                }

                mInternal.AsciiObjects = mInternal.AsciiObjects.OrderBy(x => x.ConfigID).ToList();
                mExternal.KnxObjects = mExternal.KnxObjects.OrderBy(o => o.ConfigID).ToList();
            }
        }
        #endregion

        #region DELETE ROW
        /// <summary>
        /// Removes the pair at index from both lists, then renumbers every remaining object so that
        /// ConfigID and ExternalID equal its position. Example: deleting index 1 from IDs [0,1,2]
        /// leaves two objects numbered 0 and 1.
        /// </summary>
        public override void DeleteObject(int index)
        {
            mInternal.AsciiObjects.RemoveAt(index);
            mExternal.KnxObjects.RemoveAt(index);

            for (int i = 0; i < mInternal.AsciiObjects.Count; i++)
            {
                // Each entry is replaced by a new object constructed from it with the new IDs,
                // instead of changing the existing object.
                AsciiObject o = new AsciiObject(mInternal.AsciiObjects[i]);
                o.ConfigID = (short)i;
                o.ExternalID = (short)i;
                mInternal.AsciiObjects[i] = o;
            }
            for (int i = 0; i < mExternal.KnxObjects.Count; i++)
            {
                KnxComObject o = new KnxComObject(mExternal.KnxObjects[i]);
                o.ConfigID = (short)i;
                o.ExternalID = (short)i;
                mExternal.KnxObjects[i] = o;
            }
        }

        /// <summary>
        /// Fixed ASCII objects cannot be deleted. The answer depends only on the ASCII side of the
        /// pair.
        /// </summary>
        public override bool IsRemovableRow(int index)
        {
            if (mInternal.AsciiObjects[index].IsFixed)
            {
                return false;
            }

            return true;
        }
        #endregion

        #region VIRTUAL ROW


        public override bool IsVirtualRow(int index)
        {
            if (mInternal.AsciiObjects[index].IsVirtual)
            {
                return true;
            }
            return false;
        }


        #endregion

        #region MOVE UP/DOWN ROW
        /// <summary>
        /// Moves the pair by one step and reports 1 as the number of positions moved.
        /// </summary>
        public override int ModifyObjectsPosition(int index, SignalsMove move)
        {
            MoveRowByOne(index, move);
            return 1;
        }
        /// <summary>
        /// Both protocols move the same index in the same direction, which keeps object i paired
        /// with object i.
        /// </summary>
        private void MoveRowByOne(int index, SignalsMove move)
        {
            mInternal.MoveRowByOne(index, move);
            mExternal.MoveRowByOne(index, move);
        }
        #endregion

        #region CHECK CONFIGURATION
        // se comprueba tooodo al pulsar el boton
        public override bool CheckProject(ref int firstError, bool isDHCP, out ErrorCheckProject error, out string errorMessage, out bool showWarning, out string warningMessage)
        {
            // Checks run in order: at least one enabled ASCII object, the KNX parameter flag, the
            // license limits, then each object. The first failure decides the returned error.
            // Success is read from firstError still being -1 after CheckObjects, so the caller has
            // to pass -1 in.
            errorMessage = "";
            showWarning = false;
            warningMessage = "";
            // checks if there is any point enabled
            if (!mInternal.CheckMinimumObjectEnabled())
            {
                error = ErrorCheckProject.NO_SIGNALS;
                return false;
            }

            if (!CheckKNXParams)
            {
                error = ErrorCheckProject.GENERAL;
                errorMessage = Internal_ASCII.Resources.error_checkKnxParams;
                return false;
            }

            // check license
            if (!CheckLicense(out errorMessage))
            {
                error = ErrorCheckProject.LICENSE;
                return false;
            }

            // A non-empty errorMessage from this call is returned with SIGNAL, and firstError
            // gives the failing position.
            errorMessage = CheckObjects(ref firstError);

            // everything is OK
            if (firstError == -1)
            {
                error = ErrorCheckProject.NO_ERROR;
                return true;
            }

            error = ErrorCheckProject.SIGNAL;
            return false;
        }
        #endregion

        #region CONVERSIONS
        /// <summary>
        /// Conversion indexes are updated on both sides from the same filter and operation lists,
        /// which keeps them consistent after those lists change.
        /// </summary>
        public override void UpdateConversionIndexes()
        {
            mInternal.UpdateConversionIndexes(mFilters, mOperations);
            mExternal.UpdateConversionIndexes(mFilters, mOperations);
        }

        #endregion

        #region INTERNAL & EXTERNAL FORMS
        /// <summary>
        /// Embeds the ASCII settings form as a child control that fills its host, and subscribes
        /// UpdateInfoInternal so edits made on the form reach mInternal.
        /// </summary>
        public override Form LoadInternalForm()
        {
            frmInternalAscii tempForm = (frmInternalAscii)GetInternalForm();
            tempForm.UpdateInfo += UpdateInfoInternal;
            tempForm.TopLevel = false;
            tempForm.AutoScroll = true;
            tempForm.Dock = DockStyle.Fill;
            return tempForm;
        }

        /// <summary>
        /// Same embedding for the KNX settings form, with its edits going through
        /// UpdateInfoExternal.
        /// </summary>
        public override Form LoadExternalForm()
        {
            frmExternalKnx tempForm = (frmExternalKnx)GetExternalForm();
            tempForm.UpdateInfo += UpdateInfoExternal;
            tempForm.TopLevel = false;
            tempForm.AutoScroll = true;
            tempForm.Dock = DockStyle.Fill;
            return tempForm;
        }

        #endregion INTERNAL & EXTERNAL FORMS

        #region Functional methods


        /// <summary>
        /// Validates the enabled objects, returning "0" when all pass or the first error text
        /// found. firstError is set to the position in the filtered list, not in the full list.
        /// </summary>
        private string CheckObjects(ref int firstError)
        {
            List <AsciiObject> enabledAsciiObjs= mInternal.AsciiObjects.Where(x => x.Enabled == true && IsEnabledObject(x.ConfigID)).ToList();
            // The KNX filter looks up the ASCII object at index ConfigID, which relies on ConfigID
            // matching list position. Both filters apply the same conditions, so
            // enabledKnxComobjs[i] is the partner of enabledAsciiObjs[i].
            List<KnxComObject> enabledKnxComobjs = mExternal.KnxObjects.Where(x => mInternal.AsciiObjects[x.ConfigID].Enabled == true && IsEnabledObject(x.ConfigID)).ToList();
            foreach (AsciiObject obj in enabledAsciiObjs)
            {
                string asciiString = obj.AsciiString;
                // Looks for another enabled object with the same ASCII string but a different
                // ConfigID. Example: enabled strings "D0001", "D0002", "D0001" stop at the first
                // object, with firstError 2, the index of its duplicate.
                int repeatedIndex = enabledAsciiObjs.FindIndex(x => asciiString == x.AsciiString && x.ConfigID != obj.ConfigID);
                if (repeatedIndex != -1)
                {
                    firstError = repeatedIndex;
                    return Internal_ASCII.Resources.error_asciiStringRepeated;
                }
            }

            for (int i = 0; i < enabledAsciiObjs.Count; i++)
            {
                // For each pair the ASCII check runs before the KNX check, and the first non-"0"
                // result is returned.
                string errorCode = mInternal.CheckProjectObjects(enabledAsciiObjs[i],ref firstError);

                if (errorCode != "0")
                {
                    return errorCode;
                }
                errorCode = mExternal.CheckProjectObjects(enabledKnxComobjs[i], ref firstError);

                if (errorCode != "0")
                {
                    return errorCode;
                }
            }
            return "0";
        }

        /// <summary>
        /// Builds the enabled lists, with ExternalIDs as in PreXBLActions, only so that both
        /// protocols can compare their counts against their limits. The lists are cleared again
        /// when both checks pass.
        /// </summary>
        public bool CheckLicense(out string errorMessage)
        {
            mInternal.EnabledAsciiObjects = new List<AsciiObject>();
            mExternal.EnabledKnxObjects = new List<KnxComObject>();
            for (int i = 0; i < mInternal.AsciiObjects.Count; i++)
            {
                if (mInternal.AsciiObjects[i].Enabled)
                {
                    mInternal.EnabledAsciiObjects.Add(new AsciiObject(mInternal.AsciiObjects[i])
                    {
                        ExternalID = (short)mInternal.EnabledAsciiObjects.Count
                    });
                    mExternal.EnabledKnxObjects.Add(mExternal.KnxObjects[i]);
                }
            }
            // The ASCII limit is checked first; when it fails, the KNX check does not run and the
            // ASCII message is returned.
            if (!mInternal.CheckLicense(out errorMessage))
            {
                return false;
            }

            if (!mExternal.CheckLicense(out errorMessage))
            {
                return false;
            }
            mInternal.EnabledAsciiObjects.Clear();
            mExternal.EnabledKnxObjects.Clear();
            errorMessage = "";
            return true;
        }

        /// <summary>
        /// Parses one line of live data into an object id and value. Lines starting with "0" go to
        /// the ASCII parser and all others to the KNX parser, so an empty line reaches the KNX
        /// side. Any exception is logged with the line, and id and value are set to -1.
        /// </summary>
        public override void ParseChangeOfValue(string line, ref int id, ref double value, int idProtocol, ref int optParam, ref string stringValue)
        {
            try
            {
                // Strips one trailing CR or LF. The second check then removes one more, so a
                // "\r\n" ending is removed whole.
                if (line.EndsWith("\n") || line.EndsWith("\r"))
                {
                    line = line.Substring(0, line.Length - 1);
                }
                if(line.EndsWith("\n") || line.EndsWith("\r"))
                {
                    line = line.Substring(0, line.Length - 1);
                }

                if (line.StartsWith("0"))
                {
                    mInternal.ParseInternalChangeOfValue(line,ref value,ref id);                    
                }
                else
                {
                    mExternal.ParseExternalChangeOfValue(line,ref value,ref id);

                }
            }
            catch (Exception ex)
            {
                SessionLog.WriteError("ParseChangeOfValue " +line+ ": ",ex);
                id = -1;
                value = -1;
            }
        }

        /// <summary>
        /// Builds the command that writes a value to one side. Column 1 selects the ASCII side and
        /// every other column selects the KNX side. The KNX call takes cfgId, rowIndex and value in
        /// that order. Exceptions are logged and give an empty string.
        /// </summary>
        public override string CreateUpdateValueLine(string value, int rowIndex, int columnIndex, int cfgId, string priority = "16")
        {
            try
            {
                string srtRes = "";
                if (columnIndex == 1)
                {
                    srtRes = mInternal.CreateInternalUpdateValueLine(value, cfgId);
                }
                else
                {
                    srtRes = mExternal.CreateExternalUpdateValueLine(cfgId, rowIndex, value);
                }

                return srtRes;
            }
            catch (Exception ex)
            {
                SessionLog.WriteError("Unable to CreateUpdateValueLine: " + ex.Message);
                return "";
            }
        }
        /// <summary>
        /// Same column rule as CreateUpdateValueLine, but builds the command that asks for the
        /// current value of the given object.
        /// </summary>
        public override string CreateAskValueLine(int columnIndex, int objConfigID)
        {
            try
            {
                string srtRes;
                if (columnIndex == 1)
                {
                    srtRes = mInternal.CreateInternalAskValueLine(objConfigID);
                }
                else
                {
                    srtRes = mExternal.CreateExternalAskValueLine(objConfigID);
                }
                return srtRes;
            }
            catch (Exception ex)
            {
                SessionLog.WriteError("Unable to CreateAskValueLine: " + ex.Message);
                return "";
            }
        }

        /// <summary>
        /// Returns both request lines for one object, with the ASCII line at index 0 and the KNX
        /// line at index 1. If either call throws, both entries are empty strings.
        /// </summary>
        public override string[] CreateAskValueLines(int objConfigID)
        {
            try
            {
                string[] srtRes = new string[2];

                srtRes[0] = mInternal.CreateInternalAskValueLine(objConfigID);
                srtRes[1] = mExternal.CreateExternalAskValueLine(objConfigID);
                
                return srtRes;
            }
            catch (Exception ex)
            {
                string[] error = new string[2] { "", ""};
                SessionLog.WriteError("Unable to CreateAskValueLine: " + ex.Message);
                return error;
            }
        }

        /// <summary>
        /// Converts a list of datagridview Excel Rows into a list of Objects and their external protocol pair. Initialize Project and GUI
        /// </summary>
        /// <param name="excelRows"></param>
        /// <returns></returns>
        internal override bool ReplaceObjectsFromExcel(List<DataGridViewRow> excelRows, out int firstError)
        {
            // firstError holds the 1-based number of the row being read, so after an exception it
            // names the failing row. After a successful run it holds the row count, and it stays
            // -1 only when there are no rows.
            firstError = -1;
            try
            {
                // Replace mode: both lists are emptied before reading, so the imported rows become
                // the whole project.
                mInternal.AsciiObjects.Clear();
                mExternal.KnxObjects.Clear();
                for (int i = 0; i < excelRows.Count; i++)
                {
                    firstError = i + 1;
                    bool disabled = false;
                    // A "-" in cell 10 marks the imported object as disabled. A null value in that
                    // cell throws, which ends the import with false.
                    if (excelRows[i].Cells[10].Value.ToString() == "-")
                    {
                        disabled = true;
                    }
                    // The ASCII side reads its cells from column 0, and the KNX side reads from
                    // the internal column count. Each new object gets the current list count as
                    // its index, which keeps the pairs aligned.
                    AsciiObject internalObj = mInternal.ExtractObjectInfoFromRow(excelRows[i], 0, mInternal.AsciiObjects.Count,disabled);
                    mInternal.AsciiObjects.Add(internalObj);

                    KnxComObject externalObj = mExternal.ExtractObjectInfoFromRow(excelRows[i], mInternal.ColumnsCount, mExternal.KnxObjects.Count);
                    mExternal.KnxObjects.Add(externalObj);
                }

                // The grid is refreshed only after every row has been read.
                UpdateSignalsGridView("", new EventArgs());

                return true;
            }
            catch (Exception ex)
            {
                SessionLog.WriteError("PopulateProjectFromDataGridView", ex);
                return false;
            }
        }

        /// <summary>
        /// Converts a list of datagridview Excel Rows into a list of Objects and add them and their external protocol pair to the actual exiting Object List
        /// </summary>
        /// <param name="excelRows"></param>
        /// <returns></returns>
        internal override bool AddObjectsFromExcel(List<DataGridViewRow> excelRows, out int firstError)
        {
            // Append mode: same row handling and firstError rule as ReplaceObjectsFromExcel, but
            // new pairs are added after the existing ones, numbered from the current counts.
            firstError = -1;
            try
            {
                for (int i = 0; i < excelRows.Count; i++)
                {
                    firstError = i + 1;
                    bool disabled = false;
                    if (excelRows[i].Cells[10].Value.ToString() == "-")
                    {
                        disabled = true;
                    }
                    AsciiObject internalObj = mInternal.ExtractObjectInfoFromRow(excelRows[i], 0, mInternal.AsciiObjects.Count,disabled);
                    mInternal.AsciiObjects.Add(internalObj);

                    KnxComObject externalObj = mExternal.ExtractObjectInfoFromRow(excelRows[i], mInternal.ColumnsCount, mExternal.KnxObjects.Count);
                    mExternal.KnxObjects.Add(externalObj);
                }

                UpdateSignalsGridView("", new EventArgs());

                return true;
            }
            catch (Exception ex)
            {
                SessionLog.WriteError("PopulateProjectFromDataGridView", ex);
                return false;
            }
        }

        /// <summary>
        /// Validates an imported Excel row and returns the most severe RowValidation found, with
        /// the matching message. The comparisons with &gt; assume that higher enum values are more
        /// severe.
        /// </summary>
        public override RowValidation CheckExcelRowIntegrity(DataGridViewRow row, out string errorMessage)
        {
            RowValidation excelCellsVal;
            //Cells and Summary Validation to avoid wrong excel format and to make it simpler for user to fix mistakes
            DataGridViewRow tempDataRow = new DataGridViewRow();
            // The internal slice is the first ColumnsCount cells, cloned so the validator can
            // change ReadOnly without touching the source row.
            for (int i = 0; i < mInternal.ColumnsCount; i++)
            {
                DataGridViewCell clone = (DataGridViewCell)row.Cells[i].Clone();
                clone.Value = row.Cells[i].Value;
                tempDataRow.Cells.Add(clone);
                clone.ReadOnly = false;
            }
            excelCellsVal = mInternal.CheckThisExcelRow(tempDataRow, out errorMessage);
            // When the internal cells give ERROR, the KNX cells and conversions are not checked
            // and the internal message is returned.
            if (excelCellsVal != RowValidation.ERROR)
            {
                tempDataRow = new DataGridViewRow();

                for (int i = mInternal.GetInternalCols().Count; i < (mExternal.GetExternalCols().Count + mInternal.GetInternalCols().Count); i++)
                {
                    DataGridViewCell clone = (DataGridViewCell)row.Cells[i].Clone();
                    clone.Value = row.Cells[i].Value;
                    tempDataRow.Cells.Add(clone);
                    clone.ReadOnly = false;
                }
                RowValidation excelConVal = mExternal.CheckThisExcelRow(tempDataRow, out string errorMessage2, out int colErrorIndex);

                // The KNX result replaces the internal one, message included, only when it is more
                // severe.
                if (excelConVal > excelCellsVal)
                {
                    errorMessage = errorMessage2;
                    return excelConVal;
                }

                // The conversion check runs last, and its result is returned only when it is more
                // severe than the KNX result; its message is not passed to the caller.
                RowValidation excelConvVal = CheckConversionRowIntegrity(row);

                if (excelConvVal > excelConVal) return excelConvVal;
            }
            return excelCellsVal;
        }
        /// <summary>
        /// This function takes the actual object list and replaces each object depending on scratch mode selected, appends new objects or replaces the ones that have the same GA
        /// </summary>
        /// <param name="dgv"></param>
        /// <param name="replaceMode">0 is add mode, 1 is Scratch mode and 2 is Update</param>
        public override void PopulateProjectFromKNXDataGridView(DataGridView dgv, int replaceMode, bool descGP, bool descGS, bool descGA, bool descObjName, string separator, bool isESF)
        {
            // Keeps the current lists as restore copies. ToList builds new lists that share the
            // same object instances, and these are put back if any row fails.
            mInternal.AsciiObjectsForRestore = new List<AsciiObject>();
            mInternal.AsciiObjectsForRestore =  mInternal.AsciiObjects.ToList();
            mExternal.KnxObjectsForRestore = new List<KnxComObject>();
            mExternal.KnxObjectsForRestore =  mExternal.KnxObjects.ToList();
            // The grid position of the row being processed, 0-based, reported in the failure
            // message. It stays -1 until the first checked row.
            int auxFirstError = -1;
            try
            {
                // Only rows whose first cell converts to true are imported. A replaceMode other
                // than 0, 1 or 2 changes nothing, but the grid is still refreshed.
                if (replaceMode == 0)
                {
                    //Agregar
                    for (int i = 0; i < dgv.Rows.Count; i++)
                    {
                        if (Convert.ToBoolean(dgv.Rows[i].Cells[0].Value))
                        {
                            // The ASCII object's description is built by the KNX side from the ESF
                            // row, using the group and object-name flags and the separator. Both
                            // sides use their current count as the new index, so the pair stays
                            // aligned.
                            auxFirstError = i;
                            mInternal.ExtractObjectInfoFromESFRow(dgv.Rows[i], mInternal.AsciiObjects.Count, isESF, mExternal.ExtractDescriptionFromESF( dgv.Rows[i],  descGP,  descGS,  descGA,  descObjName,  separator, -1));
                            mExternal.ExtractObjectInfoFromESFRow(dgv.Rows[i], mExternal.KnxObjects.Count, isESF);
                        }
                    }
                }
                else if (replaceMode == 1)
                {
                    // Scratch mode empties both lists first and then appends the selected rows
                    // exactly as in mode 0.
                    mInternal.AsciiObjects.Clear();
                    mExternal.KnxObjects.Clear();
                    for (int i = 0; i < dgv.Rows.Count; i++)
                    {
                        if (Convert.ToBoolean(dgv.Rows[i].Cells[0].Value))
                        {
                            auxFirstError = i;
                            mInternal.ExtractObjectInfoFromESFRow(dgv.Rows[i], mInternal.AsciiObjects.Count, isESF, mExternal.ExtractDescriptionFromESF(dgv.Rows[i], descGP, descGS, descGA, descObjName, separator, -1));
                            mExternal.ExtractObjectInfoFromESFRow(dgv.Rows[i], mExternal.KnxObjects.Count, isESF);
                        }
                    }
                }
                else if (replaceMode == 2)
                {
                    //Actualizar
                    for (int i = 0; i < dgv.Rows.Count; i++)
                    {
                        // Update mode matches rows by group address, read from cell 4 for ESF data
                        // and from cell 5 otherwise.
                        if (Convert.ToBoolean(dgv.Rows[i].Cells[0].Value))
                        {
                            auxFirstError = i;
                            List<int> gaIndexes;
                            if (isESF)
                            {
                                gaIndexes = mExternal.CheckIfGAExist(dgv.Rows[i].Cells[4].Value.ToString());
                            }
                            else
                            {
                                gaIndexes = mExternal.CheckIfGAExist(dgv.Rows[i].Cells[5].Value.ToString());
                            }

                            // An address not yet in the project is appended as a new pair.
                            if (gaIndexes.Count == 0)
                            {
                                mInternal.ExtractObjectInfoFromESFRow(dgv.Rows[i], mInternal.AsciiObjects.Count, isESF, mExternal.ExtractDescriptionFromESF(dgv.Rows[i], descGP, descGS, descGA, descObjName, separator, -1));
                                mExternal.ExtractObjectInfoFromESFRow(dgv.Rows[i], mExternal.KnxObjects.Count, isESF);
                            }
                            else
                            {
                                // When the address is already used, every object using it is
                                // rewritten in place on both sides, so no new pair is added.
                                foreach (int gaIndex in gaIndexes)
                                {
                                    mInternal.ReplaceObjectFromESFRow(dgv.Rows[i], gaIndex, isESF);
                                    mExternal.ReplaceObjectFromESFRow(dgv.Rows[i], descGP, descGS, descGA, descObjName, separator, gaIndex, isESF);
                                }
                            }
                        }
                    }
                }
                UpdateSignalsGridView("", new EventArgs());

                // The restore copies are only needed while importing and are emptied once the
                // import succeeds.
                mInternal.AsciiObjectsForRestore.Clear();
                mExternal.KnxObjectsForRestore.Clear();
            }
            catch(Exception ex)
            {
                SessionLog.WriteError(ex);
                // Shows a generic message when no row had been reached yet, and otherwise appends
                // the 0-based grid row position.
                if (auxFirstError == -1)
                    MetroMessageBox.Show(Application.OpenForms[0], Properties.Resources.message_unableUpdate, "", MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
                else
                    MetroMessageBox.Show(Application.OpenForms[0], Properties.Resources.message_unableUpdateIndex + auxFirstError.ToString(), "", MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
                // Puts back the lists saved at the start, so a failed import leaves the project as
                // it was before the call.
                mInternal.AsciiObjects = mInternal.AsciiObjectsForRestore.ToList();
                mExternal.KnxObjects = mExternal.KnxObjectsForRestore.ToList();
                mInternal.AsciiObjectsForRestore.Clear();
                mExternal.KnxObjectsForRestore.Clear();
            }
        }
        #endregion

        #region FORM UPDATE INFO

        /// <summary>
        /// Applies one setting change from the ASCII settings form, choosing the setting by the
        /// sending control's Name. Each case compares the old and new values so that UpdateNeedSave
        /// is raised only on a real change. Unknown control names are ignored.
        /// </summary>
        private void UpdateInfoInternal(object sender, EventArgs e)
        {
            Control control = (Control)sender;
            bool updateNeedSave = false;

            switch (control.Name)
            {
                case "rb_updateCOV":
                    // This case casts sender itself; the other cases cast control, which is the
                    // same object.
                    RadioButton rb_updateCOV = (RadioButton)sender;
                    if (mInternal.DetectCOV != rb_updateCOV.Checked)
                    {
                        updateNeedSave = true;
                    }
                    mInternal.DetectCOV = rb_updateCOV.Checked;
                    break;
                case "cb_ansRequired":
                    CheckBox cb_ansRequired = (CheckBox)control;
                    if (mInternal.AnswerRequired != cb_ansRequired.Checked)
                    {
                        updateNeedSave = true;
                    }
                    mInternal.AnswerRequired = cb_ansRequired.Checked;
                    break;
                case "cb_useCustomStrings":
                    CheckBox cb_useCustomStrings = (CheckBox)control;
                    if (mInternal.CustomStrings != cb_useCustomStrings.Checked)
                    {
                        updateNeedSave = true;
                    }
                    mInternal.CustomStrings = cb_useCustomStrings.Checked;
                    break;
                case "tb_readCmd":
                    if (mInternal.ReadCommand != control.Text)
                    {
                        updateNeedSave = true;
                    }
                    mInternal.ReadCommand = control.Text;
                    break;
                case "tb_writeCmd":
                    if (mInternal.WriteCommand != control.Text)
                    {
                        updateNeedSave = true;
                    }
                    mInternal.WriteCommand = control.Text;
                    break;
                case "cb_media":
                    ComboBox cb_media = (ComboBox)control;
                    if(mInternal.Media != cb_media.SelectedIndex)
                    {
                        updateNeedSave = true;
                    }
                    mInternal.Media = (short)cb_media.SelectedIndex;
                    break;
                case "cb_conType":
                    ComboBox cb_conType = (ComboBox)control;
                    if(mInternal.ConnectionType != cb_conType.SelectedIndex)
                    {
                        updateNeedSave = true;
                    }
                    mInternal.ConnectionType = (short)cb_conType.SelectedIndex;
                    break;
                case "cb_baudrate":
                    ComboBox cb_baudrate = (ComboBox)control;
                    // Baud rate, data bits and stop bits are parsed from the combo text with
                    // Convert.ToInt32, so text that is not a number throws FormatException.
                    if(mInternal.BaudRate != Convert.ToInt32(cb_baudrate.Text))
                    {
                        updateNeedSave = true;
                    }
                    mInternal.BaudRate = Convert.ToInt32(cb_baudrate.Text);
                    break;
                case "cb_dataBits":
                    ComboBox cb_dataBits = (ComboBox)control;
                    if(mInternal.DataBits != Convert.ToInt32(cb_dataBits.Text))
                    {
                        updateNeedSave = true;
                    }
                    mInternal.DataBits = Convert.ToInt32(cb_dataBits.Text);
                    break;
                case "cb_parity":
                    ComboBox cb_parity = (ComboBox)control;
                    if(mInternal.Parity != cb_parity.SelectedIndex)
                    {
                        updateNeedSave = true;
                    }
                    mInternal.Parity = cb_parity.SelectedIndex;
                    break;
                case "cb_stopBits":
                    ComboBox cb_stopBits = (ComboBox)control;
                    if(mInternal.StopBits != Convert.ToInt32(cb_stopBits.Text))
                    {
                        updateNeedSave = true;
                    }
                    mInternal.StopBits = Convert.ToInt32(cb_stopBits.Text);
                    break;
                case "cb_dataType":
                    ComboBox cb_dataType = (ComboBox)control;
                    // Each data-type index sets data bits, stop bits and parity together. Index 3
                    // is the only one with 2 stop bits, and indexes 1 and 2 differ only in parity,
                    // 2 versus 1. An index outside 0 to 3 changes nothing.
                    if(cb_dataType.SelectedIndex == 0)
                    {
                        mInternal.DataBits = 8;
                        mInternal.StopBits = 1;
                        mInternal.Parity = 0;
                    } else if(cb_dataType.SelectedIndex == 1)
                    {
                        mInternal.DataBits = 8;
                        mInternal.StopBits = 1;
                        mInternal.Parity = 2;
                    } else if (cb_dataType.SelectedIndex == 2)
                    {
                        mInternal.DataBits = 8;
                        mInternal.StopBits = 1;
                        mInternal.Parity = 1;
                    } else if (cb_dataType.SelectedIndex == 3)
                    {
                        mInternal.DataBits = 8;
                        mInternal.StopBits = 2;
                        mInternal.Parity = 0;
                    }
                    // This case raises UpdateNeedSave even when the values did not change.
                    updateNeedSave = true;
                    break;
                case "nb_tcpPort":
                    NumericUpDown nb_tcpPort = (NumericUpDown)control;
                    // The NumericUpDown value is a decimal; it is compared to the stored int first
                    // and stored truncated to int.
                    if(mInternal.TcpPort != nb_tcpPort.Value)
                    {
                        updateNeedSave = true;
                    }
                    mInternal.TcpPort = (int)nb_tcpPort.Value;
                    break;
                case "nb_keepAlive":
                    NumericUpDown nb_keepAlive = (NumericUpDown)control;
                    if(mInternal.KeepAlive != nb_keepAlive.Value)
                    {
                        updateNeedSave = true;
                    }
                    mInternal.KeepAlive = (int)nb_keepAlive.Value;
                    break;
                default:
                    break;
            }
            if (updateNeedSave)
            {
                UpdateNeedSave(sender, e);
            }
        }

        /// <summary>
        /// The KNX side applies the change itself and reports through needSave whether anything
        /// changed.
        /// </summary>
        private void UpdateInfoExternal(object sender, EventArgs e)
        {
            bool needSave = false;
            mExternal.UpdateInfoExternal(sender, e, ref needSave);
            if(needSave)
            {
                UpdateNeedSave(sender, e); 
            }
        }

        #endregion


        #region Visibility Methods
        /// <summary>
        /// Collects visible grid column indices. The ASCII side adds its own from offset 0, and the
        /// KNX side adds its own shifted by the ASCII column count.
        /// </summary>
        public override List<int> GetListVisibleCols()
        {
            List<int> listVisibleCols = new List<int>();
            //Internal ASCII
            int p_offset = 0;
            mInternal.GetVisibleColumns(listVisibleCols, p_offset);

            //External KNX
            p_offset = p_offset + mInternal.ColumnsCount;
            mExternal.GetVisibleColumns(listVisibleCols, p_offset);
            return listVisibleCols;
        }

        /// <summary>
        /// Conversion column headers are added only when conversions are enabled for the project;
        /// otherwise the list is empty.
        /// </summary>
        public override List<DataGridViewColumn> GetSpecificColumnHeaders()
        {
            List<DataGridViewColumn> listAux = new List<DataGridViewColumn>();
            //FUNCTIONS//CONVERSIONS//TYPE//COMMENT
            if (ConversionsEnabled())
            {
                listAux.AddRange(JalvirixConversion.GetColumnHeaders());
            }
            return listAux;
        }

        /// <summary>
        /// The form passed in must be a frmInternalAscii; the ASCII side fills its controls with
        /// the current settings.
        /// </summary>
        public override void LoadInternalConfigOptions(Control _form)
        {
            //ASCII internal options
            frmInternalAscii frmConfig = (frmInternalAscii)_form;
            mInternal.LoadFormOptions(frmConfig, false);
        }

        /// <summary>
        /// Only the physical address, converted to its text form, and the extended-address option
        /// are written into the KNX form.
        /// </summary>
        public override void LoadExternalConfigOptions(Control _form)
        {
            frmExternalKnx frmConfig = (frmExternalKnx)_form;
            frmConfig.tb_physicalAddress.Text = JalvirixKnx.ConvertKNXPhysicalAddressToString(mExternal.PhysicalAddress);
            frmConfig.cb_useExtAddresses.Checked = mExternal.UseExtendedAddresses;
        }

        /// <summary>
        /// Returns the next flag value for a button cell. Only columns strictly past the internal
        /// count are forwarded to the KNX side, as relative indices. Any other column, including
        /// the first external column, returns two spaces.
        /// </summary>
        public override string GetButtonValue(object value, int columnIndex)
        {
            string text = "  ";
            string sValue = (string)value;
            if(columnIndex > mInternal.ColumnsCount)
            {
                text = mExternal.GetNextFlagValue(sValue, columnIndex - mInternal.ColumnsCount);
            }
            return text;
        }
        #endregion

        #region Read and Write enable private methods
        /// <summary>
        /// Write permission for a row index is answered by whichever protocol side is asked.
        /// </summary>
        public override bool CheckWriteEnabledInternal(int index)
        {
            return mInternal.GetWriteEnabled(index);
        }
        public override bool CheckWriteEnabledExternal(int index)
        {
            return mExternal.GetWriteEnabled(index);
        }
        #endregion

        /// <summary>
        /// Hides the BACnet auto-naming controls and the auto ASCII-string checkbox, then
        /// subscribes both auto-enumeration handlers. Each call adds another subscription to the
        /// control passed in.
        /// </summary>
        public override Signals_Tab_Utils GetSpecificSignalsHandlers(Signals_Tab_Utils stuControl)
        {
            stuControl.cb_autoBacName.Visible = false;
            stuControl.b_autoEnumBacInstance.Visible = false;
            stuControl.cb_autoASCIIString.Visible = false;
            stuControl.AutoEnumASCII += AutoEnumASCII;
            stuControl.AutoEnumKNX += AutoEnumKNX;
            return stuControl;
        }

        /// <summary>
        /// The sender must be a KnxAutoEnumStruct and e.Args[0] the selected cells. The ASCII
        /// column count is passed so the KNX side can find its own columns. UpdateNeedSave is
        /// raised only when enumeration succeeds.
        /// </summary>
        private void AutoEnumKNX(object sender, MyEventArgs e)
        {
            KnxAutoEnumStruct knxArgs = (KnxAutoEnumStruct)sender;
            DataGridViewSelectedCellCollection clist = (DataGridViewSelectedCellCollection)e.Args[0];
            if(!mExternal.AutoEnumGroupAddresses(knxArgs.StartAddress, knxArgs.Increment, knxArgs.Level,  clist, mInternal.ColumnsCount))
            {
                return;
            }
            UpdateNeedSave(sender, e); 
        }
        /// <summary>
        /// Same pattern for ASCII strings. The sender must be an AsciiAutoEnumStruct, and the
        /// column offset is 0 because the ASCII columns come first.
        /// </summary>
        private void AutoEnumASCII(object sender,MyEventArgs e)
        {
            AsciiAutoEnumStruct asciiArgs = (AsciiAutoEnumStruct)sender;
            DataGridViewSelectedCellCollection clist = (DataGridViewSelectedCellCollection)e.Args[0];
            if(!mInternal.AutoASCIIString(asciiArgs.StartIndex, asciiArgs.Increment, clist, 0))
            {
                return;
            }
            UpdateNeedSave(sender, e); 
        }
        /// <summary>
        /// Swaps the configuration numbers of two grid rows after a move. The number is stored both
        /// in cell 0 and in the first KNX column, at the ASCII column count, so both cells are
        /// updated. Example: moving row 5 above row 4 leaves the moved row showing 4 and the other
        /// row "5".
        /// </summary>
        public override void ModifyMoveRow(DataGridViewRow dataGridViewRow, DataGridViewRow prevRow)
        {
            int aux = Convert.ToInt32(dataGridViewRow.Cells[0].Value);
            dataGridViewRow.Cells[0].Value = prevRow.Cells[0].Value;
            dataGridViewRow.Cells[mInternal.ColumnsCount].Value = prevRow.Cells[0].Value;

            prevRow.Cells[0].Value = aux.ToString();
            prevRow.Cells[mInternal.ColumnsCount].Value = aux.ToString();
        }
        /// <summary>
        /// Columns inside the ASCII range are checked by the ASCII side and columns inside the KNX
        /// range by the KNX side; columnIndex is passed unchanged in both cases. Columns past both
        /// ranges always allow changes to several rows at once.
        /// </summary>
        public override bool ColumnAllowMultiChange(int columnIndex)
        {
            bool ret = true;

            if (columnIndex < mInternal.ColumnsCount)
            {
                ret = mInternal.CheckColumnMultiselect(columnIndex);
            }
            else if (columnIndex < (mInternal.ColumnsCount + mExternal.ColumnsCount))
            {
                ret = mExternal.CheckColumnMultiselect(columnIndex);
            }
            return ret;
        }
        /// <summary>
        /// The ASCII check runs for every column. Only columns strictly past the internal plus
        /// external count also need both sides to allow multi-row conversion changes.
        /// </summary>
        public override bool CheckThisValue(int firstRowIndex, int rowIndex, int columnIndex, object value)
        { 
            if (!mInternal.CheckThisValue(firstRowIndex, rowIndex, columnIndex))
            {
                return false;
            }
            int check = mInternal.GetInternalCols().Count + mExternal.GetExternalCols().Count;
            if (columnIndex > check) //Check if Conversions are allowed
            {
                if (!CheckConversionMultiAllowed(firstRowIndex, rowIndex))
                {
                    return false;
                }

            }
            return true;
        }
        private bool CheckConversionMultiAllowed(int firstRowIndex, int rowIndex)
        {
            return mInternal.CheckConversionMultiAllowed(firstRowIndex, rowIndex) && mExternal.CheckConversionMultiAllowed(firstRowIndex, rowIndex);
        }
        public override InternalProtocol GetInternalProtocol()
        {
            return mInternal;
        }
        public override DataGridViewRow CheckInternalRow(DataGridViewRow tempDataRow, int indexChanged, ref bool isCorrect)
        {
            return mInternal.CheckThisRow(tempDataRow, indexChanged, ref isCorrect);
        }
        public override DataGridViewRow CheckExternalRow(DataGridViewRow tempDataRow, int indexChanged, ref bool isCorrect)
        {
            return mExternal.CheckThisRow(tempDataRow, indexChanged, ref isCorrect);
        }
        /// <summary>
        /// This function checks if the value of the cell is a valid ones given a column and rowIndex, and checks if the value is already in used in another objects column rows
        /// </summary>
        /// <param name="colIndex">Column Index</param>
        /// <param name="rowIndex">Row Index</param>
        /// <param name="formattedValue">New Value</param>
        /// <returns></returns>
        public override bool ValidateCell(int colIndex, int rowIndex, object formattedValue, out string errorMessage)
        {
            errorMessage = "";
            if (colIndex < mInternal.ColumnsCount)
            {
                return mInternal.CheckAllowedValue(colIndex, rowIndex, formattedValue, out errorMessage, out RowValidation rowInt);
            }
            else if(colIndex < (mInternal.ColumnsCount + mExternal.ColumnsCount))
            {
                return mExternal.CheckAllowedValue(colIndex -  mInternal.ColumnsCount, rowIndex, formattedValue, out errorMessage, out RowValidation rowExt);
            }
            return true;
        }

        /// <summary>
        /// Only the KNX DPT column uses the custom combo-box drawing.
        /// </summary>
        internal override bool EnableCustomDGVComboBoxDrawItem(int columnIndex)
        {
            if(columnIndex == (mInternal.ColumnsCount + mExternal.COL_DPT))
            {
                return true;
            }
            return false;
        }

        /// <summary>
        /// The KNX properties are checked first; if they fail, the ASCII check does not run.
        /// </summary>
        public override bool CheckPropertiesV4()
        {
            return (mExternal.CheckPropertiesV4() && mInternal.CheckPropertiesV4());
        }

        #region Web Json Strings
        public override bool HasGatewayImage => true;
        public override bool HasModelSelector => true;
        public override bool HasGatewayInformation => true;
        public override bool HasSupportedLicenses => true;
        public override bool HasSupportedOrderCodes => true;
        public override string GetImagePath => null;
        /// <summary>
        /// License labels match the 600 and 3000 cases handled in UpdateProjectLicense.
        /// </summary>
        public override string[] GetInformationGateway => new string[] { "*Some extra features are only available for S700 products" };
        public override string[] GetAvailableLicense(bool isDualTemplate = false) =>  new string[] { "600 points", "3000 points" };
        public override string[] GetOrderCodes(bool isDualTemplate = false) => new string[] { "INASCKNX***vv00" };
        #endregion

    }

}
