namespace QuameTix.Protocols.DALI.External
{
	partial class frm_additionalDevices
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
			System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(frm_additionalDevices));
			this.p_additionalTypes = new System.Windows.Forms.Panel();
			this.b_cancelAdditionalDevices = new QuameTix.JalvirixButton();
			this.b_applyAdditionalDevices = new QuameTix.JalvirixButton();
			this.jalvirixLabel1 = new QuameTix.JalvirixLabel();
			this.tt_ECGAdditionalsDevices = new MetroFramework.Components.MetroToolTip();
			this.p_additionalTypes.SuspendLayout();
			this.SuspendLayout();
			// 
			// p_additionalTypes
			// 
			this.p_additionalTypes.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
			this.p_additionalTypes.Controls.Add(this.b_cancelAdditionalDevices);
			this.p_additionalTypes.Controls.Add(this.b_applyAdditionalDevices);
			this.p_additionalTypes.Controls.Add(this.jalvirixLabel1);
			this.p_additionalTypes.Location = new System.Drawing.Point(0, 32);
			this.p_additionalTypes.Name = "p_additionalTypes";
			this.p_additionalTypes.Size = new System.Drawing.Size(344, 188);
			this.p_additionalTypes.TabIndex = 3;
			// 
			// b_cancelAdditionalDevices
			// 
			this.b_cancelAdditionalDevices.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
			this.b_cancelAdditionalDevices.JalvirixStyle = QuameTix.JalvirixButtonStyle.OEM;
			this.b_cancelAdditionalDevices.Location = new System.Drawing.Point(256, 152);
			this.b_cancelAdditionalDevices.Name = "b_cancelAdditionalDevices";
			this.b_cancelAdditionalDevices.Size = new System.Drawing.Size(75, 23);
			this.b_cancelAdditionalDevices.TabIndex = 5;
			this.b_cancelAdditionalDevices.Text = "Cancel";
			this.b_cancelAdditionalDevices.UseVisualStyleBackColor = true;
			this.b_cancelAdditionalDevices.Click += new System.EventHandler(this.b_cancelAdditionalDevices_Click);
			// 
			// b_applyAdditionalDevices
			// 
			this.b_applyAdditionalDevices.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
			this.b_applyAdditionalDevices.JalvirixStyle = QuameTix.JalvirixButtonStyle.OEM;
			this.b_applyAdditionalDevices.Location = new System.Drawing.Point(16, 152);
			this.b_applyAdditionalDevices.Name = "b_applyAdditionalDevices";
			this.b_applyAdditionalDevices.Size = new System.Drawing.Size(75, 23);
			this.b_applyAdditionalDevices.TabIndex = 4;
			this.b_applyAdditionalDevices.Text = "Apply";
			this.b_applyAdditionalDevices.UseVisualStyleBackColor = true;
			this.b_applyAdditionalDevices.Click += new System.EventHandler(this.b_applyAdditionalDevices_Click);
			// 
			// jalvirixLabel1
			// 
			this.jalvirixLabel1.AutoSize = true;
			this.jalvirixLabel1.Font = new System.Drawing.Font("Segoe UI", 9F);
			this.jalvirixLabel1.ForeColor = System.Drawing.Color.Black;
			this.jalvirixLabel1.JalvirixStyle = QuameTix.JalvirixLabelStyle.Small;
			this.jalvirixLabel1.Location = new System.Drawing.Point(13, 12);
			this.jalvirixLabel1.Name = "jalvirixLabel1";
			this.jalvirixLabel1.Size = new System.Drawing.Size(130, 15);
			this.jalvirixLabel1.TabIndex = 3;
			this.jalvirixLabel1.Text = "Additional device types";
			// 
			// tt_ECGAdditionalsDevices
			// 
			this.tt_ECGAdditionalsDevices.Style = MetroFramework.MetroColorStyle.Teal;
			this.tt_ECGAdditionalsDevices.StyleManager = null;
			this.tt_ECGAdditionalsDevices.Theme = MetroFramework.MetroThemeStyle.Light;
			// 
			// frm_additionalDevices
			// 
			this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			this.ClientSize = new System.Drawing.Size(343, 219);
			this.Controls.Add(this.p_additionalTypes);
			this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
			this.Name = "frm_additionalDevices";
			this.Resizable = false;
			this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
			this.Text = "ECG Additional devices";
			this.p_additionalTypes.ResumeLayout(false);
			this.p_additionalTypes.PerformLayout();
			this.ResumeLayout(false);

		}

        #endregion

        private System.Windows.Forms.Panel p_additionalTypes;
		private JalvirixButton b_cancelAdditionalDevices;
		private JalvirixButton b_applyAdditionalDevices;
		private JalvirixLabel jalvirixLabel1;
		private MetroFramework.Components.MetroToolTip tt_ECGAdditionalsDevices;
	}
}
