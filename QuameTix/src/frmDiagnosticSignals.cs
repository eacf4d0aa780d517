/*
 * Shows diagnostic signals in one grid and keeps it current from worker threads. CreateColumns
 * builds the layout: cloned internal, external and general signal columns, with editable value
 * columns and, for BACnet, a priority column inserted near the front. It also sets internal_value,
 * external_value and the protocols, so it must run before CreateRow or UpdateGridView.
 * UpdateGridView writes incoming values and queues each changed cell in cellArray under
 * cellBackColorMutex. Two background threads then highlight those cells and later restore their
 * colors. User edits go out through SendUpdateValue and refresh requests through SendAskingValues,
 * while column visibility is written back into the XmlColumn lists and announced through
 * UpdateVisibleDiagCols.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using System.Threading;
using System.Windows.Forms;
using WeifenLuo.WinFormsUI.Docking;
using QuameTix.Forms;
using QuameTix.Protocols.BAC.Internal;
using System.Reflection;

namespace QuameTix
{
    public partial class frmDiagnosticSignals : DiagnosticDockContent
    {
        private const int TIME_COLOR_UPDATEVALUE = 1000;

        #region Datos privados

        private Color jalvirixGreen = JalvirixOem.CorporativeColor;
        /// <summary>
        /// Grid column index of the internal value cell. CreateColumns sets it to _firstCols, which
        /// is 2 for BACnet (after the priority column) and 1 otherwise; UpdateBACnetPriorityCell
        /// and CellValidated read the priority at internal_value - 1.
        /// </summary>
        private int internal_value;
        /// <summary>
        /// Always internal_value + 1, but that column only holds an external value when the
        /// external protocol is neither DUMMY nor MBSROUTER. CreateRow and ClearValues test those
        /// two protocols before touching this index.
        /// </summary>
        private int external_value;
        /// <summary>
        /// Maps configID to grid row index. CreateColumns clears it, CreateRow adds one entry per
        /// row, and GetRowIndexFromCfgID reads it.
        /// </summary>
        private List<EnabledSignal> signals;

        // Only containing the signal columns:
        private int internalColsCount;
        /// <summary>
        /// Together with internalColsCount, these are the sizes of the cloned column blocks as
        /// passed to CreateColumns. The index ranges in b_editCols_Click and
        /// SaveColumnsConfiguration are worked out from them.
        /// </summary>
        private int externalColsCount;
        /// <summary>
        /// Both protocols stay NOT_DEFINED until CreateColumns stores them. Every protocol branch
        /// in CreateRow, UpdateGridView, CellValidated and ClearValues reads these fields.
        /// </summary>
        private Internal_Protocol _internalProtocol = Internal_Protocol.NOT_DEFINED;
        private External_Protocol _externalProtocol = External_Protocol.NOT_DEFINED;

        /// <summary>
        /// The lists passed to CreateColumns are stored by reference, not copied.
        /// SaveColumnsConfiguration changes and extends these same list objects, and
        /// UpdateVisibleDiagCols hands them out again.
        /// </summary>
        private List<XmlColumn> _internalColumns;
        private List<XmlColumn> _externalColumns;
        private List<XmlColumn> _extraColumns;

        /// <summary>
        /// Start-up creates these unstarted; StartChangeColorThread replaces them with started
        /// background threads. Both loop on StopChangeColorThread and share cellArray.
        /// </summary>
        private Thread changeCellColor;
        private Thread restoreCellColor;
        /// <summary>
        /// Queue of cells waiting to be highlighted or restored. UpdateGridView and
        /// UpdateBACnetPriorityCell add to it, ThreadChangeColor marks entries Updated, and
        /// ThreadRestoreColor removes them; every access in those loops holds cellBackColorMutex.
        /// </summary>
        private List<ChangeCellColorModel> cellArray;
        /// <summary>
        /// Set whenever an entry is queued. ThreadChangeColor only scans cellArray once it is true.
        /// </summary>
        private bool flagSetToChange;
        private Mutex cellBackColorMutex;
        /// <summary>
        /// Number of leading grid columns before the internal value column, as returned by
        /// CreateInternalValueSettingColumns. SaveColumnsConfiguration classifies columns by index
        /// relative to it.
        /// </summary>
        private int _firstCols;

        #endregion

        #region Builders
        public frmDiagnosticSignals()
        {
            // The signals list is created before InitializeComponent, so it exists before any
            // designer-wired handler can run.
            signals = new List<EnabledSignal>();

            InitializeComponent();

            cellArray = new List<ChangeCellColorModel>();
            cellBackColorMutex = new Mutex();

            // These Thread objects are never started here, so UpdateColorThreadRunning and
            // RestoreColorThreadRunning report false until StartChangeColorThread runs.
            changeCellColor = new Thread( ThreadChangeColor );
            restoreCellColor = new Thread( ThreadRestoreColor );
        }
        #endregion
        #region Public Events
        /// <summary>
        /// The three request events use the sender slot for data. SendUpdateValue sends the edited
        /// text as a string, SendAskingValues sends dgv_signals.Rows, and SendSingleAskingValue
        /// sends one DataGridViewCell.
        /// </summary>
        public event EventHandler SendUpdateValue;
        public event EventHandler SendAskingValues;
        public event EventHandler SendSingleAskingValue;

        /// <summary>
        /// Its arguments carry the internal, external and extra XmlColumn lists, plus false from
        /// CreateColumns or true after the column editor.
        /// </summary>
        public event EventHandler<MyEventArgs> UpdateVisibleDiagCols;
        #endregion

        #region public Propierties
        /// <summary>
        /// Toggled by b_refreshValues_Click and cleared by ForceStopRefreshValues. The refresh
        /// button caption follows it.
        /// </summary>
        public bool IsUpdating { get; set; }
        /// <summary>
        /// Both color threads loop while this is false. Once it is true, ThreadRestoreColor
        /// restores every queued entry, Updated or not, and exits only when cellArray is empty.
        /// </summary>
        public bool StopChangeColorThread { get; set; }
        /// <summary>
        /// Reports false when no thread object exists or the thread has finished. Before
        /// StartChangeColorThread the object exists but was never started, so IsAlive is false.
        /// </summary>
        public bool UpdateColorThreadRunning {
            get { 
                if( changeCellColor == null )
                { 
                    return false; 
                }
                return changeCellColor.IsAlive; 
            }
        }
        public bool RestoreColorThreadRunning {
            get
            {
                if( restoreCellColor == null )
                {
                    return false;
                }
                return restoreCellColor.IsAlive;
            }
        }
        #endregion
        #region Form initialization
        private void frmDiagnosticSignals_Load( object sender, EventArgs e )
        {
            // Tab order is set first, then DoubleBuffered is turned on, then OEM colors and
            // tooltips overwrite the designer values.
            TabOrderManager tom = new TabOrderManager( this );
            tom.SetTabOrder( );

            // DoubleBuffered is a protected property of Control, so it is reached by reflection
            // with NonPublic binding. Double buffering reduces flicker while the color threads
            // repaint many cells.
            dgv_signals.GetType( ).GetProperty( "DoubleBuffered", BindingFlags.Instance | BindingFlags.NonPublic ).SetValue( dgv_signals, true, null );

            SetOEMResources( );
            SetCustomTooltips( );

            JalvirixAnalytics.TrackScreen( this.Name );
        }

        private void SetCustomTooltips( )
        {
            // Replaces the tooltip the designer loaded from form resources with the text from the
            // project resources.
            tt_signalViewer.SetToolTip( b_clearValues, Properties.Resources.tooltip_diag_clearVals );
        }

        private void SetOEMResources( )
        {
            // Overrides the panel and selection colors the designer set, so the grid follows the
            // OEM color.
            panel1.BackColor = JalvirixOem.CorporativeColor;

            dgv_signals.DefaultCellStyle.SelectionBackColor = JalvirixOem.CorporativeColor;
            dgv_signals.RowsDefaultCellStyle.SelectionBackColor = JalvirixOem.CorporativeColor;

            Icon = JalvirixOem.Icon;
        }
        #endregion
        #region Window actions
        private void pictureBox1_Click( object sender, EventArgs e )
        {
            //Transforms the child window to parent window
            this.Parent = null;
            this.TopLevel = true;
            this.Show( );
        }

        // Draw the border of the form
        private void frmDiagnosticSignals_Paint( object sender, PaintEventArgs e )
        {
            Rectangle rect = this.ClientRectangle;
            // Shrinks the client rectangle by 2 on each side, so the 1-pixel border drawn from the
            // top-left stays inside the right and bottom edges. For example, a 400x300 client area
            // gives a 398x298 outline.
            rect.Height = rect.Height - 2;
            rect.Width = rect.Width - 2;
            e.Graphics.DrawRectangle( new Pen( System.Drawing.Color.FromArgb( 10, 108, 20 ), 1 ), rect );
        }
        #endregion
        #region Delegados
        /// <summary>
        /// Each delegate matches one of the helpers below. A helper called off the UI thread wraps
        /// itself in its delegate and re-enters through Invoke.
        /// </summary>
        private delegate void AddColumnInDataGridViewCallback( DataGridView dgv, DataGridViewColumn dgvCol, int index );
        private delegate void AddRowInDataGridViewCallback( DataGridView dgv, DataGridViewRow dgvRow );
        private delegate void ClearColumnsCallback( DataGridView dgv );
        private delegate void ClearRowsCallback( DataGridView dgv );
        private delegate void SetCellBorderCallback( DataGridView dgv, int cellIndex, bool setBorder );
        private delegate void SetControlPropertiesCallback( Control ctrl, Color backColor, bool enabled, bool visible );
        private delegate void SetTextCallback( Control ctrl, string text );
        private delegate void UpdateControlCallback( Control tb );
        #endregion

        #region Private methods
        /// <summary>
        /// Whatever grid is passed, this always edits the last row of dgv_signals. It swaps the
        /// cell at cellIndex for a Mark cell variant and, if asked, gives it an Outset bottom
        /// border. A read-only combo box cell fails the first test and ends up in the last branch
        /// as a plain MarkDataGridViewCell.
        /// </summary>
        private void SetCellBorder( DataGridView dgv, int cellIndex, bool setBorder )
        {
            if( dgv.InvokeRequired )
            {
                SetCellBorderCallback d = new SetCellBorderCallback( SetCellBorder );
                // Invoke blocks the calling thread until the UI thread has replaced the cell.
                this.Invoke( d, new object[ ] { dgv, cellIndex, setBorder } );
            }
            else
            {
                DataGridViewRow row = dgv_signals.Rows[ dgv_signals.Rows.Count - 1 ];

                if( row.Cells[ cellIndex ] is DataGridViewComboBoxCell && !row.Cells[ cellIndex ].ReadOnly )
                {
                    DataGridViewComboBoxCell prevCell = (DataGridViewComboBoxCell)row.Cells[ cellIndex ];
                    // The combo box variant is built from the existing cell, while the other two
                    // branches copy Value, Style and ToolTipText by hand. The tooltip is copied
                    // again after the swap.
                    MarkDataGridViewComboBoxCell markCell = new MarkDataGridViewComboBoxCell( prevCell );
                    JalvirixUtils.CommonUtils.ReplaceCell( row, cellIndex, markCell );

                    markCell.ReadOnly = row.Cells[ cellIndex ].ReadOnly;

                    if( setBorder )
                    {
                        // The Outset bottom border draws the separating line below the marked row.
                        markCell.AdvancedBorderStyle.Bottom = DataGridViewAdvancedCellBorderStyle.Outset;
                    }
                    markCell.ToolTipText = prevCell.ToolTipText;
                }
                else if( row.Cells[ cellIndex ] is DataGridViewCheckBoxCell )
                {
                    // A new cell starts empty, so value, style and tooltip are copied before
                    // ReplaceCell puts it into the row.
                    MarkDataGridViewCheckBoxCell markCell = new MarkDataGridViewCheckBoxCell();
                    markCell.Value = row.Cells[ cellIndex ].Value;
                    markCell.Style = row.Cells[ cellIndex ].Style;
                    markCell.ToolTipText = row.Cells[ cellIndex ].ToolTipText;

                    JalvirixUtils.CommonUtils.ReplaceCell( row, cellIndex, markCell );
                    if( setBorder )
                    {
                        markCell.AdvancedBorderStyle.Bottom = DataGridViewAdvancedCellBorderStyle.Outset;
                    }
                }
                else
                {
                    MarkDataGridViewCell markCell = new MarkDataGridViewCell();
                    markCell.Value = row.Cells[ cellIndex ].Value;
                    markCell.Style = row.Cells[ cellIndex ].Style;
                    markCell.ToolTipText = row.Cells[ cellIndex ].ToolTipText;

                    JalvirixUtils.CommonUtils.ReplaceCell( row, cellIndex, markCell );
                    if( setBorder )
                    {
                        markCell.AdvancedBorderStyle.Bottom = DataGridViewAdvancedCellBorderStyle.Outset;
                    }
                }
            }
        }

        private void SetText( Control ctrl, string text )
        {
            // Marshals the write to the UI thread through a blocking Invoke. Called on the UI
            // thread, it sets the text directly.
            if( ctrl.InvokeRequired )
            {
                SetTextCallback d = new SetTextCallback( SetText );
                this.Invoke( d, new object[ ] { ctrl, text } );
            }
            else
            {
                ctrl.Text = text;
            }
        }

        private void SetControlProperties( Control ctrl, Color backColor, bool enabled, bool visible )
        {
            // All three properties are set together. Callers that only want to change Enabled or
            // Visible pass the control's current BackColor so it stays the same.
            if( ctrl.InvokeRequired )
            {
                SetControlPropertiesCallback d = new SetControlPropertiesCallback( SetControlProperties );
                this.Invoke( d, new object[ ] { ctrl, backColor, enabled, visible } );
            }
            else
            {
                ctrl.BackColor = backColor;
                ctrl.Enabled = enabled;
                ctrl.Visible = visible;
            }
        }

        public void ClearRows( DataGridView dgv )
        {
            // Synchronous through Invoke, like the other helpers here, so the rows are gone when
            // the call returns.
            if( dgv.InvokeRequired )
            {
                ClearRowsCallback d = new ClearRowsCallback( ClearRows );
                this.Invoke( d, new object[ ] { dgv } );
            }
            else
            {
                dgv.Rows.Clear( );
            }
        }
        public void ClearColumns( DataGridView dgv )
        {
            if( dgv.InvokeRequired )
            {
                ClearColumnsCallback d = new ClearColumnsCallback( ClearColumns );
                this.Invoke( d, new object[ ] { dgv } );
            }
            else
            {
                dgv.Columns.Clear( );
            }
        }
        /// <summary>
        /// An index of -1 appends the column. Any other index inserts it there and shifts every
        /// later column one place right.
        /// </summary>
        public void AddColumnInDataGridView( DataGridView dgv, DataGridViewColumn dgvCol, int index = -1 )
        {
            if( dgv.InvokeRequired )
            {
                AddColumnInDataGridViewCallback d = new AddColumnInDataGridViewCallback( AddColumnInDataGridView );
                this.Invoke( d, new object[ ] { dgv, dgvCol, index } );
            }
            else
            {
                if( index == -1 )
                {
                    dgv.Columns.Add( dgvCol );
                }
                else
                {
                    dgv.Columns.Insert( index, dgvCol );
                }
            }
        }
        public void AddRowInDataGridView( DataGridView dgv, DataGridViewRow dgvRow )
        {
            if( dgv.InvokeRequired )
            {
                AddRowInDataGridViewCallback d = new AddRowInDataGridViewCallback( AddRowInDataGridView );
                this.Invoke( d, new object[ ] { dgv, dgvRow } );
            }
            else
            {
                dgv.Rows.Add( dgvRow );
            }
        }
        /// <summary>
        /// Control.Update repaints the invalidated areas at once, on the UI thread.
        /// </summary>
        private void UpdateControl( Control ctrl )
        {
            if( ctrl.InvokeRequired )
            {
                UpdateControlCallback d = new UpdateControlCallback( UpdateControl );
                this.Invoke( d, new object[ ] { ctrl } );
            }
            else
            {
                ctrl.Update( );
            }
        }
        #endregion

        #region Datagridview methods
        //Created another column where the user will set the values
        internal void CreateColumns( List<DataGridViewColumn> colsInternal, List<DataGridViewColumn> colsExternal, List<DataGridViewColumn> colsGeneral,
            List<int> visibleCols, Internal_Protocol intName, External_Protocol extName,
            List<XmlColumn> internalCols, List<XmlColumn> externalCols, List<XmlColumn> extraColumns )
        {
            // Traced layout for a non-BACnet protocol with internal columns [ID, A, B], external
            // [X] and general [G]. Appending gives ID(0) A(1) B(2) X(3) G(4). Inserting the
            // internal value column at 1 gives ID, Int, A, B, X, G, and the external value column
            // at 2 gives ID, Int, Ext, A, B, X, G. Any exception is logged and swallowed, which
            // leaves the grid partly built.
            try
            {

                //Defining variables
                DataGridViewCell Cell;
                DataGridViewColumn Column;

                // Protocols and lists are stored before any column is built, because
                // CreateInternalValueSettingColumns, the MBS name matching and
                // SaveColumnsConfiguration read them.
                _internalProtocol = intName;
                _externalProtocol = extName;

                internalColsCount = colsInternal.Count;
                externalColsCount = colsExternal.Count;

                _internalColumns = internalCols;
                _externalColumns = externalCols;

                _extraColumns = extraColumns;

                //Initializing variables
                signals.Clear( ); //Clear the old list of signals

                this.ClearColumns( dgv_signals );//clear the old columns of the datagrid view

                foreach( DataGridViewColumn col in colsInternal )//Las demas columnas
                {
                    // A DataGridViewColumn can belong to only one grid, so each source column is
                    // cloned before it is added here.
                    DataGridViewColumn auxCol = ( DataGridViewColumn )col.Clone( );
                    auxCol.HeaderText = auxCol.Name;

                    auxCol.ReadOnly = true;
                    auxCol.Visible = false;
                    // visibleCols holds indices from the source grid, so col.Index is checked, not
                    // the clone's index in this grid. A match in _internalColumns below overrides
                    // this result.
                    if( visibleCols.Contains( col.Index ) )
                    {
                        auxCol.Visible = true;
                    }

                    int listIndex = -1;
                    if( _internalProtocol == Internal_Protocol.MBS )
                    {
                        // Allow using the col name without the register address of the End Point Map 
                        // because this is no longer shown in the diagnostics to keep the size:
                        if( auxCol.Name.Contains( Properties.Resources.mbm_address ) )
                        {
                            // For MBS, a column name that contains the mbm_address text is matched
                            // by substring, so a stored colName still matches after the address
                            // text is added. FindIndex returns the first hit, so a short colName
                            // contained in a longer name can match first.
                            listIndex = _internalColumns.FindIndex(
                                x => auxCol.Name.Contains( x.colName ) );
                        }
                        else
                        {
                            listIndex = _internalColumns.FindIndex( x => x.colName == auxCol.Name );
                        }
                    }
                    else
                    {
                        listIndex = _internalColumns.FindIndex( x => x.colName == auxCol.Name );
                    }

                    if( listIndex != -1 )
                    {
                        // A stored diagnosticEnabled flag wins over the visibleCols result.
                        // Unmatched columns keep the visibleCols result.
                        auxCol.Visible = _internalColumns[ listIndex ].diagnosticEnabled;
                    }


                    // Sorting is turned off because row order must stay equal to the rowID values
                    // stored in signals. UpdateGridView writes to rows by those indices.
                    auxCol.SortMode = DataGridViewColumnSortMode.NotSortable;

                    this.AddColumnInDataGridView( dgv_signals, auxCol, -1 );
                }

                foreach( DataGridViewColumn col in colsExternal )
                {
                    DataGridViewColumn auxCol = ( DataGridViewColumn )col.Clone( );
                    auxCol.HeaderText = auxCol.Name;

                    auxCol.ReadOnly = true;
                    auxCol.Visible = false;

                    if( visibleCols.Contains( col.Index ) )
                    {
                        auxCol.Visible = true;
                    }

                    int listIndex = _externalColumns.FindIndex( x => x.colName == auxCol.Name );
                    if( listIndex != -1 )
                    {
                        auxCol.Visible = _externalColumns[ listIndex ].diagnosticEnabled;
                    }

                    auxCol.SortMode = DataGridViewColumnSortMode.NotSortable;

                    this.AddColumnInDataGridView( dgv_signals, auxCol, -1 );
                }

                // General columns start hidden and are not matched against any list here.
                // SaveColumnsConfiguration records them in _extraColumns.
                foreach( DataGridViewColumn col in colsGeneral )
                {
                    DataGridViewColumn auxCol = ( DataGridViewColumn )col.Clone( );
                    auxCol.HeaderText = auxCol.Name;

                    auxCol.ReadOnly = true;
                    auxCol.Visible = false;
                    auxCol.SortMode = DataGridViewColumnSortMode.NotSortable;

                    this.AddColumnInDataGridView( dgv_signals, auxCol, -1 );
                }

                // BACnet inserts the priority column at index 1 and returns 2; every other
                // protocol returns 1. The value columns then sit at _firstCols and _firstCols + 1.
                _firstCols = CreateInternalValueSettingColumns( _internalProtocol );
                internal_value = _firstCols;
                external_value = _firstCols + 1;

                // One text box cell is used as the template for both value columns.
                Cell = new DataGridViewTextBoxCell( );
                Column = new DataGridViewColumn( );
                // Named after the protocol short name and editable, so typed values reach
                // dgv_signals_CellValidated. The cm_update menu lets the selected cells be
                // refreshed.
                Column.Name = JalvirixUtils.ProtocolUtils.GetProtocolShortName( intName );
                Column.ReadOnly = false;
                Column.Width = 90;
                Column.SortMode = DataGridViewColumnSortMode.NotSortable;
                Column.Visible = true;
                Column.CellTemplate = Cell;
                Column.ContextMenuStrip = cm_update;
                Column.DefaultCellStyle.Alignment = DataGridViewContentAlignment.MiddleRight;

                this.AddColumnInDataGridView( dgv_signals, Column, _firstCols );

                // DUMMY and MBSROUTER get no external value column. CreateRow and ClearValues skip
                // that cell with the same test.
                if( extName != External_Protocol.DUMMY && extName != External_Protocol.MBSROUTER )
                {
                    Column = new DataGridViewColumn( );
                    Column.Name = JalvirixUtils.ProtocolUtils.GetProtocolShortName( extName );
                    Column.ReadOnly = false;
                    Column.Width = 90;
                    Column.SortMode = DataGridViewColumnSortMode.NotSortable;
                    Column.Visible = true;
                    Column.CellTemplate = Cell;
                    Column.ContextMenuStrip = cm_update;
                    Column.DefaultCellStyle.Alignment = DataGridViewContentAlignment.MiddleRight;

                    this.AddColumnInDataGridView( dgv_signals, Column, _firstCols + 1 );
                }

                // Writes the visibility just built back into the three lists and appends unknown
                // columns, before the event hands the lists out with false.
                SaveColumnsConfiguration( );

                if( UpdateVisibleDiagCols != null )
                {
                    UpdateVisibleDiagCols.Invoke( this, new MyEventArgs( new object[ ] { _internalColumns, _externalColumns, _extraColumns, false } ) );
                }
            }
            catch( Exception ex )
            {
                SessionLog.WriteError( ex );
            }
        }

        // This will create columns only to set the diagnostics values (only some protocols need this)
        int CreateInternalValueSettingColumns( Internal_Protocol intProtocol )
        {
            // Only BACnet needs extra columns. Its priority column is inserted before the value
            // column that CreateColumns inserts next.
            switch( intProtocol )
            {
                case Internal_Protocol.BACNET:
                    {
                        CreatePriorityColumn( );
                        return FirstColsCount( intProtocol );
                    }
                default:
                    {
                        return 1;
                    }
            }
        }

        /// <summary>
        /// Traced results: BACNET with DUMMY gives 2, BACNETROUTER gives 0, any other protocol
        /// gives 1, and any protocol with MBSROUTER gives 0. CreateColumns calls it with the
        /// default DUMMY, while b_editCols_Click passes the real external protocol, so the two can
        /// differ when MBSROUTER is used.
        /// </summary>
        private int FirstColsCount( Internal_Protocol intProtocol, External_Protocol extProtocol = External_Protocol.DUMMY )
        {
            int firstCols = 0;
            switch( intProtocol )
            {
                // This need to be read / written diagnostics columns
                case Internal_Protocol.BACNET:
                    firstCols = 2;
                    break;
                // Don't use diagnostics
                case Internal_Protocol.BACNETROUTER:
                    firstCols = 0;
                    break;
                default:
                    firstCols = 1;
                    break;
            }

            // Additionally, on all protocols when the JalvirixBox is the Master,
            // this row is used for diagnostics (where BACnet priority is not shown)
            if( extProtocol == External_Protocol.MBSROUTER )
            {
                firstCols = 0;
            }

            return firstCols;
        }

        private void CreatePriorityColumn( )
        {
            DataGridViewCell Cell;
            DataGridViewColumn Column;
            Cell = new DataGridViewComboBoxCell( );
            Column = new DataGridViewColumn( );
            Column.Name = Forms.Resources.col_priority;
            Column.ReadOnly = false;
            Column.Width = 60;
            Column.SortMode = DataGridViewColumnSortMode.NotSortable;
            Column.Visible = true;
            Column.CellTemplate = Cell;
            Column.DefaultCellStyle.Alignment = DataGridViewContentAlignment.MiddleRight;

            // Inserted at index 1, right after column 0. Because the internal value column is
            // inserted at 2 afterwards, the final order is column 0, priority, internal value.
            this.AddColumnInDataGridView( dgv_signals, Column, 1 );
        }

        //Create row and add it to datagrid
        internal void CreateRow( DataGridViewRow aux, bool internalEnabled, bool externalEnabled, bool markBorder,
            String internalTooltip = null, String externalTooltip = null )
        {
            // The caller's row must already hold cells for the cloned columns in grid order, with
            // the signal number in cell 0. Priority and value cells are inserted so the row
            // matches the column layout CreateColumns built.
            EnabledSignal row;

            row = new EnabledSignal( );
            // configID is one less than cell 0, so 5 gives 4. rowID is the current row count,
            // which is the index this row gets when appended: with 3 rows present, rowID is 3.
            row.configID = Convert.ToInt32( aux.Cells[ 0 ].Value ) - 1;
            row.rowID = this.dgv_signals.Rows.Count;
            signals.Add( row );

            // Inserts the BACnet priority cell when needed and returns the position of the
            // internal value cell, which matches internal_value: 2 for BACnet, 1 otherwise.
            int firstCols = AddSpecificInternalCells( aux, internalEnabled );

            // Add the internal value setting column:
            DataGridViewCell cell = new DataGridViewTextBoxCell( );
            cell.Style.BackColor = Color.White;
            aux.Cells.Insert( firstCols, cell );
            // A disabled value cell is grey and read-only. The grey color also keeps it out of the
            // odd-row darkening below.
            if( !internalEnabled )
            {
                cell.Style.BackColor = Color.LightGray;
            }

            cell.ReadOnly = !internalEnabled;
            if (internalTooltip != null)
            {
                cell.ToolTipText = internalTooltip;
            }

            // The external value cell is added only when CreateColumns added the matching column.
            if( _externalProtocol != External_Protocol.DUMMY && _externalProtocol != External_Protocol.MBSROUTER )
            {
                // Add the extenrnal value setting column:
                cell = new DataGridViewTextBoxCell( );
                cell.Style.BackColor = Color.White;
                aux.Cells.Insert( firstCols + 1, cell );
                if( !externalEnabled )
                {
                    cell.Style.BackColor = Color.LightGray;
                }

                cell.ReadOnly = !externalEnabled;
                if (externalTooltip != null)
                {
                    cell.ToolTipText = externalTooltip;
                }
            }

            // The border and darkening below act on the grid's current last row, which is the row
            // added before this one. The new row gets them only when the next row arrives or when
            // CheckLastRow runs.
            if( dgv_signals.Rows.Count > 0 )
            {
                DataGridViewRow lastRow = dgv_signals.Rows[ dgv_signals.Rows.Count - 1 ];

                // Set border on last strategy signal:
                if( markBorder )
                {
                    // 'markBorder' true is always using 2 protocols (internalName + externalName):
                    for( int i = 0; i < lastRow.Cells.Count; i++ )
                    {
                        try
                        {
                            // Each failure to swap a cell is logged on its own, so the remaining
                            // cells of the row are still marked.
                            this.SetCellBorder( dgv_signals, i, true );
                        }
                        catch( Exception ex )
                        {
                            SessionLog.WriteError( ex );
                        }
                    }
                }

                // Odd-index rows (1, 3, 5, ...) have each non-grey cell color scaled by 0.95. A
                // white cell becomes slightly darker, while LightGray disabled cells keep their
                // color.
                if( lastRow.Index % 2 != 0 )
                {
                    for( int i = 0; i < lastRow.Cells.Count; i++ )
                    {
                        if( lastRow.Cells[ i ].Style.BackColor != Color.LightGray )
                        {
                            lastRow.Cells[ i ].Style.BackColor =
                                JalvirixColors.GetDarkColor( lastRow.Cells[ i ].Style.BackColor, 0.95f );
                        }
                    }
                }
            }

            // Appended last, so its index equals the rowID stored above.
            this.AddRowInDataGridView( dgv_signals, aux );
        }

        /// <summary>
        /// Applies the odd-row darkening to the final row, which CreateRow never reaches because it
        /// only handles the row before the new one. Each call darkens again, so a second call on
        /// the same odd row darkens it twice.
        /// </summary>
        public void CheckLastRow( )
        {
            if( dgv_signals.Rows.Count > 0 )
            {
                DataGridViewRow lastRow = dgv_signals.Rows[ dgv_signals.Rows.Count - 1 ];

                if( lastRow.Index % 2 != 0 )
                {
                    for( int i = 0; i < lastRow.Cells.Count; i++ )
                    {
                        if( lastRow.Cells[ i ].Style.BackColor != Color.LightGray )
                        {
                            lastRow.Cells[ i ].Style.BackColor =
                                JalvirixColors.GetDarkColor( lastRow.Cells[ i ].Style.BackColor, 0.95f );
                        }
                    }
                }
            }
        }

        private int AddSpecificInternalCells( DataGridViewRow aux, bool internalEnabled )
        {
            // BACnet rows get the priority cell at index 1, so the value cell goes to index 2.
            if( _internalProtocol == Internal_Protocol.BACNET )
            {
                InternalBacNet.AddPriorityCell( aux, internalEnabled );

                // Need to be on the 2 first positions:
                return 2;
            }
            return 1;
        }

        internal void UpdateGridView( int protocolID, int cfgID, double value, bool needConvertCgfID, String stringValue, int priority = -1 )
        {
            try
            {
                // Without conversion, cfgID is used directly as the row index. With conversion,
                // GetRowIndexFromCfgID looks it up, and -1 stops the update.
                int rowIndex = cfgID;
                if( needConvertCgfID )
                {
                    rowIndex = GetRowIndexFromCfgID( protocolID, cfgID );
                }

                if( rowIndex == -1 )
                {
                    return;
                }

                // Any protocolID other than the internal device type is treated as external.
                if( protocolID == ( int )DeviceType.Internal )
                {
                    if( rowIndex < dgv_signals.Rows.Count )
                    {
                        if( stringValue != null )
                        {
                            // A string value is shown as given, infinities as ∞ or -∞, and
                            // anything else as a float. Convert.ToSingle keeps only about 7
                            // significant digits of the double.
                            dgv_signals.Rows[ rowIndex ].Cells[ internal_value ].Value = stringValue;
                        }
                        else if( value == Double.PositiveInfinity )
                        {
                            dgv_signals.Rows[ rowIndex ].Cells[ internal_value ].Value = "∞";
                        }
                        else if( value == Double.NegativeInfinity )
                        {
                            dgv_signals.Rows[ rowIndex ].Cells[ internal_value ].Value = "-∞";
                        }
                        else
                        {
                            dgv_signals.Rows[ rowIndex ].Cells[ internal_value ].Value = Convert.ToSingle( value );
                        }
                    }

                    // Only BACnet has a priority column, and -1 means no priority came with the
                    // value.
                    if( _internalProtocol == Internal_Protocol.BACNET )
                    {
                        if( priority != -1 )
                        {
                            UpdateBACnetPriorityCell( rowIndex, priority );
                        }
                    }

                    // A cell already shown in BACK_CELL_UPDATE is not queued again. OriginalColor
                    // is captured now so ThreadRestoreColor can put it back.
                    if( rowIndex < dgv_signals.Rows.Count &&
                        dgv_signals.Rows[ rowIndex ].Cells[ internal_value ].Style.BackColor != JalvirixColors.BACK_CELL_UPDATE )
                    {
                        ChangeCellColorModel mod = new ChangeCellColorModel( );
                        mod.Updated = false;
                        mod.ColIndex = internal_value;
                        mod.RowIndex = rowIndex;
                        mod.OriginalColor = dgv_signals[ mod.ColIndex, mod.RowIndex ].Style.BackColor;
                        // The mutex is held only while adding the entry, since the color threads
                        // hold it during their whole scan.
                        this.cellBackColorMutex.WaitOne( );
                        try
                        {
                            this.flagSetToChange = true;
                            cellArray.Add( mod );
                        }
                        finally
                        {
                            this.cellBackColorMutex.ReleaseMutex( );
                        }
                    }
                }
                else if( rowIndex < dgv_signals.Rows.Count )
                {
                    if( stringValue != null )
                    {
                        dgv_signals.Rows[ rowIndex ].Cells[ external_value ].Value = stringValue;
                    }
                    else if( _internalProtocol == Internal_Protocol.MBS && _externalProtocol == External_Protocol.OCPP )
                    {
                        // MBS internal with OCPP external shows the value rounded with no
                        // decimals, so 12.6 becomes "13".
                        dgv_signals.Rows[ rowIndex ].Cells[ external_value ].Value = value.ToString( "F0" );
                    }
                    else
                    {
                        dgv_signals.Rows[ rowIndex ].Cells[ external_value ].Value = Convert.ToSingle( value );
                    }

                    if( dgv_signals.Rows[ rowIndex ].Cells[ external_value ].Style.BackColor != JalvirixColors.BACK_CELL_UPDATE )
                    {
                        ChangeCellColorModel mod = new ChangeCellColorModel( );
                        mod.Updated = false;
                        mod.ColIndex = external_value;
                        mod.RowIndex = rowIndex;
                        mod.OriginalColor = dgv_signals[ mod.ColIndex, mod.RowIndex ].Style.BackColor;
                        this.cellBackColorMutex.WaitOne( );
                        try
                        {
                            this.flagSetToChange = true;
                            cellArray.Add( mod );
                        }
                        finally
                        {
                            this.cellBackColorMutex.ReleaseMutex( );
                            
                        }
                    }
                }
            }
            catch( Exception ex )
            {
                SessionLog.WriteError( ex );
            }
        }

        private void UpdateBACnetPriorityCell( int id, int priority )
        {
            if( priority == 0 )
            {
                // The priority column sits just left of the internal value. 0 is shown as "RD" and
                // any other value as its number, so 8 shows "8". dgv_signals_CellValidated refuses
                // to send a value while the cell reads "RD".
                dgv_signals.Rows[ id ].Cells[ internal_value - 1 ].Value = "RD";
            }
            else
            {
                dgv_signals.Rows[ id ].Cells[ internal_value - 1 ].Value = priority.ToString( );
            }

            if( dgv_signals.Rows[ id ].Cells[ internal_value - 1 ].Style.BackColor != JalvirixColors.BACK_CELL_UPDATE )
            {
                ChangeCellColorModel mod = new ChangeCellColorModel( );
                mod.Updated = false;
                mod.ColIndex = internal_value - 1;
                mod.RowIndex = id;
                mod.OriginalColor = dgv_signals[ mod.ColIndex, mod.RowIndex ].Style.BackColor;
                this.cellBackColorMutex.WaitOne( );
                this.flagSetToChange = true;
                cellArray.Add( mod );
                this.cellBackColorMutex.ReleaseMutex( );
            }
        }

        /// <summary>
        /// For example, with a signals entry of configID 4 and rowID 3, cfgID 4 returns row 3. An
        /// unknown or -1 cfgID returns -1, and with duplicate configIDs the first entry wins.
        /// </summary>
        private int GetRowIndexFromCfgID( int protocolID, int cfgID )
        {
            // If data_table data point and JalvirixBox serving as Modbus Router:
            // the config.xml ID is the rowIndex, no need to check in the signals list:
            if( _externalProtocol == External_Protocol.MBSROUTER && protocolID == ( int )DeviceType.External )
            {
                // For external points under MBSROUTER, the configuration ID is the row index
                // itself, with no lookup.
                return cfgID;
            }

            if( cfgID == -1 )
            {
                return -1;
            }
            else if( signals.FindIndex( x => x.configID == cfgID ) == -1 )
            {
                return -1;
            }

            return signals.Find( x => x.configID == cfgID ).rowID;
        }
        #endregion

        #region DataGrid Callbacks
        private void dgv_signals_CellMouseDown( object sender, DataGridViewCellMouseEventArgs e )
        {
            // A right-click gives the grid focus before the value column context menu opens.
            if( e.Button == MouseButtons.Right )
            {
                dgv_signals.Focus( );
            }
        }

        //Callback for set value.
        private void dgv_signals_CellValidated( object sender, DataGridViewCellEventArgs e )
        {
            // Only validation that ends a user edit is forwarded. Validation when the cell is not
            // in edit mode returns here.
            if( !dgv_signals[ e.ColumnIndex, e.RowIndex ].IsInEditMode )
            {
                //We use Celledited because is only updated when the user edit the value.
                return;
            }
            // Priority combo box edits are not sent on their own; the priority goes out with the
            // value instead.
            if( dgv_signals.Columns[ e.ColumnIndex ].CellType == typeof( DataGridViewComboBoxCell ) )
            {
                return;
            }

            EventHandler handler = SendUpdateValue;
            string value = "";
            // The edited text: Mono raises CellValidated before it stores the cell's new Value.
            if( dgv_signals.Rows[ e.RowIndex ].Cells[ e.ColumnIndex ].EditedFormattedValue != null )
            {
                value = dgv_signals.Rows[ e.RowIndex ].Cells[ e.ColumnIndex ].EditedFormattedValue.ToString( );
            }
            // For example, "12,5" becomes "12.5" before it is sent.
            value = value.Replace( ",", "." ); // Avoid cultural differences with the decimal separator


            // In a BACnet internal value cell, empty text or NULL/null sends "text;priority", such
            // as ";8" or "NULL;8". This happens even when the priority reads "RD". A null priority
            // cell gives an empty part after the semicolon.
            if( _internalProtocol == Internal_Protocol.BACNET && e.ColumnIndex == internal_value )
            {
                // Relinquish value (always priority on column to the left of internal Value):
                // Internal value or ""
                if( value == "NULL" || value == "null" || value == "" )
                {
                    handler( value + ";" + dgv_signals[ e.ColumnIndex - 1, e.RowIndex ].Value?.ToString( ), e );
                    return;
                }
            }

            if( _internalProtocol == Internal_Protocol.BACNET && e.ColumnIndex == internal_value )
            {
                // When the priority cell reads "RD", nothing is sent: the message is shown and the
                // current cell moves to the priority column. Otherwise the value goes out as, for
                // example, "21.5;8".
                if( dgv_signals[ e.ColumnIndex - 1, e.RowIndex ].Value != null &&
                    dgv_signals[ e.ColumnIndex - 1, e.RowIndex ].Value.ToString( ) == "RD" )
                {
                    MetroFramework.MetroMessageBox.Show( TopLevelControl, Properties.Resources.message_bac_priority, "",
                        MessageBoxButtons.OK, MessageBoxIcon.Asterisk );

                    // Use begin invoke so that the value setting is sent after executing the Show, 
                    // this method doesn't return until the modal is closed.
                    BeginInvoke( ( MethodInvoker )delegate
                    {
                        dgv_signals.CurrentCell = dgv_signals[ e.ColumnIndex - 1, e.RowIndex ];
                    } );
                }
                else
                {
                    handler( value + ";" + dgv_signals[ e.ColumnIndex - 1, e.RowIndex ].Value?.ToString( ), e );
                }
            }
            else
            {
                // For every other column, the handler receives the plain edited text.
                handler( value, e );
            }
        }
        #endregion

        #region Form callbacks
        private void frmDiagnosticSignals_MouseMove( object sender, MouseEventArgs e )
        {
            //Send to first plane the formulary of diagnostics.
            this.BringToFront( );
        }
        #endregion

        #region Diagnostics refresh methods

        internal void SetNotUpdating( )
        {
            // Goes through SetText, so it can be called from any thread. It changes only the
            // caption and leaves IsUpdating as it is.
            this.SetText( b_refreshValues, Forms.Resources.b_refresh );
        }
        //Thread to highlight the cells with a new diagnostic value
        private void ThreadChangeColor( )
        {
            // Every 200 ms, while not stopped, each queued entry not yet Updated is posted to the
            // UI thread to be painted in DIAGNOSTIC_UPDATECELL and is then flagged Updated.
            // BeginInvoke delegates run in posting order, and ThreadRestoreColor only posts an
            // entry after it is flagged. So the highlight is always painted before its restore.
            while( !this.StopChangeColorThread )
            {
                if( this.flagSetToChange )
                {
                    this.cellBackColorMutex.WaitOne( );
                    for( int i = 0; i < cellArray.Count; i++ )
                    {
                        if( !cellArray[ i ].Updated )
                        {
                            try
                            {
                                // The grid is only touched on the UI thread; the entry is copied
                                // for it, as i moves on.
                                ChangeCellColorModel entry = cellArray[ i ];
                                BeginInvoke( ( MethodInvoker )delegate
                                {
                                    // The row check skips entries whose row is gone, for example
                                    // after the rows were cleared between queueing and painting.
                                    if( entry.RowIndex < this.dgv_signals.Rows.Count )
                                    {
                                        DataGridViewCell cell = this.dgv_signals[ entry.ColIndex, entry.RowIndex ];
                                        MarkDataGridViewCell auxCell = cell as MarkDataGridViewCell;
                                        if( auxCell != null )
                                        {
                                            auxCell.Style = cell.Style;
                                            auxCell.Style.BackColor = JalvirixColors.DIAGNOSTIC_UPDATECELL;
                                        }
                                        else
                                        {
                                            cell.Style.BackColor = JalvirixColors.DIAGNOSTIC_UPDATECELL;
                                        }
                                    }
                                } );

                                // Updated is set when the paint is posted, not when it runs. The
                                // element is read into a local, flagged and written back to the
                                // list.
                                ChangeCellColorModel auxModel = cellArray[ i ];
                                auxModel.Updated = true;
                                cellArray[ i ] = auxModel;
                            }
                            catch( Exception ex )
                            {
                                // A failing entry is dropped, and i is stepped back so the element
                                // that moves into slot i is not skipped.
                                SessionLog.WriteError( ex );
                                // Treegrid not updated in many changes on minute operations (shouldn't happen):
                                cellArray.RemoveAt( i );
                                --i;
                            }
                        }
                    }
                    this.cellBackColorMutex.ReleaseMutex( );
                }
                Thread.Sleep( 200 );
            }
        }
        private void ThreadRestoreColor( )
        {
            // Keeps running after a stop until cellArray is empty. It waits 3000 ms between
            // passes, so a highlighted cell keeps its color from almost no time up to about 3 s.
            // The whole pass holds the mutex, which makes UpdateGridView wait to queue new cells.
            while( !this.StopChangeColorThread || this.cellArray.Count > 0 )
            {
                this.cellBackColorMutex.WaitOne( );
                if( this.cellArray.Any( ) )
                {
                    for( int i = 0; i < cellArray.Count; i++ )
                    {
                        // While running, only entries already painted are restored. After a stop,
                        // every entry is restored, so the queue drains in one pass.
                        if( this.cellArray[ i ].Updated || this.StopChangeColorThread )
                        {
                            try
                            {
                                // The delegate runs later on the UI thread, so it gets its own
                                // copy of the entry rather than reading cellArray[i].
                                ChangeCellColorModel entry = cellArray[ i ];
                                BeginInvoke( ( MethodInvoker )delegate
                                {
                                    if( entry.RowIndex < this.dgv_signals.Rows.Count )
                                    {
                                        DataGridViewCell cell = this.dgv_signals[ entry.ColIndex, entry.RowIndex ];
                                        MarkDataGridViewCell auxCell = cell as MarkDataGridViewCell;
                                        if( auxCell != null )
                                        {
                                            auxCell.Style = cell.Style;
                                            auxCell.Style.BackColor = entry.OriginalColor;
                                        }
                                        else
                                        {
                                            cell.Style.BackColor = entry.OriginalColor;
                                        }
                                    }
                                } );
                                // The entry is removed and i is decremented to compensate for the
                                // shift. Entries not yet Updated are left for a later pass,
                                // unless the threads are stopping: nothing marks them any more.
                                cellArray.RemoveAt( i );
                                --i;
                            }
                            catch( Exception ex )
                            {
                                SessionLog.WriteError( ex );
                                // Treegrid not updated in many changes on minute operations (shouldn't happen):
                                cellArray.RemoveAt( i );
                                --i;
                            }
                        }
                    }
                }
                this.cellBackColorMutex.ReleaseMutex( );

                Thread.Sleep( 3000 );
            }
        }

        internal void StartChangeColorThread( )
        {
            // Either branch only drops the reference; the new Thread objects below replace both
            // fields in any case. Older loops read the same StopChangeColorThread property, so
            // setting it to false also keeps them looping.
            if( ( this.changeCellColor != null ) && ( this.changeCellColor.ThreadState == ThreadState.Running ) )
            {
                this.changeCellColor = null;
            }
            if( ( this.restoreCellColor != null ) && ( this.restoreCellColor.ThreadState == ThreadState.Running ) )
            {
                this.restoreCellColor = null;
            }
            this.StopChangeColorThread = false;

            this.changeCellColor = new Thread( this.ThreadChangeColor );
            // Background threads do not keep the process alive when the application exits.
            this.changeCellColor.IsBackground = true;
            this.changeCellColor.Start( );
            this.restoreCellColor = new Thread( this.ThreadRestoreColor );
            this.restoreCellColor.IsBackground = true;
            this.restoreCellColor.Start( );
        }

        #endregion

        private void refreshToolStripMenuItem_Click( object sender, EventArgs e )
        {
            // Raises SendSingleAskingValue once for each selected cell that is not being edited,
            // with the cell as the sender.
            foreach( DataGridViewCell cell in dgv_signals.SelectedCells )
            {
                if( !cell.IsInEditMode )
                {
                    SendSingleAskingValue( cell, e );
                }
            }
        }

        internal void DisableButtons( )
        {
            // Keeps the button's color and visibility and only switches Enabled, through the
            // cross-thread helper.
            this.SetControlProperties( b_refreshValues, b_refreshValues.BackColor, false, true );
        }

        internal void EnableButtons( )
        {
            this.SetControlProperties( b_refreshValues, b_refreshValues.BackColor, true, true );
        }

        private void b_clearValues_Click( object sender, EventArgs e )
        {
            ClearValues( );
        }

        /// <summary>
        /// Blanks the internal and external value cells of every row on the UI thread; DUMMY and
        /// MBSROUTER have no external value cell.
        /// </summary>
        internal void ClearValues( )
        {
            // BeginInvoke returns before the cells are blanked. The loop runs when the UI thread
            // processes the posted delegate.
            BeginInvoke( ( MethodInvoker )delegate
            {
                foreach( DataGridViewRow row in dgv_signals.Rows )
                {
                    row.Cells[ internal_value ].Value = "";
                    if( _externalProtocol != External_Protocol.DUMMY && _externalProtocol != External_Protocol.MBSROUTER )
                    {
                        row.Cells[ external_value ].Value = "";
                    }
                }
            } );
        }

        private void b_editCols_Click( object sender, EventArgs e )
        {
            // Traced for MBS with a DUMMY external protocol, 6 internal and 2 external columns:
            // FirstColsCount returns 1, so firstCols is 2. The common columns are 0, 3 and 4, the
            // internal ones 5 to 7, and the external ones 8 and 9.
            List<DataGridViewColumn> internalCols = new List<DataGridViewColumn>( );
            List<DataGridViewColumn> externalCols = new List<DataGridViewColumn>( );
            List<DataGridViewColumn> commonCols = new List<DataGridViewColumn>( );

            // Cols that can be hidden by the user:
            int firstCols = FirstColsCount( _internalProtocol, _externalProtocol ) + 1;

            // Signal ID - this can't be selected:
            commonCols.Add( dgv_signals.Columns[ 0 ] );
            // Internal value, External value - at all protocols, this can't be selected:
            commonCols.Add( dgv_signals.Columns[ firstCols + 1 ] );
            commonCols.Add( dgv_signals.Columns[ firstCols + 2 ] );

            for( int i = firstCols + 3; i < internalColsCount + firstCols; i++ )
            {
                internalCols.Add( dgv_signals.Columns[ i ] );
            }
            for( int i = internalColsCount + firstCols; i < internalColsCount + externalColsCount + firstCols; i++ )
            {
                externalCols.Add( dgv_signals.Columns[ i ] );
            }

            frmSignalsConfiguration frmConfg = new frmSignalsConfiguration( commonCols, internalCols, externalCols,
                JalvirixUtils.ProtocolUtils.GetProtocolName( _internalProtocol ), JalvirixUtils.ProtocolUtils.GetProtocolName( _externalProtocol ),
                JalvirixUtils.ProtocolUtils.GetInternalIdxSelectables( _internalProtocol ), JalvirixUtils.ProtocolUtils.GetExternalIdxSelectables( _externalProtocol ),
                conversionIsAllowed: false );

            frmConfg.StartPosition = FormStartPosition.CenterParent;

            // ShowDialog blocks until the editor closes. Visibility is copied back only on OK, by
            // position, so the editor's lists must keep the order they were given in.
            frmConfg.ShowDialog( );
            if( frmConfg.DialogResult == System.Windows.Forms.DialogResult.OK )
            {
                dgv_signals.Columns[ 0 ].Visible = frmConfg.CommonCols[ 0 ].Visible;
                dgv_signals.Columns[ firstCols + 1 ].Visible = frmConfg.CommonCols[ 1 ].Visible;
                dgv_signals.Columns[ firstCols + 2 ].Visible = frmConfg.CommonCols[ 2 ].Visible;

                // The loop runs internalColsCount - 3 times and writes columns firstCols + 3
                // onward, the same range collected into internalCols above (5 to 7 in the traced
                // case).
                for( int i = 0; i < internalColsCount - 3; i++ )
                {
                    if( frmConfg.InternalCols[ i ].Visible )
                    {
                        dgv_signals.Columns[ i + 3 + firstCols ].Visible = true;
                    }
                    else
                    {
                        dgv_signals.Columns[ i + 3 + firstCols ].Visible = false;
                    }
                }

                for( int i = 0; i < externalColsCount; i++ )
                {
                    if( frmConfg.ExternalCols[ i ].Visible )
                    {
                        dgv_signals.Columns[ internalColsCount + i + firstCols ].Visible = true;
                    }
                    else
                    {
                        dgv_signals.Columns[ internalColsCount + i + firstCols ].Visible = false;
                    }
                }

                // Stores the new visibility in the lists and raises the event with true, unlike
                // the false sent from CreateColumns.
                SaveColumnsConfiguration( );

                if( UpdateVisibleDiagCols != null )
                {
                    UpdateVisibleDiagCols.Invoke( this, new MyEventArgs( new object[ ] { _internalColumns, _externalColumns, _extraColumns, true } ) );
                }
            }
        }

        /// <summary>
        /// Each column is classified by index. Traced for a non-BACnet protocol with _firstCols 1,
        /// 6 internal and 2 external columns: indices 1 to 3 are skipped, 0 and 4 to 7 count as
        /// internal, 8 and 9 as external, and 10 onward as extra. A name found in a list has its
        /// diagnosticEnabled updated; an unknown name is appended with the column's current
        /// visibility.
        /// </summary>
        private void SaveColumnsConfiguration( )
        {
            // kind of read the diagnostic cols config and save the current configuration into the Protocol data point:
            foreach( DataGridViewColumn col in dgv_signals.Columns )
            {
                if( col.Index == 0 || col.Index > _firstCols + 2 )
                {
                    if( col.Index < internalColsCount + _firstCols + 1 )
                    {
                        int listIndex = -1;
                        // Uses the same MBS substring rule as CreateColumns, so a name saved here
                        // is found again when the columns are rebuilt.
                        if( _internalProtocol == Internal_Protocol.MBS )
                        {
                            // Allow using the col name without the register address of the End Point Map 
                            // because this is no longer shown in the diagnostics to keep the size:
                            if( col.Name.Contains( Properties.Resources.mbm_address ) )
                            {
                                listIndex = _internalColumns.FindIndex(
                                    x => col.Name.Contains( x.colName ) );
                            }
                            else
                            {
                                listIndex = _internalColumns.FindIndex( x => x.colName == col.Name );
                            }
                        }
                        else
                        {
                            listIndex = _internalColumns.FindIndex( x => x.colName == col.Name );
                        }

                        if( listIndex != -1 )
                        {
                            XmlColumn auxCol = _internalColumns[ listIndex ];

                            auxCol.diagnosticEnabled = col.Visible;
                            _internalColumns[ listIndex ] = auxCol;
                        }
                        else
                        {
                            XmlColumn auxCol = new XmlColumn( );

                            auxCol.colName = col.Name;
                            auxCol.diagnosticEnabled = col.Visible;

                            _internalColumns.Add( auxCol );
                        }
                    }
                    else if( col.Index >= internalColsCount + _firstCols + 1 &&
                        col.Index < internalColsCount + externalColsCount + _firstCols + 1 )
                    {
                        int listIndex = _externalColumns.FindIndex( x => x.colName == col.Name );

                        if( listIndex != -1 )
                        {
                            XmlColumn auxCol = _externalColumns[ listIndex ];

                            auxCol.diagnosticEnabled = col.Visible;
                            _externalColumns[ listIndex ] = auxCol;
                        }
                        else
                        {
                            XmlColumn auxCol = new XmlColumn( );

                            auxCol.colName = col.Name;
                            auxCol.diagnosticEnabled = col.Visible;

                            _externalColumns.Add( auxCol );
                        }
                    }
                    else
                    {
                        int listIndex = _extraColumns.FindIndex( x => x.colName == col.Name );

                        if( listIndex != -1 )
                        {
                            XmlColumn auxCol = _extraColumns[ listIndex ];

                            auxCol.diagnosticEnabled = col.Visible;
                            _extraColumns[ listIndex ] = auxCol;
                        }
                        else
                        {
                            XmlColumn auxCol = new XmlColumn( );

                            auxCol.colName = col.Name;
                            auxCol.diagnosticEnabled = col.Visible;

                            _extraColumns.Add( auxCol );
                        }
                    }
                }
            }
        }

        internal void SetDataGridVisible( bool visible )
        {
            // Keeps the background color and enables the grid while showing or hiding it, from any
            // thread.
            SetControlProperties( dgv_signals, dgv_signals.BackgroundColor, true, visible );
        }

        private void b_refreshValues_Click( object sender, EventArgs e )
        {
            // The first click sets the stop caption, sets IsUpdating and raises SendAskingValues
            // with all rows. The next click only clears IsUpdating and restores the caption; no
            // event is raised to stop.
            if( !this.IsUpdating )
            {
                b_refreshValues.Text = Forms.Resources.text_stop;
                this.IsUpdating = true;
                SendAskingValues( dgv_signals.Rows, e );
            }
            else
            {
                b_refreshValues.Text = Forms.Resources.text_refresh;
                this.IsUpdating = false;
            }
        }

        public void ForceStopRefreshValues( )
        {
            // Does the same as the stop branch of the refresh button. It sets Text directly, so it
            // belongs on the UI thread.
            b_refreshValues.Text = Forms.Resources.text_refresh;
            this.IsUpdating = false;
        }

        // When we get the error, we doe not allow the continuation of use but we do allow the user
        // to perform actions.
        private void dgv_signals_DataError( object sender, DataGridViewDataErrorEventArgs e )
        {
            // Handling DataError replaces the grid's default error dialog. The failure is only
            // logged, so the user can keep working.
            e.Cancel = true;
            SessionLog.WriteError( "Error loading diagnostics datagrid " + dgv_signals.Name, e.Exception );
        }

        protected override void OnDockStateChanged( System.EventArgs e )
        {
            base.OnDockStateChanged( e );
            // When the pane is docked as a document but hidden, activating it through its dock
            // handler brings it to the front.
            if( this.DockState == DockState.Document && !this.Visible )
            {
                this.DockHandler.Activate( );
            }
        }
    }
}
