/*
 * Lets the user choose which grid columns are visible, listing the common, internal and external
 * columns as checkboxes in three flow panels, one checkbox per column in list order. Load builds
 * the checkboxes and hides those not offered for selection; Ctrl+Alt+D reveals them. Save needs at
 * least one checked internal box, plus one external box when external columns exist. It then
 * refills the caller's three lists in place with new columns carrying only the Visible flag, sets
 * FormModified and closes with DialogResult.OK. Checkbox i and column i must stay aligned, because
 * both the change check and the rebuild match them by position.
 */
namespace QuameTix
{
  using System;
  using System.Linq;
  using System.Windows.Forms;

  public class frmSignalsConfiguration : MetroFramework.Forms.MetroForm
  {
    protected internal System.ComponentModel.IContainer components;
    protected internal JalvirixButton b_save;
    protected internal JalvirixButton b_cancel;
    protected internal JalvirixLabel l_Common;
    protected internal System.Windows.Forms.Panel panel1;
    protected internal JalvirixLabel l_External;
    protected internal JalvirixLabel l_Internal;
    protected internal System.Windows.Forms.FlowLayoutPanel flp_external;
    protected internal System.Windows.Forms.FlowLayoutPanel flp_common;
    protected internal System.Windows.Forms.FlowLayoutPanel flp_internal;

    public frmSignalsConfiguration()
    {
      this.InitializeComponent();
    }

    /// <summary>
    /// Stores the caller's list references, so Save's in-place rebuild changes the lists the caller
    /// holds. Null selectable arrays offer every internal column and every external column except
    /// index 0.
    /// </summary>
    public frmSignalsConfiguration(System.Collections.Generic.List<DataGridViewColumn> commonCols , System.Collections.Generic.List<DataGridViewColumn> internalCols , System.Collections.Generic.List<DataGridViewColumn> externalCols , string internalName , string externalName, int[] internalIdxSelectables = null, int[] externalIdxSelectables = null, bool conversionIsAllowed=false)
    {
      this.CommonCols = commonCols;
      this.InternalCols = internalCols;
      this.ExternalCols = externalCols;
      this.internalProtocol = internalName;
      this.externalProtocol = externalName;
      this.conversionAllowed = conversionIsAllowed;
      this._internalIdxSelectables = internalIdxSelectables;
      this._externalIdxSelectables = externalIdxSelectables;
      this.InitializeComponent();
      JalvirixAnalytics.TrackScreen(this.Name);
    }

    public System.Collections.Generic.List<DataGridViewColumn> CommonCols
    {
      get;
      set;
    }

    public System.Collections.Generic.List<DataGridViewColumn> InternalCols
    {
      get;
      set;
    }

    public System.Collections.Generic.List<DataGridViewColumn> ExternalCols
    {
      get;
      set;
    }

    private string internalProtocol;
    private string externalProtocol;

    private int[] _internalIdxSelectables;
    public int[] InternalIdxSelectables
    {
      get => _internalIdxSelectables;
      set => _internalIdxSelectables = value;
    }

    private int[] _externalIdxSelectables;
    public int[] ExternalIdxSelectables
    {
      get => _externalIdxSelectables;
      set => _externalIdxSelectables = value;
    }
    private bool conversionAllowed;

    /// <summary>
    /// Whether Save changed the visibility of any column.
    /// </summary>
    public bool FormModified { get; private set; }

    /// <summary>
    /// Compares checkbox i with column i up to the shorter of the two counts and stops at the first
    /// difference. It must run before Save clears the lists, because it reads their old Visible
    /// values.
    /// </summary>
    private static bool VisibilityChanged(FlowLayoutPanel flp, System.Collections.Generic.List<DataGridViewColumn> cols)
    {
      for (int i = 0; i < flp.Controls.Count && i < cols.Count; i++)
      {
        if (((JalvirixCheckBox)flp.Controls[i]).Checked != cols[i].Visible)
        {
          return true;
        }
      }
      return false;
    }
    private void frmSignalsConfiguration_Load(object sender, EventArgs e)
    {
      // Tab order is set before the checkboxes exist; each checkbox gets its own TabIndex when it
      // is added.
      TabOrderManager tom = new TabOrderManager(this);
      tom.SetTabOrder();
      // A null list leaves its panel empty.
      if (this.CommonCols != null)
      {
        for (int i = 0; i < CommonCols.Count; i++)
        {
          // Common column 4 is added but hidden; Ctrl+Alt+D shows it only when conversion is
          // allowed.
          bool isNotConvCheckBox = i != 4;
          if (this.CommonCols[i].Visible)
          {
            this.AddCheckBoxToPanel(this.flp_common, this.CommonCols[i].Name, true, isNotConvCheckBox);
          }
          else
          {
            this.AddCheckBoxToPanel(this.flp_common, this.CommonCols[i].Name, false, isNotConvCheckBox);
          }
        }
      }
      if (this.InternalCols != null)
      {
        for (int i = 0; i < this.InternalCols.Count; i++)
        {
          // Indices missing from the array still get a checkbox, hidden, so positions stay
          // aligned. Example: selectables {0, 2} over four columns hides checkboxes 1 and 3.
          bool isSelectable = _internalIdxSelectables!=null ? _internalIdxSelectables.ToList().Exists(x => x == i) : true;
          if (this.InternalCols[i].Visible)
          {
            this.AddCheckBoxToPanel(this.flp_internal, this.InternalCols[i].Name, true, isSelectable);
          }
          else
          {
            this.AddCheckBoxToPanel(this.flp_internal, this.InternalCols[i].Name, false, isSelectable);
          }
        }
      }
      if (this.ExternalCols != null)
      {
        for (int i = 0; i < this.ExternalCols.Count; i++)
        {
          // External checkbox 0 is always hidden, even when index 0 appears in the selectable
          // array.
          bool isSelectable = i != 0 &&
            (_externalIdxSelectables!=null ? _externalIdxSelectables.ToList().Exists(x => x == i) : true);
          if (this.ExternalCols[i].Visible)
          {
            this.AddCheckBoxToPanel(this.flp_external, this.ExternalCols[i].Name, true, isSelectable);
          }
          else
          {
            this.AddCheckBoxToPanel(this.flp_external, this.ExternalCols[i].Name, false, isSelectable);
          }
        }
      }
      this.l_Internal.Text = this.internalProtocol;
      this.l_External.Text = this.externalProtocol;
    }

    private void AddCheckBoxToPanel(FlowLayoutPanel flp, string name, bool isChecked, bool selectable = true)
    {
      // TabIndex is the panel's count before this box is added, giving 0, 1, 2 in insertion order.
      // A hidden box keeps its Checked state.
      JalvirixCheckBox checkB = new JalvirixCheckBox {
        Text = name,
        Height = 15,
        Checked = isChecked,
        JalvirixStyle = JalvirixCheckboxStyle.OEM,
        TabIndex = flp.Controls.Count,
        Visible = selectable
      };
      flp.Controls.Add(checkB);
      checkB.Margin = new Padding(0 , 4 , 0 , 4);
    }

    private void b_cancel_Click(object sender, EventArgs e)
    {
      this.DialogResult = DialogResult.Cancel;
      this.Close();
    }

    private void b_Save_Click(object sender, EventArgs e)
    {
      // These checks also count hidden checkboxes, so a hidden but checked internal box satisfies
      // the rule.
      bool result = this.flp_internal.Controls.Cast<JalvirixCheckBox>().Any(x => x.Checked);
      bool external = this.flp_external.Controls.Cast<JalvirixCheckBox>().Any(x => x.Checked);
      if ((this.ExternalCols.Count == 0 && result == false))
      {
        MetroFramework.MetroMessageBox.Show(this, Properties.Resources.message_columnSelect, "", MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
        // Returning here leaves the dialog open and the lists as they were.
        return;
      }
      // With external columns present, both an internal and an external box must be checked.
      if ((this.ExternalCols.Count != 0 && (result == false || external == false)))
      {
        MetroFramework.MetroMessageBox.Show(this, Properties.Resources.message_columnSelect, "", MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
        return;
      }
      // Once true, FormModified stays true for this instance even if a later Save changes nothing;
      // the || chain stops at the first panel with a change.
      this.FormModified = this.FormModified || VisibilityChanged(this.flp_common, this.CommonCols) || VisibilityChanged(this.flp_internal, this.InternalCols)
        || VisibilityChanged(this.flp_external, this.ExternalCols);
      // The caller's lists are emptied and refilled in checkbox order. The new columns have no
      // name or other settings, so position is the only link back to the original columns.
      this.CommonCols.Clear();
      this.InternalCols.Clear();
      this.ExternalCols.Clear();
      for (int i = 0; i < this.flp_common.Controls.Count; i++)
      {
        System.Windows.Forms.DataGridViewColumn gridViewColumn = new System.Windows.Forms.DataGridViewColumn();
        if (((JalvirixCheckBox)this.flp_common.Controls[i]).Checked)
        {
          gridViewColumn.Visible = true;
        }
        else
        {
          gridViewColumn.Visible = false;
        }
        this.CommonCols.Add(gridViewColumn);
      }
      for (int i = 0; i < this.flp_internal.Controls.Count; i++)
      {
        System.Windows.Forms.DataGridViewColumn gridViewColumn = new System.Windows.Forms.DataGridViewColumn();
        if (((JalvirixCheckBox)this.flp_internal.Controls[i]).Checked)
        {
          gridViewColumn.Visible = true;
        }
        else
        {
          gridViewColumn.Visible = false;
        }
        this.InternalCols.Add(gridViewColumn);
      }
      for (int i = 0; i < this.flp_external.Controls.Count; i++)
      {
        System.Windows.Forms.DataGridViewColumn gridViewColumn = new System.Windows.Forms.DataGridViewColumn();
        if (((JalvirixCheckBox)this.flp_external.Controls[i]).Checked)
        {
          gridViewColumn.Visible = true;
        }
        else
        {
          gridViewColumn.Visible = false;
        }
        this.ExternalCols.Add(gridViewColumn);
      }
      this.DialogResult = DialogResult.OK;
      this.Close();
    }

    private void frmSignalsConfiguration_KeyDown(object sender , KeyEventArgs e)
    {
      // KeyPreview, set in InitializeComponent, lets the form see this key before the focused
      // control does. Boxes revealed here stay visible, because nothing hides them again.
      if ((e.Control && e.Alt) && e.KeyCode == Keys.D)
      {
        if (this.flp_external.Controls.Count > 0)
        {
          this.flp_external.Controls[0].Visible = true;
        }
        if (conversionAllowed)
        {
          this.flp_common.Controls[4].Visible = true;
        }
        if (_internalIdxSelectables != null)
        {
          for (int i = 0; i < this.flp_internal.Controls.Count; i++)
          {
            // Boxes whose index is missing from the selectable array are the ones Load hid, so
            // exactly those are shown.
            if (!_internalIdxSelectables.ToList().Exists(x => x == i))
            {
              this.flp_internal.Controls[i].Visible = true;
            }
          }
        }
        if (_externalIdxSelectables != null)
        {
          for (int i = 0; i < this.flp_external.Controls.Count; i++)
          {
            if (!_externalIdxSelectables.ToList().Exists(x => x == i))
            {
              this.flp_external.Controls[i].Visible = true;
            }
          }
        }
      }
    }

    protected override void Dispose(bool disposing)
    {
      if (disposing && this.components != null)
      {
        this.components.Dispose();
      }
      base.Dispose(disposing);
    }

    /// <summary>
    /// Sizes, positions and texts come from the form's resources through ApplyResources; the three
    /// flow panels start empty and Load fills them.
    /// </summary>
    private void InitializeComponent()
    {
      System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(frmSignalsConfiguration));
      this.b_save = new JalvirixButton();
      this.b_cancel = new JalvirixButton();
      this.l_Common = new JalvirixLabel();
      this.panel1 = new System.Windows.Forms.Panel();
      this.flp_common = new System.Windows.Forms.FlowLayoutPanel();
      this.flp_internal = new System.Windows.Forms.FlowLayoutPanel();
      this.flp_external = new System.Windows.Forms.FlowLayoutPanel();
      this.l_External = new JalvirixLabel();
      this.l_Internal = new JalvirixLabel();
      this.panel1.SuspendLayout();
      this.SuspendLayout();
      // 
      // b_save
      // 
      resources.ApplyResources(this.b_save, "b_save");
      this.b_save.JalvirixStyle = JalvirixButtonStyle.OEM;
      this.b_save.Name = "b_save";
      this.b_save.Click += new System.EventHandler(this.b_Save_Click);
      // 
      // b_cancel
      // 
      resources.ApplyResources(this.b_cancel, "b_cancel");
      this.b_cancel.JalvirixStyle = JalvirixButtonStyle.OEM;
      this.b_cancel.Name = "b_cancel";
      this.b_cancel.Click += new System.EventHandler(this.b_cancel_Click);
      // 
      // l_Common
      // 
      resources.ApplyResources(this.l_Common, "l_Common");
      this.l_Common.BackColor = System.Drawing.Color.White;
      this.l_Common.ForeColor = System.Drawing.Color.Black;
      this.l_Common.JalvirixStyle = JalvirixLabelStyle.Small;
      this.l_Common.Name = "l_Common";
      // 
      // panel1
      // 
      resources.ApplyResources(this.panel1, "panel1");
      this.panel1.Controls.Add(this.flp_common);
      this.panel1.Controls.Add(this.flp_internal);
      this.panel1.Controls.Add(this.flp_external);
      this.panel1.Controls.Add(this.l_External);
      this.panel1.Controls.Add(this.l_Common);
      this.panel1.Controls.Add(this.l_Internal);
      this.panel1.Controls.Add(this.b_cancel);
      this.panel1.Controls.Add(this.b_save);
      this.panel1.Name = "panel1";
      // 
      // flp_common
      // 
      resources.ApplyResources(this.flp_common, "flp_common");
      this.flp_common.Name = "flp_common";
      // 
      // flp_internal
      // 
      resources.ApplyResources(this.flp_internal, "flp_internal");
      this.flp_internal.Name = "flp_internal";
      // 
      // flp_external
      // 
      resources.ApplyResources(this.flp_external, "flp_external");
      this.flp_external.Name = "flp_external";
      // 
      // l_External
      // 
      resources.ApplyResources(this.l_External, "l_External");
      this.l_External.BackColor = System.Drawing.Color.White;
      this.l_External.ForeColor = System.Drawing.Color.Black;
      this.l_External.JalvirixStyle = JalvirixLabelStyle.Small;
      this.l_External.Name = "l_External";
      // 
      // l_Internal
      // 
      resources.ApplyResources(this.l_Internal, "l_Internal");
      this.l_Internal.BackColor = System.Drawing.Color.White;
      this.l_Internal.ForeColor = System.Drawing.Color.Black;
      this.l_Internal.JalvirixStyle = JalvirixLabelStyle.Small;
      this.l_Internal.Name = "l_Internal";
      // 
      // frmSignalsConfiguration
      // 
      this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.None;
      resources.ApplyResources(this, "$this");
      this.ControlBox = false;
      this.Controls.Add(this.panel1);
      this.KeyPreview = true;
      this.MaximizeBox = false;
      this.Name = "frmSignalsConfiguration";
      this.Resizable = false;
      this.ShadowType = MetroFramework.Forms.MetroFormShadowType.AeroShadow;
      this.ShowInTaskbar = false;
      this.ShowMessageCancel = false;
      this.SizeGripStyle = System.Windows.Forms.SizeGripStyle.Hide;
      this.Load += new System.EventHandler(this.frmSignalsConfiguration_Load);
      this.KeyDown += new System.Windows.Forms.KeyEventHandler(this.frmSignalsConfiguration_KeyDown);
      this.panel1.ResumeLayout(false);
      this.panel1.PerformLayout();
      this.ResumeLayout(false);
    }
  }
}
