/*
 * Refreshes three catalogues in turn (IR codes, brands and models, then firmware) on a background
 * thread, while the form shows the current stage and a percentage. Loading the form starts the
 * worker. Each stage reports its progress through helpers that move label and progress bar updates
 * onto the UI thread. When the worker finishes, it sets DialogResult to OK only if every stage
 * succeeded, and GetBrands exposes the list gathered in the brand stage.
 */
using QuameTix.Protocols.IR.Models;
using MetroFramework.Controls;
using MetroFramework.Forms;
using System;
using System.Collections.Generic;
using System.Threading;
using System.Windows.Forms;

namespace QuameTix.Protocols.IR
{
    public partial class frmUpdateOta : MetroForm
    {
        /// <summary>
        /// These delegate shapes let SetTextInLabel and IncrementProgressBar call themselves again
        /// on the UI thread.
        /// </summary>
        private delegate void SetTextInLabelCallback(Label l, String text);
        private delegate void IncrementProgressBarCallback(MetroProgressBar pb, Int32 value);

        private RcfManager rcfManager;
        private string appName;
        /// <summary>
        /// The worker thread fills this during the brand stage, so it is null until that stage
        /// runs.
        /// </summary>
        private List<IrBrand> brands;
        private Thread otaServerThread;

        public frmUpdateOta(RcfManager rcfManager, string appName = "")
        {
            this.rcfManager = rcfManager;
            this.appName = appName;

            this.Owner = Program.GetMainForm();
            InitializeComponent();
            JalvirixAnalytics.TrackScreen(this.Name);
        }

        private void frmUpdateOta_Load(object sender, EventArgs e) {
            var tabOrderManager = new TabOrderManager(this);
            tabOrderManager.SetTabOrder();

            pb_scan.Maximum = 100;
            pb_scan.Value = 0;
            pb_scan.Step = 1024;
            pb_scan.Visible = true;

            l_percentScan.Text = "0 %";

            // The catalogue calls run off the UI thread so the form keeps repainting while they
            // work.
            otaServerThread = new Thread(InitializeCatalogue);
            otaServerThread.Start();
        }

        private bool UpdateOtaServer() {
            bool returnValue = true;

            // Initializing IR
            this.UpdateLabelStatus(Resources.lb_initiIr);
            this.UpdateProgressBar(0);
            // A failed stage only marks the result false. Later stages still run, so the bar still
            // reaches 100.
            if (!rcfManager.InitializeRcfCatalogue())
                returnValue = false;

            this.UpdateLabelStatus(Resources.lb_irInitialized);
            this.UpdateProgressBar(45);

            // Initializing Brands and Models
            this.UpdateLabelStatus(Resources.lb_initBrandsModels);
            this.UpdateProgressBar(50);
            brands = rcfManager.InitializeBrandCatalogue(out bool changes, false, this.appName);
            // The brand stage counts as failed when no changes are reported, even though brands is
            // still assigned.
            if (!changes) returnValue = false;

            // Initializing Firmware
            this.UpdateLabelStatus(Resources.lb_initFw);
            this.UpdateProgressBar(75);
            if (!rcfManager.InitializeFirmCatalogue())
                returnValue = false;

            // Update Finished
            this.UpdateLabelStatus(Resources.lb_updateFinsihed);
            this.UpdateProgressBar(100);

            // The one-second pause keeps the finished status visible before the dialog result is
            // set.
            Thread.Sleep(1000);
            return returnValue;
        }

        internal List<IrBrand> GetBrands()
        {
            return brands;
        }

        internal void InitializeCatalogue() {
            DialogResult result = this.UpdateOtaServer() ? DialogResult.OK : DialogResult.Cancel;
            // DialogResult is set through Invoke because the form must be changed on its own
            // thread.
            this.Invoke((MethodInvoker)(() => this.DialogResult = result));
        }

        internal void UpdateLabelStatus(string text) {
            SetTextInLabel(this.l_info, text);
        }

        internal void UpdateProgressBar(int value) {
            IncrementProgressBar(this.pb_scan, value);
            SetTextInLabel(this.l_percentScan, value + " %");
        }

        private void SetTextInLabel(Label l, String text) {
            {
                // On the worker thread this call goes back through Invoke to the form's thread,
                // and Update forces an immediate repaint.
                if (l.InvokeRequired) {
                    SetTextInLabelCallback d = new SetTextInLabelCallback(SetTextInLabel);
                    Invoke(d, new object[] { l, text });
                } else {
                    l.Text = text;
                    l.Update();
                }
            }
        }

        public void IncrementProgressBar(MetroProgressBar pb, Int32 value) {
            {
                if (pb.InvokeRequired) {
                    IncrementProgressBarCallback d = new IncrementProgressBarCallback(IncrementProgressBar);
                    Invoke(d, new object[] { pb, value });
                } else {
                    // Value is set to an absolute figure, such as 45 and then 50, so callers pass
                    // numbers from 0 up to the Maximum of 100.
                    pb.Value = value;
                    pb.Update();
                }
            }
        }
    }
}
