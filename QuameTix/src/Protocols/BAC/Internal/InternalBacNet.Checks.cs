/*
 * Builds protocol text lines for one BACnet object, validates the protocol's settings and a
 * serialized XBL protocol node, and moves settings between this object and its configuration form.
 * Lookups by config ID search EnabledBacObjects first and fall back to ErrorSignals when that list
 * exists. The validators report the first failure they hit, except CheckPropertiesV4, which checks
 * every range. LoadFormOptions fills the form while the form's IsLoadingParams flag is set, and it
 * can change Media as it does so. UpdateBDTValues copies edits from the BDT grid back into
 * BdtTable by row position.
 */
using QuameTix.Common_classes.Functionallity.Specific;
using QuameTix.JalvirixUtils;
using QuameTix.Protocols;
using QuameTix.Protocols.BAC;
using QuameTix.Protocols.BAC.Internal;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Windows.Forms;


namespace QuameTix.Protocols.BAC.Internal
{
    /// <summary>
    /// <para>BACnet BASE class containing the BASE GUI methods and properties for BACnet.</para>
    /// </summary>
    /// <remarks></remarks>
    public partial class InternalBacNet : InternalProtocol
    {

        /// <summary>
        /// Searches EnabledBacObjects, then ErrorSignals only if the object was not found and that
        /// list exists. Returns "" when neither list holds the config ID, otherwise the viewer line
        /// with the "0BS:" prefix added.
        /// </summary>
        internal string CreateInternalUpdateValueLine(string value, int objConfigID, string priority)
        {
            string line = "";
            BACNetSrvObject obj = EnabledBacObjects.FirstOrDefault(x => x.ConfigID == objConfigID);
            if (obj != null)
            {
                line = JalvirixBACnet.CreateSignalViewerLineNoPrefix(obj, value, priority);
            }
            else if (ErrorSignals != null)
            {
                obj  = ErrorSignals.FirstOrDefault(x => x.ConfigID == objConfigID);
                if (obj != null) { line = JalvirixBACnet.CreateSignalViewerLineNoPrefix(obj, value, priority); }
            }
            // A found object whose built line is empty also gives "", so the prefix is only ever
            // put on a non-empty line.
            if (line == "") { return ""; }
            else { return "0BS:" + line; }
        }

        /// <summary>
        /// Builds a query line from the object's ID in uppercase hex, padded to eight digits and
        /// ended with "?". For example, ObjectID 0x1A2B gives "0BS:00001A2B?". An unknown config ID
        /// leaves objID null, which concatenates as empty and gives "0BS:?".
        /// </summary>
        internal string CreateInternalAskValueLine(int objConfigID) 
        {
            string objID = null;
            BACNetSrvObject obj = EnabledBacObjects.Find(x => x.ConfigID == objConfigID);
            if (obj == null && ErrorSignals != null)
            {
                obj = ErrorSignals.Find(x => x.ConfigID == objConfigID);
            }
            if (obj != null) 
            {
                //GetValue
                objID = obj.ObjectID.ToString("X");
                // PadLeft only fills up to eight characters, so a longer hex string is left as it
                // is.
                objID = objID.PadLeft(8, '0');
            }
            return "0BS:" + objID + "?";
        }

        /// <summary>
        /// Walks every object in BacObjects, enabled or not, and checks only the active ones. It
        /// fails on the first active object whose description changes when truncated to maxBytes.
        /// The detailed message shows ConfigID + 1, so ConfigID 4 is reported as 5.
        /// </summary>
        internal Boolean CheckBACnetDescriptionLimitation(out string errorMessage, int maxBytes,bool messageWithConfigID = false)
        {
            foreach(BACNetSrvObject obj in BacObjects)
            {
                if(obj.Active)
                {//Only if active
                    if(QuameTix.JalvirixUtils.TypeUtils.GetStringWithTruncate(obj.Description, maxBytes) != obj.Description)
                    {//Tunca per mida, hi ha hagut un error
                        if(messageWithConfigID)
                        {
                            errorMessage = string.Format(Resources.message_description_invalidLength, obj.ConfigID + 1, maxBytes);
                        }
                        else
                        {
                            errorMessage = string.Format(Resources.warning_description_invalidLength, maxBytes);
                        }
                        return false;
                    }
                }
            }
            errorMessage = "";
            return true;
        }

        /// <summary>
        /// A null BacObjects list or one with no active entry gives false.
        /// </summary>
        internal Boolean CheckMinimumObjectEnabled()
        {
            if(BacObjects != null)
            {
                if(BacObjects.Exists(x => x.Active))
                {
                    return true;
                }
            }
            return false;
        }

        /// <summary>
        /// Checks run in a fixed order and only the first failure is reported: BBMD together with
        /// DHCP, then an empty password unless NoPassword is set, then, for BBMD only, the BDT
        /// entries.
        /// </summary>
        internal Boolean CheckBacNetParams(bool isDHCP, out string errorMessage)
        {

            if (IsBBMD & isDHCP)
            {
                errorMessage = Protocols.BAC.Resources.error_check_BBMD;
                return false;
            }

            if (string.IsNullOrEmpty(Password) && !NoPassword)
            {
                errorMessage = Protocols.BAC.Resources.error_check_Pwd;
                return false;
            }

            if (IsBBMD)
            {
                if (BdtTable.Any(x => !x.HasValidFields()))
                {
                    // Reports the zero-based position of the first invalid entry. For example, if
                    // entries 0 and 2 are invalid, 0 is reported.
                    errorMessage = string.Format(Protocols.BAC.Resources.error_check_bdtObj,
                        BdtTable.IndexOf(BdtTable.First(x => !x.HasValidFields())));
                    return false;
                }
            }

            errorMessage = "";
            return true;
        }

        /// <summary>
        /// Load the BACNet GUI options
        /// </summary>
        /// <remarks></remarks>
        public override void LoadFormOptions(Form internalForm)
        {
            // The cast throws InvalidCastException for any other form type. IsLoadingParams stays
            // true while the controls are filled and is cleared at the end of the method.
            frmInternalBacnet internalBACNetForm = (frmInternalBacnet)internalForm;
            internalBACNetForm.IsLoadingParams = true;
            internalBACNetForm.tb_deviceName.Text = this.DeviceName;
            internalBACNetForm.tb_pwd.Password = this.Password;
            internalBACNetForm.cb_noPassword.Checked = this.NoPassword;

            internalBACNetForm.nb_devInstance.Value = this.DeviceInstance;
            internalBACNetForm.tb_udpPort.Text = this.UdpPort.ToString();

            //Building the IP tab
            if (this.IsForeignDevice == true)
            {
                internalBACNetForm.cb_networkRole.SelectedIndex = 1;//foreign
            }
            
            else if (this.IsBBMD == true)
            {
                internalBACNetForm.cb_networkRole.SelectedIndex = 2;//BBMD        
            }
            else
            {
                internalBACNetForm.cb_networkRole.SelectedIndex = 0;//Standard
            }

            internalBACNetForm.tb_bbmdIP.Text = BbmdIP;
            internalBACNetForm.nb_registrationTTL.Value = this.RegistrationTTL;

            //Filling the TABLE
            List<DataGridViewRow> myRows = CreateBDTRows();
            // The grid is cleared before the rows from CreateBDTRows are added, so loading again
            // does not duplicate BDT entries.
            internalBACNetForm.dgv_bdt.Rows.Clear();
            foreach (DataGridViewRow row in myRows)
            {
                internalBACNetForm.dgv_bdt.Rows.Add(row);
            }
            // The enum's numeric value is used directly as the combo index, so the enum values
            // must follow the item order of the combo box.
            internalBACNetForm.cb_isntanceMode.SelectedIndex = (int)this.InstanceMode;
            internalBACNetForm.InstanceMode = (int)this.InstanceMode;

            //Building the MSTP tab
            internalBACNetForm.nb_maxMasters.Value = this.MaxMasters;
            internalBACNetForm.nb_maxFrames.Value = this.MaxInfoFrames;
            internalBACNetForm.nb_macAddress.Value = this.MacAddress;
            internalBACNetForm.cb_baudrate.SelectedIndex = this.Baudrate;

            // With MS/TP disabled, the MS/TP option is hidden and Media is forced to true on this
            // object, not only on the form, so the IP branch below is taken.
            if (MstpDisabled)
            {
                internalBACNetForm.rb_MSTP.Visible = false;
                this.Media = true;
            }
            if (this.Media)
            {

                internalBACNetForm.rb_MSTP.Checked = false;
                internalBACNetForm.rb_IP.Checked = true;

                internalBACNetForm.p_IP.Visible = true;
                internalBACNetForm.p_MSTP.Visible = false;
            }
            else
            {

                internalBACNetForm.rb_MSTP.Checked = true;
                internalBACNetForm.rb_IP.Checked = false;

                internalBACNetForm.p_MSTP.Visible = true;
                internalBACNetForm.p_IP.Visible = false;

                // The MS/TP panel is moved to the IP panel's location, so it takes the same place
                // on the form.
                internalBACNetForm.p_MSTP.Location = internalBACNetForm.p_IP.Location;
            }

            // When TempSensorEnabled is false, the checkbox is left as it was.
            if(TempSensorEnabled)
            {
                internalBACNetForm.cb_tempSensorEnabled.Checked = this.TempSensorConfig.Enabled;
            }

            internalBACNetForm.IsLoadingParams = false;


        }

        /// <summary>
        /// True as soon as any of Calendars, Schedules, TrendLogs or NcList has an entry.
        /// </summary>
        public Boolean HasAdvancedFunctioanlity()
        {
            if (Calendars.Count > 0)
            {
                return true;
            }
            if (Schedules.Count > 0)
            {
                return true;
            }
            if (TrendLogs.Count > 0)
            {
                return true;
            }
            if (NcList.Count > 0)
            {
                return true;
            }
            if (Calendars.Count > 0)
            {
                return true;
            }
            return false;
        }

        /// <summary>
        /// Rows are matched to BdtTable entries by index. Grid rows beyond BdtTable.Count are
        /// ignored, and entries with no matching row keep their values.
        /// </summary>
        internal void UpdateBDTValues(DataGridView dgv)
        {
            for(int i = 0; i < dgv.Rows.Count; i++)
            {
                if(BdtTable.Count > i)
                {
                    BdtTable[i].UpdateValuesFromRow(dgv.Rows[i]);
                }
            }
        }

        /// <summary>
        /// Tags 1 to 4 must be present. Sections 5 (IP), 6 (MS/TP) and 7 (objects) are optional,
        /// but when one is present its contents must also pass its own check.
        /// </summary>
        public override bool CheckIntegrityXBL(XblNode xblProtocolNode)
        {
            //CHECK BASE XBL
            if(!JalvirixXBL.CheckElementsByTag(xblProtocolNode.Items,1,null,-1,false))
            {//Node Name
                return false;
            }

            if (!JalvirixXBL.CheckElementsByTag(xblProtocolNode.Items, 2, null, -1, false))
            {//Node Port
                return false;
            }

            if (!JalvirixXBL.CheckElementsByTag(xblProtocolNode.Items, 3, null, -1, false))
            {//Node Instance
                return false;
            }

            if (!JalvirixXBL.CheckElementsByTag(xblProtocolNode.Items, 4, null, -1, false))
            {//Node Password
                return false;
            }

            if(JalvirixXBL.CheckElementsByTag(xblProtocolNode.Items, 5,null,-1,false))
            {
                XblNode ipNode = JalvirixXBL.FindNodeByTag(xblProtocolNode.Items, 5);
                if(!CheckIPInfoFromXBL(ipNode))
                {
                    return false;
                }
            }

            if (JalvirixXBL.CheckElementsByTag(xblProtocolNode.Items, 6, null, -1, false))
            {
                XblNode mstpNode = JalvirixXBL.FindNodeByTag(xblProtocolNode.Items, 6);
                if (!CheckMSTPInfoFromXBL(mstpNode))
                {
                    return false;
                }
            }
            if (JalvirixXBL.CheckElementsByTag(xblProtocolNode.Items, 7, null, -1, false))
            {
                XblNode objectsNode = JalvirixXBL.FindNodeByTag(xblProtocolNode.Items, 7);
                if(!CheckObjectsInfoFromXBL(objectsNode))
                {
                    return false;
                }
            }
            return true;
        }

        private bool CheckObjectsInfoFromXBL(XblNode objectsNode)
        {
            // The first item of the objects node must be an XblArray, or the cast throws. An array
            // with no items fails the check.
            XblArray allObjectDataArray = (XblArray)objectsNode.Items[0];

            if(!allObjectDataArray.Items.Any())
            {
                return false;
            }

            for(int i = 0; i < allObjectDataArray.Items.Count();i++)
            {
                if (!JalvirixXBL.CheckArrayByTag(allObjectDataArray,i,1))
                {//Node ID
                    return false;
                }
                // Missing content, or content shorter than four bytes, fails the check before the
                // bytes are copied.
                var idContent = JalvirixXBL.FindNodeByTag(allObjectDataArray,i,1).rawContent;
                if (idContent == null || idContent.Length < 4)
                {
                    return false;
                }
                byte[] intArray = new byte[4];
                Buffer.BlockCopy(idContent, 0, intArray, 0, 4);
                // The first four bytes are read big-endian: reversing them before BitConverter on
                // a little-endian machine turns 00 00 00 05 into 05 00 00 00, which reads as 5.
                Array.Reverse(intArray);
                BacnetType type = JalvirixBACnet.GetBACnetTypeFromObjectID(BitConverter.ToInt32(intArray, 0));

                if (!JalvirixXBL.CheckArrayByTag(allObjectDataArray, i, 2))
                {//Node Description
                    return false;
                }

                // Only the two trend log types must also carry tag 7.
                if(type == BacnetType.TL_M ||  type == BacnetType.TL_S)
                {//In this case the trendLogType is a risky n_byte space, so requirements for size are needed
                    if (!JalvirixXBL.CheckArrayByTag(allObjectDataArray, i, 7))
                    {// TrendLog size
                        return false;
                    }
                }
            }
            return true;
        }

        /// <summary>
        /// Every rule is checked rather than stopping at the first: MaxMasters 1 to 127,
        /// MaxInfoFrames 1 to 100, MacAddress 0 to 127, and Baudrate exactly 0. For example,
        /// MaxMasters 128 alone makes the result false.
        /// </summary>
        public override bool CheckPropertiesV4()
        {
            bool isAllOk = true;
            //MASTERS
            if (this.MaxMasters < 1 || this.MaxMasters > 127)
            {
                isAllOk = false;
            }
            //Frames
            if (this.MaxInfoFrames < 1 || this.MaxInfoFrames > 100)
            {
                isAllOk = false;
            }
            //Mac address
            if (this.MacAddress < 0 || this.MacAddress > 127)
            {
                isAllOk = false;
            }
            //Baud rate
            if (this.Baudrate != 0)
            {
                isAllOk = false;
            }
            return isAllOk;
        }

        /// <summary>
        /// Only tags 1, 2 and 5 are required in the IP node. Tags 3 and 4 are not checked here.
        /// </summary>
        private bool CheckIPInfoFromXBL(XblNode ipNode)
        {
            if(!JalvirixXBL.CheckElementsByTag(ipNode.Items,1,null,-1,false))
            {//UDP Port
                return false;
            }
            if(!JalvirixXBL.CheckElementsByTag(ipNode.Items, 2, null, -1, false))
            {//foreign (0 false 1 true)
                return false;
            }
            if(!JalvirixXBL.CheckElementsByTag(ipNode.Items, 5, null, -1, false))
            {//Array BDT
                return false;
            }
            return true;
        }
        /// <summary>
        /// All four tags, 1 to 4, must be present in the MS/TP node.
        /// </summary>
        private bool CheckMSTPInfoFromXBL(XblNode mstpNode)
        {
            if (!JalvirixXBL.CheckElementsByTag(mstpNode.Items, 1, null, -1, false))
            {//BAUDRATE
                return false;
            }
            if (!JalvirixXBL.CheckElementsByTag(mstpNode.Items, 2, null, -1, false))
            {//MAC
                return false;
            }
            if (!JalvirixXBL.CheckElementsByTag(mstpNode.Items, 3, null, -1, false))
            {//MASTER(S)
                return false;
            }
            if (!JalvirixXBL.CheckElementsByTag(mstpNode.Items, 4, null, -1, false))
            {//FRAME(S)
                return false;
            }
            return true;
        }

        /// <summary>
        /// Matches by ObjectID in EnabledBacObjects only, without the ErrorSignals fallback, and
        /// returns null when nothing matches.
        /// </summary>
        internal BACNetSrvObject GetObjectFromIdTable(BACNetObjectIDStruct idStruct)
        {
            return EnabledBacObjects.Find(x => x.ObjectID == idStruct.ObjectID);
        }
    }
}
