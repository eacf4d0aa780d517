/*
 * Adds a white side panel of labels to a file dialog base class so a selected project file can be
 * previewed before it is opened. When the base raises its file-name event, the handler parses the
 * file as XML and fills the labels, and it turns the OK button off if parsing fails. The folder
 * event clears the labels and turns OK back on. InitializeComponent builds the panel and wires all
 * four handlers, so the constructor must call it before the dialog is shown.
 */
using FileDialogExtenders;
using Win32Types;
using System;
using System.ComponentModel;
using System.Drawing;
using System.IO;
using System.Reflection;
using System.Windows.Forms;
using System.Xml;

namespace QuameTix
{
    /// <summary>
    /// Open-file dialog with a side panel that previews a project file when one is selected,
    /// showing its protocols, compatible device, description, file time and last send time.
    /// </summary>
    public class CustomOpenFileDialog : FileDialogControlBase
    {
        protected internal IContainer components;
        protected internal Panel panel1;
        protected internal JalvirixLabel label6;
        protected internal JalvirixLabel label5;
        protected internal JalvirixLabel label4;
        protected internal JalvirixLabel label3;
        protected internal JalvirixLabel label2;
        protected internal JalvirixLabel label1;
        protected internal JalvirixLabel l_projectDescription;
        protected internal JalvirixLabel l_external;
        protected internal JalvirixLabel l_internal;
        protected internal JalvirixLabel l_sent;
        protected internal JalvirixLabel l_modified;
        protected internal JalvirixLabel l_projectName;
        protected internal JalvirixLabel label7;
        protected internal JalvirixLabel l_compatibleDevice;

        /// <summary>
        /// Read once when the class is first used. A dot is put in front of it and it is compared
        /// with the lowercased path, so with a value of xyz a path ending in .XYZ matches.
        /// </summary>
        private static string PROJECT_EXTENSION = JalvirixOem.ProjectExtension;

        // Constructor.
        public CustomOpenFileDialog()
        {
            // Without this call no handlers are attached, and selecting a file previews nothing.
            InitializeComponent();
        }

        /// <summary>
        /// Sets the starting folder to the folder that holds the running assembly, then lets the
        /// base class prepare the native dialog.
        /// </summary>
        protected override void OnPrepareMSDialog()
        {
            // Start browsing in the application folder.
            FileDlgInitialDirectory = Path.GetDirectoryName(Assembly.GetExecutingAssembly().Location);
            // The places bar is customised only when the OS major version is below 6.
            if (Environment.OSVersion.Version.Major < 6)
            {
                FileDialogPlaces.SetPlaces(MSDialog, new object[] { @"c:\", 17, 6, 4, 20 });
            }

            base.OnPrepareMSDialog();
        }

        /// <summary>
        /// Fills the preview only for names ending in PROJECT_EXTENSION. Only the path is
        /// lowercased, so PROJECT_EXTENSION must itself be lowercase to match.
        /// </summary>
        private void CustomOpenFileDialog_FileNameChanged(IWin32Window sender, string filePath)
        {
            // Load the preview if the file ends with PROJECT_EXTENSION
            if (filePath.ToLower().EndsWith("." + PROJECT_EXTENSION))
            {
                // Only paths with the project extension reach this block. Other names leave the
                // labels and the OK state as they were.
                try
                {
                    // OK is enabled before parsing. Any failure to load the file, or a missing
                    // Project root, Header or attribute, lands in the catch and disables it.
                    FileDlgEnableOkBtn = true;

                    // Load the file into and XML Document Object
                    XmlDocument projectXML = new XmlDocument();
                    // Throws if the file cannot be read or is not well-formed XML, and the catch
                    // below handles it.
                    projectXML.Load(filePath);

                    FileInfo file = new FileInfo(filePath);

                    // Read the root node.
                    XmlNodeList projectTag = projectXML.SelectNodes("Project");

                    {
                        // SelectNodes on the document only matches the root element, so Project
                        // must be the root.
                        l_internal.Text = projectTag[0].Attributes["InternalProtocol"].Value;
                        // Labels are set one at a time. If a later attribute or the Header is
                        // missing, the labels already set show this file while the rest still show
                        // the previous file.
                        l_compatibleDevice.Text = projectTag[0].Attributes["DeviceOrderCode"].Value;
                        l_external.Text = projectTag[0].Attributes["ExternalProtocol"].Value;
                        l_projectName.Text = Path.GetFileName(filePath);
                        l_projectDescription.Text = projectTag[0].Attributes["ProjectDescription"].Value;
                        // Local write time, formatted with the current culture's default date and
                        // time pattern.
                        l_modified.Text = file.LastWriteTime.ToString();

                        // Header must be a direct child of Project.
                        XmlNodeList headerData = projectTag[0].SelectNodes("Header");
                        // A TimeStamp of "-1" means never sent and is shown as "-".
                        if (headerData[0].Attributes["TimeStamp"].Value != "-1")
                        {
                            // The stored timestamp text is shown exactly as written in the file,
                            // without reformatting.
                            l_sent.Text = headerData[0].Attributes["TimeStamp"].Value;
                        }
                        else
                        {
                            l_sent.Text = "-";
                        }
                    }
                }
                catch (Exception)
                {
                    // Every exception type ends up here, and the labels are not cleared.
                    this.FileDlgEnableOkBtn = false;
                }

            }
        }

        /// <summary>
        /// Closing is never cancelled here.
        /// </summary>
        private void CustomOpenFileDialog_ClosingDialog(object sender, CancelEventArgs e)
        {
            // Setting Cancel to false lets the dialog close whichever button was used.
            e.Cancel = false;
        }

        /// <summary>
        /// Clears the preview whenever the folder changes. It also re-enables OK, so a file that
        /// failed to preview does not leave OK disabled.
        /// </summary>
        void CustomOpenFileDialog_FolderNameChanged(IWin32Window sender, string filePath)
        {
            l_internal.Text = string.Empty;
            l_external.Text = string.Empty;
            l_projectName.Text = string.Empty;
            l_modified.Text = string.Empty;
            l_sent.Text = string.Empty;
            l_projectDescription.Text = string.Empty;
            l_compatibleDevice.Text = string.Empty;
            FileDlgEnableOkBtn = true;
        }

        private void CustomOpenFileDialog_HelpRequested(object sender, HelpEventArgs hlpevent)
        {
            MessageBox.Show("Please add some specific help here");
        }

        /// <summary>
        /// The components container is disposed only when it is non-null, and the base class is
        /// always disposed after it.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing && components != null)
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// ApplyResources loads each control's layout and text from this class's resources by
        /// control name. The colour and style lines that follow it override any resource values.
        /// Layout is suspended while controls are added and resumed at the end.
        /// </summary>
        private void InitializeComponent()
        {
            ComponentResourceManager resources = new ComponentResourceManager(typeof(CustomOpenFileDialog));
            this.panel1 = new Panel();
            this.l_compatibleDevice = new JalvirixLabel();
            this.label7 = new JalvirixLabel();
            this.l_projectDescription = new JalvirixLabel();
            this.l_external = new JalvirixLabel();
            this.l_internal = new JalvirixLabel();
            this.l_sent = new JalvirixLabel();
            this.l_modified = new JalvirixLabel();
            this.l_projectName = new JalvirixLabel();
            this.label6 = new JalvirixLabel();
            this.label5 = new JalvirixLabel();
            this.label4 = new JalvirixLabel();
            this.label3 = new JalvirixLabel();
            this.label2 = new JalvirixLabel();
            this.label1 = new JalvirixLabel();
            this.panel1.SuspendLayout();
            this.SuspendLayout();
            // 
            // panel1
            // 
            resources.ApplyResources(this.panel1, "panel1");
            this.panel1.BackColor = Color.White;
            this.panel1.Controls.Add(this.l_compatibleDevice);
            this.panel1.Controls.Add(this.label7);
            this.panel1.Controls.Add(this.l_projectDescription);
            this.panel1.Controls.Add(this.l_external);
            this.panel1.Controls.Add(this.l_internal);
            this.panel1.Controls.Add(this.l_sent);
            this.panel1.Controls.Add(this.l_modified);
            this.panel1.Controls.Add(this.l_projectName);
            this.panel1.Controls.Add(this.label6);
            this.panel1.Controls.Add(this.label5);
            this.panel1.Controls.Add(this.label4);
            this.panel1.Controls.Add(this.label3);
            this.panel1.Controls.Add(this.label2);
            this.panel1.Controls.Add(this.label1);
            this.panel1.Name = "panel1";
            // 
            // l_compatibleDevice
            // 
            resources.ApplyResources(this.l_compatibleDevice, "l_compatibleDevice");
            this.l_compatibleDevice.ForeColor = Color.Black;
            this.l_compatibleDevice.JalvirixStyle = JalvirixLabelStyle.Small;
            this.l_compatibleDevice.Name = "l_compatibleDevice";
            // 
            // label7
            // 
            resources.ApplyResources(this.label7, "label7");
            this.label7.ForeColor = Color.Black;
            this.label7.JalvirixStyle = JalvirixLabelStyle.Small;
            this.label7.Name = "label7";
            // 
            // l_projectDescription
            // 
            resources.ApplyResources(this.l_projectDescription, "l_projectDescription");
            this.l_projectDescription.ForeColor = Color.Black;
            this.l_projectDescription.JalvirixStyle = JalvirixLabelStyle.Small;
            this.l_projectDescription.Name = "l_projectDescription";
            // 
            // l_external
            // 
            resources.ApplyResources(this.l_external, "l_external");
            this.l_external.ForeColor = Color.Black;
            this.l_external.JalvirixStyle = JalvirixLabelStyle.Small;
            this.l_external.Name = "l_external";
            // 
            // l_internal
            // 
            resources.ApplyResources(this.l_internal, "l_internal");
            this.l_internal.ForeColor = Color.Black;
            this.l_internal.JalvirixStyle = JalvirixLabelStyle.Small;
            this.l_internal.Name = "l_internal";
            // 
            // l_sent
            // 
            resources.ApplyResources(this.l_sent, "l_sent");
            this.l_sent.ForeColor = Color.Black;
            this.l_sent.JalvirixStyle = JalvirixLabelStyle.Small;
            this.l_sent.Name = "l_sent";
            // 
            // l_modified
            // 
            resources.ApplyResources(this.l_modified, "l_modified");
            this.l_modified.ForeColor = Color.Black;
            this.l_modified.JalvirixStyle = JalvirixLabelStyle.Small;
            this.l_modified.Name = "l_modified";
            // 
            // l_projectName
            // 
            resources.ApplyResources(this.l_projectName, "l_projectName");
            this.l_projectName.ForeColor = Color.Black;
            this.l_projectName.JalvirixStyle = JalvirixLabelStyle.Small;
            this.l_projectName.Name = "l_projectName";
            // 
            // label6
            // 
            resources.ApplyResources(this.label6, "label6");
            this.label6.ForeColor = Color.Black;
            this.label6.JalvirixStyle = JalvirixLabelStyle.Small;
            this.label6.Name = "label6";
            // 
            // label5
            // 
            resources.ApplyResources(this.label5, "label5");
            this.label5.ForeColor = Color.Black;
            this.label5.JalvirixStyle = JalvirixLabelStyle.Small;
            this.label5.Name = "label5";
            // 
            // label4
            // 
            resources.ApplyResources(this.label4, "label4");
            this.label4.ForeColor = Color.Black;
            this.label4.JalvirixStyle = JalvirixLabelStyle.Small;
            this.label4.Name = "label4";
            // 
            // label3
            // 
            resources.ApplyResources(this.label3, "label3");
            this.label3.ForeColor = Color.Black;
            this.label3.JalvirixStyle = JalvirixLabelStyle.Small;
            this.label3.Name = "label3";
            // 
            // label2
            // 
            resources.ApplyResources(this.label2, "label2");
            this.label2.ForeColor = Color.Black;
            this.label2.JalvirixStyle = JalvirixLabelStyle.Small;
            this.label2.Name = "label2";
            // 
            // label1
            // 
            resources.ApplyResources(this.label1, "label1");
            this.label1.ForeColor = Color.Black;
            this.label1.JalvirixStyle = JalvirixLabelStyle.Small;
            this.label1.Name = "label1";
            // 
            // CustomOpenFileDialog
            // 
            resources.ApplyResources(this, "$this");
            this.BackColor = SystemColors.Control;
            this.Controls.Add(this.panel1);
            this.FileDlgCaption = "Select a EvteLin Project";
            this.FileDlgDefaultViewMode = FolderViewMode.Thumbnails;
            this.FileDlgFilterIndex = 3;
            this.FileDlgOkCaption = "Open";
            this.Name = "CustomOpenFileDialog";
            this.EventFileNameChanged += new PathChangedEventHandler(this.CustomOpenFileDialog_FileNameChanged);
            this.EventFolderNameChanged += new PathChangedEventHandler(this.CustomOpenFileDialog_FolderNameChanged);
            this.EventClosingDialog += new CancelEventHandler(this.CustomOpenFileDialog_ClosingDialog);
            this.HelpRequested += new HelpEventHandler(this.CustomOpenFileDialog_HelpRequested);
            this.panel1.ResumeLayout(false);
            this.panel1.PerformLayout();
            this.ResumeLayout(false);
        }
    }
}
