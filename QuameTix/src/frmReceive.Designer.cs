using System.Windows.Forms;

namespace QuameTix
{
    public partial class frmReceive : MetroFramework.Forms.MetroForm
    {
        #region Protected Form Fields

        protected internal System.ComponentModel.IContainer components;
        protected internal System.Windows.Forms.Panel p_discover;

        #endregion
        #region Private Form Fields

        private JalvirixButton b_cancel;
        private JalvirixLabel l_info;
        private JalvirixLabel l_percentScan;
        private MetroFramework.Controls.MetroProgressBar pb_scan;

        #endregion
        #region Form Utilities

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
            // The comm object outlives the dialog: a dialog that ended on its own (received or
            // failed) lets go of the transfer events here, as Cancel does, so a later transfer
            // does not reach a disposed dialog.
            if (disposing && _mComm != null)
            {
                _mComm.IncrementReceiveData -= UpdateReceptionProgressBar;
                _mComm.CompleteReceivedOK -= CompleteReceivedOK;
                _mComm.CompleteReceivedNOK -= CompleteReceivedNOK;
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(frmReceive));
            p_discover = new System.Windows.Forms.Panel();
            l_info = new JalvirixLabel();
            l_percentScan = new JalvirixLabel();
            b_cancel = new JalvirixButton();
            pb_scan = new MetroFramework.Controls.MetroProgressBar();
            p_discover.SuspendLayout();
            SuspendLayout();
            // 
            // p_discover
            // 
            resources.ApplyResources(p_discover, "p_discover");
            p_discover.Controls.Add(l_info);
            p_discover.Controls.Add(l_percentScan);
            p_discover.Controls.Add(b_cancel);
            p_discover.Controls.Add(pb_scan);
            p_discover.Name = "p_discover";
            // 
            // l_info
            // 
            resources.ApplyResources(l_info, "l_info");
            l_info.ForeColor = System.Drawing.Color.Black;
            l_info.JalvirixStyle = JalvirixLabelStyle.Small;
            l_info.Name = "l_info";
            // 
            // l_percentScan
            // 
            resources.ApplyResources(l_percentScan, "l_percentScan");
            l_percentScan.ForeColor = System.Drawing.Color.Black;
            l_percentScan.JalvirixStyle = JalvirixLabelStyle.Small;
            l_percentScan.Name = "l_percentScan";
            // 
            // b_cancel
            // 
            resources.ApplyResources(b_cancel, "b_cancel");
            b_cancel.JalvirixStyle = JalvirixButtonStyle.OEM;
            b_cancel.Name = "b_cancel";
            b_cancel.Click += b_cancel_Click;
            // 
            // pb_scan
            // 
            resources.ApplyResources(pb_scan, "pb_scan");
            pb_scan.Name = "pb_scan";
            // 
            // frmReceive
            // 
            resources.ApplyResources(this, "$this");
            AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            ControlBox = false;
            Controls.Add(p_discover);
            KeyPreview = true;
            MaximizeBox = false;
            MinimizeBox = false;
            Name = "frmReceive";
            Resizable = false;
            ShadowType = MetroFramework.Forms.MetroFormShadowType.AeroShadow;
            ShowInTaskbar = false;
            ShowMessageCancel = false;
            Load += frmReceive_Load;
            p_discover.ResumeLayout(false);
            p_discover.PerformLayout();
            ResumeLayout(false);
        }

        #endregion

    }
}
