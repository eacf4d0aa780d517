/*
 * Edits a list of notification classes and the recipient destinations inside each one, then hands
 * the edited list back through NcList and DeletedNc. The constructor wraps each passed class in a
 * new NotificationClassObject. Selecting a class or destination in a list box copies its values
 * into the controls. Control events set the needSaveNC or needSaveDest flags. The pending edits
 * are written back to the entry named by currentSelectedNC or currentSelectedDest before the
 * selection moves, before a removal, on save, and on some Leave and Validated events. Three bit
 * fields (ack required, transitions and valid days) are each shown three ways: a read-only number
 * box, a group of checkboxes and a check menu. All three are converted through an 8-character
 * binary string whose first character is the 128 bit.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Net;
using System.Windows.Forms;
using QuameTix.JalvirixUtils;
using QuameTix.Properties;
using QuameTix.Protocols.BAC;
using QuameTix.Protocols.BAC.External;
using MetroFramework;
using MetroFramework.Forms;


namespace QuameTix.Protocols.BAC.Internal
{
    public partial class frmNC : MetroForm
    {          
        #region Fields

        /// <summary>
        /// Shared by the three context menus. Each menu's ItemClicked handler sets it, and that
        /// menu's Closing handler clears it while cancelling one close, so the menu stays open
        /// after a click. A later click outside the menu then closes it normally.
        /// </summary>
        private bool hasChanged;
        /// <summary>
        /// Set by ControlTextChanged, which is wired to the class name box, the ack-required box,
        /// the priority 2 and 3 boxes and, as wired, the destination port box. When true, the
        /// controls are written back through SaveCurrentNCSelection.
        /// </summary>
        private bool needSaveNC;
        /// <summary>
        /// Set by TextChangedDestination and by the confirmed-notifications checkbox. It is wired
        /// to the destination name, type, net number, instance, times, valid-days and transitions
        /// controls. When true, the controls are written back through SaveCurrentDestSelection.
        /// </summary>
        private bool needSaveDest;
        /// <summary>
        /// CreateNotificationClass refuses to add once NcList already holds this many classes.
        /// </summary>
        private const int MAX_NC = 10;
        /// <summary>
        /// b_addDestListItem_Click refuses to add once the selected class already holds this many
        /// destinations.
        /// </summary>
        private const int MAX_DESTINATIONSCONTAINED = 8;
        /// <summary>
        /// Applied as MaxLength to both the class name box and the destination name box in
        /// frmNC_Load.
        /// </summary>
        private int maxNamelength;
        /// <summary>
        /// Index into NcList of the class currently shown in the controls. The save methods write
        /// to this index, so it must still name the old class until its pending edits are saved.
        /// </summary>
        private int currentSelectedNC;
        /// <summary>
        /// Index into the shown class's BacDestinationArray. The same rule holds: it is replaced
        /// only after the previous destination's pending edits are saved.
        /// </summary>
        private int currentSelectedDest;
        #endregion

        #region Properties

        /// <summary>
        /// The working list behind lb_ncList, whose items are kept in the same order. Adding and
        /// removing classes changes only this list, not the list passed to the constructor.
        /// </summary>
        public List<NotificationClassObject> NcList { get; set; }

        /// <summary>
        /// Receives the BacInstance of each class removed through b_removeNC_Click, in removal
        /// order.
        /// </summary>
        public List<int> DeletedNc { get; set; }

        #endregion

        #region Constructor

        /// <summary>
        /// NcList must be filled before the form loads, because frmNC_Load reads it through
        /// FillNCListBox.
        /// </summary>
        public frmNC(List<NotificationClassObject> nc,int maxNameLength)
        {
            Owner = Program.GetMainForm(null);
            NcList = new List<NotificationClassObject>();
            foreach (var n in nc)
            {
                NcList.Add(new NotificationClassObject(n));
            }
            maxNamelength = maxNameLength;
            DeletedNc = new List<int>();
            // Creates every control. No control may be touched before this call.
            InitializeComponent();
            JalvirixAnalytics.TrackScreen(Name);
        }

        #endregion

        #region Methods

        private void frmNC_Load(object sender, EventArgs e)
        {
            var t = new TabOrderManager(this);
            t.SetTabOrder();
            SetCustomTooltips();
            // Selecting the first item here raises lb_nc_SelectedIndexChanged, which loads that
            // class into the controls.
            FillNCListBox();
            tb_NCName.MaxLength = maxNamelength;
            tb_destName.MaxLength = maxNamelength;
        }

        /// <summary>
        /// Rebuilds lb_ncList from NcList. It shows either the editor or the empty-list
        /// placeholder, which is moved onto the editor's position.
        /// </summary>
        private void FillNCListBox()
        {
            lb_ncList.Items.Clear();
            p_NCEmpty.Location = p_nc.Location;
            foreach (var c in NcList)
            {
                lb_ncList.Items.Add(c.Name);
            }
            if (lb_ncList.Items.Count > 0)
            {
                // Raising SelectedIndexChanged here loads the class and makes p_nc visible.
                lb_ncList.SelectedIndex = 0;
                p_NCEmpty.Visible = false;
            }
            else
            {
                // With no classes, the editor is hidden and the placeholder takes its place.
                p_nc.Visible = false;
                p_NCEmpty.Visible = true;
            }
        }

        /// <summary>
        /// Attaches a resource tooltip string to each editable control and button.
        /// </summary>
        private void SetCustomTooltips()
        {
            tt_nc.SetToolTip(b_addNC, Properties.Resources.tooltip_b_addNC);
            tt_nc.SetToolTip(b_removeNC, Properties.Resources.tooltip_b_removeNC);
            tt_nc.SetToolTip(tb_NCName, Properties.Resources.tooltip_tb_NCName);
            tt_nc.SetToolTip(nb_NCInstance, Properties.Resources.tooltip_tb_NCInstance);
            tt_nc.SetToolTip(b_addDestListItem, Properties.Resources.tooltip_b_addDest);
            tt_nc.SetToolTip(b_removeDestListItem, Properties.Resources.tooltip_b_removeDestListItem);
            tt_nc.SetToolTip(cb_ncFault, Properties.Resources.tooltip_cb_ncFault);
            tt_nc.SetToolTip(cb_ncNormal, Properties.Resources.tooltip_cb_ncNormal);
            tt_nc.SetToolTip(cb_ncOffNormal, Properties.Resources.tooltip_cb_ncOffNormal);
            tt_nc.SetToolTip(nb_priority1, Properties.Resources.tooltip_nb_priority1);
            tt_nc.SetToolTip(nb_priority2, Properties.Resources.tooltip_nb_priority2);
            tt_nc.SetToolTip(nb_priority3, Properties.Resources.tooltip_nb_priority3);
            tt_nc.SetToolTip(tb_destName, Properties.Resources.tooltip_tb_destName);
            tt_nc.SetToolTip(cb_transFault, Properties.Resources.tooltip_cb_transFault);
            tt_nc.SetToolTip(cb_transNormal, Properties.Resources.tooltip_cb_transNormal);
            tt_nc.SetToolTip(cb_transOffNormal, Properties.Resources.tooltip_cb_transOffNormal);
            tt_nc.SetToolTip(cb_destType, Properties.Resources.tooltip_cb_destType);
            tt_nc.SetToolTip(tb_destNetNumber, Properties.Resources.tooltip_tb_destNetNumber);
            tt_nc.SetToolTip(nb_destMacAddress, Properties.Resources.tooltip_bc_nb_destMACAddress);
            tt_nc.SetToolTip(tb_destOtherAddress, Properties.Resources.tooltip_tb_destOtherAddress);
            tt_nc.SetToolTip(tb_destIPPort, Properties.Resources.tooltip_tb_destIPPort);
            tt_nc.SetToolTip(nb_destPort, Properties.Resources.tooltip_nb_destPort);
            tt_nc.SetToolTip(cb_globalBroadcast, Properties.Resources.tooltip_cb_globalBroadcast);
            tt_nc.SetToolTip(cb_broadcastMAC, Properties.Resources.tooltip_cb_broadcastMAC);
            tt_nc.SetToolTip(cb_broadcastIP, Properties.Resources.tooltip_cb_broadcastIP);
            tt_nc.SetToolTip(cb_broadcastOther, Properties.Resources.tooltip_cb_broadcastOther);
            tt_nc.SetToolTip(nb_destInstanceNumber, Properties.Resources.tooltip_tb_destInstanceNumber);
            tt_nc.SetToolTip(cb_monday, Properties.Resources.tooltip_cb_monday);
            tt_nc.SetToolTip(cb_tuesday, Properties.Resources.tooltip_cb_tuesday);
            tt_nc.SetToolTip(cb_wednesday, Properties.Resources.tooltip_cb_wednesday);
            tt_nc.SetToolTip(cb_thursday, Properties.Resources.tooltip_cb_thursday);
            tt_nc.SetToolTip(cb_friday, Properties.Resources.tooltip_cb_friday);
            tt_nc.SetToolTip(cb_saturday, Properties.Resources.tooltip_cb_saturday);
            tt_nc.SetToolTip(cb_sunday, Properties.Resources.tooltip_cb_sunday);
            tt_nc.SetToolTip(dtp_fromTime, Properties.Resources.tooltip_dtp_fromTime);
            tt_nc.SetToolTip(dtp_toTime, Properties.Resources.tooltip_dtp_toTime);
            tt_nc.SetToolTip(cb_issueConfirmedNotifications, Properties.Resources.tooltip_cb_issueConfirmedNotifications);
            tt_nc.SetToolTip(b_save, Properties.Resources.tooltip_b_save);
            tt_nc.SetToolTip(b_cancel, Properties.Resources.tooltip_b_cancel);
        }

        /// <summary>
        /// Runs when the user picks another class. Pending edits go to the old indices first,
        /// because currentSelectedNC and currentSelectedDest still name the previous class and
        /// destination. Only then is the new class loaded and the index updated.
        /// </summary>
        private void lb_nc_SelectedIndexChanged(object sender, EventArgs e)
        {
            if (needSaveNC) { SaveCurrentNCSelection(currentSelectedNC); }
            if (needSaveDest) { SaveCurrentDestSelection(currentSelectedDest); }
            // Cleared so that selecting the first destination below loads it without writing the
            // old controls into the newly selected class.
            needSaveDest = false;
            if (lb_ncList.SelectedIndex != -1)
            {
                LoadNCConfiguration(lb_ncList.SelectedIndex);
                currentSelectedNC = lb_ncList.SelectedIndex;
            }
            // Loading the class rewrites the name, ack and priority boxes, which raises
            // ControlTextChanged. Without this reset, a class that was only viewed would count as
            // edited.
            needSaveNC = false;
            if (lb_ncList.SelectedIndex != -1)
            {
                p_nc.Visible = true;
            }
            else
            {
                p_nc.Visible = false;
            }
            // After LoadNCConfiguration refilled the list, selecting index 0 raises
            // lb_destContained_SelectedIndexChanged, which loads the first destination. A class
            // with no destinations hides the destination editor instead.
            if (lb_destContained .Items.Count > 0)
            {
                lb_destContained.SelectedIndex = 0;
            }
            else
            {
                p_destination.Visible = false;
            }
        }

        /// <summary>
        /// Copies one class into the controls. AckRequired appears in the text box, the checkboxes
        /// and the menu. For example, 160 is "10100000", so off-normal and normal are checked and
        /// fault is not. A value above 255 gives more than eight digits, so index 0 is then no
        /// longer the 128 bit. Priority must hold at least three entries.
        /// </summary>
        private void LoadNCConfiguration(int selectedIndex)
        {
            tb_NCName.Text = NcList[selectedIndex].Name;
            nb_NCInstance.Value = NcList[selectedIndex].BacInstance;
            tb_ackRequired.Text = NcList[selectedIndex].AckRequired.ToString();
            SetACKCheckBoxes(NcList[selectedIndex].AckRequired);
            SetACKContextMenuElements(NcList[selectedIndex].AckRequired);
            nb_priority1.Value = NcList[selectedIndex].Priority[0];
            nb_priority2.Value = NcList[selectedIndex].Priority[1];
            nb_priority3.Value = NcList[selectedIndex].Priority[2];
            // The destination list is rebuilt from the class's own BacDestinationArray, so its
            // indexes match that list.
            lb_destContained.Items.Clear();
            foreach (BacNetDestination d in NcList[selectedIndex].BacDestinationArray)
            {
                lb_destContained.Items.Add(d.Name);
            }
        }

        /// <summary>
        /// Builds a replacement object from the stored class, overwrites the fields shown in the
        /// form and puts it back at the same index. Priority gets a new array rather than changing
        /// the old one.
        /// </summary>
        private void SaveCurrentNCSelection(int saveIndex)
        {
            NotificationClassObject nc = new NotificationClassObject(NcList[saveIndex]);
            nc.Name = tb_NCName.Text;
            nc.ConfigID = NcList[saveIndex].ConfigID;
            nc.BacInstance = (int)nb_NCInstance.Value;
            // Convert.ToString(15, 2) is "1111". With 22 zeros appended, this is 15 shifted left
            // by 22 bits, or 62914560. Adding the instance, which is at most 4194303 (the 22-bit
            // maximum of nb_NCInstance), packs type and instance into one BACnet object
            // identifier. Instance 3 gives 62914563.
            string idwithoutinstance = Convert.ToString(15, 2);
            idwithoutinstance += "0000000000000000000000";
            nc.ObjectId = Convert.ToInt32(idwithoutinstance, 2) + nc.BacInstance;
            // The read-only box is always filled with a decimal string by the ack handlers. If it
            // were empty, Convert.ToInt32 would throw a FormatException.
            nc.AckRequired = Convert.ToInt32(tb_ackRequired.Text);
            nc.TypeIndex = BacnetType.NC;
            nc.Priority = new int[3];
            nc.Priority[0] = (int)nb_priority1.Value;
            nc.Priority[1] = (int)nb_priority2.Value;
            nc.Priority[2] = (int)nb_priority3.Value;
      
            // The list slot now refers to the new object, so any reference still held to the old
            // object no longer reaches NcList.
            NcList[saveIndex] = nc;
        }

        /// <summary>
        /// Reads from NcList[currentSelectedNC], so that index must already name the shown class.
        /// An invalid destination index, such as -1 after the list is cleared, throws inside the
        /// try. The exception is logged, and the controls keep their earlier values from that point
        /// on.
        /// </summary>
        private void LoadDestinationConfiguration(int currentSelectedDestination)
        {
            try
            {
                tb_destName.Text = NcList[currentSelectedNC].BacDestinationArray[currentSelectedDestination].Name;
                tb_destTransitions.Text =
                    NcList[currentSelectedNC].BacDestinationArray[currentSelectedDestination].Transitions.ToString();
                // Changing these checkboxes raises TransitionChanged, which rewrites
                // tb_destTransitions from the three boxes.
                SetTransitionsCheckBoxes(
                    NcList[currentSelectedNC].BacDestinationArray[currentSelectedDestination].Transitions);
                SetTransitionsContextMenuElements(
                    NcList[currentSelectedNC].BacDestinationArray[currentSelectedDestination].Transitions);
                cb_issueConfirmedNotifications.Checked =
                    NcList[currentSelectedNC].BacDestinationArray[currentSelectedDestination]
                                             .IssueConfirmedNotifications;
                tb_destValidDays.Text =
                    NcList[currentSelectedNC].BacDestinationArray[currentSelectedDestination].ValidDays.ToString();
                SetValidDaysCheckBoxes(
                    NcList[currentSelectedNC].BacDestinationArray[currentSelectedDestination].ValidDays);
                SetValidDaysContextMenuElements(
                    NcList[currentSelectedNC].BacDestinationArray[currentSelectedDestination].ValidDays);
                dtp_fromTime.Value = NcList[currentSelectedNC].BacDestinationArray[currentSelectedDestination].FromTime;
                dtp_toTime.Value = NcList[currentSelectedNC].BacDestinationArray[currentSelectedDestination].ToTime;
                // Setting the index raises cb_destType_SelectedIndexChanged, which switches the
                // address panels to match the recipient type.
                cb_destType.SelectedIndex =
                    (int)NcList[currentSelectedNC].BacDestinationArray[currentSelectedDestination].RecipientType;
                nb_destMacAddress.Value =
                    NcList[currentSelectedNC].BacDestinationArray[currentSelectedDestination].RecipientAddressMSTP;
                tb_destIPPort.Text =
                    NcList[currentSelectedNC].BacDestinationArray[currentSelectedDestination].RecipientAddressIP;
                nb_destPort.Value =
                    NcList[currentSelectedNC].BacDestinationArray[currentSelectedDestination].RecipientAddressPort;
                tb_destNetNumber.Text =
                    NcList[currentSelectedNC].BacDestinationArray[currentSelectedDestination].RecipientNetworkNumber.ToString();
                nb_destInstanceNumber.Value =
                    NcList[currentSelectedNC].BacDestinationArray[currentSelectedDestination].RecipientInstance;

                // The global box's handler checks all three per-type broadcast boxes. The MAC box
                // is assigned afterwards, and its value is copied to the IP and other-address
                // boxes by cb_broadcast_CheckedChanged, so that value decides all three.
                cb_globalBroadcast.Checked =
                    NcList[currentSelectedNC].BacDestinationArray[currentSelectedDestination].IsGlobalBroadcast;
                cb_broadcastMAC.Checked =
                    NcList[currentSelectedNC].BacDestinationArray[currentSelectedDestination].IsBroadcast;
                // The text produced here is what StringToByteArray parses back when the
                // destination is saved.
                tb_destOtherAddress.Text =
                    TypeUtils.ByteArrayToString(NcList[currentSelectedNC].BacDestinationArray[currentSelectedDestination].RecipientOtherAddress);
            }
            catch (Exception e)
            {
                SessionLog.WriteError(e);
            }
        }

        /// <summary>
        /// Builds a fresh destination from the controls and stores it at the current index of the
        /// shown class. Fields of BacNetDestination not set here keep whatever its parameterless
        /// constructor gives, and RecipientID is always 0.
        /// </summary>
        private void SaveCurrentDestSelection(int currentSelectedDestination)
        {
            BacNetDestination dest = new BacNetDestination();
            dest.Name = tb_destName.Text;
            dest.IssueConfirmedNotifications = cb_issueConfirmedNotifications.Checked;
            dest.FromTime = dtp_fromTime.Value;
            dest.ToTime = dtp_toTime.Value;
            dest.ValidDays = Convert.ToInt32(tb_destValidDays.Text);
            dest.Transitions = Convert.ToInt32(tb_destTransitions.Text);
            dest.RecipientType = (BacRecipientType)cb_destType.SelectedIndex;
            dest.RecipientInstance = Convert.ToInt32(nb_destInstanceNumber.Value);
            // tb_destNetNumber_Validating normally ensures this text parses. Non-numeric text
            // reaching this line throws a FormatException.
            dest.RecipientNetworkNumber = Convert.ToInt32(tb_destNetNumber.Text);
            dest.IsGlobalBroadcast = cb_globalBroadcast.Checked;
            dest.IsBroadcast = cb_broadcastMAC.Checked;
            dest.RecipientID = 0;
            dest.RecipientAddressMSTP = (int)nb_destMacAddress.Value;
            dest.RecipientAddressIP = tb_destIPPort.Text;
            dest.RecipientAddressPort = (int)nb_destPort.Value;
            // The hex text is turned back into bytes. For example, "0A1B" becomes {0x0A, 0x1B} and
            // an empty box becomes an empty array.
            dest.RecipientOtherAddress = StringToByteArray(tb_destOtherAddress.Text);

            // Replaces the entry inside the class's existing list. The class object itself is not
            // replaced.
            NcList[currentSelectedNC].BacDestinationArray[currentSelectedDestination] = dest;
        }

        /// <summary>
        /// Reads the three ack menu items into the same layout the checkboxes use. Off-normal is
        /// 128, fault 64 and normal 32. Off-normal plus normal gives "10100000", which is 160.
        /// </summary>
        private int GetAckRequiredFromCM()
        {
            char[] chars = new char[8] { '0', '0', '0', '0', '0', '0', '0', '0' };

            if (tsmi_offNormal.Checked)
            {
                chars[0] = '1';
            }

            if (tsmi_fault.Checked)
            {
                chars[1] = '1';
            }

            if (tsmi_normal.Checked)
            {
                chars[2] = '1';
            }

            string s = new string(chars);

            return Convert.ToInt32(s, 2);
        }

        /// <summary>
        /// Saves pending edits to the old destination before currentSelectedDest moves. It then
        /// loads the newly selected one and shows the editor when something is selected.
        /// </summary>
        private void lb_destList_SelectedIndexChanged(object sender, EventArgs e)
        {
            if (needSaveDest) { SaveCurrentDestSelection(currentSelectedDest); }
            currentSelectedDest = lb_destContained.SelectedIndex; 
            LoadDestinationConfiguration(currentSelectedDest);
            if (lb_destContained.SelectedIndex != -1)
            {
                p_destination.Visible = true;
            }

        }

        /// <summary>
        /// Parses two hex digits at each even offset. For example, "A0FF" reads offsets 0 and 2 and
        /// gives {0xA0, 0xFF}. Odd-length text throws at the last Substring, and non-hex digits
        /// throw a FormatException.
        /// </summary>
        private byte[] StringToByteArray(String hex)
        {
            return Enumerable.Range(0, hex.Length)
                             .Where(x => x % 2 == 0)
                             .Select(x => Convert.ToByte(hex.Substring(x, 2), 16))
                             .ToArray();
        }

        /// <summary>
        /// Uses the same 8-digit layout as the ack field: off-normal at 128, fault at 64 and normal
        /// at 32. Setting Checked from code does not raise ItemClicked, so the text box is left
        /// alone. For example, 64 is "01000000", which checks only fault.
        /// </summary>
        private void SetTransitionsContextMenuElements(int transitions)
        {

            string binary = Convert.ToString(transitions, 2).PadLeft(8, '0');
            if (binary[0] == '1')
            {
                tsmi_transOffNormal.Checked = true;
            }
            else
            {
                tsmi_transOffNormal.Checked = false;
            }

            if (binary[1] == '1')
            {
                tsmi_transFault.Checked = true;
            }
            else
            {
                tsmi_transFault.Checked = false;
            }

            if (binary[2] == '1')
            {
                tsmi_transNormal.Checked = true;
            }
            else
            {
                tsmi_transNormal.Checked = false;
            }
        }

        /// <summary>
        /// Each checkbox whose state actually changes raises TransitionChanged. In that case the
        /// text box is rebuilt from the three boxes alone, so bits below the top three of the
        /// stored value are dropped from the text. For example, stored 225 would show as 224.
        /// </summary>
        private void SetTransitionsCheckBoxes(int transitions)
        {

            string binary = Convert.ToString(transitions, 2).PadLeft(8, '0');
            if (binary[0] == '1')
            {
                cb_transOffNormal.Checked = true;
            }
            else
            {
                cb_transOffNormal.Checked = false;
            }

            if (binary[1] == '1')
            {
                cb_transFault.Checked = true;
            }
            else
            {
                cb_transFault.Checked = false;
            }

            if (binary[2] == '1')
            {
                cb_transNormal.Checked = true;
            }
            else
            {
                cb_transNormal.Checked = false;
            }
        }

        /// <summary>
        /// Monday through Sunday map to 128, 64, 32, 16, 8, 4 and 2. The lowest bit has no menu
        /// item. For example, 254 is "11111110", which checks all seven days.
        /// </summary>
        private void SetValidDaysContextMenuElements(int validDays)
        {

            string binary = Convert.ToString(validDays, 2).PadLeft(8, '0');
            if (binary[0] == '1')
            {
                tsmi_monday.Checked = true;
            }
            else
            {
                tsmi_monday.Checked = false;
            }

            if (binary[1] == '1')
            {
                tsmi_tuesday.Checked = true;
            }
            else
            {
                tsmi_tuesday.Checked = false;
            }

            if (binary[2] == '1')
            {
                tsmi_wednesday.Checked = true;
            }
            else
            {
                tsmi_wednesday.Checked = false;
            }
            if (binary[3] == '1')
            {
                tsmi_thursday.Checked = true;
            }
            else
            {
                tsmi_thursday.Checked = false;
            }

            if (binary[4] == '1')
            {
                tsmi_friday.Checked = true;
            }
            else
            {
                tsmi_friday.Checked = false;
            }

            if (binary[5] == '1')
            {
                tsmi_saturday.Checked = true;
            }
            else
            {
                tsmi_saturday.Checked = false;
            }
            if (binary[6] == '1')
            {
                tsmi_sunday.Checked = true;
            }
            else
            {
                tsmi_sunday.Checked = false;
            }
        }

        /// <summary>
        /// Same day layout as the menu. Any box that changes state raises ValidDaysChanged, which
        /// rebuilds tb_destValidDays from the seven boxes.
        /// </summary>
        private void SetValidDaysCheckBoxes(int validDays)
        {

            string binary = Convert.ToString(validDays, 2).PadLeft(8, '0');
            if (binary[0] == '1')
            {
                cb_monday.Checked = true;
            }
            else
            {
                cb_monday.Checked = false;
            }

            if (binary[1] == '1')
            {
                cb_tuesday.Checked = true;
            }
            else
            {
                cb_tuesday.Checked = false;
            }

            if (binary[2] == '1')
            {
                cb_wednesday.Checked = true;
            }
            else
            {
                cb_wednesday.Checked = false;
            }
            if (binary[3] == '1')
            {
                cb_thursday.Checked = true;
            }
            else
            {
                cb_thursday.Checked = false;
            }

            if (binary[4] == '1')
            {
                cb_friday.Checked = true;
            }
            else
            {
                cb_friday.Checked = false;
            }

            if (binary[5] == '1')
            {
                cb_saturday.Checked = true;
            }
            else
            {
                cb_saturday.Checked = false;
            }
            if (binary[6] == '1')
            {
                cb_sunday.Checked = true;
            }
            else
            {
                cb_sunday.Checked = false;
            }
        }

        /// <summary>
        /// Menu items for the ack field use the same layout: offNormal 128, fault 64 and normal 32.
        /// </summary>
        private void SetACKContextMenuElements(int ackRequired)
        {
            
            string binary = Convert.ToString(ackRequired, 2).PadLeft(8, '0');
            if (binary[0] == '1')
            {
                tsmi_offNormal.Checked = true;
            }
            else
            {
                tsmi_offNormal.Checked = false;
            }

            if (binary[1] == '1')
            {
                tsmi_fault.Checked = true;
            }
            else
            {
                tsmi_fault.Checked = false;
            }

            if (binary[2] == '1')
            {
                tsmi_normal.Checked = true;
            }
            else
            {
                tsmi_normal.Checked = false;
            }
        }

        /// <summary>
        /// Each box that changes state raises AckRequiredChanged, which rewrites tb_ackRequired
        /// from the three boxes.
        /// </summary>
        private void SetACKCheckBoxes(int ackRequired)
        {
            
            string binary = Convert.ToString(ackRequired, 2).PadLeft(8, '0');
            if (binary[0] == '1')
            {
                cb_ncOffNormal.Checked = true;
            }
            else
            {
                cb_ncOffNormal.Checked = false;
            }

            if (binary[1] == '1')
            {
                cb_ncFault.Checked = true;
            }
            else
            {
                cb_ncFault.Checked = false;
            }

            if (binary[2] == '1')
            {
                cb_ncNormal.Checked = true;
            }
            else
            {
                cb_ncNormal.Checked = false;
            }
        }

        /// <summary>
        /// After a class is added, the list is rebuilt and its last item is selected. Selecting it
        /// runs lb_nc_SelectedIndexChanged, which saves the previous class's pending edits and then
        /// loads the new one.
        /// </summary>
        private void b_Add_Click(object sender, EventArgs e)
        {
            if (!CreateNotificationClass()) { return;}
            lb_ncList.Items.Clear();
            foreach (var c in NcList)
            {
                lb_ncList.Items.Add(c.Name);
            }
            // CreateNotificationClass appends the new class, so the last index is the new one.
            lb_ncList.SelectedIndex = NcList.Count - 1;
            p_nc.Enabled = true;
            p_NCEmpty.Visible = false;
        }

        /// <summary>
        /// Returns false, after a message, when MAX_NC is reached. A new class gets a name and
        /// ConfigID from the next unused number, the next instance from JalvirixBACnet, priorities of
        /// 140 each and no recipients.
        /// </summary>
        private bool CreateNotificationClass()
        {
            // Max NC =10
            if (NcList.Count >= MAX_NC)
            {
                // The cap is reported to the user and nothing is added.
                MetroMessageBox.Show(TopLevelControl, Properties.Resources.message_maxNC, "", MessageBoxButtons.OK,MessageBoxIcon.Information);
                return false;
            }

            // Example: with ConfigIDs 0 and 3, newId starts at 4. If a class is already named
            // Notification_Class_4, the loop moves on to 5, so the generated name and ConfigID
            // stay unique.
            var newId = NcList.Count == 0 ? 0 : NcList.Max(n => n.ConfigID) + 1;
            while (NcList.Any(n => n.Name == "Notification_Class_" + newId)) { newId++; }
            var nc = new NotificationClassObject
            {
                Name = "Notification_Class_" + newId,
                ConfigID = newId,
                AckRequired = 0

            };
            var NextFreeIndex = 0;
             nc.BacInstance =
               JalvirixBACnet.GetNextBACInstance(NextFreeIndex,NcList);

            nc.TypeIndex = BacnetType.NC;
            string idwithoutinstance = Convert.ToString(15, 2);
            idwithoutinstance += "0000000000000000000000";
            // The same packing as in SaveCurrentNCSelection: type 15 shifted left by 22 bits, plus
            // the instance.
            nc.ObjectId = Convert.ToInt32(idwithoutinstance, 2) + nc.BacInstance;

            nc.Priority = new[] {140, 140, 140};

            nc.BacDestinationArray = new List<BacNetDestination>();

            // The class is appended, which b_Add_Click relies on when it selects Count - 1.
            NcList.Add(nc);

            return true;
        }

        /// <summary>
        /// Removes by position, so callers must pass an index that matches lb_ncList's order.
        /// </summary>
        private void DeleteNotificationClass(int ncIndex)
        {
            NcList.RemoveAt(ncIndex);
        }

        /// <summary>
        /// Clicking the read-only ack box is how its check menu is opened, at the cursor.
        /// </summary>
        private void tb_pwd_Click(object sender, EventArgs e)
        {
            mc_ackRequired.Show(Cursor.Position);
        }

        /// <summary>
        /// Cancels only the close that follows an item click, then clears the flag so the next
        /// close goes through.
        /// </summary>
        private void mc_ackRequired_Closing(object sender, ToolStripDropDownClosingEventArgs e)
        {
            if (hasChanged)
            {
                hasChanged = false;
                e.Cancel = true;
            }
        }

        /// <summary>
        /// CheckOnClick flips the clicked item only after ItemClicked is raised. The clicked item
        /// is therefore counted as the opposite of its current Checked, while the other items count
        /// as they are. Example: fault is checked and normal is clicked, giving "01100000", which
        /// is 96. The ack checkboxes are not updated here.
        /// </summary>
        private void mc_ackRequired_ItemClicked(object sender, ToolStripItemClickedEventArgs e)
        {
            hasChanged = true;
            // Clearing and then refilling the box raises ControlTextChanged, so the class is
            // marked for saving.
            tb_ackRequired.Text = "";
            ToolStripMenuItem tsmi = (ToolStripMenuItem)e.ClickedItem;
            char[] chars = new char[8] {'0', '0', '0', '0', '0', '0', '0', '0'};

            if (tsmi_offNormal == tsmi && !tsmi_offNormal.Checked)
            {
                chars[0] = '1';
            }
            else if (tsmi_offNormal != tsmi && tsmi_offNormal.Checked)
            {
                chars[0] = '1';
            }
            if (tsmi_fault == tsmi && !tsmi_fault.Checked)
            {
                chars[1] = '1';
            }
            else if (tsmi_fault != tsmi && tsmi_fault.Checked)
            {
                chars[1] = '1';
            }
            if (tsmi_normal == tsmi && !tsmi_normal.Checked)
            {
                chars[2] = '1';
            }
            else if (tsmi_normal != tsmi && tsmi_normal.Checked)
            {
                chars[2] = '1';
            }

            string s = new string(chars);
            tb_ackRequired.Text = Convert.ToInt32(s, 2).ToString();
        }

        /// <summary>
        /// Opens the valid-days menu at the cursor when the read-only valid-days box is clicked.
        /// </summary>
        private void metroTextBox5_Click(object sender, EventArgs e)
        {
            mc_validDays.Show(Cursor.Position);
        }

        /// <summary>
        /// Keeps the valid-days menu open after each item click, the same way the ack menu does.
        /// </summary>
        private void mc_validDays_Closing(object sender, ToolStripDropDownClosingEventArgs e)
        {
            if (hasChanged)
            {
                hasChanged = false;
                e.Cancel = true;
            }
        }

        /// <summary>
        /// Same before-toggle rule as the ack menu. Example: Monday and Friday are checked and
        /// Sunday is clicked, giving "10001010", which is 138. The day checkboxes are not updated
        /// here.
        /// </summary>
        private void mc_validDays_ItemClicked(object sender, ToolStripItemClickedEventArgs e)
        {
            hasChanged = true;
            tb_destValidDays.Text = "";
            ToolStripMenuItem tsmi = (ToolStripMenuItem)e.ClickedItem;
            char[] chars = new char[8] {'0', '0', '0', '0', '0', '0', '0', '0'};

            if (tsmi_monday == tsmi && !tsmi_monday.Checked)
            {
                chars[0] = '1';
            }
            else if (tsmi_monday != tsmi && tsmi_monday.Checked)
            {
                chars[0] = '1';
            }
            if (tsmi_tuesday == tsmi && !tsmi_tuesday.Checked)
            {
                chars[1] = '1';
            }
            else if (tsmi_tuesday != tsmi && tsmi_tuesday.Checked)
            {
                chars[1] = '1';
            }
            if (tsmi_wednesday == tsmi && !tsmi_wednesday.Checked)
            {
                chars[2] = '1';
            }
            else if (tsmi_wednesday != tsmi && tsmi_wednesday.Checked)
            {
                chars[2] = '1';
            }
            if (tsmi_thursday == tsmi && !tsmi_thursday.Checked)
            {
                chars[3] = '1';
            }
            else if (tsmi_thursday != tsmi && tsmi_thursday.Checked)
            {
                chars[3] = '1';
            }
            if (tsmi_friday == tsmi && !tsmi_friday.Checked)
            {
                chars[4] = '1';
            }
            else if (tsmi_friday != tsmi && tsmi_friday.Checked)
            {
                chars[4] = '1';
            }
            if (tsmi_saturday == tsmi && !tsmi_saturday.Checked)
            {
                chars[5] = '1';
            }
            else if (tsmi_saturday != tsmi && tsmi_saturday.Checked)
            {
                chars[5] = '1';
            }
            if (tsmi_sunday == tsmi && !tsmi_sunday.Checked)
            {
                chars[6] = '1';
            }
            else if (tsmi_sunday != tsmi && tsmi_sunday.Checked)
            {
                chars[6] = '1';
            }

            string s = new string(chars);
            tb_destValidDays.Text = Convert.ToInt32(s, 2).ToString();
        }

        /// <summary>
        /// Index 0 shows only the device instance panel, moved to the net-number slot. Index 1
        /// shows net number plus IP and port, moved to the MAC slot. Index 2 shows net number plus
        /// MAC. Index 3 shows net number plus the other-address panel, moved to the MAC slot. Any
        /// other index leaves the panels unchanged.
        /// </summary>
        private void cb_destType_SelectedIndexChanged(object sender, EventArgs e)
        {
            if (cb_destType.SelectedIndex == 0)
            {
                p_netNumber.Visible = false;
                p_macAddress.Visible = false;
                p_ipPort.Visible = false;
                p_otherAddress.Visible = false;
                p_device.Visible = true;
                p_device.Location = p_netNumber.Location;
            }
            else if (cb_destType.SelectedIndex == 1)
            {
                p_netNumber.Visible = true;
                p_ipPort.Visible = true;
                p_macAddress.Visible = false;
                p_otherAddress.Visible = false;
                p_device.Visible = false;
                p_ipPort.Location = p_macAddress.Location;
            }
            else if (cb_destType.SelectedIndex == 2)
            {
                p_netNumber.Visible = true;
                p_ipPort.Visible = false;
                p_macAddress.Visible = true;
                p_device.Visible = false;
                p_otherAddress.Visible = false;

            }
            else if (cb_destType.SelectedIndex == 3)
            {
                p_netNumber.Visible = true;
                p_ipPort.Visible = false;
                p_macAddress.Visible = false;
                p_device.Visible = false;
                p_otherAddress.Visible = true;
                p_otherAddress.Location = p_macAddress.Location;
            }
        }

        /// <summary>
        /// Marks the shown class as needing a write-back.
        /// </summary>
        private void ControlTextChanged(object sender, EventArgs e)
        {
            needSaveNC = true;
        }
        
        /// <summary>
        /// Pending edits are written back and the form closes with OK. Only flagged controls
        /// trigger this. The broadcast boxes, MAC number, IP text, other-address text and priority
        /// 1 set no flag, so their values reach NcList only through a save caused by another change
        /// or by a Leave or Validated handler.
        /// </summary>
        private void b_save_Click(object sender, EventArgs e)
        {
            if (needSaveDest) { SaveCurrentDestSelection(currentSelectedDest); }
            if (needSaveNC) { SaveCurrentNCSelection(currentSelectedNC); }
            DialogResult = DialogResult.OK;
            Close();
        }

        /// <summary>
        /// Leaves NcList and DeletedNc as they are. Only the DialogResult differs from saving.
        /// </summary>
        private void b_cancel_Click(object sender, EventArgs e)
        {
            DialogResult = DialogResult.Cancel;
            Close();
        }

        private void tb_destTransitions_Click(object sender, EventArgs e)
        {
            mc_transitions.Show(Cursor.Position);
        }

        /// <summary>
        /// Same before-toggle rule as the ack menu. Example: off-normal is checked and fault is
        /// clicked, giving "11000000", which is 192. The transition checkboxes are not updated
        /// here.
        /// </summary>
        private void mc_transitions_ItemClicked(object sender, ToolStripItemClickedEventArgs e)
        {
            hasChanged = true;
            tb_destTransitions.Text = "";
            ToolStripMenuItem tsmi = (ToolStripMenuItem)e.ClickedItem;
            char[] chars = new char[8] {'0', '0', '0', '0', '0', '0', '0', '0'};

            if (tsmi_transOffNormal == tsmi && !tsmi_transOffNormal.Checked)
            {
                chars[0] = '1';
            }
            else if (tsmi_transOffNormal != tsmi && tsmi_transOffNormal.Checked)
            {
                chars[0] = '1';
            }
            if (tsmi_transFault == tsmi && !tsmi_transFault.Checked)
            {
                chars[1] = '1';
            }
            else if (tsmi_transFault != tsmi && tsmi_transFault.Checked)
            {
                chars[1] = '1';
            }
            if (tsmi_transNormal == tsmi && !tsmi_transNormal.Checked)
            {
                chars[2] = '1';
            }
            else if (tsmi_transNormal != tsmi && tsmi_transNormal.Checked)
            {
                chars[2] = '1';
            }

            string s = new string(chars);
            tb_destTransitions.Text = Convert.ToInt32(s, 2).ToString();
        }

        /// <summary>
        /// Keeps the transitions menu open after each item click.
        /// </summary>
        private void mc_transitions_Closing(object sender, ToolStripDropDownClosingEventArgs e)
        {
            if (hasChanged)
            {
                hasChanged = false;
                e.Cancel = true;
            }
        }

        /// <summary>
        /// Marks the shown destination as needing a write-back.
        /// </summary>
        private void TextChangedDestination(object sender, EventArgs e)
        {
            needSaveDest = true;
        }

        /// <summary>
        /// Pending edits are saved while the indices still name the right entries. The flags are
        /// then cleared, so the selection change raised below does not write the controls, which
        /// still show the deleted class, into whichever class now holds that index.
        /// </summary>
        private void b_removeNC_Click(object sender, EventArgs e)
        {
            if (lb_ncList.SelectedItem != null)
            { 
                var lastSelectedIndex = lb_ncList.SelectedIndex;
                if (needSaveDest) { SaveCurrentDestSelection(currentSelectedDest); }
                if (needSaveNC) { SaveCurrentNCSelection(currentSelectedNC); }
                needSaveDest = false;
                needSaveNC = false;
                DeletedNc.Add(NcList[lastSelectedIndex].BacInstance);
                DeleteNotificationClass(lb_ncList.SelectedIndex);
                lb_ncList.Items.Clear();
                foreach (var c in NcList)
                {
                    lb_ncList.Items.Add(c.Name);
                }

                // Example: removing index 2 of four selects index 1. Removing index 0 selects the
                // new first item, if any remains.
                if (lastSelectedIndex > 0)
                {
                    lb_ncList.SelectedIndex = lastSelectedIndex-1;
                }
                else if (lb_ncList.Items.Count > 0)
                {
                    lb_ncList.SelectedIndex = 0;
                }

                // With no classes left, the placeholder replaces the editor.
                if (NcList.Count == 0)
                {
                    p_nc.Visible = false;
                    p_NCEmpty.Visible = true;
                }
            }
        }

        /// <summary>
        /// Same order as class removal: save pending edits, clear the flag, remove, rebuild and
        /// reselect a neighbour. lb_ncList.SelectedIndex and currentSelectedNC agree here, because
        /// the class selection handler set one from the other.
        /// </summary>
        private void b_removeDestListItem_Click(object sender, EventArgs e)
        {
            if (lb_destContained.SelectedItem != null)
            {               
                var lastSelectedIndex = lb_destContained.SelectedIndex;
                if (needSaveDest) { SaveCurrentDestSelection(currentSelectedDest); }
                needSaveDest = false;
                DeleteBACDestination(lb_ncList.SelectedIndex, lb_destContained.SelectedIndex);
                lb_destContained.Items.Clear();
                foreach (var c in NcList[currentSelectedNC].BacDestinationArray)
                {
                    lb_destContained.Items.Add(c.Name);
                }

                if (lastSelectedIndex > 0)
                {
                    lb_destContained.SelectedIndex = lastSelectedIndex - 1;
                }
                else if (lb_destContained.Items.Count > 0)
                {
                    lb_destContained.SelectedIndex = 0;
                }

                if (NcList[currentSelectedNC].BacDestinationArray.Count == 0)
                {
                    p_destination.Visible = false;
                }
            }
        }

        /// <summary>
        /// Removes by position from the given class's destination list.
        /// </summary>
        private void DeleteBACDestination(int ncSelectedIndex, int destSelectedIndex)
        {
            NcList[ncSelectedIndex].BacDestinationArray.RemoveAt(destSelectedIndex);
        }

        /// <summary>
        /// Saves the class unconditionally and rebuilds lb_ncList, so a renamed class shows its new
        /// name. Leave is raised before Validating, so this save comes before the duplicate-name
        /// check. Reselecting the item rereads the class through lb_nc_SelectedIndexChanged.
        /// </summary>
        private void tb_NCName_Leave(object sender, EventArgs e)
        {
            SaveCurrentNCSelection(currentSelectedNC);
            if (needSaveDest)
            {
                SaveCurrentDestSelection(currentSelectedDest);
            }
            needSaveDest = false;
            LoadNCConfiguration(lb_ncList.SelectedIndex);
            currentSelectedNC = lb_ncList.SelectedIndex;
            lb_ncList.Items.Clear();
            foreach (var c in NcList)
            {
                lb_ncList.Items.Add(c.Name);
            }
            lb_ncList.SelectedIndex = currentSelectedNC;
            // Cleared last because reloading the name and ack boxes raised ControlTextChanged
            // again.
            needSaveNC = false;
        }

        /// <summary>
        /// Saves the destination unconditionally, then reloads the class. This rebuilds the
        /// destination list so the new name appears, and the same destination is reselected.
        /// needSaveDest is cleared first, so that reselection only loads and does not save.
        /// </summary>
        private void tb_destName_Leave(object sender, EventArgs e)
        {
            SaveCurrentDestSelection(currentSelectedDest);
            LoadDestinationConfiguration(lb_destContained.SelectedIndex);
            currentSelectedDest = lb_destContained.SelectedIndex;
            var selectedDest = currentSelectedDest;
            if (needSaveNC) { SaveCurrentNCSelection(currentSelectedNC); }
            LoadNCConfiguration(lb_ncList.SelectedIndex);
            lb_destContained.Items.Clear();
            foreach (var d in NcList[currentSelectedNC].BacDestinationArray)
            {
                lb_destContained.Items.Add(d.Name);
            }
            needSaveDest = false;
            lb_destContained.SelectedIndex = selectedDest;
            needSaveNC = false;
        }

        /// <summary>
        /// Accepts any text that parses as an int no greater than 65535. Negative numbers therefore
        /// pass. For example, "70000" is rejected and focus stays in the box.
        /// </summary>
        private void tb_destNetNumber_Validating(object sender, CancelEventArgs e)
        {
            int result;
            JalvirixTextBox intTextBox = (JalvirixTextBox)sender;
            if (!int.TryParse(intTextBox.Text, out result))
            {
                MetroMessageBox.Show(this, Properties.Resources.message_numericValue, "", MessageBoxButtons.OK, MessageBoxIcon.Information);
                e.Cancel = true;
                return;
            }
            result = Convert.ToInt32(intTextBox.Text);
            if (result > 0xFFFF)
            {
                MetroMessageBox.Show(this, Resources.max_destNetNumber, "", MessageBoxButtons.OK, MessageBoxIcon.Information);
                e.Cancel = true;
            }
        }

        /// <summary>
        /// Shows or hides the class's advanced panel with the checkbox.
        /// </summary>
        private void cb_ncAdvanced_CheckedChanged(object sender, EventArgs e)
        {
            if (cb_ncAdvanced.Checked)
            {
                p_ncAdvanced.Visible = true;
            }
            else
            {
                p_ncAdvanced.Visible = false;
            }
        }

        /// <summary>
        /// Shows or hides the destination's advanced panel with the checkbox.
        /// </summary>
        private void cb_destAdvanced_CheckedChanged(object sender, EventArgs e)
        {
            if (cb_destAdvanced.Checked)
            {
                p_destAdvanced.Visible = true;
            }
            else
            {
                p_destAdvanced.Visible = false;
            }
        }

        /// <summary>
        /// Rebuilds the ack value from the checkboxes. Example: off-normal and fault give
        /// "11000000", which is 192. Writing the box raises ControlTextChanged. The ack menu items
        /// are not updated.
        /// </summary>
        private void AckRequiredChanged(object sender, EventArgs e)
        {
            char[] chars = new char[8] {'0', '0', '0', '0', '0', '0', '0', '0'};

            if (cb_ncOffNormal.Checked)
            {
                chars[0] = '1';
            }

            if (cb_ncFault.Checked)
            {
                chars[1] = '1';
            }

            if (cb_ncNormal.Checked)
            {
                chars[2] = '1';
            }

            string s = new string(chars);
            tb_ackRequired.Text = Convert.ToInt32(s, 2).ToString();
        }

        /// <summary>
        /// Monday is 128 down to Sunday at 2. Example: Monday to Friday give "11111000", which is
        /// 248. Each write to the box raises TextChangedDestination.
        /// </summary>
        private void ValidDaysChanged(object sender, EventArgs e)
        {
            tb_destValidDays.Text = "";
            char[] chars = new char[8] {'0', '0', '0', '0', '0', '0', '0', '0'};

            if (cb_monday.Checked)
            {
                chars[0] = '1';
            }

            if (cb_tuesday.Checked)
            {
                chars[1] = '1';
            }

            if (cb_wednesday.Checked)
            {
                chars[2] = '1';
            }

            if (cb_thursday.Checked)
            {
                chars[3] = '1';
            }

            if (cb_friday.Checked)
            {
                chars[4] = '1';
            }

            if (cb_saturday.Checked)
            {
                chars[5] = '1';
            }

            if (cb_sunday.Checked)
            {
                chars[6] = '1';
            }

            string s = new string(chars);
            tb_destValidDays.Text = Convert.ToInt32(s, 2).ToString();
        }

        /// <summary>
        /// Example: only fault checked gives "01000000", which is 64. Writing the box marks the
        /// destination for saving.
        /// </summary>
        private void TransitionChanged(object sender, EventArgs e)
        {
            tb_destTransitions.Text = "";
            char[] chars = new char[8] {'0', '0', '0', '0', '0', '0', '0', '0'};

            if (cb_transOffNormal.Checked)
            {
                chars[0] = '1';
            }

            if (cb_transFault.Checked)
            {
                chars[1] = '1';
            }

            if (cb_transNormal.Checked)
            {
                chars[2] = '1';
            }

            string s = new string(chars);
            tb_destTransitions.Text = Convert.ToInt32(s, 2).ToString();
        }

        /// <summary>
        /// Compares with ordinal string equality against every class except the selected one. The
        /// selected entry may already hold the new name from tb_NCName_Leave. Each duplicate found
        /// shows its own message and cancels the focus change.
        /// </summary>
        private void tb_NCName_Validating(object sender, CancelEventArgs e)
        {
            //----------------- VALIDATE DUPLICATED DATA -----------------

            //NC NAME
            for (var i = 0; i < NcList.Count; i++)
            {
                if (NcList[i].Name == tb_NCName.Text && i != lb_ncList.SelectedIndex)
                {
                    e.Cancel = true;
                    MetroMessageBox.Show(Application.OpenForms[0], Properties.Resources.message_bac_ncDuplicated, "",
                                         MessageBoxButtons.OK, MessageBoxIcon.Information);
                }
            }
        }

        private void cb_issueConfirmedNotifications_CheckedChanged(object sender, EventArgs e)
        {
            needSaveDest = true;
        }

        /// <summary>
        /// Saves pending edits to the previous destination index before switching. With no
        /// selection (-1), the load logs its out-of-range error and the editor's visibility is left
        /// unchanged.
        /// </summary>
        private void lb_destContained_SelectedIndexChanged(object sender, EventArgs e)
        {
            if (needSaveDest) { SaveCurrentDestSelection(currentSelectedDest); }
            currentSelectedDest = lb_destContained.SelectedIndex;
            LoadDestinationConfiguration(currentSelectedDest);
            if (lb_destContained.SelectedIndex != -1)
            {
                p_destination.Visible = true;
            }
        }

        /// <summary>
        /// Rejects an instance number already used by another class, compared after converting the
        /// box value to int.
        /// </summary>
        private void nb_NCInstance_Validating(object sender, CancelEventArgs e)
        {
            for (var i = 0; i < NcList.Count; i++)
            {
                if (NcList[i].BacInstance == Convert.ToInt32(nb_NCInstance.Value) && i != lb_ncList.SelectedIndex)
                {
                    e.Cancel = true;
                    MetroMessageBox.Show(Application.OpenForms[0], Properties.Resources.message_bac_instanceDuplicated, "",
                                         MessageBoxButtons.OK, MessageBoxIcon.Information);
                }
            }
        }

        /// <summary>
        /// Saving on every successful validation recomputes ObjectId from the new instance, even
        /// when no flag was set.
        /// </summary>
        private void nb_NCInstance_Validated(object sender, EventArgs e)
        {
            SaveCurrentNCSelection(currentSelectedNC);
        }

        /// <summary>
        /// Rejects any text that IPAddress.TryParse does not accept, including empty text.
        /// </summary>
        private void tb_destIPPort_Validating(object sender, CancelEventArgs e)
        {
            if (!IsValidEndPoint(tb_destIPPort.Text))
            {
                MetroMessageBox.Show(Application.OpenForms[0], Properties.Resources.message_ipNOK, "",
                 MessageBoxButtons.OK, MessageBoxIcon.Information);
                e.Cancel = true;

            }
        }

        /// <summary>
        /// Checks only the address form. The name suggests an endpoint, but no port is parsed here.
        /// </summary>
        public static bool IsValidEndPoint(string endPoint)
        {
            IPAddress ip;
            if (!IPAddress.TryParse(endPoint, out ip))
            {
                return false;
            }
            return true;
        }

        /// <summary>
        /// Checking forces all three per-type broadcast boxes on and locks them, along with the
        /// net-number box. Unchecking unlocks them but leaves them checked.
        /// </summary>
        private void cb_globalBroadcast_CheckedChanged(object sender, EventArgs e)
        {
            if (cb_globalBroadcast.Checked)
            {
                tb_destNetNumber.Enabled = false;

                cb_broadcastMAC.Checked = true;
                cb_broadcastMAC.Enabled = false;

                cb_broadcastIP.Checked = true;
                cb_broadcastIP.Enabled = false;

                cb_broadcastOther.Checked = true;
                cb_broadcastOther.Enabled = false;

            }
            else
            {
                tb_destNetNumber.Enabled = true;
                cb_broadcastMAC.Enabled = true;
                cb_broadcastIP.Enabled = true;
                cb_broadcastOther.Enabled = true;
            }
        }

        /// <summary>
        /// The three broadcast boxes mirror each other. The cascade stops because assigning a
        /// checkbox the value it already holds raises no CheckedChanged.
        /// </summary>
        private void cb_broadcast_CheckedChanged(object sender, EventArgs e)
        {
            cb_broadcastIP.Checked = cb_broadcastMAC.Checked;
            cb_broadcastOther.Checked = cb_broadcastMAC.Checked;
            if (cb_broadcastMAC.Checked)
            {
                nb_destMacAddress.Enabled = false;
            }
            else
            {
                nb_destMacAddress.Enabled = true;
            }
        }

        /// <summary>
        /// Mirrors the IP box to the other two and locks the IP and port inputs while broadcasting.
        /// </summary>
        private void cb_broadcastIP_CheckedChanged(object sender, EventArgs e)
        {
            cb_broadcastMAC.Checked = cb_broadcastIP.Checked;
            cb_broadcastOther.Checked = cb_broadcastIP.Checked;
            if (cb_broadcastIP.Checked)
            {
                tb_destIPPort.Enabled = false;
                nb_destPort.Enabled = false;
            }
            else
            {
                tb_destIPPort.Enabled = true;
                nb_destPort.Enabled = true;
            }
        }

        /// <summary>
        /// Mirrors the other-address box to the other two and locks the address text while
        /// broadcasting.
        /// </summary>
        private void cb_broadcastOther_CheckedChanged(object sender, EventArgs e)
        {
            cb_broadcastMAC.Checked = cb_broadcastOther.Checked;
            cb_broadcastIP.Checked = cb_broadcastOther.Checked;
            if (cb_broadcastOther.Checked)
            {
                tb_destOtherAddress.Enabled = false;
            }
            else
            {
                tb_destOtherAddress.Enabled = true;
            }
        }

        /// <summary>
        /// The new destination is appended before the list is rebuilt. Selecting the last item then
        /// raises lb_destContained_SelectedIndexChanged, which still saves pending edits to the old
        /// index; that index stays valid because nothing before it moved.
        /// </summary>
        private void b_addDestListItem_Click(object sender, EventArgs e)
        {
            if (NcList[currentSelectedNC].BacDestinationArray.Count >= MAX_DESTINATIONSCONTAINED)
            {
                MetroMessageBox.Show(TopLevelControl, Properties.Resources.message_maxBACDestination, "", MessageBoxButtons.OK, MessageBoxIcon.Information);
                return;
            }
            NcList[currentSelectedNC].BacDestinationArray.Add(JalvirixBACnet.CreateDefaultBACDestination(NcList[currentSelectedNC].BacDestinationArray));
            lb_destContained.Items.Clear();
            foreach (var c in NcList[currentSelectedNC].BacDestinationArray)
            {
                lb_destContained.Items.Add(c.Name);
            }
            lb_destContained.SelectedIndex = NcList[currentSelectedNC].BacDestinationArray.Count - 1;
            p_destination.Enabled = true;
            p_destination.Visible = true;
        }
        
        /// <summary>
        /// Text longer than 12 characters, which would be over six bytes at two hex digits each, is
        /// rejected. So is any text that TypeUtils.IsValidHexByteArray refuses.
        /// </summary>
        private void tb_destOtherAddress_Validating(object sender, CancelEventArgs e)
        {
            if (tb_destOtherAddress.Text.Length > 12 || !TypeUtils.IsValidHexByteArray(tb_destOtherAddress.Text))
            {
                MetroMessageBox.Show(this, External.Resources.invalid_HEX_String, "", MessageBoxButtons.OK, MessageBoxIcon.Information);
                e.Cancel = true;
            }
        }

        #endregion
    }
}
