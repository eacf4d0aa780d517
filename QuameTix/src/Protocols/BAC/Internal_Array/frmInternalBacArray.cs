using QuameTix.Common_classes;
using QuameTix.Common_classes.Functionallity.Security;
using QuameTix.Forms.Security;
using QuameTix.Protocols.BAC.Internal_Array.Enums;
using QuameTix.Properties;
using MetroFramework;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Windows.Forms;

namespace QuameTix.Protocols.BAC.Internal_Array
{
    public partial class frmInternalBacArray : Form
    {
        public event EventHandler GatewayModifiedCallback;
        public event EventHandler GatewaySelectedCallback;

        private bool isLoadingInfo;
        private List<IsIrGateway> gateways = new List<IsIrGateway>();
        private List<NodeTreeView> nodes = new List<NodeTreeView>();

        public frmInternalBacArray()
        {
            InitializeComponent();
        }

        private void frmInternalBacArray_Load(object sender, EventArgs e)
        {
            var tabs = new TabOrderManager(this);
            tabs.SetTabOrder();
            SetCustomToolTips();
            JalvirixAnalytics.TrackScreen(this.Name);
        }

        private void SetCustomToolTips()
        {
            tt_internal.SetToolTip(nb_instance, Resources.tooltip_nb_instance);
            tt_internal.SetToolTip(tb_pwd, Resources.tooltip_tb_pwd);
            tt_internal.SetToolTip(cb_baudrate, Resources.tooltip_cb_baudrate);
            tt_internal.SetToolTip(nb_maxMasters, Resources.tooltip_nb_maxMasters);
            tt_internal.SetToolTip(nb_maxFrames, Resources.tooltip_nb_maxFrames);
            tt_internal.SetToolTip(nb_macAddress, Resources.tooltip_nb_macAddress);
        }

        /// <summary>
        /// Actualiza el listado de gateways y su configuración BACnet
        /// </summary>
        /// <param name="gateways">lista a actualizar</param>
        internal void InitializeGateways(List<IsIrGateway> gateways)
        {
            // Keeps the caller's list, not a copy, so later edits to BacConfig are visible to the
            // caller.
            this.gateways = gateways;
            UpdateGatewaysControl();
        }

        /// <summary>
        /// Inicializa la lista de nodos
        /// </summary>
        internal void InitializeNodes(List<NodeTreeView> nodeList)
        {
            // Takes effect only on the next UpdateGatewaysControl, so call this before
            // InitializeGateways.
            nodes = nodeList;
        }

        internal void UpdateGatewaysControl()
        {
            tv_gateways.Initialize(gateways, nodes);
        }

        /// <summary>
        /// Selecciona un gateway en concreto
        /// </summary>
        /// <param name="selectedTag">ID que identifica el gateway seleccionado</param>
        internal void UpdateSelectedGatewayControl(string selectedTag)
        {
            tv_gateways.SelectByTag(selectedTag, tv_gateways.Nodes);
            // Only nodes with image key "3" are gateways; the panel is loaded only for them.
            if (tv_gateways.SelectedNode.ImageKey == "3")
            {
                LoadGatewayInfo(gateways.First(x => x.Id == selectedTag).BacConfig);
            }
        }

        /// <summary>
        /// Carga los datos necesarios para el gateway al que ha clickado el usuario
        /// </summary>
        private void tv_gateways_AfterSelect(object sender, TreeViewEventArgs e)
        {
            try
            {
                if (tv_gateways.SelectedNode.ImageKey == "3")
                {
                    // Si hacen clic sobre un gateway aseguramos la visibilidad
                    SetVisibility(true);
                    // First throws if no gateway has this tag's Id; the catch below logs it.
                    LoadGatewayInfo(gateways.First(x => x.Id == (string)tv_gateways.SelectedNode.Tag).BacConfig);
                }
                else
                {
                    // Si hacen clic pero no siobre un gateway hay que hacerla invisible
                    SetVisibility(false);
                }

                // Notificamos que el gateway seleccionado ha cambiado
                if (GatewaySelectedCallback != null)
                {
                    // The sender is the node's tag, not this form, and this fires for non-gateway
                    // nodes as well.
                    GatewaySelectedCallback(tv_gateways.SelectedNode.Tag, new EventArgs());
                }
            }
            catch (Exception ex)
            {
                SessionLog.WriteError("Loading ECG params", ex);
            }
        }

        /// <summary>
        /// Setea la visibilidad de la ventana
        /// </summary>
        /// <param name="visible">true-> gateway/ false-> no está sobre gw</param>
        private void SetVisibility(bool visible)
        {
            p_gwConfig.Visible = visible;
        }

        /// <summary>
        /// Carga toda la configuración de los parámetros del Gateway en concreto
        /// que le pasamos
        /// </summary>
        /// <param name="bacConfig">Configuración BACnet a cargar</param>
        private void LoadGatewayInfo(IsIrBacConfiguration bacConfig)
        {
            // Setting these controls fires their change events, which route to
            // GatewayConfigChanged and cb_noPassword_CheckedChanged; the flag stops a half-loaded
            // mix of old and new values from being saved and reported.
            isLoadingInfo = true;

            nb_instance.Value = bacConfig.DevInstance;
            tb_pwd.Password = bacConfig.Password;
            cb_noPassword.Checked = bacConfig.NoPassword;
            // The baud rate enum value is used as the combo index, so it must map onto one of the
            // seven items, 0 to 6.
            cb_baudrate.SelectedIndex = (int)bacConfig.BaudRate;
            nb_maxMasters.Value = bacConfig.MaxMasters;
            nb_maxFrames.Value = bacConfig.MaxInfoFrames;
            nb_macAddress.Value = bacConfig.MacAddress;

            isLoadingInfo = false;
        }

        /// <summary>
        /// Método que cobnfigura los valores del gateway seleccionado
        /// </summary>
        private void GatewayConfigChanged(object sender, EventArgs e)
        {
            if (tv_gateways.SelectedNode != null && !isLoadingInfo)
            {

                IsIrBacConfiguration parameters = new IsIrBacConfiguration()
                {
                    DevInstance = (int)nb_instance.Value,
                    Password = tb_pwd.Password,
                    NoPassword = cb_noPassword.Checked,
                    BaudRate = (EnumBaudRate)cb_baudrate.SelectedIndex,
                    MaxMasters = (int)nb_maxMasters.Value,
                    MaxInfoFrames = (int)nb_maxFrames.Value,
                    MacAddress = (int)nb_macAddress.Value
                };

                IsIrGateway selected = gateways.Find(x => (string)tv_gateways.SelectedNode.Tag == x.Id);

                // Si la configuración es distinta actualizamos y notificamos al form principal
                if (!selected.BacConfig.IsEqual(parameters, out bool onlyInstance))
                {
                    // Replaces the whole configuration object with a new one, rather than changing
                    // the old one field by field.
                    selected.BacConfig = parameters;
                    // The sender is the boxed onlyInstance flag, not this form.
                    GatewayModifiedCallback?.Invoke(onlyInstance, new EventArgs());
                }
            }
        }

        private void tv_gateways_DrawNode(object sender, DrawTreeNodeEventArgs e)
        {
            // OwnerDrawAll is set in the designer, but every node is still drawn by the system.
            e.DrawDefault = true;
        }

        private void tv_gateways_Validating(object sender, CancelEventArgs e)
        {
            // Validating fires when focus leaves the tree, so the selected node keeps a visible
            // highlight.
            if (tv_gateways != null && tv_gateways.SelectedNode != null)
            {
                tv_gateways.SelectedNode.BackColor = System.Drawing.SystemColors.Highlight;
                tv_gateways.SelectedNode.ForeColor = System.Drawing.Color.White;
            }
        }

        private void tb_pwd_Validating(object sender, CancelEventArgs e)
        {
            if (string.IsNullOrWhiteSpace(tb_pwd.Text))
            {
                MetroMessageBox.Show(this, Properties.Resources.message_passwordBacnet, "", MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
                // Keeps focus in the box while the password is blank.
                e.Cancel = true;
            }
        }

        /// <summary>
        /// Este evento lanza el diálogo de introducción de contraseña
        /// </summary>
        private void b_changePwd_Click(object sender, EventArgs e)
        {
            var dialog = new frmProtectProject("", FormMode.PWD_BACNET)
            {
                StartPosition = FormStartPosition.CenterParent
            };

            if (dialog.ShowDialog(this) == DialogResult.OK)
            {
                tb_pwd.Password = dialog.Password;
                // The password box is read-only and its Validated handler only runs when focus
                // leaves, so the new password is pushed at once.
                GatewayConfigChanged(tb_pwd, new EventArgs());
            }
        }

        /// <summary>
        /// Este evento aplica la opción sin contraseña a todos los gateways
        /// </summary>
        private void cb_noPassword_CheckedChanged(object sender, EventArgs e)
        {
            if (!isLoadingInfo)
            {
                // Unlike the other fields, the no-password choice is written to every gateway, not
                // just the selected one.
                gateways.ForEach(x => x.BacConfig.NoPassword = this.cb_noPassword.Checked);
                // Passes false because this change is not limited to the device instance.
                GatewayModifiedCallback?.Invoke(false, new EventArgs());
            }
        }
    }
}
