/*
 * Loads a XIF text template into a set of LON objects and pairs each one with a matching
 * internal-protocol object, then exposes both sides as DataGridView rows and columns. Load
 * rebuilds the protocol helpers, reads the version from the first line, creates one named LON
 * device and walks every "VAR" block through ParseLonObject and CreateInternalObject. LON and
 * internal objects are appended in pairs, so row i of the grid refers to the same position in both
 * lists. PopulateTemplateColumns and PopulateTemplateTable must emit cells in the same order:
 * internal, external, conversions. Only BACNET gets internal objects and internal columns here.
 */
using QuameTix.JalvirixUtils;
using QuameTix.Properties;
using QuameTix.Protocols.BAC;
using QuameTix.Protocols.BAC.Internal;
using QuameTix.Protocols.KNX;
using QuameTix.Protocols.KNX.Internal;
using QuameTix.Protocols.MB;
using QuameTix.Protocols.MB.Internal;
using System;
using System.Collections.Generic;
using System.IO;
using System.Windows.Forms;

namespace QuameTix.Protocols.LON.External
{
    ///<summary>
    ///Class that manages the information contained in a XIF template
    ///</summary>
    public class XifTemplate
    {
        /// <summary>
        /// Created in the constructor and replaced on every Load, so LONObjects is readable before
        /// a template is loaded.
        /// </summary>
        private ExternalLon _lonProtocol;
        /// <summary>
        /// Null until Load runs, so BACObjects and any BACNET grid call before Load throw.
        /// </summary>
        private InternalBacNet _bacnetProtocol;
        private InternalKnx _knxProtocol;
        private InternalMbs _mbsProtocol;

        /// <summary>
        /// SNVT table built once in the constructor; ParseLonObject looks up SNVT numbers in it and
        /// CreateInternalObject resolves items from it.
        /// </summary>
        private readonly List<Lon_Snvt> _snvtCollection;
        private readonly Internal_Protocol _internalProtocol;

        public bool ImportDisabled { get; set; }


        public Version VersionXIF { get; private set; }

        public LonDevice LONDevice { get; set; }

        public List<LonObject> LONObjects { get { return _lonProtocol.LonObjects; } }
        public List<BACNetSrvObject> BACObjects { get { return _bacnetProtocol.BacObjects; } }

        /// <summary>
        /// Set to true only after a Load that parsed every VAR block.
        /// </summary>
        public bool Initialized { get; private set; }

        public XifTemplate(Internal_Protocol internalProtocol, bool initializeForm = true)
        {
            _internalProtocol = internalProtocol;
            _lonProtocol = new ExternalLon(_internalProtocol, initializeForm);
            _snvtCollection = IntesisLon.PopulateSNVTTable();
        }
        /// <summary>
        /// Rebuilds all protocol helpers so each call starts from empty object lists. Any exception
        /// is logged and turned into false; an empty file fails this way on the header read.
        /// </summary>
        public bool Load(String filePath, Internal_Protocol internalProtocol, String deviceName, bool initializeForm = true)
        {
            try
            {
                _lonProtocol = new ExternalLon(_internalProtocol, initializeForm);
                _bacnetProtocol = new InternalBacNet(initializeForm);
                _knxProtocol = new InternalKnx(initializeForm, DptSpecificSelection.COMMON);
                _mbsProtocol = new InternalMbs(false, initializeForm, 30000, false);

                string[] fileLines = File.ReadAllLines(filePath);
                // The header is parsed before the objects; a malformed version string throws here
                // and makes Load return false.
                ParseTemplateHeader(fileLines[0]);
                LONDevice = IntesisLon.CreateDefaultDevice(0);
                LONDevice.Name = deviceName;
                _lonProtocol.Devices.Add(LONDevice);
                // The new ExternalLon gets its own SNVT table, separate from the one held in
                // _snvtCollection.
                _lonProtocol.SnvtCollection = IntesisLon.PopulateSNVTTable();
                if (!ParseLONObjects(fileLines))
                {
                    return false;
                }
                Initialized = true;
                return true;
            }
            catch (Exception ex)
            {
                SessionLog.WriteError(ex);
                return false;
            }
        }

        /// <summary>
        /// Scans every line and parses a block at each line starting with "VAR". The first block
        /// that fails stops the scan; the logged position is the zero-based array index.
        /// </summary>
        private bool ParseLONObjects(string[] fileLines)
        {
            for (int i = 0; i < fileLines.Length; i++)
            {
                if (fileLines[i].StartsWith("VAR"))
                {
                    LonObject tempSetup = new LonObject();
                    if (!ParseLonObject(fileLines, i, ref tempSetup))
                    {
                        SessionLog.WriteError("Unable to parse the LONObject at line " + i, 0);
                        return false;
                    }
                }
            }
            return true;
        }

        /// <summary>
        /// A block is read by position: on the VAR line, space-separated field 1 is the name and
        /// field 2 the address. On the next line, field 3 is the access flag. The following lines
        /// are searched for the SNVT number. Objects are appended to the protocol lists, not
        /// written to obj; obj is only reset on failure.
        /// </summary>
        private bool ParseLonObject(string[] fileLines, int lineIndex, ref LonObject obj)
        {
            try
            {
                string[] nameLine = fileLines[lineIndex].Split(' ');
                string unvtName = nameLine[1];
                // Split(' ') does not merge spaces, so two spaces in a row shift the field
                // positions and can make this conversion fail.
                int unvtAddress = Convert.ToInt32(nameLine[2]);
                lineIndex++;
                int rw = Convert.ToInt32(fileLines[lineIndex].Split(' ')[3]);
                LonReadWriteMode LONMode;
                // Example: a flag of 0 gives WRITE; 1 or any other number gives READ.
                if (rw == 0)
                {
                    LONMode = LonReadWriteMode.WRITE;
                }
                else
                {
                    LONMode = LonReadWriteMode.READ;
                }
                lineIndex++;
                // Advances lineIndex to the line that holds the SNVT number. A line starting with
                // "*" is skipped, and the number is read from the line after it. A line with "*"
                // later in it is itself used. If no "*" is found, lineIndex runs past the end and
                // the next read throws, failing the block.
                for(int i = lineIndex; i < fileLines.Length; i++)
                {
                    if (fileLines[lineIndex].StartsWith("*"))
                    {
                        lineIndex++;
                        break;
                    }
                    else if (fileLines[lineIndex].Contains("*"))
                    {
                        break;
                    }
                    lineIndex++;
                }
                // Keeps the text before the first "*" with spaces trimmed. For example, "  95 *
                // comment" gives "95"; a line starting with "*" gives "", which maps to -1.
                string snvtLine = fileLines[lineIndex].Split('*')[0].Trim(' ');

                int snvtNumber;
                if (snvtLine != "")
                {
                    snvtNumber = Convert.ToInt32(snvtLine);
                }
                else
                {
                    snvtNumber = -1;
                }

                // A known SNVT yields one LON/internal pair per SnvtItem, each with its item index
                // j. An unknown number, including -1, yields one pair with -1 indices.
                if (_snvtCollection.Exists(i => i.Number == snvtNumber))
                {
                    int snvtValueIndex = _snvtCollection.FindIndex(i => i.Number == snvtNumber);
                    for (int j = 0; j < _snvtCollection[snvtValueIndex].SnvtItems.Count; j++)
                    {
                        // Passing the current list count as index and id places each new object at
                        // the end and keeps it aligned with the internal object created next.
                        _lonProtocol.CreateLONObject(_lonProtocol.LonObjects.Count, _lonProtocol.LonObjects.Count, 0, unvtAddress, (int)LONMode, snvtNumber, j, false, false);
                        CreateInternalObject(unvtName, LONMode, snvtNumber, j);
                    }
                }
                else
                {
                    _lonProtocol.CreateLONObject(_lonProtocol.LonObjects.Count, _lonProtocol.LonObjects.Count, 0, unvtAddress, (int)LONMode, -1, -1, false, false);
                    // For an unknown SNVT the LON object keeps the parsed mode, while the internal
                    // object is always READWRITE.
                    CreateInternalObject(unvtName, LonReadWriteMode.READWRITE, -1, -1);
                }
            }
            catch (Exception e)
            {
                obj = new LonObject();
                SessionLog.WriteError(e);
                return false;
            }
            return true;
        }

        /// <summary>
        /// Only BACNET produces an internal object. For any other protocol nothing is added, so the
        /// internal lists stay empty.
        /// </summary>
        private void CreateInternalObject(string name, LonReadWriteMode mode, int snvtNumber, int snvtItemIdx)
        {
            if (snvtNumber != -1)
            {
                bool defaultEnable = GetEnabledValue(snvtNumber, snvtItemIdx);
                Snvt_Item sdx = IntesisLon.GetSNVTFromSNVTIndex(snvtNumber, snvtItemIdx, _snvtCollection, new List<Snvt_Item>());
                switch (_internalProtocol)
                {
                    case Internal_Protocol.BACNET:
                        BacnetType bacDefaultType;
                        // The mode picks the object family: READ gives input, WRITE gives output,
                        // and READWRITE or anything else gives value. SNVT 95 picks the binary
                        // variant of each, and every other SNVT the analog one. Example: READ with
                        // SNVT 95 gives BI, and WRITE with SNVT 10 gives AO.
                        switch (mode)
                        {
                            case LonReadWriteMode.READ:
                                if (snvtNumber == 95)
                                {
                                    bacDefaultType = BacnetType.BI;
                                }
                                else
                                {
                                    bacDefaultType = BacnetType.AI;
                                }
                                break;
                            case LonReadWriteMode.WRITE:
                                if (snvtNumber == 95)
                                {
                                    bacDefaultType = BacnetType.BO;
                                }
                                else
                                {
                                    bacDefaultType = BacnetType.AO;
                                }
                                break;
                            case LonReadWriteMode.READWRITE:
                                if (snvtNumber == 95)
                                {
                                    bacDefaultType = BacnetType.BV;
                                }
                                else
                                {
                                    bacDefaultType = BacnetType.AV;
                                }
                                break;
                            default:
                                if (snvtNumber == 95)
                                {
                                    bacDefaultType = BacnetType.BV;
                                }
                                else
                                {
                                    bacDefaultType = BacnetType.AV;
                                }
                                break;
                        }
                        int units;
                        // Analog types get units 95 and binary types -1.
                        if (JalvirixBACnet.TypeIsAnalog(bacDefaultType))
                        {
                            units = 95;
                        }
                        else
                        {
                            units = -1;
                        }
                        _bacnetProtocol.CreateBacNetObject(name, bacDefaultType, defaultEnable, units, -1, -1, -1, _bacnetProtocol.BacObjects.Count, _bacnetProtocol.BacObjects.Count, false, false);
                        break;
                    default:
                        break;
                }

            }
            else
            {
                switch (_internalProtocol)
                {
                    case Internal_Protocol.BACNET:
                        // Objects without a known SNVT become a disabled AV with units 95.
                        _bacnetProtocol.CreateBacNetObject(name, BacnetType.AV, false, 95, -1, -1, -1, _bacnetProtocol.BacObjects.Count, _bacnetProtocol.BacObjects.Count, false, false);
                        break;
                    default:
                        break;
                }
            }
        }
        /// <summary>
        /// For SNVT 95 only item index 3 starts enabled. Items 0, 1, 2 and any others start
        /// disabled. Every other SNVT number starts enabled.
        /// </summary>
        private bool GetEnabledValue(int snvtNumber, int snvtItemIdx)
        {
            if (snvtNumber == 95)
            {
                if (snvtItemIdx == 3)
                {
                    return true;
                }
                else
                {
                    return false;
                }
            }
            return true;
        }

        /// <summary>
        /// Hides the index and device columns of the LON side; every other index, including unknown
        /// ones, is shown.
        /// </summary>
        internal bool ExternalVisibleColumn(int index)
        {
            if(index == _lonProtocol.COL_INDEX)
            {
                return false;
            }
            else if (index == _lonProtocol.COL_DEVICE)
            {
                return false;
            }
            else if (index == _lonProtocol.COL_SNVTNAME)
            {
                return true;
            }
            else if (index == _lonProtocol.COL_ADDRESS)
            {
                return true;
            }
            //external read/write property is not loaded from external XIFs
            else if (index == _lonProtocol.COL_RW)
            {
                return true;
            }
            return true;
        }
        /// <summary>
        /// For BACNET it shows the config id, enabled, name, type and units columns and hides the
        /// rest. Unknown indexes reach the break and return false. Every other protocol hides all
        /// internal columns.
        /// </summary>
        internal bool InternalVisibleColumn(int index)
        {
            switch (_internalProtocol)
            {
                case Internal_Protocol.BACNET:
                    if (index == _bacnetProtocol.COL_CONFIGID)
                    {
                        return true;
                    }
                    else if (index == _bacnetProtocol.COL_ENABLED)
                    {
                        return true;
                    }
                    else if (index == _bacnetProtocol.COL_DESCRIPTION)
                    {
                        return false;
                    }
                    else if (index == _bacnetProtocol.COL_BACNAME)
                    {
                        return true;
                    }
                    else if (index == _bacnetProtocol.COL_BACTYPE)
                    {
                        return true;
                    }
                    else if (index == _bacnetProtocol.COL_BACID)
                    {
                        return false;
                    }
                    else if (index == _bacnetProtocol.COL_UNITS)
                    {
                        return true;
                    }
                    else if (index == _bacnetProtocol.COL_NC)
                    {
                        return false;
                    }
                    else if (index == _bacnetProtocol.COL_MAPVALUE)
                    {
                        return false;
                    }
                    else if (index == _bacnetProtocol.COL_NUMSTATES)
                    {
                        return false;
                    }
                    else if (index == _bacnetProtocol.COL_RELDEFAULT)
                    {
                        return false;
                    }
                    else if (index == _bacnetProtocol.COL_COVINCREMENT)
                    {
                        return false;
                    }
                    break;
                default:
                    return false;
                }

            return false;
        }

        /// <summary>
        /// Builds one row per LON object and relies on the internal list having the same index
        /// order. Cells go in the same order as PopulateTemplateColumns: internal first, then LON,
        /// then the conversion marker. Any exception discards every row built so far and returns an
        /// empty list.
        /// </summary>
        public List<DataGridViewRow> PopulateTemplateTable()
        {
            List<DataGridViewRow> dvgRows = new List<DataGridViewRow>();
            int i = 0;
            try
            {
                for (i = 0; i < _lonProtocol.LonObjects.Count; i++)
                {
                    DataGridViewRow row = new DataGridViewRow();
                    switch (_internalProtocol)
                    {
                        case Internal_Protocol.BACNET:
                            _bacnetProtocol.PopulateRow(ref row, i);
                            break;
                        case Internal_Protocol.KNX:
                            _knxProtocol.PopulateRow(ref row, i);
                            break;
                        case Internal_Protocol.MBS:
                            _mbsProtocol.PopulateRow(ref row, i, false);
                            break;
                        default:
                            break;
                    }
                    _lonProtocol.PopulateRow(ref row, i);
                    PopulateRowConversions(ref row, i);
                    dvgRows.Add(row);
                }
            }
            catch (Exception e)
            {
                SessionLog.WriteError(QuameTix.Properties.Resources.message_errorDataGrid, e);
                dvgRows.Clear();
                return dvgRows;
            }
            return dvgRows;
        }
        /// <summary>
        /// The object is copied with the flag changed and written back at the same index, so i must
        /// be a valid grid row index for the active protocol.
        /// </summary>
        internal void ModifyEnabledObjStatus(int i, bool enabled)
        {
            switch (_internalProtocol)
            {
                case Internal_Protocol.BACNET:
                    BACNetSrvObject tempBac = new BACNetSrvObject(_bacnetProtocol.BacObjects[i])
                    {
                        Active = enabled
                    };
                    _bacnetProtocol.BacObjects[i] = tempBac;
                    break;
                case Internal_Protocol.KNX:
                    KnxComObject tempKnx = new KnxComObject(_knxProtocol.KnxObjects[i])
                    {
                        Enabled = enabled
                    };
                    _knxProtocol.KnxObjects[i] = tempKnx;
                    break;
                case Internal_Protocol.MBS:
                    MbsObject tempMbs = new MbsObject(_mbsProtocol.MbsObjects[i])
                    {
                        IsEnabled = enabled
                    };
                    _mbsProtocol.MbsObjects[i] = tempMbs;
                    break;
                default:
                    break;
            }
        }
        /// <summary>
        /// Cuts a BACNET name to 64 characters. The flag is only ever set to true, never cleared,
        /// so a caller can pass one flag across many rows to learn whether any name was cut.
        /// </summary>
        internal void ModifyNameObj(int i, ref bool truncated)
        {
            switch (_internalProtocol)
            {
                case Internal_Protocol.BACNET:
                    BACNetSrvObject tempBac = new BACNetSrvObject(_bacnetProtocol.BacObjects[i]);
                    if (TypeUtils.TextBiggerThanMaximum(tempBac.Name, 64))
                    {
                        truncated = true;
                    }
                    tempBac.Name = TypeUtils.GetStringWithTruncate(tempBac.Name, 64);
                    _bacnetProtocol.BacObjects[i] = tempBac;
                    break;
                default:
                    break;
            }
        }
        /// <summary>
        /// The conversion marker shows which side has filters or operations. "-&gt;" means only the
        /// internal BACNET object has them, "&lt;-" means only the LON object, "-&gt; / &lt;-"
        /// means both, and an empty string means neither.
        /// </summary>
        private void PopulateRowConversions(ref DataGridViewRow row, int i)
        {
            DataGridViewCell cell = new DataGridViewTextBoxCell
            {
                Value = ""
            };
            switch (_internalProtocol)
            {
                case Internal_Protocol.BACNET:
                    if (_bacnetProtocol.BacObjects[i].FilterIDs.Count > 0 || _bacnetProtocol.BacObjects[i].OperationIDs.Count > 0)
                    {
                        cell.Value = "->";
                    }
                    break;
                default:
                    break;
            }
            if (_lonProtocol.LonObjects[i].FilterIDs.Count > 0 || _lonProtocol.LonObjects[i].OperationIDs.Count > 0)
            {
                // The string comparison detects whether the internal side already set the marker,
                // so the combined form is used.
                if (cell.Value.ToString() == "->")
                {
                    cell.Value = "-> / <-";
                }
                else
                {
                    cell.Value = "<-";
                }
            }
            row.Cells.Add(cell);
        }
        /// <summary>
        /// Column order must match the cell order in PopulateTemplateTable. Internal columns come
        /// only for BACNET, then the LON columns, then the single conversion column. On error an
        /// empty list is returned.
        /// </summary>
        public List<DataGridViewColumn> PopulateTemplateColumns()
        {
            List<DataGridViewColumn> temp = new List<DataGridViewColumn>();
            List<DataGridViewColumn> aux = new List<DataGridViewColumn>();
            try
            {
                switch (_internalProtocol)
                {
                    case Internal_Protocol.BACNET:
                        aux = _bacnetProtocol.GetInternalCols();
                        break;
                    default:
                        break;
                }
                foreach (DataGridViewColumn col in aux)
                {
                    temp.Add(col);
                    col.HeaderCell.Style.Alignment = DataGridViewContentAlignment.BottomLeft;
                }

                aux = _lonProtocol.GetExternalCols();
                foreach (DataGridViewColumn col in aux)
                {
                    temp.Add(col);
                    col.HeaderCell.Style.Alignment = DataGridViewContentAlignment.BottomLeft;
                }

                aux = GetConversionCols();
                foreach (DataGridViewColumn col in aux)
                {
                    temp.Add(col);
                    col.HeaderCell.Style.Alignment = DataGridViewContentAlignment.BottomLeft;
                }
            }
            catch (Exception e)
            {
                SessionLog.WriteError(QuameTix.Properties.Resources.message_errorDataGrid, e);
                temp.Clear();
                return temp;
            }
            return temp;
        }
        /// <summary>
        /// Takes everything after "XIF Version " to the end of the header line as the version. A
        /// number with no dot gets ".0" appended, because Version needs at least a major and a
        /// minor part. For example, "XIF Version 4" gives 4.0 and "XIF Version 4.401" gives 4.401.
        /// Without the token the version is 0.0.0.0.
        /// </summary>
        private void ParseTemplateHeader(string headerLine)
        {
            string xifToken = "XIF Version ";
            int xifIndex = headerLine.IndexOf(xifToken);
            if (xifIndex != -1)
            {
                string versionLine = headerLine.Substring(xifIndex + xifToken.Length);  
                if (versionLine.Contains("."))
                {
                    VersionXIF = new Version(versionLine);
                }
                else
                {
                    VersionXIF = new Version(versionLine + ".0");
                }
            }
            else
            {
                VersionXIF = new Version("0.0.0.0");
            }
        }

        /// <summary>
        /// Returns a single editable, sortable text-button column 80 pixels wide; its cells are
        /// filled by PopulateRowConversions.
        /// </summary>
        private List<DataGridViewColumn> GetConversionCols()
        {
            List<DataGridViewColumn> result = new List<DataGridViewColumn>();
            DataGridViewCell cellTemplate = new DataGridViewTextBoxCell();
            DataGridViewTextButtonColumn colConversions = new DataGridViewTextButtonColumn
            {
                Name = QuameTix.Properties.Resources.column_conversions,
                ReadOnly = false,
                Width = 80,
                SortMode = DataGridViewColumnSortMode.Automatic,
                Visible = true,
                CellTemplate = cellTemplate,
                ToolTipText = QuameTix.Properties.Resources.column_conversionTooltip
            };
            
            result.Add(colConversions);
            return result;
        }
    }
}
