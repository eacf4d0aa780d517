using QuameTix.Forms.Controls.ColorPicker;

namespace QuameTix.Protocols.DALI.External
{
    partial class frmEcgScenes
    {
        protected internal System.ComponentModel.IContainer components = null;

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Windows Form Designer generated code

        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(frmEcgScenes));
            this.p_manageGroups = new System.Windows.Forms.Panel();
            this.p_scenes = new System.Windows.Forms.TableLayoutPanel();
            this.p_c15 = new System.Windows.Forms.Panel();
            this.p_15 = new System.Windows.Forms.Panel();
            this.nb_p15 = new NumericBoxEx();
            this.cb_s15 = new JalvirixCheckBox();
            this.p_c7 = new System.Windows.Forms.Panel();
            this.p_7 = new System.Windows.Forms.Panel();
            this.nb_p7 = new NumericBoxEx();
            this.cb_s7 = new JalvirixCheckBox();
            this.p_c14 = new System.Windows.Forms.Panel();
            this.p_14 = new System.Windows.Forms.Panel();
            this.nb_p14 = new NumericBoxEx();
            this.cb_s14 = new JalvirixCheckBox();
            this.p_c6 = new System.Windows.Forms.Panel();
            this.p_6 = new System.Windows.Forms.Panel();
            this.nb_p6 = new NumericBoxEx();
            this.cb_s6 = new JalvirixCheckBox();
            this.p_c13 = new System.Windows.Forms.Panel();
            this.p_13 = new System.Windows.Forms.Panel();
            this.nb_p13 = new NumericBoxEx();
            this.cb_s13 = new JalvirixCheckBox();
            this.p_c5 = new System.Windows.Forms.Panel();
            this.p_5 = new System.Windows.Forms.Panel();
            this.nb_p5 = new NumericBoxEx();
            this.cb_s5 = new JalvirixCheckBox();
            this.p_c12 = new System.Windows.Forms.Panel();
            this.p_12 = new System.Windows.Forms.Panel();
            this.nb_p12 = new NumericBoxEx();
            this.cb_s12 = new JalvirixCheckBox();
            this.p_c4 = new System.Windows.Forms.Panel();
            this.p_4 = new System.Windows.Forms.Panel();
            this.nb_p4 = new NumericBoxEx();
            this.cb_s4 = new JalvirixCheckBox();
            this.p_c11 = new System.Windows.Forms.Panel();
            this.p_11 = new System.Windows.Forms.Panel();
            this.nb_p11 = new NumericBoxEx();
            this.cb_s11 = new JalvirixCheckBox();
            this.p_c3 = new System.Windows.Forms.Panel();
            this.p_3 = new System.Windows.Forms.Panel();
            this.nb_p3 = new NumericBoxEx();
            this.cb_s3 = new JalvirixCheckBox();
            this.p_c10 = new System.Windows.Forms.Panel();
            this.p_10 = new System.Windows.Forms.Panel();
            this.nb_p10 = new NumericBoxEx();
            this.cb_s10 = new JalvirixCheckBox();
            this.p_c2 = new System.Windows.Forms.Panel();
            this.p_2 = new System.Windows.Forms.Panel();
            this.nb_p2 = new NumericBoxEx();
            this.cb_s2 = new JalvirixCheckBox();
            this.p_c9 = new System.Windows.Forms.Panel();
            this.p_9 = new System.Windows.Forms.Panel();
            this.nb_p9 = new NumericBoxEx();
            this.cb_s9 = new JalvirixCheckBox();
            this.p_c1 = new System.Windows.Forms.Panel();
            this.p_1 = new System.Windows.Forms.Panel();
            this.nb_p1 = new NumericBoxEx();
            this.cb_s1 = new JalvirixCheckBox();
            this.p_c8 = new System.Windows.Forms.Panel();
            this.p_8 = new System.Windows.Forms.Panel();
            this.nb_p8 = new NumericBoxEx();
            this.cb_s8 = new JalvirixCheckBox();
            this.p_c0 = new System.Windows.Forms.Panel();
            this.p_0 = new System.Windows.Forms.Panel();
            this.nb_p0 = new NumericBoxEx();
            this.cb_s0 = new JalvirixCheckBox();
            this.label15 = new JalvirixLabel();
            this.b_save = new JalvirixButton();
            this.b_cancel = new JalvirixButton();
            this.tt_manageSceneInECG = new MetroFramework.Components.MetroToolTip();
            this.p_manageGroups.SuspendLayout();
            this.p_scenes.SuspendLayout();
            this.p_15.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.nb_p15)).BeginInit();
            this.p_7.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.nb_p7)).BeginInit();
            this.p_14.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.nb_p14)).BeginInit();
            this.p_6.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.nb_p6)).BeginInit();
            this.p_13.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.nb_p13)).BeginInit();
            this.p_5.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.nb_p5)).BeginInit();
            this.p_12.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.nb_p12)).BeginInit();
            this.p_4.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.nb_p4)).BeginInit();
            this.p_11.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.nb_p11)).BeginInit();
            this.p_3.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.nb_p3)).BeginInit();
            this.p_10.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.nb_p10)).BeginInit();
            this.p_2.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.nb_p2)).BeginInit();
            this.p_9.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.nb_p9)).BeginInit();
            this.p_1.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.nb_p1)).BeginInit();
            this.p_8.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.nb_p8)).BeginInit();
            this.p_0.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.nb_p0)).BeginInit();
            this.SuspendLayout();
            // 
            // p_manageGroups
            // 
            resources.ApplyResources(this.p_manageGroups, "p_manageGroups");
            this.p_manageGroups.Controls.Add(this.p_scenes);
            this.p_manageGroups.Controls.Add(this.label15);
            this.p_manageGroups.Controls.Add(this.b_save);
            this.p_manageGroups.Controls.Add(this.b_cancel);
            this.p_manageGroups.Name = "p_manageGroups";
            // 
            // p_scenes
            // 
            resources.ApplyResources(this.p_scenes, "p_scenes");
            this.p_scenes.Controls.Add(this.p_c15, 3, 7);
            this.p_scenes.Controls.Add(this.p_15, 2, 7);
            this.p_scenes.Controls.Add(this.p_c7, 1, 7);
            this.p_scenes.Controls.Add(this.p_7, 0, 7);
            this.p_scenes.Controls.Add(this.p_c14, 3, 6);
            this.p_scenes.Controls.Add(this.p_14, 2, 6);
            this.p_scenes.Controls.Add(this.p_c6, 1, 6);
            this.p_scenes.Controls.Add(this.p_6, 0, 6);
            this.p_scenes.Controls.Add(this.p_c13, 3, 5);
            this.p_scenes.Controls.Add(this.p_13, 2, 5);
            this.p_scenes.Controls.Add(this.p_c5, 1, 5);
            this.p_scenes.Controls.Add(this.p_5, 0, 5);
            this.p_scenes.Controls.Add(this.p_c12, 3, 4);
            this.p_scenes.Controls.Add(this.p_12, 2, 4);
            this.p_scenes.Controls.Add(this.p_c4, 1, 4);
            this.p_scenes.Controls.Add(this.p_4, 0, 4);
            this.p_scenes.Controls.Add(this.p_c11, 3, 3);
            this.p_scenes.Controls.Add(this.p_11, 2, 3);
            this.p_scenes.Controls.Add(this.p_c3, 1, 3);
            this.p_scenes.Controls.Add(this.p_3, 0, 3);
            this.p_scenes.Controls.Add(this.p_c10, 3, 2);
            this.p_scenes.Controls.Add(this.p_10, 2, 2);
            this.p_scenes.Controls.Add(this.p_c2, 1, 2);
            this.p_scenes.Controls.Add(this.p_2, 0, 2);
            this.p_scenes.Controls.Add(this.p_c9, 3, 1);
            this.p_scenes.Controls.Add(this.p_9, 2, 1);
            this.p_scenes.Controls.Add(this.p_c1, 1, 1);
            this.p_scenes.Controls.Add(this.p_1, 0, 1);
            this.p_scenes.Controls.Add(this.p_c8, 3, 0);
            this.p_scenes.Controls.Add(this.p_8, 2, 0);
            this.p_scenes.Controls.Add(this.p_c0, 1, 0);
            this.p_scenes.Controls.Add(this.p_0, 0, 0);
            this.p_scenes.Name = "p_scenes";
            // 
            // p_c15
            // 
            resources.ApplyResources(this.p_c15, "p_c15");
            this.p_c15.Name = "p_c15";
            // 
            // p_15
            // 
            this.p_15.Controls.Add(this.nb_p15);
            this.p_15.Controls.Add(this.cb_s15);
            resources.ApplyResources(this.p_15, "p_15");
            this.p_15.Name = "p_15";
            // 
            // nb_p15
            // 
            resources.ApplyResources(this.nb_p15, "nb_p15");
            this.nb_p15.JalvirixStyle = JalvirixNumericBoxStyle.OEM;
            this.nb_p15.Name = "nb_p15";
            this.nb_p15.Value = new decimal(new int[] { 50, 0, 0, 0 });
            // 
            // cb_s15
            // 
            resources.ApplyResources(this.cb_s15, "cb_s15");
            this.cb_s15.JalvirixStyle = JalvirixCheckboxStyle.OEM;
            this.cb_s15.Name = "cb_s15";
            this.cb_s15.CheckedChanged += new System.EventHandler(this.sceneCheckChanged);
            // 
            // p_c7
            // 
            resources.ApplyResources(this.p_c7, "p_c7");
            this.p_c7.Name = "p_c7";
            // 
            // p_7
            // 
            this.p_7.Controls.Add(this.nb_p7);
            this.p_7.Controls.Add(this.cb_s7);
            resources.ApplyResources(this.p_7, "p_7");
            this.p_7.Name = "p_7";
            // 
            // nb_p7
            // 
            resources.ApplyResources(this.nb_p7, "nb_p7");
            this.nb_p7.JalvirixStyle = JalvirixNumericBoxStyle.OEM;
            this.nb_p7.Name = "nb_p7";
            this.nb_p7.Value = new decimal(new int[] { 50, 0, 0, 0 });
            // 
            // cb_s7
            // 
            resources.ApplyResources(this.cb_s7, "cb_s7");
            this.cb_s7.JalvirixStyle = JalvirixCheckboxStyle.OEM;
            this.cb_s7.Name = "cb_s7";
            this.cb_s7.CheckedChanged += new System.EventHandler(this.sceneCheckChanged);
            // 
            // p_c14
            // 
            resources.ApplyResources(this.p_c14, "p_c14");
            this.p_c14.Name = "p_c14";
            // 
            // p_14
            // 
            this.p_14.Controls.Add(this.nb_p14);
            this.p_14.Controls.Add(this.cb_s14);
            resources.ApplyResources(this.p_14, "p_14");
            this.p_14.Name = "p_14";
            // 
            // nb_p14
            // 
            resources.ApplyResources(this.nb_p14, "nb_p14");
            this.nb_p14.JalvirixStyle = JalvirixNumericBoxStyle.OEM;
            this.nb_p14.Name = "nb_p14";
            this.nb_p14.Value = new decimal(new int[] { 50, 0, 0, 0 });
            // 
            // cb_s14
            // 
            resources.ApplyResources(this.cb_s14, "cb_s14");
            this.cb_s14.JalvirixStyle = JalvirixCheckboxStyle.OEM;
            this.cb_s14.Name = "cb_s14";
            this.cb_s14.CheckedChanged += new System.EventHandler(this.sceneCheckChanged);
            // 
            // p_c6
            // 
            resources.ApplyResources(this.p_c6, "p_c6");
            this.p_c6.Name = "p_c6";
            // 
            // p_6
            // 
            this.p_6.Controls.Add(this.nb_p6);
            this.p_6.Controls.Add(this.cb_s6);
            resources.ApplyResources(this.p_6, "p_6");
            this.p_6.Name = "p_6";
            // 
            // nb_p6
            // 
            resources.ApplyResources(this.nb_p6, "nb_p6");
            this.nb_p6.JalvirixStyle = JalvirixNumericBoxStyle.OEM;
            this.nb_p6.Name = "nb_p6";
            this.nb_p6.Value = new decimal(new int[] { 50, 0, 0, 0 });
            // 
            // cb_s6
            // 
            resources.ApplyResources(this.cb_s6, "cb_s6");
            this.cb_s6.JalvirixStyle = JalvirixCheckboxStyle.OEM;
            this.cb_s6.Name = "cb_s6";
            this.cb_s6.CheckedChanged += new System.EventHandler(this.sceneCheckChanged);
            // 
            // p_c13
            // 
            resources.ApplyResources(this.p_c13, "p_c13");
            this.p_c13.Name = "p_c13";
            // 
            // p_13
            // 
            this.p_13.Controls.Add(this.nb_p13);
            this.p_13.Controls.Add(this.cb_s13);
            resources.ApplyResources(this.p_13, "p_13");
            this.p_13.Name = "p_13";
            // 
            // nb_p13
            // 
            resources.ApplyResources(this.nb_p13, "nb_p13");
            this.nb_p13.JalvirixStyle = JalvirixNumericBoxStyle.OEM;
            this.nb_p13.Name = "nb_p13";
            this.nb_p13.Value = new decimal(new int[] { 50, 0, 0, 0 });
            // 
            // cb_s13
            // 
            resources.ApplyResources(this.cb_s13, "cb_s13");
            this.cb_s13.JalvirixStyle = JalvirixCheckboxStyle.OEM;
            this.cb_s13.Name = "cb_s13";
            this.cb_s13.CheckedChanged += new System.EventHandler(this.sceneCheckChanged);
            // 
            // p_c5
            // 
            resources.ApplyResources(this.p_c5, "p_c5");
            this.p_c5.Name = "p_c5";
            // 
            // p_5
            // 
            this.p_5.Controls.Add(this.nb_p5);
            this.p_5.Controls.Add(this.cb_s5);
            resources.ApplyResources(this.p_5, "p_5");
            this.p_5.Name = "p_5";
            // 
            // nb_p5
            // 
            resources.ApplyResources(this.nb_p5, "nb_p5");
            this.nb_p5.JalvirixStyle = JalvirixNumericBoxStyle.OEM;
            this.nb_p5.Name = "nb_p5";
            this.nb_p5.Value = new decimal(new int[] { 50, 0, 0, 0 });
            // 
            // cb_s5
            // 
            resources.ApplyResources(this.cb_s5, "cb_s5");
            this.cb_s5.JalvirixStyle = JalvirixCheckboxStyle.OEM;
            this.cb_s5.Name = "cb_s5";
            this.cb_s5.CheckedChanged += new System.EventHandler(this.sceneCheckChanged);
            // 
            // p_c12
            // 
            resources.ApplyResources(this.p_c12, "p_c12");
            this.p_c12.Name = "p_c12";
            // 
            // p_12
            // 
            this.p_12.Controls.Add(this.nb_p12);
            this.p_12.Controls.Add(this.cb_s12);
            resources.ApplyResources(this.p_12, "p_12");
            this.p_12.Name = "p_12";
            // 
            // nb_p12
            // 
            resources.ApplyResources(this.nb_p12, "nb_p12");
            this.nb_p12.JalvirixStyle = JalvirixNumericBoxStyle.OEM;
            this.nb_p12.Name = "nb_p12";
            this.nb_p12.Value = new decimal(new int[] { 50, 0, 0, 0 });
            // 
            // cb_s12
            // 
            resources.ApplyResources(this.cb_s12, "cb_s12");
            this.cb_s12.JalvirixStyle = JalvirixCheckboxStyle.OEM;
            this.cb_s12.Name = "cb_s12";
            this.cb_s12.CheckedChanged += new System.EventHandler(this.sceneCheckChanged);
            // 
            // p_c4
            // 
            resources.ApplyResources(this.p_c4, "p_c4");
            this.p_c4.Name = "p_c4";
            // 
            // p_4
            // 
            this.p_4.Controls.Add(this.nb_p4);
            this.p_4.Controls.Add(this.cb_s4);
            resources.ApplyResources(this.p_4, "p_4");
            this.p_4.Name = "p_4";
            // 
            // nb_p4
            // 
            resources.ApplyResources(this.nb_p4, "nb_p4");
            this.nb_p4.JalvirixStyle = JalvirixNumericBoxStyle.OEM;
            this.nb_p4.Name = "nb_p4";
            this.nb_p4.Value = new decimal(new int[] { 50, 0, 0, 0 });
            // 
            // cb_s4
            // 
            resources.ApplyResources(this.cb_s4, "cb_s4");
            this.cb_s4.JalvirixStyle = JalvirixCheckboxStyle.OEM;
            this.cb_s4.Name = "cb_s4";
            this.cb_s4.CheckedChanged += new System.EventHandler(this.sceneCheckChanged);
            // 
            // p_c11
            // 
            resources.ApplyResources(this.p_c11, "p_c11");
            this.p_c11.Name = "p_c11";
            // 
            // p_11
            // 
            this.p_11.Controls.Add(this.nb_p11);
            this.p_11.Controls.Add(this.cb_s11);
            resources.ApplyResources(this.p_11, "p_11");
            this.p_11.Name = "p_11";
            // 
            // nb_p11
            // 
            resources.ApplyResources(this.nb_p11, "nb_p11");
            this.nb_p11.JalvirixStyle = JalvirixNumericBoxStyle.OEM;
            this.nb_p11.Name = "nb_p11";
            this.nb_p11.Value = new decimal(new int[] { 50, 0, 0, 0 });
            // 
            // cb_s11
            // 
            resources.ApplyResources(this.cb_s11, "cb_s11");
            this.cb_s11.JalvirixStyle = JalvirixCheckboxStyle.OEM;
            this.cb_s11.Name = "cb_s11";
            this.cb_s11.CheckedChanged += new System.EventHandler(this.sceneCheckChanged);
            // 
            // p_c3
            // 
            resources.ApplyResources(this.p_c3, "p_c3");
            this.p_c3.Name = "p_c3";
            // 
            // p_3
            // 
            this.p_3.Controls.Add(this.nb_p3);
            this.p_3.Controls.Add(this.cb_s3);
            resources.ApplyResources(this.p_3, "p_3");
            this.p_3.Name = "p_3";
            // 
            // nb_p3
            // 
            resources.ApplyResources(this.nb_p3, "nb_p3");
            this.nb_p3.JalvirixStyle = JalvirixNumericBoxStyle.OEM;
            this.nb_p3.Name = "nb_p3";
            this.nb_p3.Value = new decimal(new int[] { 50, 0, 0, 0 });
            // 
            // cb_s3
            // 
            resources.ApplyResources(this.cb_s3, "cb_s3");
            this.cb_s3.JalvirixStyle = JalvirixCheckboxStyle.OEM;
            this.cb_s3.Name = "cb_s3";
            this.cb_s3.CheckedChanged += new System.EventHandler(this.sceneCheckChanged);
            // 
            // p_c10
            // 
            resources.ApplyResources(this.p_c10, "p_c10");
            this.p_c10.Name = "p_c10";
            // 
            // p_10
            // 
            this.p_10.Controls.Add(this.nb_p10);
            this.p_10.Controls.Add(this.cb_s10);
            resources.ApplyResources(this.p_10, "p_10");
            this.p_10.Name = "p_10";
            // 
            // nb_p10
            // 
            resources.ApplyResources(this.nb_p10, "nb_p10");
            this.nb_p10.JalvirixStyle = JalvirixNumericBoxStyle.OEM;
            this.nb_p10.Name = "nb_p10";
            this.nb_p10.Value = new decimal(new int[] { 50, 0, 0, 0 });
            // 
            // cb_s10
            // 
            resources.ApplyResources(this.cb_s10, "cb_s10");
            this.cb_s10.JalvirixStyle = JalvirixCheckboxStyle.OEM;
            this.cb_s10.Name = "cb_s10";
            this.cb_s10.CheckedChanged += new System.EventHandler(this.sceneCheckChanged);
            // 
            // p_c2
            // 
            resources.ApplyResources(this.p_c2, "p_c2");
            this.p_c2.Name = "p_c2";
            // 
            // p_2
            // 
            this.p_2.Controls.Add(this.nb_p2);
            this.p_2.Controls.Add(this.cb_s2);
            resources.ApplyResources(this.p_2, "p_2");
            this.p_2.Name = "p_2";
            // 
            // nb_p2
            // 
            resources.ApplyResources(this.nb_p2, "nb_p2");
            this.nb_p2.JalvirixStyle = JalvirixNumericBoxStyle.OEM;
            this.nb_p2.Name = "nb_p2";
            this.nb_p2.Value = new decimal(new int[] { 50, 0, 0, 0 });
            // 
            // cb_s2
            // 
            resources.ApplyResources(this.cb_s2, "cb_s2");
            this.cb_s2.JalvirixStyle = JalvirixCheckboxStyle.OEM;
            this.cb_s2.Name = "cb_s2";
            this.cb_s2.CheckedChanged += new System.EventHandler(this.sceneCheckChanged);
            // 
            // p_c9
            // 
            resources.ApplyResources(this.p_c9, "p_c9");
            this.p_c9.Name = "p_c9";
            // 
            // p_9
            // 
            this.p_9.Controls.Add(this.nb_p9);
            this.p_9.Controls.Add(this.cb_s9);
            resources.ApplyResources(this.p_9, "p_9");
            this.p_9.Name = "p_9";
            // 
            // nb_p9
            // 
            resources.ApplyResources(this.nb_p9, "nb_p9");
            this.nb_p9.JalvirixStyle = JalvirixNumericBoxStyle.OEM;
            this.nb_p9.Name = "nb_p9";
            this.nb_p9.Value = new decimal(new int[] { 50, 0, 0, 0 });
            // 
            // cb_s9
            // 
            resources.ApplyResources(this.cb_s9, "cb_s9");
            this.cb_s9.JalvirixStyle = JalvirixCheckboxStyle.OEM;
            this.cb_s9.Name = "cb_s9";
            this.cb_s9.CheckedChanged += new System.EventHandler(this.sceneCheckChanged);
            // 
            // p_c1
            // 
            resources.ApplyResources(this.p_c1, "p_c1");
            this.p_c1.Name = "p_c1";
            // 
            // p_1
            // 
            this.p_1.Controls.Add(this.nb_p1);
            this.p_1.Controls.Add(this.cb_s1);
            resources.ApplyResources(this.p_1, "p_1");
            this.p_1.Name = "p_1";
            // 
            // nb_p1
            // 
            resources.ApplyResources(this.nb_p1, "nb_p1");
            this.nb_p1.JalvirixStyle = JalvirixNumericBoxStyle.OEM;
            this.nb_p1.Name = "nb_p1";
            this.nb_p1.Value = new decimal(new int[] { 50, 0, 0, 0 });
            // 
            // cb_s1
            // 
            resources.ApplyResources(this.cb_s1, "cb_s1");
            this.cb_s1.JalvirixStyle = JalvirixCheckboxStyle.OEM;
            this.cb_s1.Name = "cb_s1";
            this.cb_s1.CheckedChanged += new System.EventHandler(this.sceneCheckChanged);
            // 
            // p_c8
            // 
            resources.ApplyResources(this.p_c8, "p_c8");
            this.p_c8.Name = "p_c8";
            // 
            // p_8
            // 
            this.p_8.Controls.Add(this.nb_p8);
            this.p_8.Controls.Add(this.cb_s8);
            resources.ApplyResources(this.p_8, "p_8");
            this.p_8.Name = "p_8";
            // 
            // nb_p8
            // 
            resources.ApplyResources(this.nb_p8, "nb_p8");
            this.nb_p8.JalvirixStyle = JalvirixNumericBoxStyle.OEM;
            this.nb_p8.Name = "nb_p8";
            this.nb_p8.Value = new decimal(new int[] { 50, 0, 0, 0 });
            // 
            // cb_s8
            // 
            resources.ApplyResources(this.cb_s8, "cb_s8");
            this.cb_s8.JalvirixStyle = JalvirixCheckboxStyle.OEM;
            this.cb_s8.Name = "cb_s8";
            this.cb_s8.CheckedChanged += new System.EventHandler(this.sceneCheckChanged);
            // 
            // p_c0
            // 
            resources.ApplyResources(this.p_c0, "p_c0");
            this.p_c0.Name = "p_c0";
            // 
            // p_0
            // 
            this.p_0.Controls.Add(this.nb_p0);
            this.p_0.Controls.Add(this.cb_s0);
            resources.ApplyResources(this.p_0, "p_0");
            this.p_0.Name = "p_0";
            // 
            // nb_p0
            // 
            resources.ApplyResources(this.nb_p0, "nb_p0");
            this.nb_p0.JalvirixStyle = JalvirixNumericBoxStyle.OEM;
            this.nb_p0.Name = "nb_p0";
            this.nb_p0.Value = new decimal(new int[] { 50, 0, 0, 0 });
            // 
            // cb_s0
            // 
            resources.ApplyResources(this.cb_s0, "cb_s0");
            this.cb_s0.JalvirixStyle = JalvirixCheckboxStyle.OEM;
            this.cb_s0.Name = "cb_s0";
            this.cb_s0.CheckedChanged += new System.EventHandler(this.sceneCheckChanged);
            // 
            // label15
            // 
            resources.ApplyResources(this.label15, "label15");
            this.label15.ForeColor = System.Drawing.Color.Black;
            this.label15.JalvirixStyle = JalvirixLabelStyle.Small;
            this.label15.Name = "label15";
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
            // tt_manageSceneInECG
            // 
            this.tt_manageSceneInECG.Style = MetroFramework.MetroColorStyle.Blue;
            this.tt_manageSceneInECG.StyleManager = null;
            this.tt_manageSceneInECG.Theme = MetroFramework.MetroThemeStyle.Light;
            // 
            // frmEcgScenes
            // 
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ControlBox = false;
            this.Controls.Add(this.p_manageGroups);
            this.KeyPreview = true;
            this.MaximizeBox = false;
            this.Name = "frmEcgScenes";
            this.Resizable = false;
            this.ShadowType = MetroFramework.Forms.MetroFormShadowType.AeroShadow;
            this.ShowInTaskbar = false;
            this.SizeGripStyle = System.Windows.Forms.SizeGripStyle.Hide;
            this.Load += new System.EventHandler(this.frmECGGroups_Load);
            this.p_manageGroups.ResumeLayout(false);
            this.p_scenes.ResumeLayout(false);
            this.p_15.ResumeLayout(false);
            this.p_15.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.nb_p15)).EndInit();
            this.p_7.ResumeLayout(false);
            this.p_7.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.nb_p7)).EndInit();
            this.p_14.ResumeLayout(false);
            this.p_14.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.nb_p14)).EndInit();
            this.p_6.ResumeLayout(false);
            this.p_6.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.nb_p6)).EndInit();
            this.p_13.ResumeLayout(false);
            this.p_13.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.nb_p13)).EndInit();
            this.p_5.ResumeLayout(false);
            this.p_5.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.nb_p5)).EndInit();
            this.p_12.ResumeLayout(false);
            this.p_12.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.nb_p12)).EndInit();
            this.p_4.ResumeLayout(false);
            this.p_4.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.nb_p4)).EndInit();
            this.p_11.ResumeLayout(false);
            this.p_11.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.nb_p11)).EndInit();
            this.p_3.ResumeLayout(false);
            this.p_3.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.nb_p3)).EndInit();
            this.p_10.ResumeLayout(false);
            this.p_10.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.nb_p10)).EndInit();
            this.p_2.ResumeLayout(false);
            this.p_2.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.nb_p2)).EndInit();
            this.p_9.ResumeLayout(false);
            this.p_9.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.nb_p9)).EndInit();
            this.p_1.ResumeLayout(false);
            this.p_1.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.nb_p1)).EndInit();
            this.p_8.ResumeLayout(false);
            this.p_8.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.nb_p8)).EndInit();
            this.p_0.ResumeLayout(false);
            this.p_0.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.nb_p0)).EndInit();
            this.ResumeLayout(false);
        }

        #endregion

        protected internal System.Windows.Forms.Panel p_manageGroups;
        private NumericBoxEx nb_p0;
        private NumericBoxEx nb_p15;
        private NumericBoxEx nb_p10;
        private NumericBoxEx nb_p11;
        private NumericBoxEx nb_p12;
        private NumericBoxEx nb_p13;
        private NumericBoxEx nb_p14;
        private NumericBoxEx nb_p9;
        private NumericBoxEx nb_p8;
        private NumericBoxEx nb_p7;
        private NumericBoxEx nb_p2;
        private NumericBoxEx nb_p3;
        private NumericBoxEx nb_p4;
        private NumericBoxEx nb_p5;
        private NumericBoxEx nb_p6;
        private NumericBoxEx nb_p1;
        private JalvirixButton b_save;
        private JalvirixButton b_cancel;
        private JalvirixLabel label15;
        private JalvirixCheckBox cb_s8;
        private JalvirixCheckBox cb_s2;
        private JalvirixCheckBox cb_s3;
        private JalvirixCheckBox cb_s4;
        private JalvirixCheckBox cb_s5;
        private JalvirixCheckBox cb_s6;
        private JalvirixCheckBox cb_s7;
        private JalvirixCheckBox cb_s1;
        private JalvirixCheckBox cb_s0;
        private JalvirixCheckBox cb_s10;
        private JalvirixCheckBox cb_s11;
        private JalvirixCheckBox cb_s12;
        private JalvirixCheckBox cb_s13;
        private JalvirixCheckBox cb_s14;
        private JalvirixCheckBox cb_s15;
        private JalvirixCheckBox cb_s9;
        private System.Windows.Forms.TableLayoutPanel p_scenes;
        private System.Windows.Forms.Panel p_c15;
        private System.Windows.Forms.Panel p_15;
        private System.Windows.Forms.Panel p_c7;
        private System.Windows.Forms.Panel p_7;
        private System.Windows.Forms.Panel p_c14;
        private System.Windows.Forms.Panel p_14;
        private System.Windows.Forms.Panel p_c6;
        private System.Windows.Forms.Panel p_6;
        private System.Windows.Forms.Panel p_c13;
        private System.Windows.Forms.Panel p_13;
        private System.Windows.Forms.Panel p_c5;
        private System.Windows.Forms.Panel p_5;
        private System.Windows.Forms.Panel p_c12;
        private System.Windows.Forms.Panel p_12;
        private System.Windows.Forms.Panel p_c4;
        private System.Windows.Forms.Panel p_4;
        private System.Windows.Forms.Panel p_c11;
        private System.Windows.Forms.Panel p_11;
        private System.Windows.Forms.Panel p_c3;
        private System.Windows.Forms.Panel p_3;
        private System.Windows.Forms.Panel p_c10;
        private System.Windows.Forms.Panel p_10;
        private System.Windows.Forms.Panel p_c2;
        private System.Windows.Forms.Panel p_2;
        private System.Windows.Forms.Panel p_c9;
        private System.Windows.Forms.Panel p_9;
        private System.Windows.Forms.Panel p_c1;
        private System.Windows.Forms.Panel p_1;
        private System.Windows.Forms.Panel p_c8;
        private System.Windows.Forms.Panel p_8;
        private System.Windows.Forms.Panel p_c0;
        private System.Windows.Forms.Panel p_0;
        private MetroFramework.Components.MetroToolTip tt_manageSceneInECG;
    }
}
