using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data;
using System.Drawing;
using System.Linq;
using System.Text;
using System.Windows.Forms;
using MetroFramework.Controls;
using MetroFramework.Forms;

namespace QuameTix.Protocols.OCPP.SmartCharging
{
    partial class frmChargingProfile
    {
        private System.ComponentModel.IContainer components = null;
        private MetroFramework.Components.MetroToolTip tt_chargProfile;
        protected internal TransparentPanel p_smartCharging;
        private JalvirixLabel jalvirixLabel1;
        private JalvirixButton b_deleteChargProfile;
        private JalvirixButton b_addChargProfile;
        private System.Windows.Forms.TabControl tc_chargingProfile;
        protected internal System.Windows.Forms.TabPage tabPage1;
        protected internal System.Windows.Forms.TabPage tabPage2;
        protected internal System.Windows.Forms.TabPage tabPage3;
        private JalvirixButton b_commissioning;
        private JalvirixButton b_export;
        private ComboBoxEx cb_recurrKind;
        private ComboBoxEx cb_profileKind;
        private ComboBoxEx cb_profilePurpose;
        private NumericBoxEx nb_stackLvl;
        private NumericBoxEx nb_transId;
        private NumericBoxEx nb_profileId;
        private JalvirixLabel jalvirixLabel9;
        private JalvirixLabel jalvirixLabel8;
        private JalvirixLabel jalvirixLabel7;
        private JalvirixLabel jalvirixLabel6;
        private JalvirixLabel jalvirixLabel5;
        private JalvirixLabel jalvirixLabel4;
        private JalvirixLabel jalvirixLabel3;
        private JalvirixLabel jalvirixLabel2;
        private JalvirixLabel jalvirixLabel11;
        private JalvirixLabel jalvirixLabel12;
        private JalvirixLabel jalvirixLabel13;
        private JalvirixLabel jalvirixLabel14;
        private NumericBoxEx nb_minChargRate;
        private ComboBoxEx cb_chargRateUnit;
        private NumericBoxEx nb_duration;
        private JalvirixButton b_deletePeriod;
        private System.Windows.Forms.ListBox lb_period;
        private JalvirixButton b_addPeriod;
        private NumericBoxEx nb_periodId;
        private JalvirixLabel jalvirixLabel26;
        private JalvirixLabel jalvirixLabel25;
        private JalvirixLabel jalvirixLabel17;
        private JalvirixLabel jalvirixLabel19;
        private NumericBoxEx nb_numPhases;
        protected internal CustomPanel p_profilesEmpty;
        private JalvirixLabel label35;
        protected internal System.Windows.Forms.ListBox lb_chargingProfile;
        private JalvirixButton b_cancel;
        private JalvirixButton b_save;
        protected internal CustomPanel p_periodsEmpty;
        private JalvirixLabel jalvirixLabel10;
        private NumericBoxEx nb_limit;
        private NumericBoxEx nb_startPeriod;
        private System.Windows.Forms.DateTimePicker adp_validTo;
        private System.Windows.Forms.DateTimePicker adp_validFrom;
        private JalvirixLabel jalvirixLabel16;
        private JalvirixLabel jalvirixLabel15;
        private System.Windows.Forms.Panel p_period;
        private System.Windows.Forms.DateTimePicker adp_startSchedule;
        private JalvirixTextBox tb_profileDesc;
        private JalvirixLabel jalvirixLabel18;
        private JalvirixTextBox tb_periodDesc;
        private JalvirixLabel jalvirixLabel20;
        private JalvirixLabel jalvirixLabel21;

        /// <summary>
        /// Obtiene la lista de perfiles
        /// </summary>
        public List<ChargingProfile> Profiles
        {
            get { return _profiles; }
        }

        #region Dispose
        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        /// <param name="disposing">true if managed resources should be disposed; otherwise, false.</param>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #endregion

        #region Constructor


        /// <summary>
        /// Constructor vacio del Formulario
        /// </summary>
        public frmChargingProfile()
        {
            InitializeComponent();
        }


        /// <summary>
        /// Constructor del Formulario
        /// </summary>
        /// <param name="mComm">Objeto de comunicaciones</param>
        /// <param name="profiles">Lista de perfiles</param>
        public frmChargingProfile(SelroTor.V6CommObject mComm, List<ChargingProfile> profiles)
        {
            Owner = Program.GetMainForm();
            _mComm = mComm;

            _profiles = new List<ChargingProfile>();

            foreach (ChargingProfile profile in profiles)
            {
                _profiles.Add(new ChargingProfile(profile));
            }

            InitializeComponent();
            
            JalvirixAnalytics.TrackScreen(Name);
        }
        #endregion

        #region Load Form

        /// <summary>
        /// Carga de el Formulario, establece el orden de los tabs y rellena la lista de perfiles
        /// </summary>
        /// <param name="sender">Objeto de entrada del evento Load del form</param>
        /// <param name="e">Arguemntos del evento Load del form</param>
        private void frmChargingProfile_Load(object sender, EventArgs e)
        {
            TabOrderManager tabOrderManager = new TabOrderManager(this);
            tabOrderManager.SetTabOrder();

            SetCustomTooltips();

            FillProfileListBox();
        }

        /// <summary>
        /// Asigna el texto de ayuda de cada control
        /// </summary>
        private void SetCustomTooltips()
        {
            tt_chargProfile.SetToolTip(nb_profileId, Resources.tooltip_nb_profileId);
            tt_chargProfile.SetToolTip(nb_transId, Resources.tooltip_nb_transId);
            tt_chargProfile.SetToolTip(nb_stackLvl, Resources.tooltip_nb_stackLvl);
            tt_chargProfile.SetToolTip(cb_profilePurpose, Resources.tooltip_cb_profilePurpose);
            tt_chargProfile.SetToolTip(cb_profileKind, Resources.tooltip_cb_profileKind);
            tt_chargProfile.SetToolTip(cb_recurrKind, Resources.tooltip_cb_recurrKind);
            tt_chargProfile.SetToolTip(adp_validFrom, Resources.tooltip_adp_validFrom);
            tt_chargProfile.SetToolTip(adp_validTo, Resources.tooltip_adp_validTo);
            tt_chargProfile.SetToolTip(nb_duration, Resources.tooltip_nb_duration);
            tt_chargProfile.SetToolTip(adp_startSchedule, Resources.tooltip_adp_startSchedule);
            tt_chargProfile.SetToolTip(cb_chargRateUnit, Resources.tooltip_cb_chargRateUnit);
            tt_chargProfile.SetToolTip(nb_minChargRate, Resources.tooltip_nb_minChargRate);
            tt_chargProfile.SetToolTip(nb_periodId, Resources.tooltip_nb_periodId);
            tt_chargProfile.SetToolTip(nb_startPeriod, Resources.tooltip_nb_startPeriod);
            tt_chargProfile.SetToolTip(nb_limit, Resources.tooltip_nb_limit);
            tt_chargProfile.SetToolTip(nb_numPhases, Resources.tooltip_nb_numPhases);
            tt_chargProfile.SetToolTip(lb_chargingProfile, Resources.tooltip_lb_chargingProfile);
            tt_chargProfile.SetToolTip(b_addChargProfile, Resources.tooltip_b_addChargProfile);
            tt_chargProfile.SetToolTip(b_deleteChargProfile, Resources.tooltip_b_deleteChargProfile);
            tt_chargProfile.SetToolTip(b_commissioning, Resources.tooltip_b_commissioning);
            tt_chargProfile.SetToolTip(b_export, Resources.tooltip_b_export);
            tt_chargProfile.SetToolTip(b_save, Resources.tooltip_b_save);
            tt_chargProfile.SetToolTip(b_cancel, Resources.tooltip_b_cancel);
            tt_chargProfile.SetToolTip(tb_periodDesc, Resources.tooltip_tb_periodDesc);
            tt_chargProfile.SetToolTip(tb_profileDesc, Resources.tooltip_tb_profileDesc);
        }

        /// <summary>
        /// Rellena la lista de perfiles
        /// </summary>
        private void FillProfileListBox()
        {
            p_profilesEmpty.Location = tc_chargingProfile.Location;

            foreach (ChargingProfile profile in _profiles)
            {
                lb_chargingProfile.Items.Add(profile.Name);
            }

            if (lb_chargingProfile.Items.Count > 0)
            {
                p_profilesEmpty.Visible = false;
                lb_chargingProfile.SelectedIndex = 0;
            }
            else
            {
                p_profilesEmpty.Visible = true;
                tc_chargingProfile.Visible = false;
            }

            b_export.Enabled = _profiles.Count > 0;
        }
        #endregion

        #region Save / Delete Profile

        /// <summary>
        /// Fija todos los parametros del perfil
        /// </summary>
        /// <param name="currentSelectedProfile">Identificador del perfil que se esta modificando</param>
        private void SaveCurrentProfile(int currentSelectedProfile)
        {
            ChargingProfile currentProfile = new ChargingProfile(_profiles[currentSelectedProfile]);
            currentProfile.Name = tb_profileDesc.Text;
            currentProfile.ProfileId = (int)nb_profileId.Value;
            currentProfile.TransactionId = (int)nb_transId.Value;
            currentProfile.StackLevel = (int)nb_stackLvl.Value;
            currentProfile.ProfilePurpose = (ProfilePurpose)(cb_profilePurpose.SelectedIndex + 1);
            currentProfile.ProfileKind = (ProfileKind)(cb_profileKind.SelectedIndex + 1);
            currentProfile.RecurrencyKind = (RecurrencyKind)(cb_recurrKind.SelectedIndex + 1);
            currentProfile.ValidFrom = adp_validFrom.Value;
            currentProfile.ValidTo = adp_validTo.Value;
            currentProfile.ChargingSchedule = new ChargingSchedule();

            currentProfile.ChargingSchedule.Duration = (int)nb_duration.Value;
            currentProfile.ChargingSchedule.StartSchedule = adp_startSchedule.Value;
            currentProfile.ChargingSchedule.ChargingRateUnit = (ChargingRateUnit)(cb_chargRateUnit.SelectedIndex + 1);
            currentProfile.ChargingSchedule.MinChargingRate = (int)nb_minChargRate.Value;
            currentProfile.SchedulePeriods = new List<SchedulePeriod>();

            foreach (SchedulePeriod period in _profiles[currentSelectedProfile].SchedulePeriods)
            {
                currentProfile.SchedulePeriods.Add(new SchedulePeriod(period));
            }

            _profiles[currentSelectedProfile] = currentProfile;
        }

        /// <summary>
        /// Fija todos los parametros del periodo
        /// </summary>
        /// <param name="currentSelectedPeriod">Identificador del periodo que se esta modificando</param>
        private void SaveCurrentPeriod(int currentSelectedPeriod)
        {
            SchedulePeriod currentPeriod = new SchedulePeriod(_profiles[currentSelectedProfile].SchedulePeriods[currentSelectedPeriod]);
            currentPeriod.Name = tb_periodDesc.Text;
            currentPeriod.PeriodId = (int)nb_periodId.Value;
            currentPeriod.StartPeriod = (int)nb_startPeriod.Value;
            currentPeriod.Limit = (int)nb_limit.Value;
            currentPeriod.NumberPhases = (int)nb_numPhases.Value;

            _profiles[currentSelectedProfile].SchedulePeriods[currentSelectedPeriod] = currentPeriod;
        }

        /// <summary>
        /// Borra el perfil seleccionado
        /// </summary>
        /// <param name="selectedIndex">Identificador del perfil que se esta borrando</param>
        private void DeleteProfile(int selectedIndex)
        {
            _profiles.RemoveAt(selectedIndex);
            b_export.Enabled = _profiles.Count > 0;
        }

        /// <summary>
        /// Borra el periodo seleccionado
        /// </summary>
        /// <param name="selectedIndex">Identificador del periodo que se esta borrando</param>
        private void DeletePeriod(int selectedIndex)
        {
            _profiles[currentSelectedProfile].SchedulePeriods.RemoveAt(selectedIndex);
        }
        #endregion

        #region Load Profile / Schedule / Period

        /// <summary>
        /// Rellena los parametros de perfil y schedule con los de el Perfil seleccionado
        /// </summary>
        /// <param name="selectedIndex">Identificador del perfil que se esta cargando</param>
        private void LoadProfileInformation(int selectedIndex)
        {
            System.Windows.Forms.Cursor.Current = Cursors.WaitCursor;
            tb_profileDesc.Text = _profiles[selectedIndex].Name;
            nb_profileId.Value = _profiles[selectedIndex].ProfileId;
            nb_transId.Value = _profiles[selectedIndex].TransactionId;
            nb_stackLvl.Value = _profiles[selectedIndex].StackLevel;
            cb_profilePurpose.SelectedIndex = (int)_profiles[selectedIndex].ProfilePurpose - 1;
            cb_profileKind.SelectedIndex = (int)_profiles[selectedIndex].ProfileKind - 1;
            cb_recurrKind.SelectedIndex = (int)_profiles[selectedIndex].RecurrencyKind - 1;
            adp_validFrom.Value = _profiles[selectedIndex].ValidFrom;
            adp_validTo.Value = _profiles[selectedIndex].ValidTo;
            LoadScheduleInformation(selectedIndex);

            lb_period.Items.Clear();
            foreach (SchedulePeriod period in _profiles[currentSelectedProfile].SchedulePeriods)
            {
                lb_period.Items.Add(period.Name);
            }

            if (_profiles[selectedIndex].SchedulePeriods.Count > 0)
            {
                lb_period.SelectedIndex = 0;
            }
            else
            {
                p_periodsEmpty.Visible = true;
            }

            System.Windows.Forms.Cursor.Current = Cursors.Default;
        }

        /// <summary>
        /// Rellena los parametros de schedule con los de el schedule seleccionado
        /// </summary>
        /// <param name="selectedIndex">Identificador del perfil cuyo schedule se va a cargar</param>
        private void LoadScheduleInformation(int selectedIndex)
        {
            nb_duration.Value = _profiles[selectedIndex].ChargingSchedule.Duration;
            adp_startSchedule.Value = _profiles[selectedIndex].ChargingSchedule.StartSchedule;
            cb_chargRateUnit.SelectedIndex = (int)_profiles[selectedIndex].ChargingSchedule.ChargingRateUnit - 1;
            nb_minChargRate.Value = _profiles[selectedIndex].ChargingSchedule.MinChargingRate;
        }

        /// <summary>
        /// Rellena los parametros de periodo con los del perfil que se ha seleccionado
        /// </summary>
        /// <param name="selectedIndex">Identificador del perfil cuyo periodo se va a cargar</param>
        /// <param name="periodIndex">Identificador del periodo</param>
        private void LoadPeriodInformation(int selectedIndex, int periodIndex = 0)
        {
            if (_profiles[selectedIndex].SchedulePeriods.Count > 0)
            {
                p_periodsEmpty.Visible = false;
                nb_periodId.Value = _profiles[selectedIndex].SchedulePeriods[periodIndex].PeriodId;
                nb_startPeriod.Value = _profiles[selectedIndex].SchedulePeriods[periodIndex].StartPeriod;
                nb_limit.Value = _profiles[selectedIndex].SchedulePeriods[periodIndex].Limit;
                nb_numPhases.Value = _profiles[selectedIndex].SchedulePeriods[periodIndex].NumberPhases;
                tb_periodDesc.Text = _profiles[selectedIndex].SchedulePeriods[periodIndex].Name;
            }
            else
            {
                p_periodsEmpty.Visible = true;
            }
        }
        #endregion

        #region Create Profile / Period
        /// <summary>
        /// Crea un perfil
        /// </summary>
        /// <returns></returns>
        private bool CreateChargingProfile()
        {
            if (_profiles.Count >= MAX_PROFILES)
            {
                MetroFramework.MetroMessageBox.Show(TopLevelControl, Resources.message_maxProfiles, "",
                      MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
                return false;

            }
            ChargingProfile newProfile = new ChargingProfile();

            newProfile.ProfileId = GetNextId();
            newProfile.Name = GetNextIdName(@"ChargingProfile_", newProfile.ProfileId);
            newProfile.TransactionId = 0;
            newProfile.StackLevel = 0;
            newProfile.ProfilePurpose = ProfilePurpose.CHARGE_POINT_MAX_PROFILE;
            newProfile.ProfileKind = ProfileKind.ABSOLUTE;
            newProfile.RecurrencyKind = RecurrencyKind.DAILY;
            DateTime now = DateTime.Now;
            newProfile.ValidFrom = now;
            newProfile.ValidTo = now;
            newProfile.ChargingSchedule = new ChargingSchedule();
            newProfile.SchedulePeriods = new List<SchedulePeriod>();

            _profiles.Add(newProfile);
            b_export.Enabled = _profiles.Count > 0;
            return true;
        }

        /// <summary>
        /// Obtiene el proximo ID de perfil libre
        /// </summary>
        /// <returns>Id libre</returns>
        internal int GetNextId()
        {
            List<int> usedIdsInProfiles = _profiles.Select(x => x.ProfileId).Distinct().ToList();
            return Enumerable.Range(0, int.MaxValue) // represents all possible id's
              .Except(usedIdsInProfiles).First(); // return the very first of the free ones
        }

        /// <summary>
        /// Obtiene el identificador de perfil
        /// </summary>
        /// <param name="header">Cabecera del ID</param>
        /// <param name="profileID">Id del perfil</param>
        /// <returns></returns>
        internal string GetNextIdName(string header, int profileID)
        {
            // Ensure no profile with the same name exists, start using the profileID value and if it already exists increments by 1
            int newId = profileID;
            string newName = header + profileID.ToString();
            while (_profiles.Any(x => x.Name == newName))
            {
                newId++;
                newName = header + newId.ToString();
            }

            return newName;
        }

        /// <summary>
        /// Crea un periodo
        /// </summary>
        /// <returns></returns>
        private bool CreatePeriod()
        {
            if (_profiles[currentSelectedProfile].SchedulePeriods.Count >= MAX_PERIODS)
            {
                MetroFramework.MetroMessageBox.Show(TopLevelControl, Resources.message_maxPeriods, "",
                      MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
                return false;
            }
            SchedulePeriod newPeriod = new SchedulePeriod();

            newPeriod.PeriodId = _profiles[currentSelectedProfile].GetNextId();
            newPeriod.Name = _profiles[currentSelectedProfile].GetNextIdScheduleName("SchedulePeriod_", newPeriod.PeriodId);
            newPeriod.StartPeriod = 0;
            newPeriod.Limit = 0;
            newPeriod.NumberPhases = 3;

            _profiles[currentSelectedProfile].SchedulePeriods.Add(newPeriod);
            return true;
        }



        #endregion

        #region Buttons Click




        /// <summary>
        /// Crea un perfil (si el numero de perfiles es inferior a 25) al pulsar el boton "Nuevo Perfil de carga"
        /// </summary>
        /// <param name="sender">Objeto de entrada del evento boton click</param>
        /// <param name="e">Arguemntos del evento boton click</param>
        private void b_addChargProfile_Click(object sender, EventArgs e)
        {
            if (needSaveProfile)
            {
                SaveCurrentProfile(currentSelectedProfile);
            }

            if (needSavePeriod)
            {
                SaveCurrentPeriod(currentSelectedPeriod);
            }

            if (!CreateChargingProfile()) return;

            lb_chargingProfile.Items.Clear();

            foreach (ChargingProfile profile in _profiles)
            {
                lb_chargingProfile.Items.Add(profile.Name);
            }

            lb_chargingProfile.SelectedIndex = _profiles.Count - 1;
            tc_chargingProfile.SelectedIndex = 0;

            p_profilesEmpty.Visible = false;
        }

        /// <summary>
        /// Borra uno o varios perfiles de carga al pulsar el boton "Eliminar perfil"
        /// </summary>
        /// <param name="sender">Objeto de entrada del evento boton click</param>
        /// <param name="e">Arguemntos del evento boton click</param>
        private void b_deleteChargProfile_Click(object sender, EventArgs e)
        {
            if (lb_chargingProfile.SelectedItems.Count > 0 &&
                MetroFramework.MetroMessageBox.Show(this, Resources.warning_deleteProfile, "", MessageBoxButtons.YesNo, MessageBoxIcon.Warning) == DialogResult.Yes)
            {


                if (needSaveProfile)
                {
                    SaveCurrentProfile(currentSelectedProfile);
                }
                needSaveProfile = false;
                needSavePeriod = false;

                List<int> idxSelectedProfile = new List<int>();

                foreach (object selectedItem in lb_chargingProfile.SelectedItems)
                {
                    idxSelectedProfile.Add(lb_chargingProfile.Items.IndexOf(selectedItem));
                }
                idxSelectedProfile.Sort();
                idxSelectedProfile.Reverse();
                foreach (int id in idxSelectedProfile)
                {
                    DeleteProfile(id);
                }

                lb_chargingProfile.Items.Clear();

                foreach (ChargingProfile profile in _profiles)
                {
                    lb_chargingProfile.Items.Add(profile.Name);
                }

                if (lb_chargingProfile.Items.Count > 0)
                {
                    lb_chargingProfile.SelectedIndex = 0;
                }

                if (_profiles.Count == 0)
                {
                    p_profilesEmpty.Visible = true;
                    tc_chargingProfile.Visible = false;
                }
            }
        }



        /// <summary>
        /// Crea un periodo al pulsar el boton "Nuevo periodo"
        /// </summary>
        /// <param name="sender">Objeto de entrada del evento boton click</param>
        /// <param name="e">Arguemntos del evento boton click</param>
        private void b_addPeriod_Click(object sender, EventArgs e)
        {

            if (needSavePeriod)
            {
                SaveCurrentPeriod(currentSelectedPeriod);
            }

            if (!CreatePeriod()) return;

            lb_period.Items.Clear();

            foreach (SchedulePeriod period in _profiles[currentSelectedProfile].SchedulePeriods)
            {
                lb_period.Items.Add(period.Name);
            }

            lb_period.SelectedIndex = _profiles[currentSelectedProfile].SchedulePeriods.Count - 1;
            p_periodsEmpty.Visible = false;
        }

        /// <summary>
        /// Borra uno o varios periodos al pulsar el boton "Eliminar periodo"
        /// </summary>
        /// <param name="sender">Objeto de entrada del evento boton click</param>
        /// <param name="e">Arguemntos del evento boton click</param>
        private void b_deletePeriod_Click(object sender, EventArgs e)
        {
            if (lb_period.SelectedItems.Count > 0 &&
                MetroFramework.MetroMessageBox.Show(this, Resources.warning_deletePeriod, "", MessageBoxButtons.YesNo, MessageBoxIcon.Warning) == DialogResult.Yes)
            {


                if (needSavePeriod)
                {
                    SaveCurrentPeriod(currentSelectedPeriod);
                }
                needSavePeriod = false;

                List<int> idxSelectedPeriod = new List<int>();

                foreach (object selectedItem in lb_period.SelectedItems)
                {
                    idxSelectedPeriod.Add(lb_period.Items.IndexOf(selectedItem));
                }
                idxSelectedPeriod.Sort();
                idxSelectedPeriod.Reverse();

                foreach (int id in idxSelectedPeriod)
                {
                    DeletePeriod(id);
                }

                lb_period.Items.Clear();

                foreach (SchedulePeriod period in _profiles[currentSelectedProfile].SchedulePeriods)
                {
                    lb_period.Items.Add(period.Name);
                }

                if (lb_period.Items.Count > 0)
                {
                    lb_period.SelectedIndex = 0;
                }

                if (_profiles[currentSelectedProfile].SchedulePeriods.Count == 0)
                {
                    p_periodsEmpty.Visible = true;
                }
            }
        }

        /// <summary>
        /// Carga los datos de el perfil seleccionado al pulsar un perfil de la lista de perfiles
        /// </summary>
        /// <param name="sender">Objeto de entrada del evento seleccionar item de la lista</param>
        /// <param name="e">Arguemntos del evento seleccionar item de la lista</param>
        private void lb_chargingProfile_SelectedIndexChanged(object sender, EventArgs e)
        {
            if (needSaveProfile)
            {
                SaveCurrentProfile(currentSelectedProfile);
            }

            if (needSavePeriod)
            {
                SaveCurrentPeriod(currentSelectedPeriod);
            }
            needSaveProfile = false;
            needSavePeriod = false;

            if (lb_chargingProfile.SelectedIndices.Count > 1)
            {
                tc_chargingProfile.Visible = false;
            }
            else
            {
                if (lb_chargingProfile.SelectedIndex != -1)
                {
                    currentSelectedProfile = lb_chargingProfile.SelectedIndex;
                    LoadProfileInformation(lb_chargingProfile.SelectedIndex);
                    tc_chargingProfile.Visible = true;
                    currentSelectedPeriod = 0;

                }
            }
        }

        /// <summary>
        /// Carga los datos de el perfil seleccionado al pulsar un perfil de la lista de periodos
        /// </summary>
        /// <param name="sender">Objeto de entrada del evento seleccionar item de la lista</param>
        /// <param name="e">Arguemntos del evento seleccionar item de la lista</param>
        private void lb_period_SelectedIndexChanged(object sender, EventArgs e)
        {
            if (needSavePeriod)
            {
                SaveCurrentPeriod(currentSelectedPeriod);
            }
            needSavePeriod = false;

            if (lb_period.SelectedIndices.Count > 1)
            {
                p_period.Visible = false;
            }
            else
            {
                if (lb_period.SelectedIndex != -1)
                {
                    currentSelectedPeriod = lb_period.SelectedIndex;
                    LoadPeriodInformation(currentSelectedProfile, lb_period.SelectedIndex);
                    p_period.Visible = true;
                }
            }
        }

        /// <summary>
        /// Guarda los datos modificados al pulsar el boton "Save"
        /// </summary>
        /// <param name="sender">Objeto de entrada del evento click en el boton Save</param>
        /// <param name="e">Arguemntos del evento click en el boton Save</param>
        private void b_save_Click(object sender, EventArgs e)
        {
            if (needSaveProfile)
            {
                SaveCurrentProfile(currentSelectedProfile);
            }
            if (needSavePeriod)
            {
                SaveCurrentPeriod(currentSelectedPeriod);
            }

            DialogResult = DialogResult.OK;

            Close();
        }

        /// <summary>
        /// Cancela los datos modificados al pulsar el boton "Cancel"
        /// </summary>
        /// <param name="sender">Objeto de entrada del evento boton click Cancel</param>
        /// <param name="e">Arguemntos del evento boton click Cancel</param>
        private void b_cancel_Click(object sender, EventArgs e)
        {
            DialogResult = DialogResult.Cancel;

            Close();
        }

        #endregion

        #region Data Changes

        /// <summary>
        /// Obtiene los cambios en el perfil, por si es necesario guardarlo
        /// </summary>
        /// <param name="sender">Objeto de entrada del evento cambio de un valor en el perfil</param>
        /// <param name="e">Arguemntos del evento cambio de un valor en el perfil</param>
        private void ChangeInChargingProfile(object sender, EventArgs e)
        {
            needSaveProfile = true;
        }

        /// <summary>
        /// Obtiene los cambios en el schedule, por si es necesario guardarlo
        /// </summary>
        /// <param name="sender">Objeto de entrada del evento cambio de un valor en el schedule</param>
        /// <param name="e">Arguemntos del evento cambio de un valor en el schedule</param>
        private void ChangeInSchedule(object sender, EventArgs e)
        {
            needSaveProfile = true;
        }

        /// <summary>
        /// Obtiene los cambios en el periodo, por si es necesario guardarlo
        /// </summary>
        /// <param name="sender">Objeto de entrada del evento cambio de un valor en el periodo</param>
        /// <param name="e">Arguemntos del evento cambio de un valor en el periodo</param>
        private void ChangeInPeriod(object sender, EventArgs e)
        {
            needSavePeriod = true;
        }
        #endregion

        /// <summary>
        /// Guarda el archivo Excel incluyendo los perfiles
        /// </summary>
        /// <param name="sender">Objeto de entrada del evento click en el boton exportar</param>
        /// <param name="e">Arguemntos del evento click en el boton exportar</param>
        private void b_export_Click(object sender, EventArgs e)
        {
            if (_profiles.Count > 0)
            {
                if (needSaveProfile)
                {
                    SaveCurrentProfile(currentSelectedProfile);
                }
                if (needSavePeriod)
                {
                    SaveCurrentPeriod(currentSelectedPeriod);
                }
                using (SaveFileDialog saveFileDlg = new SaveFileDialog())
                {
                    saveFileDlg.Filter = "Excel Files|*.xlsx";
                    saveFileDlg.Title = "Save an Excel File";
                    saveFileDlg.FileName = "ChargingProfiles";
                    if (saveFileDlg.ShowDialog() == System.Windows.Forms.DialogResult.OK)
                    {
                        string path = saveFileDlg.FileName;
                        ExcelGenerator.GenerateExcel(_profiles, path);
                    }
                }
            }
        }

        /// <summary>
        /// Envia los datos de el perfil y el periodo seleccionados al pulsar el boton "Comisionado"
        /// </summary>
        /// <param name="sender">Objeto de entrada del evento click en el boton comisionado</param>
        /// <param name="e">Arguemntos del evento click en el boton comisionado</param>
        private void b_commissioning_Click(object sender, EventArgs e)
        {
            if (_mComm.Connected)
            {
                string messageNoParameter;
                if (CheckParameters(out messageNoParameter))
                {
                    if (needSaveProfile)
                    {
                        SaveCurrentProfile(currentSelectedProfile);
                    }
                    if (needSavePeriod)
                    {
                        SaveCurrentPeriod(currentSelectedPeriod);
                    }
                    using (frmCheckTable comiss = new frmCheckTable(_mComm, _profiles[currentSelectedProfile]))
                    {
                        comiss.StartPosition = FormStartPosition.CenterParent;
                        comiss.ShowDialog();
                    }
                }
                else
                {
                    MetroFramework.MetroMessageBox.Show(this, messageNoParameter, "", MessageBoxButtons.OK, MessageBoxIcon.Warning);
                }
            }
            else
            {
                MetroFramework.MetroMessageBox.Show(this, Resources.warning_comissioning, "", MessageBoxButtons.OK, MessageBoxIcon.Warning);
            }
        }

        /// <summary>
        /// Comprueba que parametros son necesarios para enviar por comisionado y avisa de que faltan si es el caso
        /// </summary>
        /// <param name="message">Mensaje de parametros que faltan</param>
        /// <returns>true si tiene todos los parametros, false si falta alguno</returns>
        private bool CheckParameters(out string message)
        {
            message = "";

            if (_profiles[currentSelectedProfile].SchedulePeriods.Count == 0)
            {
                message = Resources.warning_minParam;
                return false;
            }

            if (!_profiles[currentSelectedProfile].CheckPeriods())
            {
                message = Resources.warning_periodsIdRepeated;
                return false;
            }

            return true;
        }

        /// <summary>
        /// Comprueba que el id de perfil es unico al validar el textbox de id de perfil
        /// </summary>
        /// <param name="sender">Objeto de entrada del evento al salir del control perdiendo el foco</param>
        /// <param name="e">Arguemntos del evento al salir del control perdiendo el foco</param>
        private void nb_profileId_Validating(object sender, CancelEventArgs e)
        {
            NumericBoxEx nb = (NumericBoxEx)sender;
            int id = (int)nb.Value;
            int selectedProfile = lb_chargingProfile.SelectedIndex;


            if (_profiles.Any(x => (x.ProfileId == id) && _profiles.IndexOf(x) != selectedProfile))
            {
                MetroFramework.MetroMessageBox.Show(this, Resources.warning_uniqueProfileId, "", MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
                e.Cancel = true;
            }
        }

        /// <summary>
        /// Comprueba que el id de periodo es unico al validar el textbox de id de periodo
        /// </summary>
        /// <param name="sender">Objeto de entrada del evento al salir del control perdiendo el foco</param>
        /// <param name="e">Arguemntos del evento al salir del control perdiendo el foco</param>
        private void nb_periodId_Validating(object sender, CancelEventArgs e)
        {
            NumericBoxEx nb = (NumericBoxEx)sender;
            int id = (int)nb.Value;


            if (_profiles[currentSelectedProfile].SchedulePeriods.Any(y => (y.PeriodId == id) && (y != _profiles[currentSelectedProfile].SchedulePeriods[currentSelectedPeriod])))
            {
                MetroFramework.MetroMessageBox.Show(this, Resources.warning_uniquePeriodId, "", MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
                e.Cancel = true;
            }
        }

        /// <summary>
        /// Comprueba que el nombre de perfil es unico al validar el textbox de nombre de perfil
        /// </summary>
        /// <param name="sender">Objeto de entrada del evento al salir del control perdiendo el foco</param>
        /// <param name="e">Arguemntos del evento al salir del control perdiendo el foco</param>
        private void tb_profileDesc_Validating(object sender, CancelEventArgs e)
        {
            string profileName = tb_profileDesc.Text;
            int selectedProfile = lb_chargingProfile.SelectedIndex;

            foreach(ChargingProfile profile in _profiles)
            {
                if (profile.Name == profileName && _profiles.IndexOf(profile) != selectedProfile)
                {
                    MetroFramework.MetroMessageBox.Show(this, Resources.warning_uniqueProfileId, "", MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
                    e.Cancel = true;
                    return;
                }
            }
        }

        /// <summary>
        /// Comprueba que el nombre de periodo es unico al validar el textbox de nombre de periodo
        /// </summary>
        /// <param name="sender">Objeto de entrada del evento al salir del control perdiendo el foco</param>
        /// <param name="e">Arguemntos del evento al salir del control perdiendo el foco</param>
        private void tb_periodDesc_Validating(object sender, CancelEventArgs e)
        {
            JalvirixTextBox itb = (JalvirixTextBox)sender;
            string periodName = itb.Text;
            int selectedPeriod = lb_period.SelectedIndex;


            if (_profiles.Any(x => x.SchedulePeriods.Any(y => (y.Name == periodName) && (x.SchedulePeriods.IndexOf(y) != selectedPeriod))))
            {
                MetroFramework.MetroMessageBox.Show(this, Resources.warning_uniquePeriodId, "", MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
                e.Cancel = true;
            }
        }

        /// <summary>
        /// Establece el nombre de perfil en la lista de perfiles una vez que se valida
        /// </summary>
        /// <param name="sender">Objeto de entrada del evento al salir del control perdiendo el foco</param>
        /// <param name="e">Arguemntos del evento al salir del control perdiendo el foco</param>
        private void tb_profileDesc_Validated(object sender, EventArgs e)
        {
            needSaveProfile = true;
            string profileName = ((JalvirixTextBox)sender).Text;
            int selectedProfile = lb_chargingProfile.SelectedIndex;

            lb_chargingProfile.Items[selectedProfile] = profileName;
        }

        /// <summary>
        /// Establece el nombre de periodo en la lista de periodos una vez que se valida
        /// </summary>
        /// <param name="sender">Objeto de entrada del evento al salir del control perdiendo el foco</param>
        /// <param name="e">Arguemntos del evento al salir del control perdiendo el foco</param>
        private void tb_periodDesc_Validated(object sender, EventArgs e)
        {
            needSavePeriod = true;
            string periodName = ((JalvirixTextBox)sender).Text;
            int selectedPeriod = lb_period.SelectedIndex;

            lb_period.Items[selectedPeriod] = periodName;
        }

        #region Windows Form Designer generated code

        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(frmChargingProfile));
            this.tt_chargProfile = new MetroFramework.Components.MetroToolTip();
            this.p_smartCharging = new TransparentPanel();
            this.b_cancel = new JalvirixButton();
            this.b_export = new JalvirixButton();
            this.tc_chargingProfile = new System.Windows.Forms.TabControl();
            this.tabPage1 = new System.Windows.Forms.TabPage();
            this.tb_profileDesc = new JalvirixTextBox();
            this.jalvirixLabel18 = new JalvirixLabel();
            this.adp_validTo = new System.Windows.Forms.DateTimePicker();
            this.adp_validFrom = new System.Windows.Forms.DateTimePicker();
            this.b_commissioning = new JalvirixButton();
            this.cb_recurrKind = new ComboBoxEx();
            this.cb_profileKind = new ComboBoxEx();
            this.cb_profilePurpose = new ComboBoxEx();
            this.nb_stackLvl = new NumericBoxEx();
            this.nb_transId = new NumericBoxEx();
            this.nb_profileId = new NumericBoxEx();
            this.jalvirixLabel9 = new JalvirixLabel();
            this.jalvirixLabel8 = new JalvirixLabel();
            this.jalvirixLabel7 = new JalvirixLabel();
            this.jalvirixLabel6 = new JalvirixLabel();
            this.jalvirixLabel5 = new JalvirixLabel();
            this.jalvirixLabel4 = new JalvirixLabel();
            this.jalvirixLabel3 = new JalvirixLabel();
            this.jalvirixLabel2 = new JalvirixLabel();
            this.tabPage2 = new System.Windows.Forms.TabPage();
            this.jalvirixLabel21 = new JalvirixLabel();
            this.adp_startSchedule = new System.Windows.Forms.DateTimePicker();
            this.nb_minChargRate = new NumericBoxEx();
            this.cb_chargRateUnit = new ComboBoxEx();
            this.nb_duration = new NumericBoxEx();
            this.jalvirixLabel11 = new JalvirixLabel();
            this.jalvirixLabel12 = new JalvirixLabel();
            this.jalvirixLabel13 = new JalvirixLabel();
            this.jalvirixLabel14 = new JalvirixLabel();
            this.tabPage3 = new System.Windows.Forms.TabPage();
            this.p_periodsEmpty = new CustomPanel();
            this.jalvirixLabel10 = new JalvirixLabel();
            this.b_deletePeriod = new JalvirixButton();
            this.lb_period = new System.Windows.Forms.ListBox();
            this.b_addPeriod = new JalvirixButton();
            this.p_period = new System.Windows.Forms.Panel();
            this.tb_periodDesc = new JalvirixTextBox();
            this.jalvirixLabel20 = new JalvirixLabel();
            this.nb_limit = new NumericBoxEx();
            this.nb_numPhases = new NumericBoxEx();
            this.nb_startPeriod = new NumericBoxEx();
            this.nb_periodId = new NumericBoxEx();
            this.jalvirixLabel26 = new JalvirixLabel();
            this.jalvirixLabel25 = new JalvirixLabel();
            this.jalvirixLabel17 = new JalvirixLabel();
            this.jalvirixLabel19 = new JalvirixLabel();
            this.jalvirixLabel16 = new JalvirixLabel();
            this.jalvirixLabel15 = new JalvirixLabel();
            this.b_save = new JalvirixButton();
            this.jalvirixLabel1 = new JalvirixLabel();
            this.b_deleteChargProfile = new JalvirixButton();
            this.b_addChargProfile = new JalvirixButton();
            this.lb_chargingProfile = new System.Windows.Forms.ListBox();
            this.p_profilesEmpty = new CustomPanel();
            this.label35 = new JalvirixLabel();
            this.p_smartCharging.SuspendLayout();
            this.tc_chargingProfile.SuspendLayout();
            this.tabPage1.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.nb_stackLvl)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.nb_transId)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.nb_profileId)).BeginInit();
            this.tabPage2.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.nb_minChargRate)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.nb_duration)).BeginInit();
            this.tabPage3.SuspendLayout();
            this.p_periodsEmpty.SuspendLayout();
            this.p_period.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.nb_limit)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.nb_numPhases)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.nb_startPeriod)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.nb_periodId)).BeginInit();
            this.p_profilesEmpty.SuspendLayout();
            this.SuspendLayout();
            // 
            // tt_chargProfile
            // 
            this.tt_chargProfile.Style = MetroFramework.MetroColorStyle.Teal;
            this.tt_chargProfile.StyleManager = null;
            this.tt_chargProfile.Theme = MetroFramework.MetroThemeStyle.Light;
            // 
            // p_smartCharging
            // 
            resources.ApplyResources(this.p_smartCharging, "p_smartCharging");
            this.p_smartCharging.Controls.Add(this.b_cancel);
            this.p_smartCharging.Controls.Add(this.b_export);
            this.p_smartCharging.Controls.Add(this.tc_chargingProfile);
            this.p_smartCharging.Controls.Add(this.b_save);
            this.p_smartCharging.Controls.Add(this.jalvirixLabel1);
            this.p_smartCharging.Controls.Add(this.b_deleteChargProfile);
            this.p_smartCharging.Controls.Add(this.b_addChargProfile);
            this.p_smartCharging.Controls.Add(this.lb_chargingProfile);
            this.p_smartCharging.Controls.Add(this.p_profilesEmpty);
            this.p_smartCharging.Name = "p_smartCharging";
            // 
            // b_cancel
            // 
            resources.ApplyResources(this.b_cancel, "b_cancel");
            this.b_cancel.JalvirixStyle = JalvirixButtonStyle.OEM;
            this.b_cancel.Name = "b_cancel";
            this.b_cancel.Click += new System.EventHandler(this.b_cancel_Click);
            // 
            // b_export
            // 
            resources.ApplyResources(this.b_export, "b_export");
            this.b_export.JalvirixStyle = JalvirixButtonStyle.OEM;
            this.b_export.Name = "b_export";
            this.b_export.UseVisualStyleBackColor = true;
            this.b_export.Click += new System.EventHandler(this.b_export_Click);
            // 
            // tc_chargingProfile
            // 
            this.tc_chargingProfile.Controls.Add(this.tabPage1);
            this.tc_chargingProfile.Controls.Add(this.tabPage2);
            this.tc_chargingProfile.Controls.Add(this.tabPage3);
            resources.ApplyResources(this.tc_chargingProfile, "tc_chargingProfile");
            this.tc_chargingProfile.Name = "tc_chargingProfile";
            this.tc_chargingProfile.SelectedIndex = 0;
            // 
            // tabPage1
            // 
            this.tabPage1.Controls.Add(this.tb_profileDesc);
            this.tabPage1.Controls.Add(this.jalvirixLabel18);
            this.tabPage1.Controls.Add(this.adp_validTo);
            this.tabPage1.Controls.Add(this.adp_validFrom);
            this.tabPage1.Controls.Add(this.b_commissioning);
            this.tabPage1.Controls.Add(this.cb_recurrKind);
            this.tabPage1.Controls.Add(this.cb_profileKind);
            this.tabPage1.Controls.Add(this.cb_profilePurpose);
            this.tabPage1.Controls.Add(this.nb_stackLvl);
            this.tabPage1.Controls.Add(this.nb_transId);
            this.tabPage1.Controls.Add(this.nb_profileId);
            this.tabPage1.Controls.Add(this.jalvirixLabel9);
            this.tabPage1.Controls.Add(this.jalvirixLabel8);
            this.tabPage1.Controls.Add(this.jalvirixLabel7);
            this.tabPage1.Controls.Add(this.jalvirixLabel6);
            this.tabPage1.Controls.Add(this.jalvirixLabel5);
            this.tabPage1.Controls.Add(this.jalvirixLabel4);
            this.tabPage1.Controls.Add(this.jalvirixLabel3);
            this.tabPage1.Controls.Add(this.jalvirixLabel2);
            resources.ApplyResources(this.tabPage1, "tabPage1");
            this.tabPage1.Name = "tabPage1";
            this.tabPage1.UseVisualStyleBackColor = true;
            // 
            // tb_profileDesc
            // 
            resources.ApplyResources(this.tb_profileDesc, "tb_profileDesc");
            this.tb_profileDesc.ForeColor = System.Drawing.Color.FromArgb(0, 0, 0);
            this.tb_profileDesc.JalvirixStyle = JalvirixTextBoxStyle.OEM;
            this.tb_profileDesc.Name = "tb_profileDesc";
            this.tb_profileDesc.Validating += new System.ComponentModel.CancelEventHandler(this.tb_profileDesc_Validating);
            this.tb_profileDesc.Validated += new System.EventHandler(this.tb_profileDesc_Validated);
            // 
            // jalvirixLabel18
            // 
            resources.ApplyResources(this.jalvirixLabel18, "jalvirixLabel18");
            this.jalvirixLabel18.ForeColor = System.Drawing.Color.Black;
            this.jalvirixLabel18.JalvirixStyle = JalvirixLabelStyle.Small;
            this.jalvirixLabel18.Name = "jalvirixLabel18";
            // 
            // adp_validTo
            // 
            resources.ApplyResources(this.adp_validTo, "adp_validTo");
            this.adp_validTo.Format = System.Windows.Forms.DateTimePickerFormat.Custom;
            this.adp_validTo.Name = "adp_validTo";
            this.adp_validTo.ValueChanged += new System.EventHandler(this.ChangeInChargingProfile);
            // 
            // adp_validFrom
            // 
            resources.ApplyResources(this.adp_validFrom, "adp_validFrom");
            this.adp_validFrom.Format = System.Windows.Forms.DateTimePickerFormat.Custom;
            this.adp_validFrom.Name = "adp_validFrom";
            this.adp_validFrom.ValueChanged += new System.EventHandler(this.ChangeInChargingProfile);
            // 
            // b_commissioning
            // 
            resources.ApplyResources(this.b_commissioning, "b_commissioning");
            this.b_commissioning.JalvirixStyle = JalvirixButtonStyle.OEM;
            this.b_commissioning.Name = "b_commissioning";
            this.b_commissioning.UseVisualStyleBackColor = true;
            this.b_commissioning.Click += new System.EventHandler(this.b_commissioning_Click);
            // 
            // cb_recurrKind
            // 
            this.cb_recurrKind.BackColor = System.Drawing.Color.White;
            this.cb_recurrKind.DrawMode = System.Windows.Forms.DrawMode.OwnerDrawFixed;
            this.cb_recurrKind.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            resources.ApplyResources(this.cb_recurrKind, "cb_recurrKind");
            this.cb_recurrKind.FormattingEnabled = true;
            this.cb_recurrKind.GreyedBackColor = false;
            this.cb_recurrKind.Highlighted = false;
            this.cb_recurrKind.Items.AddRange(new object[] {
            resources.GetString("cb_recurrKind.Items"),
            resources.GetString("cb_recurrKind.Items1")});
            this.cb_recurrKind.Name = "cb_recurrKind";
            this.cb_recurrKind.SelectedIndexChanged += new System.EventHandler(this.ChangeInChargingProfile);
            // 
            // cb_profileKind
            // 
            this.cb_profileKind.BackColor = System.Drawing.Color.White;
            this.cb_profileKind.DrawMode = System.Windows.Forms.DrawMode.OwnerDrawFixed;
            this.cb_profileKind.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            resources.ApplyResources(this.cb_profileKind, "cb_profileKind");
            this.cb_profileKind.FormattingEnabled = true;
            this.cb_profileKind.GreyedBackColor = false;
            this.cb_profileKind.Highlighted = false;
            this.cb_profileKind.Items.AddRange(new object[] {
            resources.GetString("cb_profileKind.Items"),
            resources.GetString("cb_profileKind.Items1"),
            resources.GetString("cb_profileKind.Items2")});
            this.cb_profileKind.Name = "cb_profileKind";
            this.cb_profileKind.SelectedIndexChanged += new System.EventHandler(this.ChangeInChargingProfile);
            // 
            // cb_profilePurpose
            // 
            this.cb_profilePurpose.BackColor = System.Drawing.Color.White;
            this.cb_profilePurpose.DrawMode = System.Windows.Forms.DrawMode.OwnerDrawFixed;
            this.cb_profilePurpose.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            resources.ApplyResources(this.cb_profilePurpose, "cb_profilePurpose");
            this.cb_profilePurpose.FormattingEnabled = true;
            this.cb_profilePurpose.GreyedBackColor = false;
            this.cb_profilePurpose.Highlighted = false;
            this.cb_profilePurpose.Items.AddRange(new object[] {
            resources.GetString("cb_profilePurpose.Items"),
            resources.GetString("cb_profilePurpose.Items1"),
            resources.GetString("cb_profilePurpose.Items2")});
            this.cb_profilePurpose.Name = "cb_profilePurpose";
            this.cb_profilePurpose.SelectedIndexChanged += new System.EventHandler(this.ChangeInChargingProfile);
            // 
            // nb_stackLvl
            // 
            resources.ApplyResources(this.nb_stackLvl, "nb_stackLvl");
            this.nb_stackLvl.JalvirixStyle = JalvirixNumericBoxStyle.OEM;
            this.nb_stackLvl.Maximum = new decimal(new int[] {
            65535,
            0,
            0,
            0});
            this.nb_stackLvl.Name = "nb_stackLvl";
            this.nb_stackLvl.ValueChanged += new System.EventHandler(this.ChangeInChargingProfile);
            // 
            // nb_transId
            // 
            resources.ApplyResources(this.nb_transId, "nb_transId");
            this.nb_transId.JalvirixStyle = JalvirixNumericBoxStyle.OEM;
            this.nb_transId.Maximum = new decimal(new int[] {
            65535,
            0,
            0,
            0});
            this.nb_transId.Name = "nb_transId";
            this.nb_transId.ValueChanged += new System.EventHandler(this.ChangeInChargingProfile);
            // 
            // nb_profileId
            // 
            resources.ApplyResources(this.nb_profileId, "nb_profileId");
            this.nb_profileId.JalvirixStyle = JalvirixNumericBoxStyle.OEM;
            this.nb_profileId.Maximum = new decimal(new int[] {
            65535,
            0,
            0,
            0});
            this.nb_profileId.Name = "nb_profileId";
            this.nb_profileId.Validating += new System.ComponentModel.CancelEventHandler(this.nb_profileId_Validating);
            this.nb_profileId.Validated += new System.EventHandler(this.ChangeInChargingProfile);
            // 
            // jalvirixLabel9
            // 
            resources.ApplyResources(this.jalvirixLabel9, "jalvirixLabel9");
            this.jalvirixLabel9.ForeColor = System.Drawing.Color.Black;
            this.jalvirixLabel9.JalvirixStyle = JalvirixLabelStyle.Small;
            this.jalvirixLabel9.Name = "jalvirixLabel9";
            // 
            // jalvirixLabel8
            // 
            resources.ApplyResources(this.jalvirixLabel8, "jalvirixLabel8");
            this.jalvirixLabel8.ForeColor = System.Drawing.Color.Black;
            this.jalvirixLabel8.JalvirixStyle = JalvirixLabelStyle.Small;
            this.jalvirixLabel8.Name = "jalvirixLabel8";
            // 
            // jalvirixLabel7
            // 
            resources.ApplyResources(this.jalvirixLabel7, "jalvirixLabel7");
            this.jalvirixLabel7.ForeColor = System.Drawing.Color.Black;
            this.jalvirixLabel7.JalvirixStyle = JalvirixLabelStyle.Small;
            this.jalvirixLabel7.Name = "jalvirixLabel7";
            // 
            // jalvirixLabel6
            // 
            resources.ApplyResources(this.jalvirixLabel6, "jalvirixLabel6");
            this.jalvirixLabel6.ForeColor = System.Drawing.Color.Black;
            this.jalvirixLabel6.JalvirixStyle = JalvirixLabelStyle.Small;
            this.jalvirixLabel6.Name = "jalvirixLabel6";
            // 
            // jalvirixLabel5
            // 
            resources.ApplyResources(this.jalvirixLabel5, "jalvirixLabel5");
            this.jalvirixLabel5.ForeColor = System.Drawing.Color.Black;
            this.jalvirixLabel5.JalvirixStyle = JalvirixLabelStyle.Small;
            this.jalvirixLabel5.Name = "jalvirixLabel5";
            // 
            // jalvirixLabel4
            // 
            resources.ApplyResources(this.jalvirixLabel4, "jalvirixLabel4");
            this.jalvirixLabel4.ForeColor = System.Drawing.Color.Black;
            this.jalvirixLabel4.JalvirixStyle = JalvirixLabelStyle.Small;
            this.jalvirixLabel4.Name = "jalvirixLabel4";
            // 
            // jalvirixLabel3
            // 
            resources.ApplyResources(this.jalvirixLabel3, "jalvirixLabel3");
            this.jalvirixLabel3.ForeColor = System.Drawing.Color.Black;
            this.jalvirixLabel3.JalvirixStyle = JalvirixLabelStyle.Small;
            this.jalvirixLabel3.Name = "jalvirixLabel3";
            // 
            // jalvirixLabel2
            // 
            resources.ApplyResources(this.jalvirixLabel2, "jalvirixLabel2");
            this.jalvirixLabel2.ForeColor = System.Drawing.Color.Black;
            this.jalvirixLabel2.JalvirixStyle = JalvirixLabelStyle.Small;
            this.jalvirixLabel2.Name = "jalvirixLabel2";
            // 
            // tabPage2
            // 
            this.tabPage2.Controls.Add(this.jalvirixLabel21);
            this.tabPage2.Controls.Add(this.adp_startSchedule);
            this.tabPage2.Controls.Add(this.nb_minChargRate);
            this.tabPage2.Controls.Add(this.cb_chargRateUnit);
            this.tabPage2.Controls.Add(this.nb_duration);
            this.tabPage2.Controls.Add(this.jalvirixLabel11);
            this.tabPage2.Controls.Add(this.jalvirixLabel12);
            this.tabPage2.Controls.Add(this.jalvirixLabel13);
            this.tabPage2.Controls.Add(this.jalvirixLabel14);
            resources.ApplyResources(this.tabPage2, "tabPage2");
            this.tabPage2.Name = "tabPage2";
            this.tabPage2.UseVisualStyleBackColor = true;
            // 
            // jalvirixLabel21
            // 
            resources.ApplyResources(this.jalvirixLabel21, "jalvirixLabel21");
            this.jalvirixLabel21.ForeColor = System.Drawing.Color.Black;
            this.jalvirixLabel21.JalvirixStyle = JalvirixLabelStyle.Small;
            this.jalvirixLabel21.Name = "jalvirixLabel21";
            // 
            // adp_startSchedule
            // 
            resources.ApplyResources(this.adp_startSchedule, "adp_startSchedule");
            this.adp_startSchedule.Format = System.Windows.Forms.DateTimePickerFormat.Custom;
            this.adp_startSchedule.Name = "adp_startSchedule";
            this.adp_startSchedule.ValueChanged += new System.EventHandler(this.ChangeInSchedule);
            // 
            // nb_minChargRate
            // 
            resources.ApplyResources(this.nb_minChargRate, "nb_minChargRate");
            this.nb_minChargRate.JalvirixStyle = JalvirixNumericBoxStyle.OEM;
            this.nb_minChargRate.Maximum = new decimal(new int[] {
            65535,
            0,
            0,
            0});
            this.nb_minChargRate.Name = "nb_minChargRate";
            this.nb_minChargRate.ValueChanged += new System.EventHandler(this.ChangeInSchedule);
            // 
            // cb_chargRateUnit
            // 
            this.cb_chargRateUnit.BackColor = System.Drawing.Color.White;
            this.cb_chargRateUnit.DrawMode = System.Windows.Forms.DrawMode.OwnerDrawFixed;
            this.cb_chargRateUnit.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            resources.ApplyResources(this.cb_chargRateUnit, "cb_chargRateUnit");
            this.cb_chargRateUnit.FormattingEnabled = true;
            this.cb_chargRateUnit.GreyedBackColor = false;
            this.cb_chargRateUnit.Highlighted = false;
            this.cb_chargRateUnit.Items.AddRange(new object[] {
            resources.GetString("cb_chargRateUnit.Items"),
            resources.GetString("cb_chargRateUnit.Items1")});
            this.cb_chargRateUnit.Name = "cb_chargRateUnit";
            this.cb_chargRateUnit.SelectedIndexChanged += new System.EventHandler(this.ChangeInSchedule);
            // 
            // nb_duration
            // 
            resources.ApplyResources(this.nb_duration, "nb_duration");
            this.nb_duration.JalvirixStyle = JalvirixNumericBoxStyle.OEM;
            this.nb_duration.Maximum = new decimal(new int[] {
            86400,
            0,
            0,
            0});
            this.nb_duration.Name = "nb_duration";
            this.nb_duration.ValueChanged += new System.EventHandler(this.ChangeInSchedule);
            // 
            // jalvirixLabel11
            // 
            resources.ApplyResources(this.jalvirixLabel11, "jalvirixLabel11");
            this.jalvirixLabel11.ForeColor = System.Drawing.Color.Black;
            this.jalvirixLabel11.JalvirixStyle = JalvirixLabelStyle.Small;
            this.jalvirixLabel11.Name = "jalvirixLabel11";
            // 
            // jalvirixLabel12
            // 
            resources.ApplyResources(this.jalvirixLabel12, "jalvirixLabel12");
            this.jalvirixLabel12.ForeColor = System.Drawing.Color.Black;
            this.jalvirixLabel12.JalvirixStyle = JalvirixLabelStyle.Small;
            this.jalvirixLabel12.Name = "jalvirixLabel12";
            // 
            // jalvirixLabel13
            // 
            resources.ApplyResources(this.jalvirixLabel13, "jalvirixLabel13");
            this.jalvirixLabel13.ForeColor = System.Drawing.Color.Black;
            this.jalvirixLabel13.JalvirixStyle = JalvirixLabelStyle.Small;
            this.jalvirixLabel13.Name = "jalvirixLabel13";
            // 
            // jalvirixLabel14
            // 
            resources.ApplyResources(this.jalvirixLabel14, "jalvirixLabel14");
            this.jalvirixLabel14.ForeColor = System.Drawing.Color.Black;
            this.jalvirixLabel14.JalvirixStyle = JalvirixLabelStyle.Small;
            this.jalvirixLabel14.Name = "jalvirixLabel14";
            // 
            // tabPage3
            // 
            this.tabPage3.Controls.Add(this.p_periodsEmpty);
            this.tabPage3.Controls.Add(this.b_deletePeriod);
            this.tabPage3.Controls.Add(this.lb_period);
            this.tabPage3.Controls.Add(this.b_addPeriod);
            this.tabPage3.Controls.Add(this.p_period);
            resources.ApplyResources(this.tabPage3, "tabPage3");
            this.tabPage3.Name = "tabPage3";
            this.tabPage3.UseVisualStyleBackColor = true;
            // 
            // p_periodsEmpty
            // 
            this.p_periodsEmpty.BorderColor = System.Drawing.Color.Transparent;
            this.p_periodsEmpty.Controls.Add(this.jalvirixLabel10);
            resources.ApplyResources(this.p_periodsEmpty, "p_periodsEmpty");
            this.p_periodsEmpty.Name = "p_periodsEmpty";
            // 
            // jalvirixLabel10
            // 
            resources.ApplyResources(this.jalvirixLabel10, "jalvirixLabel10");
            this.jalvirixLabel10.ForeColor = System.Drawing.Color.Black;
            this.jalvirixLabel10.JalvirixStyle = JalvirixLabelStyle.Small;
            this.jalvirixLabel10.Name = "jalvirixLabel10";
            // 
            // b_deletePeriod
            // 
            resources.ApplyResources(this.b_deletePeriod, "b_deletePeriod");
            this.b_deletePeriod.JalvirixStyle = JalvirixButtonStyle.OEM;
            this.b_deletePeriod.Name = "b_deletePeriod";
            this.b_deletePeriod.UseVisualStyleBackColor = true;
            this.b_deletePeriod.Click += new System.EventHandler(this.b_deletePeriod_Click);
            // 
            // lb_period
            // 
            this.lb_period.FormattingEnabled = true;
            resources.ApplyResources(this.lb_period, "lb_period");
            this.lb_period.Name = "lb_period";
            this.lb_period.SelectionMode = System.Windows.Forms.SelectionMode.MultiExtended;
            this.lb_period.SelectedIndexChanged += new System.EventHandler(this.lb_period_SelectedIndexChanged);
            // 
            // b_addPeriod
            // 
            resources.ApplyResources(this.b_addPeriod, "b_addPeriod");
            this.b_addPeriod.JalvirixStyle = JalvirixButtonStyle.OEM;
            this.b_addPeriod.Name = "b_addPeriod";
            this.b_addPeriod.UseVisualStyleBackColor = true;
            this.b_addPeriod.Click += new System.EventHandler(this.b_addPeriod_Click);
            // 
            // p_period
            // 
            this.p_period.Controls.Add(this.tb_periodDesc);
            this.p_period.Controls.Add(this.jalvirixLabel20);
            this.p_period.Controls.Add(this.nb_limit);
            this.p_period.Controls.Add(this.nb_numPhases);
            this.p_period.Controls.Add(this.nb_startPeriod);
            this.p_period.Controls.Add(this.nb_periodId);
            this.p_period.Controls.Add(this.jalvirixLabel26);
            this.p_period.Controls.Add(this.jalvirixLabel25);
            this.p_period.Controls.Add(this.jalvirixLabel17);
            this.p_period.Controls.Add(this.jalvirixLabel19);
            this.p_period.Controls.Add(this.jalvirixLabel16);
            this.p_period.Controls.Add(this.jalvirixLabel15);
            resources.ApplyResources(this.p_period, "p_period");
            this.p_period.Name = "p_period";
            // 
            // tb_periodDesc
            // 
            resources.ApplyResources(this.tb_periodDesc, "tb_periodDesc");
            this.tb_periodDesc.ForeColor = System.Drawing.Color.FromArgb(0, 0, 0);
            this.tb_periodDesc.JalvirixStyle = JalvirixTextBoxStyle.OEM;
            this.tb_periodDesc.Name = "tb_periodDesc";
            this.tb_periodDesc.Validating += new System.ComponentModel.CancelEventHandler(this.tb_periodDesc_Validating);
            this.tb_periodDesc.Validated += new System.EventHandler(this.tb_periodDesc_Validated);
            // 
            // jalvirixLabel20
            // 
            resources.ApplyResources(this.jalvirixLabel20, "jalvirixLabel20");
            this.jalvirixLabel20.ForeColor = System.Drawing.Color.Black;
            this.jalvirixLabel20.JalvirixStyle = JalvirixLabelStyle.Small;
            this.jalvirixLabel20.Name = "jalvirixLabel20";
            // 
            // nb_limit
            // 
            resources.ApplyResources(this.nb_limit, "nb_limit");
            this.nb_limit.JalvirixStyle = JalvirixNumericBoxStyle.OEM;
            this.nb_limit.Maximum = new decimal(new int[] {
            86400,
            0,
            0,
            0});
            this.nb_limit.Name = "nb_limit";
            this.nb_limit.ValueChanged += new System.EventHandler(this.ChangeInPeriod);
            // 
            // nb_numPhases
            // 
            resources.ApplyResources(this.nb_numPhases, "nb_numPhases");
            this.nb_numPhases.JalvirixStyle = JalvirixNumericBoxStyle.OEM;
            this.nb_numPhases.Maximum = new decimal(new int[] {
            3,
            0,
            0,
            0});
            this.nb_numPhases.Minimum = new decimal(new int[] {
            1,
            0,
            0,
            0});
            this.nb_numPhases.Name = "nb_numPhases";
            this.nb_numPhases.Value = new decimal(new int[] {
            3,
            0,
            0,
            0});
            this.nb_numPhases.ValueChanged += new System.EventHandler(this.ChangeInPeriod);
            // 
            // nb_startPeriod
            // 
            resources.ApplyResources(this.nb_startPeriod, "nb_startPeriod");
            this.nb_startPeriod.JalvirixStyle = JalvirixNumericBoxStyle.OEM;
            this.nb_startPeriod.Maximum = new decimal(new int[] {
            86400,
            0,
            0,
            0});
            this.nb_startPeriod.Name = "nb_startPeriod";
            this.nb_startPeriod.ValueChanged += new System.EventHandler(this.ChangeInPeriod);
            // 
            // nb_periodId
            // 
            resources.ApplyResources(this.nb_periodId, "nb_periodId");
            this.nb_periodId.JalvirixStyle = JalvirixNumericBoxStyle.OEM;
            this.nb_periodId.Maximum = new decimal(new int[] {
            65535,
            0,
            0,
            0});
            this.nb_periodId.Name = "nb_periodId";
            this.nb_periodId.Validating += new System.ComponentModel.CancelEventHandler(this.nb_periodId_Validating);
            this.nb_periodId.Validated += new System.EventHandler(this.ChangeInPeriod);
            // 
            // jalvirixLabel26
            // 
            resources.ApplyResources(this.jalvirixLabel26, "jalvirixLabel26");
            this.jalvirixLabel26.ForeColor = System.Drawing.Color.Black;
            this.jalvirixLabel26.JalvirixStyle = JalvirixLabelStyle.Small;
            this.jalvirixLabel26.Name = "jalvirixLabel26";
            // 
            // jalvirixLabel25
            // 
            resources.ApplyResources(this.jalvirixLabel25, "jalvirixLabel25");
            this.jalvirixLabel25.ForeColor = System.Drawing.Color.Black;
            this.jalvirixLabel25.JalvirixStyle = JalvirixLabelStyle.Small;
            this.jalvirixLabel25.Name = "jalvirixLabel25";
            // 
            // jalvirixLabel17
            // 
            resources.ApplyResources(this.jalvirixLabel17, "jalvirixLabel17");
            this.jalvirixLabel17.ForeColor = System.Drawing.Color.Black;
            this.jalvirixLabel17.JalvirixStyle = JalvirixLabelStyle.Small;
            this.jalvirixLabel17.Name = "jalvirixLabel17";
            // 
            // jalvirixLabel19
            // 
            resources.ApplyResources(this.jalvirixLabel19, "jalvirixLabel19");
            this.jalvirixLabel19.ForeColor = System.Drawing.Color.Black;
            this.jalvirixLabel19.JalvirixStyle = JalvirixLabelStyle.Small;
            this.jalvirixLabel19.Name = "jalvirixLabel19";
            // 
            // jalvirixLabel16
            // 
            resources.ApplyResources(this.jalvirixLabel16, "jalvirixLabel16");
            this.jalvirixLabel16.ForeColor = System.Drawing.Color.Black;
            this.jalvirixLabel16.JalvirixStyle = JalvirixLabelStyle.Small;
            this.jalvirixLabel16.Name = "jalvirixLabel16";
            // 
            // jalvirixLabel15
            // 
            resources.ApplyResources(this.jalvirixLabel15, "jalvirixLabel15");
            this.jalvirixLabel15.ForeColor = System.Drawing.Color.Black;
            this.jalvirixLabel15.JalvirixStyle = JalvirixLabelStyle.Small;
            this.jalvirixLabel15.Name = "jalvirixLabel15";
            // 
            // b_save
            // 
            resources.ApplyResources(this.b_save, "b_save");
            this.b_save.JalvirixStyle = JalvirixButtonStyle.OEM;
            this.b_save.Name = "b_save";
            this.b_save.Click += new System.EventHandler(this.b_save_Click);
            // 
            // jalvirixLabel1
            // 
            resources.ApplyResources(this.jalvirixLabel1, "jalvirixLabel1");
            this.jalvirixLabel1.ForeColor = System.Drawing.Color.Black;
            this.jalvirixLabel1.JalvirixStyle = JalvirixLabelStyle.Small;
            this.jalvirixLabel1.Name = "jalvirixLabel1";
            // 
            // b_deleteChargProfile
            // 
            resources.ApplyResources(this.b_deleteChargProfile, "b_deleteChargProfile");
            this.b_deleteChargProfile.JalvirixStyle = JalvirixButtonStyle.OEM;
            this.b_deleteChargProfile.Name = "b_deleteChargProfile";
            this.b_deleteChargProfile.UseVisualStyleBackColor = true;
            this.b_deleteChargProfile.Click += new System.EventHandler(this.b_deleteChargProfile_Click);
            // 
            // b_addChargProfile
            // 
            resources.ApplyResources(this.b_addChargProfile, "b_addChargProfile");
            this.b_addChargProfile.JalvirixStyle = JalvirixButtonStyle.OEM;
            this.b_addChargProfile.Name = "b_addChargProfile";
            this.b_addChargProfile.UseVisualStyleBackColor = true;
            this.b_addChargProfile.Click += new System.EventHandler(this.b_addChargProfile_Click);
            // 
            // lb_chargingProfile
            // 
            this.lb_chargingProfile.FormattingEnabled = true;
            resources.ApplyResources(this.lb_chargingProfile, "lb_chargingProfile");
            this.lb_chargingProfile.Name = "lb_chargingProfile";
            this.lb_chargingProfile.SelectionMode = System.Windows.Forms.SelectionMode.MultiExtended;
            this.lb_chargingProfile.SelectedIndexChanged += new System.EventHandler(this.lb_chargingProfile_SelectedIndexChanged);
            // 
            // p_profilesEmpty
            // 
            this.p_profilesEmpty.BorderColor = System.Drawing.Color.Transparent;
            this.p_profilesEmpty.Controls.Add(this.label35);
            resources.ApplyResources(this.p_profilesEmpty, "p_profilesEmpty");
            this.p_profilesEmpty.Name = "p_profilesEmpty";
            // 
            // label35
            // 
            resources.ApplyResources(this.label35, "label35");
            this.label35.ForeColor = System.Drawing.Color.Black;
            this.label35.JalvirixStyle = JalvirixLabelStyle.Small;
            this.label35.Name = "label35";
            // 
            // frmChargingProfile
            // 
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.None;
            resources.ApplyResources(this, "$this");
            this.Controls.Add(this.p_smartCharging);
            this.KeyPreview = true;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "frmChargingProfile";
            this.Resizable = false;
            this.ShadowType = MetroFramework.Forms.MetroFormShadowType.AeroShadow;
            this.ShowInTaskbar = false;
            this.Load += new System.EventHandler(this.frmChargingProfile_Load);
            this.p_smartCharging.ResumeLayout(false);
            this.p_smartCharging.PerformLayout();
            this.tc_chargingProfile.ResumeLayout(false);
            this.tabPage1.ResumeLayout(false);
            this.tabPage1.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.nb_stackLvl)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.nb_transId)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.nb_profileId)).EndInit();
            this.tabPage2.ResumeLayout(false);
            this.tabPage2.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.nb_minChargRate)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.nb_duration)).EndInit();
            this.tabPage3.ResumeLayout(false);
            this.p_periodsEmpty.ResumeLayout(false);
            this.p_periodsEmpty.PerformLayout();
            this.p_period.ResumeLayout(false);
            this.p_period.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.nb_limit)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.nb_numPhases)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.nb_startPeriod)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.nb_periodId)).EndInit();
            this.p_profilesEmpty.ResumeLayout(false);
            this.p_profilesEmpty.PerformLayout();
            this.ResumeLayout(false);

        }

        #endregion
    }
}
