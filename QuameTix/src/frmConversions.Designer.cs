using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using MetroFramework.Forms;

namespace QuameTix
{
    public partial class frmConversions
    {
        protected internal System.ComponentModel.IContainer components;
        // Main container
        protected internal System.Windows.Forms.Panel p_mainConversions;
        // Filter and operations lists
        protected internal System.Windows.Forms.ListBox lb_filters;
        protected internal System.Windows.Forms.Panel p_filters;
        protected internal System.Windows.Forms.ListBox lb_operations;
        protected internal System.Windows.Forms.Panel p_conversions;
        protected internal MetroFramework.Components.MetroToolTip tt_conversions;

        #region Filter properties
        private JalvirixLabel label5;
        private JalvirixButton b_deleteFilter;
        private JalvirixButton b_addFilter;
        // Filter properties
        protected internal System.Windows.Forms.Panel p_sendReceiveSeparator;
        private JalvirixLabel label2;
        protected internal System.Windows.Forms.Panel p_scale;
        private NumericBoxEx nb_filterParam4;
        private NumericBoxEx nb_filterParam3;
        protected internal System.Windows.Forms.Panel p_arithmetic;
        private NumericBoxEx nb_scaleMaxOut;
        private NumericBoxEx nb_scaleMinOut;
        private NumericBoxEx nb_scaleMaxIn;
        private NumericBoxEx nb_scaleMinIn;
        private NumericBoxEx nb_arithmeticC;
        private NumericBoxEx nb_arithmeticB;
        private NumericBoxEx nb_arithmeticA;
        private ComboBoxEx cb_filterType;
        private ComboBoxEx cb_comparisonType;
        # endregion

        /// <summary>
        /// Conversion containers for different operators
        /// </summary>
        protected internal System.Windows.Forms.Panel p_logic;
        private JalvirixTextBox tb_filterDescription;
        private JalvirixButton b_save;
        private JalvirixButton b_cancel;
        private JalvirixLabel label3;
        private JalvirixButton b_deleteConversion;
        private JalvirixButton b_addConversion;
        private JalvirixRadioButton rb_arithmetic;
        private JalvirixRadioButton rb_scale;
        private JalvirixLabel label4;
        private JalvirixLabel label6;
        private JalvirixTextBox tb_operationDescription;
        private JalvirixLabel label1;
        private JalvirixLabel label7;
        private JalvirixLabel label12;
        private JalvirixLabel label11;
        private JalvirixLabel label10;
        private JalvirixLabel label9;
        private JalvirixLabel label8;
        private JalvirixLabel label14;
        private JalvirixLabel label15;
        private JalvirixLabel label16;
        private JalvirixLabel label17;
        private JalvirixLabel label18;
        private JalvirixLabel label19;
        private JalvirixLabel label13;
        private JalvirixLabel label20;
        private JalvirixCheckBox cb_logicXOR;
        private JalvirixCheckBox cb_logicOR;
        private JalvirixCheckBox cb_logicAND;
        private JalvirixTextBox tb_logicXOR;
        private JalvirixTextBox tb_logicOR;
        private JalvirixTextBox tb_logicAND;
        private JalvirixLabel label25;
        /// <summary>
        /// New values of both filter and conversion to save
        /// </summary>
        private bool needSaveFilters;
        private int selectedFilterIndex;
        private bool needSaveOperations;
        private int selectedOperationIndex;
        private JalvirixRadioButton rb_logic;
        private JalvirixLabel l_compType;
        private JalvirixLabel l_compTypeAux;

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(frmConversions));
            this.p_mainConversions = new System.Windows.Forms.Panel();
            this.b_deleteConversion = new JalvirixButton();
            this.b_addConversion = new JalvirixButton();
            this.p_conversions = new System.Windows.Forms.Panel();
            this.p_arithmetic = new System.Windows.Forms.Panel();
            this.nb_arithmeticC = new NumericBoxEx();
            this.nb_arithmeticB = new NumericBoxEx();
            this.nb_arithmeticA = new NumericBoxEx();
            this.label14 = new JalvirixLabel();
            this.label15 = new JalvirixLabel();
            this.label16 = new JalvirixLabel();
            this.label17 = new JalvirixLabel();
            this.label18 = new JalvirixLabel();
            this.label19 = new JalvirixLabel();
            this.p_logic = new System.Windows.Forms.Panel();
            this.cb_logicXOR = new JalvirixCheckBox();
            this.cb_logicOR = new JalvirixCheckBox();
            this.cb_logicAND = new JalvirixCheckBox();
            this.tb_logicXOR = new JalvirixTextBox();
            this.tb_logicOR = new JalvirixTextBox();
            this.tb_logicAND = new JalvirixTextBox();
            this.label25 = new JalvirixLabel();
            this.rb_logic = new JalvirixRadioButton();
            this.rb_arithmetic = new JalvirixRadioButton();
            this.rb_scale = new JalvirixRadioButton();
            this.label4 = new JalvirixLabel();
            this.tb_operationDescription = new JalvirixTextBox();
            this.p_scale = new System.Windows.Forms.Panel();
            this.nb_scaleMaxOut = new NumericBoxEx();
            this.nb_scaleMinOut = new NumericBoxEx();
            this.nb_scaleMaxIn = new NumericBoxEx();
            this.nb_scaleMinIn = new NumericBoxEx();
            this.label12 = new JalvirixLabel();
            this.label11 = new JalvirixLabel();
            this.label10 = new JalvirixLabel();
            this.label9 = new JalvirixLabel();
            this.label8 = new JalvirixLabel();
            this.label1 = new JalvirixLabel();
            this.label7 = new JalvirixLabel();
            this.label2 = new JalvirixLabel();
            this.p_sendReceiveSeparator = new System.Windows.Forms.Panel();
            this.lb_operations = new System.Windows.Forms.ListBox();
            this.label3 = new JalvirixLabel();
            this.b_save = new JalvirixButton();
            this.b_cancel = new JalvirixButton();
            this.b_deleteFilter = new JalvirixButton();
            this.b_addFilter = new JalvirixButton();
            this.p_filters = new System.Windows.Forms.Panel();
            this.nb_filterParam4 = new NumericBoxEx();
            this.nb_filterParam3 = new NumericBoxEx();
            this.l_compTypeAux = new JalvirixLabel();
            this.l_compType = new JalvirixLabel();
            this.label20 = new JalvirixLabel();
            this.cb_comparisonType = new ComboBoxEx();
            this.label6 = new JalvirixLabel();
            this.label13 = new JalvirixLabel();
            this.cb_filterType = new ComboBoxEx();
            this.tb_filterDescription = new JalvirixTextBox();
            this.label5 = new JalvirixLabel();
            this.lb_filters = new System.Windows.Forms.ListBox();
            this.tt_conversions = new MetroFramework.Components.MetroToolTip();
            this.p_mainConversions.SuspendLayout();
            this.p_conversions.SuspendLayout();
            this.p_arithmetic.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.nb_arithmeticC)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.nb_arithmeticB)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.nb_arithmeticA)).BeginInit();
            this.p_logic.SuspendLayout();
            this.p_scale.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.nb_scaleMaxOut)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.nb_scaleMinOut)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.nb_scaleMaxIn)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.nb_scaleMinIn)).BeginInit();
            this.p_filters.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.nb_filterParam4)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.nb_filterParam3)).BeginInit();
            this.SuspendLayout();
            // 
            // p_mainConversions
            // 
            resources.ApplyResources(this.p_mainConversions, "p_mainConversions");
            this.p_mainConversions.Controls.Add(this.b_deleteConversion);
            this.p_mainConversions.Controls.Add(this.b_addConversion);
            this.p_mainConversions.Controls.Add(this.p_conversions);
            this.p_mainConversions.Controls.Add(this.p_sendReceiveSeparator);
            this.p_mainConversions.Controls.Add(this.lb_operations);
            this.p_mainConversions.Controls.Add(this.label3);
            this.p_mainConversions.Controls.Add(this.b_save);
            this.p_mainConversions.Controls.Add(this.b_cancel);
            this.p_mainConversions.Controls.Add(this.b_deleteFilter);
            this.p_mainConversions.Controls.Add(this.b_addFilter);
            this.p_mainConversions.Controls.Add(this.p_filters);
            this.p_mainConversions.Controls.Add(this.label5);
            this.p_mainConversions.Controls.Add(this.lb_filters);
            this.p_mainConversions.Name = "p_mainConversions";
            // 
            // b_deleteConversion
            // 
            this.b_deleteConversion.JalvirixStyle = JalvirixButtonStyle.OEM;
            resources.ApplyResources(this.b_deleteConversion, "b_deleteConversion");
            this.b_deleteConversion.Name = "b_deleteConversion";
            this.b_deleteConversion.Click += new System.EventHandler(this.b_deleteConversion_Click);
            // 
            // b_addConversion
            // 
            this.b_addConversion.JalvirixStyle = JalvirixButtonStyle.OEM;
            resources.ApplyResources(this.b_addConversion, "b_addConversion");
            this.b_addConversion.Name = "b_addConversion";
            this.b_addConversion.Click += new System.EventHandler(this.b_addConversion_Click);
            // 
            // p_conversions
            // 
            this.p_conversions.Controls.Add(this.p_arithmetic);
            this.p_conversions.Controls.Add(this.p_logic);
            this.p_conversions.Controls.Add(this.rb_logic);
            this.p_conversions.Controls.Add(this.rb_arithmetic);
            this.p_conversions.Controls.Add(this.rb_scale);
            this.p_conversions.Controls.Add(this.label4);
            this.p_conversions.Controls.Add(this.tb_operationDescription);
            this.p_conversions.Controls.Add(this.p_scale);
            this.p_conversions.Controls.Add(this.label2);
            resources.ApplyResources(this.p_conversions, "p_conversions");
            this.p_conversions.Name = "p_conversions";
            // 
            // p_arithmetic
            // 
            this.p_arithmetic.Controls.Add(this.nb_arithmeticC);
            this.p_arithmetic.Controls.Add(this.nb_arithmeticB);
            this.p_arithmetic.Controls.Add(this.nb_arithmeticA);
            this.p_arithmetic.Controls.Add(this.label14);
            this.p_arithmetic.Controls.Add(this.label15);
            this.p_arithmetic.Controls.Add(this.label16);
            this.p_arithmetic.Controls.Add(this.label17);
            this.p_arithmetic.Controls.Add(this.label18);
            this.p_arithmetic.Controls.Add(this.label19);
            resources.ApplyResources(this.p_arithmetic, "p_arithmetic");
            this.p_arithmetic.Name = "p_arithmetic";
            // 
            // nb_arithmeticC
            // 
            this.nb_arithmeticC.DecimalPlaces = 2;
            resources.ApplyResources(this.nb_arithmeticC, "nb_arithmeticC");
            this.nb_arithmeticC.JalvirixStyle = JalvirixNumericBoxStyle.OEM;
            this.nb_arithmeticC.Maximum = new decimal(new int[] { 100000, 0, 0, 0 });
            this.nb_arithmeticC.Minimum = new decimal(new int[] { 100000, 0, 0, -2147483648 });
            this.nb_arithmeticC.Name = "nb_arithmeticC";
            this.nb_arithmeticC.Value = new decimal(new int[] { 1, 0, 0, 0 });
            this.nb_arithmeticC.Validated += new System.EventHandler(this.OperationParamChangedValidated);
            // 
            // nb_arithmeticB
            // 
            this.nb_arithmeticB.DecimalPlaces = 2;
            resources.ApplyResources(this.nb_arithmeticB, "nb_arithmeticB");
            this.nb_arithmeticB.JalvirixStyle = JalvirixNumericBoxStyle.OEM;
            this.nb_arithmeticB.Maximum = new decimal(new int[] { 100000, 0, 0, 0 });
            this.nb_arithmeticB.Minimum = new decimal(new int[] { 100000, 0, 0, -2147483648 });
            this.nb_arithmeticB.Name = "nb_arithmeticB";
            this.nb_arithmeticB.Value = new decimal(new int[] { 1, 0, 0, 0 });
            this.nb_arithmeticB.Validated += new System.EventHandler(this.OperationParamChangedValidated);
            // 
            // nb_arithmeticA
            // 
            this.nb_arithmeticA.DecimalPlaces = 2;
            resources.ApplyResources(this.nb_arithmeticA, "nb_arithmeticA");
            this.nb_arithmeticA.JalvirixStyle = JalvirixNumericBoxStyle.OEM;
            this.nb_arithmeticA.Maximum = new decimal(new int[] { 100000, 0, 0, 0 });
            this.nb_arithmeticA.Minimum = new decimal(new int[] { 100000, 0, 0, -2147483648 });
            this.nb_arithmeticA.Name = "nb_arithmeticA";
            this.nb_arithmeticA.Value = new decimal(new int[] { 1, 0, 0, 0 });
            this.nb_arithmeticA.Validated += new System.EventHandler(this.OperationParamChangedValidated);
            // 
            // label14
            // 
            resources.ApplyResources(this.label14, "label14");
            this.label14.ForeColor = System.Drawing.Color.Black;
            this.label14.JalvirixStyle = JalvirixLabelStyle.Small;
            this.label14.Name = "label14";
            // 
            // label15
            // 
            resources.ApplyResources(this.label15, "label15");
            this.label15.ForeColor = System.Drawing.Color.Black;
            this.label15.JalvirixStyle = JalvirixLabelStyle.Small;
            this.label15.Name = "label15";
            // 
            // label16
            // 
            resources.ApplyResources(this.label16, "label16");
            this.label16.ForeColor = System.Drawing.Color.Black;
            this.label16.JalvirixStyle = JalvirixLabelStyle.Small;
            this.label16.Name = "label16";
            // 
            // label17
            // 
            resources.ApplyResources(this.label17, "label17");
            this.label17.ForeColor = System.Drawing.Color.Black;
            this.label17.JalvirixStyle = JalvirixLabelStyle.Small;
            this.label17.Name = "label17";
            // 
            // label18
            // 
            resources.ApplyResources(this.label18, "label18");
            this.label18.ForeColor = System.Drawing.Color.Black;
            this.label18.JalvirixStyle = JalvirixLabelStyle.Small;
            this.label18.Name = "label18";
            // 
            // label19
            // 
            resources.ApplyResources(this.label19, "label19");
            this.label19.ForeColor = System.Drawing.Color.Black;
            this.label19.JalvirixStyle = JalvirixLabelStyle.Small;
            this.label19.Name = "label19";
            // 
            // p_logic
            // 
            this.p_logic.Controls.Add(this.cb_logicXOR);
            this.p_logic.Controls.Add(this.cb_logicOR);
            this.p_logic.Controls.Add(this.cb_logicAND);
            this.p_logic.Controls.Add(this.tb_logicXOR);
            this.p_logic.Controls.Add(this.tb_logicOR);
            this.p_logic.Controls.Add(this.tb_logicAND);
            this.p_logic.Controls.Add(this.label25);
            resources.ApplyResources(this.p_logic, "p_logic");
            this.p_logic.Name = "p_logic";
            // 
            // cb_logicXOR
            // 
            resources.ApplyResources(this.cb_logicXOR, "cb_logicXOR");
            this.cb_logicXOR.JalvirixStyle = JalvirixCheckboxStyle.OEM;
            this.cb_logicXOR.Name = "cb_logicXOR";
            this.cb_logicXOR.CheckedChanged += new System.EventHandler(this.cb_logicXOR_CheckedChanged);
            // 
            // cb_logicOR
            // 
            resources.ApplyResources(this.cb_logicOR, "cb_logicOR");
            this.cb_logicOR.JalvirixStyle = JalvirixCheckboxStyle.OEM;
            this.cb_logicOR.Name = "cb_logicOR";
            this.cb_logicOR.CheckedChanged += new System.EventHandler(this.cb_logicOR_CheckedChanged);
            // 
            // cb_logicAND
            // 
            resources.ApplyResources(this.cb_logicAND, "cb_logicAND");
            this.cb_logicAND.JalvirixStyle = JalvirixCheckboxStyle.OEM;
            this.cb_logicAND.Name = "cb_logicAND";
            this.cb_logicAND.CheckedChanged += new System.EventHandler(this.cb_logicAND_CheckedChanged);
            // 
            // tb_logicXOR
            // 
            resources.ApplyResources(this.tb_logicXOR, "tb_logicXOR");
            this.tb_logicXOR.ForeColor = System.Drawing.Color.FromArgb(0, 0, 0);
            this.tb_logicXOR.JalvirixStyle = JalvirixTextBoxStyle.OEM;
            this.tb_logicXOR.Name = "tb_logicXOR";
            this.tb_logicXOR.TextChanged += new System.EventHandler(this.MaskChangedLogicalOperation);
            // 
            // tb_logicOR
            // 
            resources.ApplyResources(this.tb_logicOR, "tb_logicOR");
            this.tb_logicOR.ForeColor = System.Drawing.Color.FromArgb(0, 0, 0);
            this.tb_logicOR.JalvirixStyle = JalvirixTextBoxStyle.OEM;
            this.tb_logicOR.Name = "tb_logicOR";
            this.tb_logicOR.TextChanged += new System.EventHandler(this.MaskChangedLogicalOperation);
            // 
            // tb_logicAND
            // 
            resources.ApplyResources(this.tb_logicAND, "tb_logicAND");
            this.tb_logicAND.ForeColor = System.Drawing.Color.FromArgb(0, 0, 0);
            this.tb_logicAND.JalvirixStyle = JalvirixTextBoxStyle.OEM;
            this.tb_logicAND.Name = "tb_logicAND";
            this.tb_logicAND.TextChanged += new System.EventHandler(this.MaskChangedLogicalOperation);
            // 
            // label25
            // 
            resources.ApplyResources(this.label25, "label25");
            this.label25.ForeColor = System.Drawing.Color.Black;
            this.label25.JalvirixStyle = JalvirixLabelStyle.Small;
            this.label25.Name = "label25";
            // 
            // rb_logic
            // 
            resources.ApplyResources(this.rb_logic, "rb_logic");
            this.rb_logic.JalvirixStyle = JalvirixRadioButtonStyle.OEM;
            this.rb_logic.Name = "rb_logic";
            this.rb_logic.CheckedChanged += new System.EventHandler(this.rb_logic_CheckedChanged);
            // 
            // rb_arithmetic
            // 
            resources.ApplyResources(this.rb_arithmetic, "rb_arithmetic");
            this.rb_arithmetic.JalvirixStyle = JalvirixRadioButtonStyle.OEM;
            this.rb_arithmetic.Name = "rb_arithmetic";
            this.rb_arithmetic.CheckedChanged += new System.EventHandler(this.rb_arithmetic_CheckedChanged);
            // 
            // rb_scale
            // 
            resources.ApplyResources(this.rb_scale, "rb_scale");
            this.rb_scale.Checked = true;
            this.rb_scale.JalvirixStyle = JalvirixRadioButtonStyle.OEM;
            this.rb_scale.Name = "rb_scale";
            this.rb_scale.TabStop = true;
            this.rb_scale.CheckedChanged += new System.EventHandler(this.rb_scale_CheckedChanged);
            // 
            // label4
            // 
            resources.ApplyResources(this.label4, "label4");
            this.label4.ForeColor = System.Drawing.Color.Black;
            this.label4.JalvirixStyle = JalvirixLabelStyle.Small;
            this.label4.Name = "label4";
            // 
            // tb_operationDescription
            // 
            resources.ApplyResources(this.tb_operationDescription, "tb_operationDescription");
            this.tb_operationDescription.ForeColor = System.Drawing.Color.FromArgb(0, 0, 0);
            this.tb_operationDescription.JalvirixStyle = JalvirixTextBoxStyle.OEM;
            this.tb_operationDescription.Name = "tb_operationDescription";
            this.tb_operationDescription.TextChanged += new System.EventHandler(this.tb_operationDescription_TextChanged);
            this.tb_operationDescription.Leave += new System.EventHandler(this.tb_operationDescription_Leave);
            // 
            // p_scale
            // 
            this.p_scale.Controls.Add(this.nb_scaleMaxOut);
            this.p_scale.Controls.Add(this.nb_scaleMinOut);
            this.p_scale.Controls.Add(this.nb_scaleMaxIn);
            this.p_scale.Controls.Add(this.nb_scaleMinIn);
            this.p_scale.Controls.Add(this.label12);
            this.p_scale.Controls.Add(this.label11);
            this.p_scale.Controls.Add(this.label10);
            this.p_scale.Controls.Add(this.label9);
            this.p_scale.Controls.Add(this.label8);
            this.p_scale.Controls.Add(this.label1);
            this.p_scale.Controls.Add(this.label7);
            resources.ApplyResources(this.p_scale, "p_scale");
            this.p_scale.Name = "p_scale";
            // 
            // nb_scaleMaxOut
            // 
            this.nb_scaleMaxOut.DecimalPlaces = 2;
            resources.ApplyResources(this.nb_scaleMaxOut, "nb_scaleMaxOut");
            this.nb_scaleMaxOut.JalvirixStyle = JalvirixNumericBoxStyle.OEM;
            this.nb_scaleMaxOut.Maximum = new decimal(new int[] { 100000, 0, 0, 0 });
            this.nb_scaleMaxOut.Minimum = new decimal(new int[] { 100000, 0, 0, -2147483648 });
            this.nb_scaleMaxOut.Name = "nb_scaleMaxOut";
            this.nb_scaleMaxOut.Value = new decimal(new int[] { 1, 0, 0, 0 });
            this.nb_scaleMaxOut.Validating += new System.ComponentModel.CancelEventHandler(this.ValidateOutScalingValues);
            this.nb_scaleMaxOut.Validated += new System.EventHandler(this.OperationParamChangedValidated);
            // 
            // nb_scaleMinOut
            // 
            this.nb_scaleMinOut.DecimalPlaces = 2;
            resources.ApplyResources(this.nb_scaleMinOut, "nb_scaleMinOut");
            this.nb_scaleMinOut.JalvirixStyle = JalvirixNumericBoxStyle.OEM;
            this.nb_scaleMinOut.Maximum = new decimal(new int[] { 100000, 0, 0, 0 });
            this.nb_scaleMinOut.Minimum = new decimal(new int[] { 100000, 0, 0, -2147483648 });
            this.nb_scaleMinOut.Name = "nb_scaleMinOut";
            this.nb_scaleMinOut.Value = new decimal(new int[] { 1, 0, 0, 0 });
            this.nb_scaleMinOut.Validating += new System.ComponentModel.CancelEventHandler(this.ValidateOutScalingValues);
            this.nb_scaleMinOut.Validated += new System.EventHandler(this.OperationParamChangedValidated);
            // 
            // nb_scaleMaxIn
            // 
            this.nb_scaleMaxIn.DecimalPlaces = 2;
            resources.ApplyResources(this.nb_scaleMaxIn, "nb_scaleMaxIn");
            this.nb_scaleMaxIn.JalvirixStyle = JalvirixNumericBoxStyle.OEM;
            this.nb_scaleMaxIn.Maximum = new decimal(new int[] { 100000, 0, 0, 0 });
            this.nb_scaleMaxIn.Minimum = new decimal(new int[] { 100000, 0, 0, -2147483648 });
            this.nb_scaleMaxIn.Name = "nb_scaleMaxIn";
            this.nb_scaleMaxIn.Value = new decimal(new int[] { 1, 0, 0, 0 });
            this.nb_scaleMaxIn.Validating += new System.ComponentModel.CancelEventHandler(this.ValidateInScalingValues);
            this.nb_scaleMaxIn.Validated += new System.EventHandler(this.OperationParamChangedValidated);
            // 
            // nb_scaleMinIn
            // 
            this.nb_scaleMinIn.DecimalPlaces = 2;
            resources.ApplyResources(this.nb_scaleMinIn, "nb_scaleMinIn");
            this.nb_scaleMinIn.JalvirixStyle = JalvirixNumericBoxStyle.OEM;
            this.nb_scaleMinIn.Maximum = new decimal(new int[] { 100000, 0, 0, 0 });
            this.nb_scaleMinIn.Minimum = new decimal(new int[] { 100000, 0, 0, -2147483648 });
            this.nb_scaleMinIn.Name = "nb_scaleMinIn";
            this.nb_scaleMinIn.Value = new decimal(new int[] { 1, 0, 0, 0 });
            this.nb_scaleMinIn.Validating += new System.ComponentModel.CancelEventHandler(this.ValidateInScalingValues);
            this.nb_scaleMinIn.Validated += new System.EventHandler(this.OperationParamChangedValidated);
            // 
            // label12
            // 
            resources.ApplyResources(this.label12, "label12");
            this.label12.ForeColor = System.Drawing.Color.Black;
            this.label12.JalvirixStyle = JalvirixLabelStyle.Small;
            this.label12.Name = "label12";
            // 
            // label11
            // 
            resources.ApplyResources(this.label11, "label11");
            this.label11.ForeColor = System.Drawing.Color.Black;
            this.label11.JalvirixStyle = JalvirixLabelStyle.Small;
            this.label11.Name = "label11";
            // 
            // label10
            // 
            resources.ApplyResources(this.label10, "label10");
            this.label10.ForeColor = System.Drawing.Color.Black;
            this.label10.JalvirixStyle = JalvirixLabelStyle.Small;
            this.label10.Name = "label10";
            // 
            // label9
            // 
            resources.ApplyResources(this.label9, "label9");
            this.label9.ForeColor = System.Drawing.Color.Black;
            this.label9.JalvirixStyle = JalvirixLabelStyle.Small;
            this.label9.Name = "label9";
            // 
            // label8
            // 
            resources.ApplyResources(this.label8, "label8");
            this.label8.ForeColor = System.Drawing.Color.Black;
            this.label8.JalvirixStyle = JalvirixLabelStyle.Small;
            this.label8.Name = "label8";
            // 
            // label1
            // 
            resources.ApplyResources(this.label1, "label1");
            this.label1.ForeColor = System.Drawing.Color.Black;
            this.label1.JalvirixStyle = JalvirixLabelStyle.Small;
            this.label1.Name = "label1";
            // 
            // label7
            // 
            resources.ApplyResources(this.label7, "label7");
            this.label7.ForeColor = System.Drawing.Color.Black;
            this.label7.JalvirixStyle = JalvirixLabelStyle.Small;
            this.label7.Name = "label7";
            // 
            // label2
            // 
            resources.ApplyResources(this.label2, "label2");
            this.label2.ForeColor = System.Drawing.Color.Black;
            this.label2.JalvirixStyle = JalvirixLabelStyle.Small;
            this.label2.Name = "label2";
            // 
            // p_sendReceiveSeparator
            // 
            this.p_sendReceiveSeparator.BackColor = System.Drawing.Color.LightGray;
            resources.ApplyResources(this.p_sendReceiveSeparator, "p_sendReceiveSeparator");
            this.p_sendReceiveSeparator.Name = "p_sendReceiveSeparator";
            // 
            // lb_operations
            // 
            resources.ApplyResources(this.lb_operations, "lb_operations");
            this.lb_operations.FormattingEnabled = true;
            this.lb_operations.Name = "lb_operations";
            this.lb_operations.SelectedIndexChanged += new System.EventHandler(this.lb_conversions_SelectedIndexChanged);
            // 
            // label3
            // 
            resources.ApplyResources(this.label3, "label3");
            this.label3.ForeColor = System.Drawing.Color.Black;
            this.label3.JalvirixStyle = JalvirixLabelStyle.Subtitle;
            this.label3.Name = "label3";
            // 
            // b_save
            // 
            resources.ApplyResources(this.b_save, "b_save");
            this.b_save.JalvirixStyle = JalvirixButtonStyle.OEM;
            this.b_save.Name = "b_save";
            this.b_save.Click += new System.EventHandler(this.b_save_Click);
            // 
            // b_cancel
            // 
            resources.ApplyResources(this.b_cancel, "b_cancel");
            this.b_cancel.JalvirixStyle = JalvirixButtonStyle.OEM;
            this.b_cancel.Name = "b_cancel";
            this.b_cancel.Click += new System.EventHandler(this.b_cancel_Click);
            // 
            // b_deleteFilter
            // 
            this.b_deleteFilter.JalvirixStyle = JalvirixButtonStyle.OEM;
            resources.ApplyResources(this.b_deleteFilter, "b_deleteFilter");
            this.b_deleteFilter.Name = "b_deleteFilter";
            this.b_deleteFilter.Click += new System.EventHandler(this.b_deleteFilter_Click);
            // 
            // b_addFilter
            // 
            this.b_addFilter.JalvirixStyle = JalvirixButtonStyle.OEM;
            resources.ApplyResources(this.b_addFilter, "b_addFilter");
            this.b_addFilter.Name = "b_addFilter";
            this.b_addFilter.Click += new System.EventHandler(this.b_addFilter_Click);
            // 
            // p_filters
            // 
            this.p_filters.Controls.Add(this.nb_filterParam4);
            this.p_filters.Controls.Add(this.nb_filterParam3);
            this.p_filters.Controls.Add(this.l_compTypeAux);
            this.p_filters.Controls.Add(this.l_compType);
            this.p_filters.Controls.Add(this.label20);
            this.p_filters.Controls.Add(this.cb_comparisonType);
            this.p_filters.Controls.Add(this.label6);
            this.p_filters.Controls.Add(this.label13);
            this.p_filters.Controls.Add(this.cb_filterType);
            this.p_filters.Controls.Add(this.tb_filterDescription);
            resources.ApplyResources(this.p_filters, "p_filters");
            this.p_filters.Name = "p_filters";
            // 
            // nb_filterParam4
            // 
            this.nb_filterParam4.DecimalPlaces = 2;
            resources.ApplyResources(this.nb_filterParam4, "nb_filterParam4");
            this.nb_filterParam4.JalvirixStyle = JalvirixNumericBoxStyle.OEM;
            this.nb_filterParam4.Maximum = new decimal(new int[] { 100000, 0, 0, 0 });
            this.nb_filterParam4.Minimum = new decimal(new int[] { 100000, 0, 0, -2147483648 });
            this.nb_filterParam4.Name = "nb_filterParam4";
            this.nb_filterParam4.Value = new decimal(new int[] { 1, 0, 0, 0 });
            this.nb_filterParam4.Validated += new System.EventHandler(this.FilterParamValidated);
            // 
            // nb_filterParam3
            // 
            this.nb_filterParam3.DecimalPlaces = 2;
            resources.ApplyResources(this.nb_filterParam3, "nb_filterParam3");
            this.nb_filterParam3.JalvirixStyle = JalvirixNumericBoxStyle.OEM;
            this.nb_filterParam3.Maximum = new decimal(new int[] { 100000, 0, 0, 0 });
            this.nb_filterParam3.Minimum = new decimal(new int[] { 100000, 0, 0, -2147483648 });
            this.nb_filterParam3.Name = "nb_filterParam3";
            this.nb_filterParam3.Value = new decimal(new int[] { 1, 0, 0, 0 });
            this.nb_filterParam3.Validated += new System.EventHandler(this.FilterParamValidated);
            // 
            // l_compTypeAux
            // 
            resources.ApplyResources(this.l_compTypeAux, "l_compTypeAux");
            this.l_compTypeAux.ForeColor = System.Drawing.Color.Black;
            this.l_compTypeAux.JalvirixStyle = JalvirixLabelStyle.Small;
            this.l_compTypeAux.Name = "l_compTypeAux";
            // 
            // l_compType
            // 
            resources.ApplyResources(this.l_compType, "l_compType");
            this.l_compType.ForeColor = System.Drawing.Color.Black;
            this.l_compType.JalvirixStyle = JalvirixLabelStyle.Small;
            this.l_compType.Name = "l_compType";
            // 
            // label20
            // 
            resources.ApplyResources(this.label20, "label20");
            this.label20.ForeColor = System.Drawing.Color.Black;
            this.label20.JalvirixStyle = JalvirixLabelStyle.Small;
            this.label20.Name = "label20";
            // 
            // cb_comparisonType
            // 
            this.cb_comparisonType.BackColor = System.Drawing.Color.White;
            this.cb_comparisonType.DrawMode = System.Windows.Forms.DrawMode.OwnerDrawFixed;
            this.cb_comparisonType.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cb_comparisonType.DropDownWidth = 163;
            resources.ApplyResources(this.cb_comparisonType, "cb_comparisonType");
            this.cb_comparisonType.FormattingEnabled = true;
            this.cb_comparisonType.GreyedBackColor = false;
            this.cb_comparisonType.Items.AddRange(new object[] {
            resources.GetString("cb_comparisonType.Items"),
            resources.GetString("cb_comparisonType.Items1"),
            resources.GetString("cb_comparisonType.Items2"),
            resources.GetString("cb_comparisonType.Items3"),
            resources.GetString("cb_comparisonType.Items4"),
            resources.GetString("cb_comparisonType.Items5")});
            this.cb_comparisonType.Name = "cb_comparisonType";
            this.cb_comparisonType.SelectedIndexChanged += new System.EventHandler(this.tb_comparisonType_SelectedIndexChanged);
            // 
            // label6
            // 
            resources.ApplyResources(this.label6, "label6");
            this.label6.ForeColor = System.Drawing.Color.Black;
            this.label6.JalvirixStyle = JalvirixLabelStyle.Small;
            this.label6.Name = "label6";
            // 
            // label13
            // 
            resources.ApplyResources(this.label13, "label13");
            this.label13.ForeColor = System.Drawing.Color.Black;
            this.label13.JalvirixStyle = JalvirixLabelStyle.Small;
            this.label13.Name = "label13";
            // 
            // cb_filterType
            // 
            this.cb_filterType.BackColor = System.Drawing.Color.White;
            this.cb_filterType.DrawMode = System.Windows.Forms.DrawMode.OwnerDrawFixed;
            this.cb_filterType.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cb_filterType.DropDownWidth = 163;
            resources.ApplyResources(this.cb_filterType, "cb_filterType");
            this.cb_filterType.FormattingEnabled = true;
            this.cb_filterType.GreyedBackColor = false;
            this.cb_filterType.Items.AddRange(new object[] {
            resources.GetString("cb_filterType.Items"),
            resources.GetString("cb_filterType.Items1"),
            resources.GetString("cb_filterType.Items2")});
            this.cb_filterType.Name = "cb_filterType";
            this.cb_filterType.SelectedIndexChanged += new System.EventHandler(this.tb_filterType_SelectedIndexChanged);
            // 
            // tb_filterDescription
            // 
            resources.ApplyResources(this.tb_filterDescription, "tb_filterDescription");
            this.tb_filterDescription.ForeColor = System.Drawing.Color.FromArgb(0, 0, 0);
            this.tb_filterDescription.JalvirixStyle = JalvirixTextBoxStyle.OEM;
            this.tb_filterDescription.Name = "tb_filterDescription";
            this.tb_filterDescription.TextChanged += new System.EventHandler(this.TextChangedFilter);
            this.tb_filterDescription.Leave += new System.EventHandler(this.tb_filterDescription_Leave);
            // 
            // label5
            // 
            resources.ApplyResources(this.label5, "label5");
            this.label5.ForeColor = System.Drawing.Color.Black;
            this.label5.JalvirixStyle = JalvirixLabelStyle.Subtitle;
            this.label5.Name = "label5";
            // 
            // lb_filters
            // 
            resources.ApplyResources(this.lb_filters, "lb_filters");
            this.lb_filters.FormattingEnabled = true;
            this.lb_filters.Name = "lb_filters";
            this.lb_filters.SelectedIndexChanged += new System.EventHandler(this.lb_filters_SelectedIndexChanged);
            // 
            // tt_conversions
            // 
            this.tt_conversions.Style = MetroFramework.MetroColorStyle.Teal;
            this.tt_conversions.StyleManager = null;
            this.tt_conversions.Theme = MetroFramework.MetroThemeStyle.Light;
            // 
            // frmConversions
            // 
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ControlBox = false;
            this.Controls.Add(this.p_mainConversions);
            this.KeyPreview = true;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "frmConversions";
            this.Resizable = false;
            this.ShadowType = MetroFramework.Forms.MetroFormShadowType.AeroShadow;
            this.ShowInTaskbar = false;
            this.SizeGripStyle = System.Windows.Forms.SizeGripStyle.Hide;
            this.Load += new System.EventHandler(this.frmConversions_Load);
            this.p_mainConversions.ResumeLayout(false);
            this.p_mainConversions.PerformLayout();
            this.p_conversions.ResumeLayout(false);
            this.p_conversions.PerformLayout();
            this.p_arithmetic.ResumeLayout(false);
            this.p_arithmetic.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.nb_arithmeticC)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.nb_arithmeticB)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.nb_arithmeticA)).EndInit();
            this.p_logic.ResumeLayout(false);
            this.p_logic.PerformLayout();
            this.p_scale.ResumeLayout(false);
            this.p_scale.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.nb_scaleMaxOut)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.nb_scaleMinOut)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.nb_scaleMaxIn)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.nb_scaleMinIn)).EndInit();
            this.p_filters.ResumeLayout(false);
            this.p_filters.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.nb_filterParam4)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.nb_filterParam3)).EndInit();
            this.ResumeLayout(false);
        }
    }
}
