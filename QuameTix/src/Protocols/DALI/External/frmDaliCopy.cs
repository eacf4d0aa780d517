using QuameTix.Protocols.DALI.Inputs;
using MetroFramework.Forms;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;

namespace QuameTix.Protocols.DALI.External
{
    public partial class frmDaliCopy : MetroForm
    {
        #region Attributes
        /// <summary>
        /// List of input devices
        /// </summary>
        List<DaliInputDevice> _inputDeviceList;
        /// <summary>
        /// Flag to indicate if is an instance copy
        /// </summary>
        bool _isInstance;
        /// <summary>
        /// Instance to copy parameters
        /// </summary>
        DaliInstance _instance;
        /// <summary>
        /// Input device to copy parameters
        /// </summary>
        DaliInputDevice _inputDevice;
        /// <summary>
        /// Input device index
        /// </summary>
        int _indexInputDev;
        /// <summary>
        /// Input device and instance of each listbox item, in item order (no instance in device
        /// mode), so that items of the same text are told apart
        /// </summary>
        List<DaliInputDevice> _itemDevices = new List<DaliInputDevice>();
        List<DaliInstance> _itemInstances = new List<DaliInstance>();
        #endregion Attributes
        #region Properties
        /// <summary>
        /// Both lists stay null until the user confirms with the save button. SelectedInstances[i]
        /// holds the instance indexes chosen in the device at SelectedInputDevices[i].
        /// </summary>
        public List<int> SelectedInputDevices { get; set; }
        public List<List<int>> SelectedInstances { get; set; }
        #endregion Properties

        #region Constructor
        /// <summary>
        /// Device mode: the whole input device is the source, and the instance fields stay unset.
        /// </summary>
        public frmDaliCopy(List<DaliInputDevice> inputDeviceList, DaliInputDevice inputDevice)
        {
            _inputDeviceList = inputDeviceList;
            _inputDevice = inputDevice;
            _isInstance = false;
            InitializeComponent();
        }
        /// <summary>
        /// Instance mode: indexInputDevice is compared with each device's Idx, not with its list
        /// position.
        /// </summary>
        public frmDaliCopy(List<DaliInputDevice> inputDeviceList, DaliInstance instance, int indexInputDevice)
        {
            _inputDeviceList = inputDeviceList;
            _instance = instance;
            _indexInputDev = indexInputDevice;
            _isInstance = true;
            InitializeComponent();
        }
        #endregion Constructor
        #region Events
        /// <summary>
        /// OnLoad event of the form
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void frmDaliCopy_Load(object sender, EventArgs e)
        {
            // Set tab order
            TabOrderManager tom = new TabOrderManager(this);
            tom.SetTabOrder();
            SetCustomTooltips();
            //Fill listbox and set the header texts
            string subTitle, title;
            // Filling happens before the subtitle is chosen, because the subtitle depends on
            // whether any target was found.
            if (_isInstance)
            {
                FillInstancesInListBox();
                title = Resources.text_copyInstanceTitle;
                if(lb_items.Items.Count==0)
                    subTitle = Resources.text_copyInstanceSubTitle;
                else
                    subTitle = Resources.text_lb_subTitleIns;
            }
            else
            {
                FillInputDevicesInListBox();
                title = Resources.text_copyDeviceTitle;
                if (lb_items.Items.Count == 0)
                    subTitle = Resources.text_copyDeviceSubTitle;
                else
                    subTitle = Resources.text_lb_subTitleInpDev;
            }
            SetTextInControls(subTitle, title, lb_items.Items.Count == 0);
        }
        /// <summary>
        /// Set the texts for each control
        /// </summary>
        /// <param name="subTitleText">Text of subtitle label</param>
        /// <param name="titleText">Text of the form </param>
        /// <param name="isEmpty">Flag to indicate the empty status</param>
        private void SetTextInControls(string subTitleText, string titleText, bool isEmpty)
        {
            lb_subTitle.Text = subTitleText;
            Text = titleText;
            // With no candidates the list is hidden and only the subtitle explains why.
            lb_items.Visible = !isEmpty;
        }
        /// <summary>
        /// Fill descriptions of the input devices in the listbox
        /// </summary>
        private void FillInputDevicesInListBox()
        {
            bool isEqual = true;
            // only add element if it is not the source, and has the same number of instances 
            // and each instance has the same type of source
            foreach (DaliInputDevice idx in _inputDeviceList)
            {
                // A candidate must differ from the source, have at least one instance and have the
                // same instance count. This keeps the positional type comparison below within
                // range of both lists.
                if (idx.Idx != _inputDevice.Idx && idx.Instances.Count != 0 && 
                    idx.Instances.Count == _inputDevice.Instances.Count) 
                {
                    // Reset for each candidate so a mismatch on an earlier device does not carry
                    // over.
                    isEqual = true;
                    // Types are compared by position. For example, source types A,B match a device
                    // with A,B but not one with B,A.
                    for (int i = 0; i < idx.Instances.Count; i++)
                    {
                        if (idx.Instances[i].Type != _inputDevice.Instances[i].Type)
                            // compare each instance of input-device
                            isEqual = false;
                    }
                    // if is ok, add the description
                    if (isEqual) 
                    {
                        AddItemToListBox(idx.Description, idx, null);
                    }
                }
            }
        }
        /// <summary>
        /// Fill description of instances in the listbox
        /// </summary>
        private void FillInstancesInListBox()
        {
            // only add element if it is not the source and has the same type
            foreach (DaliInputDevice idx in _inputDeviceList) 
            {
                foreach (DaliInstance ints in idx.Instances) 
                {
                    // Filter by type
                    if (ints.Type == _instance.Type) 
                    {
                        // In the source's own device only the source instance itself is skipped.
                        // Every instance of the same type in any other device is offered.
                        if (
                             (ints.Index != _instance.Index && idx.Idx == _indexInputDev)
                             // next instances in the same input-device
                             ||
                             idx.Idx != _indexInputDev
                           )
                            AddItemToListBox(ints.Description + " - " + 
                                JalvirixDali.GetInstanceTypePrefix(ints.Type), idx, ints);
                            // next instances in other input-device
                    }
                }
            }
        }
        /// <summary>
        /// Add item to listbox
        /// </summary>
        /// <param name="description">Item description</param>
        /// <param name="inputDevice">Input device of the item</param>
        /// <param name="instance">Instance of the item, null in device mode</param>
        private void AddItemToListBox(string description, DaliInputDevice inputDevice, DaliInstance instance)
        {
            lb_items.Items.Add(description);
            _itemDevices.Add(inputDevice);
            _itemInstances.Add(instance);
        }
        /// <summary>
        /// Custom tootltips
        /// </summary>
        private void SetCustomTooltips()
        {
            // There are not custom tooltips
        }
        /// <summary>
        /// Event OnClick on b_save button
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void b_save_Click(object sender, EventArgs e)
        {
            // The results are collected before closing so the caller can read them once ShowDialog
            // returns OK.
            GetSelectedItems();
            DialogResult = DialogResult.OK;
            Close();
        }
        /// <summary>
        /// Event OnClick on b_cancel button
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void b_cancel_Click(object sender, EventArgs e)
        {
            DialogResult = DialogResult.Cancel;
            Close();
        }
        /// <summary>
        /// Update the instances/input-devices when the user select client button OK
        /// </summary>
        private void GetSelectedItems()
        {
            // The lists are recreated here, so each confirmation replaces any earlier result.
            SelectedInputDevices = new List<int>();
            SelectedInstances = new List<List<int>>();
            for (int i = 0; i < lb_items.SelectedIndices.Count; i++)
            {
                // The mode fixed by the constructor decides how each selected item is turned back
                // into indexes.
                if (_isInstance)
                    GetSelectedInstance(lb_items.SelectedIndices[i]);
                else
                    GetSelectedInputDevice(lb_items.SelectedIndices[i]);
            }
        }
        private void lb_items_SelectedIndexChanged(object sender, EventArgs e)
        {
            // Save is enabled only while at least one target is selected, so confirming never
            // yields an empty selection after a change.
            b_save.Enabled = lb_items.SelectedItems.Count > 0;
        }
        /// <summary>
        /// Update indexInputDevice
        /// </summary>
        /// <param name="item">Selected item</param>
        private void GetSelectedInputDevice(int item)
        {
            // The device is the one the item was filled from, so two devices of the same
            // description are not mistaken for each other.
            SelectedInputDevices.Add(_itemDevices[item].Idx);
        }
        /// <summary>
        /// Update indexInputDevice and indexInstance
        /// </summary>
        /// <param name="item">Selected item</param>
        private void GetSelectedInstance(int item)
        {
            // The device and instance are the ones the item was filled from, so instances that
            // show the same text in other devices are not mistaken for each other.
            DaliInputDevice inputDev = _itemDevices[item];
            // Add only one time the inputdevice
            if (!SelectedInputDevices.Exists(x => x == inputDev.Idx))
            {
                SelectedInputDevices.Add(inputDev.Idx);
                SelectedInstances.Add(new List<int>());
            }
            // Add instance
            SelectedInstances[SelectedInputDevices.Count - 1].Add(_itemInstances[item].Index);
        }
        #endregion Events
    }
}
