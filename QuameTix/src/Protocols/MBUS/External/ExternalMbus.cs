/*
 * Holds the M-Bus side of a project's configuration: every configured signal object and device,
 * the bus timing and polling settings, and the grid columns used to edit them. Objects and devices
 * are read from project XML or a tab-separated signals file, edited row by row through the grid
 * methods, and written back by GetXMLProtocol. To build the binary XBL node, CheckLicense creates
 * and then empties EnabledDevices, CreateEnabledDevicesList refills it and renumbers the
 * DeviceIndex of the shared EnabledMbusObjects and EnabledMbusErrorObjects lists, SortMBUSArray
 * orders objects and records per-device ranges, and CreateConversionsTable assigns conversion IDs
 * before CreateExternalXBLNode serializes the result. Eight-digit diagnostic strings map config
 * IDs to positions in the enabled lists and back, and the signal-viewer line methods are built on
 * that mapping.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data;
using System.IO;
using System.Linq;
using System.Text;
using System.Text.RegularExpressions;
using System.Windows.Forms;
using System.Xml;
using QuameTix.Protocols.MB;
using QuameTix.Properties;
using QuameTix;
using QuameTix.Projects;
using QuameTix.JalvirixUtils;


namespace QuameTix.Protocols.MBUS.External
{
	/// <summary>
	/// Most edits build a new object from the stored one with the changed fields and put it back in
	/// the same list slot. MoveRowByOne is the exception and changes IDs on the stored objects
	/// directly.
	/// </summary>
	public class ExternalMbus : ExternalProtocol
	{
		/// <summary>
		/// Column positions inside an M-Bus row. They match the order GetExternalCols returns, so a
		/// change here must also reorder that list, and ColumnsCount must stay equal to the number
		/// of columns.
		/// </summary>
		public const int _COL_INDEX = 0;
		public const int _COL_DEVICE = 1;
		public const int _COL_CODE = 2;
		public const int _COL_REGISTER = 3;
		public const int _COL_MAGNITUDE = 4;
		public const int _COL_UNITS = 5;

		/// <summary>
		/// Every configured signal, in grid order; ConfigID is normally the object's position, and
		/// the grid's index column shows ConfigID plus one.
		/// </summary>
		public List<MbusObject> MbusObjects { get; set; }
		/// <summary>
		/// Signals placed in the XBL signals node; CreateEnabledDevicesList rewrites their
		/// DeviceIndex to positions in EnabledDevices and SortMBUSArray reorders them.
		/// </summary>
		public List<MbusObject> EnabledMbusObjects { get; set; }
		public List<MbusObject> MbusObjectsForRestore { get; set; }
		public List<MbusDevice> MbusDevices { get; set; }
		public List<MbusDevice> EnabledDevices { get; set; }
		/// <summary>
		/// Searched for the status and command codes (COMM_ERR, FORCE_BUS_READ, CONT_POLLING,
		/// BUS_ACTIVITY, DEV_FORCE_READ, DEV_STATUS) when building and resolving diagnostic
		/// strings.
		/// </summary>
		public List<MbusObject> EnabledMbusErrorObjects { get; set; }
		/// <summary>
		/// Per-baudrate timeout tables; CreateExternalXBLNode picks the entry at the index the
		/// helper returns for the current Baudrate, so each list needs an entry for every baudrate
		/// index.
		/// </summary>
		public List<int> TimeoutsNKE { get; set; }
		public List<int> TimeoutsUD1 { get; set; }
		public int ConnectionType { get; set; }
		public int Baudrate { get; set; }
		public int TimePolling { get; set; }
		/// <summary>
		/// Capped at 30000 when read from XML; the XBL node stores it as two bytes.
		/// </summary>
		public int TimeInterFrame { get; set; }

		public bool ContinousPoll { get; set; }
		public bool ReadOnStart { get; set; }
		public bool ResetOnStart { get; set; }
		public bool EnableResetSubcode { get; set; }
		public int ResetSubCode { get; set; }


		/// <summary>
		/// -1 means absent: CreateExternalXBLNode writes tags 8 to 11 only for values other than
		/// -1, and CreateEnabledDevicesList resets all four to -1.
		/// </summary>
		public int IdxCommErr { get; set; }
		public int IdxBusActivity { get; set; }
		public int IdxForceBusReading { get; set; }
		public int IdxContPolling { get; set; }
		public bool UseLinkTables_idxCommErr { get; set; }
		public bool UseLinkTables_idxBusActivity { get; set; }
		public bool UseLinkTables_idxForceBusReading { get; set; }
		public bool UseLinkTables_idxContPolling { get; set; }
		/// <summary>
		/// CheckThisExcelRow rejects imported rows whose cell count differs from this value.
		/// </summary>
		public int ColumnsCount { get; set; } = 6;
		/// <summary>
		/// Invoked directly by AutoEnumRegisters with a CellModificationModel as sender, so a
		/// subscriber must be attached before that method runs.
		/// </summary>
		public event EventHandler UpdateObjectInDataGridView;
		public event EventHandler AutoEnumRegistersHandler;
		public MBUSConfigScan ScanConfig { get; set; }
		private readonly string _myTabName = "M-Bus";
		private readonly string _myPrefix = "MU";
		private frmExternalMbus _myForm;
		private DataGridViewColumn ch_index;
		private DataGridViewColumn ch_device;
		private DataGridViewColumn ch_code;
		private DataGridViewOptionsButtonColumn ch_register;
		private DataGridViewColumn ch_units;
		private DataGridViewColumn ch_magnitude;
		/// <summary>
		/// CheckLicense treats -1 as no device limit.
		/// </summary>
		public int MaxObjects { get; set; } = -1;
		public int MaxDevices { get; set; } = -1;
		private IntesisProject _myProject;

		/// <summary>
		/// With initializeForm false no form is built here; GetMyForm still creates one on demand.
		/// Only MbusObjects and MbusDevices start as empty lists, and the enabled lists and timeout
		/// lists stay null until assigned.
		/// </summary>
		public ExternalMbus(IntesisProject myProject, bool initializeForm = true)
		{
			if (initializeForm) _myForm = new frmExternalMbus(myProject);
			_myProject = myProject;
			MbusObjects = new List<MbusObject>();
			MbusDevices = new List<MbusDevice>();
			InitializeDataColumns();
		}

		public int COL_INDEX { get { return _COL_INDEX; } }
		public int COL_DEVICE { get { return _COL_DEVICE; } }
		public int COL_CODE { get { return _COL_CODE; } }
		public int COL_REGISTER { get { return _COL_REGISTER; } }
		public int COL_UNITS { get { return _COL_UNITS; } }
		public int COL_MAGNITUDE { get { return _COL_MAGNITUDE; } }

		/// <summary>
		/// Creates a new form on every call and replaces the stored one.
		/// </summary>
		public override Form GetMyForm()
		{
			_myForm = new frmExternalMbus(_myProject);
			return _myForm;
		}

		/// <summary>
		/// Returns the column objects built by InitializeDataColumns, which the constructor always
		/// calls, in the order the _COL constants expect.
		/// </summary>
		public override List<DataGridViewColumn> GetExternalCols()
		{
			return new List<DataGridViewColumn>
				{
					ch_index, ch_device, ch_code, ch_register, ch_magnitude, ch_units
				};
		}

		/// <summary>
		/// All six columns share one text box cell template. The index column is read-only and
		/// hidden, and the magnitude and units columns are hidden.
		/// </summary>
		public void InitializeDataColumns()
		{
			var dataGridTextbox = new DataGridViewTextBoxCell();
			ch_index = new DataGridViewColumn
			{
				Name = Properties.Resources.mbus_index,
				ReadOnly = true,
				Width = 55,
				ValueType = typeof(uint),
				SortMode = DataGridViewColumnSortMode.Automatic,
				Visible = false,
				CellTemplate = dataGridTextbox,
				ToolTipText = Properties.Resources.mbus_indexTooltip
			};
			ch_device = new DataGridViewColumn
			{
				Name = Properties.Resources.mbus_device,
				Width = 140,
				SortMode = DataGridViewColumnSortMode.Automatic,
				Visible = true,
				CellTemplate = dataGridTextbox,
				ToolTipText = Properties.Resources.mbus_deviceTooltip
			};
			ch_code = new DataGridViewColumn
			{
				Name = Properties.Resources.mbus_code,
				Width = 140,
				SortMode = DataGridViewColumnSortMode.Automatic,
				Visible = true,
				CellTemplate = dataGridTextbox,
				ToolTipText = Properties.Resources.mbus_codeTooltip
			};
			ch_register = new DataGridViewOptionsButtonColumn
			{
				Name = Properties.Resources.mbus_register,
				Width = 150,
				SortMode = DataGridViewColumnSortMode.Automatic,
				Visible = true,
				CellTemplate = dataGridTextbox,
				ToolTipText = Properties.Resources.mbus_registerTooltip
			};
			ch_magnitude = new DataGridViewColumn()
			{
				Name = Resources.mbus_magnitude,
				Width = 180,
				SortMode = DataGridViewColumnSortMode.Automatic,
				CellTemplate = dataGridTextbox,
				Visible = false,
				ToolTipText = Resources.mbus_magnitudeTooltip
			};
			ch_units = new DataGridViewColumn()
			{
				Name = Properties.Resources.bacnet_units,
				Width = 180,
				SortMode = DataGridViewColumnSortMode.Automatic,
				CellTemplate = dataGridTextbox,
				Visible = false,
				ToolTipText = Resources.mbus_unitTooltip
			};
		}

		/// <summary>
		/// Row content is produced by the object itself; the handler and device list are passed so
		/// the row can use them.
		/// </summary>
		internal void PopulateRow(ref DataGridViewRow row, int i)
		{
			MbusObjects[i].GenerateRow(ref row, AutoEnumRegistersHandler, MbusDevices);
		}

		/// <summary>
		/// Reads a tab-separated signals file, skipping its first four lines. Column 1 is a
		/// one-based device number, made zero-based so "0" becomes -1; column 2's text before '-'
		/// is turned into a code by the helper; column 3 is the register unless it is "-", empty or
		/// "0", which leave -1. Example: "x\t3\t…\t12" gives device 2 and register 12. Each object
		/// gets ConfigID and ExternalID equal to the list count, so appended objects are numbered
		/// consecutively.
		/// </summary>
		internal void ParseMBUSObjectsFromBACV4(string signalsFile)
		{
			var lineas = File.ReadAllLines(signalsFile);

			for (int i = 4; i < lineas.Length; i++)
			{
				var splittedLine = lineas[i].Split('\t');
				int primaryIndex = Convert.ToInt32(splittedLine[1]) - 1;
				var code = JalvirixMbus.GetMBUSCodeFromV4(Convert.ToInt32(splittedLine[2].Split('-')[0]));
				int register = -1;
				var isVirtual = false;
				var isFixed = false;

				if (splittedLine[3] != "-" && splittedLine[3] != "" && splittedLine[3] != "0")
				{
					register = Convert.ToInt32(splittedLine[3]);
				}

				// Status and command codes become virtual; COMM_ERR is fixed only when bus-wide
				// (device -1), while a per-device COMM_ERR stays editable. Codes not listed keep
				// both flags false.
				switch (code)
				{
					case MbusCode.COMM_ERR:
					{
						isVirtual = true;
						if (primaryIndex == -1)
						{
							isFixed = true;
						}

						break;
					}
					case MbusCode.FORCE_BUS_READ:
					{
						isVirtual = true;
						isFixed = true;
						break;
					}
					case MbusCode.CONT_POLLING:
					{
						isVirtual = true;
						isFixed = true;
						break;
					}
					case MbusCode.BUS_ACTIVITY:
					{
						isVirtual = true;
						isFixed = true;
						break;
					}
					case MbusCode.DEV_FORCE_READ:
					{
						isVirtual = true;
						isFixed = false;
						break;
					}
					case MbusCode.DEV_STATUS:
					{
						isVirtual = true;
						isFixed = false;
						break;
					}
					case MbusCode.MEASURE:
					{
						isVirtual = false;
						isFixed = false;
						break;
					}
				}

				CreateMBUSObject(MbusObjects.Count, MbusObjects.Count, primaryIndex, code, register, isVirtual, isFixed);
			}
		}

		/// <summary>
		/// Builds EnabledDevices from devices referenced by at least one enabled or error object,
		/// appending each with Index set to its new position and its status indexes reset to -1.
		/// Every object of that device gets DeviceIndex set to the new position. Example: devices
		/// 0, 1 and 2 with objects only on 0 and 2 give EnabledDevices [dev0, dev2], and device 2's
		/// objects move to 1. A new position is never larger than the old index and the loop counts
		/// up, so a renumbered object is never matched again. EnabledDevices must already be an
		/// empty list.
		/// </summary>
		internal void CreateEnabledDevicesList()
		{
			// Cleared so tags 8 to 11 are left out of the XBL node unless set again afterwards.
			IdxBusActivity = -1;
			IdxCommErr = -1;
			IdxContPolling = -1;
			IdxForceBusReading = -1;

			for (int i = 0; i < MbusDevices.Count; i++)
			{
				var existsEnabledObject = EnabledMbusObjects.FindIndex(x => x.DeviceIndex == i);
				var existsErrorObject = EnabledMbusErrorObjects.FindIndex(x => x.DeviceIndex == i);

				if (existsEnabledObject != -1)
				{
					var tmpDevice = new MbusDevice(MbusDevices[i])
					{
						Index = EnabledDevices.Count,
						IdxCommError = -1,
						IdxForceDevReading = -1,
						IdxStatus = -1
					};

					EnabledDevices.Add(tmpDevice);

					for (int j = 0; j < EnabledMbusObjects.Count; j++)
					{
						if (EnabledMbusObjects[j].DeviceIndex == i)
						{
							var curObject = new MbusObject(EnabledMbusObjects[j])
							{
								DeviceIndex = EnabledDevices.Count - 1

							};
							EnabledMbusObjects[j] = curObject;
						}
					}
					// A device that has enabled objects also gets its error objects renumbered
					// here; the else branch handles devices with only error objects.
					for (int j = 0; j < EnabledMbusErrorObjects.Count; j++)
					{
						if (EnabledMbusErrorObjects[j].DeviceIndex == i)
						{
							var curObject = new MbusObject(EnabledMbusErrorObjects[j])
							{
								DeviceIndex = EnabledDevices.Count - 1

							};
							EnabledMbusErrorObjects[j] = curObject;
						}
					}
				}
				else if (existsErrorObject != -1)
				{
					var tmpDevice = new MbusDevice(MbusDevices[i])
					{
						Index = EnabledDevices.Count,
						IdxCommError = -1,
						IdxForceDevReading = -1,
						IdxStatus = -1
					};

					EnabledDevices.Add(tmpDevice);

					for (int j = 0; j < EnabledMbusErrorObjects.Count; j++)
					{
						if (EnabledMbusErrorObjects[j].DeviceIndex == i)
						{
							var curObject = new MbusObject(EnabledMbusErrorObjects[j])
							{
								DeviceIndex = EnabledDevices.Count - 1

							};
							EnabledMbusErrorObjects[j] = curObject;
						}
					}
				}
			}
		}

		/// <summary>
		/// 255 and -1 both mean no device; such an object counts as enabled only when IsGeneral.
		/// Otherwise the device's Enabled flag decides, so DeviceIndex must be a valid position in
		/// MbusDevices.
		/// </summary>
		internal bool IsEnabledDevice(MbusObject mbusObject)
		{
			var objDevIdx = mbusObject.DeviceIndex;
			if (objDevIdx == 255) objDevIdx = -1;
			if (objDevIdx == -1)
			{
				if (mbusObject.IsGeneral) return true;
				else return false;
			}

			return MbusDevices[objDevIdx].Enabled;
		}

		/// <summary>
		/// The hidden index cell is one-based, so its value minus one selects the object. Index and
		/// code cells are always made read-only. Only non-virtual objects are checked. isCorrect is
		/// only ever set to false here, so the caller's value is otherwise kept.
		/// </summary>
		public override DataGridViewRow CheckThisRow(DataGridViewRow dataGridViewRow, int indexChanged, ref bool isCorrect)
		{
			var tmpDataRow = dataGridViewRow;
			int idx = Convert.ToInt32(dataGridViewRow.Cells[_COL_INDEX].Value) - 1;
			tmpDataRow.Cells[_COL_INDEX].ReadOnly = true;
			tmpDataRow.Cells[_COL_CODE].ReadOnly = true;
			if (!MbusObjects[idx].IsVirtual)
			{
				if (indexChanged == _COL_REGISTER)
				{
					// The digits-only match runs before the conversion, so text never reaches
					// Convert.ToInt32; "0" passes the match but fails the > 0 test.
					if (tmpDataRow.Cells[_COL_REGISTER].Value == null || !Regex.IsMatch(tmpDataRow.Cells[_COL_REGISTER].Value.ToString(), @"^\d+$") || Convert.ToInt32(tmpDataRow.Cells[_COL_REGISTER].Value) <= 0)
					{
						isCorrect = false;
						return tmpDataRow;
					}
				}
				// A new magnitude replaces the units cell with a combo filled by the helper for
				// that magnitude and resets it to NOT_SET, so a unit chosen for the previous
				// magnitude is not kept.
				if (indexChanged == _COL_MAGNITUDE)
				{
					var dataCell = new DataGridViewComboBoxCell();
					dataCell.DropDownWidth = 50;
					dataCell = JalvirixMbus.AddDescriptionsFromUnitsByMagnitude(dataCell, EnumsUtils.GetEnumValueFromDescription<MbusMagnitud>(tmpDataRow.Cells[_COL_MAGNITUDE].Value.ToString()));
					dataCell.FlatStyle = FlatStyle.Flat;
					dataCell.DisplayStyle = DataGridViewComboBoxDisplayStyle.Nothing;
					dataCell.Value = EnumsUtils.GetDescriptionFromEnumValue(MbusUnits.NOT_SET);
					CommonUtils.ReplaceCell(tmpDataRow, _COL_UNITS, dataCell);					
				}				
			}
			return tmpDataRow;
		}

		/// <summary>
		/// Adds increment to ConfigID and ExternalID of every object after position offset.
		/// Example: offset 2, increment 1 turns the object at position 3 with ConfigID 3 into
		/// ConfigID 4. Results are cast to short.
		/// </summary>
		internal void IncrementIdxConfig(int offset, int increment = 1)
		{
			for (int i = offset + 1; i < MbusObjects.Count; i++)
			{
				var val = MbusObjects[i].ConfigID + increment;
				var tmpObject = new MbusObject(MbusObjects[i])
				{
					ConfigID = (short)val,
					ExternalID = (short)val
				};
				MbusObjects[i] = tmpObject;
			}
		}

		/// <summary>
		/// Orders enabled objects by device, then register, and stores on each enabled device the
		/// positions of its first and last object. Example: sorted devices [0, 0, 1] give device 0
		/// the range 0–1 and device 1 the range 2–2. It matches DeviceIndex against positions in
		/// EnabledDevices, so CreateEnabledDevicesList must run first.
		/// </summary>
		internal void SortMBUSArray()
		{
			EnabledMbusObjects = EnabledMbusObjects.OrderBy(x => x.DeviceIndex).ThenBy(z => z.Register).ToList();

			for (int i = 0; i < EnabledDevices.Count; i++)
			{
				int firstIndex = EnabledMbusObjects.FindIndex(x => x.DeviceIndex == i);
				int lastIndex = EnabledMbusObjects.FindLastIndex(x => x.DeviceIndex == i);
				if (firstIndex == -1)
				{
					// A device without objects gets FirstIndex 0xFFFF and LastIndex 0, so its
					// first index is above its last.
					firstIndex = 0xFFFF;
				}

				if (lastIndex == -1)
				{
					lastIndex = 0;
				}
				var tmpObject = new MbusDevice(EnabledDevices[i])
				{
					FirstIndex = firstIndex,
					LastIndex = lastIndex
				};
				EnabledDevices[i] = tmpObject;
			}
		}

		/// <summary>
		/// offsetColumn shifts every M-Bus column when these columns follow other columns in the
		/// row. Both IDs take offsetCfgId. Device "-" maps to 255 and an unknown name to -1.
		/// </summary>
		internal MbusObject ExtractObjectInfoFromRow(DataGridViewRow row, int offsetColumn = 0, int offsetCfgId = 0, bool isError = false, bool isCommonVirtual = false)
		{
			var mbusObject = new MbusObject
			{
				ConfigID = (short)offsetCfgId,
				ExternalID = (short)offsetCfgId
			};
			mbusObject.DeviceIndex = GetIndexFromDeviceName(row.Cells[COL_DEVICE + offsetColumn].Value.ToString());
			mbusObject.Register = IntesisMb.GetIndexFromRegister(row.Cells[COL_REGISTER + offsetColumn].Value.ToString());
			mbusObject.Code = (MbusCode)IntesisMb.GetIndexFromString(row.Cells[COL_CODE + offsetColumn].Value.ToString());
			mbusObject.Magnitude = EnumsUtils.GetEnumValueFromDescription<MbusMagnitud>(row.Cells[COL_MAGNITUDE + offsetColumn].Value.ToString());
			mbusObject.Units = EnumsUtils.GetEnumValueFromDescription<MbusUnits>(row.Cells[COL_UNITS + offsetColumn].Value.ToString());		
			// Any code other than MEASURE is fixed and virtual; with no device (255) it is also
			// general.
			if (mbusObject.Code != MbusCode.MEASURE)
			{
				mbusObject.IsFixed = true;
				mbusObject.IsVirtual = true;

				if (mbusObject.DeviceIndex == 255) mbusObject.IsGeneral = true;
			}
			
			// Filters and operations are both parsed from the second-to-last cell and differ only
			// in the helper's second flag.
			mbusObject.FilterIDs = JalvirixConversion.ConvertStringToConversion(false, true, row.Cells[row.Cells.Count - 2].Value.ToString());
			mbusObject.OperationIDs = JalvirixConversion.ConvertStringToConversion(false, false, row.Cells[row.Cells.Count - 2].Value.ToString());
			return mbusObject;
		}

		/// <summary>
		/// "-" gives 255; otherwise the position of the first device with that exact name, so a
		/// duplicate name resolves to the earlier device; -1 when none matches.
		/// </summary>
		private int GetIndexFromDeviceName(string value)
		{
			if (value == "-")
			{
				return 255;
			}
			for (var i = 0; i < MbusDevices.Count; i++)
			{
				if (MbusDevices[i].Name == value)
				{
					return (short)i;
				}
			}
			return -1;
		}

		public override string GetTabName()
		{
			return _myTabName;
		}

		public override string GetPrefix()
		{
			return _myPrefix;
		}

		/// <summary>
		/// Appends the device, code and register positions, shifted by offset; index, magnitude and
		/// units are left out.
		/// </summary>
		internal void GetVisibleColumns(List<int> visibleCols, int offset)
		{
			visibleCols.Add(COL_DEVICE + offset);
			visibleCols.Add(COL_CODE + offset);
			visibleCols.Add(COL_REGISTER + offset);
		}

		/// <summary>
		/// Virtual objects are never writable.
		/// </summary>
		public override bool GetWriteEnabled(int index)
		{
			if (MbusObjects[index].IsVirtual)
			{
				return false;
			}
			return true;
		}

		/// <summary>
		/// The node is keyed and labelled by device name, and its check box mirrors Enabled.
		/// </summary>
		internal TreeNode GetDeviceTreeNode(MbusDevice dev)
		{
			return new TreeNode
			{
				Name = dev.Name,
				Text = dev.Name,
				Checked = dev.Enabled
			};
		}

		internal bool CheckColumnMultiselect(int columnIndex)
		{
			return true;
		}

		/// <summary>
		/// Virtual rows refuse any column index of 0 or more; a negative column index is always
		/// accepted.
		/// </summary>
		internal bool CheckThisValue(int firstRowIndex, int rowIndex, int columnIndex)
		{
			if (columnIndex >= 0)
				if (MbusObjects[rowIndex].IsVirtual)
				{
					return false;
				}
			return true;
		}

		/// <summary>
		/// Numbers the registers of the selected rows. If any selected cell is outside the register
		/// column, it returns false before changing anything. Cells are taken in grid row order and
		/// the object comes from the hidden one-based index cell. Virtual rows are skipped and use
		/// no number. Each stored Register is curReg - 1. Example: start 10, increment 2 over three
		/// rows whose middle one is virtual stores 9 and 11.
		/// </summary>
		internal bool AutoEnumRegisters(int startIndex, int increment, DataGridViewSelectedCellCollection cellCollection, int colOffset)
		{
			List<DataGridViewCell> cellList = new List<DataGridViewCell>();
			foreach (DataGridViewCell cell in cellCollection)
			{
				if (cell.ColumnIndex != COL_REGISTER + colOffset)
				{
					return false;
				}
				cellList.Add(cell);
			}
			cellList = cellList.OrderBy(x => x.RowIndex).ToList();
			int curReg = startIndex;
			for (int i = 0; i < cellList.Count; i++)
			{
				var rowIndex = (Convert.ToInt32(cellList[i].OwningRow.Cells[0].Value) - 1);
				MbusObject temporalObject = new MbusObject(MbusObjects[rowIndex]);
				if (!temporalObject.IsVirtual)
				{
					// The grid is told of each change through UpdateObjectInDataGridView with
					// ObjIndex -1 and the helper's register text.
					temporalObject.Register = curReg - 1;
					MbusObjects[rowIndex] = temporalObject;
					UpdateObjectInDataGridView(
						new CellModificationModel()
						{
							ColIndex = COL_REGISTER + colOffset,
							NewValue = JalvirixMbus.GetRegisterString(temporalObject).ToString(),
							ObjIndex = -1,
							RowIndex = cellList[i].RowIndex
						},
						new EventArgs());
					curReg = curReg + increment;
				}
			}
			return true;
		}

		/// <summary>
		/// Builds an object and appends it to MbusObjects. Magnitude and units are looked up from
		/// their description text ("-" by default). A conversionID other than -1 adds one operation
		/// entry with the given inversion flag. ConversionID starts at 255, and
		/// CreateConversionsTable replaces it for enabled objects.
		/// </summary>
		internal void CreateMBUSObject(int idxConfig, int idxExternal, int deviceIndex, MbusCode code, int register, bool isVirtual = false, bool isFixed = false, bool isGeneral = false, int conversionID = -1, bool conversionInverted = false, string unit = "-", string magnitud = "-")
		{
			var temporalObject = new MbusObject
			{
				ConfigID = (short)idxConfig,
				ExternalID = (short)idxExternal,
				DeviceIndex = deviceIndex,
				Code = code,
				Register = register,
				Magnitude = EnumsUtils.GetEnumValueFromDescription<MbusMagnitud>(magnitud),
				Units = EnumsUtils.GetEnumValueFromDescription<MbusUnits>(unit),
				FilterIDs = new List<ConversionId>(),
				OperationIDs = new List<ConversionId>()
			};


			if (conversionID != -1)
			{
				ConversionId tempCnversionId = new ConversionId();
				tempCnversionId.ConversionIndex = (short)conversionID;
				tempCnversionId.IsInverted = conversionInverted;
				temporalObject.OperationIDs.Add(tempCnversionId);
			}

			temporalObject.ConversionID = 255;
			temporalObject.IsVirtual = isVirtual;
			temporalObject.IsFixed = isFixed;
			temporalObject.IsGeneral = isGeneral;
			MbusObjects.Add(temporalObject);
		}

		/// <summary>
		/// Validates an imported row. errorMessage is always left empty, so only the returned value
		/// tells failure apart.
		/// </summary>
		internal RowValidation CheckThisExcelRow(DataGridViewRow tempRow, out string errorMessage)
		{
			errorMessage = "";
			if (tempRow.Cells.Count != ColumnsCount)
			{
				return RowValidation.ERROR;
			}

			int regValue;
			if (!int.TryParse(tempRow.Cells[COL_INDEX].Value.ToString(), out regValue))
			{
				return RowValidation.ERROR;
			}

			// A device name other than "-" must match a configured device exactly.
			if (tempRow.Cells[COL_DEVICE].Value.ToString() != "-" && MbusDevices.FindIndex(x => x.Name == tempRow.Cells[COL_DEVICE].Value.ToString()) == -1)
			{
				return RowValidation.ERROR;
			}

			if (tempRow.Cells[COL_REGISTER].Value.ToString() != "-" && !int.TryParse(tempRow.Cells[COL_REGISTER].Value.ToString(), out regValue))
			{
				return RowValidation.ERROR;
			}

			// A purely numeric code above 6 is rejected; numbers of 6 or below pass.
			if (int.TryParse(tempRow.Cells[COL_CODE].Value.ToString(), out regValue) && regValue > 6)
			{
				return RowValidation.ERROR;
			}

			// A text code must be "n:…", where n is a number and the helper's description for code
			// n equals the whole cell text; any failure while parsing is logged and reported as
			// ERROR.
			if (!int.TryParse(tempRow.Cells[COL_CODE].Value.ToString(), out regValue))
			{
				try
				{
					if (JalvirixMbus.GetCodeDescription((MbusCode)Convert.ToInt32(tempRow.Cells[COL_CODE].Value.ToString().Split(':')[0])) != tempRow.Cells[COL_CODE].Value.ToString())
					{
						return RowValidation.ERROR;
					}
				}
				catch (Exception ex)
				{
					SessionLog.WriteError(ex);
					return RowValidation.ERROR;
				}
			}
			return RowValidation.OK;
		}

		/// <summary>
		/// Builds container tag 7. Tags 1 to 7 are always written; 8 to 11 only when their index is
		/// not -1; 12 and 13 only when non-empty; then 14 and 15. Two-byte values are cast to
		/// ushort and byte-swapped by the parser helper, and booleans take one byte. Any exception
		/// gives a null node, the resource error message and false.
		/// </summary>
		public override bool CreateExternalXBLNode(out XblNode externalNode, out string messageError, int forcedTag = -1)
		{
			messageError = "";
			try
			{
				externalNode = new XblNode(7, 0, null, true);
				var herdBaudrate = new XblNode(1, 2, BitConverter.GetBytes(XBLParser.ReverseBytes((ushort)Baudrate)), false);
				externalNode.Items.Add(herdBaudrate);

				var herdPollingTime = new XblNode(2, 2, BitConverter.GetBytes(XBLParser.ReverseBytes((ushort)TimePolling)), false);
				externalNode.Items.Add(herdPollingTime);
				var baudrateIndex = JalvirixMbus.GetBaudrateIndex(Baudrate);
				// Both timeouts are taken from the table entry for the current baudrate's index; a
				// missing entry throws and ends in the catch.
				var herdTimeoutSND_NKE = new XblNode(3, 2, BitConverter.GetBytes(XBLParser.ReverseBytes((ushort)TimeoutsNKE[baudrateIndex])), false);
				externalNode.Items.Add(herdTimeoutSND_NKE);
				var herdTimeoutSND_UD1 = new XblNode(4, 2, BitConverter.GetBytes(XBLParser.ReverseBytes((ushort)TimeoutsUD1[baudrateIndex])), false);
				externalNode.Items.Add(herdTimeoutSND_UD1);


				var herd_continuous = new XblNode(5, 1, BitConverter.GetBytes(ContinousPoll), false);
				externalNode.Items.Add(herd_continuous);

				var herd_readonstart = new XblNode(6, 1, BitConverter.GetBytes(ReadOnStart), false);
				externalNode.Items.Add(herd_readonstart);

				var herd_resetonstart = new XblNode(7, 1, BitConverter.GetBytes(ResetOnStart), false);
				externalNode.Items.Add(herd_resetonstart);

				if (IdxCommErr != -1)
				{
					var aux1 = JalvirixBinaryOps.GetExternalIdBytes(IdxCommErr, UseLinkTables_idxCommErr);
					var herd_commerr = new XblNode(8, (uint)aux1.Length, aux1, false);
					externalNode.Items.Add(herd_commerr);
				}


				if (IdxBusActivity != -1)
				{
					var aux2 = JalvirixBinaryOps.GetExternalIdBytes(IdxBusActivity, UseLinkTables_idxBusActivity);
					var herd_buserr = new XblNode(9, (uint)aux2.Length, aux2, false);
					externalNode.Items.Add(herd_buserr);
				}


				if (IdxForceBusReading != -1)
				{
					var aux3 = JalvirixBinaryOps.GetExternalIdBytes(IdxForceBusReading, UseLinkTables_idxForceBusReading);
					var herd_forcebusread = new XblNode(10, (uint)aux3.Length, aux3, false);
					externalNode.Items.Add(herd_forcebusread);
				}


				if (IdxContPolling != -1)
				{
					var aux4 = JalvirixBinaryOps.GetExternalIdBytes(IdxContPolling, UseLinkTables_idxContPolling);
					var herd_contpolling = new XblNode(11, (uint)aux4.Length, aux4, false);
					externalNode.Items.Add(herd_contpolling);
				}

				var devs = CreateDevicesNode();
				if (devs != null)
				{
					externalNode.Items.Add(devs);
				}

				var signals = CreateSignalsNode();
				if (signals != null)
				{
					externalNode.Items.Add(signals);
				}


				var herd_IFT = new XblNode(14, 2, BitConverter.GetBytes(XBLParser.ReverseBytes((ushort)TimeInterFrame)), false);
				externalNode.Items.Add(herd_IFT);

				var herd_resetSubcode = new XblNode(15, 2, JalvirixMbus.GetResetSubCodeBytes(EnableResetSubcode, ResetSubCode), false);
				externalNode.Items.Add(herd_resetSubcode);

				// Lengths and data of the container are recomputed after all children are added.
				XBLParser.UpdateNodeLenghtAndData(ref externalNode);
				return true;
			}
			catch (Exception ex)
			{
				SessionLog.WriteError(ex);
				externalNode = null;
				messageError = QuameTix.Properties.Resources.error_createExternalXBLNode;
				return false;
			}
		}

		/// <summary>
		/// Wraps an array (tag 1) of one item per enabled device in tag 12, refreshing the array's
		/// length after each item. Returns null when there are no devices, so the caller omits tag
		/// 12.
		/// </summary>
		private XblNode CreateDevicesNode()
		{
			var objectsNode = new XblNode(12, 0, null, true);
			var objectsArray = new XblArray(1, 0, null, true, EnabledDevices.Count);
			for (int i = 0; i < EnabledDevices.Count; i++)
			{
				objectsArray.Items[i] = EnabledDevices[i].GenerateXBLItem();
				XBLParser.UpdateArrayLenghtAndData(ref objectsArray, i);
			}

			if (objectsArray.Items.Length == 0)
			{
				return null;
			}
			objectsNode.Items.Add(objectsArray);
			return objectsNode;
		}

		/// <summary>
		/// Swaps an object with its neighbour and exchanges their IDs by ±1: if IDs matched
		/// positions before, they still do. Example: moving index 4 down gives it ID 5 and its
		/// neighbour ID 4, then swaps them. index must not be the last position for MOVE_DOWN or 0
		/// for the other direction.
		/// </summary>
		internal void MoveRowByOne(int index, SignalsMove move)
		{
			if (move == SignalsMove.MOVE_DOWN)
			{
				MbusObjects[index].ConfigID++;
				MbusObjects[index].ExternalID++;
				MbusObjects[index + 1].ConfigID--;
				MbusObjects[index + 1].ExternalID--;
				TypeUtils.SwapListItems(MbusObjects, index, index + 1);
			}
			else
			{
				MbusObjects[index].ConfigID--;
				MbusObjects[index].ExternalID--;
				MbusObjects[index - 1].ConfigID++;
				MbusObjects[index - 1].ExternalID++;
				TypeUtils.SwapListItems(MbusObjects, index, index - 1);
			}
		}

		/// <summary>
		/// Same pattern as CreateDevicesNode for enabled signals under tag 13; null when
		/// EnabledMbusObjects is empty.
		/// </summary>
		private XblNode CreateSignalsNode()
		{
			var objectsNode = new XblNode(13, 0, null, true);
			var objectsArray = new XblArray(1, 0, null, true, EnabledMbusObjects.Count);
			for (int i = 0; i < EnabledMbusObjects.Count; i++)
			{
				objectsArray.Items[i] = EnabledMbusObjects[i].GenerateXBLItem();
				XBLParser.UpdateArrayLenghtAndData(ref objectsArray, i);
			}
			if (EnabledMbusObjects.Count > 0)
			{
				objectsNode.Items.Add(objectsArray);
				return objectsNode;
			}
			return null;
		}

		internal void UpdateMBUSParametersFromXBL(XblNode xBLNode)
		{
		}

		/// <summary>
		/// ConnType, Baudrate, Polling with both attributes, ReadOnStart and ResetOnStart must be
		/// present; the other settings have defaults. Devices replace MbusDevices, while objects
		/// are appended to the existing MbusObjects. Devices are parsed before objects.
		/// </summary>
		internal void ParseProtocolXML(XmlNode node)
		{
			ConnectionType = Convert.ToInt32(node.SelectSingleNode("ConnType").InnerText);
			Baudrate = Convert.ToInt32(node.SelectSingleNode("Baudrate").InnerText);
			var tmpValue = Convert.ToInt32(XmlUtils.GetInnerTextWithDefault(node, "TimeInterFrame", "0"));
			// Example: a stored 45000 is read as 30000.
			if (tmpValue > 30000)
			{
				TimeInterFrame = 30000;
			}
			else
			{
				TimeInterFrame = tmpValue;
			}

			// When absent, both tables default to the same six values.
			TimeoutsNKE = JalvirixMbus.ParseTimeouts(XmlUtils.GetInnerTextWithDefault(node, "TimeoutsSND_NKE", "10500;5500;3000;1500;1000;500"));
			TimeoutsUD1 = JalvirixMbus.ParseTimeouts(XmlUtils.GetInnerTextWithDefault(node, "TimeoutsSND_UD1", "10500;5500;3000;1500;1000;500"));
			ContinousPoll = Convert.ToBoolean(node.SelectSingleNode("Polling").Attributes["Continuous"].Value);
			TimePolling = Convert.ToInt32(node.SelectSingleNode("Polling").Attributes["TimePolling"].Value);
			ReadOnStart = Convert.ToBoolean(node.SelectSingleNode("ReadOnStart").InnerText);
			ResetOnStart = Convert.ToBoolean(node.SelectSingleNode("ResetOnStart").InnerText);
			EnableResetSubcode = Convert.ToBoolean(XmlUtils.GetInnerTextWithDefault(node, "EnableResetSubcode", "False"));
			ResetSubCode = Convert.ToInt32(XmlUtils.GetInnerTextWithDefault(node, "ResetSubcode", "0"));
			XmlNode aux = node.SelectSingleNode("MBUSConfigScan");
			ScanConfig = new MBUSConfigScan(aux);
			aux = node.SelectSingleNode("Devices");
			MbusDevices = ParseMBUSDevices(aux);
			aux = node.SelectSingleNode("Objects");
			ParseMBUSObjects(aux);
		}

		/// <summary>
		/// A null node leaves MbusObjects unchanged. Magnitude and Units default to -1 when absent,
		/// and ConversionID is set to 255.
		/// </summary>
		public void ParseMBUSObjects(XmlNode auxNode)
		{
			if (auxNode == null)
			{
				return;
			}

			foreach (XmlNode itemNode in auxNode.SelectNodes("Object"))
			{
				var curObject = new MbusObject
				{
					ConfigID = Convert.ToInt16(itemNode.SelectSingleNode("idxConfig").InnerText),
					ExternalID = Convert.ToInt16(itemNode.SelectSingleNode("idxExternal").InnerText),
					FilterIDs = JalvirixConversion.ParseConversionIDs(itemNode.SelectSingleNode("IdxFilters").InnerText),
					OperationIDs = JalvirixConversion.ParseConversionIDs(itemNode.SelectSingleNode("IdxOperations").InnerText),
					ConversionID = 255,
					DeviceIndex = Convert.ToInt16(itemNode.SelectSingleNode("DeviceIndex").InnerText),
					Code = (MbusCode)Convert.ToInt32(itemNode.SelectSingleNode("Code").InnerText),
					Register = Convert.ToInt32(itemNode.SelectSingleNode("Register").InnerText),
					Magnitude = (MbusMagnitud)Convert.ToInt32(XmlUtils.GetInnerTextWithDefault(itemNode,"Magnitude",-1)),
					Units = (MbusUnits)Convert.ToInt32(XmlUtils.GetInnerTextWithDefault(itemNode, "Units", -1))
				};

				// Without a Virtual element the object is neither virtual nor fixed; the General
				// attribute is optional.
				XmlNode tmpNode = itemNode.SelectSingleNode("Virtual");
				if (tmpNode != null)
				{
					curObject.IsVirtual = Convert.ToBoolean(tmpNode.Attributes["Status"].Value);
					curObject.IsFixed = Convert.ToBoolean(tmpNode.Attributes["Fixed"].Value);
					if (tmpNode.Attributes["General"] != null) curObject.IsGeneral = Convert.ToBoolean(tmpNode.Attributes["General"].Value);
				}
				else
				{
					curObject.IsVirtual = false;
					curObject.IsFixed = false;
				}
				// Virtual objects always get Register -1, whatever the file holds, which keeps
				// them out of CheckMBUSObjects' duplicate check.
				if (curObject.IsVirtual)
				{
					curObject.Register = -1;
				}
				MbusObjects.Add(curObject);
			}
		}

		/// <summary>
		/// A null node gives an empty list; each Device element becomes one device.
		/// </summary>
		private List<MbusDevice> ParseMBUSDevices(XmlNode auxNode)
		{
			if (auxNode == null)
			{
				return new List<MbusDevice>();
			}
			var devs = new List<MbusDevice>();
			foreach (var itemNode in auxNode.SelectNodes("Device"))
			{
				var dev = new MbusDevice((XmlNode)itemNode);

				devs.Add(dev);
			}
			return devs;
		}

		/// <summary>
		/// Writes the elements ParseProtocolXML reads, using the same names. ScanConfig must be
		/// set, which ParseProtocolXML does.
		/// </summary>
		internal XmlElement GetXMLProtocol(XmlElement node, XmlDocument xDoc)
		{
			XmlElement tmpNode = xDoc.CreateElement("ConnType");
			tmpNode.InnerText = ConnectionType.ToString();
			node.AppendChild(tmpNode);
			tmpNode = xDoc.CreateElement("TimeInterFrame");
			tmpNode.InnerText = TimeInterFrame.ToString();
			node.AppendChild(tmpNode);
			tmpNode = xDoc.CreateElement("Baudrate");
			tmpNode.InnerText = Baudrate.ToString();
			node.AppendChild(tmpNode);
			tmpNode = xDoc.CreateElement("TimeoutsSND_NKE");
			tmpNode.InnerText = JalvirixMbus.GenerateTimeoutsString(TimeoutsNKE);
			node.AppendChild(tmpNode);
			tmpNode = xDoc.CreateElement("TimeoutsSND_UD1");
			tmpNode.InnerText = JalvirixMbus.GenerateTimeoutsString(TimeoutsUD1);
			node.AppendChild(tmpNode);
			tmpNode = xDoc.CreateElement("Polling");
			tmpNode.SetAttribute("Continuous", ContinousPoll.ToString());
			tmpNode.SetAttribute("TimePolling", TimePolling.ToString());
			node.AppendChild(tmpNode);
			tmpNode = xDoc.CreateElement("ReadOnStart");
			tmpNode.InnerText = ReadOnStart.ToString();
			node.AppendChild(tmpNode);
			tmpNode = xDoc.CreateElement("ResetOnStart");
			tmpNode.InnerText = ResetOnStart.ToString();
			node.AppendChild(tmpNode);
			tmpNode = xDoc.CreateElement("EnableResetSubcode");
			tmpNode.InnerText = EnableResetSubcode.ToString();
			node.AppendChild(tmpNode);
			tmpNode = xDoc.CreateElement("ResetSubcode");
			tmpNode.InnerText = ResetSubCode.ToString();
			node.AppendChild(tmpNode);
			node.AppendChild(ScanConfig.ToXML(xDoc));

			tmpNode = xDoc.CreateElement("Devices");
			for (int i = 0; i < MbusDevices.Count; i++)
			{
				tmpNode.AppendChild(MbusDevices[i].ToXML(xDoc));
			}

			node.AppendChild(tmpNode);

			tmpNode = xDoc.CreateElement("Objects");

			for (int i = 0; i < MbusObjects.Count; i++)
			{
				tmpNode.AppendChild(MbusObjects[i].ToXML(xDoc));
			}

			node.AppendChild(tmpNode);
			return node;
		}

		/// <summary>
		/// Writes each device field as a string attribute.
		/// </summary>
		private XmlElement CreateDeviceNode(MbusDevice mBUSDevice, XmlDocument xDoc)
		{
			XmlElement tmpNode = xDoc.CreateElement("Device");
			tmpNode.SetAttribute("Index", mBUSDevice.Index.ToString());
			tmpNode.SetAttribute("Name", mBUSDevice.Name.ToString());
			tmpNode.SetAttribute("Enabled", mBUSDevice.Enabled.ToString());
			tmpNode.SetAttribute("IsPrimary", mBUSDevice.IsPrimary.ToString());
			tmpNode.SetAttribute("Identifier", mBUSDevice.Identifier.ToString());
			tmpNode.SetAttribute("Manufacturer", mBUSDevice.Manufacturer.ToString());
			tmpNode.SetAttribute("SoftVersion", mBUSDevice.SoftVersion.ToString());
			tmpNode.SetAttribute("Medium", mBUSDevice.Medium.ToString());
			tmpNode.SetAttribute("Address", mBUSDevice.Address.ToString());
			tmpNode.SetAttribute("DisabledMan", mBUSDevice.DisabledMan.ToString());
			tmpNode.SetAttribute("DisabledVersion", mBUSDevice.DisabledVersion.ToString());
			tmpNode.SetAttribute("DisabledMedium", mBUSDevice.DisabledMedium.ToString());
			return tmpNode;
		}

		/// <summary>
		/// Both idxConfig and idxExternal are written from ConfigID. Conversion lists are
		/// "index,flag" pairs joined by ';', where flag 1 means inverted. Example: operations (3,
		/// inverted) and (7, not) give "3,1;7,0"; an empty list gives "".
		/// </summary>
		private XmlElement CreateObjectNode(int i, XmlDocument xDoc)
		{
			XmlElement tmpNode = xDoc.CreateElement("Object");
			tmpNode.SetAttribute("ID", MbusObjects[i].ConfigID.ToString());
			XmlElement childNode = xDoc.CreateElement("idxConfig");
			childNode.InnerText = MbusObjects[i].ConfigID.ToString();
			tmpNode.AppendChild(childNode);
			childNode = xDoc.CreateElement("idxExternal");
			childNode.InnerText = MbusObjects[i].ConfigID.ToString();
			tmpNode.AppendChild(childNode);
			childNode = xDoc.CreateElement("IdxOperations");
			var conversionsString = "";
			for (int j = 0; j < MbusObjects[i].OperationIDs.Count; j++)
			{
				conversionsString += MbusObjects[i].OperationIDs[j].ConversionIndex.ToString();
				if (MbusObjects[i].OperationIDs[j].IsInverted)
				{
					conversionsString += ",1";
				}
				else
				{
					conversionsString += ",0";
				}

				if (j != MbusObjects[i].OperationIDs.Count - 1)
				{
					conversionsString += ";";
				}
			}
			childNode.InnerText = conversionsString;
			tmpNode.AppendChild(childNode);

			childNode = xDoc.CreateElement("IdxFilters");
			conversionsString = "";
			for (int j = 0; j < MbusObjects[i].FilterIDs.Count; j++)
			{
				conversionsString += MbusObjects[i].FilterIDs[j].ConversionIndex.ToString();
				if (MbusObjects[i].FilterIDs[j].IsInverted)
				{
					conversionsString += ",1";
				}
				else
				{
					conversionsString += ",0";
				}

				if (j != MbusObjects[i].FilterIDs.Count - 1)
				{
					conversionsString += ";";
				}
			}
			childNode.InnerText = conversionsString;
			tmpNode.AppendChild(childNode);
			childNode = xDoc.CreateElement("DeviceIndex");
			childNode.InnerText = MbusObjects[i].DeviceIndex.ToString();
			tmpNode.AppendChild(childNode);
			childNode = xDoc.CreateElement("Code");
			childNode.InnerText = ((int)MbusObjects[i].Code).ToString();
			tmpNode.AppendChild(childNode);
			childNode = xDoc.CreateElement("Register");
			childNode.InnerText = MbusObjects[i].Register.ToString();
			tmpNode.AppendChild(childNode);

			childNode = xDoc.CreateElement("Virtual");
			childNode.SetAttribute("Status", MbusObjects[i].IsVirtual.ToString());
			childNode.SetAttribute("Fixed", MbusObjects[i].IsFixed.ToString());
			childNode.SetAttribute("General", MbusObjects[i].IsGeneral.ToString());
			tmpNode.AppendChild(childNode);

			return tmpNode;
		}

		/// <summary>
		/// Counts devices that are Enabled and referenced by at least one enabled object; error
		/// objects are not considered.
		/// </summary>
		internal bool CheckLicense(out string errorMessage)
		{
			EnabledDevices = new List<MbusDevice>();
			for (int i = 0; i < MbusDevices.Count; i++)
			{
				var existsEnabledObject = EnabledMbusObjects.FindIndex(x => x.DeviceIndex == i);

				if (existsEnabledObject != -1)
				{
					if (MbusDevices[i].Enabled)
					{
						EnabledDevices.Add(MbusDevices[i]);
					}
				}
			}
			// On failure EnabledDevices keeps the counted devices.
			if (MaxDevices != -1 && EnabledDevices.Count > MaxDevices)
			{
				errorMessage = String.Format(Properties.Resources.error_mbus_maxDevices, MaxDevices.ToString());
				return false;
			}

			// On success EnabledDevices is emptied so CreateEnabledDevicesList can refill it.
			EnabledDevices.Clear();
			errorMessage = "";
			return true;
		}

		/// <summary>
		/// A non-virtual object without a device (255) reports its ConfigID through firstError
		/// along with a message; "0" means no problem.
		/// </summary>
		internal string CheckProjectObjects(MbusObject checkObject, ref int firstError)
		{
			if (checkObject.DeviceIndex == 255 && !checkObject.IsVirtual)
			{
				firstError = checkObject.ConfigID;
				return Resources.error_selectDevIndex;
			}
			return "0";
		}

		/// <summary>
		/// Builds a copy of the stored object from the grid row. ConfigID is the one-based index
		/// cell minus one, and ExternalID follows it. Fields not shown in the grid, such as the
		/// virtual flags and conversions, keep their stored values.
		/// </summary>
		public override void SaveThisRow(DataGridViewRow tempDataRow, int rowIndex)
		{
			MbusObject tempObject = new MbusObject(MbusObjects[rowIndex]);
			tempObject.ConfigID = (short)(Convert.ToInt32(tempDataRow.Cells[COL_INDEX].Value.ToString()) - 1);
			tempObject.ExternalID = tempObject.ConfigID;
			tempObject.DeviceIndex = GetIndexFromDeviceName(tempDataRow.Cells[COL_DEVICE].Value.ToString());
			tempObject.Code = (MbusCode)IntesisMb.GetIndexFromString(tempDataRow.Cells[COL_CODE].Value.ToString());
			tempObject.Register = IntesisMb.GetIndexFromRegister(tempDataRow.Cells[COL_REGISTER].Value.ToString());
			tempObject.Magnitude = EnumsUtils.GetEnumValueFromDescription<MbusMagnitud>(tempDataRow.Cells[COL_MAGNITUDE].Value.ToString());
			tempObject.Units = EnumsUtils.GetEnumValueFromDescription<MbusUnits>(tempDataRow.Cells[COL_UNITS].Value.ToString());

			MbusObjects[rowIndex] = tempObject;
		}

		/// <summary>
		/// Returns eight hex digits. An enabled object gives "0000" plus its list position as four
		/// digits (position 26 gives "0000001A"); these positions change when SortMBUSArray
		/// reorders the list. Bus-wide error objects give fixed strings 8000 to 8003. Per-device
		/// ones give (DeviceIndex &lt;&lt; 6) + 0xC000, 0xC001 or 0xC002. Unmatched IDs give
		/// "FFFFFFFF" and other codes give null. GetConfigIndexFromDiagnostic reverses this.
		/// </summary>
		internal string GetDiagnosticIndex(int objectIndex)
		{
			string diagScreenString = "";
			if (EnabledMbusObjects.FindIndex(x => x.ConfigID == objectIndex) != -1)
			{
				diagScreenString = EnabledMbusObjects.FindIndex(x => x.ConfigID == objectIndex).ToString("X");
				diagScreenString = "0000" + diagScreenString.PadLeft(4, '0');
			}
			else
			{
				if (EnabledMbusErrorObjects.FindIndex(x => x.ConfigID == objectIndex) != -1)
				{
					var curObject = new MbusObject(EnabledMbusErrorObjects.Find(x => x.ConfigID == objectIndex));
					int ComErrIndex;
					switch (curObject.Code)
					{
						case MbusCode.COMM_ERR:
							{
								if (curObject.DeviceIndex == -1 || curObject.DeviceIndex == 255)
								{
									diagScreenString = "00008000";
								}
								else
								{
									// Example: device 3 gives 3 << 6 = 0xC0, plus 0xC000 = 0xC0C0,
									// so "0000C0C0". The value is at least 0xC000, so it always
									// has four hex digits.
									ComErrIndex = (curObject.DeviceIndex << 6) + 0xC000;
									diagScreenString = "0000" + ComErrIndex.ToString("X").PadLeft(2, '0');
								}
								break;
							}
						case MbusCode.FORCE_BUS_READ:
							{
								diagScreenString = "00008001";
								break;
							}
						case MbusCode.CONT_POLLING:
							{
								diagScreenString = "00008002";
								break;
							}
						case MbusCode.BUS_ACTIVITY:
							{
								diagScreenString = "00008003";
								break;
							}
						case MbusCode.DEV_FORCE_READ:
							{
								ComErrIndex = (curObject.DeviceIndex << 6) + 0xC001;
								diagScreenString = "0000" + ComErrIndex.ToString("X").PadLeft(2, '0');
								break;
							}
						case MbusCode.DEV_STATUS:
							{
								ComErrIndex = (curObject.DeviceIndex << 6) + 0xC002;
								diagScreenString = "0000" + ComErrIndex.ToString("X").PadLeft(2, '0');
								break;
							}
						default:
							{
								diagScreenString = null;
								break;
							}
					}
				}
				else return "FFFFFFFF";
			}
			return diagScreenString;
		}

		/// <summary>
		/// Objects with any filter or operation get the index the helper returns while adding to
		/// activeConversions; the rest get 255.
		/// </summary>
		internal void CreateConversionsTable(List<Conversion> mFilters, List<Conversion> mOperations, List<Conversion> activeConversions)
		{
			for (int i = 0; i < EnabledMbusObjects.Count; i++)
			{
				int ConvIndex = 255;
				if (EnabledMbusObjects[i].FilterIDs.Count > 0 || EnabledMbusObjects[i].OperationIDs.Count > 0)
				{
					ConvIndex = JalvirixConversion.CreateConversionList(EnabledMbusObjects[i].FilterIDs, EnabledMbusObjects[i].OperationIDs, mFilters, mOperations, activeConversions);
				}
				var tmpMBUSObject = new MbusObject(EnabledMbusObjects[i])
				{
					ConversionID = (short)ConvIndex
				};
				EnabledMbusObjects[i] = tmpMBUSObject;
			}
		}

		/// <summary>
		/// Reads characters 4 to 7, so the string needs at least eight characters. It returns -1
		/// when no object matches. A list position beyond EnabledMbusObjects throws.
		/// </summary>
		internal int GetConfigIndexFromDiagnostic(string diagStringIdx)
		{
			string subCad = diagStringIdx.Substring(4, 4);
			var configIndex = -1;
			var devIndex = -1;
			var regIndex = -1;

			if (subCad == "8000") //CommErr (All devices)
			{
				var tempIdx = EnabledMbusErrorObjects.FindIndex(x => x.Code == 0 && (x.DeviceIndex == -1 || x.DeviceIndex == 255));
				if (tempIdx != -1)
				{
					configIndex = EnabledMbusErrorObjects[tempIdx].ConfigID;
				}
			}
			else if (subCad == "8001") //Force Bus Read
			{
				var tempIdx = EnabledMbusErrorObjects.FindIndex(x => x.Code == MbusCode.FORCE_BUS_READ && (x.DeviceIndex == -1 || x.DeviceIndex == 255));
				if (tempIdx != -1)
				{
					configIndex = EnabledMbusErrorObjects[tempIdx].ConfigID;
				}
			}
			else if (subCad == "8002") //Cont Polling
			{
				var tempIdx = EnabledMbusErrorObjects.FindIndex(x => x.Code == MbusCode.CONT_POLLING && (x.DeviceIndex == -1 || x.DeviceIndex == 255));
				if (tempIdx != -1)
				{
					configIndex = EnabledMbusErrorObjects[tempIdx].ConfigID;
				}
			}
			else if (subCad == "8003") //Bus Activity
			{
				var tempIdx = EnabledMbusErrorObjects.FindIndex(x => x.Code == MbusCode.BUS_ACTIVITY && (x.DeviceIndex == -1 || x.DeviceIndex == 255));
				if (tempIdx != -1)
				{
					configIndex = EnabledMbusErrorObjects[tempIdx].ConfigID;
				}
			}
			else if ((Convert.ToInt32(subCad, 16) & 0x8000) == 0)
			{
				// With the top bit clear, the low 15 bits are a position in EnabledMbusObjects.
				regIndex = Convert.ToInt32(subCad, 16) & 0x7FFF;
				configIndex = EnabledMbusObjects[regIndex].ConfigID;
			}
			else
			{
				// Otherwise bits 6 to 13 give the device and the low 6 bits the kind: 0 for code
				// 0, 1 for DEV_FORCE_READ, 2 for DEV_STATUS. Example: "0000C0C1" gives 0xC0C1 >> 6
				// = 0x303, masked to device 3, and 0xC1 & 0x3F = 1, so DEV_FORCE_READ. The 0xC000
				// bits drop out in the mask.
				devIndex = (Convert.ToInt32(subCad, 16) >> 6) & 0xFF;
				regIndex = Convert.ToInt32(subCad, 16) & 0x3F;
				if (regIndex == 0)
				{
					var tempIdx = EnabledMbusErrorObjects.FindIndex(x => x.Code == 0 && x.DeviceIndex == devIndex);
					if (tempIdx != -1)
					{
						configIndex = EnabledMbusErrorObjects[tempIdx].ConfigID;
					}
				}
				else if (regIndex == 1)
				{
					var tempIdx = EnabledMbusErrorObjects.FindIndex(x => x.Code == MbusCode.DEV_FORCE_READ && x.DeviceIndex == devIndex);
					if (tempIdx != -1)
					{
						configIndex = EnabledMbusErrorObjects[tempIdx].ConfigID;
					}
				}
				else if (regIndex == 2)
				{
					var tempIdx = EnabledMbusErrorObjects.FindIndex(x => x.Code == MbusCode.DEV_STATUS && x.DeviceIndex == devIndex);
					if (tempIdx != -1)
					{
						configIndex = EnabledMbusErrorObjects[tempIdx].ConfigID;
					}
				}
			}
			return configIndex;
		}

		/// <summary>
		/// Removes the device at its own Index, so Index must equal its list position. Later
		/// devices then have Index reduced by one to keep that true. Objects' DeviceIndex values
		/// are not changed here.
		/// </summary>
		internal void DeleteDevice(MbusDevice deletedDevice)
		{
			MbusDevices.RemoveAt(deletedDevice.Index);
			for (int i = 0; i < MbusDevices.Count; i++)
			{
				if (MbusDevices[i].Index > deletedDevice.Index)
				{
					var tempDevice = new MbusDevice(MbusDevices[i])
					{
						Index = (short)(MbusDevices[i].Index - 1)
					};
					MbusDevices[i] = tempDevice;
				}
			}
		}

		/// <summary>
		/// Compares the enabled counts directly with MaxObjects and MaxDevices; the messages are
		/// fixed English text.
		/// </summary>
		internal bool CheckObjectsAfterXblActions(out string messageError)
		{
			if (EnabledMbusObjects.Count > MaxObjects)
			{
				messageError = "Maximum number of MBUS objects exceeded";
				return false;
			}
			if (EnabledDevices.Count > MaxDevices)
			{
				messageError = "Maximum number of RTU Nodes exceeded";
				return false;
			}
			messageError = "";
			return true;
		}

		/// <summary>
		/// The dialog gets new lists built by ToList, so a cancelled dialog leaves the settings
		/// unchanged. On OK the values are taken even if nothing was modified, and true is returned
		/// only when the dialog reports a change.
		/// </summary>
		internal bool ManageTimeoutsForm()
		{
			using (var frmTimeouts = new frmAdvTimeouts(TimeoutsNKE.ToList(), TimeoutsUD1.ToList(), TimeInterFrame))
			{
				frmTimeouts.StartPosition = FormStartPosition.CenterParent;
				if (frmTimeouts.ShowDialog() == DialogResult.OK)
				{
					TimeoutsNKE = frmTimeouts.timeoutsReset;
					TimeoutsUD1 = frmTimeouts.timeoutsUser;
					TimeInterFrame = frmTimeouts.timeInterFrame;

					if (frmTimeouts.FormModified)
					{
						return true;
					}
				}
				return false;
			}
		}

		/// <summary>
		/// Index and register columns sort numerically; the others do not.
		/// </summary>
		public override bool SortByNumber(int index)
		{
			if (index == _COL_INDEX)
			{
				return true;
			}
			if (index == _COL_REGISTER)
			{
				return true;
			}
			return false;
		}

		/// <summary>
		/// Only the register column is checked, for the range 0 to 65535; value must then be a
		/// string. errorMessage is preset to the generic text even when the value passes.
		/// </summary>
		public override bool CheckAllowedValue(int columnIndex, int rowIndex, object value, out string errorMessage, out RowValidation error, List<object> args = null)
		{
			errorMessage = Properties.Resources.error_invalidValue;
			switch (columnIndex)
			{
				case _COL_REGISTER: //Register
				{
					if (!TypeUtils.CheckUIntAndDash((string)value, out uint regValue, 0, 65535))
					{
						errorMessage = Resources.col_error_mbusRegister;
						error = RowValidation.ERROR_FORMAT;
						return false;
					}
					break;
				}
			}
			error = RowValidation.OK;
			return true;
		}

		/// <summary>
		/// Parses a "prefix:diag=value;sub" line. Up to two trailing line-end characters are
		/// removed, covering "\r\n". id comes from the text after ':' and is -1 when nothing
		/// matches. Example: "1MU:0000001A=12.5;0" resolves position 26 and passes "12.5" to the
		/// parser. A value of "f" or empty gives 255.0. A line without ':' or '=' throws.
		/// </summary>
		internal void ParseExternalChangeOfValue(string line, ref double value, ref int id)
		{
			if (line.EndsWith("\n") || line.EndsWith("\r"))
			{
				line = line.Substring(0, line.Length - 1);
			}
			if (line.EndsWith("\n") || line.EndsWith("\r"))
			{
				line = line.Substring(0, line.Length - 1);
			}
			var lineSplitted = line.Split('=');
			id = GetConfigIndexFromDiagnostic(lineSplitted[0].Split(':')[1]);
			if (lineSplitted[1].Split(';')[0] == "f" || lineSplitted[1] == "")
			{
				value = 255.0;
				return;
			}
			var noSubidxString = lineSplitted[1].Split(';')[0];
			value = TypeUtils.ParseDoubleFromValueString(noSubidxString);
		}

		/// <summary>
		/// Looks first in the enabled objects, then in the error objects; an unknown ID, or an
		/// empty line from the helper, gives "". The "1MU:" prefix is the one
		/// ParseExternalChangeOfValue splits off at ':'.
		/// </summary>
		internal string CreateExternalUpdateValueLine(string value, int objConfigID)
		{
			if (EnabledMbusObjects.FindIndex(x => x.ConfigID == objConfigID) == -1)
			{

				var errorObject = EnabledMbusErrorObjects.Find(x => x.ConfigID == objConfigID);
				if (errorObject == null) return "";
				var errorLine1 = JalvirixMbus.CreateSignalViewerLineNoPrefix(
												   errorObject,
												   GetDiagnosticIndex(errorObject.ConfigID),
													value);
				if (errorLine1 == "") return "";
				return "1MU:" + errorLine1;
			}
			else
			{
				var curObject = EnabledMbusObjects.Find(x => x.ConfigID == objConfigID);
				var line = JalvirixMbus.CreateSignalViewerLineNoPrefix(
												   curObject,
												   GetDiagnosticIndex(curObject.ConfigID),
													value);
				if (line == "") return "";
				return "1MU:" + line;
			}
		}

		/// <summary>
		/// An unknown ID gives "1MU:FFFFFFFF?", since GetDiagnosticIndex returns that string.
		/// </summary>
		internal string CreateExternalAskValueLine(int objConfigID)
		{
			var diagIdx = GetDiagnosticIndex(objConfigID);
			return "1MU:" + diagIdx + "?";
		}

		/// <summary>
		/// Same three columns as GetVisibleColumns with offset 0.
		/// </summary>
		internal bool VisibleSummaryCol(int index)
		{
			if (index == COL_DEVICE || index == COL_CODE || index == COL_REGISTER)
			{
				return true;
			}
			return false;
		}

		#region XBLChecker

		/// <summary>
		/// Tags 1 to 7 are required; tags 12 and 13 are optional but validated when present. Tags 8
		/// to 11, 14 and 15 are not checked.
		/// </summary>
		public override bool CheckIntegrityXBL(XblNode protocolXblNode)
		{
			if (!JalvirixXBL.CheckElementsByTag(protocolXblNode.Items, 1))
			{
				return false;
			}
			if (!JalvirixXBL.CheckElementsByTag(protocolXblNode.Items, 2))
			{
				return false;
			}
			if (!JalvirixXBL.CheckElementsByTag(protocolXblNode.Items, 3))
			{
				return false;
			}
			if (!JalvirixXBL.CheckElementsByTag(protocolXblNode.Items, 4))
			{
				return false;
			}
			if (!JalvirixXBL.CheckElementsByTag(protocolXblNode.Items, 5))
			{
				return false;
			}
			if (!JalvirixXBL.CheckElementsByTag(protocolXblNode.Items, 6))
			{
				return false;
			}
			if (!JalvirixXBL.CheckElementsByTag(protocolXblNode.Items, 7))
			{
				return false;
			}

			if (JalvirixXBL.CheckElementsByTag(protocolXblNode.Items, 12))
			{
				if (!CheckMBUSDevicesInfoFromXBL(JalvirixXBL.FindNodeByTag(protocolXblNode.Items, 12)))
				{
					return false;
				}
			}

			if (JalvirixXBL.CheckElementsByTag(protocolXblNode.Items, 13))
			{
				if (!CheckSignalsInfoFromXBL(JalvirixXBL.FindNodeByTag(protocolXblNode.Items, 13)))
				{
					return false;
				}
			}
			return true;
		}

		/// <summary>
		/// The first child must be an array with at least one item, so an empty array fails;
		/// CreateDevicesNode never writes one. Each item needs tags 1 and 7; tags 2 and 3 are
		/// optional but checked when present.
		/// </summary>
		private bool CheckMBUSDevicesInfoFromXBL(XblNode objectsNode)
		{
			var objectsArray = (XblArray)objectsNode.Items[0];
			if (!objectsArray.Items.Any()) return false;
			for (int i = 0; i < objectsArray.Items.Count(); i++)
			{
				if (!JalvirixXBL.CheckArrayByTag(objectsArray, i, 1))
				{
					return false;
				}
				if (JalvirixXBL.CheckArrayByTag(objectsArray, i, 2))
				{
					if (!CheckPrimaryConfigInfoFromXBL(JalvirixXBL.FindNodeByTag(
						objectsArray, i, 2)))
					{
						return false;
					}
				}

				if (JalvirixXBL.CheckArrayByTag(objectsArray, i, 3))
				{
					if (!CheckSecondaryConfigInfoFromXBL(JalvirixXBL.FindNodeByTag(
						objectsArray, i, 3)))
					{
						return false;
					}
				}

				if (!JalvirixXBL.CheckArrayByTag(objectsArray, i, 7))
				{
					return false;
				}
			}
			return true;
		}

		/// <summary>
		/// Each signal item needs tags 1 to 4, and the array must not be empty.
		/// </summary>
		private bool CheckSignalsInfoFromXBL(XblNode objectsNode)
		{
			var objectsArray = (XblArray)objectsNode.Items[0];
			if (!objectsArray.Items.Any()) return false;
			for (int i = 0; i < objectsArray.Items.Count(); i++)
			{
				if (!JalvirixXBL.CheckArrayByTag(objectsArray, i, 1))
				{
					return false;
				}
				if (!JalvirixXBL.CheckArrayByTag(objectsArray, i, 2))
				{
					return false;
				}
				if (!JalvirixXBL.CheckArrayByTag(objectsArray, i, 3))
				{
					return false;
				}
				if (!JalvirixXBL.CheckArrayByTag(objectsArray, i, 4))
				{
					return false;
				}
			}
			return true;
		}

		private bool CheckPrimaryConfigInfoFromXBL(XblNode objectsNode)
		{
			if (!JalvirixXBL.CheckElementsByTag(objectsNode.Items, 1))
			{
				return false;
			}
			return true;
		}

		/// <summary>
		/// Secondary configuration requires tags 1 and 5; primary configuration requires only tag
		/// 1.
		/// </summary>
		private bool CheckSecondaryConfigInfoFromXBL(XblNode objectsNode)
		{
			if (!JalvirixXBL.CheckElementsByTag(objectsNode.Items, 1))
			{
				return false;
			}
			if (!JalvirixXBL.CheckElementsByTag(objectsNode.Items, 5))
			{
				return false;
			}
			return true;
		}

		#endregion XBLChecker

		/// <summary>
		/// Virtual objects refuse shared conversions; otherwise both objects must have the same
		/// RwMode.
		/// </summary>
		internal bool CheckConversionMultiAllowed(int firstObjectIndex, int objectIndex)
		{
			if (MbusObjects[objectIndex].IsVirtual)
			{
				return false;
			}

			var firstObject = new ConversionObject(MbusObjects[firstObjectIndex]);
			var currentObject = new ConversionObject(MbusObjects[objectIndex]);
			if (firstObject.RwMode != currentObject.RwMode)
			{
				return false;
			}
			return true;
		}

		internal bool CheckMBUSParams(out string errorMessage)
		{
			errorMessage = "";
			return true;
		}

		/// <summary>
		/// For each object with a real device, its device's objects with a register other than -1
		/// are grouped by register, and the second member of any group is a duplicate. Example:
		/// ConfigIDs 5 and 8 on device 2, both with register 10, give errorIndex 8. A device is
		/// checked again for each of its objects, with the same result.
		/// </summary>
		internal bool CheckMBUSObjects(List<MbusObject> enabledObjects, ref int errorIndex)
		{
			foreach (var devIndex in enabledObjects.Where(x => x.DeviceIndex != -1 && x.DeviceIndex != 0xFF).Select(y => y.DeviceIndex))
			{
				var dupWriteObjects = enabledObjects.Where(x => x.DeviceIndex == devIndex && x.Register != -1).GroupBy(s => s.Register).SelectMany(grp => grp.Skip(1).Take(1));
				if (dupWriteObjects.Any())
				{
					errorIndex = dupWriteObjects.ElementAt(0).ConfigID;
					return false;
				}
			}
			return true;
		}

		/// <summary>
		/// The sender's control name selects the setting; unknown names are ignored. hasChanged is
		/// only ever set to true, so the caller's flag accumulates across calls. The baudrate comes
		/// from the combo's text, and the poll period is truncated from the decimal value.
		/// </summary>
		internal void UpdateInfoExternal(object sender, EventArgs e, ref bool hasChanged)
		{
			Control senderControl = (Control)sender;
			switch (senderControl.Name)
			{
				case "nb_pollPeriod":
				{
					var nUd = (NumericUpDown)senderControl;
					if (!(TimePolling == nUd.Value)) hasChanged = true;
					TimePolling = (int)nUd.Value;
					break;
				}
				case "cb_contPolling":
				{
					var chBox = (CheckBox)senderControl;
					if (!(ContinousPoll == chBox.Checked)) hasChanged = true;
					ContinousPoll = chBox.Checked;
					break;
				}
				case "cb_readOnStart":
				{
					var chBox = (CheckBox)senderControl;
					if (!(ReadOnStart == chBox.Checked)) hasChanged = true;
					ReadOnStart = chBox.Checked;
					break;
				}
				case "cb_resetOnStart":
				{
					var chBox = (CheckBox)senderControl;
					if (!(ResetOnStart == chBox.Checked)) hasChanged = true;
					ResetOnStart = chBox.Checked;
					break;
				}
				case "cb_resetSubcode":
				{
					var chBox = (CheckBox)senderControl;
					if (!(EnableResetSubcode == chBox.Checked)) hasChanged = true;
					EnableResetSubcode = chBox.Checked;
					break;
				}
				case "cb_appResetSubcode":
				{
					var aux = (ComboBox)senderControl;
					if (!(ResetSubCode == JalvirixMbus.GetResetSubcodeByIndex(aux.SelectedIndex))) hasChanged = true;
					ResetSubCode = JalvirixMbus.GetResetSubcodeByIndex(aux.SelectedIndex);
					break;
				}
				case "cb_baudrate":
				{
					var comboBox = (ComboBox)senderControl;
					if (!(Baudrate == Convert.ToInt32(comboBox.Text))) hasChanged = true;
					Baudrate = Convert.ToInt32(comboBox.Text);
					break;
				}
				default:
				{
					break;
				}
			}
		}

		/// <summary>
		/// Sets ConfigID and ExternalID to each object's position. Example: with five objects,
		/// after the one at position 2 is removed, the former position 3 gets ID 2.
		/// </summary>
		internal void ReorderIdxConfigs()
		{
			for (var i = 0; i < MbusObjects.Count; i++)
			{
				var temp = new MbusObject(MbusObjects[i])
				{
					ConfigID = (short)i,
					ExternalID = (short)i
				};
				MbusObjects[i] = temp;
			}
		}

		/// <summary>
		/// Drops filter and operation references whose ConversionIndex is at or beyond the size of
		/// the matching list. Example: with three filters, references [0, 4, 2] become [0, 2].
		/// </summary>
		internal void UpdateConversionIndexes(List<Conversion> mFilters, List<Conversion> mOperations)
		{
			for (var i = 0; i < MbusObjects.Count; i++)
			{
				var temp = new MbusObject(MbusObjects[i]);
				// Runs backwards so RemoveAt does not shift entries that are still to be checked.
				for (var j = temp.FilterIDs.Count; j > 0; j--)
				{
					if (temp.FilterIDs[j - 1].ConversionIndex > mFilters.Count - 1)
					{
						temp.FilterIDs.RemoveAt(j - 1);
					}
				}
				for (var j = temp.OperationIDs.Count; j > 0; j--)
				{
					if (temp.OperationIDs[j - 1].ConversionIndex > mOperations.Count - 1)
					{
						temp.OperationIDs.RemoveAt(j - 1);
					}
				}
				MbusObjects[i] = temp;
			}
		}
	}
}
