namespace QuameTix.Protocols.DALI.External {
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("System.Resources.Tools.StronglyTypedResourceBuilder", "17.0.0.0")]
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    [global::System.Runtime.CompilerServices.CompilerGeneratedAttribute()]
    internal class Resources {
        
        private static global::System.Resources.ResourceManager resourceMan;
        
        private static global::System.Globalization.CultureInfo resourceCulture;
        
        [global::System.Diagnostics.CodeAnalysis.SuppressMessageAttribute("Microsoft.Performance", "CA1811:AvoidUncalledPrivateCode")]
        internal Resources() {
        }
        
        [global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Advanced)]
        internal static global::System.Resources.ResourceManager ResourceManager {
            get {
                if (object.ReferenceEquals(resourceMan, null)) {
                    global::System.Resources.ResourceManager temp = new global::System.Resources.ResourceManager("QuameTix.Protocols.DALI.External.Resources", typeof(Resources).Assembly);
                    resourceMan = temp;
                }
                return resourceMan;
            }
        }
        
        [global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Advanced)]
        internal static global::System.Globalization.CultureInfo Culture {
            get {
                return resourceCulture;
            }
            set {
                resourceCulture = value;
            }
        }
        
        internal static string cb_hideBoth {
            get {
                return ResourceManager.GetString("cb_hideBoth", resourceCulture);
            }
        }
        
        internal static string cb_hideECGs {
            get {
                return ResourceManager.GetString("cb_hideECGs", resourceCulture);
            }
        }
        
        internal static string cb_hideInstances {
            get {
                return ResourceManager.GetString("cb_hideInstances", resourceCulture);
            }
        }
        
        internal static string cell_changeG {
            get {
                return ResourceManager.GetString("cell_changeG", resourceCulture);
            }
        }
        
        internal static string cell_dimmingCurve {
            get {
                return ResourceManager.GetString("cell_dimmingCurve", resourceCulture);
            }
        }
        
        internal static string cell_enableG {
            get {
                return ResourceManager.GetString("cell_enableG", resourceCulture);
            }
        }
        
        internal static string check_inst_invalidInstCount {
            get {
                return ResourceManager.GetString("check_inst_invalidInstCount", resourceCulture);
            }
        }
        
        internal static string check_inst_invalidInstType {
            get {
                return ResourceManager.GetString("check_inst_invalidInstType", resourceCulture);
            }
        }
        
        internal static string check_inst_invalidResolution {
            get {
                return ResourceManager.GetString("check_inst_invalidResolution", resourceCulture);
            }
        }
        
        internal static string dimmer {
            get {
                return ResourceManager.GetString("dimmer", resourceCulture);
            }
        }
        
        internal static string disc_tt_inst_cellCalibrate {
            get {
                return ResourceManager.GetString("disc_tt_inst_cellCalibrate", resourceCulture);
            }
        }
        
        internal static string disc_tt_inst_cellGet {
            get {
                return ResourceManager.GetString("disc_tt_inst_cellGet", resourceCulture);
            }
        }
        
        internal static string disc_tt_inst_cellSet {
            get {
                return ResourceManager.GetString("disc_tt_inst_cellSet", resourceCulture);
            }
        }
        
        internal static string disc_tt_inst_cellWink {
            get {
                return ResourceManager.GetString("disc_tt_inst_cellWink", resourceCulture);
            }
        }
        
        internal static string discover_count_ECG {
            get {
                return ResourceManager.GetString("discover_count_ECG", resourceCulture);
            }
        }
        
        internal static string discover_count_ID {
            get {
                return ResourceManager.GetString("discover_count_ID", resourceCulture);
            }
        }
        
        internal static string discover_countScan {
            get {
                return ResourceManager.GetString("discover_countScan", resourceCulture);
            }
        }
        
        internal static string discover_ensureInputDevice {
            get {
                return ResourceManager.GetString("discover_ensureInputDevice", resourceCulture);
            }
        }
        
        internal static string discover_getConfig {
            get {
                return ResourceManager.GetString("discover_getConfig", resourceCulture);
            }
        }
        
        internal static string discover_getConfigInst {
            get {
                return ResourceManager.GetString("discover_getConfigInst", resourceCulture);
            }
        }
        
        internal static string discover_getType {
            get {
                return ResourceManager.GetString("discover_getType", resourceCulture);
            }
        }
        
        internal static string discover_instanceNotSupported {
            get {
                return ResourceManager.GetString("discover_instanceNotSupported", resourceCulture);
            }
        }
        
        internal static string discover_l_statusECG {
            get {
                return ResourceManager.GetString("discover_l_statusECG", resourceCulture);
            }
        }
        
        internal static string discover_l_statusInstances {
            get {
                return ResourceManager.GetString("discover_l_statusInstances", resourceCulture);
            }
        }
        
        internal static string discover_l_statusScan {
            get {
                return ResourceManager.GetString("discover_l_statusScan", resourceCulture);
            }
        }
        
        internal static string discover_scannedType_ECG {
            get {
                return ResourceManager.GetString("discover_scannedType_ECG", resourceCulture);
            }
        }
        
        internal static string discover_scannedType_ID {
            get {
                return ResourceManager.GetString("discover_scannedType_ID", resourceCulture);
            }
        }
        
        internal static string discover_scrollWarning {
            get {
                return ResourceManager.GetString("discover_scrollWarning", resourceCulture);
            }
        }
        
        internal static string discover_setAddress {
            get {
                return ResourceManager.GetString("discover_setAddress", resourceCulture);
            }
        }
        
        internal static string discover_setConfig {
            get {
                return ResourceManager.GetString("discover_setConfig", resourceCulture);
            }
        }
        
        internal static string discover_setConfigInst {
            get {
                return ResourceManager.GetString("discover_setConfigInst", resourceCulture);
            }
        }
        
        internal static string discover_setInstanceNumber {
            get {
                return ResourceManager.GetString("discover_setInstanceNumber", resourceCulture);
            }
        }
        
        internal static string discover_statusScanning {
            get {
                return ResourceManager.GetString("discover_statusScanning", resourceCulture);
            }
        }
        
        internal static string discover_winkDevice {
            get {
                return ResourceManager.GetString("discover_winkDevice", resourceCulture);
            }
        }
        
        internal static string discover_winkSA {
            get {
                return ResourceManager.GetString("discover_winkSA", resourceCulture);
            }
        }
        
        internal static string lb_subtitleAbs {
            get {
                return ResourceManager.GetString("lb_subtitleAbs", resourceCulture);
            }
        }
        
        internal static string lb_subtitleOcc {
            get {
                return ResourceManager.GetString("lb_subtitleOcc", resourceCulture);
            }
        }
        
        internal static string lb_subtitlePush {
            get {
                return ResourceManager.GetString("lb_subtitlePush", resourceCulture);
            }
        }
        
        internal static string lb_titleAppController {
            get {
                return ResourceManager.GetString("lb_titleAppController", resourceCulture);
            }
        }
        
        internal static string lb_titleAppControllerAbs {
            get {
                return ResourceManager.GetString("lb_titleAppControllerAbs", resourceCulture);
            }
        }
        
        internal static string lb_titleAppControllerLight {
            get {
                return ResourceManager.GetString("lb_titleAppControllerLight", resourceCulture);
            }
        }
        
        internal static string lb_titleAppControllerOcc {
            get {
                return ResourceManager.GetString("lb_titleAppControllerOcc", resourceCulture);
            }
        }
        
        internal static string lb_titleAppControllerPush {
            get {
                return ResourceManager.GetString("lb_titleAppControllerPush", resourceCulture);
            }
        }
        
        internal static string lb_titleForm {
            get {
                return ResourceManager.GetString("lb_titleForm", resourceCulture);
            }
        }
        
        internal static string lbl_appControllerAbs {
            get {
                return ResourceManager.GetString("lbl_appControllerAbs", resourceCulture);
            }
        }
        
        internal static string lbl_appControllerLight {
            get {
                return ResourceManager.GetString("lbl_appControllerLight", resourceCulture);
            }
        }
        
        internal static string lbl_appControllerOcc {
            get {
                return ResourceManager.GetString("lbl_appControllerOcc", resourceCulture);
            }
        }
        
        internal static string lbl_appControllerPush {
            get {
                return ResourceManager.GetString("lbl_appControllerPush", resourceCulture);
            }
        }
        
        internal static string lbl_eventsActive {
            get {
                return ResourceManager.GetString("lbl_eventsActive", resourceCulture);
            }
        }
        
        internal static string lbl_eventsActiveReq {
            get {
                return ResourceManager.GetString("lbl_eventsActiveReq", resourceCulture);
            }
        }
        
        internal static string lbl_modeAbs {
            get {
                return ResourceManager.GetString("lbl_modeAbs", resourceCulture);
            }
        }
        
        internal static string lbl_modeOcc {
            get {
                return ResourceManager.GetString("lbl_modeOcc", resourceCulture);
            }
        }
        
        internal static string lbl_modePush {
            get {
                return ResourceManager.GetString("lbl_modePush", resourceCulture);
            }
        }
        
        internal static string lbl_titleAppControllerAbs {
            get {
                return ResourceManager.GetString("lbl_titleAppControllerAbs", resourceCulture);
            }
        }
        
        internal static string lbl_titleAppControllerLight {
            get {
                return ResourceManager.GetString("lbl_titleAppControllerLight", resourceCulture);
            }
        }
        
        internal static string lbl_titleAppControllerOcc {
            get {
                return ResourceManager.GetString("lbl_titleAppControllerOcc", resourceCulture);
            }
        }
        
        internal static string lbl_titleAppControllerPush {
            get {
                return ResourceManager.GetString("lbl_titleAppControllerPush", resourceCulture);
            }
        }
        
        internal static string lbl_yesRecommended {
            get {
                return ResourceManager.GetString("lbl_yesRecommended", resourceCulture);
            }
        }
        
        internal static string license_maxEcgPortA {
            get {
                return ResourceManager.GetString("license_maxEcgPortA", resourceCulture);
            }
        }
        
        internal static string license_maxEcgPortB {
            get {
                return ResourceManager.GetString("license_maxEcgPortB", resourceCulture);
            }
        }
        
        internal static string license_maxPorts {
            get {
                return ResourceManager.GetString("license_maxPorts", resourceCulture);
            }
        }
        
        internal static string message_differentDimmingCurveForGroups {
            get {
                return ResourceManager.GetString("message_differentDimmingCurveForGroups", resourceCulture);
            }
        }
        
        internal static string message_eventsActive {
            get {
                return ResourceManager.GetString("message_eventsActive", resourceCulture);
            }
        }
        
        internal static string message_groupUsedInArea {
            get {
                return ResourceManager.GetString("message_groupUsedInArea", resourceCulture);
            }
        }
        
        internal static string message_instanceUsedInArea {
            get {
                return ResourceManager.GetString("message_instanceUsedInArea", resourceCulture);
            }
        }
        
        internal static string message_maxAreas {
            get {
                return ResourceManager.GetString("message_maxAreas", resourceCulture);
            }
        }
        
        internal static string message_maxFloors {
            get {
                return ResourceManager.GetString("message_maxFloors", resourceCulture);
            }
        }
        
        internal static string msg_cmd_errorMinAddress {
            get {
                return ResourceManager.GetString("msg_cmd_errorMinAddress", resourceCulture);
            }
        }
        
        internal static string msg_cms_addressUsed {
            get {
                return ResourceManager.GetString("msg_cms_addressUsed", resourceCulture);
            }
        }
        
        internal static string msg_cms_ensureUnaddressBoth {
            get {
                return ResourceManager.GetString("msg_cms_ensureUnaddressBoth", resourceCulture);
            }
        }
        
        internal static string msg_cms_ensureUnaddressECG {
            get {
                return ResourceManager.GetString("msg_cms_ensureUnaddressECG", resourceCulture);
            }
        }
        
        internal static string msg_cms_ensureUnaddressInstance {
            get {
                return ResourceManager.GetString("msg_cms_ensureUnaddressInstance", resourceCulture);
            }
        }
        
        internal static string msg_cms_errorGetECGCfg {
            get {
                return ResourceManager.GetString("msg_cms_errorGetECGCfg", resourceCulture);
            }
        }
        
        internal static string msg_cms_errorGetInstCfg {
            get {
                return ResourceManager.GetString("msg_cms_errorGetInstCfg", resourceCulture);
            }
        }
        
        internal static string msg_cms_errorSAforBusscan {
            get {
                return ResourceManager.GetString("msg_cms_errorSAforBusscan", resourceCulture);
            }
        }
        
        internal static string msg_cms_errorSetECGCfg {
            get {
                return ResourceManager.GetString("msg_cms_errorSetECGCfg", resourceCulture);
            }
        }
        
        internal static string msg_cms_errorSetInstCfg {
            get {
                return ResourceManager.GetString("msg_cms_errorSetInstCfg", resourceCulture);
            }
        }
        
        internal static string msg_cms_errorWINK {
            get {
                return ResourceManager.GetString("msg_cms_errorWINK", resourceCulture);
            }
        }
        
        internal static string msg_cms_errorWINKforBusscan {
            get {
                return ResourceManager.GetString("msg_cms_errorWINKforBusscan", resourceCulture);
            }
        }
        
        internal static string msg_cms_getCFGOK {
            get {
                return ResourceManager.GetString("msg_cms_getCFGOK", resourceCulture);
            }
        }
        
        internal static string msg_cms_invalidAddress {
            get {
                return ResourceManager.GetString("msg_cms_invalidAddress", resourceCulture);
            }
        }
        
        internal static string msg_cms_invalidAddressUsed {
            get {
                return ResourceManager.GetString("msg_cms_invalidAddressUsed", resourceCulture);
            }
        }
        
        internal static string msg_cms_invalidInstRange {
            get {
                return ResourceManager.GetString("msg_cms_invalidInstRange", resourceCulture);
            }
        }
        
        internal static string msg_cms_invalidSARange {
            get {
                return ResourceManager.GetString("msg_cms_invalidSARange", resourceCulture);
            }
        }
        
        internal static string msg_cms_maxECGCount {
            get {
                return ResourceManager.GetString("msg_cms_maxECGCount", resourceCulture);
            }
        }
        
        internal static string msg_cms_maxInstances {
            get {
                return ResourceManager.GetString("msg_cms_maxInstances", resourceCulture);
            }
        }
        
        internal static string msg_cms_maxInstancesSensor {
            get {
                return ResourceManager.GetString("msg_cms_maxInstancesSensor", resourceCulture);
            }
        }
        
        internal static string msg_cms_maxUnits {
            get {
                return ResourceManager.GetString("msg_cms_maxUnits", resourceCulture);
            }
        }
        
        internal static string msg_cms_removeListECG {
            get {
                return ResourceManager.GetString("msg_cms_removeListECG", resourceCulture);
            }
        }
        
        internal static string msg_cms_removeListInst {
            get {
                return ResourceManager.GetString("msg_cms_removeListInst", resourceCulture);
            }
        }
        
        internal static string msg_cms_SAAssigned {
            get {
                return ResourceManager.GetString("msg_cms_SAAssigned", resourceCulture);
            }
        }
        
        internal static string msg_cms_SAManadatory {
            get {
                return ResourceManager.GetString("msg_cms_SAManadatory", resourceCulture);
            }
        }
        
        internal static string msg_cms_selectOnECG {
            get {
                return ResourceManager.GetString("msg_cms_selectOnECG", resourceCulture);
            }
        }
        
        internal static string msg_cms_selectOnInstance {
            get {
                return ResourceManager.GetString("msg_cms_selectOnInstance", resourceCulture);
            }
        }
        
        internal static string msg_cms_setAddressOK {
            get {
                return ResourceManager.GetString("msg_cms_setAddressOK", resourceCulture);
            }
        }
        
        internal static string msg_cms_setCFGOK {
            get {
                return ResourceManager.GetString("msg_cms_setCFGOK", resourceCulture);
            }
        }
        
        internal static string msg_cms_timeout {
            get {
                return ResourceManager.GetString("msg_cms_timeout", resourceCulture);
            }
        }
        
        internal static string msg_cms_unableStartSCAN {
            get {
                return ResourceManager.GetString("msg_cms_unableStartSCAN", resourceCulture);
            }
        }
        
        internal static string msg_cms_unknownType {
            get {
                return ResourceManager.GetString("msg_cms_unknownType", resourceCulture);
            }
        }
        
        internal static string msg_maxDALIECG {
            get {
                return ResourceManager.GetString("msg_maxDALIECG", resourceCulture);
            }
        }
        
        internal static string msg_maxDALIInstance {
            get {
                return ResourceManager.GetString("msg_maxDALIInstance", resourceCulture);
            }
        }
        
        internal static string msg_maxEcg {
            get {
                return ResourceManager.GetString("msg_maxEcg", resourceCulture);
            }
        }
        
        internal static string msg_maxInputDev {
            get {
                return ResourceManager.GetString("msg_maxInputDev", resourceCulture);
            }
        }
        
        internal static string msg_maxInstances {
            get {
                return ResourceManager.GetString("msg_maxInstances", resourceCulture);
            }
        }
        
        internal static string msg_saUsed {
            get {
                return ResourceManager.GetString("msg_saUsed", resourceCulture);
            }
        }
        
        internal static string msg_unableChangeECGName {
            get {
                return ResourceManager.GetString("msg_unableChangeECGName", resourceCulture);
            }
        }
        
        internal static string msg_unableChangeInputDeviceName {
            get {
                return ResourceManager.GetString("msg_unableChangeInputDeviceName", resourceCulture);
            }
        }
        
        internal static string msg_unableChangeInstanceName {
            get {
                return ResourceManager.GetString("msg_unableChangeInstanceName", resourceCulture);
            }
        }
        
        internal static string multi_action {
            get {
                return ResourceManager.GetString("multi_action", resourceCulture);
            }
        }
        
        internal static string occupancy {
            get {
                return ResourceManager.GetString("occupancy", resourceCulture);
            }
        }
        
        internal static string single_action {
            get {
                return ResourceManager.GetString("single_action", resourceCulture);
            }
        }
        
        internal static string slider {
            get {
                return ResourceManager.GetString("slider", resourceCulture);
            }
        }
        
        internal static string staircase {
            get {
                return ResourceManager.GetString("staircase", resourceCulture);
            }
        }
        
        internal static string text_channel {
            get {
                return ResourceManager.GetString("text_channel", resourceCulture);
            }
        }
        
        internal static string text_CloneEcg {
            get {
                return ResourceManager.GetString("text_CloneEcg", resourceCulture);
            }
        }
        
        internal static string text_CloneInputDev {
            get {
                return ResourceManager.GetString("text_CloneInputDev", resourceCulture);
            }
        }
        
        internal static string text_CloneInstance {
            get {
                return ResourceManager.GetString("text_CloneInstance", resourceCulture);
            }
        }
        
        internal static string text_copyDeviceSubTitle {
            get {
                return ResourceManager.GetString("text_copyDeviceSubTitle", resourceCulture);
            }
        }
        
        internal static string text_copyDeviceTitle {
            get {
                return ResourceManager.GetString("text_copyDeviceTitle", resourceCulture);
            }
        }
        
        internal static string text_copyInstanceSubTitle {
            get {
                return ResourceManager.GetString("text_copyInstanceSubTitle", resourceCulture);
            }
        }
        
        internal static string text_copyInstanceTitle {
            get {
                return ResourceManager.GetString("text_copyInstanceTitle", resourceCulture);
            }
        }
        
        internal static string text_daliChannel {
            get {
                return ResourceManager.GetString("text_daliChannel", resourceCulture);
            }
        }
        
        internal static string text_lb_subTitleInpDev {
            get {
                return ResourceManager.GetString("text_lb_subTitleInpDev", resourceCulture);
            }
        }
        
        internal static string text_lb_subTitleIns {
            get {
                return ResourceManager.GetString("text_lb_subTitleIns", resourceCulture);
            }
        }
        
        internal static string text_noteSeveralSensors {
            get {
                return ResourceManager.GetString("text_noteSeveralSensors", resourceCulture);
            }
        }
        
        internal static string toggle {
            get {
                return ResourceManager.GetString("toggle", resourceCulture);
            }
        }
        
        internal static string tooltip_cb_dimmCurve {
            get {
                return ResourceManager.GetString("tooltip_cb_dimmCurve", resourceCulture);
            }
        }
        
        internal static string tooltip_cb_enableFailsafe {
            get {
                return ResourceManager.GetString("tooltip_cb_enableFailsafe", resourceCulture);
            }
        }
        
        internal static string tooltip_cb_hideLinkECGs {
            get {
                return ResourceManager.GetString("tooltip_cb_hideLinkECGs", resourceCulture);
            }
        }
        
        internal static string tooltip_cb_hideLinkInstances {
            get {
                return ResourceManager.GetString("tooltip_cb_hideLinkInstances", resourceCulture);
            }
        }
        
        internal static string tooltip_nb_failsafeLevel {
            get {
                return ResourceManager.GetString("tooltip_nb_failsafeLevel", resourceCulture);
            }
        }
        
        internal static string tooltip_nb_timeBetweenPollCycles {
            get {
                return ResourceManager.GetString("tooltip_nb_timeBetweenPollCycles", resourceCulture);
            }
        }
        
        internal static string tooltip_nb_timeInterFrame {
            get {
                return ResourceManager.GetString("tooltip_nb_timeInterFrame", resourceCulture);
            }
        }
        
        internal static string tt_b_addInputDevice {
            get {
                return ResourceManager.GetString("tt_b_addInputDevice", resourceCulture);
            }
        }
        
        internal static string tt_b_addInstance {
            get {
                return ResourceManager.GetString("tt_b_addInstance", resourceCulture);
            }
        }
        
        internal static string tt_b_additionalDevices {
            get {
                return ResourceManager.GetString("tt_b_additionalDevices", resourceCulture);
            }
        }
        
        internal static string tt_b_appControllerAll {
            get {
                return ResourceManager.GetString("tt_b_appControllerAll", resourceCulture);
            }
        }
        
        internal static string tt_b_applicationControllerAbs {
            get {
                return ResourceManager.GetString("tt_b_applicationControllerAbs", resourceCulture);
            }
        }
        
        internal static string tt_b_applicationControllerLight {
            get {
                return ResourceManager.GetString("tt_b_applicationControllerLight", resourceCulture);
            }
        }
        
        internal static string tt_b_applicationControllerOcc {
            get {
                return ResourceManager.GetString("tt_b_applicationControllerOcc", resourceCulture);
            }
        }
        
        internal static string tt_b_applicationControllerPush {
            get {
                return ResourceManager.GetString("tt_b_applicationControllerPush", resourceCulture);
            }
        }
        
        internal static string tt_b_applyAdditionalDevices {
            get {
                return ResourceManager.GetString("tt_b_applyAdditionalDevices", resourceCulture);
            }
        }
        
        internal static string tt_b_areaConfig {
            get {
                return ResourceManager.GetString("tt_b_areaConfig", resourceCulture);
            }
        }
        
        internal static string tt_b_cancel {
            get {
                return ResourceManager.GetString("tt_b_cancel", resourceCulture);
            }
        }
        
        internal static string tt_b_cancelAdditionalDevices {
            get {
                return ResourceManager.GetString("tt_b_cancelAdditionalDevices", resourceCulture);
            }
        }
        
        internal static string tt_b_delete {
            get {
                return ResourceManager.GetString("tt_b_delete", resourceCulture);
            }
        }
        
        internal static string tt_b_deleteRoom {
            get {
                return ResourceManager.GetString("tt_b_deleteRoom", resourceCulture);
            }
        }
        
        internal static string tt_b_inputDeviceClone {
            get {
                return ResourceManager.GetString("tt_b_inputDeviceClone", resourceCulture);
            }
        }
        
        internal static string tt_b_inputDeviceCopy {
            get {
                return ResourceManager.GetString("tt_b_inputDeviceCopy", resourceCulture);
            }
        }
        
        internal static string tt_b_inputDeviceDelete {
            get {
                return ResourceManager.GetString("tt_b_inputDeviceDelete", resourceCulture);
            }
        }
        
        internal static string tt_b_instanceClone {
            get {
                return ResourceManager.GetString("tt_b_instanceClone", resourceCulture);
            }
        }
        
        internal static string tt_b_instanceCopy {
            get {
                return ResourceManager.GetString("tt_b_instanceCopy", resourceCulture);
            }
        }
        
        internal static string tt_b_instanceDelete {
            get {
                return ResourceManager.GetString("tt_b_instanceDelete", resourceCulture);
            }
        }
        
        internal static string tt_b_resetID {
            get {
                return ResourceManager.GetString("tt_b_resetID", resourceCulture);
            }
        }
        
        internal static string tt_b_save {
            get {
                return ResourceManager.GetString("tt_b_save", resourceCulture);
            }
        }
        
        internal static string tt_bi_cb_cyclicSend {
            get {
                return ResourceManager.GetString("tt_bi_cb_cyclicSend", resourceCulture);
            }
        }
        
        internal static string tt_bi_cb_group {
            get {
                return ResourceManager.GetString("tt_bi_cb_group", resourceCulture);
            }
        }
        
        internal static string tt_bi_cb_intScene {
            get {
                return ResourceManager.GetString("tt_bi_cb_intScene", resourceCulture);
            }
        }
        
        internal static string tt_bi_cb_mode {
            get {
                return ResourceManager.GetString("tt_bi_cb_mode", resourceCulture);
            }
        }
        
        internal static string tt_bi_nb_cyclicTime {
            get {
                return ResourceManager.GetString("tt_bi_nb_cyclicTime", resourceCulture);
            }
        }
        
        internal static string tt_bi_nb_dimmerTime {
            get {
                return ResourceManager.GetString("tt_bi_nb_dimmerTime", resourceCulture);
            }
        }
        
        internal static string tt_bi_nb_intLevel {
            get {
                return ResourceManager.GetString("tt_bi_nb_intLevel", resourceCulture);
            }
        }
        
        internal static string tt_bi_nb_shortAddress {
            get {
                return ResourceManager.GetString("tt_bi_nb_shortAddress", resourceCulture);
            }
        }
        
        internal static string tt_bi_rb_broadcast {
            get {
                return ResourceManager.GetString("tt_bi_rb_broadcast", resourceCulture);
            }
        }
        
        internal static string tt_bi_rb_commands {
            get {
                return ResourceManager.GetString("tt_bi_rb_commands", resourceCulture);
            }
        }
        
        internal static string tt_bi_rb_dimmDown {
            get {
                return ResourceManager.GetString("tt_bi_rb_dimmDown", resourceCulture);
            }
        }
        
        internal static string tt_bi_rb_dimmerDown {
            get {
                return ResourceManager.GetString("tt_bi_rb_dimmerDown", resourceCulture);
            }
        }
        
        internal static string tt_bi_rb_dimmerUp {
            get {
                return ResourceManager.GetString("tt_bi_rb_dimmerUp", resourceCulture);
            }
        }
        
        internal static string tt_bi_rb_dimmOff {
            get {
                return ResourceManager.GetString("tt_bi_rb_dimmOff", resourceCulture);
            }
        }
        
        internal static string tt_bi_rb_dimmOn {
            get {
                return ResourceManager.GetString("tt_bi_rb_dimmOn", resourceCulture);
            }
        }
        
        internal static string tt_bi_rb_dimmUp {
            get {
                return ResourceManager.GetString("tt_bi_rb_dimmUp", resourceCulture);
            }
        }
        
        internal static string tt_bi_rb_ecg {
            get {
                return ResourceManager.GetString("tt_bi_rb_ecg", resourceCulture);
            }
        }
        
        internal static string tt_bi_rb_group {
            get {
                return ResourceManager.GetString("tt_bi_rb_group", resourceCulture);
            }
        }
        
        internal static string tt_bi_rb_level {
            get {
                return ResourceManager.GetString("tt_bi_rb_level", resourceCulture);
            }
        }
        
        internal static string tt_bi_rb_onOff {
            get {
                return ResourceManager.GetString("tt_bi_rb_onOff", resourceCulture);
            }
        }
        
        internal static string tt_bi_rb_scene {
            get {
                return ResourceManager.GetString("tt_bi_rb_scene", resourceCulture);
            }
        }
        
        internal static string tt_cb_channel {
            get {
                return ResourceManager.GetString("tt_cb_channel", resourceCulture);
            }
        }
        
        internal static string tt_cb_colorType {
            get {
                return ResourceManager.GetString("tt_cb_colorType", resourceCulture);
            }
        }
        
        internal static string tt_cb_enableGroupSignals {
            get {
                return ResourceManager.GetString("tt_cb_enableGroupSignals", resourceCulture);
            }
        }
        
        internal static string tt_cb_groupChannel {
            get {
                return ResourceManager.GetString("tt_cb_groupChannel", resourceCulture);
            }
        }
        
        internal static string tt_cb_groupLight {
            get {
                return ResourceManager.GetString("tt_cb_groupLight", resourceCulture);
            }
        }
        
        internal static string tt_cb_includeECG {
            get {
                return ResourceManager.GetString("tt_cb_includeECG", resourceCulture);
            }
        }
        
        internal static string tt_cb_instanceType {
            get {
                return ResourceManager.GetString("tt_cb_instanceType", resourceCulture);
            }
        }
        
        internal static string tt_cb_instLightReporttimeDis {
            get {
                return ResourceManager.GetString("tt_cb_instLightReporttimeDis", resourceCulture);
            }
        }
        
        internal static string tt_cb_instOccHoldtimeDis {
            get {
                return ResourceManager.GetString("tt_cb_instOccHoldtimeDis", resourceCulture);
            }
        }
        
        internal static string tt_cb_instOccReporttimeDis {
            get {
                return ResourceManager.GetString("tt_cb_instOccReporttimeDis", resourceCulture);
            }
        }
        
        internal static string tt_cb_mode {
            get {
                return ResourceManager.GetString("tt_cb_mode", resourceCulture);
            }
        }
        
        internal static string tt_cb_sceneLight {
            get {
                return ResourceManager.GetString("tt_cb_sceneLight", resourceCulture);
            }
        }
        
        internal static string tt_cb_selectionAllReset {
            get {
                return ResourceManager.GetString("tt_cb_selectionAllReset", resourceCulture);
            }
        }
        
        internal static string tt_cb_sensorsChannel {
            get {
                return ResourceManager.GetString("tt_cb_sensorsChannel", resourceCulture);
            }
        }
        
        internal static string tt_da_cb_actionType {
            get {
                return ResourceManager.GetString("tt_da_cb_actionType", resourceCulture);
            }
        }
        
        internal static string tt_da_nb_time {
            get {
                return ResourceManager.GetString("tt_da_nb_time", resourceCulture);
            }
        }
        
        internal static string tt_disc_b_getInstanceConfig {
            get {
                return ResourceManager.GetString("tt_disc_b_getInstanceConfig", resourceCulture);
            }
        }
        
        internal static string tt_disc_b_InstanceStatus {
            get {
                return ResourceManager.GetString("tt_disc_b_InstanceStatus", resourceCulture);
            }
        }
        
        internal static string tt_disc_b_linkInstance {
            get {
                return ResourceManager.GetString("tt_disc_b_linkInstance", resourceCulture);
            }
        }
        
        internal static string tt_disc_b_linkMultiInstance {
            get {
                return ResourceManager.GetString("tt_disc_b_linkMultiInstance", resourceCulture);
            }
        }
        
        internal static string tt_disc_b_sendInstanceConfig {
            get {
                return ResourceManager.GetString("tt_disc_b_sendInstanceConfig", resourceCulture);
            }
        }
        
        internal static string tt_disc_b_unlinkInstance {
            get {
                return ResourceManager.GetString("tt_disc_b_unlinkInstance", resourceCulture);
            }
        }
        
        internal static string tt_disc_rb_visualization {
            get {
                return ResourceManager.GetString("tt_disc_rb_visualization", resourceCulture);
            }
        }
        
        internal static string tt_dl_cellChgDimmingCurve {
            get {
                return ResourceManager.GetString("tt_dl_cellChgDimmingCurve", resourceCulture);
            }
        }
        
        internal static string tt_dl_cellChgGroupName {
            get {
                return ResourceManager.GetString("tt_dl_cellChgGroupName", resourceCulture);
            }
        }
        
        internal static string tt_frmChangeGroupName {
            get {
                return ResourceManager.GetString("tt_frmChangeGroupName", resourceCulture);
            }
        }
        
        internal static string tt_jalvirixLabel24 {
            get {
                return ResourceManager.GetString("tt_jalvirixLabel24", resourceCulture);
            }
        }
        
        internal static string tt_jalvirixLabel48 {
            get {
                return ResourceManager.GetString("tt_jalvirixLabel48", resourceCulture);
            }
        }
        
        internal static string tt_l_inputDeviceSA {
            get {
                return ResourceManager.GetString("tt_l_inputDeviceSA", resourceCulture);
            }
        }
        
        internal static string tt_l_instanceNumber {
            get {
                return ResourceManager.GetString("tt_l_instanceNumber", resourceCulture);
            }
        }
        
        internal static string tt_l_instanceResolution {
            get {
                return ResourceManager.GetString("tt_l_instanceResolution", resourceCulture);
            }
        }
        
        internal static string tt_l_occupied {
            get {
                return ResourceManager.GetString("tt_l_occupied", resourceCulture);
            }
        }
        
        internal static string tt_l_transition {
            get {
                return ResourceManager.GetString("tt_l_transition", resourceCulture);
            }
        }
        
        internal static string tt_l_vacant {
            get {
                return ResourceManager.GetString("tt_l_vacant", resourceCulture);
            }
        }
        
        internal static string tt_lb_addFloor {
            get {
                return ResourceManager.GetString("tt_lb_addFloor", resourceCulture);
            }
        }
        
        internal static string tt_lb_addRoom {
            get {
                return ResourceManager.GetString("tt_lb_addRoom", resourceCulture);
            }
        }
        
        internal static string tt_lb_daylightScene {
            get {
                return ResourceManager.GetString("tt_lb_daylightScene", resourceCulture);
            }
        }
        
        internal static string tt_ligthLevel {
            get {
                return ResourceManager.GetString("tt_ligthLevel", resourceCulture);
            }
        }
        
        internal static string tt_lm_cb_modeAbs {
            get {
                return ResourceManager.GetString("tt_lm_cb_modeAbs", resourceCulture);
            }
        }
        
        internal static string tt_lm_cb_modePush {
            get {
                return ResourceManager.GetString("tt_lm_cb_modePush", resourceCulture);
            }
        }
        
        internal static string tt_lm_rb_levelScene {
            get {
                return ResourceManager.GetString("tt_lm_rb_levelScene", resourceCulture);
            }
        }
        
        internal static string tt_nb_doubleTime {
            get {
                return ResourceManager.GetString("tt_nb_doubleTime", resourceCulture);
            }
        }
        
        internal static string tt_nb_doubleTimeMin {
            get {
                return ResourceManager.GetString("tt_nb_doubleTimeMin", resourceCulture);
            }
        }
        
        internal static string tt_nb_eventTime {
            get {
                return ResourceManager.GetString("tt_nb_eventTime", resourceCulture);
            }
        }
        
        internal static string tt_nb_inputDeviceToAdd {
            get {
                return ResourceManager.GetString("tt_nb_inputDeviceToAdd", resourceCulture);
            }
        }
        
        internal static string tt_nb_instAbsDeadTime {
            get {
                return ResourceManager.GetString("tt_nb_instAbsDeadTime", resourceCulture);
            }
        }
        
        internal static string tt_nb_instAbsReportTime {
            get {
                return ResourceManager.GetString("tt_nb_instAbsReportTime", resourceCulture);
            }
        }
        
        internal static string tt_nb_instancesToAdd {
            get {
                return ResourceManager.GetString("tt_nb_instancesToAdd", resourceCulture);
            }
        }
        
        internal static string tt_nb_instLightDeadtime {
            get {
                return ResourceManager.GetString("tt_nb_instLightDeadtime", resourceCulture);
            }
        }
        
        internal static string tt_nb_instLightHys {
            get {
                return ResourceManager.GetString("tt_nb_instLightHys", resourceCulture);
            }
        }
        
        internal static string tt_nb_instLightHysMin {
            get {
                return ResourceManager.GetString("tt_nb_instLightHysMin", resourceCulture);
            }
        }
        
        internal static string tt_nb_instLightReporttime {
            get {
                return ResourceManager.GetString("tt_nb_instLightReporttime", resourceCulture);
            }
        }
        
        internal static string tt_nb_instOccDeadtime {
            get {
                return ResourceManager.GetString("tt_nb_instOccDeadtime", resourceCulture);
            }
        }
        
        internal static string tt_nb_instOccHoldtime {
            get {
                return ResourceManager.GetString("tt_nb_instOccHoldtime", resourceCulture);
            }
        }
        
        internal static string tt_nb_instOccReporttime {
            get {
                return ResourceManager.GetString("tt_nb_instOccReporttime", resourceCulture);
            }
        }
        
        internal static string tt_nb_luxLevel {
            get {
                return ResourceManager.GetString("tt_nb_luxLevel", resourceCulture);
            }
        }
        
        internal static string tt_nb_maxColourRange {
            get {
                return ResourceManager.GetString("tt_nb_maxColourRange", resourceCulture);
            }
        }
        
        internal static string tt_nb_MinColourRange {
            get {
                return ResourceManager.GetString("tt_nb_MinColourRange", resourceCulture);
            }
        }
        
        internal static string tt_nb_powerOnColour {
            get {
                return ResourceManager.GetString("tt_nb_powerOnColour", resourceCulture);
            }
        }
        
        internal static string tt_nb_repeatTime {
            get {
                return ResourceManager.GetString("tt_nb_repeatTime", resourceCulture);
            }
        }
        
        internal static string tt_nb_shortTime {
            get {
                return ResourceManager.GetString("tt_nb_shortTime", resourceCulture);
            }
        }
        
        internal static string tt_nb_shortTimeMin {
            get {
                return ResourceManager.GetString("tt_nb_shortTimeMin", resourceCulture);
            }
        }
        
        internal static string tt_nb_startLevel {
            get {
                return ResourceManager.GetString("tt_nb_startLevel", resourceCulture);
            }
        }
        
        internal static string tt_nb_stuckTime {
            get {
                return ResourceManager.GetString("tt_nb_stuckTime", resourceCulture);
            }
        }
        
        internal static string tt_nb_systemFailColour {
            get {
                return ResourceManager.GetString("tt_nb_systemFailColour", resourceCulture);
            }
        }
        
        internal static string tt_p_additionalTypes {
            get {
                return ResourceManager.GetString("tt_p_additionalTypes", resourceCulture);
            }
        }
        
        internal static string tt_rb_absValue {
            get {
                return ResourceManager.GetString("tt_rb_absValue", resourceCulture);
            }
        }
        
        internal static string tt_rb_areaConfig {
            get {
                return ResourceManager.GetString("tt_rb_areaConfig", resourceCulture);
            }
        }
        
        internal static string tt_rb_eventBitfield {
            get {
                return ResourceManager.GetString("tt_rb_eventBitfield", resourceCulture);
            }
        }
        
        internal static string tt_rb_groupConfig {
            get {
                return ResourceManager.GetString("tt_rb_groupConfig", resourceCulture);
            }
        }
        
        internal static string tt_rb_identify {
            get {
                return ResourceManager.GetString("tt_rb_identify", resourceCulture);
            }
        }
        
        internal static string tt_rb_inputValue {
            get {
                return ResourceManager.GetString("tt_rb_inputValue", resourceCulture);
            }
        }
        
        internal static string tt_rb_instAbsEvPos {
            get {
                return ResourceManager.GetString("tt_rb_instAbsEvPos", resourceCulture);
            }
        }
        
        internal static string tt_rb_instActive {
            get {
                return ResourceManager.GetString("tt_rb_instActive", resourceCulture);
            }
        }
        
        internal static string tt_rb_instLightEvIllum {
            get {
                return ResourceManager.GetString("tt_rb_instLightEvIllum", resourceCulture);
            }
        }
        
        internal static string tt_rb_instMode {
            get {
                return ResourceManager.GetString("tt_rb_instMode", resourceCulture);
            }
        }
        
        internal static string tt_rb_instOccEvMov {
            get {
                return ResourceManager.GetString("tt_rb_instOccEvMov", resourceCulture);
            }
        }
        
        internal static string tt_rb_instOccEvNoMov {
            get {
                return ResourceManager.GetString("tt_rb_instOccEvNoMov", resourceCulture);
            }
        }
        
        internal static string tt_rb_instOccEvOccupied {
            get {
                return ResourceManager.GetString("tt_rb_instOccEvOccupied", resourceCulture);
            }
        }
        
        internal static string tt_rb_instOccEvRepeat {
            get {
                return ResourceManager.GetString("tt_rb_instOccEvRepeat", resourceCulture);
            }
        }
        
        internal static string tt_rb_instOccEvVacant {
            get {
                return ResourceManager.GetString("tt_rb_instOccEvVacant", resourceCulture);
            }
        }
        
        internal static string tt_rb_instPushEvButPress {
            get {
                return ResourceManager.GetString("tt_rb_instPushEvButPress", resourceCulture);
            }
        }
        
        internal static string tt_rb_instPushEvButRel {
            get {
                return ResourceManager.GetString("tt_rb_instPushEvButRel", resourceCulture);
            }
        }
        
        internal static string tt_rb_instPushEvDblPress {
            get {
                return ResourceManager.GetString("tt_rb_instPushEvDblPress", resourceCulture);
            }
        }
        
        internal static string tt_rb_instPushEvLngPressRpt {
            get {
                return ResourceManager.GetString("tt_rb_instPushEvLngPressRpt", resourceCulture);
            }
        }
        
        internal static string tt_rb_instPushEvLngPressStart {
            get {
                return ResourceManager.GetString("tt_rb_instPushEvLngPressStart", resourceCulture);
            }
        }
        
        internal static string tt_rb_instPushEvPressStop {
            get {
                return ResourceManager.GetString("tt_rb_instPushEvPressStop", resourceCulture);
            }
        }
        
        internal static string tt_rb_instPushEvShortPress {
            get {
                return ResourceManager.GetString("tt_rb_instPushEvShortPress", resourceCulture);
            }
        }
        
        internal static string tt_rb_instPushEvStuck {
            get {
                return ResourceManager.GetString("tt_rb_instPushEvStuck", resourceCulture);
            }
        }
        
        internal static string tt_rb_light {
            get {
                return ResourceManager.GetString("tt_rb_light", resourceCulture);
            }
        }
        
        internal static string tt_rb_localManagement {
            get {
                return ResourceManager.GetString("tt_rb_localManagement", resourceCulture);
            }
        }
        
        internal static string tt_rb_managedByBMS {
            get {
                return ResourceManager.GetString("tt_rb_managedByBMS", resourceCulture);
            }
        }
        
        internal static string tt_rb_percentage {
            get {
                return ResourceManager.GetString("tt_rb_percentage", resourceCulture);
            }
        }
        
        internal static string tt_rb_powerOnColour {
            get {
                return ResourceManager.GetString("tt_rb_powerOnColour", resourceCulture);
            }
        }
        
        internal static string tt_rb_powerOnLastValueColour {
            get {
                return ResourceManager.GetString("tt_rb_powerOnLastValueColour", resourceCulture);
            }
        }
        
        internal static string tt_rb_transactionsActiveColour {
            get {
                return ResourceManager.GetString("tt_rb_transactionsActiveColour", resourceCulture);
            }
        }
        
        internal static string tt_rb_transactionsInactiveColour {
            get {
                return ResourceManager.GetString("tt_rb_transactionsInactiveColour", resourceCulture);
            }
        }
        
        internal static string tt_rb_wink {
            get {
                return ResourceManager.GetString("tt_rb_wink", resourceCulture);
            }
        }
        
        internal static string tt_tb_inputDeviceDescription {
            get {
                return ResourceManager.GetString("tt_tb_inputDeviceDescription", resourceCulture);
            }
        }
        
        internal static string tt_tb_instanceName {
            get {
                return ResourceManager.GetString("tt_tb_instanceName", resourceCulture);
            }
        }
        
        internal static string tt_tb_name {
            get {
                return ResourceManager.GetString("tt_tb_name", resourceCulture);
            }
        }
        
        internal static string tt_tb_nameBuilding {
            get {
                return ResourceManager.GetString("tt_tb_nameBuilding", resourceCulture);
            }
        }
        
        internal static string tt_tb_nameFloor {
            get {
                return ResourceManager.GetString("tt_tb_nameFloor", resourceCulture);
            }
        }
        
        internal static string tt_tb_selectColorECG {
            get {
                return ResourceManager.GetString("tt_tb_selectColorECG", resourceCulture);
            }
        }
        
        internal static string tt_tv_groups {
            get {
                return ResourceManager.GetString("tt_tv_groups", resourceCulture);
            }
        }
        
        internal static string tt_tv_sensors {
            get {
                return ResourceManager.GetString("tt_tv_sensors", resourceCulture);
            }
        }
        
        internal static string vacancy {
            get {
                return ResourceManager.GetString("vacancy", resourceCulture);
            }
        }
        
        internal static string warning_commissionigChanges {
            get {
                return ResourceManager.GetString("warning_commissionigChanges", resourceCulture);
            }
        }
        
        internal static string warning_deleteArea {
            get {
                return ResourceManager.GetString("warning_deleteArea", resourceCulture);
            }
        }
        
        internal static string warning_instanceShortAddress {
            get {
                return ResourceManager.GetString("warning_instanceShortAddress", resourceCulture);
            }
        }
        
        internal static string warning_localManagement {
            get {
                return ResourceManager.GetString("warning_localManagement", resourceCulture);
            }
        }
        
        internal static string warning_pushButtonsEvents {
            get {
                return ResourceManager.GetString("warning_pushButtonsEvents", resourceCulture);
            }
        }
        
        internal static string warning_validValue {
            get {
                return ResourceManager.GetString("warning_validValue", resourceCulture);
            }
        }
    }
}
