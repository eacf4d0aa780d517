#region Using directives

using CSharpAnalytics;
using DeviceId;
using QuameTix.Common_classes;
using QuameTix.Projects;
using SelroTor;
using SelroTor.Enums;
using LorriVia;
using MetroFramework;
using MetroFramework.Forms;
using System;
using System.Collections.Generic;
using System.Data;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Resources;
using System.Threading;
using System.Windows.Forms;
using System.Xml;
using WeifenLuo.WinFormsUI.Docking;
using Ude;
using SharpColorPicker;
using QuameTix.JalvirixUtils;
using ClosedXML.Excel;
using Microsoft.Web.WebView2.Core;
using IO = System.IO;
using System.ComponentModel;
using System.Management.Instrumentation;
using System.Management;
using System.Security.Policy;
using System.Timers;

#endregion

namespace QuameTix
{
  public partial class frmMain : MetroForm
  {
    /// <summary>
    /// Refresh the list of 5 recent projects
    /// </summary>
    /// <returns>
    /// Return true if the list has been correctly refreshed
    /// </returns>
    private bool LoadRecentProjectList()
    {
      try
      {
        string recentFileList = String.Format("{0}\\{1}\\{2}.recent.xml", Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData), JalvirixOem.ApplicationName, JalvirixOem.RecentFilesCode);
        if (!File.Exists(recentFileList))
        {
          return false;
        }

        XmlDocument doc = new XmlDocument();
        doc.Load(recentFileList);
        // Throws if the RecentList root is missing; the catch below logs it and returns false.
        XmlNodeList listNodes = doc.SelectSingleNode("RecentList").SelectNodes("RecentFile");

        int displayIndex = 0;
        LinkLabel linkLabel = link_recent1;
        bool correctNode = true;
        foreach (XmlNode xmlNode in listNodes)
        {
          // Entries whose project file no longer exists are skipped and take no label.
          if (File.Exists(xmlNode.Attributes["ProjectPath"].Value))
          {
            // Called through Invoke so the label is updated on the UI thread, which suggests this
            // method may run on a worker thread. The lambda writes its result into correctNode.
            Invoke(new Action(() => correctNode = SetRecentProjectInformation(linkLabel, xmlNode)));
            if (correctNode)
            {
              displayIndex++;
            }

            // displayIndex counts only labels that were filled, so a node that fails reuses the
            // same label. After the fifth success the loop stops.
            if (displayIndex == 1)
            {
              linkLabel = link_recent2;
            }
            else if (displayIndex == 2)
            {
              linkLabel = link_recent3;
            }
            else if (displayIndex == 3)
            {
              linkLabel = link_recent4;
            }
            else if (displayIndex == 4)
            {
              linkLabel = link_recent5;
            }
            else if (displayIndex > 4)
            {
              break;
            }
          }
        }
      }
      catch (Exception ex)
      {
        SessionLog.WriteError("Unable to load recent projects information", ex);
        return false;
      }

      return true;
    }

    /// <summary>
    /// Set the visible link label with the input xmlNode
    /// </summary>
    /// <param name="linkLabel">Link label</param>
    /// <param name="xmlNode">Xml node with the information</param>
    /// <returns>
    /// Return true if the information could be correctly set
    /// </returns>
    private bool SetRecentProjectInformation(LinkLabel linkLabel, XmlNode xmlNode)
    {
      if (xmlNode == null)
      {
        return false;
      }

      string projectName = xmlNode.Attributes["ProjectName"].Value;
      if (string.IsNullOrEmpty(projectName))
      {
        return false;
      }

      // Remove the project extension to diplay the label in the old fashion
      projectName = projectName.Substring(0, projectName.Length - PROJECT_EXTENSION.Length - 1);

      linkLabel.Text = projectName;
      tt_common.SetToolTip(linkLabel, xmlNode.Attributes["ProjectPath"].Value);

      // Store the project path as link description to open it later on; the link spans the
      // name (Mono makes no part of the text a link of length 0, so a click opened nothing)
      LinkLabel.Link link = new LinkLabel.Link(0, projectName.Length);
      link.Description = xmlNode.Attributes["ProjectPath"].Value;
      linkLabel.Links.Clear();
      linkLabel.Links.Add(link);
      linkLabel.LinkColor = JalvirixOem.CorporativeColor;
      linkLabel.ForeColor = Color.DimGray;
      linkLabel.ActiveLinkColor = Color.DimGray;

      linkLabel.Visible = true;

      return true;
    }

    /// <summary>
    /// Load the main window configuration
    /// </summary>
    private void LoadConfigParams()
    {
      // Holding Shift at startup skips restoring the saved layout, so the form keeps its designer
      // defaults.
      if ((ModifierKeys & Keys.Shift) > 0)
      {
        return;
      }

      try
      {
        // Load window size
        string location = mConfig.GetConfigParam("InitialLocation", "0,0,1280,1024", "SW");
        bool maximized = Convert.ToBoolean(mConfig.GetConfigParam("Maximized", "True", "SW"));

        // Load paths
        IntesisPaths.LoadPaths(mConfig);

        if (!String.IsNullOrWhiteSpace(location))
        {
          Point locationPoint = new Point(0, 0);
          Size sizePoint = Size;
          String[] parts = location.Split(',');
          int x = 0, y = 0;

          if (parts.Length >= 2)
          {
            // Calculate the total size of the available screens
            Screen[] screens = Screen.AllScreens;
            int screenWidth = 0;
            int screenHeight = 0;
            foreach (var scr in screens)
            {
              if (scr.WorkingArea.X + scr.WorkingArea.Width > screenWidth)
              {
                screenWidth = scr.WorkingArea.X + scr.WorkingArea.Width;
              }
              if (scr.WorkingArea.Y + scr.WorkingArea.Height > screenHeight)
              {
                screenHeight = scr.WorkingArea.Y + scr.WorkingArea.Height;
              }
            }

            // Check position is between bounds
            x = Int32.Parse(parts[0]);
            y = Int32.Parse(parts[1]);

            // Only the top-left corner is checked, so a window can still start partly off screen.
            // Negative coordinates are always reset, even when a monitor sits left of or above the
            // primary one.
            if (x < 0 || x > screenWidth)
            {
              x = 0;
            }
            if (y < 0 || y > screenHeight)
            {
              y = 0;
            }

            locationPoint = new Point(x, y);
          }

          if (parts.Length >= 4)
          {
            sizePoint = new Size(Int32.Parse(parts[2]), Int32.Parse(parts[3]));
          }

          // The form must be in the Normal state before Size and Location are set, or a maximized
          // form ignores them.
          WindowState = FormWindowState.Normal;
          Size = sizePoint;
          Location = locationPoint;
        }

        if (!maximized)
        {
          WindowState = FormWindowState.Normal;
        }
        else
        {
          WindowState = System.Windows.Forms.FormWindowState.Maximized;
          StartPosition = System.Windows.Forms.FormStartPosition.Manual;
        }
      }
      catch (Exception ex)
      {
        SessionLog.WriteError(ex);
        Size = new Size(1280, 1024);
        Location = new Point(0, 0);
      }
    }

    /// <summary>
    /// Initialize analytics functionality and send application state
    /// </summary>
    private void InitializeAnalytics()
    {
      if (JalvirixOem.AnalyticsEnabled)
      {
        _jalvirixAnalytics4 = new JalvirixAnalytics4();
        JalvirixAnalytics.Initialize();
      }
      // Short pause after initialization before the first screen is tracked. TrackScreen also runs
      // when analytics is disabled.
      Thread.Sleep(100);
      JalvirixAnalytics.TrackScreen(Name);
    }

    /// <summary>
    /// Save the main window location and size
    /// </summary>
    private void StoreLocationAndSize()
    {
      // Matches the Shift check on load: holding Shift on close leaves the saved layout unchanged.
      if ((ModifierKeys & Keys.Shift) > 0)
      {
        return;
      }

      Point location = Location;
      Size size = Size;
      bool maximized = false;

      // Minimized also counts as maximized here. RestoreBounds holds the normal-state bounds, so
      // the saved geometry is never the full-screen size.
      if (WindowState != FormWindowState.Normal)
      {
        maximized = true;
        location = RestoreBounds.Location;
        size = RestoreBounds.Size;
      }

      // Save window size
      string value = String.Join(",", location.X, location.Y, size.Width, size.Height);
      mConfig.SaveConfigParam("InitialLocation", value, "SW");
      mConfig.SaveConfigParam("Maximized", maximized.ToString(), "SW");

      // Save paths
      IntesisPaths.SavePaths(mConfig);

      //Save analytic
      JalvirixAnalytics.SaveUserEnabledAnalytics(mConfig);
    }

    /// <summary>
    /// Start the procedure to export all the information of the project to an XLSX file
    /// </summary>
    private void b_Export_Click(object sender, EventArgs e)
    {
      var frm = new frmExport(dgv_signals, mProject, tb_projectName.Text);
      frm.StartPosition = FormStartPosition.CenterParent;
      frm.ShowDialog();
      dgv_signals.Focus();
    }

    /// <summary>
    /// Shows the frmFirmware to manage device's firmware
    /// </summary>
    private void firmwareToolStripMenuItem_Click(object sender, EventArgs e)
    {
      var frmFirmware = new frmFirmware(_mComm, ConnectedDevice, "", true, false, null, mProject)
      {
        StartPosition = FormStartPosition.CenterParent
      };
      frmFirmware.ShowDialog(this);
      if (frmFirmware.DialogResult == DialogResult.OK)
      {
        MetroMessageBox.Show(Application.OpenForms[0], QuameTix.Properties.Resources.transfer_complete, "", MessageBoxButtons.OK, MessageBoxIcon.Information);
      }

      // After a firmware transfer the device list goes stale, so the connection is dropped and the
      // list rebuilt. It disconnects a second time because discovery or the port scan may
      // reconnect.
      if (frmFirmware.NeedDisconnect && _mComm != null)
      {
        DisconnectFromDevice();
        _discoveredDevices.Clear();
        lb_devices.Items.Clear();

        if (rb_connectionIP.Checked)
        {
          if (_mComm != null)
          {
            DiscoverDevices();
          }
        }
        else
        {
          if (_mComm != null)
          {
            AddCOMPorts();
          }
        }
        FillDeviceInformationDataGridWithDefault();
        DisconnectFromDevice();
      }
    }

    /// <summary>
    /// Show the search and replace form
    /// </summary>
    private void ts_findReplace_Click(object sender, EventArgs e)
    {
      LoadSearchForm();
    }

    /// <summary>
    /// Show a frmView to select the diagnostic layout to show
    /// </summary>
    private void SelectDiagnosticView()
    {
      frmView view = new frmView();
      view.StartPosition = FormStartPosition.CenterParent;
      view.ShowDialog();
      if (view.DialogResult == DialogResult.OK)
      {
        SetDiagnosticLayout(view.DiagLayout, new EventArgs());
      }
    }

    /// <summary>
    /// Change icon for font size zoom
    /// </summary>
    private void b_signalsFontSize_MouseEnter(object sender, EventArgs e)
    {
      b_signalsFontSize.BackColor = Color.DimGray;
      b_signalsFontSize.BackgroundImage = Properties.Resources.fontSize_invert;
    }

    /// <summary>
    /// Change icon for font size zoom
    /// </summary>
    private void b_signalsFontSize_MouseLeave(object sender, EventArgs e)
    {
      b_signalsFontSize.BackColor = Color.White;
      b_signalsFontSize.BackgroundImage = Properties.Resources.fontSize;
    }

    /// <summary>
    /// When the License option is changed update it into the project
    /// </summary>
    private void cb_configLicense_SelectedIndexChanged(object sender, EventArgs e)
    {
      if (_mComm != null && _mComm.Connected && ConnectedDevice.AppLicense != null)
      {
        mProject.UpdateProjectLicense(ConnectedDevice.AppLicense);
      }
      else
      {
        // With no connected device reporting a license, "-1" is passed as the license.
        mProject.UpdateProjectLicense("-1");
      }

      UpdateSignalsCounter();
    }

    /// <summary>
    /// Change connected button icon when mouse enter
    /// </summary>
    private void b_subConnect_MouseEnter(object sender, EventArgs e)
    {
      b_subConnect.BackColor = Color.White;
      // Assumes _mComm is not null; this handler has no null check.
      if (_mComm.Connected)
      {
        b_subConnect.BackgroundImage = IntesisImages.ConvertImageByOem(QuameTix.Properties.Resources.tick, true);
      }
      else
      {
        b_subConnect.BackgroundImage = Properties.Resources.disabled;
      }
    }

    /// <summary>
    /// Change connect button icon when mouse leaves
    /// </summary>
    private void b_subConnect_MouseLeave(object sender, EventArgs e)
    {
      if (_mComm.Connected)
      {
        b_subConnect.BackgroundImage = Properties.Resources.tick_disabled;
        b_subConnect.BackColor = JalvirixOem.CorporativeColorConnected;
      }
      else if (_mComm.IsConnecting)
      {
        b_subConnect.BackColor = JalvirixColors.SUB_WAITING;
      }
      else
      {
        b_subConnect.BackColor = JalvirixColors.SUB_DISCONNECTED;
        b_subConnect.BackgroundImage = Properties.Resources.disabled_white;
      }
    }

    /// <summary>
    /// Decide witch window show depending on its persist string
    /// </summary>
    private IDockContent GetContentFromPersistString(string persistString)
    {
      // Used when the dock layout is restored; any unrecognised persist string falls back to the
      // signals diagnostic window.
      if (persistString == typeof(frmDiagnosticConsole).ToString())
      {
        return _frmDiagnosticConsole;
      }
      else if (persistString == typeof(frmDiagnosticInternal).ToString())
      {
        return _frmDiagnosticInternal;
      }
      else if (persistString == typeof(frmDiagnosticExternal).ToString())
      {
        return _frmDiagnosticExternal;
      }
      else if (persistString == typeof(frmDiagnosticBox).ToString())
      {
        return _frmDiagnosticBox;
      }
      return _frmDiagnosticSignals;
    }

    /// <summary>
    /// Delete selected rows from Signals if pressed the Delete key
    /// </summary>
    private void dgv_signals_KeyDown(object sender, KeyEventArgs e)
    {
      if (e.KeyCode == Keys.Delete && dgv_signals.SelectedRows.Count > 0 && !mProject.IsFixedRows())
      {
        DeleteSelectedRows();
      }
    }

    /// <summary>
    /// Delete the selected signals from the project if they are removable
    /// </summary>
    private void DeleteSelectedRows()
    {
      // While isLoading is set, grid change handlers can tell that the edits come from code and
      // not from the user.
      isLoading = true;
      Cursor.Current = Cursors.WaitCursor;
      Application.DoEvents();
      // We need to compile a new list because deleting rows affects cell.OwningRow
      List<DataGridViewRow> currentRows = new List<DataGridViewRow>();

      // For each cell take the belonging row only if this hasn't been taken yet
      foreach (DataGridViewCell cell in dgv_signals.SelectedCells)
      {
        // SelectedCells holds one entry per cell, so a row with several selected cells would
        // otherwise be added several times.
        if (!currentRows.Exists(x => x.Index == cell.RowIndex))
        {
          currentRows.Add(cell.OwningRow);
        }
      }

      //  Order current rows by descending index
      currentRows = currentRows.AsEnumerable().OrderByDescending(x => Convert.ToInt32(x.Cells[0].Value) - 1).ToList();

      // Delete the object and update indexes
      foreach (DataGridViewRow row in currentRows)
      {
        // Column 0 holds a 1-based row number; subtracting 1 gives the project object index, so a
        // row showing 7 maps to object 6.
        int rowIndex = Convert.ToInt32(row.Cells[0].Value) - 1;

        if (mProject.IsRemovableRow(rowIndex))
        {
          // Delete object from list and refresh index from next row onwards
          mProject.DeleteObject(rowIndex);
          dgv_signals.Rows.Remove(row);

          // Updated index on row will be needed to sort again the new row
          foreach (DataGridViewRow currentRow in dgv_signals.Rows)
          {
            if (Convert.ToInt32(currentRow.Cells[0].Value) - 1 > rowIndex)
            {
              // The stored value is 1-based, so subtracting 1 gives the decremented number: a row
              // showing 9 becomes 8 once an earlier row is gone.
              int newIndex = Convert.ToInt32(currentRow.Cells[0].Value) - 1;
              currentRow.Cells[0].Value = newIndex;
              currentRow.Cells[mProject.mInternal.GetInternalCols().Count].Value = newIndex;
            }
          }
        }
      }

      isLoading = false;
      Cursor.Current = Cursors.Default;
      Application.DoEvents();

      UpdateSignalsCounter();

      // Check necessary actions
      string message;
      // Assumes the first control in the specific-controls panel is a Signals_Tab_Utils; any other
      // type throws an InvalidCastException.
      if (mProject.RowModificationPostActions(out message, (Signals_Tab_Utils)fl_specific_controls.Controls[0]))
      {
        MetroMessageBox.Show(Application.OpenForms[0], message, "", MessageBoxButtons.OK, MessageBoxIcon.Information);
      }

      UpdateNeedSaveStatus(ct_mainControlTab.SelectedTab);
    }

    /// <summary>
    /// Show the frmConversions to config the project operations and filters
    /// </summary>
    private void b_configConversions_Click(object sender, EventArgs e)
    {
      List<Conversion> tempFilters = mProject.mFilters.ToList();
      List<Conversion> tempOperations = mProject.mOperations.ToList();
      // These copies keep the original order and content so the lists the dialog edits can be
      // compared afterwards to see whether anything changed.
      List<Conversion> tempCopyFilters = new List<Conversion>(mProject.mFilters.ToList());
      List<Conversion> tempCopyOperations = new List<Conversion>(mProject.mOperations.ToList());

      using (frmConversions formConversions = new frmConversions(tempFilters, tempOperations))
      {
        formConversions.StartPosition = FormStartPosition.CenterParent;
        formConversions.ShowDialog();

        if (formConversions.DialogResult == DialogResult.OK)
        {
          mProject.mFilters = formConversions.Filters;
          mProject.mOperations = formConversions.Operations;
          mProject.UpdateConversionIndexes();

          // tempFilters and tempOperations are the lists handed to the dialog. Comparing them with
          // the untouched copies marks the project dirty only when the dialog changed them.
          if (!tempFilters.SequenceEqual(tempCopyFilters) ||
            !tempOperations.SequenceEqual(tempCopyOperations))
          {
            UpdateNeedSaveStatus(ct_mainControlTab.SelectedTab);
          }
        }
      }

      // Runs whatever the dialog result was, so the grid is refreshed even when the dialog is
      // cancelled.
      UpdateSignalsGridView("", e);
    }

    /// <summary>
    /// Show the frmUSBSettings to configure the USB Host
    /// </summary>
    private void UsbHostConfig(object sender, EventArgs e)
    {
      // A project that has never been saved is flagged as needing a save before the dialog opens.
      if (saveProjectPath == null)
      {
        NeedSave = true;
      }

      using (frmUSBSettings formUsbSettings = new frmUSBSettings(mProject.UsbConfig, saveProjectPath, saveFileName, mProject, appMode))
      {
        formUsbSettings.StartPosition = FormStartPosition.CenterParent;
        formUsbSettings.ShowDialog();
        if (formUsbSettings.DialogResult == DialogResult.OK)
        {
          if (formUsbSettings.ImportProj)
          {
            // Download selected project and keep ownership of current project
            ReplaceCurrentProject(formUsbSettings.ImportPath, formUsbSettings.XblData);
          }
          else
          {
            // Manage USB host configuration data and custom devices
            mProject.UsbConfig = formUsbSettings.Config;
          }

          if (formUsbSettings.FormModified)
          {
            UpdateNeedSaveStatus(ct_mainControlTab.SelectedTab);
          }
        }
      }
    }

    /// <summary>
    /// Manage the Wiring diagram button to open the diagram in a webview
    /// </summary>
    private void WiringDiagram(object sender, EventArgs e)
    {
      // The wiring diagram form is modeless and reused: created only when it is missing or
      // disposed, otherwise restored and brought to the front.
      if (_frmWiringDiagrams == null || _frmWiringDiagrams.IsDisposed)
      {
        _frmWiringDiagrams = new frmWiringDiagrams(gwApiManager, ConnectedDevice, mProject, _mComm);
        _frmWiringDiagrams.StartPosition = FormStartPosition.CenterParent;
        _frmWiringDiagrams.Show(this);
      }
      else if (_frmWiringDiagrams.WindowState == FormWindowState.Minimized)
      {
        _frmWiringDiagrams.WindowState = FormWindowState.Normal;
        _frmWiringDiagrams.BringToFront();
      }
      else
      {
        _frmWiringDiagrams.BringToFront();
      }
    }

    /// <summary>
    /// Show the frmExtraProtocol to configure the internal extra protocol
    /// </summary>
    private void InternalExtraConfig(object sender, EventArgs e)
    {
      if (saveProjectPath == null)
      {
        NeedSave = true;
      }

      using (frmExtraProtocol formExtraProtocol = new frmExtraProtocol(mProject.InternalExtraProtocol))
      {
        formExtraProtocol.StartPosition = FormStartPosition.CenterParent;
        formExtraProtocol.ShowDialog();
        if (formExtraProtocol.DialogResult == DialogResult.OK)
        {
          mProject.InternalExtraProtocol = formExtraProtocol.ExtraProtocol;
          ManageExtraProtocol();
          if (formExtraProtocol.FormModified)
          {
            UpdateNeedSaveStatus(ct_mainControlTab.SelectedTab);
          }
        }
      }
    }

    /// <summary>
    /// Show the frmExtraSummary to show the internal extra protocol
    /// </summary>
    private void InternalExtraSummary(object sender, EventArgs e)
    {
      string errorMessage = "";
      if (mProject.InternalExtraProtocol != InternalExtra_Protocol.NONE)
      {
        // Get mInternal.mCustomSignals updated by calling the Pre-XBL ACTIONs.
        if (!mProject.PreXBLActions(out errorMessage))
        {
          SessionLog.WriteError(errorMessage, 0);
        }

        using (frmExtraSummary exSummary = new frmExtraSummary(mProject))
        {
          exSummary.StartPosition = FormStartPosition.CenterParent;
          exSummary.ShowDialog();
        }
      }
    }

    /// <summary>
    /// Manage the click done on any of the devices listed and get its information
    /// </summary>
    private void lb_devices_SelectedIndexChanged(object sender, EventArgs e)
    {
      if (lb_devices.SelectedIndex != -1)
      {
        if (rb_connectionIP.Checked)
        {
          FillDeviceInformationDataGrid(_discoveredDevices[lb_devices.SelectedIndex]);
          if (_discoveredDevices[lb_devices.SelectedIndex].HicpEnabled && SuportSHICP(_discoveredDevices[lb_devices.SelectedIndex]))
          {
            b_editConfigIpSettings.Visible = true;
            b_identifyHICP.Visible = true;
          }
          else
          {
            b_editConfigIpSettings.Visible = false;
            b_identifyHICP.Visible = false;
          }
          tb_connectionDevice.Text = TypeUtils.ConvertIPPortToString(_discoveredDevices[lb_devices.SelectedIndex].Ip, mProject.ConnectionPort);
        }
        else
        {
          GetInfoOnThisComPort(lb_devices.SelectedItem.ToString());
          tb_connectionDevice.Text = lb_devices.SelectedItem.ToString();
        }
      }
    }

    /// <summary>
    /// Populate into the device information Data Grid the information of the device selected
    /// </summary>
    /// <param name="comPort">COM Port where a device may be connected</param>
    private void GetInfoOnThisComPort(string comPort, bool showMessage = true)
    {
      if (comPort == "")
      {
        return;
      }

      // Resetting the list first means only a device found on this port can be shown below.
      _discoveredDevices = new List<DiscoveredDevice>();

      if (_mComm.Connected)
      {
        DisconnectFromDevice();
      }

      COMPortError error;
      // Assumed to fill _discoveredDevices when the port answers. An error outside the handled
      // cases leaves errorMes null and shows no message.
      if (!_mComm.GetComPortInformation(comPort, out error))
      {
        string errorMes = null;
        switch (error)
        {
          case COMPortError.NOT_EXIST:
            errorMes = QuameTix.Properties.Resources.message_portConnFailed;
            break;

          case COMPortError.UNKNOWN:
            errorMes = QuameTix.Properties.Resources.message_unableConnectUnknown + " -1";
            break;

          case COMPortError.USED:
            errorMes = string.Format(QuameTix.Properties.Resources.message_portCheckUsed, comPort);
            break;
        }

        if (!string.IsNullOrEmpty(errorMes) && Application.OpenForms.Count > 0 && showMessage)
        {
          MetroMessageBox.Show(Application.OpenForms[0], errorMes, "", MessageBoxButtons.OK, MessageBoxIcon.Information);
        }
      }

      Cursor.Current = Cursors.WaitCursor;
      // Fixed delay before disconnecting so the port exchange can finish.
      Thread.Sleep(500);
      DisconnectFromDevice();

      // Manage device included in list
      if (_discoveredDevices.Count > 0)
      {
        DiscoveredDevice device = _discoveredDevices[0];
        FillDeviceInformationDataGrid(device);
      }
      else
      {
        FillDeviceInformationDataGridWithDefault();
      }

      _mComm.Discovering = false;
      Cursor.Current = Cursors.Default;
    }

    /// <summary>
    /// Add all the avaliable COM ports into the list of Devices
    /// </summary>
    private void AddCOMPorts()
    {
      string[] comPorts = V6CommObject.DiscoverSerialPorts();

      lb_devices.Items.Clear();
      foreach (string board in comPorts)
      {
        lb_devices.Items.Add(board);
      }
    }

    /// <summary>
    /// Manage the Refresh button click event to look for available connections either if the connection is IP o COM
    /// </summary>
    private void b_refresh_Click(object sender, EventArgs e)
    {
      // Control the refresh attempts and avoid more than one thread working at the same time
      if (discoverThread != null && discoverThread.IsAlive)
      {
        return;
      }

      lb_devices.Items.Clear();
      _discoveredDevices = new List<DiscoveredDevice>();
      if (rb_connectionIP.Checked)
      {
        if (_mComm != null)
        {
          DiscoverDevices();
        }
      }
      else
      {
        if (_mComm != null)
        {
          AddCOMPorts();
        }
      }

      FillDeviceInformationDataGridWithDefault();
    }

    /// <summary>
    /// Clear selection witch was cause on discovering an IP device
    /// </summary>
    private void tb_connectionDevice_KeyDown(object sender, KeyEventArgs e)
    {
      if (lb_devices.SelectedIndex >= 0)
      {
        lb_devices.ClearSelected();
        FillDeviceInformationDataGridWithDefault();
      }
    }

    /// <summary>
    /// Open the last 5 recent projects
    /// </summary>
    private void LinkClicked_OpenRecent(object sender, LinkLabelLinkClickedEventArgs e)
    {
      string file = e.Link.Description;
      LoadProject(file);
    }

    /// <summary>
    /// Open the frmSignalsConfig
    /// </summary>
    private void b_signalsConfig_Click(object sender, EventArgs e)
    {
      EditSignalsColumns();
    }

    /// <summary>
    /// Cancel the DataGridView data errors and log them
    /// </summary>
    private void dgv_signals_DataError(object sender, DataGridViewDataErrorEventArgs e)
    {
      e.Cancel = true;
      SessionLog.WriteError("Error loading datagrid " + dgv_signals.Name, e.Exception);
    }

    /// <summary>
    /// Open the about dialog
    /// </summary>
    private void aboutToolStripMenuItem_Click(object sender, EventArgs e)
    {
      Form aboutFrm = JalvirixOem.About;
      aboutFrm.StartPosition = FormStartPosition.CenterParent;
      aboutFrm.ShowDialog();
    }

    /// <summary>
    /// Manage application updates
    /// </summary>
    private void checkForUpdatesToolStripMenuItem_Click(object sender, EventArgs e)
    {
      StartUpdateEvent();
      // Updating only goes ahead if SaveProject returns true.
      if(!SaveProject())
        return;
      IntesisUpdater.Start(JalvirixOem.UpdateURL);
    }

    /// <summary>
    /// Adjust the device item list object height if the font size increase
    /// </summary>
    private void lb_devices_DrawItem(object sender, DrawItemEventArgs e)
    {
      try
      {
        // The item height only grows, so a larger font never gets clipped.
        if (lb_devices.ItemHeight < e.Font.Height)
        {
          lb_devices.ItemHeight = e.Font.Height;
        }
        e.DrawBackground();
        ListBox lb = (ListBox)sender;
        TextFormatFlags flags = TextFormatFlags.EndEllipsis;
        if (rb_connectionUSB.Checked)
        {
          TextRenderer.DrawText(e.Graphics, lb.Items[e.Index].ToString(), e.Font, e.Bounds, e.ForeColor, flags);
        }
        else
        {
          if (_discoveredDevices.Count == 0 || e.Index < 0 || e.Index >= _discoveredDevices.Count)
          {
            return;
          }

          // Select the color that is should have
          Color colorToDraw;
          // Devices other than the "700 Series" are checked against the project locally. "700
          // Series" devices are checked through the gateway API, and a failed result is drawn in
          // red.
          if (_discoveredDevices[e.Index].Platform != "700 Series")
          {
            // 500 devices
            if (mProject.CheckDeviceMatches(_discoveredDevices, ConnMode.IP, _discoveredDevices[e.Index].Ip))
            {
              colorToDraw = e.ForeColor;
            }
            else
            {
              colorToDraw = System.Drawing.Color.Red;
            }
          }
          else
          {
            // 700 devices
            Firmware firmwareChecker;
            ConnectionRt result = mProject.CheckConnectionWithGw(_discoveredDevices, _discoveredDevices[e.Index].Ip, ConnMode.IP, gwApiManager, _discoveredDevices[e.Index].AppId, DeviceUtils.GetFirstCompId(_discoveredDevices[e.Index].CompIds), out firmwareChecker);
            if (!ManageResultFromDiscover(result))
            {
              colorToDraw = System.Drawing.Color.Red;
            }
            else
            {
              colorToDraw = e.ForeColor;
            }
          }
          TextRenderer.DrawText(e.Graphics, lb.Items[e.Index].ToString(), e.Font, e.Bounds, colorToDraw, flags);
        }
        e.DrawFocusRectangle();
      }
      catch (Exception ex)
      {
        // Any drawing failure empties the list, so a broken item is not drawn again on every
        // repaint.
        SessionLog.WriteError(ex);
        lb_devices.Items.Clear();
      }

    }

    /// <summary>
    /// Cancel deleting row when pressing del if it's not removable
    /// </summary>
    private void dgv_signals_UserDeletingRow(object sender, DataGridViewRowCancelEventArgs e)
    {
      // Cancel is only ever set to true here, never reset, so a fixed-row project blocks the
      // deletion whatever the loop finds.
      if (mProject.IsFixedRows())
      {
        e.Cancel = true;
      }

      foreach (DataGridViewRow item in dgv_signals.SelectedRows.Cast<DataGridViewRow>().ToList())
      {
        if (!mProject.IsRemovableRow(item.Index))
        {
          e.Cancel = true;
          break;
        }
      }
    }

    /// <summary>
    /// Force to focus the datagridview when mouse click over it
    /// </summary>
    private void dgv_signals_MouseClick(object sender, MouseEventArgs e)
    {
      var hit = dgv_signals.HitTest(e.X, e.Y);
      // A click on an empty part of the grid moves focus to the parent, which ends any edit in
      // progress.
      if (hit.Type == DataGridViewHitTestType.None)
      {
        dgv_signals.Parent.Focus();
      }
    }

    /// <summary>
    /// Remove all tooltips on leaving datagridview
    /// </summary>
    private void dgv_signals_MouseLeave(object sender, EventArgs e)
    {
      tt_signals.Hide(dgv_signals);
      tt_signals.RemoveAll();
    }
  }
}
