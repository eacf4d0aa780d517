/*
 * Drives a line-based text exchange with a DALI gateway over a V6CommObject. Public methods build
 * commands shaped 1DL:CMD:<port>:<command>:<args>, set workMode and send them. DataReceived later
 * splits each incoming message into CRLF lines and passes every line through handlers keyed on
 * that mode. Most requests go from a START mode, which waits for the 1DL:CMD:OK or 1DL:CMD:ERR
 * acknowledgement, to a working mode that waits for the data or END line, and then back to IDLE.
 * Because workMode is a single field, only one request is tracked at a time and a new send
 * replaces whatever was pending. Results and refusals leave as events, often with the payload in
 * the sender argument.
 */
namespace QuameTix.Protocols.DALI.External
{
    using QuameTix.JalvirixUtils;
    using QuameTix.Protocols.DALI.Inputs;
    using SelroTor;
    using Properties;
    using System;
    using System.Collections.Generic;
    using System.Globalization;
    using System.Linq;
    using System.Text.RegularExpressions;
    using System.Threading;
    using System.Timers;

    /// <summary>
    /// An instance keeps the reply state for one port string. The constructor attaches its handlers
    /// to the comm object. StopComms and InitializeComms detach and reattach them without replacing
    /// that object.
    /// </summary>
    public class DaliComm
    {
        /// <summary>
        /// Most send methods return false while this is null or not Connected, so a missing
        /// connection shows up as a false return rather than an exception.
        /// </summary>
        private V6CommObject _mComm = null;
        /// <summary>
        /// Replaced by an empty list when a BUSSCAN acknowledgement arrives, grown by each parsed
        /// SA line, and sorted at the END line, so it only ever holds the most recent ECG scan.
        /// </summary>
        private List<DaliScannedECG> _scannedECGs = null;
        /// <summary>
        /// The ECG that GetECGConfiguration or GetECGStatus last named. ParseECGConfig writes the
        /// GETCFG reply into this object, so a caller sees the result in the same instance it
        /// passed in.
        /// </summary>
        private DaliEcg _readECG = null;
        /// <summary>
        /// The instance that GetInstanceConfiguration last named. ParseInstanceConfig checks the
        /// reply's instance number against it and applies the reply's parameters to it.
        /// </summary>
        private DaliInstance _readInstance = null;

        /// <summary>
        /// Shared by every request and every reply handler; WinkActive, IsScanning and
        /// IsWaitingInfo all read it, and each handler below acts only when it holds that handler's
        /// mode.
        /// </summary>
        private DaliCommMode workMode;
        /// <summary>
        /// Address used by the repeat logic in ManageWink and ManageIdentify. WinkShortAddress
        /// stores it even when it then returns false.
        /// </summary>
        private int _winkSA = 0;
        private int _winkInstance = 0;
        /// <summary>
        /// Set by StopWink and read when the next OK reply of a wink or identify cycle arrives:
        /// true ends the cycle and is cleared there. Each WinkShortAddress call also clears it.
        /// </summary>
        private bool forceStopWink = false;
        /// <summary>
        /// Command used for ECG winks, WINK or ID. It starts as ID and changes only when
        /// WinkShortAddress is called with assignIdentify true. ManageWink branches on it because
        /// the two commands reply with different suffixes and repeat in different ways.
        /// </summary>
        private string _cmd_ecg_indentify = "ID";

        /// <summary>
        /// The caller's flag from the last GetECGConfiguration, GetInstanceConfiguration or
        /// SetResetInputDevice call. It is handed back with GetCfgFinish or the reset events, so a
        /// caller stepping through a list knows when the final reply has come.
        /// </summary>
        private bool _isLast = false;
        /// <summary>
        /// Port text placed in every command and in the CMD:&lt;port&gt;: matches on SA and END
        /// lines. It is set from the constructor's DaliPortType and can be replaced through
        /// PortString.
        /// </summary>
        private string _port;

        private Internal_Protocol _internalProtocol;

        /// <summary>
        /// When false, ParseScannedInstance reports ABSOLUTE_ID and PUSH_BUTTONS instance types as
        /// UNKNOWN.
        /// </summary>
        private bool _enabled301_302 = false;
        /// <summary>
        /// Passed to GetAllParamsStringECG whenever SendECGConfiguration builds a SETCFG command.
        /// </summary>
        private bool _enabledRtFeatures = false;

        #region --Enums y Estructuras--

        private const string CMD_SCAN_ECG = "BUSSCAN";
        private const string CMD_SCAN_INST = "IBUSSCAN";
        private const string CMD_STOP_SCAN_ECG = "STOPBUSSCAN";
        private const string CMD_STOP_SCAN_INST = "STOPIBUSSCAN";
        private const string CMD_GETINST = "GETINST";
        private const string CMD_SETSA_ECG = "SETSA";
        private const string CMD_SETSA_INST = "ISETSA";
        private const string CMD_GETCFG = "GETCFG";
        private const string CMD_IGETCFG = "IGETCFG";
        private const string CMD_SETCFG = "SETCFG";
        private const string CMD_ISETCFG = "ISETCFG";
        private const string CMD_WINK = "WINK";
        private const string CMD_IDENTIFY_ECG = "ID";
        private const string CMD_IDENTIFY = "IID";
        private const string CMD_INPVALUE = "INVAL";
        private const string CMD_RESETID = "IRESET";

        #endregion

        #region --Eventos--    

        /// <summary>
        /// Many events carry their payload in the sender argument, so subscribers must cast it.
        /// ScanECGNew gets the parsed DaliScannedECG, GetCfgFinish a DaliCfgResult,
        /// GetECGStatusFinish and GetTypeFinish the short address, InputValueFinish the value, and
        /// the reset events the _isLast flag.
        /// </summary>
        public event EventHandler ScanECGNOK;
        public event EventHandler ScanECGNew;
        public event EventHandler ScanECGFinish;
        public event EventHandler ScanInstSA;
        public event EventHandler<MyEventArgs> ScanInstNew;
        public event EventHandler ScanInstFinish;
        public event EventHandler SetCfgOK;
        public event EventHandler SetCfgNOK;
        public event EventHandler GetCfgStart;
        public event EventHandler<MyEventArgs> GetCfgFinish;
        public event EventHandler GetCfgNOK;
        public event EventHandler SetSAECGFinish;
        public event EventHandler SetSAInstFinish;
        public event EventHandler SetSAFailed;
        public event EventHandler GetECGStatusStart;
        public event EventHandler<MyEventArgs> GetECGStatusFinish;
        public event EventHandler GetECGStatusNOK;
        public event EventHandler GetInstanceStatusStart;
        public event EventHandler<MyEventArgs> GetInstanceStatusFinish;
        public event EventHandler GetInstanceStatusNOK;
        public event EventHandler GetTypeStart;
        public event EventHandler<MyEventArgs> GetTypeFinish;
        public event EventHandler GetTypeNOK;
        public event EventHandler WinkStart;
        public event EventHandler<MyEventArgs> WinkError;
        public event EventHandler WinkFinish;
        public event EventHandler IdentifyStart;
        public event EventHandler IdentifyFinish;
        public event EventHandler InputValueFinish;
        public event EventHandler SetResetIDFinish;
        public event EventHandler SetResetIDFailed;

        #endregion

        #region --Propiedades--
        /// <summary>
        /// Includes the START modes, so this is true from the moment a wink or identify command is
        /// sent. It also stays true while a repeat timer waits, because the mode remains WINK or
        /// IDENTIFY until StopWink or an error.
        /// </summary>
        internal bool WinkActive
        {
            get { return workMode == DaliCommMode.WINK || workMode == DaliCommMode.IDENTIFY || workMode == DaliCommMode.WINK_START || workMode == DaliCommMode.IDENTIFY_START; }
        }

        internal int WinkSA
        {
            get { return _winkSA; }
        }

        internal int WinkInstance
        {
            get { return _winkInstance; }
        }

        /// <summary>
        /// Replaces only the stored text. SA and END lines are matched against the current value,
        /// so replies to commands sent under the old port no longer match.
        /// </summary>
        public string PortString
        {
            set { _port = value; }
        }

        /// <summary>
        /// EnableInternalTraffic and DisableInternalTraffic take their command prefix from this, so
        /// it has to be set before they are called.
        /// </summary>
        public Internal_Protocol InternalProtocol
        {
            set { _internalProtocol = value; }
        }

        /// <summary>
        /// Initializes the new instance of the <see cref="DaliComm" /> class.
        /// </summary>
        /// <param name="mComm">Communication object.</param>
        /// <param name="port">DALI port of the node.</param>
        public DaliComm(V6CommObject mComm, DaliPortType port, bool enabled301_302, bool enableRtFeatures = false)
        {
            _port = JalvirixDali.GetPortTypeString(port);
            // Subscribes DataReceived and CommLossConnection, so replies are handled from
            // construction on.
            InitializeComms(mComm);
            this._identifyTimer = new System.Timers.Timer();
            this._enabled301_302 = enabled301_302;
            this._enabledRtFeatures = enableRtFeatures;
        }
        #endregion

        #region --Comunicación--

        /// <summary>
        /// Inits the comuniccation independiete.
        /// </summary>
        internal void InitializeComms(V6CommObject mComm)
        {
            // Stores the object even when it is null; handlers are attached only to a non-null
            // object.
            _mComm = mComm;
            if (_mComm != null)
            {
                // Removing before adding means a repeated call leaves one subscription per handler
                // rather than two, given standard event semantics.
                _mComm.NewCommMessage -= DataReceived;
                _mComm.ConnectionLoss -= CommLossConnection;
                _mComm.NewCommMessage += DataReceived;
                _mComm.ConnectionLoss += CommLossConnection;
            }
        }

        /// <summary>
        /// Inits the comuniccation independiete.
        /// </summary>
        internal void InitializeComms()
        {
            // Reattaches to the object already held, for use after StopComms, with the same
            // remove-then-add guard.
            if (_mComm != null)
            {
                _mComm.NewCommMessage -= DataReceived;
                _mComm.ConnectionLoss -= CommLossConnection;
                _mComm.NewCommMessage += DataReceived;
                _mComm.ConnectionLoss += CommLossConnection;
            }
        }

        /// <summary>
        /// Stops the comuniccation independiete.
        /// </summary>
        internal void StopComms()
        {
            // Detaches both handlers but keeps the object. Send methods still work afterwards,
            // while replies are ignored until InitializeComms runs again.
            if (_mComm != null)
            {
                _mComm.NewCommMessage -= DataReceived;
                _mComm.ConnectionLoss -= CommLossConnection;                
            }
        }

        #endregion

        /// <summary>
        /// The message text comes from the sender's ToString, not from e. Each line runs through
        /// every block below in order, so a line that moves a START mode to its working mode is
        /// also seen by the working-mode tests after it. Those tests match fixed substrings such as
        /// :GETCFG:, which an acknowledgement line does not contain.
        /// </summary>
        private void DataReceived(object s, EventArgs e)
        {
            // For example, "A\r\nB\r\n" yields A, B and an empty string; the empty final line
            // matches no handler and is ignored.
            string[] lines = Regex.Split(s.ToString(), "\r\n");
            foreach (string line in lines)
            {
                #region scan ECG
                // The START modes wait for the gateway's acknowledgement: "1DL:CMD:ERR" returns to
                // IDLE and raises ScanECGNOK; on "1DL:CMD:OK" the same line also reaches the scan
                // handlers below, which ignore it because it carries no BUSSCAN/IBUSSCAN data.
                if (this.workMode == DaliCommMode.SCAN_START_ECG)
                {
                    SetScanningECGMode(line);
                }
                else if (this.workMode == DaliCommMode.SCAN_START_INST)
                {
                    SetScanningInstMode(line);
                }

                if (this.workMode == DaliCommMode.SCAN_ECG)
                {
                    ManageScanLineReceivedECG(line);
                }
                if (this.workMode == DaliCommMode.SCAN_INST)
                {
                    ManageScanLineReceivedInstance(line, true);
                }
                #endregion

                #region Finish ScanECG
                // The finish checks run after the SA-line handlers. An END line holds BUSSCAN:END
                // rather than BUSSCAN:SA, so it is only acted on here.
                if (this.workMode == DaliCommMode.SCAN_ECG)
                {
                    SetFinishScanECGMode(line);
                }
                if (this.workMode == DaliCommMode.SCAN_INST)
                {
                    SetFinishScanInstanceMode(line);
                }
                #endregion

                #region set config
                // A SETCFG acknowledgement only advances the mode; the confirmation arrives later
                // as a :SETCFG: line in the confirm region. SendGroupDimCurveConfigurationUpdate
                // uses these same ECG modes.
                if (this.workMode == DaliCommMode.SETCFG_START_ECG && line.Contains("1DL:CMD:OK"))
                {
                    this.workMode = DaliCommMode.SETCFG_ECG;
                }
                else if (this.workMode == DaliCommMode.SETCFG_START_ECG && line.Contains("1DL:CMD:ERR"))
                {
                    // Each refusal clears the mode and raises the matching NOK event with a null
                    // sender and the incoming args.
                    this.workMode = DaliCommMode.IDLE;
                    SetCfgNOK(null, e);
                }
                else if (this.workMode == DaliCommMode.GETCFG_START_ECG && line.Contains("1DL:CMD:OK"))
                {
                    // A GETCFG acknowledgement raises GetCfgStart; the data line is parsed in the
                    // get config region below.
                    this.workMode = DaliCommMode.GETCFG_ECG;
                    GetCfgStart(null, e);
                }
                else if (this.workMode == DaliCommMode.GETCFG_START_ECG && line.Contains("1DL:CMD:ERR"))
                {
                    this.workMode = DaliCommMode.IDLE;
                    GetCfgNOK(null, e);
                }

                // Instance configuration follows the same two steps, with ISETCFG and IGETCFG
                // replies.
                if (this.workMode == DaliCommMode.SETCFG_START_INST && line.Contains("1DL:CMD:OK"))
                {
                    this.workMode = DaliCommMode.SETCFG_INST;
                }
                else if (this.workMode == DaliCommMode.SETCFG_START_INST && line.Contains("1DL:CMD:ERR"))
                {
                    this.workMode = DaliCommMode.IDLE;
                    SetCfgNOK(null, e);
                }
                else if (this.workMode == DaliCommMode.GETCFG_START_INST && line.Contains("1DL:CMD:OK"))
                {
                    this.workMode = DaliCommMode.GETCFG_INST;
                    GetCfgStart(null, e);
                }
                else if (this.workMode == DaliCommMode.GETCFG_START_INST && line.Contains("1DL:CMD:ERR"))
                {
                    this.workMode = DaliCommMode.IDLE;
                    GetCfgNOK(null, e);
                }
                #endregion

                #region get config
                if (this.workMode == DaliCommMode.GETCFG_ECG && line.Contains(":GETCFG:"))
                {
                    string errParams;
                    if (ParseECGConfig(_readECG, line, out errParams))
                    {
                        GetCfgFinish(DaliCfgResult.CFG_OK, new MyEventArgs(_isLast));
                    }
                    else
                    {
                        GetCfgFinish(DaliCfgResult.CFG_PARAMS_ERR, new MyEventArgs(_isLast, errParams));
                    }
                    this.workMode = DaliCommMode.IDLE;
                }
                // errParams here lists the P parts the instance rejected, which GetCfgFinish
                // passes on alongside CFG_PARAMS_ERR.
                if (this.workMode == DaliCommMode.GETCFG_INST && line.Contains(":IGETCFG:"))
                {
                    string errParams;
                    if (ParseInstanceConfig(_readInstance, line, out errParams))
                    {
                        GetCfgFinish(DaliCfgResult.CFG_OK, new MyEventArgs(_isLast));
                    }
                    else
                    {
                        GetCfgFinish(DaliCfgResult.CFG_PARAMS_ERR, new MyEventArgs(_isLast, errParams));
                    }
                    this.workMode = DaliCommMode.IDLE;
                }
                #endregion

                #region confirm set config
                // Any line containing :SETCFG: in this mode counts as success; its content is not
                // examined, and SetCfgOK receives an empty string as sender.
                if (this.workMode == DaliCommMode.SETCFG_ECG && line.Contains(":SETCFG:"))
                {
                    SetCfgOK("", e);
                    this.workMode = DaliCommMode.IDLE;
                }
                if (this.workMode == DaliCommMode.SETCFG_INST && line.Contains(":ISETCFG:"))
                {
                    SetCfgOK("", e);
                    this.workMode = DaliCommMode.IDLE;
                }
                #endregion

                #region set ECG status
                else if (this.workMode == DaliCommMode.GETSTATUS_START_ECG && line.Contains("1DL:CMD:OK"))
                {
                    this.workMode = DaliCommMode.GETSTATUS_ECG;
                    GetECGStatusStart(null, e);
                }
                else if (this.workMode == DaliCommMode.GETSTATUS_START_ECG && line.Contains("1DL:CMD:ERR"))
                {
                    this.workMode = DaliCommMode.IDLE;
                    GetECGStatusNOK(null, e);
                }
                #endregion

                #region get ECG status
                // The mode, not the reply text, decides whether a :GETCFG: line is a
                // configuration, a status or a type answer. The request ends at IDLE even when
                // parsing fails, and in that case no event is raised.
                if (this.workMode == DaliCommMode.GETSTATUS_ECG && line.Contains(":GETCFG:"))
                {
                    DaliStatusCode statusCode = DaliStatusCode.OK;
                    int sa;
                    if (ParseECGStatus(line, ref statusCode, out sa))
                    {
                        GetECGStatusFinish(sa, new MyEventArgs(statusCode));
                    }
                    this.workMode = DaliCommMode.IDLE;
                }
                #endregion

                #region set instance status
                else if (this.workMode == DaliCommMode.GETSTATUS_START_INST && line.Contains("1DL:CMD:OK"))
                {
                    this.workMode = DaliCommMode.GETSTATUS_INST;
                    GetInstanceStatusStart(null, e);
                }
                else if (this.workMode == DaliCommMode.GETSTATUS_START_INST && line.Contains("1DL:CMD:ERR"))
                {
                    this.workMode = DaliCommMode.IDLE;
                    GetInstanceStatusNOK(null, e);
                }
                #endregion

                #region get instance status
                if (this.workMode == DaliCommMode.GETSTATUS_INST && line.Contains(":IGETCFG:"))
                {
                    QuameTix.Protocols.DALI.External.Inputs.DaliInstanceStatusCode statusCode = QuameTix.Protocols.DALI.External.Inputs.DaliInstanceStatusCode.UNKNOWN;
                    int sa;
                    int instance;
                    if (ParseInstanceStatus(line, ref statusCode, out sa, out instance))
                    {
                        // The status code travels as sender and the short address and instance
                        // number in MyEventArgs.
                        GetInstanceStatusFinish(statusCode, new MyEventArgs(sa, instance));
                    }
                    this.workMode = DaliCommMode.IDLE;
                }
                #endregion

                #region get type
                else if (this.workMode == DaliCommMode.GETTYPE_START && line.Contains("1DL:CMD:OK"))
                {
                    this.workMode = DaliCommMode.GETTYPE;
                    GetTypeStart(null, e);
                }
                else if (this.workMode == DaliCommMode.GETTYPE_START && line.Contains("1DL:CMD:ERR"))
                {
                    this.workMode = DaliCommMode.IDLE;
                    GetTypeNOK(null, e);
                }
                #endregion

                #region get Type
                if (this.workMode == DaliCommMode.GETTYPE && line.Contains(":GETCFG:"))
                {
                    // The mode is cleared before parsing, so a failed parse still ends the
                    // request. GetTypeFinish is raised only on success, with the short address,
                    // the main type and the additional types.
                    this.workMode = DaliCommMode.IDLE;
                    DaliTypeEcg type = DaliTypeEcg.FLUORESCENT;
                    int sa;
                    List<DaliTypeEcg> additionalTypes;
                    if (ParseECGType(line, ref type, out sa, out additionalTypes))
                    {
                        GetTypeFinish(sa, new MyEventArgs(type, additionalTypes));
                    }
                }
                #endregion

                #region Set SA
                // Each of these helpers tests workMode itself, so they are called for every line
                // and ignore lines outside their own modes.
                ManageChangeAddress(line);
                #endregion

                #region Wink
                ManageWink(line);
                #endregion

                #region Get Input Value
                ManageInputValue(line);
                #endregion

                #region Identify
                ManageIdentify(line);
                #endregion

                #region GetInstances
                // The GETINST acknowledgement only advances the mode. In GET_INST the END test
                // runs before SA parsing, and the shared scan parser gets isScanning false, so
                // ScanInstNew subscribers can tell a GETINST answer from a bus scan.
                if (this.workMode == DaliCommMode.GET_INST_START && line.Contains("1DL:CMD:OK"))
                {
                    this.workMode = DaliCommMode.GET_INST;
                }
                if (this.workMode == DaliCommMode.GET_INST)
                {
                    SetFinishGetInstances(line);
                    ManageScanLineReceivedInstance(line, false);
                }
                #endregion

                #region Set Reset Input Device
                ManageResetInputDevice(line);
                #endregion
            }
        }

        /// <summary>
        /// Address changes run acknowledgement, then completion: :SETSA: for ECGs and :ISETSA: for
        /// instances. :ISETSA: does not contain :SETSA:, so the two paths stay apart. Both outcomes
        /// are reported only through events with a null sender.
        /// </summary>
        private void ManageChangeAddress(string line)
        {
            if (this.workMode == DaliCommMode.SETSA_START_ECG && line.Contains("1DL:CMD:OK"))
            {
                this.workMode = DaliCommMode.SETSA_ECG;
            }
            else if (this.workMode == DaliCommMode.SETSA_START_ECG && line.Contains("1DL:CMD:ERR"))
            {
                this.workMode = DaliCommMode.IDLE;
                SetSAFailed(null, new EventArgs());
            }
            else if (this.workMode == DaliCommMode.SETSA_ECG && line.Contains(":SETSA:"))
            {
                this.workMode = DaliCommMode.IDLE;
                SetSAECGFinish(null, new EventArgs());
            }

            if (this.workMode == DaliCommMode.SETSA_START_INST && line.Contains("1DL:CMD:OK"))
            {
                this.workMode = DaliCommMode.SETSA_INST;
            }
            else if (this.workMode == DaliCommMode.SETSA_START_INST && line.Contains("1DL:CMD:ERR"))
            {
                this.workMode = DaliCommMode.IDLE;
                SetSAFailed(null, new EventArgs());
            }
            else if (this.workMode == DaliCommMode.SETSA_INST && line.Contains(":ISETSA:"))
            {
                this.workMode = DaliCommMode.IDLE;
                SetSAInstFinish(null, new EventArgs());
            }
        }

        /// <summary>
        /// The reset ends on the CMD:&lt;port&gt;:IRESET:END line. Success and refusal both pass
        /// _isLast as sender, so a caller resetting several devices in turn knows whether this was
        /// the final one.
        /// </summary>
        private void ManageResetInputDevice(string line)
        {
            if (this.workMode == DaliCommMode.SET_START_RESET && line.Contains("1DL:CMD:OK"))
            {
                this.workMode = DaliCommMode.SET_RESET;
            }
            else if (this.workMode == DaliCommMode.SET_START_RESET && line.Contains("1DL:CMD:ERR"))
            {
                this.workMode = DaliCommMode.IDLE;
                SetResetIDFailed(_isLast, new EventArgs());
            }
            else if (this.workMode == DaliCommMode.SET_RESET && line.Contains("CMD:" + _port + ":IRESET:END"))
            {
                this.workMode = DaliCommMode.IDLE;
                SetResetIDFinish(_isLast, new EventArgs());
            }
        }

        /// <summary>
        /// Two repeat schemes share the WINK modes. With WINK, each :WINK:OK resends the command at
        /// once, so the device keeps winking until forceStopWink is seen at the next OK. With ID,
        /// each :ID:OK schedules a resend 5000 ms later on a timer, which StopWink can stop.
        /// Acknowledgements raise WinkStart; in the ID branch an ERR raises WinkError with the
        /// short address instead.
        /// </summary>
        private void ManageWink(string line)
        {
            if (this.workMode == DaliCommMode.WINK_START || this.workMode == DaliCommMode.WINK)
            {
                if (_cmd_ecg_indentify == CMD_WINK)
                {
                    if (this.workMode == DaliCommMode.WINK_START && line.Contains("1DL:CMD:OK"))
                    {
                        this.workMode = DaliCommMode.WINK;
                        WinkStart(null, new EventArgs());
                    }
                    else if (this.workMode == DaliCommMode.WINK_START && line.Contains("1DL:CMD:ERR"))
                    {
                        this.workMode = DaliCommMode.IDLE;
                        WinkStart(null, new EventArgs());
                    }
                    else if (this.workMode == DaliCommMode.WINK && line.Contains(":WINK:OK"))
                    {
                        if (!forceStopWink)
                        {
                            // The resend goes through WinkShortAddress, which sets WINK_START
                            // again and clears forceStopWink, so every round passes through a
                            // fresh acknowledgement.
                            this.WinkShortAddress(_winkSA, true);
                        }
                        else
                        {
                            forceStopWink = false;
                            this.workMode = DaliCommMode.IDLE;
                        }
                    }
                    else if (this.workMode == DaliCommMode.WINK && line.Contains(":WINK:ERR"))
                    {
                        this.workMode = DaliCommMode.IDLE;
                    }
                }
                else
                {
                    if (this.workMode == DaliCommMode.WINK_START && line.Contains("1DL:CMD:OK"))
                    {
                        this.workMode = DaliCommMode.WINK;
                        WinkStart(null, new EventArgs());
                    }
                    else if (this.workMode == DaliCommMode.WINK_START && line.Contains("1DL:CMD:ERR"))
                    {
                        this.workMode = DaliCommMode.IDLE;
                        WinkError(null, new MyEventArgs(this._winkSA));                        
                    }
                    else if (this.workMode == DaliCommMode.WINK && line.Contains(":ID:OK"))
                    {
                        // The previous timer is stopped before a new one is built, so only the
                        // newest timer schedules a resend.
                        _identifyTimer.Stop();
                        if (!forceStopWink)
                        {
                            // AutoReset keeps its default of true, so this timer fires every 5000
                            // ms until the next :ID:OK or StopWink stops it. Elapsed is raised on
                            // a thread-pool thread.
                            _identifyTimer = new System.Timers.Timer();
                            _identifyTimer.Interval = 5000;
                            _identifyTimer.Elapsed += new ElapsedEventHandler((sender, e) => {
                                this.WinkShortAddress(_winkSA, true);
                            });
                            _identifyTimer.Enabled = true;
                            _identifyTimer.Start();
                        }
                        else
                        {
                            forceStopWink = false;
                            this.workMode = DaliCommMode.IDLE;
                        }
                    }
                    else if (this.workMode == DaliCommMode.WINK && line.Contains(":ID:ERR"))
                    {
                        this.workMode = DaliCommMode.IDLE;
                        WinkError(null, new MyEventArgs(this._winkSA));                        
                    }
                }
            }
        }

        /// <summary>
        /// Instance identify mirrors the ID branch of ManageWink using IID replies. Its timed
        /// resend passes isECG false and _winkInstance, so the repeat takes the instance path
        /// again. An :IID:ERR ends the cycle and raises IdentifyFinish.
        /// </summary>
        private void ManageIdentify(string line)
        {
            if (this.workMode == DaliCommMode.IDENTIFY_START && line.Contains("1DL:CMD:OK"))
            {
                this.workMode = DaliCommMode.IDENTIFY;
                IdentifyStart(null, new EventArgs());
            }
            else if (this.workMode == DaliCommMode.IDENTIFY_START && line.Contains("1DL:CMD:ERR"))
            {
                this.workMode = DaliCommMode.IDLE;
                IdentifyStart(null, new EventArgs());
            }
            else if (this.workMode == DaliCommMode.IDENTIFY && line.Contains(":IID:OK"))
            {
                _identifyTimer.Stop();
                if (!forceStopWink)
                {
                    _identifyTimer = new System.Timers.Timer();
                    _identifyTimer.Interval = 5000;
                    _identifyTimer.Elapsed += new ElapsedEventHandler((sender, e) => { this.WinkShortAddress(_winkSA, false, _winkInstance); });
                    _identifyTimer.Enabled = true;
                    _identifyTimer.Start();
                }
                else
                {
                    forceStopWink = false;
                    this.workMode = DaliCommMode.IDLE;
                }
            }
            else if (this.workMode == DaliCommMode.IDENTIFY && line.Contains(":IID:ERR"))
            {
                this.workMode = DaliCommMode.IDLE;
                this.IdentifyFinish(null, new EventArgs());
            }
        }

        /// <summary>
        /// The INVAL acknowledgement raises WinkStart for both OK and ERR, so WinkStart subscribers
        /// also see input-value requests begin. The value line ends the request even if parsing
        /// fails, and InputValueFinish receives the value only when it parsed.
        /// </summary>
        private void ManageInputValue(string line)
        {
            if (this.workMode == DaliCommMode.INPVAL_START && line.Contains("1DL:CMD:OK"))
            {
                this.workMode = DaliCommMode.INPVAL;
                this.WinkStart(null, new EventArgs());
            }
            else if (this.workMode == DaliCommMode.INPVAL_START && line.Contains("1DL:CMD:ERR"))
            {
                this.workMode = DaliCommMode.IDLE;
                this.WinkStart(null, new EventArgs());
            }
            else if (this.workMode == DaliCommMode.INPVAL && line.Contains(":INVAL"))
            {
                this.workMode = DaliCommMode.IDLE;
                int value;
                if (this.ParseInputValue(line, out value))
                {
                    this.InputValueFinish(value, new EventArgs());
                }
            }
        }

        /// <summary>
        /// Sorting happens once, at the END line, so ScanECGNew saw devices in arrival order while
        /// ScanECGFinish gets them by short address. Unaddressed devices, set to -1 by the parser,
        /// come first.
        /// </summary>
        private void SetFinishScanECGMode(string line)
        {
            if (line.Contains("CMD:" + _port + ":BUSSCAN:END"))
            {
                this.workMode = DaliCommMode.IDLE;
                this._scannedECGs = this._scannedECGs.OrderBy(x => x.ShortAddress).ToList();

                ScanECGFinish(this._scannedECGs, new EventArgs());
            }
        }

        /// <summary>
        /// Ends a GETINST request. The instances found were already reported one by one through
        /// ScanInstNew.
        /// </summary>
        private void SetFinishGetInstances(string line)
        {
            if (line.Contains("CMD:" + _port + ":GETINST:END"))
            {
                this.workMode = DaliCommMode.IDLE;
                ScanInstFinish(_scannedECGs, new EventArgs());
            }
        }

        /// <summary>
        /// Instance scans report devices only through ScanInstNew and ScanInstSA, so this finish
        /// event carries no list.
        /// </summary>
        private void SetFinishScanInstanceMode(string line)
        {
            if (line.Contains("CMD:" + _port + ":IBUSSCAN:END"))
            {
                this.workMode = DaliCommMode.IDLE;

                ScanInstFinish(null, new EventArgs());
            }
        }

        /// <summary>
        /// Only BUSSCAN SA lines for this port are parsed; a line that fails to parse is dropped
        /// without an event.
        /// </summary>
        private void ManageScanLineReceivedECG(string line)
        {
            if (line.Contains("CMD:" + _port + ":BUSSCAN:SA"))
            {
                DaliScannedECG scannedECG;
                if (ParseScannedECG(line, out scannedECG))
                {
                    this._scannedECGs.Add(scannedECG);
                    ScanECGNew(scannedECG, new EventArgs());
                }
            }
        }

        /// <summary>
        /// IBUSSCAN and GETINST SA lines come in two shapes. Both need exactly five colon fields.
        /// Five semicolon parts in the fifth field describe one instance for ScanInstNew; three
        /// parts give only a short and random address for ScanInstSA. Lines with other counts are
        /// ignored.
        /// </summary>
        private void ManageScanLineReceivedInstance(string line, bool isScanning)
        {
            if (line.Contains("CMD:" + _port + ":IBUSSCAN:SA") || line.Contains("CMD:" + _port + ":GETINST:SA"))
            {
                string[] components = line.Split(':');
                if (components.Length == 5 && components[4].Split(';').Length == 5)
                {
                    QuameTix.Protocols.DALI.Inputs.DaliScannedInstance scannedInstance;
                    
                    if (ParseScannedInstance(line, out scannedInstance))
                    {
                        ScanInstNew(scannedInstance, new MyEventArgs(isScanning));
                    }
                }
                else
                {
                    int sa;
                    int ra;
                    if (components.Length == 5 && components[4].Split(new char[] { ';' }).Length == 3 && ParseScannedInputDeviceSA(line, out sa, out ra))
                    {
                        ScanInstSA(new QuameTix.Protocols.DALI.Inputs.DaliInputScanSA() { ShortAddress = sa, RandomAddress = ra }, new EventArgs());
                    }
                }
            }
        }

        /// <summary>
        /// The list is created on the acknowledgement rather than in StartScanECG, so an ERR reply
        /// leaves the previous scan's list as it was.
        /// </summary>
        private void SetScanningECGMode(string line)
        {
            if (line.Contains("1DL:CMD:OK"))
            {
                this.workMode = DaliCommMode.SCAN_ECG;
                this._scannedECGs = new List<DaliScannedECG>();
            }
            else if (line.Contains("1DL:CMD:ERR"))
            {
                this.workMode = DaliCommMode.IDLE;
                ScanECGNOK(null, new EventArgs());
            }
        }

        /// <summary>
        /// A refused instance scan is also reported through ScanECGNOK; there is no separate
        /// instance refusal event.
        /// </summary>
        private void SetScanningInstMode(string line)
        {
            if (line.Contains("1DL:CMD:OK"))
            {
                this.workMode = DaliCommMode.SCAN_INST;
            }
            else if (line.Contains("1DL:CMD:ERR"))
            {
                this.workMode = DaliCommMode.IDLE;
                ScanECGNOK(null, new EventArgs());
            }
        }

        /// <summary>
        /// Counts the START modes too, so a scan is running from the moment its command is sent.
        /// </summary>
        internal bool IsScanning()
        {
            return this.workMode == DaliCommMode.SCAN_ECG || this.workMode == DaliCommMode.SCAN_START_ECG || this.workMode == DaliCommMode.SCAN_INST || this.workMode == DaliCommMode.SCAN_START_INST;
        }

        #region Parsers

        /// <summary>
        /// Parses the received configuration of a ECG.
        /// </summary>
        /// <param name="readECG">The ECG scanned.</param>
        /// <param name="line">The line received.</param>
        /// <returns>Indicates if success</returns>
        public bool ParseECGConfig(DaliEcg readECG, string line, out string errorMessageParams)
        {
            errorMessageParams = "";
            try
            {
                if (string.IsNullOrEmpty(line))
                {
                    return false;
                }

                string[] components = line.Split(';');
                int sa;

                if (!int.TryParse(TypeUtils.ParseParameter(components[0].Split(':')[4]), NumberStyles.HexNumber, CultureInfo.InvariantCulture, out sa))
                {
                    SessionLog.WriteError(String.Format(Properties.Resources.error_parseECGConfig, line));
                    return false;
                }

                if (readECG.ShortAddress != sa)
                {
                    SessionLog.WriteError(String.Format(Properties.Resources.error_parseECGConfig, line));
                    return false;
                }

                //Reset scenes
                readECG.Scenes = new List<DaliScene>();

                for (int i = 1; i < components.Length; i++)
                {
                    if (components[i].StartsWith("P"))
                    {
                        readECG = JalvirixDali.UpdateECGConfigWithParam(readECG, components[i]);
                    }
                    else if (components[i].StartsWith("G"))
                    {
                        readECG.UpdateECGConfigWithGroup(components[i]);
                    }
                    else if (components[i].StartsWith("S"))
                    {
                        readECG.UpdateECGConfigWithScene(components[i]);
                    }
                }

                return true;
            }
            catch (Exception ex)
            {
                SessionLog.WriteError("Unable to parse ECG Config, data read: " + line, ex);
                return false;
            }
        }

        /// <summary>
        /// Parses the received configuration of a Instance of a Input Device.
        /// </summary>
        /// <param name="readInstance">The readed Instance scanned.</param>
        /// <param name="line">The line received.</param>
        /// <returns>Indicates if success</returns>
        public bool ParseInstanceConfig(DaliInstance readInstance, string line, out string errorMessageParams)
        {
            bool errors = false;
            errorMessageParams = "";
            try
            {
                if (string.IsNullOrEmpty(line))
                {
                    return false;
                }

                string saInstComponent = line.Split(new char[] { ';' })[0];
                int sa;
                if (!int.TryParse(TypeUtils.ParseParameter(saInstComponent.Split(':')[4]), NumberStyles.HexNumber, CultureInfo.InvariantCulture, out sa))
                {
                    SessionLog.WriteError(String.Format(Properties.Resources.error_parseECGConfig, line));
                    return false;
                }
                int instance;
                if (!int.TryParse(TypeUtils.ParseParameter(saInstComponent.Split(':')[5]), NumberStyles.HexNumber, CultureInfo.InvariantCulture, out instance))
                {
                    SessionLog.WriteError(String.Format(Properties.Resources.error_parseECGConfig, line));
                    return false;
                }

                if (readInstance.InstanceNumber != instance)
                {
                    SessionLog.WriteError(String.Format(Properties.Resources.error_parseECGConfig, line));
                    return false;
                }

                string[] components = line.Split(';');

                for (int i = 1; i < components.Length; i++)
                {
                    if (components[i].StartsWith("P"))
                    {
                        if (!readInstance.UpdateInstanceConfigWithParam(components[i]))
                        {
                            errors = true;
                            errorMessageParams += components[i];
                        }
                    }
                }

                return !errors;
            }
            catch (Exception ex)
            {
                SessionLog.WriteError("Unable to parse ECG Config, data read: " + line, ex);
                return false;
            }
        }

        /// <summary>
        /// Parses the received status of a ECG.
        /// </summary>
        /// <param name="line">The line received.</param>
        /// <returns>Indicates if success</returns>
        public bool ParseECGStatus(string line, ref DaliStatusCode statusCode, out int sa)
        {
            try
            {
                sa = 0;
                if (string.IsNullOrEmpty(line) || !line.Split(';').Any())
                {
                    return false;
                }

                if (!int.TryParse(TypeUtils.ParseParameter(line.Split(';')[0].Split(':')[4]), NumberStyles.HexNumber, CultureInfo.InvariantCulture, out sa))
                {
                    SessionLog.WriteError(String.Format(Properties.Resources.error_parseECGStatus, line));
                    return false;
                }

                if (line.Split(';').Count() > 1)
                {
                    statusCode = JalvirixDali.ParseECGStatusString(line.Split(';')[1]);
                }
                else
                {
                    statusCode = DaliStatusCode.NOT_AVAILABLE;
                }

                return true;
            }
            catch (Exception ex)
            {
                SessionLog.WriteError("Unable to parse ECG Config, data read: " + line, ex);
                sa = 0;
                return false;
            }
        }

        /// <summary>
        /// Parses the received status of a Instance.
        /// </summary>
        /// <param name="line">The line received.</param>
        /// <returns>Indicates if success</returns>
        public bool ParseInstanceStatus(string line, ref QuameTix.Protocols.DALI.External.Inputs.DaliInstanceStatusCode statusCode, out int sa, out int instanceNum)
        {
            try
            {
                sa = 0;
                instanceNum = 0;
                if (string.IsNullOrEmpty(line) || !line.Split(';').Any())
                {
                    return false;
                }

                string[] components = line.Split(';');
                string SaInstComponent = components[0];

                if (!int.TryParse(TypeUtils.ParseParameter(SaInstComponent.Split(':')[4]), NumberStyles.HexNumber, CultureInfo.InvariantCulture, out sa))
                {
                    SessionLog.WriteError(String.Format(Properties.Resources.error_parseECGConfig, line));
                    return false;
                }
                if (!int.TryParse(TypeUtils.ParseParameter(SaInstComponent.Split(':')[5]), NumberStyles.HexNumber, CultureInfo.InvariantCulture, out instanceNum))
                {
                    SessionLog.WriteError(String.Format(Properties.Resources.error_parseECGConfig, line));
                    return false;
                }

                if (line.Split(';').Count() > 1)
                {
                    statusCode = JalvirixDali.ParseInstanceStatusString(line.Split(';')[1]);
                }
                else
                {
                    statusCode = QuameTix.Protocols.DALI.External.Inputs.DaliInstanceStatusCode.UNKNOWN;
                }

                return true;
            }
            catch (Exception ex)
            {
                SessionLog.WriteError("Unable to parse ECG Config, data read: " + line, ex);
                sa = 0;
                instanceNum = 0;
                return false;
            }
        }

        /// <summary>
        /// Parses the received input value of a Input PIR/Light Sensor.
        /// </summary>
        /// <param name="line">The line received.</param>
        /// <returns>Indicates if success</returns>
        private bool ParseInputValue(string line, out int value)
        {
            try
            {
                value = -1;
                if (string.IsNullOrEmpty(line) || !line.Split(';').Any())
                {
                    return false;
                }

                if (!int.TryParse(TypeUtils.ParseParameter(line.Split(';')[0].Split(':')[3]), NumberStyles.HexNumber, CultureInfo.InvariantCulture, out value))
                {
                    SessionLog.WriteError("Unable to parse ECG Config, data read: " + line);
                    return false;
                }

                return true;
            }
            catch (Exception ex)
            {
                SessionLog.WriteError("Unable to parse ECG Config, data read: " + line, ex);
                value = -1;
                return false;
            }
        }

        /// <summary>
        /// Parses the received type configuration of a ECG.
        /// </summary>
        /// <param name="line">The line received.</param>
        /// <returns>Indicates if success</returns>
        public bool ParseECGType(string line, ref DaliTypeEcg typeCode, out int sa, out List<DaliTypeEcg> additionalTypes)
        {
            additionalTypes = new List<DaliTypeEcg>();
            try
            {
                sa = 0;
                if (string.IsNullOrEmpty(line) || !line.Split(';').Any())
                {
                    return false;
                }

                if (!int.TryParse(TypeUtils.ParseParameter(line.Split(';')[0].Split(':')[4]), NumberStyles.HexNumber, CultureInfo.InvariantCulture, out sa))
                {
                    SessionLog.WriteError(String.Format(Properties.Resources.error_parseECGType, line));
                    return false;
                }

                if (line.Split(';').Count() > 1)
                {
                    typeCode = JalvirixDali.ParseTypeString(line.Split(';')[1], out additionalTypes);
                }
                else
                {
                    typeCode = DaliTypeEcg.UNKNOWN;
                }

                return true;
            }
            catch (Exception ex)
            {
                SessionLog.WriteError("Unable to parse ECG Config, data read: " + line, ex);
                sa = 0;
                return false;
            }
        }

        #endregion

        #region --Private methods--
        /// <summary>
        /// Comm Loss event handler. -> Cierra Conexion 
        /// </summary>
        private void CommLossConnection(Object sender, EventArgs e)
        {
            if (this._mComm != null)
            {
                this._mComm.Disconnect();
            }
        }
        #endregion

        #region --Public & Internal Functions--

        /// <summary>
        /// Starts the scan ecg.
        /// </summary>
        /// <returns>Indicates if starting of scanning is successfully sent</returns>
        public bool StartScanECG(DaliPortType portType)
        {
            if (_mComm == null || !_mComm.Connected)
            {
                return false;
            }

            _mComm.SendString("1DL:CMD:" + JalvirixDali.GetPortTypeString(portType) + ":" + CMD_SCAN_ECG);
            this.workMode = DaliCommMode.SCAN_START_ECG;
            
            return true;
        }

        /// <summary>
        /// Starts the scan instance.
        /// </summary>
        /// <returns>Indicates if starting of scanning is successfully sent</returns>
        public bool StartScanInstance(DaliPortType portType)
        {
            if (_mComm == null || !_mComm.Connected)
            {
                return false;
            }

            _mComm.SendString("1DL:CMD:" + JalvirixDali.GetPortTypeString(portType) + ":" + CMD_SCAN_INST);
            this.workMode = DaliCommMode.SCAN_START_INST;

            return true;
        }

        /// <summary>
        /// Sends the ECG configuration.
        /// </summary>
        /// <param name="ecg">The selected ECG.</param>
        /// <param name="paramsCount">Number of parameters sent.</param>
        /// <returns>Indicates if sending is successfully sent</returns>
        public bool SendECGConfiguration(DaliEcg ecg, out int paramsCount)
        {
            paramsCount = 0;
            if (_mComm == null || !_mComm.Connected || ecg.ShortAddress == -1)
            {
                return false;
            }

            // The mode is set before sending, so an acknowledgement that arrives at once already
            // finds the START mode.
            this.workMode = DaliCommMode.SETCFG_START_ECG;
            string cmd = "1DL:CMD:" + _port + ":" + CMD_SETCFG + ":" + JalvirixDali.GetAllParamsStringECG(ecg, this._enabledRtFeatures, out paramsCount);
            _mComm.SendString(cmd);

            return true;
        }

        /// <summary>
        /// Sends the dimming curve configuration update for the selected group.
        /// </summary>
        /// <param name="group">The selected group.</param>
        /// <returns>Indicates if sending is successfully sent</returns>
        public bool SendGroupDimCurveConfigurationUpdate(DaliGroup group)
        {
            if (_mComm == null || !_mComm.Connected || group == null)
            {
                return false;
            }

            this.workMode = DaliCommMode.SETCFG_START_ECG;
            string cmd = "1DL:CMD:" + _port + ":" + CMD_SETCFG + ":" + JalvirixDali.GetGroupUpdateParam(group);
            _mComm.SendString(cmd);

            return true;
        }

        /// <summary>
        /// Sends the instance configuration.
        /// </summary>
        /// <param name="inputDevice">The input device.</param>
        /// <param name="instanceIndex">The index of the instance.</param>
        /// <returns>Indicates if sending is successfully sent</returns>
        public bool SendInstanceConfiguration(DaliInputDevice inputDevice, int instanceIndex)
        {
            if (_mComm == null || !_mComm.Connected || inputDevice.ShortAddress == -1)
            {
                return false;
            }

            this.workMode = DaliCommMode.SETCFG_START_INST;
            string cmd = "1DL:CMD:" + _port + ":" + CMD_ISETCFG + ":" + JalvirixDali.GetAllParamsStringInstance(inputDevice.ShortAddress, inputDevice.Instances[instanceIndex]);
            _mComm.SendString(cmd);
            return true;
        }

        /// <summary>
        /// Gets the ECG configuration.
        /// </summary>
        /// <param name="ecg">The selected ECG.</param>
        /// <param name="paramsCount">Number of parameters asked.</param>
        /// <returns>Indicates if asking is successfully sent</returns>
        public bool GetECGConfiguration(DaliEcg ecg, out int paramsCount, bool isLast)
        {
            paramsCount = 0;
            if (_mComm == null || !_mComm.Connected || ecg.ShortAddress == -1)
            {
                return false;
            }

            this.workMode = DaliCommMode.GETCFG_START_ECG;
            this._isLast = isLast;
            this._readECG = ecg;
            string cmd = "1DL:CMD:" + _port + ":" + CMD_GETCFG + ":" + JalvirixDali.GetAskParamsStringECG(ecg, out paramsCount);
            _mComm.SendString(cmd);

            return true;
        }

        /// <summary>
        /// Gets the instance configuration.
        /// </summary>
        /// <param name="inpDevice">The selected input device.</param>
        /// <param name="instanceIdx">The index of the selected instance.</param>
        /// <returns>Indicates if asking is successfully sent</returns>
        public bool GetInstanceConfiguration(DaliInputDevice inpDevice, int instanceIdx, bool isLast)
        {
            if (_mComm == null || !_mComm.Connected || inpDevice.ShortAddress == -1)
            {
                return false;
            }

            this.workMode = DaliCommMode.GETCFG_START_INST;
            this._isLast = isLast;
            this._readInstance = inpDevice.Instances[instanceIdx];
            string cmd = "1DL:CMD:" + _port + ":" + CMD_IGETCFG + ":" + inpDevice.Instances[instanceIdx].GetAskParamsStringInstance(inpDevice.ShortAddress);
            _mComm.SendString(cmd);

            return true;
        }

        /// <summary>
        /// Gets the ECG status.
        /// </summary>
        /// <param name="ecg">The selected ECG.</param>
        /// <returns>Indicates if asking is successfully sent</returns>
        public bool GetECGStatus(DaliEcg ecg)
        {
            if (_mComm == null || !_mComm.Connected || ecg.ShortAddress == -1)
            {
                return false;
            }

            this.workMode = DaliCommMode.GETSTATUS_START_ECG;
            _readECG = ecg;
            string cmd = "1DL:CMD:" + _port + ":" + CMD_GETCFG + ":" + JalvirixDali.GetAskECGStatusString(ecg.ShortAddress);
            _mComm.SendString(cmd);

            return true;
        }

        /// <summary>
        /// Gets the instance status.
        /// </summary>
        /// <param name="inputDevice">The selected input device.</param>
        /// <param name="instance">The selected instance.</param>
        /// <returns>Indicates if asking is successfully sent</returns>
        public bool GetInstanceStatus(DaliInputDevice inputDevice, DaliInstance instance)
        {
            if (_mComm == null || !_mComm.Connected || inputDevice.ShortAddress == -1 || instance.InstanceNumber == -1)
            {
                return false;
            }

            this.workMode = DaliCommMode.GETSTATUS_START_INST;
            string cmd = "1DL:CMD:" + _port + ":" + CMD_IGETCFG + ":" + instance.GetAskSensorStatusString(inputDevice.ShortAddress);
            _mComm.SendString(cmd);

            return true;
        }

        /// <summary>
        /// Gets the ECG type.
        /// </summary>
        /// <param name="ecg">The ECG.</param>
        /// <returns>Indicates if asking is successfully sent</returns>
        public bool GetECGType(DaliScannedECG ecg)
        {
            if (_mComm == null || !_mComm.Connected || ecg.ShortAddress == -1)
            {
                return false;
            }

            this.workMode = DaliCommMode.GETTYPE_START;
            string cmd = "1DL:CMD:" + _port + ":" + CMD_GETCFG + ":" + JalvirixDali.GetAskTypeString(ecg);
            _mComm.SendString(cmd);

            return true;
        }

        /// <summary>
        /// Holds the pending resend timer for ID and IID cycles. ManageWink and ManageIdentify
        /// replace it on each OK reply, and StopWink stops it.
        /// </summary>
        private System.Timers.Timer _identifyTimer = new System.Timers.Timer();

        /// <summary>
        /// Winks the device at the short address.
        /// </summary>
        /// <param name="sa">The sa.</param>
        /// <returns>Indicates if sending is successfully sent</returns>
        public bool WinkShortAddress(int sa, bool isECG, int winkInstance = -1, bool newECGIndentify = false, bool assignIdentify = false)
        {
            // The address and flags are updated before the connection check, so WinkSA shows the
            // requested address even when false is returned, and each call clears an earlier stop
            // request.
            this._winkSA = sa;
            if (assignIdentify)
            {
                this._cmd_ecg_indentify = (!newECGIndentify) ? CMD_WINK : CMD_IDENTIFY_ECG;
            }
            if (!isECG)
            {
                this._winkInstance = winkInstance;
            }
            this.forceStopWink = false;
            if (_mComm == null || !_mComm.Connected || sa == -1)
            {
                return false;
            }

            if (isECG)
            {
                this._mComm.SendString("1DL:CMD:" + _port + ":" + this._cmd_ecg_indentify + ":SA[" + sa.ToString("X") + "]");
                this.workMode = DaliCommMode.WINK_START;
            }
            else
            {
                this._mComm.SendString("1DL:CMD:" + _port + ":" + CMD_IDENTIFY + ":SA[" + sa.ToString("X") + "]");
                this.workMode = DaliCommMode.IDENTIFY_START;
            }
            return true;
        }

        /// <summary>
        /// Only ID-based ECG winks and IID identifies stop at once, by stopping the timer and going
        /// IDLE. A WINK-command loop is only flagged and ends when its next :WINK:OK arrives.
        /// forceStopWink stays true until the next WinkShortAddress, so it also ends a cycle that
        /// was waiting in a START mode.
        /// </summary>
        public bool StopWink()
        {
            if (this._mComm == null || !this._mComm.Connected)
            {
                return false;
            }
            this.forceStopWink = true;
            if (this.workMode == DaliCommMode.IDENTIFY && this._identifyTimer != null)
            {
                this._identifyTimer.Stop();
                this.workMode = DaliCommMode.IDLE;                
            }
            else if (this.workMode == DaliCommMode.WINK && this._identifyTimer != null && this._cmd_ecg_indentify != CMD_WINK)
            {
                this._identifyTimer.Stop();
                this.workMode = DaliCommMode.IDLE;
            }
            return true;
        }

        /// <summary>
        /// Sets the ECG address.
        /// </summary>
        /// <param name="newAddress">The new address.</param>
        /// <param name="ecg">The ECG.</param>
        /// <returns>Indicates if sending is successfully sent</returns>
        public bool SetECGAddress(int newAddress, DaliScannedECG ecg, bool forceRandomAddress)
        {
            if (_mComm == null || !_mComm.Connected || newAddress == -1)
            {
                return false;
            }

            this.workMode = DaliCommMode.SETSA_START_ECG;
            string cmd;
            if (ecg.ShortAddress != -1 && !forceRandomAddress)
            {
                cmd = "1DL:CMD:" + _port + ":" + CMD_SETSA_ECG + ":SA[" + ecg.ShortAddress.ToString("X") + "];NEWSA[" + newAddress.ToString("X") + "];";
            }
            else
            {
                cmd = "1DL:CMD:" + _port + ":" + CMD_SETSA_ECG + ":RA[" + ecg.RandomAddress.ToString("X").PadLeft(6, '0') + "];NEWSA[" + newAddress.ToString("X") + "];";
            }
            _mComm.SendString(cmd);

            return true;
        }

        /// <summary>
        /// Resets the Input Device.
        /// </summary>
        /// <param name="shortAddress">The short address of the input device.</param>
        /// <param name="isLast">Indicates if it is the last device to reset.</param>
        /// <returns>Indicates if sending is successfully sent</returns>
        internal bool SetResetInputDevice(int shortAddress, bool isLast)
        {
            if (_mComm == null || !_mComm.Connected || shortAddress == -1)
            {
                return false;
            }

            this._isLast = isLast;
            this.workMode = DaliCommMode.SET_START_RESET;
            string cmd = "1DL:CMD:" + _port + ":" + CMD_RESETID + ":SA[" + shortAddress.ToString("X") + "]";
            _mComm.SendString(cmd);

            return true;
        }


        /// <summary>
        /// Sets the Instance address.
        /// </summary>
        /// <param name="newAddress">The new address.</param>
        /// <param name="instance">The instance.</param>
        /// <returns>Indicates if sending is successfully sent</returns>
        public bool SetInstanceAddress(int newAddress, DaliScannedInstance instance)
        {
            if (_mComm == null || !_mComm.Connected || newAddress == -1)
            {
                return false;
            }

            this.workMode = DaliCommMode.SETSA_START_INST;
            string cmd;
            if (instance.ShortAddress != -1 && instance.InstanceNumber != -1)
            {
                cmd = "1DL:CMD:" + _port + ":" + CMD_SETSA_INST + ":SA[" + instance.ShortAddress.ToString("X") + "];NEWSA[" + newAddress.ToString("X") + "];";
            }
            else
            {
                cmd = "1DL:CMD:" + _port + ":" + CMD_SETSA_INST + ":RA[" + instance.RandomAddress.ToString("X").PadLeft(6, '0') + "];NEWSA[" + newAddress.ToString("X") + "];";
            }
            _mComm.SendString(cmd);

            return true;
        }

        /// <summary>
        /// Sends the input value command.
        /// </summary>
        /// <param name="sa">Input device sa.</param>
        /// <param name="instNumber">Instance number.</param>
        /// <param name="resolution">Resolution sent by adapter.</param>
        /// <returns></returns>
        public bool GetInputValue(int sa, int instNumber, int resolution)
        {
            if (_mComm == null || !_mComm.Connected || sa == -1 || instNumber == -1 || resolution == -1)
            {
                return false;
            }

            this._mComm.SendString("1DL:CMD:" + _port + ":" + CMD_INPVALUE + ":SA[" + sa.ToString("X") + "]:IN[" + instNumber.ToString("X") + "];RES[" + resolution.ToString("X") + "];");
            this.workMode = DaliCommMode.INPVAL_START;

            return true;
        }

        #region Scan parsers

        /// <summary>
        /// Parses a scanned ECG line.
        /// </summary>
        /// <param name="line">The line received.</param>
        /// <param name="scannedECG">The scanned ECG.</param>
        /// <returns>Indicates if success</returns>

        public bool ParseScannedECG(string line, out DaliScannedECG scannedECG)
        {
            try
            {
                scannedECG = new DaliScannedECG();
                if (string.IsNullOrEmpty(line))
                {
                    return false;
                }

                string[] components = line.Split(':')[4].Split(';');

                // Empty parts, such as the one a trailing semicolon leaves, are removed so the
                // count check and the indexes refer only to real values.
                if (components.Contains(""))
                {
                    components = components.Where(valor => !string.IsNullOrEmpty(valor)).ToArray();
                }
                if (components.Count() < 3)
                {
                    return false;
                }

                int sa;
                if (!int.TryParse(TypeUtils.ParseParameter(components[0]), NumberStyles.HexNumber, CultureInfo.InvariantCulture, out sa))
                {
                    SessionLog.WriteError(String.Format(Properties.Resources.error_parseScannedUnit, line));
                    return false;
                }
                scannedECG.ShortAddress = sa;

                string hexNumberType = TypeUtils.ParseParameter(components[1]);
                // A type part that is not one hex number, such as 6,8, makes Convert.ToInt32
                // throw. The catch then reads it as a comma list: the first entry is the main
                // type, and each later entry becomes an additional type unless it maps to OTHER or
                // repeats the main type. So 6,6,8 keeps only 8, provided 8 does not map to OTHER.
                try
                {
                    // Set before the conversion, so the list is empty rather than null when the
                    // type is a single number.
                    scannedECG.AdditionalTypes = new List<int>();
                    int typeNumber = Convert.ToInt32(hexNumberType, 16);
                    scannedECG.Type = JalvirixDali.GetRealTypeFromIndex(typeNumber);
                }
                catch (Exception)
                {
                    //El current_type contiene el tipo básico;tipos_adicionales
                    string[] splitted_types = hexNumberType.Split(new char[] { ',' });

                    scannedECG.Type = JalvirixDali.GetRealTypeFromIndex(Convert.ToInt32(splitted_types[0], 16));

                    //Si vienen tipos adicionales, anadimos el OTHER + los tipos adicionales
                    for (int i = 1; i < splitted_types.Length; i++)
                    {
                        if ((JalvirixDali.GetEcgTypeValueFromNumberReceived(Convert.ToInt32(splitted_types[i],16)) != DaliTypeEcg.OTHER) && (Convert.ToInt32(splitted_types[i], 16) != Convert.ToInt32(splitted_types[0],16)))
                        {
                            scannedECG.AdditionalTypes.Add(Convert.ToInt32(splitted_types[i], 16));
                        }
                    }
                }

                int currentIndex = 2;
                if (components.Count() > 3)
                {
                    scannedECG.SupportedColorTypes = new List<DaliTypeColor>();
                    JalvirixDali.GetTypeByFeatureSignal(TypeUtils.ParseParameter(components[2]), ref scannedECG);
                    currentIndex = 3;
                }

                if (!int.TryParse(TypeUtils.ParseParameter(components[currentIndex]), NumberStyles.HexNumber, CultureInfo.InvariantCulture, out sa))
                {
                    SessionLog.WriteError(String.Format(Properties.Resources.error_parseScannedUnit, line));
                    return false;
                }
                scannedECG.RandomAddress = sa;

                // 255 becomes -1, the marker that the send methods check for and refuse, so an
                // unaddressed device cannot be targeted by short address.
                if (scannedECG.ShortAddress == 255)
                {
                    scannedECG.ShortAddress = -1;
                }

                return true;
            }
            catch (Exception ex)
            {
                scannedECG = null;
                SessionLog.WriteError("Unable to parse ECG Config, data read: " + line, ex);
                return false;
            }
        }

        /// <summary>
        /// Every non-empty part must parse as hex before part 0 is converted as the short address
        /// and part 1 as the random address; 255 becomes -1. For example, parameters FF and 12AB
        /// give -1 and 4779.
        /// </summary>
        public bool ParseScannedInputDeviceSA(string line, out int shortAddress, out int randomAddress)
        {
            try
            {
                shortAddress = -1;
                randomAddress = -1;
                if (string.IsNullOrEmpty(line))
                {
                    return false;
                }

                string[] components = line.Split(':')[4].Split(';');

                if (components.Count() < 2)
                {
                    return false;
                }

                int sa;
                foreach (string component in components)
                {
                    if (component != "")
                    {
                        if (!int.TryParse(TypeUtils.ParseParameter(component), NumberStyles.HexNumber, CultureInfo.InvariantCulture, out sa))
                        {
                            SessionLog.WriteError(String.Format(Properties.Resources.error_parseScannedUnit, line));
                            return false;
                        }
                    }
                }

                shortAddress = Convert.ToInt32(TypeUtils.ParseParameter(components[0]), 16);

                randomAddress = Convert.ToInt32(TypeUtils.ParseParameter(components[1]), 16);

                if (shortAddress == 255)
                {
                    shortAddress = -1;
                }

                return true;
            }
            catch (Exception ex)
            {
                shortAddress = -1;
                randomAddress = -1;
                SessionLog.WriteError("Unable to parse ECG Config, data read: " + line, ex);
                return false;
            }
        }

        /// <summary>
        /// Parses a scanned instance line.
        /// </summary>
        /// <param name="line">The line received.</param>
        /// <param name="scannedInstance">The scanned instance.</param>
        /// <returns>Indicates if success</returns>

        public bool ParseScannedInstance(string line, out DaliScannedInstance scannedInstance)
        {
            try
            {
                scannedInstance = new DaliScannedInstance();
                if (string.IsNullOrEmpty(line))
                {
                    return false;
                }

                string[] components = line.Split(':')[4].Split(';');

                if (components.Count() < 4)
                {
                    return false;
                }

                int sa;
                foreach (string component in components)
                {
                    if (component != "")
                    {
                        if (!int.TryParse(TypeUtils.ParseParameter(component), NumberStyles.HexNumber, CultureInfo.InvariantCulture, out sa))
                        {
                            SessionLog.WriteError(String.Format(Properties.Resources.error_parseScannedUnit, line));
                            return false;
                        }
                    }
                }

                scannedInstance.ShortAddress = Convert.ToInt32(TypeUtils.ParseParameter(components[0]), 16);

                scannedInstance.InstanceNumber = Convert.ToInt32(TypeUtils.ParseParameter(components[1]), 16);

                scannedInstance.Type = (DaliInstanceType)Convert.ToInt32(TypeUtils.ParseParameter(components[2]), 16);
                if (!this._enabled301_302)
                {
                    if (scannedInstance.Type == DaliInstanceType.ABSOLUTE_ID || scannedInstance.Type == DaliInstanceType.PUSH_BUTTONS)
                    {
                        scannedInstance.Type = DaliInstanceType.UNKNOWN;
                    }
                }

                scannedInstance.Resolution = Convert.ToInt32(TypeUtils.ParseParameter(components[3]), 16);

                if (scannedInstance.ShortAddress == 255)
                {
                    scannedInstance.ShortAddress = -1;
                }

                if (scannedInstance.Resolution == 0)
                {
                    SessionLog.WriteError(String.Format(Properties.Resources.error_parseScannedUnit, line));
                    return false;
                }

                return true;
            }
            catch (Exception ex)
            {
                scannedInstance = null;
                SessionLog.WriteError("Unable to parse ECG Config, data read: " + line, ex);
                return false;
            }
        }
        #endregion Scan parsers
                
        /// <summary>
        /// Takes effect only for instances parsed after the call; types already reported are left
        /// as they were.
        /// </summary>
        public void SetEnable301_302(bool enable)
        {
            this._enabled301_302 = enable;
        }
                
        /// <summary>
        /// Takes effect only for SETCFG commands built after the call.
        /// </summary>
        public void SetEnableRtFeatures(bool enable)
        {
            this._enabledRtFeatures = enable;
        }
        #endregion

        /// <summary>
        /// True for any mode other than IDLE, including a running wink loop and a request whose
        /// reply never came, until something resets the mode.
        /// </summary>
        internal bool IsWaitingInfo()
        {
            return this.workMode != DaliCommMode.IDLE;
        }

        internal bool IsConnected()
        {
            return (this._mComm != null && this._mComm.Connected);
        }

        /// <summary>
        /// Forces IDLE without telling the gateway. A late reply to the abandoned request is then
        /// ignored, since no handler acts in IDLE.
        /// </summary>
        internal void InitializeFlags()
        {
            this.workMode = DaliCommMode.IDLE;
        }

        /// <summary>
        /// Sends the stop command for whichever kind of scan is in progress and goes IDLE at once
        /// without waiting for an answer. Later SA or END lines are then ignored, so ScanECGFinish
        /// is not raised for a stopped scan.
        /// </summary>
        internal void StopScan()
        {
            if (this.workMode == DaliCommMode.SCAN_ECG || this.workMode == DaliCommMode.SCAN_START_ECG)
            {
                _mComm.SendString("1DL:CMD:" + _port + ":" + CMD_STOP_SCAN_ECG);
                this.workMode = DaliCommMode.IDLE;
            }
            if (this.workMode == DaliCommMode.SCAN_INST || this.workMode == DaliCommMode.SCAN_START_INST)
            {
                _mComm.SendString("1DL:CMD:" + _port + ":" + CMD_STOP_SCAN_INST);
                this.workMode = DaliCommMode.IDLE;
            }
        }

        /// <summary>
        /// These commands start with 0 and the protocol prefix instead of 1DL:CMD. COMMS=1 is sent
        /// only when enabling, and DEBUG only for a level above 0; level 2 sends
        /// 0&lt;prefix&gt;:DEBUG=2. Both values are stored on the comm object either way, so
        /// DisableInternalTraffic can report and undo them.
        /// </summary>
        internal void EnableInternalTraffic(bool _commsEnabled, int _debugLevel)
        {
            //Intentamos activar la comunicación interna en la caja actual            
            string prefix = ProtocolUtils.GetProtocolPrefix(_internalProtocol);
            if (_commsEnabled)
            {
                _mComm.SendString("0" + prefix + ":COMMS=1");
            }
            if (_debugLevel > 0)
            {
                _mComm.SendString("0" + prefix + ":DEBUG=" + _debugLevel);
            }
            _mComm.internalDebugLevel = _debugLevel;
            _mComm.internalCommsEnabled = _commsEnabled;
        }

        /// <summary>
        /// Returns the stored settings before switching them off, so passing them back to
        /// EnableInternalTraffic restores the earlier state. The stored values are not cleared, so
        /// a second call sends the off commands again.
        /// </summary>
        internal void DisableInternalTraffic(out bool _commsEnabled, out int _debugLevel)
        {
            _commsEnabled = _mComm.internalCommsEnabled;
            _debugLevel = _mComm.internalDebugLevel;
            string prefix = ProtocolUtils.GetProtocolPrefix(_internalProtocol);
            if (_mComm.internalCommsEnabled)
            {
                _mComm.SendString("0" + prefix + ":COMMS=0");
            }
            if (_mComm.internalDebugLevel > 0)
            {
                _mComm.SendString("0" + prefix + ":DEBUG=0");
            }
        }

        /// <summary>
        /// The only request that refuses to start while another is pending, and it explains each
        /// refusal in errorMessage. The short address must be 0 to 63. Example: sa 40 sends
        /// 1DL:CMD:&lt;port&gt;:GETINST:SA[28];.
        /// </summary>
        internal bool GetInstancesOnSA(int sa, out string errorMessage)
        {
            errorMessage = "";
            if (!_mComm.Connected)
            {
                errorMessage = "Not Connected";
                return false;
            }
            if (IsWaitingInfo())
            {
                errorMessage = "Unable to start to get instances. Ensure there is not another process running";
                return false;
            }
            if (sa < 0 || sa > 63)
            {
                errorMessage = "Please, insert a valid Short Address (0..63)";
                return false;
            }
            this.workMode = DaliCommMode.GET_INST_START;
            _mComm.SendString("1DL:CMD:" + _port + ":" + CMD_GETINST + ":SA[" + sa.ToString("X") + "];");
            return true;
        }
    }
}
