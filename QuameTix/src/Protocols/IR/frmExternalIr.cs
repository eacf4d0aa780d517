/*
 * Provides the panel for editing the infrared settings of each gateway: a tree on the left and,
 * for a selected gateway node, panels for brand and model, temperature handling, initial status
 * and advanced LED and offset settings. The host form must hand in nodes, gateways, the brand
 * catalogue, comms and the OTA server through the internal Initialize and Set methods before the
 * user works with the panel. Selecting a gateway node copies its stored configuration into the
 * controls while isLoadingInfo is set. After that, every control change rebuilds a whole
 * configuration from the controls, compares it with the stored one, replaces it if different and
 * raises GatewayModifiedCallback. The buttons open dialogs for A/C parameters, autolearn, firmware
 * and catalogue updates, which share the gateways and brands lists with the rest of the form.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Data;
using System.Linq;
using System.Windows.Forms;
using MetroFramework;
using QuameTix.Protocols.IR.Models;
using MetroFramework.Forms;
using MetroFramework.Controls;
using QuameTix.Protocols.IR.Enums;
using Uuid = QuameTix.Protocols.IR.Enums.Uuid;
using System.IO;
using QuameTix.Common_classes;
using System.Xml.Serialization;
using QuameTix.Common_classes.Enums;

namespace QuameTix.Protocols.IR
{
    public partial class frmExternalIr : Form
    {
        //UUID for temperature key
        private const int UUID_KEY_TEMPERATURE_FJ = 137;

        //For avoiding events when loading the IR info
        private bool isLoadingInfo;

        //Gateway list to control the changes
        private List<IsIrGateway> gateways = new List<IsIrGateway>();

        //Node list
        private List<NodeTreeView> nodes = new List<NodeTreeView>();

        //Brands and models list from IRDB
        private List<IrBrand> brands;

        //To control de connection with the main device
        private SelroTor.V6CommObject commObject;

        //To control the connected device
        private DiscoveredDevice connectedDevice;

        //The server url
        private string OtaServer;

        //Last database update
        private string ServerUpdate;

        #region Custom events
        /// <summary>
        /// Raised with a bool as sender: the temperature-changed flag from IsEqual, or false when
        /// only A/C parameters or an autolearn result changed.
        /// </summary>
        public event EventHandler GatewayModifiedCallback;
        /// <summary>
        /// Raised with the selected node's Tag as sender, for gateway and non-gateway nodes alike.
        /// </summary>
        public event EventHandler GatewaySelectedCallback;
        /// <summary>
        /// Raised with a null sender whenever the temperature scale or register combo changes, even
        /// while isLoadingInfo is set.
        /// </summary>
        public event EventHandler UpdateTemperatureCallback;
        /// <summary>
        /// Raised with the new update time string as sender after a successful catalogue update.
        /// </summary>
        public event EventHandler ServerUpdateCallback;
        /// <summary>
        /// Raised with the current brands list as sender after ReloadBrandsAndModels has run.
        /// </summary>
        public event EventHandler UpdateBrandsCallback;
        #endregion

        public frmExternalIr()
        {
            InitializeComponent();
            // Combo items must exist before LoadGatewayInfo can assign SelectedIndex values, so
            // they are filled here once.
            PopulateControls();
        }

        /// <summary>
        /// Items are added in Enum.GetValues order, which is ascending by value. LoadGatewayInfo
        /// and GatewayConfigChanged cast enum values straight to and from SelectedIndex, so this
        /// only lines up while each enum's values run 0, 1, 2 and so on without gaps.
        /// </summary>
        private void PopulateControls()
        {
            //Temperature register
            foreach (IrAcTempRegister val in Enum.GetValues(typeof(IrAcTempRegister)))
            {
                cb_tempRegister.Items.Add(val.ToString().ToLower());
            }

            //Temperature scale
            foreach (IrAcTempScale val in Enum.GetValues(typeof(IrAcTempScale)))
            {
                cb_tempScale.Items.Add(GetTempScaleString(val));
            }

            //Conversion F
            foreach (IrAcConversionF val in Enum.GetValues(typeof(IrAcConversionF)))
            {
                // Lower-cases the enum name and then title-cases it with the invariant culture, so
                // an all-caps name such as FOO is shown as Foo.
                cb_conversionF.Items.Add(System.Globalization.CultureInfo.InvariantCulture.TextInfo.ToTitleCase(val.ToString().ToLower()));
            }

            //Humidity sensor
            foreach (IrAcHumitySensor val in Enum.GetValues(typeof(IrAcHumitySensor)))
            {
                cb_humiditySensor.Items.Add(val.ToString().ToLower());
            }

            //External led
            cb_extLed.Items.AddRange(JalvirixIr.GetExternalLedValues());

            #region Status

            //On off
            foreach (StatusOnOff val in Enum.GetValues(typeof(StatusOnOff)))
            {
                cb_onoff.Items.Add(val.ToString());
            }

            //Mode
            foreach (StatusMode val in Enum.GetValues(typeof(StatusMode)))
            {
                cb_mode.Items.Add(val.ToString());
            }

            //Fanspeed
            foreach (StatusFanspeed val in Enum.GetValues(typeof(StatusFanspeed)))
            {
                cb_fanspeed.Items.Add(val.ToString());
            }

            //Vanes
            cb_vaneud.Items.AddRange(JalvirixIr.GetVanesValues());
            cb_vanelr.Items.AddRange(JalvirixIr.GetVanesValues());

            #endregion
        }

        /// <summary>
        /// Maps the two scale values to display strings with the degree sign before the letter; any
        /// other value gives null.
        /// </summary>
        private string GetTempScaleString(IrAcTempScale val)
        {
            switch (val)
            {
                case IrAcTempScale.Cº:
                    return "ºC";
                case IrAcTempScale.Fº:
                    return "ºF";
            }
            return null;
        }

        private void frmExternalIr_Load(object sender, EventArgs e)
        {
            // Tab order is set in Load rather than in the constructor so that it runs after every
            // designer control is in place.
            TabOrderManager tom = new TabOrderManager(this);
            tom.SetTabOrder();
            SetCustomToolTips();

            JalvirixAnalytics.TrackScreen(this.Name);
        }

        private void SetCustomToolTips()
        {
            //Panel buttons
            tt_external.SetToolTip(b_updateCatalogue, Resources.tooltip_b_updateCatalogue);
            tt_external.SetToolTip(b_autolearn, Resources.tooltip_b_autolearn);

            //Panel gateway config
            tt_external.SetToolTip(cb_brandList, Resources.tooltip_cb_brandList);
            tt_external.SetToolTip(cb_modelList, Resources.tooltip_cb_modelList);
            tt_external.SetToolTip(b_acParameters, Resources.tooltip_b_acParameters);
            tt_external.SetToolTip(cb_tempRegister, Resources.tooltip_cb_tempRegister);
            tt_external.SetToolTip(cb_conversionF, Resources.tooltip_cb_conversionF);
            tt_external.SetToolTip(cb_humiditySensor, Resources.tooltip_cb_humiditySensor);

            //Panel status
            tt_external.SetToolTip(cb_onoff, Resources.tooltip_cb_onoff);
            tt_external.SetToolTip(cb_mode, Resources.tooltip_cb_mode);
            tt_external.SetToolTip(nb_setpoint, Resources.tooltip_nb_setpoint);
            tt_external.SetToolTip(cb_fanspeed, Resources.tooltip_cb_fanspeed);
            tt_external.SetToolTip(cb_vaneud, Resources.tooltip_cb_vaneud);
            tt_external.SetToolTip(cb_vanelr, Resources.tooltip_cb_vanelr);

            //Panel avdConf
            tt_external.SetToolTip(nb_tempOffset, Resources.tooltip_nb_tempOffset);
            tt_external.SetToolTip(cb_extLed, Resources.tooltip_cb_extLed);
            tt_external.SetToolTip(nb_extLedIntesity, Resources.tooltip_nb_extLedIntesity);
        }

        #region Control configuration

        //Called from the main form when we have loaded the file
        internal void InitializeGateways(List<IsIrGateway> gwList)
        {
            //Inits the gateways
            gateways = gwList;
            // Rebuilds the tree from the current nodes field, so InitializeNodes must run before
            // this call for the nodes to appear.
            UpdateGatewaysControl();
        }

        //Called from the main form when we have loaded the file
        internal void InitializeNodes(List<NodeTreeView> nodeList)
        {
            //Inits the tree nodes
            nodes = nodeList;
        }

        //Called from the frmBrandsDbManager when we have loaded the file
        internal void InitializeBrands(List<IrBrand> brandsList)
        {
            // Keeps the caller's list by reference; PopulateBrandsControl then adds a "-"
            // placeholder to it and replaces the field with a sorted copy.
            brands = brandsList;
            PopulateBrandsControl();

            //Update rcf paths from every gateway
            foreach (IsIrGateway gw in gateways)
            {
                // Each gateway's RCF path is recomputed against the newly loaded catalogue.
                gw.RcfConfig.UpdateRcfPath(brands);
            }
        }

        //Populates the com boxes
        private void PopulateBrandsControl()
        {
            // Display and value members are set before DataSource, so SelectedValue returns the
            // brand Id and the model RcfPublicId that GatewayConfigChanged converts to int.
            cb_brandList.DisplayMember = "Name";
            cb_brandList.ValueMember = "Id";

            cb_modelList.DisplayMember = "Name";
            cb_modelList.ValueMember = "RcfPublicId";

            // The placeholder's Id of -1 is what LoadGatewayInfo selects for an unknown brand and
            // what SetUuidConfiguration treats as no selection.
            brands.Add(new IrBrand() { Name = "-", Id = -1 });
            brands = brands.OrderBy(x => x.Name).ToList();
            // Binding a new data source can change the selected item and so run
            // cb_brandList_SelectedIndexChanged, which repopulates the model list.
            cb_brandList.DataSource = new BindingSource(brands.ToArray(), string.Empty);
        }

        //Populates the model combo box
        private void PopulateModelsControl(IrBrand brand)
        {
            // A null brand leaves the model list exactly as it was.
            if (brand != null)
            {
                //Removes previous element "-". We need to always put it at the first place of the combobox
                if (brand.Models.Exists(x => x.Name == "-"))
                {
                    // Any earlier "-" is removed first so that repeated calls for the same brand
                    // do not pile up placeholders.
                    brand.Models.Remove(brand.Models.Find(x => x.Name == "-"));
                }

                brand.Models = brand.Models.OrderBy(x => x.Name).ToList();
                // The placeholder goes in after sorting, so it sits at index 0 regardless of model
                // names; LoadGatewayInfo relies on index 0 being "-". The brand's own Models list
                // is replaced, so the placeholder stays in the catalogue entry.
                brand.Models.Insert(0, new IrModel() { Name = "-", RcfPublicId = -1 });
                cb_modelList.DataSource = new BindingSource(brand.Models.ToArray(), string.Empty);
            }
        }

        //Called from the main form when we have loaded the file
        internal void InitializeComms(SelroTor.V6CommObject comm, DiscoveredDevice connectedDevice)
        {
            // Both references are only passed on to the autolearn and firmware dialogs.
            this.connectedDevice = connectedDevice;
            commObject = comm;
        }

        //Called for updating the gateways tree
        internal void UpdateGatewaysControl()
        {
            tv_gateways.Initialize(gateways, nodes);
        }

        //Called for updating the gateways tree
        internal void UpdateSelectedGatewayControl(string selectedTag)
        {
            // Selects the tree node whose Tag equals selectedTag, then pumps pending window
            // messages before reading the selection.
            tv_gateways.SelectByTag(selectedTag, tv_gateways.Nodes);
            Application.DoEvents();

            //Update necessary only if selected tag is a gateway
            if (tv_gateways.SelectedNode.ImageKey == "3")
            {
                // Nodes with ImageKey "3" are handled as gateway nodes whose Tag is a gateway Id.
                // First throws if no gateway has that Id.
                LoadGatewayInfo(gateways.First(x => x.Id == selectedTag).RcfConfig);
            }
        }

        //Selected index changed on treeview
        private void tv_gateways_AfterSelect(object sender, TreeViewEventArgs e)
        {
            try
            {
                //After selecting a tag, show the config panels
                if (tv_gateways.SelectedNode.ImageKey == "3")
                {
                    SetVisibility(true);
                    LoadGatewayInfo(gateways.Find(x => x.Id == (string)tv_gateways.SelectedNode.Tag).RcfConfig);
                }
                else
                {
                    SetVisibility(false);
                }

                GatewaySelectedCallback?.Invoke(tv_gateways.SelectedNode.Tag, new EventArgs());
            }
            catch (Exception ex)
            {
                // Any error while loading is logged and not rethrown, so tree selection keeps
                // working.
                SessionLog.WriteError("Loading ECG params", ex);
            }
        }

        //Set the visivility of the config panels
        private void SetVisibility(bool visible)
        {
            // The three panels are switched together; p_conversionF and p_ledIntensity inside them
            // have their own visibility rules.
            p_advConf.Visible = visible;
            p_status.Visible = visible;
            p_gwConfig.Visible = visible;
        }

        //Load the config on the gateway
        private void LoadGatewayInfo(IsIrRcfConfiguration rcfConfig)
        {
            // While this flag is true GatewayConfigChanged ignores the change events raised by the
            // assignments below. The brand, scale and register handlers still run their other
            // work, so the model list is refilled and UpdateTemperatureCallback is raised.
            isLoadingInfo = true;

            //First, set the uuid parameters
            SetUuidConfiguration(rcfConfig.SelectedBrand, rcfConfig.SelectedModel, rcfConfig.TempScale);
            // LED intensity is only offered when the external LED is not OFF.
            p_ledIntensity.Visible = rcfConfig.AdvancedConf.ExternalLed != RcfExternalLed.OFF;

            // Searches the combo's bound items rather than brands, so the selected object is the
            // same one the combo holds. An Id not in the catalogue selects the "-" placeholder by
            // value.
            IrBrand selectedBrand = cb_brandList.Items.Cast<IrBrand>().FirstOrDefault(x => x.Id == rcfConfig.SelectedBrand);
            if (selectedBrand == null)
            {
                cb_brandList.SelectedValue = -1; //Selects the placeholder (-)
            }
            else
            {
                cb_brandList.SelectedItem = selectedBrand;
            }

            // Must run after the brand is selected, because that selection refills cb_modelList
            // with the chosen brand's models. An unknown model falls back to index 0, the
            // placeholder.
            IrModel selectedModel = cb_modelList.Items.Cast<IrModel>().FirstOrDefault(x => x.RcfPublicId == rcfConfig.SelectedModel);
            if (selectedModel == null)
            {
                // If this changes the index, cb_tempScale's own handler runs and sets
                // p_conversionF visibility from the scale alone, overwriting what
                // SetUuidConfiguration decided above.
                cb_modelList.SelectedIndex = 0; //Selects the first one (-)
            }
            else
            {
                cb_modelList.SelectedItem = selectedModel;
            }

            // Each enum is used directly as the combo index, relying on the item order built in
            // PopulateControls.
            cb_tempRegister.SelectedIndex = (int)rcfConfig.TempRegisters;
            cb_tempScale.SelectedIndex = (int)rcfConfig.TempScale;
            cb_conversionF.SelectedIndex = (int)rcfConfig.ConversionF;
            cb_humiditySensor.SelectedIndex = (int)rcfConfig.HumiditySensor;

            cb_extLed.SelectedIndex = (int)rcfConfig.AdvancedConf.ExternalLed;
            // These numeric boxes throw if given a value outside their designer range: intensity 1
            // to 5, offset -15 to 15, set point 16 to 30.
            nb_extLedIntesity.Value = rcfConfig.AdvancedConf.ExternalLedInt;
            nb_tempOffset.Value = rcfConfig.AdvancedConf.TempOffset;

            ch_sendStatus.Checked = rcfConfig.Status.Reset;
            cb_onoff.SelectedIndex = (int)rcfConfig.Status.OnOff;
            cb_mode.SelectedIndex = (int)rcfConfig.Status.Mode;
            nb_setpoint.Value = rcfConfig.Status.SetPoint;
            cb_fanspeed.SelectedIndex = (int)rcfConfig.Status.FanSpeed;
            cb_vaneud.SelectedIndex = (int)rcfConfig.Status.VanesUD;
            cb_vanelr.SelectedIndex = (int)rcfConfig.Status.VanesLR;

            // Cleared only after every control has been assigned, so no partial configuration is
            // written back.
            isLoadingInfo = false;
        }
        #endregion

        #region Control events
        //We update the gateway configuration
        private void GatewayConfigChanged(object sender, EventArgs e)
        {
            // Ignores changes when no node is selected and while a gateway's configuration is
            // being loaded into the controls.
            if (tv_gateways.SelectedNode != null && !isLoadingInfo)
            {
                IsIrGateway currentGw = gateways.Find(x => x.Id == (string)tv_gateways.SelectedNode.Tag);

                // Builds a complete new configuration from every control instead of patching the
                // old one. For example, with the brand placeholder selected, SelectedValue is -1,
                // so SelectedBrand becomes -1.
                IsIrRcfConfiguration rcfConfig = new IsIrRcfConfiguration()
                {
                    SelectedBrand = Convert.ToInt32(cb_brandList.SelectedValue),
                    SelectedModel = Convert.ToInt32(cb_modelList.SelectedValue),

                    TempRegisters = (IrAcTempRegister)cb_tempRegister.SelectedIndex,
                    TempScale = (IrAcTempScale)cb_tempScale.SelectedIndex,
                    ConversionF = (IrAcConversionF)cb_conversionF.SelectedIndex,
                    HumiditySensor = (IrAcHumitySensor)cb_humiditySensor.SelectedIndex,

                    AdvancedConf = new RcfAdvancedConf()
                    {
                        ExternalLed = (RcfExternalLed)cb_extLed.SelectedIndex,
                        ExternalLedInt = (int)nb_extLedIntesity.Value,
                        TempOffset = (int)nb_tempOffset.Value
                    },

                    Status = new RcfSatus()
                    {
                        Reset = ch_sendStatus.Checked,
                        OnOff = (StatusOnOff)cb_onoff.SelectedIndex,
                        Mode = (StatusMode)cb_mode.SelectedIndex,
                        SetPoint = (int)nb_setpoint.Value,
                        FanSpeed = (StatusFanspeed)cb_fanspeed.SelectedIndex,
                        VanesUD = (StatusVanes)cb_vaneud.SelectedIndex,
                        VanesLR = (StatusVanes)cb_vanelr.SelectedIndex
                    },

                    //Parameters to keep
                    AcParam = currentGw.RcfConfig.AcParam

                };
                // The RCF path is derived from the chosen brand and model against the current
                // catalogue before comparing.
                rcfConfig.UpdateRcfPath(brands);

                //First, set the uuid parameters
                SetUuidConfiguration(rcfConfig.SelectedBrand, rcfConfig.SelectedModel, rcfConfig.TempScale);
                // Keeps panel visibility in step with the values just read, as LoadGatewayInfo
                // does.
                p_ledIntensity.Visible = rcfConfig.AdvancedConf.ExternalLed != RcfExternalLed.OFF;

                // Only a real difference replaces the stored configuration and notifies the host.
                // The out flag reports whether a temperature-related field differed and is passed
                // as the callback's sender.
                if (!currentGw.RcfConfig.IsEqual(rcfConfig, out bool tempChanged))
                {
                    gateways.Find(x => x.Id == (string)tv_gateways.SelectedNode.Tag).RcfConfig = rcfConfig;
                    GatewayModifiedCallback?.Invoke(tempChanged, new EventArgs());
                }
            }
        }

        //Set the configuration
        private void SetUuidConfiguration(int selectedBrand, int selectedModel, IrAcTempScale tempScale)
        {
            // A placeholder brand or model hides the conversion panel and returns before brands is
            // read.
            if (selectedBrand == -1 || selectedModel == -1)
            {
                p_conversionF.Visible = false;
                return;
            }
            else if (!brands.Exists(x => x.Id == selectedBrand) || !brands.Find(x => x.Id == selectedBrand).Models.Exists(y => y.RcfPublicId == selectedModel)) //FALLBACK IN CASE RCF IS NOT; IN LIB BUT IT IS IN BBDD
            {
                // A brand or model ID that is not in the loaded catalogue also hides the panel.
                p_conversionF.Visible = false;
                return;
            }

            // Both lookups are known to succeed here because the checks above returned otherwise.
            IrModel selectedRcf = brands.Find(x => x.Id == selectedBrand).Models.Find(y => y.RcfPublicId == selectedModel);

            // Reads the model's UUID entry under key 137 as a temperature conversion type. For the
            // Fujitsu type the panel is shown only with the Fahrenheit scale; with Celsius the
            // current visibility is left unchanged. Increment and standard types hide it, and any
            // other value leaves it unchanged.
            if (selectedRcf.Uuids.ContainsKey(UUID_KEY_TEMPERATURE_FJ))
            {
                switch ((Uuid.UuidTemperatureEnum)selectedRcf.Uuids[UUID_KEY_TEMPERATURE_FJ])
                {
                    case Uuid.UuidTemperatureEnum.CONVERSION_TYPE_FUJITSU:
                        if (tempScale == IrAcTempScale.Fº) //PARA FAHRENHEIT
                        {
                            p_conversionF.Visible = true;
                        }
                        break;
                    case Uuid.UuidTemperatureEnum.CONVERSION_TYPE_INCREMENT:
                    case Uuid.UuidTemperatureEnum.CONVERSION_TYPE_STANDARD:
                        p_conversionF.Visible = false;
                        break;
                }
            }
            else
            {
                // Models without the temperature entry never show the conversion panel.
                p_conversionF.Visible = false;
            }
        }

        //User changes brand
        private void cb_brandList_SelectedIndexChanged(object sender, EventArgs e)
        {
            // Refills the models before recording, so the model combo holds the new brand's list
            // when GatewayConfigChanged reads SelectedValue.
            PopulateModelsControl((IrBrand)cb_brandList.SelectedItem);
            GatewayConfigChanged(sender, e);
        }

        internal void SetOtaServer(string server, string serverUpdate)
        {
            // The server address is passed to every RcfManager this form creates; the update time
            // is shown as given.
            OtaServer = server;
            ServerUpdate = serverUpdate;
            l_updateDDBBDate.Text = ServerUpdate;
        }

        #endregion

        private void tv_gateways_DrawNode(object sender, DrawTreeNodeEventArgs e)
        {
            // The tree is in owner-draw mode, but this hands every node back to the system for
            // default drawing.
            e.DrawDefault = true;
        }

        private void tv_gateways_Validating(object sender, CancelEventArgs e)
        {
            if (tv_gateways != null && tv_gateways.SelectedNode != null)
            {
                // When the tree is validated, for example as focus leaves it, the selected node is
                // painted in highlight colours so the selection stays visible.
                tv_gateways.SelectedNode.BackColor = SystemColors.Highlight;
                tv_gateways.SelectedNode.ForeColor = Color.White;
            }
        }

#region Working mode restrictions
        internal void ApplyWorkingModeRestrictions(IsIrGwWorkingMode workingMode)
        {
            // The humidity and temperature register panels are shown only in MODBUS mode. In any
            // other mode the scale label and tooltip switch to their alternative texts.
            p_modbusHumidity.Visible = workingMode == IsIrGwWorkingMode.MODBUS;
            p_modbusTempReg.Visible = workingMode == IsIrGwWorkingMode.MODBUS;
            l_tempScale.Text = workingMode == IsIrGwWorkingMode.MODBUS ? Resources.lb_tempMbs : Resources.lb_tempBac;
            tt_external.SetToolTip(cb_tempScale, workingMode == IsIrGwWorkingMode.MODBUS ? Resources.tooltip_cb_tempScale : Resources.tooltip_cb_tempScaleBac);
        }
#endregion

#region Buttons
        //A/C parameters button
        private void b_acParameters_Click(object sender, EventArgs e)
        {
            // Requires a selected gateway node. The dialog edits a copy of the current A/C
            // parameters, and only OK writes NewParameters back and raises the callback with
            // false.
            frmAcParameters acParams = new frmAcParameters(gateways.Find(x => x.Id == (string)tv_gateways.SelectedNode.Tag).RcfConfig.AcParam)
            { StartPosition = FormStartPosition.CenterParent };

            if (acParams.ShowDialog() == DialogResult.OK)
            {
                gateways.Find(x => x.Id == (string)tv_gateways.SelectedNode.Tag).RcfConfig.AcParam = acParams.NewParameters;
                GatewayModifiedCallback?.Invoke(false, new EventArgs());
            }
        }

        //Temperature scale has changed. Need to update config on the fake device (C / F)
        private void cb_tempScale_SelectedIndexChanged(object sender, EventArgs e)
        {
            // Shows the conversion panel for Fahrenheit only; GatewayConfigChanged then applies
            // the UUID rule. For example, a Fujitsu model switched to Celsius stays hidden, while
            // a standard model switched to Fahrenheit is hidden again.
            p_conversionF.Visible = cb_tempScale.SelectedIndex == (int)IrAcTempScale.Fº;
            // Null arguments are passed because GatewayConfigChanged does not read them.
            GatewayConfigChanged(null, null);
            UpdateTemperatureCallback?.Invoke(null, new EventArgs());
        }

        //Temperature register has changed. Need to update config on the fake device
        private void cb_tempRegister_SelectedIndexChanged(object sender, EventArgs e)
        {
            // The register change is recorded first, so the host sees the updated configuration
            // when the temperature callback is raised.
            GatewayConfigChanged(null, null);
            UpdateTemperatureCallback?.Invoke(null, new EventArgs());
        }

        //Autolearn button
        private void b_autolearn_Click(object sender, EventArgs e)
        {
            RcfManager rcfManager = new RcfManager(OtaServer);
            // The autolearn dialog needs the current firmware ID; if it cannot be retrieved, the
            // user only gets an error message.
            if (rcfManager.GetFirmwareId(out string currentFwId))
            {
                //Set the fake device config
                frmIrAutolearn autoLearn = new frmIrAutolearn(commObject, brands, currentFwId, connectedDevice, OtaServer)
                { StartPosition = FormStartPosition.CenterParent };

                if (autoLearn.ShowDialog() == DialogResult.OK)
                {
                    // Selecting brand 13 by value runs the brand handler, which refills the models
                    // and records the configuration. The loop then picks the model whose name is
                    // "RCF_" plus SelectedRcf, so a value of 42 matches "RCF_42"; if several
                    // match, the last one wins.
                    cb_brandList.SelectedValue = 13;
                    foreach (IrModel model in cb_modelList.Items)
                    {
                        if (model.Name == string.Format("RCF_{0}", autoLearn.SelectedRcf.ToString()))
                        {
                            cb_modelList.SelectedItem = model;
                        }
                    }

                    // Raised after autolearn succeeds even if no model name matched.
                    GatewayModifiedCallback?.Invoke(false, new EventArgs());
                }
                else
                {
                    // A cancelled or failed autolearn can still ask for a firmware update through
                    // this flag.
                    if (autoLearn.ForceFirwamreUpdate)
                    {
                        UpdateFirmware();
                    }
                }
            }
            else
            {
                MetroMessageBox.Show(this, Resources.error_retrieveFwInfo, "", MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
            }
        }

        //Update firmware if necessary
        private void UpdateFirmware()
        {
            // Requires connectedDevice to be set, since its AppName selects the firmware file.
            RcfManager rcfManager = new RcfManager(OtaServer);

            //Load the firmware file and update firmware if we can
            if (rcfManager.GetFwFilePath(connectedDevice.AppName) != null && File.Exists(rcfManager.GetFwFilePath(connectedDevice.AppName)))
            {
                using (frmFirmware frmFirmware = new frmFirmware(commObject, connectedDevice, rcfManager.GetFwFilePath(connectedDevice.AppName), false, false))
                {
                    frmFirmware.StartPosition = FormStartPosition.CenterParent;
                    frmFirmware.ShowDialog(this);

                    if (frmFirmware.DialogResult == DialogResult.OK)
                    {
                        MetroMessageBox.Show(this, Properties.Resources.transfer_complete, "", MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
                        // After a successful transfer the connection is closed.
                        commObject.Disconnect();
                    }
                }
            }
        }

        //Update ota server
        private void b_updateCatalogue_Click(object sender, EventArgs e)
        {
            RcfManager rcfManager = new RcfManager(OtaServer);
            try
            {
                Cursor.Current = Cursors.WaitCursor;
                bool success = true;

                // An empty app name is passed when no device is connected.
                string currentDeviceApp = "";
                if (connectedDevice != null)
                {
                    currentDeviceApp = connectedDevice.AppName;
                }

                using (frmUpdateOta fUpdate = new frmUpdateOta(rcfManager, currentDeviceApp))
                {
                    fUpdate.StartPosition = FormStartPosition.CenterParent;
                    fUpdate.ShowDialog();
                    Application.DoEvents();
                    // Success depends only on the dialog result. brands is replaced with the
                    // dialog's list in both cases, but gateway paths and combos are refreshed only
                    // on success.
                    success = fUpdate.DialogResult == DialogResult.OK;
                    brands = fUpdate.GetBrands();
                }

                if (success)
                {
                    foreach (IsIrGateway gw in gateways)
                    {
                        gw.RcfConfig.UpdateRcfPath(brands);
                    }
                    ReloadBrandsAndModels();
                }

                Cursor.Current = Cursors.Default;
                if (success)
                {
                    MetroMessageBox.Show(this, Resources.msg_dbUpdated, "", MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
                    // The local short time of the update is shown and sent to the host.
                    ServerUpdate = DateTime.Now.ToShortTimeString();
                    l_updateDDBBDate.Text = ServerUpdate;
                    ServerUpdateCallback?.Invoke(ServerUpdate, new EventArgs());
                }
                else
                {
                    MetroMessageBox.Show(this, Resources.error_updateDb, "", MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
                }

            }
            catch (Exception ex)
            {
                // Any exception restores the cursor, is logged and ends with the same error
                // message as a failed update.
                Cursor.Current = Cursors.Default;
                SessionLog.WriteError(ex);
                MetroMessageBox.Show(this, Resources.error_updateDb, "", MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
            }
        }
#endregion

        internal void UpdateBrands(string appName)
        {
            RcfManager rcfManager = new RcfManager(OtaServer);
            // Setting the flag keeps the combo reselection below from writing configuration back;
            // ReloadBrandsAndModels clears it.
            isLoadingInfo = true;
            brands = rcfManager.InitializeBrandCatalogue(out _, false, appName);
            ReloadBrandsAndModels();
        }

        //Reloads the brands and models (after updating OTA)
        internal void ReloadBrandsAndModels()
        {
            // Invoke runs the reload synchronously on the form's UI thread, so this method can be
            // called from another thread once the form's handle exists.
            this.Invoke(new Action(() =>
            {
                IsIrRcfConfiguration gwRcfConfiguration = null;

                IrBrand currentBrand = null;
                IrModel currentModel = null;

                if (tv_gateways.SelectedNode != null)
                {
                    gwRcfConfiguration = gateways.Find(x => x.Id == (string)tv_gateways.SelectedNode.Tag).RcfConfig;
                }

                // Combos are rebuilt and matched against the selected gateway's stored brand and
                // model only when that configuration was found.
                if (gwRcfConfiguration != null)
                {
                    this.PopulateBrandsControl();
                    currentBrand = cb_brandList.Items.Cast<IrBrand>().FirstOrDefault(x => x.Id == gwRcfConfiguration.SelectedBrand);
                    this.PopulateModelsControl(currentBrand);
                    currentModel = cb_modelList.Items.Cast<IrModel>().FirstOrDefault(x => x.RcfPublicId == gwRcfConfiguration.SelectedModel);
                }

                // With no stored match, the combo's current selection is kept instead.
                if (currentBrand == null)
                {
                    currentBrand = (IrBrand)cb_brandList.SelectedItem;
                }

                if (currentModel == null)
                {
                    currentModel = (IrModel)cb_modelList.SelectedItem;
                }

                cb_brandList.SelectedValue = currentBrand.Id;
                cb_modelList.SelectedValue = currentModel.RcfPublicId;

                // If the value could not be selected, both combos fall back to the -1
                // placeholders.
                if(cb_brandList.SelectedValue == null)
                {
                    cb_brandList.SelectedValue = -1;
                    cb_modelList.SelectedValue = -1;
                }

                if (cb_modelList.SelectedValue == null)
                {
                    cb_modelList.SelectedValue = -1;
                }

                // Cleared here whether or not the flag was set by the caller.
                isLoadingInfo = false;
            }));
            // Raised after the UI-thread work has finished, on the calling thread.
            UpdateBrandsCallback?.Invoke(brands, new EventArgs());
        }
    }
}
