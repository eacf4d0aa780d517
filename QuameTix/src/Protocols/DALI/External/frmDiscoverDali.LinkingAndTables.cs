/*
 * Links devices found by a DALI bus scan into the selected port's configuration and redraws the
 * three grids that show configured ECGs, configured input devices and scan results. The link
 * buttons first check the rows selected in the scan grid against short-address, type and count
 * rules. They then copy each scanned entry into a default ECG or instance built by JalvirixDali,
 * and offer to read its parameters from the bus. All changes go to _portList[_selectedPort], and
 * UpdateTables rebuilds the grids from those lists and the per-port scanned lists. Scan rows are
 * matched back to scanned entries by grid row index, so the scan grid must have been filled by
 * LoadScannedDevicesInTable.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;
using QuameTix.Protocols.DALI.External.Comissioning;
using MetroFramework;
using MetroFramework.Controls;
using MetroFramework.Forms;
using QuameTix.Protocols.DALI.Inputs;
using QuameTix.Protocols.DALI.External;

namespace QuameTix.Protocols.DALI.External
{
    public partial class frmDiscoverDali : MetroForm
    {
        #region "Functions"
        /// <summary>
        /// Returns the position in allECG of the scanned ECG whose stored RowIndex equals the grid
        /// row's index, or -1 when no entry matches.
        /// </summary>
        int GetECGIndexFromScannedRow(List<DaliScannedECG> allECG, DataGridViewRow scannedRow)
        {
            if (allECG.Any(x => x.RowIndex == scannedRow.Index))
                return allECG.FindIndex(x => x.RowIndex == scannedRow.Index);
            else
                return -1;
        }
        /// <summary>
        /// Same lookup over the selected port's scanned instances. Callers index
        /// _scannedInstances[_selectedPort] with the result, so the row passed in must belong to a
        /// scanned instance.
        /// </summary>
        int GetInstanceIndexFromScannedRow(DataGridViewRow scannedRow)
        {
            if (_scannedInstances[_selectedPort].Any(x => x.RowIndex == scannedRow.Index))
                return _scannedInstances[_selectedPort].FindIndex(x => x.RowIndex == scannedRow.Index);
            else
                return -1;
        }

        #region "Linking server"
        /// <summary>
        /// Every selected row is checked before the port's ECG list is touched, so one bad row
        /// aborts the whole link with a message and leaves the list as it was.
        /// </summary>
        private void b_linkMultiECG_Click(object sender, EventArgs e)
        {
            if (dgv_scanList.SelectedRows == null || dgv_scanList.SelectedRows.Count == 0)
            {
                MetroMessageBox.Show(this, Resources.msg_cms_selectOnECG, "", MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
                return;
            }

            foreach (DataGridViewRow row in dgv_scanList.SelectedRows)
            {
                // Instance rows are refused first, because the indexing below is only meaningful
                // for ECG rows.
                if (!RowIsECG(row))
                {
                    MetroMessageBox.Show(this, Comissioning.Resources.warning_ecgDevices, "", MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
                    return;
                }
                // Indexes the scanned ECG list directly by grid row index. This lines up because
                // LoadScannedDevicesInTable adds the ECG rows first, in list order. A short
                // address of -1 marks a missing address, and linking requires one.
                if (_scannedECGs[_selectedPort][row.Index].ShortAddress == -1)
                {
                    MetroMessageBox.Show(this, Resources.msg_cms_SAManadatory, "", MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
                    return;
                }
                // Refuses an address already used in the port's ECG list, so linking never adds a
                // second ECG on the same short address.
                if (_portList[_selectedPort].EcgList.FindIndex(x => x.ShortAddress == _scannedECGs[_selectedPort][row.Index].ShortAddress) != -1)
                {
                    MetroMessageBox.Show(this, Resources.msg_cms_SAAssigned, "", MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
                    return;
                }
                if (_scannedECGs[_selectedPort][row.Index].Type == DaliTypeEcg.UNKNOWN)
                {
                    MetroMessageBox.Show(this, Resources.msg_cms_unknownType, "", MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
                    return;
                }
            }
            // With ECGs already configured, Yes replaces the list and No appends to it. The append
            // path compares existing plus selected counts with MAX_ECG_UNITS; e.g. 60 linked and 5
            // selected gives 65 against the limit.
            if (_portList[_selectedPort].EcgList.Count > 0)
            {
                switch (MetroMessageBox.Show(this, Resources.msg_cms_removeListECG, "", MessageBoxButtons.YesNo, MessageBoxIcon.Question))
                {
                    // Cancel and any other result return with the list unchanged.
                    case DialogResult.Cancel:
                        return;

                    case DialogResult.Yes:
                        _portList[_selectedPort].EcgList.Clear();
                        _needInitializeSignals = true;

                        break;

                    case DialogResult.No:
                        if (_portList[_selectedPort].EcgList.Count + dgv_scanList.SelectedRows.Count > MAX_ECG_UNITS)
                        {
                            MetroMessageBox.Show(this, string.Format(Resources.msg_cms_maxUnits, MAX_ECG_UNITS.ToString()), "", MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
                            return;
                        }
                        break;

                    default:
                        return;
                }
            }

            LinkMultipleECGSelection();
            SetTextInLabel(l_countECG, string.Format(Resources.discover_count_ECG, _portList[_selectedPort].EcgList.Count.ToString()));
            _needInitializeSignals = true;
        }

        /// <summary>
        /// Links only when ValidInstanceSelection passes; that call may already have cleared the
        /// port's input device list if the user chose to replace it.
        /// </summary>
        private void b_linkMultiInstance_Click(object sender, EventArgs e)
        {
            if (ValidInstanceSelection())
            {
                LinkMultipleInstancesSelection();
                SetTextInLabel(l_countInstances, string.Format(Resources.discover_count_ID, _portList[_selectedPort].InputDeviceList.Count.ToString(), GetInstancesCount(_portList[_selectedPort].InputDeviceList).ToString()));
                _needInitializeSignals = true;
            }
        }

        /// <summary>
        /// Returns true when the selected rows may be linked as instances, showing a message and
        /// returning false at the first failed rule. As a side effect, answering Yes at the replace
        /// prompt clears InputDeviceList before it returns true.
        /// </summary>
        private bool ValidInstanceSelection()
        {
            if (dgv_scanList.SelectedRows == null || dgv_scanList.SelectedRows.Count == 0)
            {
                MetroMessageBox.Show(this, Resources.msg_cms_selectOnInstance, "", MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
                return false;
            }
            // validationShown makes the header confirmation appear at most once per call, however
            // many rows raise it.
            bool validationShown = false;
            int scannedInstancesCount = 0;
            List<DaliScannedInstance> allInstances = new List<DaliScannedInstance>();
            foreach (DataGridViewRow row in dgv_scanList.SelectedRows)
            {
                if (RowIsECG(row))
                {
                    MetroMessageBox.Show(this, Resources.discover_ensureInputDevice, "", MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
                    return false;
                }
                int instanceIndex = GetInstanceIndexFromScannedRow(row);
                // A non-empty err_content blocks the whole link. A header-only refusal asks
                // OK/Cancel. Either way the refused row is left out of allInstances and of the
                // counts checked below.
                if (!_scannedInstances[_selectedPort][instanceIndex].LinkIsAllowed(out string err_header, out string err_content))
                {
                    if (err_content != "")
                    {
                        MetroMessageBox.Show(this, err_content, "", MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
                        return false;
                    }
                    if (err_header != "" && !validationShown)
                    {
                        if (MetroMessageBox.Show(TopLevelControl, err_header, "", MessageBoxButtons.OKCancel, MessageBoxIcon.Asterisk) != DialogResult.OK)
                            return false;
                    }
                    validationShown = true;
                }
                else
                {
                    allInstances.Add(_scannedInstances[_selectedPort][instanceIndex]);
                    scannedInstancesCount += 1;
                }
            }
            // Each short address may take at most 10 selected instances; e.g. selecting 11
            // instances of the device at address 4 is refused.
            List<int> uniqueDevices = allInstances.Select(x => x.ShortAddress).Distinct().ToList();
            foreach (int sa in uniqueDevices)
            {
                int totalScannedForSA = allInstances.Where(x => x.ShortAddress == sa).ToList().Count;
                if (totalScannedForSA > 10)
                {
                    MetroMessageBox.Show(this, string.Format(Resources.msg_cms_maxInstancesSensor, 10), "", MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
                    return false;
                }
            }

            // Yes replaces the list: the selected count is checked against MAX_INPUT_DEVICE_UNITS
            // before clearing, so a refused replace leaves the list intact. No appends: it adds
            // the number of configured input devices to the number of selected instances.
            if (_portList[_selectedPort].InputDeviceList.Count > 0)
            {
                switch (MetroMessageBox.Show(this, Resources.msg_cms_removeListInst, "", MessageBoxButtons.YesNo, MessageBoxIcon.Question))
                {
                    case DialogResult.Cancel:
                        return false;

                    case DialogResult.Yes:
                        if (scannedInstancesCount > MAX_INPUT_DEVICE_UNITS)
                        {
                            MetroMessageBox.Show(this, string.Format(Resources.msg_cms_maxInstances, MAX_INPUT_DEVICE_UNITS.ToString()), "", MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
                            return false;
                        }
                        _portList[_selectedPort].InputDeviceList.Clear();
                        _needInitializeSignals = true;
                        break;

                    case DialogResult.No:
                        if (_portList[_selectedPort].InputDeviceList.Count + scannedInstancesCount > MAX_INPUT_DEVICE_UNITS)
                        {
                            MetroMessageBox.Show(this, string.Format(Resources.msg_cms_maxInstances, MAX_INPUT_DEVICE_UNITS.ToString()), "", MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
                            return false;
                        }
                        // In append mode the 10-per-device limit includes instances already
                        // linked; e.g. a device at address 5 holding 7 instances plus 4 selected
                        // gives 11 and is refused.
                        foreach (int sa in uniqueDevices)
                        {
                            int totalInstancePerDevice = 0;
                            DaliInputDevice inputDevice = _portList[_selectedPort].InputDeviceList.Find(x => x.ShortAddress == sa);
                            if (inputDevice != null)
                                totalInstancePerDevice = inputDevice.Instances.Count;
                            int totalScannedForSA = allInstances.Where(x => x.ShortAddress == sa).ToList().Count;
                            if (totalScannedForSA + totalInstancePerDevice > 10)
                            {
                                MetroMessageBox.Show(this, string.Format(Resources.msg_cms_maxInstancesSensor, 10), "", MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
                                return false;
                            }
                        }
                        break;

                    default:
                        return false;
                }
            }
            // Also applies when no input devices were configured and no prompt was shown.
            if (scannedInstancesCount > MAX_INPUT_DEVICE_UNITS)
            {
                MetroMessageBox.Show(this, string.Format(Resources.msg_cms_maxInstances, MAX_INPUT_DEVICE_UNITS.ToString()), "", MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
                return false;
            }

            return true;
        }

        /// <summary>
        /// Sums the instance counts over all devices; an empty list gives 0. The result feeds the
        /// instance count label.
        /// </summary>
        private int GetInstancesCount(List<DaliInputDevice> inputDeviceList)
        {
            int count = 0;
            foreach (DaliInputDevice inpDev in inputDeviceList)
            {
                count += inpDev.Instances.Count;
            }
            return count;
        }

        /// <summary>
        /// Copies the selected scan entries into new DaliScannedECG objects and sorts them by short
        /// address, so ECGs are appended in address order whatever the selection order. For
        /// example, addresses selected as 12, 3, 7 are added as 3, 7, 12.
        /// </summary>
        private void LinkMultipleECGSelection()
        {
            // Marks where the new ECGs start in the list, so the parameter read below covers only
            // the ones added here.
            int initalCount = _portList[_selectedPort].EcgList.Count;
            List<DaliScannedECG> scannedECGSelected = new List<DaliScannedECG>();
            foreach (DataGridViewRow scannedDevice in dgv_scanList.SelectedRows)
            {
                int rowIndex = scannedDevice.Index;
                var selectedScannedECG = new DaliScannedECG();
                selectedScannedECG.ShortAddress = _scannedECGs[_selectedPort][rowIndex].ShortAddress;

                selectedScannedECG.Type = _scannedECGs[_selectedPort][rowIndex].Type;
                selectedScannedECG.AdditionalTypes = _scannedECGs[_selectedPort][rowIndex].AdditionalTypes;
                selectedScannedECG.ColourType = _scannedECGs[_selectedPort][rowIndex].ColourType;
                selectedScannedECG.SupportedColorTypes = _scannedECGs[_selectedPort][rowIndex].SupportedColorTypes;
                scannedECGSelected.Add(selectedScannedECG);
            }

            scannedECGSelected = scannedECGSelected.OrderBy(x => x.ShortAddress).ToList();

            foreach (var scannedECG in scannedECGSelected)
            {
                // Starts from a default ECG built against the current list, then overwrites the
                // fields the scan found.
                DaliEcg ecg = JalvirixDali.CreateDefaultECG(_portList[_selectedPort].EcgList, -1);
                ecg.Type = scannedECG.Type;
                // Each scanned additional type becomes a key set to true. Dictionary.Add throws on
                // a repeated key, so the scanned types must be distinct. A null scanned list
                // leaves the dictionary empty.
                ecg.AdditionalTypes = new Dictionary<int, bool>();
                if (scannedECG.AdditionalTypes != null)
                {
                    foreach (int additionalType in scannedECG.AdditionalTypes)
                    {
                        ecg.AdditionalTypes.Add(additionalType, true);
                    }
                }
                
                // Casts the channel selector's index to the enum, so the selector's items must
                // follow the order of the DaliPortType values.
                ecg.PortType = (DaliPortType)cb_channelSelector.SelectedIndex;
                ecg.ShortAddress = scannedECG.ShortAddress;
                ecg.ColourType = scannedECG.ColourType;
                // Builds a new list so the linked ECG does not share the scanned entry's list
                // object.
                ecg.SupportedColorTypes = new List<DaliTypeColor>();
                if (scannedECG.SupportedColorTypes != null)
                {
                    foreach (DaliTypeColor supportedColour in scannedECG.SupportedColorTypes)
                    {
                        ecg.SupportedColorTypes.Add(supportedColour);
                    }
                }
                _portList[_selectedPort].EcgList.Add(ecg);
            }
            // Rebuilds the grids before the prompt, so dgv_ecgList has one row per listed ECG when
            // the last row is checked below.
            UpdateTables();

            // Yes reads configuration from the bus; any other answer keeps the default values.
            var downloadParams = MetroMessageBox.Show(this, Comissioning.Resources.message_getEcgParams, "", MessageBoxButtons.YesNo, MessageBoxIcon.Question);
            switch (downloadParams)
            {
                case DialogResult.Cancel:
                    break;

                case DialogResult.Yes:
                    {
                        // Controls stay disabled while reading. _isSetGetConfig is set before the
                        // loop and tested after each read, so clearing it during a read stops the
                        // remaining reads.
                        EnableAllForScanning(false, true, true);
                        _isSetGetConfig = true;
                        for (int i = initalCount; i < _portList[_selectedPort].EcgList.Count; i++)
                        {
                            // The second argument is true only for the last grid row. For example,
                            // with 2 existing and 3 added ECGs, i runs 2 to 4 and only i == 4
                            // passes true.
                            PerformGetECGConfig(i, (i == dgv_ecgList.Rows.Count - 1));
                            if (!_isSetGetConfig)
                                break;
                        }
                        EnableAllForScanning(true, true, true);
                    }
                    break;
            }
        }
        /// <summary>
        /// Only scanned instances whose type is supported are copied, using the copy constructor.
        /// Each one is attached to the input device with its short address, and that device is
        /// created first when none exists.
        /// </summary>
        private void LinkMultipleInstancesSelection()
        {
            List<DaliScannedInstance> scannedInstancesSelected = new List<DaliScannedInstance>();
            foreach (DataGridViewRow scannedRow in dgv_scanList.SelectedRows)
            {
                int scannedIndex = GetInstanceIndexFromScannedRow(scannedRow); //Scanned index (array)
                DaliScannedInstance scannedInstance = _scannedInstances[_selectedPort][scannedIndex];
                if (scannedInstance.IsTypeSupported)
                {
                    scannedInstancesSelected.Add(new DaliScannedInstance(scannedInstance));
                }
            }
            // Sorts by instance number, then short address; e.g. (address 8, instance 1), (3, 1),
            // (8, 0) become (8, 0), (3, 1), (8, 1). That order also decides which new devices are
            // created first.
            scannedInstancesSelected = scannedInstancesSelected.OrderBy(x => x.InstanceNumber).ThenBy(x => x.ShortAddress).ToList();
            List<KeyValuePair<int, int>> addedInstances = new List<KeyValuePair<int, int>>();
            foreach (var scannedInstance in scannedInstancesSelected)
            {
                // Instances that share a short address all go to one device, which Find picks up
                // again below.
                if (!_portList[_selectedPort].InputDeviceList.Any(x => x.ShortAddress == scannedInstance.ShortAddress)) //Input Device not exists, creates default
                {
                    DaliInputDevice defaultInputDevice = JalvirixDali.CreateDefaultInputDevice(_portList[_selectedPort].InputDeviceList, -1);
                    defaultInputDevice.ShortAddress = scannedInstance.ShortAddress;
                    _portList[_selectedPort].InputDeviceList.Add(defaultInputDevice);
                }
                DaliInputDevice inputDevice = _portList[_selectedPort].InputDeviceList.Find(x => x.ShortAddress == scannedInstance.ShortAddress);

                // The default instance is built from the device's Idx, its current instances and
                // the feature flags. The scan's number, type and resolution then replace the
                // defaults.
                DaliInstance instance = JalvirixDali.CreateDefaultInstance(inputDevice.Idx, inputDevice.Instances, _enabled301_302, _enableRtFeatures, _selectedPort, -1);
                instance.InstanceNumber = scannedInstance.InstanceNumber;
                instance.Type = scannedInstance.Type;
                instance.Resolution = scannedInstance.Resolution;
                inputDevice.Instances.Add(instance);
                // Positions are taken right after the add, so Instances.Count - 1 is the new
                // instance; e.g. the third instance of the first device gives (0, 2).
                addedInstances.Add(new KeyValuePair<int, int>(_portList[_selectedPort].InputDeviceList.IndexOf(inputDevice), inputDevice.Instances.Count - 1));
            }
            UpdateTables();

            var downloadParams = MetroMessageBox.Show(this, Comissioning.Resources.message_getInputDevParams, "", MessageBoxButtons.YesNo, MessageBoxIcon.Question);
            switch (downloadParams)
            {
                case DialogResult.Cancel:
                    break;

                case DialogResult.Yes:
                    {
                        EnableAllForScanning(false, true, true);
                        _isSetGetConfig = true;
                        // Reads the device position and instance position of each instance added
                        // by this call. Only the last one passes true.
                        for (int j = 0; j < addedInstances.Count; j++)
                        {
                            // saInputDevice receives the Key, which is the device's index in
                            // InputDeviceList.
                            int saInputDevice = addedInstances[j].Key;
                            int instanceNumber = addedInstances[j].Value;
                            if (j == addedInstances.Count - 1) //Last
                            {
                                PerformGetInstConfig(saInputDevice, instanceNumber, true);
                            }
                            else
                            {
                                PerformGetInstConfig(saInputDevice, instanceNumber, false);
                            }
                            if (!_isSetGetConfig)
                                break;
                        }
                        EnableAllForScanning(true, true, true);
                    }
                    break;
            }
        }
        #endregion

        #region Load Tables
        /// <summary>
        /// A device may produce several rows, all given the same list index.
        /// </summary>
        private List<DataGridViewRow> CreateInputDevRows(DaliInputDevice inputDevice, int index)
        {
            return inputDevice.GetDiscoverRows(index);
        }

        /// <summary>
        /// Rebuilds all three grids from the current lists. The optional arguments choose a row to
        /// select after the rebuild, and -1 selects none.
        /// </summary>
        private void UpdateTables(int selectedECGID = -1, int selectedScanned = -1)
        {
            LoadECGListInTable(selectedECGID);
            LoadInputDeviceListInTable();
            LoadScannedDevicesInTable(_selectedPort, selectedScanned);
        }

        private void LoadECGListInTable(int selectedID = -1)
        {
            dgv_ecgList.Rows.Clear();

            // The wink column is visible by default; with real-time features enabled it follows
            // the rb_wink radio button.
            var isWinkVisible = true;

            if (_enableRtFeatures)
            {
                isWinkVisible = rb_wink.Checked;
            }

            foreach (DaliEcg ecg in _portList[_selectedPort].EcgList)
            {
                dgv_ecgList.Rows.Add(ecg.GetDiscoverRow(isWinkVisible));
            }

            // A row is selected only when the index is inside the rebuilt grid.
            if (selectedID != -1 && dgv_ecgList.Rows.Count > selectedID)
            {
                dgv_ecgList.Rows[selectedID].Selected = true;
            }
            SetTextInLabel(l_countECG, string.Format(Resources.discover_count_ECG, _portList[_selectedPort].EcgList.Count.ToString()));
        }

        private void LoadInputDeviceListInTable()
        {
            dgv_inputDevList.Rows.Clear();
            // Passes each device's list position, so its rows can refer back to it.
            for (int i = 0; i < _portList[_selectedPort].InputDeviceList.Count; i++)
            {
                foreach (var row in CreateInputDevRows(_portList[_selectedPort].InputDeviceList[i], i))
                {
                    dgv_inputDevList.Rows.Add(row);
                }
            }
            // The label shows the number of devices and the total number of instances.
            SetTextInLabel(l_countInstances, string.Format(Resources.discover_count_ID, _portList[_selectedPort].InputDeviceList.Count.ToString(), GetInstancesCount(_portList[_selectedPort].InputDeviceList).ToString()));
        }

        private void LoadScannedDevicesInTable(int portIndex, int selectedID = -1)
        {
            // ECG rows are added before instance rows. b_linkMultiECG_Click indexes the scanned
            // ECGs by row index and depends on this order.
            ClearRowsInDatagridview(dgv_scanList);

            var isWinkVisible = true;

            if (_enableRtFeatures)
            {
                isWinkVisible = rb_wink.Checked;
            }

            foreach (var scannedDev in _scannedECGs[portIndex])
            {
                // An ECG row is unlinked when its address is -1 or missing from the port's ECG
                // list. It is linked with the fourth argument true when the configured ECG at that
                // address has a different type, and otherwise plainly linked. Scanned entries come
                // from portIndex, but links are checked against the selected port.
                if (!_portList[_selectedPort].EcgList.Any(x => x.ShortAddress == scannedDev.ShortAddress) || scannedDev.ShortAddress == -1)
                {
                    // ECG rows are shown unless the mode is INSTANCES. The state of
                    // cb_hideLinkECGs is passed to every row.
                    AddRowInDataGridView(dgv_scanList, scannedDev.GetScanDiscoverRow(false, cb_hideLinkECGs.Checked, _visualizationMode != VisualitzationMode.INSTANCES, false, isWinkVisible));
                }
                else if (_portList[_selectedPort].EcgList.Find(x => x.ShortAddress == scannedDev.ShortAddress).Type != scannedDev.Type)
                {
                    AddRowInDataGridView(dgv_scanList, scannedDev.GetScanDiscoverRow(true, cb_hideLinkECGs.Checked, _visualizationMode != VisualitzationMode.INSTANCES, true, isWinkVisible));
                }
                else
                {
                    AddRowInDataGridView(dgv_scanList, scannedDev.GetScanDiscoverRow(true, cb_hideLinkECGs.Checked, _visualizationMode != VisualitzationMode.INSTANCES, false, isWinkVisible));
                }
            }
            // Instance rows are shown unless the mode is ECG, and are marked linked as
            // ScannedInstanceLinked decides.
            foreach (var scannedInstances in _scannedInstances[portIndex])
            {
                if (ScannedInstanceLinked(scannedInstances))
                    AddRowInDataGridView(dgv_scanList, scannedInstances.GetScanDiscoverRow(true, cb_hideLinkECGs.Checked, _visualizationMode != VisualitzationMode.ECG, false));
                else
                    AddRowInDataGridView(dgv_scanList, scannedInstances.GetScanDiscoverRow(false, cb_hideLinkECGs.Checked, _visualizationMode != VisualitzationMode.ECG, false));
            }

            if (selectedID != -1 && dgv_scanList.Rows.Count > selectedID)
            {
                dgv_scanList.Rows[selectedID].Selected = true;
            }
            SetTextInLabel(l_countScanned, GetScannedCountString(_scannedECGs[_selectedPort], _scannedInstances[_selectedPort]));
        }

        /// <summary>
        /// The parameters shadow the fields of the same names, so the counts come from the lists
        /// passed in. The hidden category shows "-"; e.g. in ECG mode with 4 ECGs and 9 instances
        /// the format receives "4" and "-".
        /// </summary>
        private string GetScannedCountString(List<DaliScannedECG> _scannedECGs, List<DaliScannedInstance> _scannedInstances)
        {
            string ecgs;
            string instances;
            switch (_visualizationMode)
            {
                case VisualitzationMode.ECG:
                    ecgs = _scannedECGs.Count.ToString();
                    instances = "-";
                    break;
                case VisualitzationMode.INSTANCES:
                    ecgs = "-";
                    instances = _scannedInstances.Count.ToString();
                    break;
                default:
                    ecgs = _scannedECGs.Count.ToString();
                    instances = _scannedInstances.Count.ToString();
                    break;
            }

            return string.Format(Resources.discover_countScan, ecgs, instances);
        }

        /// <summary>
        /// A scanned instance counts as linked when the device with its short address holds an
        /// instance with the same number and type. Both outputs stay -1 unless it returns true, and
        /// an address or instance number of -1 is never linked.
        /// </summary>
        bool ScannedInstanceLinked(DaliScannedInstance scannedInstance, out int inputDeviceIndex, out int instanceIndex)
        {
            inputDeviceIndex = -1;
            instanceIndex = -1;
            if (scannedInstance.ShortAddress == -1 || scannedInstance.InstanceNumber == -1)
                return false;
            if (_portList[_selectedPort].InputDeviceList.Any(x => x.ShortAddress == scannedInstance.ShortAddress))
            {
                inputDeviceIndex = _portList[_selectedPort].InputDeviceList.FindIndex(x => x.ShortAddress == scannedInstance.ShortAddress);
                // First picks the same device that FindIndex found, as both take the first match.
                DaliInputDevice inputDevice = _portList[_selectedPort].InputDeviceList.First(x => x.ShortAddress == scannedInstance.ShortAddress);
                if (inputDevice.Instances.Any(x => x.InstanceNumber == scannedInstance.InstanceNumber && x.Type == scannedInstance.Type))
                {
                    instanceIndex = inputDevice.Instances.FindIndex(x => x.InstanceNumber == scannedInstance.InstanceNumber && x.Type == scannedInstance.Type);
                    return true;
                }
            }
            return false;
        }
        /// <summary>
        /// Convenience overload that discards the device and instance positions.
        /// </summary>
        bool ScannedInstanceLinked(DaliScannedInstance scannedInstance)
        {
            return ScannedInstanceLinked(scannedInstance, out int _, out int __);
        }
        #endregion

        #endregion // Functions
    }
}
