/*
 * Shows a dialog with one checkbox per entry in a caller-supplied map of numbers to checked flags,
 * and on Apply writes each box's state back into that same map. The constructor builds no
 * checkboxes, so the caller must call AddAdditionalDevices before showing the form. Boxes named
 * cb_0 and cb_2 exclude each other.
 */
using CSharpAnalytics;
using QuameTix.Properties;
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;

namespace QuameTix.Protocols.DALI.External
{
	public partial class frm_additionalDevices : MetroFramework.Forms.MetroForm
	{
		public Dictionary<int, bool> types { get; set; }

		/// <summary>
		/// Set while the handler unchecks a box itself, so that the CheckedChanged raised by that
		/// change is ignored instead of re-running the exclusion.
		/// </summary>
		private bool autoChecking = false;

		public frm_additionalDevices(Dictionary<int, bool> _types)
		{
			Owner = Program.GetMainForm();
			types = _types;
			InitializeComponent();
			JalvirixAnalytics.TrackScreen(Name);
			SetCustomTooltips();
		}

		/// <summary>
		/// Sets the Custom ToolTip for each field
		/// </summary>
		public void SetCustomTooltips()
		{
			tt_ECGAdditionalsDevices.SetToolTip(b_applyAdditionalDevices, Properties.Resources.tt_b_apply);
			tt_ECGAdditionalsDevices.SetToolTip(b_cancelAdditionalDevices, Resources.tt_b_cancel);
			tt_ECGAdditionalsDevices.SetToolTip(p_additionalTypes, Resources.tt_p_additionalTypes);
		}

		/// <summary>
		/// Call method to create CheckBoxes
		/// </summary>
		public void AddAdditionalDevices()
		{
			CreateCheckboxes();
		}

		/// <summary>
		/// Creates checkboxes for the additional device types
		/// </summary>
		private void CreateCheckboxes()
		{
			// The first box sits at y=30 and each next one 22 pixels lower, so the third is at
			// y=74. Boxes are 25 high, so neighbours overlap by 3 pixels.
			int offset = 30;
			foreach (KeyValuePair<int, bool> item in types)
			{
				int numberReceived = item.Key;
				bool isChecked = item.Value;
				CheckBox cb = new CheckBox();
				DaliTypeEcg type = JalvirixDali.GetEcgTypeValueFromNumberReceived(numberReceived);
				// The name carries the converted type number, which EventCheckedChenged matches to
				// find cb_0 and cb_2.
				cb.Name = "cb_" + ((int)type).ToString();
				cb.Text = JalvirixDali.GetStringFromECGType(type);
				cb.Location = new System.Drawing.Point(14, offset);
				cb.Checked = isChecked;
				cb.MaximumSize = new System.Drawing.Size(200, 25);
				cb.Size = new System.Drawing.Size(200, 25);
				cb.CheckedChanged += new EventHandler(EventCheckedChenged);
				offset += 22;
				p_additionalTypes.Controls.Add(cb);
			}
		}

		private void EventCheckedChenged(object sender, EventArgs e)
		{
			if (!autoChecking)
			{
				CheckBox temp = (CheckBox)sender;
				// Any change to cb_0 or cb_2, checking or unchecking, unchecks the other one.
				// Other boxes are left alone.
				if (temp.Name == "cb_" + 0.ToString() || temp.Name == "cb_" + 2.ToString())
				{
					foreach (Control cb in p_additionalTypes.Controls)
					{
						if (cb is CheckBox)
						{
							if (temp.Name != cb.Name)
							{
								if ((cb.Name == "cb_" + 0.ToString()) || (cb.Name == "cb_" + 2.ToString()))
								{
									this.autoChecking = true;
									((CheckBox)cb).Checked = false;
									this.autoChecking = false;
								}
							}
						}
					}
				}
			}
		}

		private void b_applyAdditionalDevices_Click(object sender, EventArgs e)
		{
			DialogResult = DialogResult.OK;
			SaveAdditionalDevices();
			Close();
		}

		private void SaveAdditionalDevices()
		{
			foreach (Control cb in p_additionalTypes.Controls)
			{
				if (cb is CheckBox)
				{
					// The key is rebuilt from the label text through the type lookups rather than
					// taken from the original key, so each label must map back to a type.
					types[JalvirixDali.GetEcgTypeXblValue(JalvirixDali.GetECGTypeFromString(((CheckBox)cb).Text))] = ((CheckBox)cb).Checked;
				}
			}
		}

		private void b_cancelAdditionalDevices_Click(object sender, EventArgs e)
		{
			DialogResult = DialogResult.Cancel;
			Close();
		}
	}
}
