/*
 * Couples an ASCII protocol side with a KNX protocol side into one gateway project, holding two
 * parallel object lists, AsciiObjects and KnxObjects, where the entries at the same position on
 * both sides describe one signal. Grid rows are laid out as the internal columns first, then the
 * external columns, then two conversion cells, and edits are split back at those column offsets
 * and handed to each side to check and save. Creating, inserting, deleting, moving and importing
 * objects act on both lists together, so positions and ConfigID values stay matched. Before code
 * generation PreXBLActions builds sorted lists of enabled objects that point at each other through
 * ExternalID, while checks, license limits and runtime command lines are routed to the side that
 * owns the data.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using System.Xml;
using System.Windows.Forms;
using QuameTix.Protocols;
using QuameTix.Protocols.KNX.External;
using QuameTix.Protocols.ASCII.Internal;
using QuameTix.Properties;
using QuameTix.Protocols.ASCII;
using QuameTix.Protocols.KNX;
using QuameTix.JalvirixUtils;

namespace QuameTix.Projects
{
    /// <summary>
    /// Jalvirix Project Ascii - Knx class objects that implements IntesisProject base class
    /// </summary>
    public class JalvirixProjectAsciiKnx_RT : IntesisProject
    {
        private const string ERROR_MAXOBJECTS = "MAXOBJECTS";

        // Internal and External Protocol implementation
        public InternalAscii mInternal { get; set; }
        /// <summary>
        /// KNX side; its KnxObjects list is kept the same length and order as the ASCII side's
        /// AsciiObjects, so one index addresses both halves of a signal.
        /// </summary>
        public ExternalKnx mExternal { get; set; }

        // Events from IntesisProject that will be implemented in this class
        public override event EventHandler UpdateSignalsGridView;
        /// <summary>
        /// Raised by UpdateThisSignal with the CellModificationModel that either protocol sent as
        /// sender.
        /// </summary>
        public override event EventHandler UpdateThisSignalGridView;
        /// <summary>
        /// UpdateInfoInternal raises this only when a stored value actually changes, except the
        /// data-type preset, which raises it every time.
        /// </summary>
        public override event EventHandler UpdateNeedSave;
        public override event EventHandler AutoEnumASCIIColMainHandler;
        public override event EventHandler AutoEnumKNXColMainHandler;

        #region Base Properties
        public override AppId ApplicationID { get { return AppId.IBOX_ASCII_KNX; } }
        #endregion

        /// <summary>
        /// Read by CheckProject; while false the project fails with a general KNX-parameters error
        /// before the license and object checks run.
        /// </summary>
        private bool CheckKNXParams = true;

        /// <summary>
        /// Constructor of JalvirixProjectAsciiKnx_RT
        /// </summary>
        /// <param name="initializeForm">If is true Internal and external protocols' forms are initialized</param>
        public JalvirixProjectAsciiKnx_RT(bool initializeForm = true) :
            base(Internal_Protocol.ASCII,
                External_Protocol.KNX,
                initializeForm)
        {
            // Initializing internal and external protocols
            mInternal = new InternalAscii(false, initializeForm);
            // Handlers are wired here so refreshes and auto-enumeration requests raised inside
            // either protocol are relayed through this project's own events; both sides share
            // UpdateThisSignal for single-signal refreshes.
            mInternal.UpdateSignalsGridViewInternal += UpdateSignals;
            mInternal.UpdateObjectInDataGridView += UpdateThisSignal;
            mInternal.AutoEnumASCIIString += AutoEnumASCIIString;

            mExternal = new ExternalKnx(initializeForm, DptSpecificSelection.INCLUDE_23_10_11_232);
            mExternal.AutoEnumKNXGroupAddress += AutoEnumKNXGroupAddress;
            mExternal.UpdateObjectInDataGridView += UpdateThisSignal;

            // Registers OEM code 0 in the base-class list.
            OemCodes.Add(0);
        }

        private void AutoEnumKNXGroupAddress(object sender, EventArgs e)
        {
            // Relays the KNX side's auto-enumeration request unchanged, keeping the original
            // sender.
            AutoEnumKNXColMainHandler.Invoke(sender, e);
        }

        public override bool Serie700Allowed() { return true; }

        #region Platform Section
        public override PlatformGw Platform { get { return PlatformGw.RT; } }

        public override bool WiringDiagramAllowed() { return true; }
        #endregion

        #region XML Operations

        // XML parsing
        public override void ParseInternalProtocol(XmlNode node)
        {
            mInternal.ParseProtocolXML(node);
        }

        public override void ParseExternalProtocol(XmlNode node)
        {
            mExternal.ParseProtocolXML(node);
        }

        // XML Saving
        public override XmlElement GetInternalXMLNode(ref XmlElement node, XmlDocument xDoc)
        {
            // The ref node is handed to the protocol by value, so the protocol returns the element
            // to use rather than replacing the caller's reference.
            return mInternal.GetXMLProtocol(node, xDoc);
        }

        // XML Saving
        public override XmlElement GetExternalXMLNode(ref XmlElement node, XmlDocument xDoc)
        {
            return mExternal.GetXMLProtocol(node, xDoc);
        }
        #endregion

        #region V4 Section Methods
        public override bool ParseInternalProtocolFromV4(
            JalvirixIni iniFile,
            string signalsFile,
            string externalName,
            out ProjectErrorV4 error)
        {
            // error only changes inside the catch, so a true result is always paired with OK.
            error = ProjectErrorV4.OK;
            
            try
            {
                // Each INI value goes through V4Utils.ExtractV4Value before conversion; a missing
                // key, a value Convert.ToInt32 cannot read, or a failure in the object import
                // lands in the catch and becomes PARSE_INT_PROTOCOL.
                mInternal.BaudRate = Convert.ToInt32(V4Utils.ExtractV4Value(true, iniFile.IniReadValue("ASCII", "Baudios", "")));
                mInternal.Media = Convert.ToInt32(V4Utils.ExtractV4Value(false, iniFile.IniReadValue("ASCII", "RS_TCP", "0")));
                // Connection type, the write and read command strings and the keep-alive of 30 are
                // not read from the INI file but fixed for imported projects.
                mInternal.ConnectionType = 0;
                mInternal.TcpPort = Convert.ToInt32(V4Utils.ExtractV4Value(false, iniFile.IniReadValue("ASCII", "Port", "0")));
                mInternal.WriteCommand = "=";
                mInternal.ReadCommand = "?";
                mInternal.KeepAlive = 30;

                // Objects are read from the signals file with the external protocol name "KNX";
                // ParseExternalProtocolFromV4 reads the KNX half from the signals file it is
                // given.
                mInternal.ParseASCIIObjectsFromV4(signalsFile, "KNX");
            }
            catch
            {
                error = ProjectErrorV4.PARSE_INT_PROTOCOL;
                return false;
            }
            return true;
        }

        public override bool ParseExternalProtocolFromV4(JalvirixIni iniFile,
            string signalsFile, string externalName,
            out List<ConversionV4> conversions,
            out ProjectErrorV4 error)
        {
            // No conversions come out of this import, so the out list is null on both success and
            // failure.
            conversions = null;

            bool ret = false; 

            error = ProjectErrorV4.OK;

            try
            {
                // The physical address string from the EIB section is converted to its numeric
                // form; the three keys then get fixed values.
                mExternal.PhysicalAddress = JalvirixKnx.ConvertStringToPhysicalKNXAddress(iniFile.IniReadValue("EIB","PhyAdd", ""));
                mExternal.Key1 = "0001";
                mExternal.Key2 = "0002";
                mExternal.Key3 = "0003";

                mExternal.ParseKNXObjectsFromASCIIV4(signalsFile);

                ret = true;
            }
            catch
            {
                error = ProjectErrorV4.PARSE_EXT_PROTOCOL;
                return false;
            }

            return ret;
        }
        #endregion

        #region XBL Section

        public override bool CreateInternalXBLNode(out XblNode internalNode, out string messageError)
        {
            return mInternal.CreateInternalXBLNode(out internalNode, out messageError);
        }

        public override bool CreateExternalXBLNode(out XblNode externalNode, out string messageError)
        {
            return mExternal.CreateExternalXBLNode(out externalNode, out messageError);
        }

        public override bool PreXBLActions(out string messageError)
        {
            messageError = "";
            try
            {
                // Fresh lists are made on every run so enabled-object data from an earlier build
                // or license check does not carry over; the link table is reset as well.
                mInternal.EnabledAsciiObjects = new List<AsciiObject>();
                mExternal.EnabledKnxObjects = new List<KnxComObject>();
                ProjectLinkTable = new LinkTable();

                // Only enabled signals are kept; each ASCII copy gets ExternalID equal to its
                // position in the enabled list, and the KNX object at the same source index is
                // added at that same position, so both lists start index-aligned.
                for (int i = 0; i < mInternal.AsciiObjects.Count; i++)
                {
                    if (mInternal.AsciiObjects[i].Enabled)
                    {
                        AsciiObject ascii = new AsciiObject(mInternal.AsciiObjects[i]);
                        ascii.ExternalID = (Int16)mInternal.EnabledAsciiObjects.Count;
                        mInternal.EnabledAsciiObjects.Add(ascii);
                        mExternal.EnabledKnxObjects.Add(mExternal.KnxObjects[i]);
                    }
                }

                // Ordinal sorting by AsciiString reorders only the ASCII list; from here on each
                // ASCII object's ExternalID still holds its pre-sort position, which is the index
                // of its KNX partner.
                mInternal.EnabledAsciiObjects = mInternal.EnabledAsciiObjects.OrderBy(x => x.AsciiString, StringComparer.Ordinal).ToList();
                // Links KNX to ASCII: the KNX object at each ASCII object's ExternalID gets
                // ExternalID equal to that ASCII object's sorted position. Example: enabled
                // strings "B","A" get ExternalID 0,1; after sorting, "A" (1) sits at 0 and "B" (0)
                // at 1, so KNX 1 gets 0 and KNX 0 gets 1.
                for (int i = 0; i < mInternal.EnabledAsciiObjects.Count; i++)
                {
                    Int32 externalId = mInternal.EnabledAsciiObjects[i].ExternalID;
                    if (externalId != -1)
                    {
                        // A new KNX object is built and stored in place of the list entry, so the
                        // ExternalID change lands on that new instance and not on the object
                        // EnabledKnxObjects took from KnxObjects.
                        KnxComObject knx = new KnxComObject(mExternal.EnabledKnxObjects[externalId]);
                        knx.ExternalID = (Int16)i;
                        mExternal.EnabledKnxObjects[externalId] = knx;
                    }
                }
                // Links ASCII back to KNX using the IDs just written: in the example KNX 0
                // (ExternalID 1) sets "B" to 0 and KNX 1 (ExternalID 0) sets "A" to 1, so every
                // sorted ASCII object points at its KNX partner's index and the reverse.
                for (int i = 0; i < mExternal.EnabledKnxObjects.Count; i++)
                {
                    Int32 externalId = mExternal.EnabledKnxObjects[i].ExternalID;
                    if (externalId != -1)
                    {
                        AsciiObject ascii = new AsciiObject(mInternal.EnabledAsciiObjects[externalId]);
                        ascii.ExternalID = (Int16)i;
                        mInternal.EnabledAsciiObjects[externalId] = ascii;
                    }
                }
                // Conversions are built last, once the enabled lists are final.
                CreateConversionsTable();
            }
            catch (Exception ex)
            {
                // Any exception is logged and reported through the localized pre-build message.
                SessionLog.WriteError(ex);
                messageError = Properties.Resources.error_preXBLActions;
                return false;
            }
            return true;
        }

        private void CreateConversionsTable()
        {
            try
            {
                // Both lists are replaced on every call, and both protocols append to the same
                // ActiveConversions list, ASCII side first, so the order of the two calls fixes
                // the order of the entries.
                ActiveConversions = new List<Conversion>();
                ActiveMappings = new List<RemapLut>();
                mInternal.CreateConversionsTable(mFilters, mOperations, ActiveConversions);
                mExternal.CreateConversionsTable(mFilters, mOperations, ActiveConversions);
            }
            catch (Exception ex)
            {
                // Failures are logged and swallowed, so PreXBLActions still returns true with
                // whatever conversions were added before the exception.
                SessionLog.WriteError(ex);
            }
        }

        public override bool PostXBLActions(out string messageError)
        {
            messageError = "";
            return true;
        }

        public override bool CheckProjectAfterXblActions(out string messageError)
        {
            // The && short-circuits: the KNX check runs only when the ASCII check passes, and
            // messageError holds the message of the last check that ran.
            if (mInternal.CheckObjectsAfterXblActions(out messageError) &&
                mExternal.CheckObjectsAfterXblActions(out messageError))
                return true;
            return false;
        }

        public override bool UpdateProjectParametersFromXBL(List<XblElement> xblInfo)
        {
            try
            {
                // Only element 3 of the XBL data is used, cast to XblNode; a shorter list or an
                // element of another type throws and ends in the false result.
                mExternal.UpdateKNXParametersFromXBL((XblNode)xblInfo[3]);
            }
            catch (Exception ex)
            {
                SessionLog.WriteError(ex);
                return false;
            }
            return true;
        }
        #endregion

        #region License Section
        /// <summary>
        /// Maps the license code to object limits: the 600 code and any other number give 600
        /// objects and group addresses with 1200 associations; -1, the 3000 code and a non-numeric
        /// string give 3000 with 6000. Associations are twice the object count in every branch.
        /// Example: "abc" fails TryParse and sets 3000.
        /// </summary>
        public override void UpdateProjectLicense(string appLicense)
        {
            // Variable for integer parsing purposes
            int license;

            // If we receive a string convertible into an integer...
            if (int.TryParse(appLicense, out license))
            {
                switch (license)
                {
                    // We update this project's max objects to 3000
                    case -1:
                        mInternal.MaxObjects = 3000;
                        mExternal.MaxGAddress = 3000;
                        mExternal.MaxAssociations = 6000;
                        mExternal.MaxObjects = 3000;
                        break;
                    case (int)eLicencias.Lic600:
                        mInternal.MaxObjects = 600;
                        mExternal.MaxGAddress = 600;
                        mExternal.MaxAssociations = 1200;
                        mExternal.MaxObjects = 600;
                        break;
                    // We update this project's max objects to 3000
                    case (int)eLicencias.Lic3000:
                        mInternal.MaxObjects = 3000;
                        mExternal.MaxGAddress = 3000;
                        mExternal.MaxAssociations = 6000;
                        mExternal.MaxObjects = 3000;
                        break;
                    // By default, we update this project's max objects to 600
                    default:
                        mInternal.MaxObjects = 600;
                        mExternal.MaxGAddress = 600;
                        mExternal.MaxAssociations = 1200;
                        mExternal.MaxObjects = 600;
                        break;
                }
            }
            else
            {
                // If it is not convertible, we update this project's
                // max objects to 3000
                mInternal.MaxObjects = 3000;
                mExternal.MaxGAddress = 3000;
                mExternal.MaxAssociations = 6000;
                mExternal.MaxObjects = 3000;
            }
        }

        /// <summary>
        /// Always the 3000-object code, whatever license is active.
        /// </summary>
        public override int GetMaxLicense()
        {
            return (int)eLicencias.Lic3000;
        }

        /// <summary>
        /// The enabled flag of the ASCII object stands for the whole signal, as CheckObjects and
        /// PreXBLActions also use it.
        /// </summary>
        public override int GetActiveSignals()
        {
            int activeSignals = 0;
            foreach (var obj in mInternal.AsciiObjects)
            {
                if (obj.Enabled)
                    activeSignals += 1;
            }
            return activeSignals;
        }

        public override int GetMaxSignals()
        {
            // Holds whatever UpdateProjectLicense last set, 600 or 3000.
            return mInternal.MaxObjects;
        }

        public override int GetMaxSignalsDisconnected()
        {
            // Returns the 3000-object code regardless of the active license.
            return (int)eLicencias.Lic3000;
        }

        /// <summary>
        /// Gets the type of license.
        /// </summary>
        /// <param name="license">The license.</param>
        /// <returns>The type of license</returns>
        internal static string GetLicenseComment(string license)
        {
            // The argument must be a number string, as Convert.ToInt32 throws on anything else;
            // codes other than the two known ones give "-".
            switch (Convert.ToInt32(license))
            {
                case (int)eLicencias.Lic600:
                    return "Max GA=600 / Max Associations=1200";
                case (int)eLicencias.Lic3000:
                    return "Max GA=3000 / Max Associations=6000";
                default:
                    return "-";
            }
        }
        #endregion

        #region Structure Handling
        public override DataGridViewRow CheckThisRow(DataGridViewRow oldDataRow,
            ref bool isCorrect, int indexChanged)
        {
            // newDataRow is the same object as oldDataRow, so checked values are written straight
            // into the caller's row; only the temporary rows are separate.
            DataGridViewRow newDataRow = oldDataRow;
            DataGridViewRow tempDataRow = new DataGridViewRow();

            // The internal half is validated on copies: each cell is cloned with its value, and
            // the original is made editable first so the clone starts editable and the protocol
            // can mark which cells to lock again.
            for (int i = 0; i < mInternal.GetInternalCols().Count; i++)
            {
                oldDataRow.Cells[i].ReadOnly = false;
                DataGridViewCell newCelll = (DataGridViewCell)oldDataRow.Cells[i].Clone();
                newCelll.Value = oldDataRow.Cells[i].Value;
                tempDataRow.Cells.Add(newCelll);
                newCelll.ReadOnly = false;   // We select which cells are going to return to original state
            }

            // The internal protocol receives the changed column index as is, because internal
            // columns start at 0.
            tempDataRow = mInternal.CheckThisRow(tempDataRow, indexChanged, ref isCorrect);

            // A rejected internal half stops the check before any external column is examined;
            // null tells the caller the row is invalid.
            if (!isCorrect) return null;

            // Update requested cells of original object
            for (int i = 0; i < mInternal.GetInternalCols().Count; i++)
            {
                // Values and ReadOnly flags both come back, so locks set by the protocol check
                // reach the grid.
                newDataRow.Cells[i].Value = tempDataRow.Cells[i].Value;
                newDataRow.Cells[i].ReadOnly = tempDataRow.Cells[i].ReadOnly;
            }
            tempDataRow = new DataGridViewRow();

            // External protocol now
            for (int i = mInternal.GetInternalCols().Count; i < mExternal.GetExternalCols().Count + mInternal.GetInternalCols().Count; i++)
            {
                oldDataRow.Cells[i].ReadOnly = false;
                DataGridViewCell newCelll = (DataGridViewCell)oldDataRow.Cells[i].Clone();
                newCelll.Value = oldDataRow.Cells[i].Value;
                tempDataRow.Cells.Add(newCelll);
                newCelll.ReadOnly = false;   // We select which cells are going to return to original state
            }

            // The external check gets the changed column relative to its own first column: with 8
            // internal columns, a change in grid column 10 reaches it as 2, while an internal
            // change gives a negative index.
            tempDataRow = mExternal.CheckThisRow(tempDataRow, indexChanged - mInternal.GetInternalCols().Count, ref isCorrect);

            if (!isCorrect) return null;

            // Update requested cells of original object
            int j = mInternal.GetInternalCols().Count;
            for (int i = j; i < mExternal.GetExternalCols().Count + j; i++)
            {
                int a = i - j;
                DataGridViewCell cell = tempDataRow.Cells[a];
                // Cells the external check left null are skipped, keeping the original value and
                // lock state.
                if (cell != null)
                {
                    newDataRow.Cells[i].Value = cell.Value;
                    newDataRow.Cells[i].ReadOnly = cell.ReadOnly;
                }
            }
            // Project-wide rules run last, so their ReadOnly settings override those either
            // protocol set.
            newDataRow = CheckThisRowSpecific(newDataRow, indexChanged);
            return newDataRow;
        }
        #endregion

        #region Rows and Columns Handling
        private void UpdateSignals(Object sender, EventArgs e)
        {
            // Relays the refresh with an empty string as sender instead of the protocol object.
            UpdateSignalsGridView("", e);
        }

        private void UpdateThisSignal(Object sender, EventArgs e)
        {
            // Protocols must pass a CellModificationModel as sender; any other type fails this
            // cast.
            CellModificationModel model = (CellModificationModel)sender;
            UpdateThisSignalGridView(model, e);
        }

        private void AutoEnumASCIIString(Object sender, EventArgs e)
        {
            AutoEnumASCIIColMainHandler(sender, e);
        }

        public override bool PopulateSignalsGridView(out List<DataGridViewRow> rows, out string errorMessage)
        {
            // One row per ASCII object index i; the KNX object at the same index fills the
            // external half and PopulateExtraParameters appends the two conversion cells, giving
            // internal, external and conversion columns in that order.
            List<DataGridViewRow> dataRow = new List<DataGridViewRow>();
            try
            {
                for (int i = 0; i < mInternal.AsciiObjects.Count; i++)
                {
                    DataGridViewRow dataGridViewRow = new DataGridViewRow();
                    mInternal.PopulateRow(ref dataGridViewRow, i);
                    mExternal.PopulateRow(ref dataGridViewRow, i);
                    PopulateExtraParameters(ref dataGridViewRow, i);

                    Color foreColor = JalvirixColors.FORE_CELL_ENABLED;

                    foreach (DataGridViewCell cell in dataGridViewRow.Cells)
                    {
                        // Virtual signals get the virtual back color; otherwise a true value in
                        // cell 1 sets white and a false one keeps the default; every cell gets the
                        // enabled fore color.
                        if (mInternal.AsciiObjects[i].IsVirtual)
                            cell.Style.BackColor = JalvirixColors.BACK_CELL_VIRTUAL;
                        else if (Convert.ToBoolean(dataGridViewRow.Cells[1].Value))
                            cell.Style.BackColor = Color.White;
                        cell.Style.ForeColor = foreColor;
                    }

                    dataRow.Add(dataGridViewRow);
                    // The row is added to the list before the visual and read-only rules run;
                    // CheckThisRowSpecific receives the row's index in the result list.
                    ApplyRowVisualization(dataGridViewRow, i);
                    CheckThisRowSpecific(dataGridViewRow, -1, dataRow.Count - 1);
                }
            }
            catch (Exception ex)
            {
                // On any exception no rows are returned and the message is the localized prefix
                // followed by the exception text.
                errorMessage = Properties.Resources.message_errorDataGrid + ex.Message;
                rows = null;
                return false;
            }

            rows = dataRow;
            errorMessage = "";
            return true;
        }

        public override DataGridViewRow CheckThisRowSpecific(DataGridViewRow dataGridViewRow,
            int indexChanged, int rowIndex = -1)
        {
            // The ASCII read/write and analog/digital cells are derived from the KNX flags and
            // data type first, so they are recomputed on every check rather than kept from user
            // input.
            dataGridViewRow = ModifyASCIIObjectTypeFromKNX(dataGridViewRow);

            // Cell 0 shows the 1-based ConfigID; subtracting 1 gives the object index, which
            // relies on ConfigID matching list position. Example: a row showing 5 reads
            // AsciiObjects[4].
            int cfgId = Convert.ToInt32(dataGridViewRow.Cells[0].Value) - 1;
            // Virtual signals lock their identity and type cells plus the first conversion cell,
            // at index internal plus external column count; normal signals lock only the two
            // derived cells.
            if (mInternal.AsciiObjects[cfgId].IsVirtual)
            {
                dataGridViewRow.Cells[mInternal.COL_CONFIGID].ReadOnly = true;
                dataGridViewRow.Cells[mInternal.COL_DESCRIPTION].ReadOnly = true;
                dataGridViewRow.Cells[mInternal.COL_DIGITAL].ReadOnly = true;
                dataGridViewRow.Cells[mInternal.COL_READWRITE].ReadOnly = true;
                dataGridViewRow.Cells[mInternal.ColumnsCount + mExternal.ColumnsCount].ReadOnly = true;
            }
            else
            {
                dataGridViewRow.Cells[mInternal.COL_DIGITAL].ReadOnly = true;
                dataGridViewRow.Cells[mInternal.COL_READWRITE].ReadOnly = true;
            }
            // The ASCII string cell is read-only while automatic ASCII strings are on and editable
            // otherwise, for every kind of row.
            dataGridViewRow.Cells[mInternal.COL_ASCIISTRING].ReadOnly = mInternal.UseAutoASCIIString;
            
            return dataGridViewRow;
        }

        private DataGridViewRow ModifyASCIIObjectTypeFromKNX(DataGridViewRow row)
        {
            // READ is the starting value and stays when none of the four flags is set.
            AsciiReadWrite rw = AsciiReadWrite.READ;
            AsciiAdMode ad;
            int internalCount = mInternal.GetInternalCols().Count;

            string isWriteString = row.Cells[internalCount + mExternal.COL_T].Value.ToString();
            string isReadString = row.Cells[internalCount + mExternal.COL_R].Value.ToString();
            string isStatus = row.Cells[internalCount + mExternal.COL_W].Value.ToString();
            string isUpdate = row.Cells[internalCount + mExternal.COL_U].Value.ToString();
            string dpt = row.Cells[internalCount + mExternal.COL_DPT].Value.ToString();

            // Any of the T or R flags set gives WRITE, any of W or U gives READ, and one from each
            // pair gives READ_WRITE. Example: T set together with U set yields READ_WRITE.
            if ((isWriteString == "T" || isReadString == "R") && (isStatus == "W" || isUpdate == "U"))
            {
                rw = AsciiReadWrite.READ_WRITE;
            }
            else if (isWriteString == "T" || isReadString == "R")
            {
                rw = AsciiReadWrite.WRITE;
            }
            else if (isStatus == "W" || isUpdate == "U")
            {
                rw = AsciiReadWrite.READ;
            }

            // Data types whose text starts with "1." count as digital and all others as analog;
            // "1.001: switch" is digital, while "10.001" fails the prefix test and is analog.
            if (dpt.StartsWith("1."))
            {
                ad = AsciiAdMode.DIGITAL;
            }
            else
            {
                ad = AsciiAdMode.ANALOG;
            }
            row.Cells[mInternal.COL_READWRITE].Value = JalvirixAscii.GetRWStringFromIndex(rw);
            row.Cells[mInternal.COL_DIGITAL].Value = JalvirixAscii.ConvertADToString(ad);
            
            return row;
        }

        private void PopulateExtraParameters(ref DataGridViewRow row, int i)
        {
            ////ConversionsTable
            DataGridViewTextButtonCell cellb;
            // Two cells are appended: a text cell with the encoded conversion string and a
            // text-button cell showing "-" or the enabled label. SaveConversionsFromRow reads the
            // conversion string from the row's second-to-last cell, where this text cell sits when
            // these two are the last cells added.
            DataGridViewTextBoxCell cell = new DataGridViewTextBoxCell();
            cell.Value = "";
            cellb = new DataGridViewTextButtonCell();

            // The handler finds the grid through control.Parent.Parent and uses its first selected
            // cell; the object index is reread from cell 0 of that row at click time, overwriting
            // the captured i, so the dialog edits the signal the row shows at that moment even
            // after rows have moved.
            cellb.ButtonClickHandler += delegate (object o, TextButton.TextButtonEventArgs e)
            {
                Control control = (Control)o;
                DataGridViewCell cCell = ((DataGridView)control.Parent.Parent).SelectedCells[0];
                i = Convert.ToInt32(cCell.OwningRow.Cells[0].Value) - 1;
                // The text cell is taken as the cell directly to the left of the clicked button
                // cell.
                DataGridViewCell cCell2 = ((DataGridView)control.Parent.Parent).Rows[cCell.RowIndex].Cells[cCell.ColumnIndex - 1];

                ConversionObject internalObject = new ConversionObject(mInternal.AsciiObjects[i]);
                ConversionObject externalObject = new ConversionObject(mExternal.KnxObjects[i]);


                using (frmSelectConversion frmConversion =
                            new frmSelectConversion(mFilters, mOperations, internalObject, externalObject, Internal_Protocol.ASCII,External_Protocol.KNX))
                {
                    frmConversion.StartPosition = FormStartPosition.CenterParent;
                    frmConversion.ShowDialog();

                    if (frmConversion.SaveResults)
                    {
                        // Each side's object is replaced by ReplaceConversions, using the objects
                        // edited in the dialog.
                        mInternal.AsciiObjects[i] = JalvirixConversion.ReplaceConversions(mInternal.AsciiObjects[i], frmConversion.InternalObject);
                        mExternal.KnxObjects[i] = JalvirixConversion.ReplaceConversions(mExternal.KnxObjects[i], frmConversion.ExternalObject);

                        // With no filters or operations on either side the text cell is cleared
                        // and the button shows "-"; otherwise the text cell gets the encoded
                        // string and the button the enabled label.
                        if (frmConversion.InternalObject.FilterIDs.Count == 0 &&
                            frmConversion.InternalObject.OperationIDs.Count == 0 &&
                            frmConversion.ExternalObject.FilterIDs.Count == 0 &&
                            frmConversion.ExternalObject.OperationIDs.Count == 0)
                        {
                            cCell2.Value = "";
                            e.Text = "-";
                        }
                        else
                        {
                            cCell2.Value = JalvirixConversion.CreateStringFromConversions(frmConversion.InternalObject.FilterIDs, frmConversion.InternalObject.OperationIDs, frmConversion.ExternalObject.FilterIDs, frmConversion.ExternalObject.OperationIDs);
                            e.Text = Properties.Resources.text_enabled;
                        }
                        // Need-save is raised only when the dialog saved results; a cancelled
                        // dialog changes nothing, but the click is still marked handled.
                        UpdateNeedSave("", e);
                    }
                }
                e.Handled = true;
            };

            // Initial state: the button shows the enabled label when either side has at least one
            // filter or operation.
            if(mInternal.AsciiObjects[i].FilterIDs.Count != 0 ||
                mInternal.AsciiObjects[i].OperationIDs.Count != 0 ||
                mExternal.KnxObjects[i].FilterIDs.Count != 0 ||
                mExternal.KnxObjects[i].OperationIDs.Count != 0)
            {
                cell.Value = JalvirixConversion.CreateStringFromConversions(mInternal.AsciiObjects[i].FilterIDs, mInternal.AsciiObjects[i].OperationIDs, mExternal.KnxObjects[i].FilterIDs, mExternal.KnxObjects[i].OperationIDs);
                cellb.Value = Properties.Resources.text_enabled;
            }
            else
            {
                cellb.Value = "-";
            }
            row.Cells.Add(cell);
            row.Cells.Add(cellb);
            // Virtual signals cannot open the conversion dialog, as their button cell is
            // read-only.
            if (mInternal.AsciiObjects[i].IsVirtual)
            {
                cellb.ReadOnly = true;
            }
        }

        public override void UpdateObjectsFromRowInfo(DataGridViewRow oldDataRow, int rowIndex)
        {
            DataGridViewRow tempDataRow = new DataGridViewRow();
            // The object index is taken from the ConfigID in cell 0 minus 1 rather than from
            // rowIndex.
            int indexCfg = Convert.ToInt32(oldDataRow.Cells[0].Value) - 1;
            // The internal columns are copied into a separate row so SaveThisRow sees indexes from
            // 0; the external half is copied the same way from offset internal column count.
            for (int i = 0; i < mInternal.GetInternalCols().Count; i++)
            {
                DataGridViewCell newCelll = (DataGridViewCell)oldDataRow.Cells[i].Clone();
                newCelll.Value = oldDataRow.Cells[i].Value;
                tempDataRow.Cells.Add(newCelll);
            }

            mInternal.SaveThisRow(tempDataRow, indexCfg);
            tempDataRow = new DataGridViewRow();

            for (int i = mInternal.GetInternalCols().Count; i < mInternal.GetInternalCols().Count + mExternal.GetExternalCols().Count; i++)
            {
                DataGridViewCell newCelll = (DataGridViewCell)oldDataRow.Cells[i].Clone();
                newCelll.Value = oldDataRow.Cells[i].Value;
                tempDataRow.Cells.Add(newCelll);
            }
            mExternal.SaveThisRow(tempDataRow, indexCfg);
            SaveConversionsFromRow(oldDataRow, indexCfg);
        }
        private void SaveConversionsFromRow(DataGridViewRow oldDataRow, int indexCfg)
        {
            // All four lists are decoded from the same conversion text cell; the first flag
            // selects the ASCII side and the second selects filters, as the assignments show.
            mInternal.AsciiObjects[indexCfg].OperationIDs = JalvirixConversion.ConvertStringToConversion(true,false, oldDataRow.Cells[oldDataRow.Cells.Count - 2].Value.ToString());
            mInternal.AsciiObjects[indexCfg].FilterIDs = JalvirixConversion.ConvertStringToConversion(true, true, oldDataRow.Cells[oldDataRow.Cells.Count - 2].Value.ToString());

            mExternal.KnxObjects[indexCfg].OperationIDs = JalvirixConversion.ConvertStringToConversion(false, false, oldDataRow.Cells[oldDataRow.Cells.Count - 2].Value.ToString());
            mExternal.KnxObjects[indexCfg].FilterIDs = JalvirixConversion.ConvertStringToConversion(false, true, oldDataRow.Cells[oldDataRow.Cells.Count - 2].Value.ToString());
        }


        public override DataGridViewRow CreateNewRow(int indexRow = -1)
        {
            DataGridViewRow dataGridViewRow = new DataGridViewRow();
            // Appends when no position is given or the list is empty: the new pair takes ConfigID
            // equal to the current count, named Obj_n with ASCII string D plus n padded to four
            // digits. Example: with 7 objects it creates Obj_7 and D0007, with KNX type 1.001:
            // switch.
            if (indexRow == -1 || mInternal.AsciiObjects.Count == 0)
            {
                mInternal.CreateASCIIObject(mInternal.AsciiObjects.Count, mInternal.AsciiObjects.Count, "Obj_" + mInternal.AsciiObjects.Count.ToString(), false, "D" + mInternal.AsciiObjects.Count.ToString().PadLeft(4, '0'), AsciiReadWrite.READ, false, AsciiAdMode.ANALOG, false, false, false, -1, false);
                mExternal.CreateKNXObject(mExternal.KnxObjects.Count, mExternal.KnxObjects.Count, "1.001: switch", "", true, false, false, true, false, true,3,0,0,null);
                dataGridViewRow = new DataGridViewRow();
                // Both objects exist now, so count minus 1 on either list is the same new index.
                mInternal.PopulateRow(ref dataGridViewRow, mExternal.KnxObjects.Count - 1);
                mExternal.PopulateRow(ref dataGridViewRow, mInternal.AsciiObjects.Count - 1);
                PopulateExtraParameters(ref dataGridViewRow, mInternal.AsciiObjects.Count - 1);
            }
            else
            {
                // Insert branch: both sides shift their ConfigIDs with the same arguments, the new
                // pair takes the ConfigID after the object at indexRow, and both lists are
                // re-sorted by ConfigID to place it. The row returned from this branch has no
                // cells.
                mInternal.IncrementIdxConfig(indexRow, 1);
                mExternal.IncrementIdxConfig(indexRow, 1);
                int objConfigId = mInternal.AsciiObjects[indexRow].ConfigID + 1;
                mInternal.CreateASCIIObject(objConfigId, objConfigId, "Obj_" + objConfigId.ToString(), false, "D" + objConfigId.ToString().PadLeft(4, '0'), AsciiReadWrite.READ, false, AsciiAdMode.ANALOG, false, false, false, -1, false);
                mExternal.CreateKNXObject(objConfigId, objConfigId, "1.001: switch", "", true, false, false, true, false, true, 3, 0, 0, null);

                mInternal.AsciiObjects = mInternal.AsciiObjects.OrderBy(x => x.ConfigID).ToList();
                mExternal.KnxObjects = mExternal.KnxObjects.OrderBy(o => o.ConfigID).ToList();
            }
            return dataGridViewRow;
        }

        public override void CreateRows(int count, int indexRow = -1)
        {
            // Only inserting is handled: with indexRow -1 nothing is created. Example: if the
            // object at indexRow has ConfigID 4 after the shift and count is 3, ConfigIDs 5 to 7
            // are created with strings D0005 to D0007.
            if (indexRow != -1)
            {
                mInternal.IncrementIdxConfig(indexRow, count);
                mExternal.IncrementIdxConfig(indexRow, count);

                int objConfigId = mInternal.AsciiObjects[indexRow].ConfigID + 1;

                for (int i = objConfigId; i < objConfigId + count; i++)
                {
                    mInternal.CreateASCIIObject(i, (Int16)i, "Obj_" + i.ToString(), false, "D" + i.ToString().PadLeft(4, '0'), AsciiReadWrite.READ, false, AsciiAdMode.ANALOG, false, false, false, -1, false);
                    mExternal.CreateKNXObject(i, (Int16)i, "1.001: switch", "", true, false, false, true, false, true, 3, 0, 0, null);
                }

                mInternal.AsciiObjects = mInternal.AsciiObjects.OrderBy(x => x.ConfigID).ToList();
                mExternal.KnxObjects = mExternal.KnxObjects.OrderBy(o => o.ConfigID).ToList();
            }
        }

        public override void DeleteObject(int index)
        {
            // The same index is removed from both lists, then every object on both sides is
            // rebuilt with ConfigID and ExternalID equal to its new position. Example: deleting
            // index 1 of 4 renumbers the old 2 and 3 to 1 and 2.
            mInternal.AsciiObjects.RemoveAt(index);
            mExternal.KnxObjects.RemoveAt(index);

            //We need to update the ConfigID
            for (int i = 0; i < mInternal.AsciiObjects.Count; i++)
            {
                AsciiObject obj = new AsciiObject(mInternal.AsciiObjects[i]);
                obj.ConfigID = (Int16)i;
                obj.ExternalID = (Int16)i;
                mInternal.AsciiObjects[i] = obj;
            }
            for (int i = 0; i < mExternal.KnxObjects.Count; i++)
            {
                KnxComObject obj = new KnxComObject(mExternal.KnxObjects[i]);
                obj.ConfigID = (Int16)i;
                obj.ExternalID = (Int16)i;
                mExternal.KnxObjects[i] = obj;
            }
        }
        public override bool IsRemovableRow(int index)
        {
            if (mInternal.AsciiObjects[index].IsFixed)
                return false;
            else
                return true;
        }
        public override bool IsVirtualRow(int index)
        {
            if (mInternal.AsciiObjects[index].IsVirtual)
                return true;
            else
                return false;
        }
        /// <summary>
        /// Moves one position at a time through MoveRowByOne and reports 1.
        /// </summary>
        public override int ModifyObjectsPosition(int index, SignalsMove move)
        {
            MoveRowByOne(index, move);
            return 1;
        }

        private void MoveRowByOne(int index, SignalsMove move)
        {
            // Both sides move the same index in the same direction so each pair stays aligned.
            mInternal.MoveRowByOne(index, move);
            mExternal.MoveRowByOne(index, move);
        }
        #endregion

        #region Code Generation Main Methods
        public override bool CheckProject(ref int firstError, bool isDHCP, out ErrorCheckProject error, out string errorMessage, out bool showWarning, out string warningMessage)
        {
            errorMessage = "";
            showWarning = false;
            warningMessage = "";

            // Checks run in a fixed order and stop at the first failure: at least one enabled
            // object, the KNX parameter flag, the license limits, then each object.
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

            if (!CheckLicense(out errorMessage))
            {
                error = ErrorCheckProject.LICENSE;
                return false;
            }

            // The check treats -1 on return as success, so a value other than -1 passed in and
            // left unchanged by CheckObjects counts as a signal error.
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
            // Both sides update their indexes against the shared filter and operation lists.
            mInternal.UpdateConversionIndexes(mFilters, mOperations);
            mExternal.UpdateConversionIndexes(mFilters, mOperations);
        }
        #endregion

        #region Form Methods
        /// <summary>
        /// Loads the internal form.
        /// </summary>
        /// <returns>The form</returns>
        public override Form LoadInternalForm()
        {
            // The form is cast to the ASCII form type and hosted as a docked, scrolling child
            // control instead of a top-level window; its UpdateInfo events feed
            // UpdateInfoInternal.
            frmInternalAscii form = (frmInternalAscii)GetInternalForm();
            form.UpdateInfo += UpdateInfoInternal;

            form.TopLevel = false;
            form.AutoScroll = true;
            form.Dock = DockStyle.Fill;
            return form;
        }

        /// <summary>
        /// Loads the external form.
        /// </summary>
        /// <returns>The form</returns>
        public override Form LoadExternalForm()
        {
            // Hosted the same way as the internal form, with UpdateInfo routed to
            // UpdateInfoExternal.
            frmExternalKnx form = (frmExternalKnx)GetExternalForm();
            form.UpdateInfo += UpdateInfoExternal;

            form.TopLevel = false;
            form.AutoScroll = true;
            form.Dock = DockStyle.Fill;
            return form;
        }
        #endregion

        #region Check Methods
        private string CheckObjects(ref Int32 firstError)
        {
            // Only signals that are enabled and accepted by IsEnabledObject are checked. The KNX
            // filter looks up the ASCII object at each KNX ConfigID, so ConfigID must equal list
            // position, and the two filtered lists then share order and length for the paired
            // checks below.
            List<AsciiObject> mAsciiObjects = mInternal.AsciiObjects.Where(x => x.Enabled && IsEnabledObject(x.ConfigID)).ToList();
            List<KnxComObject> mKnxObjects = mExternal.KnxObjects.Where(x => mInternal.AsciiObjects[x.ConfigID].Enabled && IsEnabledObject(x.ConfigID)).ToList();

            foreach (var obj in mAsciiObjects) 
            {
                string asciiString = obj.AsciiString;
                // Looks for another signal with the same ASCII string; firstError is its position
                // in the filtered list, not in AsciiObjects. Example: strings D0001, D0002, D0001
                // at filtered positions 0 to 2 report 2 with the repeated-string message.
                int repeated = mAsciiObjects.FindIndex(x => (asciiString == x.AsciiString) && (x.ConfigID != obj.ConfigID));
                if (repeated != -1)
                {
                    firstError = repeated;
                    return Internal_ASCII.Resources.error_asciiStringRepeated;
                }
            }

            for (int i = 0; i < mAsciiObjects.Count; i++)
            {
                // "0" is the protocols' no-error value; the ASCII and KNX halves of each pair are
                // checked in turn and the first message returned ends the check.
                string errorMessage = mInternal.CheckProjectObjects(mAsciiObjects[i], ref firstError);
                if (errorMessage != "0")
                    return errorMessage;

                errorMessage = mExternal.CheckProjectObjects(mKnxObjects[i], ref firstError);
                if (errorMessage != "0")
                    return errorMessage;
            }

            return "0";
        }

        public bool CheckLicense(out string errorMessage)
        {
            // We copy the objects not to remove them from the "real" list
            mInternal.EnabledAsciiObjects = new List<AsciiObject>();
            mExternal.EnabledKnxObjects = new List<KnxComObject>();
            // Enabled lists are rebuilt the same way PreXBLActions starts them, with ExternalID
            // set to the enabled position, and both protocol license checks then run on them.
            for (int i = 0; i < mInternal.AsciiObjects.Count; i++)
            {
                if (mInternal.AsciiObjects[i].Enabled)
                {
                    mInternal.EnabledAsciiObjects.Add(new AsciiObject(mInternal.AsciiObjects[i]) { ExternalID = (Int16)mInternal.EnabledAsciiObjects.Count });
                    mExternal.EnabledKnxObjects.Add(mExternal.KnxObjects[i]);
                }
            }

            // The ASCII limit is checked before the KNX limits; the first failure returns its
            // message.
            if (!mInternal.CheckLicense(out errorMessage)) return false;

            if (!mExternal.CheckLicense(out errorMessage)) return false;

            // The enabled lists are emptied again once both checks pass.
            mInternal.EnabledAsciiObjects.Clear();
            mExternal.EnabledKnxObjects.Clear();
            errorMessage = "";
            return true;
        }
        #endregion

        #region Gateway Utils
        public override void ParseChangeOfValue(string line, ref int id, ref double value, int idProtocol, ref int optParam, ref string stringValue)
        {
            try
            {
                // Up to two trailing line-break characters are cut, so both "\r\n" and "\n\r"
                // endings are removed; one pass alone would leave one character behind.
                if (line.EndsWith("\n") || line.EndsWith("\r")) line = line.Substring(0, line.Length - 1);
                if (line.EndsWith("\n") || line.EndsWith("\r")) line = line.Substring(0, line.Length - 1);

                // Lines starting with "0" belong to the ASCII side; every other line goes to the
                // KNX side.
                if (line.StartsWith("0"))
                {
                    mInternal.ParseInternalChangeOfValue(line, ref value, ref id);
                }
                else
                {
                    mExternal.ParseExternalChangeOfValue(line, ref value, ref id);
                }
            }
            catch (Exception ex)
            {
                SessionLog.WriteError("ParseChangeOfValue " + line + ": ", ex);
                // Nothing to update
                id = -1;
                value = -1;
            }
        }

        public override string CreateUpdateValueLine(string value, int rowIndex, int columnIndex, int cfgId, string priority = "16")
        {
            try
            {
                string cmd = "";
                // Column 1 addresses the ASCII side; any other column builds a KNX command, which
                // also receives the row index.
                if (columnIndex == 1)
                {
                    cmd = mInternal.CreateInternalUpdateValueLine(value, cfgId);
                }
                else
                {
                    cmd = mExternal.CreateExternalUpdateValueLine(cfgId, rowIndex, value);
                }
                return cmd;
            }
            catch (Exception ex)
            {
                // Failures are logged and give an empty command string.
                SessionLog.WriteError("Unable to CreateUpdateValueLine: " + ex.Message, 0);
                return "";
            }
        }
        public override string CreateAskValueLine(int columnIndex, int objConfigID)
        {
            try
            {
                string cmd;
                if (columnIndex == 1)
                {
                    cmd = mInternal.CreateInternalAskValueLine(objConfigID);
                }
                else
                {
                    cmd = mExternal.CreateExternalAskValueLine(objConfigID);
                }
                return cmd;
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
                // The array has two entries in both paths, ASCII command first and KNX second; on
                // failure both are empty strings.
                return new string[] { mInternal.CreateInternalAskValueLine(objConfigID), mExternal.CreateExternalAskValueLine(objConfigID) };
            }
            catch (Exception ex)
            {
                string[] cmd = new string[] { "", "" };
                SessionLog.WriteError("Unable to CreateAskValueLine: " + ex.Message, 0);
                return cmd;
            }
        }
        #endregion
        #region Excel handling
        internal override bool ReplaceObjectsFromExcel(List<DataGridViewRow> excelRows, out int firstError)
        {
            firstError = -1;
            try
            {
                // Existing objects on both sides are cleared before import; rows are then added in
                // pairs, each object taking its list count as config index.
                mInternal.AsciiObjects.Clear();
                mExternal.KnxObjects.Clear();

                for (int i = 0; i < excelRows.Count; i++)
                {
                    // firstError is the 1-based number of the row being read, so when an exception
                    // ends the loop it names that row.
                    firstError = i + 1;

                    bool isVirtual = false;
                    // A "-" in cell 10 marks the imported signal as virtual; the KNX half reads
                    // its columns starting at offset internal column count.
                    if (excelRows[i].Cells[10].Value.ToString() == "-")
                        isVirtual = true;
                    AsciiObject obj = mInternal.ExtractObjectInfoFromRow(excelRows[i], 0, mInternal.AsciiObjects.Count, isVirtual, false);
                    mInternal.AsciiObjects.Add(obj);

                    KnxComObject objKnx = mExternal.ExtractObjectInfoFromRow(excelRows[i], mInternal.ColumnsCount, mExternal.KnxObjects.Count);
                    mExternal.KnxObjects.Add(objKnx);
                }
                // The grid is refreshed through the event only after all rows are added.
                UpdateSignalsGridView("", new EventArgs());
                return true;
            }
            catch (Exception ex)
            {
                SessionLog.WriteError("PopulateProjectFromDataGridView", ex);
                return false;
            }
        }

        internal override bool AddObjectsFromExcel(List<DataGridViewRow> excelRows,
            out int firstError)
        {
            firstError = -1;
            try
            {
                // Same row handling as ReplaceObjectsFromExcel, but new pairs are appended after
                // the existing objects.
                for (int i = 0; i < excelRows.Count; i++)
                {
                    firstError = i + 1;

                    bool isVirtual = false;
                    if (excelRows[i].Cells[10].Value.ToString() == "-")
                        isVirtual = true;
                    AsciiObject obj = mInternal.ExtractObjectInfoFromRow(excelRows[i], 0, mInternal.AsciiObjects.Count, isVirtual, false);
                    mInternal.AsciiObjects.Add(obj);

                    KnxComObject objKnx = mExternal.ExtractObjectInfoFromRow(excelRows[i], mInternal.ColumnsCount, mExternal.KnxObjects.Count);
                    mExternal.KnxObjects.Add(objKnx);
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

        public override RowValidation CheckExcelRowIntegrity(DataGridViewRow row, out string errorMessage)
        {
            // We need to split the row in internal and external, create them, and re-check
            RowValidation ret;
            DataGridViewRow tempDataRow = new DataGridViewRow();
            // The internal half is cloned into its own row so the ASCII check sees indexes from 0.
            for (int i = 0; i < mInternal.ColumnsCount; i++)
            {
                DataGridViewCell newCelll = (DataGridViewCell)row.Cells[i].Clone();
                newCelll.Value = row.Cells[i].Value;
                tempDataRow.Cells.Add(newCelll);
                newCelll.ReadOnly = false;   // We select which cells are going to return to original state
            }

            ret = mInternal.CheckThisExcelRow(tempDataRow, out errorMessage);
            // Severity rises with the RowValidation value and an internal ERROR skips the further
            // checks. When the external result exceeds the internal one it is returned with its
            // own message; otherwise the conversion result is returned if it exceeds the external
            // result, keeping the internal message; else the internal result stands.
            if (ret != RowValidation.ERROR)
            {
                tempDataRow = new DataGridViewRow();

                for (int i = mInternal.GetInternalCols().Count; i < mExternal.GetExternalCols().Count + mInternal.GetInternalCols().Count; i++)
                {
                    DataGridViewCell newCelll = (DataGridViewCell)row.Cells[i].Clone();
                    newCelll.Value = row.Cells[i].Value;
                    tempDataRow.Cells.Add(newCelll);
                    newCelll.ReadOnly = false;   // We select which cells are going to return to original state
                }

                RowValidation validationInternal = mExternal.CheckThisExcelRow(tempDataRow, out string externalErrorMessage, out int conversionErrorInternal);
                if (validationInternal > ret)
                {
                    errorMessage = externalErrorMessage;
                    return validationInternal;
                }
                RowValidation validationConversion = CheckConversionRowIntegrity(row);
                if (validationConversion > validationInternal)
                {
                    return validationConversion;
                }
            }
            return ret;
        }

        public override void PopulateProjectFromKNXDataGridView(DataGridView dgv, Int32 replaceMode, bool descGP, bool descGS, bool descGA, bool descObjName, string separator, bool isESF)
        {
            // We keep a copy of the list of objects in case of error
            mInternal.AsciiObjectsForRestore = new List<AsciiObject>();
            // Snapshots are new lists holding the same object references, so a failed import can
            // put the previous lists back.
            mInternal.AsciiObjectsForRestore = mInternal.AsciiObjects.ToList();

            mExternal.KnxObjectsForRestore = new List<KnxComObject>();
            mExternal.KnxObjectsForRestore = mExternal.KnxObjects.ToList();

            // lastIndex holds the last grid row used so the error message can name it; -1 means
            // the failure came before any selected row.
            int lastIndex = -1;

            try
            {
                // Mode 0 appends each checked row as a new pair, mode 1 clears both lists first
                // and then appends, and mode 2 merges by group address; any other value imports
                // nothing.
                if (replaceMode == 0)
                {
                    for (int i = 0; i < dgv.Rows.Count; i++)
                    {
                        // Cell 0 of the import grid holds the selection check box value; unchecked
                        // rows are skipped.
                        if (Convert.ToBoolean(dgv.Rows[i].Cells[0].Value))
                        {
                            lastIndex = i;
                            Int32 cfgId = mInternal.AsciiObjects.Count;
                            // The description built from the chosen group names and separator is
                            // passed to the ASCII side together with cfgId equal to the current
                            // ASCII count.
                            string maxDP = mExternal.ExtractDescriptionFromESF(dgv.Rows[i], descGP, descGS, descGA, descObjName, separator, -1);

                            mInternal.ExtractObjectInfoFromESFRow(dgv.Rows[i], cfgId, isESF, maxDP);
                            mExternal.ExtractObjectInfoFromESFRow(dgv.Rows[i], mExternal.KnxObjects.Count, isESF);
                        }
                    }
                }
                else if (replaceMode == 1)
                {
                    mInternal.AsciiObjects.Clear();
                    mExternal.KnxObjects.Clear();
                    for (int i = 0; i < dgv.Rows.Count; i++)
                    {
                        if (Convert.ToBoolean(dgv.Rows[i].Cells[0].Value))
                        {
                            lastIndex = i;
                            Int32 cfgId = mInternal.AsciiObjects.Count;
                            string maxDP = mExternal.ExtractDescriptionFromESF(dgv.Rows[i], descGP, descGS, descGA, descObjName, separator, -1);

                            mInternal.ExtractObjectInfoFromESFRow(dgv.Rows[i], cfgId, isESF, maxDP);
                            mExternal.ExtractObjectInfoFromESFRow(dgv.Rows[i], mExternal.KnxObjects.Count, isESF);
                        }
                    }
                }
                else if (replaceMode == 2)
                {
                    for (int i = 0; i < dgv.Rows.Count; i++)
                    {
                        if (Convert.ToBoolean(dgv.Rows[i].Cells[0].Value))
                        {
                            lastIndex = i;
                            List<Int32> cfgId;
                            // The group address is read from column 4 for ESF input and column 5
                            // otherwise; each matching ConfigID gets both halves replaced, and an
                            // unmatched address creates a new pair as in mode 0. One address can
                            // match several signals.
                            if (isESF)
                            {
                                cfgId = mExternal.CheckIfGAExist(dgv.Rows[i].Cells[4].Value.ToString());
                            }
                            else
                            {
                                cfgId = mExternal.CheckIfGAExist(dgv.Rows[i].Cells[5].Value.ToString());
                            }

                            if (cfgId.Count == 0)
                            {
                                Int32 newCfgId = mInternal.AsciiObjects.Count;
                                string maxDP = mExternal.ExtractDescriptionFromESF(dgv.Rows[i], descGP, descGS, descGA, descObjName, separator, -1);

                                mInternal.ExtractObjectInfoFromESFRow(dgv.Rows[i], newCfgId, isESF, maxDP);
                                mExternal.ExtractObjectInfoFromESFRow(dgv.Rows[i], mExternal.KnxObjects.Count, isESF);
                            }
                            else
                            {
                                foreach (Int32 id in cfgId)
                                {
                                    mInternal.ReplaceObjectFromESFRow(dgv.Rows[i], id, isESF);
                                    mExternal.ReplaceObjectFromESFRow(dgv.Rows[i], descGP, descGS, descGA, descObjName, separator, id, isESF);
                                }
                            }
                        }
                    }
                }

                // On success the snapshots are cleared after the grid refresh.
                UpdateSignalsGridView("", new EventArgs());
                mInternal.AsciiObjectsForRestore.Clear();
                mExternal.KnxObjectsForRestore.Clear();
            }
            catch (Exception ex)
            {
                SessionLog.WriteError(ex);

                if (lastIndex == -1)
                    MetroFramework.MetroMessageBox.Show(Application.OpenForms[0], Properties.Resources.message_unableUpdate, "", MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
                else
                    MetroFramework.MetroMessageBox.Show(Application.OpenForms[0], Properties.Resources.message_unableUpdateIndex + lastIndex.ToString(), "", MessageBoxButtons.OK, MessageBoxIcon.Asterisk);

                // Restores both lists from the snapshots, then clears the snapshot lists.
                mInternal.AsciiObjects = mInternal.AsciiObjectsForRestore.ToList();
                mExternal.KnxObjects = mExternal.KnxObjectsForRestore.ToList();
                mInternal.AsciiObjectsForRestore.Clear();
                mExternal.KnxObjectsForRestore.Clear();
            }
        }
        #endregion

        #region Private - Update Project from Forms
        /// <summary>
        /// Updates the information internal.
        /// </summary>
        /// <param name="sender">The sender.</param>
        /// <param name="e">The <see cref="EventArgs"/> instance containing the event data.</param>
        private void UpdateInfoInternal(object sender, EventArgs e)
        {
            // Each control is recognised by its Name; for most controls the stored value is
            // compared first so UpdateNeedSave is raised only on a real change.
            Control Crl = (Control)sender;
            bool needSave = false;

            switch (Crl.Name)
            {
                case ("rb_updateCOV"):
                    RadioButton radBtn = (RadioButton)sender;
                    if (mInternal.DetectCOV != radBtn.Checked)
                        needSave = true;
                    mInternal.DetectCOV = radBtn.Checked;
                    break;
                case ("cb_ansRequired"):
                    CheckBox cb = (CheckBox)Crl;
                    if (mInternal.AnswerRequired != cb.Checked)
                        needSave = true;
                    mInternal.AnswerRequired = cb.Checked;
                    break;
                case ("cb_useCustomStrings"):
                    CheckBox chk_autoAscii = (CheckBox)Crl;
                    if (mInternal.CustomStrings != chk_autoAscii.Checked)
                        needSave = true;
                    mInternal.CustomStrings = chk_autoAscii.Checked;
                    break;
                case "tb_readCmd":
                    if (mInternal.ReadCommand != Crl.Text)
                        needSave = true;
                    mInternal.ReadCommand = Crl.Text;
                    break;
                case "tb_writeCmd":
                    if (mInternal.WriteCommand != Crl.Text)
                        needSave = true;
                    mInternal.WriteCommand = Crl.Text;
                    break;
                case "cb_media":
                    // Combo-box indexes are stored directly as the media and connection type
                    // codes.
                    ComboBox cb_media = (ComboBox)Crl;
                    if (mInternal.Media != cb_media.SelectedIndex)
                        needSave = true;
                    mInternal.Media = (Int16)cb_media.SelectedIndex;
                    break;
                case "cb_conType":
                    ComboBox cb_conType = (ComboBox)Crl;
                    if (mInternal.ConnectionType != cb_conType.SelectedIndex)
                        needSave = true;
                    mInternal.ConnectionType = (Int16)cb_conType.SelectedIndex;
                    break;
                case "cb_baudrate":
                    ComboBox cb_baudBox = (ComboBox)Crl;
                    if (mInternal.BaudRate != Convert.ToInt32(cb_baudBox.Text))
                        needSave = true;
                    // Baud rate, data bits and stop bits are parsed from the combo text, so those
                    // items must be numeric; parity stores the selected index.
                    mInternal.BaudRate = Convert.ToInt32(cb_baudBox.Text);
                    break;
                case "cb_dataBits":
                    ComboBox cb_dataBox = (ComboBox)Crl;
                    if (mInternal.DataBits != Convert.ToInt32(cb_dataBox.Text))
                        needSave = true;
                    mInternal.DataBits = Convert.ToInt32(cb_dataBox.Text);
                    break;
                case "cb_parity":
                    ComboBox cb_parityBox = (ComboBox)Crl;
                    if (mInternal.Parity != cb_parityBox.SelectedIndex)
                        needSave = true;
                    mInternal.Parity = cb_parityBox.SelectedIndex;
                    break;
                case "cb_stopBits":
                    ComboBox cb_stopBox = (ComboBox)Crl;
                    if (mInternal.StopBits != Convert.ToInt32(cb_stopBox.Text))
                        needSave = true;
                    mInternal.StopBits = Convert.ToInt32(cb_stopBox.Text);
                    break;
                case "cb_dataType":
                    ComboBox cb_dataType = (ComboBox)Crl;
                    // Data-type presets: index 0 sets 8 data bits, 1 stop bit and parity 0;
                    // indexes 1 and 2 keep 8 and 1 with parity 2 and 1; index 3 sets 2 stop bits
                    // and parity 0. Any other index leaves the fields alone, yet need-save is
                    // raised in every case.
                    if (cb_dataType.SelectedIndex == 0)
                    {
                        mInternal.DataBits = 8;
                        mInternal.StopBits = 1;
                        mInternal.Parity = 0;
                    }
                    else if (cb_dataType.SelectedIndex == 1)
                    {
                        mInternal.DataBits = 8;
                        mInternal.StopBits = 1;
                        mInternal.Parity = 2;
                    }
                    else if (cb_dataType.SelectedIndex == 2)
                    {
                        mInternal.DataBits = 8;
                        mInternal.StopBits = 1;
                        mInternal.Parity = 1;
                    }
                    else if (cb_dataType.SelectedIndex == 3)
                    {
                        mInternal.DataBits = 8;
                        mInternal.StopBits = 2;
                        mInternal.Parity = 0;
                    }
                    needSave = true;
                    break;
                case "nb_tcpPort":
                    NumericUpDown nb_tcpPort = (NumericUpDown)Crl;
                    // NumericUpDown values are decimal; they are compared as they are and cast to
                    // Int32 when stored.
                    if (mInternal.TcpPort != nb_tcpPort.Value)
                        needSave = true;
                    mInternal.TcpPort = (Int32)nb_tcpPort.Value;
                    break;
                case "nb_keepAlive":
                    NumericUpDown nb_keepAlive = (NumericUpDown)Crl;
                    if (mInternal.KeepAlive != nb_keepAlive.Value)
                        needSave = true;
                    mInternal.KeepAlive = (Int32)nb_keepAlive.Value;
                    break;
            }
            if (needSave)
                UpdateNeedSave(sender, e);
        }
        #endregion

        #region Private - Update Project from Forms
        /// <summary>
        /// Updates the information external.
        /// </summary>
        /// <param name="sender">The sender.</param>
        /// <param name="e">The <see cref="EventArgs"/> instance containing the event data.</param>
        private void UpdateInfoExternal(object sender, EventArgs e)
        {
            bool needSave = false;

            // The KNX side applies its own form changes and reports whether a save is needed
            // through the ref flag.
            mExternal.UpdateInfoExternal(sender, e, ref needSave);

            if (needSave)
                UpdateNeedSave(sender, e);
        }
        #endregion

        public override List<Int32> GetListVisibleCols()
        {
            // Each side adds its visible column indexes from the offset given, so external indexes
            // begin after the internal column count.
            List<Int32> visibleColumns = new List<Int32>();

            int i = 0;
            mInternal.GetVisibleColumns(visibleColumns, i);
            i += mInternal.ColumnsCount;

            mExternal.GetVisibleColumns(visibleColumns, i);
            return visibleColumns;
        }

        public override List<DataGridViewColumn> GetSpecificColumnHeaders()
        {
            List<DataGridViewColumn> colHeaders = new List<DataGridViewColumn>();       
            // Conversion column headers are added only when conversions are enabled; otherwise the
            // list is empty.
            if (ConversionsEnabled())
            {
                colHeaders.AddRange(JalvirixConversion.GetColumnHeaders());
            }
            return colHeaders;
        }

        public override void LoadInternalConfigOptions(Control _form)
        {
            frmInternalAscii form = (frmInternalAscii)_form;
            mInternal.LoadFormOptions(form, false);
        }

        public override void LoadExternalConfigOptions(Control _form)
        {
            frmExternalKnx form = (frmExternalKnx)_form;
            // Only the physical address, shown as text, and the extended-address option are pushed
            // to the KNX form here.
            form.tb_physicalAddress.Text = JalvirixKnx.ConvertKNXPhysicalAddressToString(mExternal.PhysicalAddress);
            form.cb_useExtAddresses.Checked = mExternal.UseExtendedAddresses;
        }

        public override string GetButtonValue(Object value, int columnIndex)
        {
            // Columns up to and including the internal column count return two spaces; later
            // columns ask the KNX side for the next flag value using the column index minus the
            // internal count.
            string newValue = "  ";
            string ssValue = (string)value;
            if (columnIndex > mInternal.ColumnsCount)
            {
                newValue = mExternal.GetNextFlagValue(ssValue, (columnIndex - mInternal.ColumnsCount));
            }
            return newValue;
        }

        public override bool CheckWriteEnabledInternal(int index)
        {
            return mInternal.GetWriteEnabled(index);
        }

        public override bool CheckWriteEnabledExternal(int index)
        {
            return mExternal.GetWriteEnabled(index);
        }

        public override Signals_Tab_Utils GetSpecificSignalsHandlers(Signals_Tab_Utils stuControl)
        {
            // Three auto-naming controls are hidden, and the ASCII and KNX auto-enumeration events
            // are then bound to this project.
            stuControl.cb_autoBacName.Visible = false;
            stuControl.b_autoEnumBacInstance.Visible = false;
            stuControl.cb_autoASCIIString.Visible = false;

            stuControl.AutoEnumASCII += AutoEnumASCII;
            stuControl.AutoEnumKNX += AutoEnumKNX;

            return stuControl;
        }

        private void AutoEnumKNX(Object sender, MyEventArgs e)
        {
            // The sender carries the enumeration settings and e.Args[0] the selected cells; the
            // column offset lets the KNX side find its own columns in the grid. Need-save is
            // raised only when enumeration succeeds.
            KnxAutoEnumStruct keas = (KnxAutoEnumStruct)sender;
            DataGridViewSelectedCellCollection dgvscc = (DataGridViewSelectedCellCollection)e.Args[0];

            if (!mExternal.AutoEnumGroupAddresses(keas.StartAddress, keas.Increment, keas.Level, dgvscc, mInternal.ColumnsCount)) return;

            UpdateNeedSave(sender, e);
        }

        private void AutoEnumASCII(object sender, MyEventArgs e)
        {
            AsciiAutoEnumStruct aaes = (AsciiAutoEnumStruct)sender;
            DataGridViewSelectedCellCollection dgvscc = (DataGridViewSelectedCellCollection)e.Args[0];

            // ASCII strings are enumerated with column offset 0, as the ASCII half starts the
            // grid.
            if (!mInternal.AutoASCIIString(aaes.StartIndex, aaes.Increment, dgvscc, 0)) return;

            UpdateNeedSave(sender, e);
        }

        public override void ModifyMoveRow(DataGridViewRow dataGridViewRow, DataGridViewRow prevRow)
        {
            // Swaps the ConfigIDs of the two rows in cell 0 and in the first external cell, so
            // both halves of each row keep showing the same ID. Example: moving the row showing 5
            // above the row showing 4 gives it 4 and the other row 5.
            int temp = Convert.ToInt32(dataGridViewRow.Cells[0].Value);
            dataGridViewRow.Cells[0].Value = prevRow.Cells[0].Value;
            dataGridViewRow.Cells[mInternal.ColumnsCount].Value = prevRow.Cells[0].Value;
            prevRow.Cells[0].Value = temp.ToString();
            prevRow.Cells[mInternal.ColumnsCount].Value = temp.ToString();
        }

        public override bool ColumnAllowMultiChange(int columnIndex)
        {
            bool ret = true;
            // Internal and external columns ask their own side with a relative index; conversion
            // columns beyond both always allow multiple changes.
            if (columnIndex < mInternal.ColumnsCount)
            {
                ret = mInternal.CheckColumnMultiselect(columnIndex);
            }
            else if (columnIndex < mInternal.ColumnsCount + mExternal.ColumnsCount)
            {
                ret = mExternal.CheckColumnMultiselect(columnIndex - mInternal.ColumnsCount);
            }
            return ret;
        }

        public override bool CheckThisValue(int firstRowIndex, int rowIndex, int columnIndex, Object value)
        {
            // The ASCII side checks every column index; columns past internal plus external count
            // also need both sides to allow multi-row conversion changes.
            if (!mInternal.CheckThisValue(firstRowIndex, rowIndex, columnIndex)) return false;

            if (columnIndex > mInternal.GetInternalCols().Count + mExternal.GetExternalCols().Count)
            {
                if (!CheckConversionMultiAllowed(firstRowIndex, rowIndex)) return false;
            }
            return true;
        }

        private bool CheckConversionMultiAllowed(int firstRowIndex, int rowIndex)
        {
            return mInternal.CheckConversionMultiAllowed(firstRowIndex, rowIndex) &&
                mExternal.CheckConversionMultiAllowed(firstRowIndex, rowIndex);
        }

        public override InternalProtocol GetInternalProtocol()
        {
            return mInternal;
        }

        public override DataGridViewRow CheckInternalRow(DataGridViewRow tempDataRow,
            int indexChanged, ref bool isCorrect)
        {
            return mInternal.CheckThisRow(tempDataRow, indexChanged, ref isCorrect);
        }

        public override DataGridViewRow CheckExternalRow(DataGridViewRow tempDataRow,
            int indexChanged, ref bool isCorrect)
        {
            return mExternal.CheckThisRow(tempDataRow, indexChanged, ref isCorrect);
        }

        public override bool ValidateCell(int colIndex, int rowIndex, object formattedValue,
            out string errorMessage)
        {
            errorMessage = "";
            // Cells are validated by the side that owns the column, with external indexes made
            // relative; the validation result outputs are discarded and conversion columns are
            // always accepted.
            if (colIndex < mInternal.ColumnsCount)
            {
                return mInternal.CheckAllowedValue(colIndex, rowIndex, formattedValue, out errorMessage, out RowValidation r, null);
            }
            else if ((colIndex >= mInternal.ColumnsCount) &&
                (colIndex < mInternal.ColumnsCount + mExternal.ColumnsCount))
            {
                return mExternal.CheckAllowedValue(colIndex - mInternal.ColumnsCount, rowIndex, formattedValue, out errorMessage, out RowValidation r3, null);
            }
            return true;
        }

        internal override bool EnableCustomDGVComboBoxDrawItem(int columnIndex)
        {
            // Only the KNX data type column is drawn with the custom combo-box items.
            if (columnIndex == mInternal.ColumnsCount + mExternal.COL_DPT)
                return true;
            return false;
        }

        public override bool CheckPropertiesV4()
        {
            // KNX properties are checked first; the ASCII check runs only when they pass.
            return (mExternal.CheckPropertiesV4() && mInternal.CheckPropertiesV4());
        }

        public override bool HasGatewayImage => true;

        public override bool HasModelSelector => true;

        public override bool HasGatewayInformation => true;

        public override bool HasSupportedLicenses => true;

        public override bool HasSupportedOrderCodes => true;

        public override string GetImagePath => null;

        public override string[] GetInformationGateway => new[] { "*Some extra features are only available for S700 products" };

        /// <summary>
        /// Five license labels, listed in the same order as the five order codes GetOrderCodes
        /// returns.
        /// </summary>
        public override string[] GetAvailableLicense(bool isDualTemplate = false)
        {
            return new string[]
            {
                "100 points",
                "250 points",
                "600 points",
                "1200 points",
                "3000 points"
            };
        }

        public override string[] GetOrderCodes(bool isDualTemplate = false)
        {
            return new string[]
            {
                "IN701KNX1000000",
                "IN701KNX2500000",
                "IN701KNX6000000",
                "IN701KNX1K20000",
                "IN701KNX3K00000"
            };
        }
    }
}
