using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

namespace QuameTix.Protocols.OCPP
{
    partial class frmMeteringData
    {
        /// <summary>
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.IContainer components = null;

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

        #region Windows Form Designer generated code

        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            this.p_meteringValuesData = new System.Windows.Forms.Panel();
            this.b_apply = new JalvirixButton();
            this.b_cancel = new JalvirixButton();
            this.cb_temperature = new JalvirixCheckBox();
            this.cb_soc = new JalvirixCheckBox();
            this.cb_powerFactor = new JalvirixCheckBox();
            this.cb_powerOffered = new JalvirixCheckBox();
            this.cb_powerReactiveExport = new JalvirixCheckBox();
            this.cb_powerReactiveImport = new JalvirixCheckBox();
            this.cb_RMP = new JalvirixCheckBox();
            this.cb_energyActiveExportInterval = new JalvirixCheckBox();
            this.cb_energyActiveExportRegister = new JalvirixCheckBox();
            this.cb_energyActiveImportInterval = new JalvirixCheckBox();
            this.cb_energyActiveImportRegister = new JalvirixCheckBox();
            this.cb_energyReactiveExportInterval = new JalvirixCheckBox();
            this.cb_energyReactiveExportRegister = new JalvirixCheckBox();
            this.cb_frequency = new JalvirixCheckBox();
            this.cb_energyReactiveImportInterval = new JalvirixCheckBox();
            this.cb_energyReactiveImportRegister = new JalvirixCheckBox();
            this.cb_powerActiveExport = new JalvirixCheckBox();
            this.cb_nVoltage = new JalvirixCheckBox();
            this.cb_powerActiveImport = new JalvirixCheckBox();
            this.cb_currentOffered = new JalvirixCheckBox();
            this.cb_currentImport = new JalvirixCheckBox();
            this.cb_currentExport = new JalvirixCheckBox();
            this.p_meteringValuesData.SuspendLayout();
            this.SuspendLayout();
            // 
            // p_meteringValuesData
            // 
            this.p_meteringValuesData.Controls.Add(this.b_apply);
            this.p_meteringValuesData.Controls.Add(this.b_cancel);
            this.p_meteringValuesData.Controls.Add(this.cb_temperature);
            this.p_meteringValuesData.Controls.Add(this.cb_soc);
            this.p_meteringValuesData.Controls.Add(this.cb_powerFactor);
            this.p_meteringValuesData.Controls.Add(this.cb_powerOffered);
            this.p_meteringValuesData.Controls.Add(this.cb_powerReactiveExport);
            this.p_meteringValuesData.Controls.Add(this.cb_powerReactiveImport);
            this.p_meteringValuesData.Controls.Add(this.cb_RMP);
            this.p_meteringValuesData.Controls.Add(this.cb_energyActiveExportInterval);
            this.p_meteringValuesData.Controls.Add(this.cb_energyActiveExportRegister);
            this.p_meteringValuesData.Controls.Add(this.cb_energyActiveImportInterval);
            this.p_meteringValuesData.Controls.Add(this.cb_energyActiveImportRegister);
            this.p_meteringValuesData.Controls.Add(this.cb_energyReactiveExportInterval);
            this.p_meteringValuesData.Controls.Add(this.cb_energyReactiveExportRegister);
            this.p_meteringValuesData.Controls.Add(this.cb_frequency);
            this.p_meteringValuesData.Controls.Add(this.cb_energyReactiveImportInterval);
            this.p_meteringValuesData.Controls.Add(this.cb_energyReactiveImportRegister);
            this.p_meteringValuesData.Controls.Add(this.cb_powerActiveExport);
            this.p_meteringValuesData.Controls.Add(this.cb_nVoltage);
            this.p_meteringValuesData.Controls.Add(this.cb_powerActiveImport);
            this.p_meteringValuesData.Controls.Add(this.cb_currentOffered);
            this.p_meteringValuesData.Controls.Add(this.cb_currentImport);
            this.p_meteringValuesData.Controls.Add(this.cb_currentExport);
            this.p_meteringValuesData.Location = new System.Drawing.Point(-4, 32);
            this.p_meteringValuesData.Name = "p_meteringValuesData";
            this.p_meteringValuesData.Size = new System.Drawing.Size(577, 315);
            this.p_meteringValuesData.TabIndex = 1;
            // 
            // b_apply
            // 
            this.b_apply.JalvirixStyle = JalvirixButtonStyle.OEM;
            this.b_apply.Location = new System.Drawing.Point(398, 289);
            this.b_apply.Name = "b_apply";
            this.b_apply.Size = new System.Drawing.Size(75, 23);
            this.b_apply.TabIndex = 22;
            this.b_apply.Text = "Apply";
            this.b_apply.UseVisualStyleBackColor = true;
            this.b_apply.Click += new System.EventHandler(this.b_apply_Click);
            // 
            // b_cancel
            // 
            this.b_cancel.JalvirixStyle = JalvirixButtonStyle.OEM;
            this.b_cancel.Location = new System.Drawing.Point(479, 289);
            this.b_cancel.Name = "b_cancel";
            this.b_cancel.Size = new System.Drawing.Size(75, 23);
            this.b_cancel.TabIndex = 23;
            this.b_cancel.Text = "Cancel";
            this.b_cancel.UseVisualStyleBackColor = true;
            this.b_cancel.Click += new System.EventHandler(this.b_cancel_Click);
            // 
            // cb_temperature
            // 
            this.cb_temperature.AutoSize = true;
            this.cb_temperature.JalvirixStyle = JalvirixCheckboxStyle.OEM;
            this.cb_temperature.Location = new System.Drawing.Point(288, 241);
            this.cb_temperature.Name = "cb_temperature";
            this.cb_temperature.Size = new System.Drawing.Size(89, 15);
            this.cb_temperature.TabIndex = 21;
            this.cb_temperature.Text = "Temperature";
            this.cb_temperature.UseVisualStyleBackColor = true;
            this.cb_temperature.CheckedChanged += new System.EventHandler(this.cb_checkedChanged);
            // 
            // cb_soc
            // 
            this.cb_soc.AutoSize = true;
            this.cb_soc.JalvirixStyle = JalvirixCheckboxStyle.OEM;
            this.cb_soc.Location = new System.Drawing.Point(288, 220);
            this.cb_soc.Name = "cb_soc";
            this.cb_soc.Size = new System.Drawing.Size(44, 15);
            this.cb_soc.TabIndex = 19;
            this.cb_soc.Text = "SoC";
            this.cb_soc.UseVisualStyleBackColor = true;
            this.cb_soc.CheckedChanged += new System.EventHandler(this.cb_checkedChanged);
            // 
            // cb_powerFactor
            // 
            this.cb_powerFactor.AutoSize = true;
            this.cb_powerFactor.JalvirixStyle = JalvirixCheckboxStyle.OEM;
            this.cb_powerFactor.Location = new System.Drawing.Point(288, 115);
            this.cb_powerFactor.Name = "cb_powerFactor";
            this.cb_powerFactor.Size = new System.Drawing.Size(92, 15);
            this.cb_powerFactor.TabIndex = 9;
            this.cb_powerFactor.Text = "Power Factor";
            this.cb_powerFactor.UseVisualStyleBackColor = true;
            this.cb_powerFactor.CheckedChanged += new System.EventHandler(this.cb_checkedChanged);
            // 
            // cb_powerOffered
            // 
            this.cb_powerOffered.AutoSize = true;
            this.cb_powerOffered.JalvirixStyle = JalvirixCheckboxStyle.OEM;
            this.cb_powerOffered.Location = new System.Drawing.Point(288, 136);
            this.cb_powerOffered.Name = "cb_powerOffered";
            this.cb_powerOffered.Size = new System.Drawing.Size(99, 15);
            this.cb_powerOffered.TabIndex = 11;
            this.cb_powerOffered.Text = "Power Offered";
            this.cb_powerOffered.UseVisualStyleBackColor = true;
            this.cb_powerOffered.CheckedChanged += new System.EventHandler(this.cb_checkedChanged);
            // 
            // cb_powerReactiveExport
            // 
            this.cb_powerReactiveExport.AutoSize = true;
            this.cb_powerReactiveExport.JalvirixStyle = JalvirixCheckboxStyle.OEM;
            this.cb_powerReactiveExport.Location = new System.Drawing.Point(288, 157);
            this.cb_powerReactiveExport.Name = "cb_powerReactiveExport";
            this.cb_powerReactiveExport.Size = new System.Drawing.Size(140, 15);
            this.cb_powerReactiveExport.TabIndex = 13;
            this.cb_powerReactiveExport.Text = "Power Reactive Export";
            this.cb_powerReactiveExport.UseVisualStyleBackColor = true;
            this.cb_powerReactiveExport.CheckedChanged += new System.EventHandler(this.cb_checkedChanged);
            // 
            // cb_powerReactiveImport
            // 
            this.cb_powerReactiveImport.AutoSize = true;
            this.cb_powerReactiveImport.JalvirixStyle = JalvirixCheckboxStyle.OEM;
            this.cb_powerReactiveImport.Location = new System.Drawing.Point(288, 178);
            this.cb_powerReactiveImport.Name = "cb_powerReactiveImport";
            this.cb_powerReactiveImport.Size = new System.Drawing.Size(142, 15);
            this.cb_powerReactiveImport.TabIndex = 15;
            this.cb_powerReactiveImport.Text = "Power Reactive Import";
            this.cb_powerReactiveImport.UseVisualStyleBackColor = true;
            this.cb_powerReactiveImport.CheckedChanged += new System.EventHandler(this.cb_checkedChanged);
            // 
            // cb_RMP
            // 
            this.cb_RMP.AutoSize = true;
            this.cb_RMP.JalvirixStyle = JalvirixCheckboxStyle.OEM;
            this.cb_RMP.Location = new System.Drawing.Point(288, 199);
            this.cb_RMP.Name = "cb_RMP";
            this.cb_RMP.Size = new System.Drawing.Size(48, 15);
            this.cb_RMP.TabIndex = 17;
            this.cb_RMP.Text = "RPM";
            this.cb_RMP.UseVisualStyleBackColor = true;
            this.cb_RMP.CheckedChanged += new System.EventHandler(this.cb_checkedChanged);
            // 
            // cb_energyActiveExportInterval
            // 
            this.cb_energyActiveExportInterval.AutoSize = true;
            this.cb_energyActiveExportInterval.JalvirixStyle = JalvirixCheckboxStyle.OEM;
            this.cb_energyActiveExportInterval.Location = new System.Drawing.Point(27, 94);
            this.cb_energyActiveExportInterval.Name = "cb_energyActiveExportInterval";
            this.cb_energyActiveExportInterval.Size = new System.Drawing.Size(174, 15);
            this.cb_energyActiveExportInterval.TabIndex = 6;
            this.cb_energyActiveExportInterval.Text = "Energy Active Export Interval";
            this.cb_energyActiveExportInterval.UseVisualStyleBackColor = true;
            this.cb_energyActiveExportInterval.CheckedChanged += new System.EventHandler(this.cb_checkedChanged);
            // 
            // cb_energyActiveExportRegister
            // 
            this.cb_energyActiveExportRegister.AutoSize = true;
            this.cb_energyActiveExportRegister.JalvirixStyle = JalvirixCheckboxStyle.OEM;
            this.cb_energyActiveExportRegister.Location = new System.Drawing.Point(27, 115);
            this.cb_energyActiveExportRegister.Name = "cb_energyActiveExportRegister";
            this.cb_energyActiveExportRegister.Size = new System.Drawing.Size(177, 15);
            this.cb_energyActiveExportRegister.TabIndex = 8;
            this.cb_energyActiveExportRegister.Text = "Energy Active Export Register";
            this.cb_energyActiveExportRegister.UseVisualStyleBackColor = true;
            this.cb_energyActiveExportRegister.CheckedChanged += new System.EventHandler(this.cb_checkedChanged);
            // 
            // cb_energyActiveImportInterval
            // 
            this.cb_energyActiveImportInterval.AutoSize = true;
            this.cb_energyActiveImportInterval.JalvirixStyle = JalvirixCheckboxStyle.OEM;
            this.cb_energyActiveImportInterval.Location = new System.Drawing.Point(27, 136);
            this.cb_energyActiveImportInterval.Name = "cb_energyActiveImportInterval";
            this.cb_energyActiveImportInterval.Size = new System.Drawing.Size(176, 15);
            this.cb_energyActiveImportInterval.TabIndex = 10;
            this.cb_energyActiveImportInterval.Text = "Energy Active Import Interval";
            this.cb_energyActiveImportInterval.UseVisualStyleBackColor = true;
            this.cb_energyActiveImportInterval.CheckedChanged += new System.EventHandler(this.cb_checkedChanged);
            // 
            // cb_energyActiveImportRegister
            // 
            this.cb_energyActiveImportRegister.AutoSize = true;
            this.cb_energyActiveImportRegister.JalvirixStyle = JalvirixCheckboxStyle.OEM;
            this.cb_energyActiveImportRegister.Location = new System.Drawing.Point(27, 157);
            this.cb_energyActiveImportRegister.Name = "cb_energyActiveImportRegister";
            this.cb_energyActiveImportRegister.Size = new System.Drawing.Size(179, 15);
            this.cb_energyActiveImportRegister.TabIndex = 12;
            this.cb_energyActiveImportRegister.Text = "Energy Active Import Register";
            this.cb_energyActiveImportRegister.UseVisualStyleBackColor = true;
            this.cb_energyActiveImportRegister.CheckedChanged += new System.EventHandler(this.cb_checkedChanged);
            // 
            // cb_energyReactiveExportInterval
            // 
            this.cb_energyReactiveExportInterval.AutoSize = true;
            this.cb_energyReactiveExportInterval.JalvirixStyle = JalvirixCheckboxStyle.OEM;
            this.cb_energyReactiveExportInterval.Location = new System.Drawing.Point(27, 178);
            this.cb_energyReactiveExportInterval.Name = "cb_energyReactiveExportInterval";
            this.cb_energyReactiveExportInterval.Size = new System.Drawing.Size(185, 15);
            this.cb_energyReactiveExportInterval.TabIndex = 14;
            this.cb_energyReactiveExportInterval.Text = "Energy Reactive Export Interval";
            this.cb_energyReactiveExportInterval.UseVisualStyleBackColor = true;
            this.cb_energyReactiveExportInterval.CheckedChanged += new System.EventHandler(this.cb_checkedChanged);
            // 
            // cb_energyReactiveExportRegister
            // 
            this.cb_energyReactiveExportRegister.AutoSize = true;
            this.cb_energyReactiveExportRegister.JalvirixStyle = JalvirixCheckboxStyle.OEM;
            this.cb_energyReactiveExportRegister.Location = new System.Drawing.Point(27, 199);
            this.cb_energyReactiveExportRegister.Name = "cb_energyReactiveExportRegister";
            this.cb_energyReactiveExportRegister.Size = new System.Drawing.Size(188, 15);
            this.cb_energyReactiveExportRegister.TabIndex = 16;
            this.cb_energyReactiveExportRegister.Text = "Energy Reactive Export Register";
            this.cb_energyReactiveExportRegister.UseVisualStyleBackColor = true;
            this.cb_energyReactiveExportRegister.CheckedChanged += new System.EventHandler(this.cb_checkedChanged);
            // 
            // cb_frequency
            // 
            this.cb_frequency.AutoSize = true;
            this.cb_frequency.JalvirixStyle = JalvirixCheckboxStyle.OEM;
            this.cb_frequency.Location = new System.Drawing.Point(288, 31);
            this.cb_frequency.Name = "cb_frequency";
            this.cb_frequency.Size = new System.Drawing.Size(78, 15);
            this.cb_frequency.TabIndex = 1;
            this.cb_frequency.Text = "Frequency";
            this.cb_frequency.UseVisualStyleBackColor = true;
            this.cb_frequency.CheckedChanged += new System.EventHandler(this.cb_checkedChanged);
            // 
            // cb_energyReactiveImportInterval
            // 
            this.cb_energyReactiveImportInterval.AutoSize = true;
            this.cb_energyReactiveImportInterval.JalvirixStyle = JalvirixCheckboxStyle.OEM;
            this.cb_energyReactiveImportInterval.Location = new System.Drawing.Point(27, 220);
            this.cb_energyReactiveImportInterval.Name = "cb_energyReactiveImportInterval";
            this.cb_energyReactiveImportInterval.Size = new System.Drawing.Size(187, 15);
            this.cb_energyReactiveImportInterval.TabIndex = 18;
            this.cb_energyReactiveImportInterval.Text = "Energy Reactive Import Interval";
            this.cb_energyReactiveImportInterval.UseVisualStyleBackColor = true;
            this.cb_energyReactiveImportInterval.CheckedChanged += new System.EventHandler(this.cb_checkedChanged);
            // 
            // cb_energyReactiveImportRegister
            // 
            this.cb_energyReactiveImportRegister.AutoSize = true;
            this.cb_energyReactiveImportRegister.JalvirixStyle = JalvirixCheckboxStyle.OEM;
            this.cb_energyReactiveImportRegister.Location = new System.Drawing.Point(27, 241);
            this.cb_energyReactiveImportRegister.Name = "cb_energyReactiveImportRegister";
            this.cb_energyReactiveImportRegister.Size = new System.Drawing.Size(190, 15);
            this.cb_energyReactiveImportRegister.TabIndex = 20;
            this.cb_energyReactiveImportRegister.Text = "Energy Reactive Import Register";
            this.cb_energyReactiveImportRegister.UseVisualStyleBackColor = true;
            this.cb_energyReactiveImportRegister.CheckedChanged += new System.EventHandler(this.cb_checkedChanged);
            // 
            // cb_powerActiveExport
            // 
            this.cb_powerActiveExport.AutoSize = true;
            this.cb_powerActiveExport.JalvirixStyle = JalvirixCheckboxStyle.OEM;
            this.cb_powerActiveExport.Location = new System.Drawing.Point(288, 73);
            this.cb_powerActiveExport.Name = "cb_powerActiveExport";
            this.cb_powerActiveExport.Size = new System.Drawing.Size(129, 15);
            this.cb_powerActiveExport.TabIndex = 5;
            this.cb_powerActiveExport.Text = "Power Active Export";
            this.cb_powerActiveExport.UseVisualStyleBackColor = true;
            this.cb_powerActiveExport.CheckedChanged += new System.EventHandler(this.cb_checkedChanged);
            // 
            // cb_nVoltage
            // 
            this.cb_nVoltage.AutoSize = true;
            this.cb_nVoltage.JalvirixStyle = JalvirixCheckboxStyle.OEM;
            this.cb_nVoltage.Location = new System.Drawing.Point(288, 52);
            this.cb_nVoltage.Name = "cb_nVoltage";
            this.cb_nVoltage.Size = new System.Drawing.Size(74, 15);
            this.cb_nVoltage.TabIndex = 3;
            this.cb_nVoltage.Text = "N Voltage";
            this.cb_nVoltage.UseVisualStyleBackColor = true;
            this.cb_nVoltage.CheckedChanged += new System.EventHandler(this.cb_checkedChanged);
            // 
            // cb_powerActiveImport
            // 
            this.cb_powerActiveImport.AutoSize = true;
            this.cb_powerActiveImport.JalvirixStyle = JalvirixCheckboxStyle.OEM;
            this.cb_powerActiveImport.Location = new System.Drawing.Point(288, 94);
            this.cb_powerActiveImport.Name = "cb_powerActiveImport";
            this.cb_powerActiveImport.Size = new System.Drawing.Size(131, 15);
            this.cb_powerActiveImport.TabIndex = 7;
            this.cb_powerActiveImport.Text = "Power Active Import";
            this.cb_powerActiveImport.UseVisualStyleBackColor = true;
            this.cb_powerActiveImport.CheckedChanged += new System.EventHandler(this.cb_checkedChanged);
            // 
            // cb_currentOffered
            // 
            this.cb_currentOffered.AutoSize = true;
            this.cb_currentOffered.JalvirixStyle = JalvirixCheckboxStyle.OEM;
            this.cb_currentOffered.Location = new System.Drawing.Point(27, 73);
            this.cb_currentOffered.Name = "cb_currentOffered";
            this.cb_currentOffered.Size = new System.Drawing.Size(106, 15);
            this.cb_currentOffered.TabIndex = 4;
            this.cb_currentOffered.Text = "Current Offered";
            this.cb_currentOffered.UseVisualStyleBackColor = true;
            this.cb_currentOffered.CheckedChanged += new System.EventHandler(this.cb_checkedChanged);
            // 
            // cb_currentImport
            // 
            this.cb_currentImport.AutoSize = true;
            this.cb_currentImport.JalvirixStyle = JalvirixCheckboxStyle.OEM;
            this.cb_currentImport.Location = new System.Drawing.Point(27, 52);
            this.cb_currentImport.Name = "cb_currentImport";
            this.cb_currentImport.Size = new System.Drawing.Size(102, 15);
            this.cb_currentImport.TabIndex = 2;
            this.cb_currentImport.Text = "Current Import";
            this.cb_currentImport.UseVisualStyleBackColor = true;
            this.cb_currentImport.CheckedChanged += new System.EventHandler(this.cb_checkedChanged);
            // 
            // cb_currentExport
            // 
            this.cb_currentExport.AutoSize = true;
            this.cb_currentExport.JalvirixStyle = JalvirixCheckboxStyle.OEM;
            this.cb_currentExport.Location = new System.Drawing.Point(27, 31);
            this.cb_currentExport.Name = "cb_currentExport";
            this.cb_currentExport.Size = new System.Drawing.Size(100, 15);
            this.cb_currentExport.TabIndex = 0;
            this.cb_currentExport.Text = "Current Export";
            this.cb_currentExport.UseVisualStyleBackColor = true;
            this.cb_currentExport.CheckedChanged += new System.EventHandler(this.cb_checkedChanged);
            // 
            // frmMeteringData
            // 
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.None;
            this.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
            this.ClientSize = new System.Drawing.Size(573, 350);
            this.Controls.Add(this.p_meteringValuesData);
            this.Name = "frmMeteringData";
            this.Text = "Meter Values Data";
            this.FormClosing += new System.Windows.Forms.FormClosingEventHandler(this.frmMeteringData_FormClosing);
            this.p_meteringValuesData.ResumeLayout(false);
            this.p_meteringValuesData.PerformLayout();
            this.ResumeLayout(false);

        }

        #endregion

        private System.Windows.Forms.Panel p_meteringValuesData;
        private JalvirixCheckBox cb_energyActiveExportInterval;
        private JalvirixCheckBox cb_energyActiveExportRegister;
        private JalvirixCheckBox cb_energyActiveImportInterval;
        private JalvirixCheckBox cb_energyActiveImportRegister;
        private JalvirixCheckBox cb_energyReactiveExportInterval;
        private JalvirixCheckBox cb_energyReactiveExportRegister;
        private JalvirixCheckBox cb_frequency;
        private JalvirixCheckBox cb_energyReactiveImportInterval;
        private JalvirixCheckBox cb_energyReactiveImportRegister;
        private JalvirixCheckBox cb_powerActiveExport;
        private JalvirixCheckBox cb_nVoltage;
        private JalvirixCheckBox cb_powerActiveImport;
        private JalvirixCheckBox cb_currentOffered;
        private JalvirixCheckBox cb_currentImport;
        private JalvirixCheckBox cb_currentExport;
        private JalvirixCheckBox cb_temperature;
        private JalvirixCheckBox cb_soc;
        private JalvirixCheckBox cb_powerFactor;
        private JalvirixCheckBox cb_powerOffered;
        private JalvirixCheckBox cb_powerReactiveExport;
        private JalvirixCheckBox cb_powerReactiveImport;
        private JalvirixCheckBox cb_RMP;
        private JalvirixButton b_apply;
        private JalvirixButton b_cancel;
    }
}
