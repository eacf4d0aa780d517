using QuameTix.JalvirixUtils;
using SelroTor;
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Text.RegularExpressions;
using System.Threading;

namespace QuameTix.Protocols.BAC.External
{
    /// <summary>
    /// Class that manage the communication with the gateway specific software
    /// </summary>
    public class BacComm
    {
        private const int MILISECONDS_LISTENINGMODE = 40000;

        private const int TOUT_ASKPROPERTY = 10000;

        #region Private members

        private V6CommObject _mComm;

        // Flags to know in which state of the BACnet Browser the object is
        private bool _isScanning, _startingScan;
        private bool _isScanningMSTP, _startingScanMSTP;
        private bool _isListening, _startingListening;
        private bool _isDiscovering, _startingDiscover;

        // List of devices scanned
        private List<BACnetScannedDevice> _scannedDevs;

        // Explorer mode in which this class is working
        private BacnetExplorerMode _mode;

        //Flag to know if current scan mode is being asked to gateway
        private bool _askMedia;

        // Used to query the name of the BACnet Objects
        private bool askingProperty;

        private BacProperty propertyParam;

        private int propertyInstance, propertyObjID;
        private String propertyValue;
        #endregion

        //Add on params
        private Internal_Protocol _internalProtocol;

        private readonly string _prefix;

        private bool _stopTimer;

        #region Events

        /// <summary>
        /// This event is launched when a problem occurs during the scan process
        /// </summary>
        public event EventHandler ScanFailed;

        /// <summary>
        /// This event is launched each time a new device is scanned
        /// </summary>
        public event EventHandler ScannedDevice;

        /// <summary>
        /// This event is launched when the discover process is finished
        /// </summary>
        public event EventHandler DiscoverFinished;

        /// <summary>
        /// This event is launched when and error ocurred during the discover process
        /// </summary>
        public event EventHandler DiscoverFailed;

        /// <summary>
        /// This event is launched each time a new object is discovered in the bacnet device we ask for
        /// </summary>
        public event EventHandler<MyEventArgs> DiscoveredObject;

        #endregion Events

        public string DiscoveringMAC { get; set; }

        public int DiscoveringNetNumber { get; set; }

        public bool GetConnection => _mComm != null && _mComm.Connected;

        public BacComm(V6CommObject mComm, string prefix)
        {
            _mComm = mComm;
            _prefix = prefix;
        }

        /// <summary>
        /// Handlers are removed from the previous object and removed again before being added to
        /// the new one, so calling this twice on the same object never subscribes DataReceived
        /// twice.
        /// </summary>
        internal void InitializeComms(V6CommObject mComm)
        {
            if (_mComm != null)
            {
                _mComm.NewCommMessage -= DataReceived;
                _mComm.ConnectionLoss -= CommLossConnection;
            }
            _mComm = mComm;
            if (_mComm != null)
            {
                _mComm.NewCommMessage -= DataReceived;
                _mComm.ConnectionLoss -= CommLossConnection;
                _mComm.NewCommMessage += DataReceived;
                _mComm.ConnectionLoss += CommLossConnection;
            }
        }

        /// <summary>
        /// Rewires the current object in the same way; the remove before add keeps a single
        /// subscription.
        /// </summary>
        internal void InitializeComms()
        {
            if (_mComm != null)
            {
                _mComm.NewCommMessage -= DataReceived;
                _mComm.ConnectionLoss -= CommLossConnection;
                _mComm.NewCommMessage += DataReceived;
                _mComm.ConnectionLoss += CommLossConnection;
            }
        }

        internal void StopComms()
        {
            if (_mComm != null)
            {
                _mComm.NewCommMessage -= DataReceived;
                _mComm.ConnectionLoss -= CommLossConnection;
            }
        }

        private void DataReceived(object s, EventArgs e)
        {
            // A single message may hold several lines. Each line runs through every section below,
            // so one line can change more than one state, such as a prefixed "CMD:OK" while a
            // scan, a listen and a discover are all starting.
            foreach (string line in Regex.Split(s.ToString(), "\r\n"))
            {
                try
                {
                    #region Scan device evaluation

                    bool ipScanReplyPending = _startingScan;
                    if (_startingScan && line.Contains(_prefix + ":CMD:OK"))
                    {
                        _isScanning = true;
                        _startingScan = false;
                    }
                    else if (_startingScan && line.Contains(_prefix + ":CMD:ERR"))
                    {
                        _startingScan = false;
                        _isScanning = false;
                        ScanFailed(line, e);
                    }

                    // Devices are raised only while listening mode is confirmed; scan results that
                    // arrive before the listen "CMD:OK" are dropped.
                    if (_isListening && line.Contains("CMD:BUSSCAN:DEVINST") && ParseScannedDevice(line, BacnetExplorerMode.IP, out BACnetScannedDevice device))
                    {
                        ScannedDevice(device, e);
                    }
                    if (_isListening && line.Contains("CMD:MSTPBUSSCAN:DEVINST") && ParseScannedDevice(line, BacnetExplorerMode.MSTP, out BACnetScannedDevice mstpDevice))
                    {
                        ScannedDevice(mstpDevice, e);
                    }

                    if (_isScanning && line.Contains("CMD:BUSSCAN:END"))
                    {
                        _isScanning = false;
                        _startingScan = false;
                    }

                    if (_startingScanMSTP && !ipScanReplyPending && line.Contains(_prefix + ":CMD:OK"))
                    {
                        _isScanningMSTP = true;
                        _startingScanMSTP = false;
                    }
                    else if (_startingScanMSTP && !ipScanReplyPending && line.Contains(_prefix + ":CMD:ERR"))
                    {
                        _startingScanMSTP = false;
                        _isScanningMSTP = false;
                        ScanFailed(line, e);
                    }

                    if (_isScanningMSTP && line.Contains("CMD:MSTPBUSSCAN:END"))
                    {
                        _isScanningMSTP = false;
                        _startingScanMSTP = false;
                    }

                    #endregion Scan device evaluation

                    #region Listening mode

                    if (_startingListening && line.Contains(_prefix + ":CMD:OK"))
                    {
                        _isListening = true;
                        _startingListening = false;
                        _scannedDevs = new List<BACnetScannedDevice>();
                        EnableListeningThread();
                    }

                    #endregion Listening mode

                    #region Query for the name of the device
                    // A property answer reuses the discover line format, so this branch and the
                    // discover branch below both see it if a discover runs at the same time. A
                    // line that does not match the asked instance, object and property leaves
                    // propertyValue empty.
                    if (askingProperty && line.Contains("CMD:DISCOVER:DEVINST"))
                    {
                        propertyValue = "";
                        if (GetPropertyValue(line, propertyParam, propertyInstance, propertyObjID, out string name))
                        {
                            propertyValue = name;
                        }
                        else
                        {
                            propertyValue = "";
                        }
                    }
                    else if (askingProperty && line.Contains("CMD:DISCOVER:END"))
                    {
                        askingProperty = false;
                    }
                    else if (askingProperty && line.Contains("CMD:ERR"))
                    {
                        askingProperty = false;
                    }
                    #endregion Query for the name of the device

                    #region Device discovered

                    if (_startingDiscover && line.Contains(_prefix + ":CMD:OK"))
                    {
                        _isDiscovering = true;
                        _startingDiscover = false;
                    }
                    else if (_startingDiscover && line.Contains(_prefix + ":CMD:ERR"))
                    {
                        _startingDiscover = false;
                        _isDiscovering = false;
                        DiscoverFailed(line, e);
                    }

                    if (_isDiscovering && line.Contains("CMD:DISCOVER:DEVINST"))
                    {
                        int devIndex = 0;
                        if (ParseDiscoveredObject(line, out devIndex, out BACNetClientObject obj))
                        {
                            DiscoveredObject(obj, new MyEventArgs(new object[] { devIndex }));
                        }
                    }

                    if (_isDiscovering && line.Contains("CMD:DISCOVER:END"))
                    {
                        // The 500 ms sleep runs on the thread that delivers gateway messages, so
                        // no further lines are handled until it returns.
                        Thread.Sleep(500);
                        _isDiscovering = false;
                        _startingDiscover = false;
                        // Listeners receive the scanned device list as sender, which stays null
                        // until listening mode has been confirmed once.
                        DiscoverFinished(_scannedDevs, e);
                    }

                    #endregion Device discovered

                    #region Scan media

                    // Any media answer without "IP" in it is taken as MSTP; an error reply falls
                    // back to IP.
                    if (_askMedia && line.Contains("CMD:MEDIA"))
                    {
                        if (line.Contains("IP"))
                        {
                            _mode = BacnetExplorerMode.IP;
                        }
                        else
                        {
                            _mode = BacnetExplorerMode.MSTP;
                        }
                        _askMedia = false;
                    }
                    else if (_askMedia && line.Contains("CMD:ERR"))
                    {
                        _mode = BacnetExplorerMode.IP;
                        _askMedia = false;
                    }

                    #endregion Scan media
                }
                catch (Exception ex)
                {
                    SessionLog.WriteError("Unable parse the information or launch the proper events for each functionality", ex);
                }
            }
        }


        internal bool IsScanning()
        {
            if (_isScanning || _startingScan || _isScanningMSTP || _startingScanMSTP)
            {
                return true;
            }
            else
            {
                return false;
            }
        }

        /// <summary>
        /// Method called when the communication is impossible to recover.
        /// It closes the communicaton object as a security measure
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void CommLossConnection(object sender, EventArgs e)
        {
            if (_mComm != null)
            {
                _mComm.Disconnect();
            }
        }

        /// <summary>
        /// Start the scan process
        /// </summary>
        /// <param name="config">Configuration of the scan</param>
        /// <returns>
        /// True - The method is sending the specified commands properly
        /// False - Problem sending the commands or the communication is not stablished.
        /// </returns>
        public bool StartScan(BacNetExplorerConfig config)
        {
            if (_mComm == null || _mComm.Connected == false)
            {
                return false;
            }

            if (IsScanning())
            {
                StopScan();
            }

            // _mode keeps its default until AskMedia has been answered, so the scan command set
            // depends on calling AskMedia first.
            switch (_mode)
            {
                case BacnetExplorerMode.IP:
                    // Argument order on the gateway command line is start, end, step, iterations,
                    // timeout; changing it changes the meaning on the gateway side.
                    _mComm.SendString(_prefix + ":CMD:BUSSCAN," + config.IpStartInstance +
                        "," + config.IpEndInstance + "," + config.IpStep +
                        "," + config.IpIterations + "," + config.IpTout);
                    _startingScan = true;
                    if (config.IpScanMSTPSlaves)
                    {
                        _mComm.SendString(_prefix + ":CMD:MSTPBUSSCAN," + config.IpSlavesStartMAC +
                            "," + config.IpSlavesEndMAC + "," + config.IpMSTPnetNumber + "," + config.IpSlavesTout);
                        _startingScanMSTP = true;
                    }
                    break;

                case BacnetExplorerMode.MSTP:
                    _mComm.SendString(_prefix + ":CMD:BUSSCAN," + config.MstpStartInstance + "," +
                        config.MstpEndInstance + "," + config.MstpStep + "," +
                        config.MstpIterations + "," + config.MstpTout);
                    _startingScan = true;
                    if (config.MstpEnableSlaves)
                    {
                        _mComm.SendString(_prefix + ":CMD:MSTPBUSSCAN," + config.MstpSlavesStartMAC +
                            "," + config.MstpSlavesEndMAC + ",0" + "," + config.MstpSlavesTout);
                        _startingScanMSTP = true;
                    }
                    break;
            }

            return true;
        }

        /// <summary>
        /// Stops an scan process
        /// <!-- Used wehn the closing the browser form, browser page and device -->
        /// </summary>
        internal void StopScan()
        {
            if (_isScanning)
            {
                _mComm.SendString(_prefix + ":CMD:STOPBUSSCAN");
            }
            if (_isScanningMSTP)
            {
                _mComm.SendString(_prefix + ":CMD:STOPMSTPBUSSCAN");
            }
            // Flags are cleared at once, without waiting for the gateway to confirm the stop.
            InitializeFlags();
        }

        /// <summary>
        /// Start the gateway listening mode,
        /// </summary>
        /// <returns></returns>
        public bool StartListening()
        {
            if (_mComm == null || _mComm.Connected == false)
            {
                return false;
            }

            _mComm.SendString(_prefix + ":CMD:STARTLISTENING");

            _startingListening = true;

            return true;
        }

        /// <summary>
        /// Ask the gateway to know which BACnet media is enabled
        /// </summary>
        /// <param name="scanMode">Scan mode found in the device response</param>
        /// <returns>
        /// True - The method is sending the comand properly
        /// False - Problem sending the command or the communication is not stablished.
        /// </returns>
        public bool AskMedia(out BacnetExplorerMode scanMode)
        {
            scanMode = BacnetExplorerMode.IP;

            if (_mComm == null || _mComm.Connected == false)
            {
                return false;
            }

            _askMedia = true;
            _mComm.SendString(_prefix + ":CMD:MEDIA?");
            int time = 0;
            // Waits at most 20 × 100 ms = 2 s. On timeout it still returns true with the last
            // known _mode, so true only means the query was sent.
            while (_askMedia && time < 20)
            {
                Thread.Sleep(100);
                time++;
            }
            scanMode = _mode;

            return true;
        }

        /// <summary>
        /// Stops the gateway listening mode.
        ///<!-- Used wehn the closing the browser form, browser page and device -->
        /// </summary>
        internal void StopListening()
        {
            // The keep-alive thread checks _stopTimer only after its 40 s sleep, so it may send
            // one more STARTLISTENING after this stop.
            _mComm.SendString(_prefix + ":CMD:STOPLISTENING");
            _isListening = false;
            DisableListeningThread();
        }

        /// <summary>
        /// Start the discover process of a device.
        /// </summary>
        /// <param name="devInstance">Instance of the device to discover. Parameter obtained during the scan process</param>
        /// <param name="macAddress">MAC address of the device to discover. Parameter obtained during the scan process</param>
        /// <param name="netNumber">Net number of the device to discover. Parameter obtained during the scan process</param>
        /// <returns>
        /// True - The method is sending the specified commands properly
        /// False - Problem sending the commands or the communication is not stablished.
        /// </returns>
        public bool StartDiscoverDevice(int devInstance, string macAddress, int netNumber)
        {
            if (_mComm == null || _mComm.Connected == false)
            {
                return false;
            }

            DiscoveringMAC = macAddress;
            DiscoveringNetNumber = netNumber;
            // The leading "D" selects device discovery; AskProperty sends "O" for a single object
            // property.
            _mComm.SendString(_prefix + ":CMD:DISCOVER,D," + devInstance + "," + macAddress + "," + netNumber);

            _startingDiscover = true;

            return true;
        }

        #region Parsing methods

        /// <summary>
        /// Set protocol used when using the MAPS tool
        /// </summary>
        /// <param name="protocol"></param>
        public void SetInternalProtocol(Internal_Protocol protocol)
        {
            _internalProtocol = protocol;
        }


        /// <summary>
        /// Parse a line obtained from the gateway and obtain a bacnet device from it
        /// </summary>
        /// <param name="line">Line obtained from the gateway</param>
        /// <param name="mode">Scan mode used to obtain this device (IP or MSTP)</param>
        /// <param name="scannedDevice">Bacnet device obtained from the line</param>
        /// <returns>
        /// True - the line could be parse properly
        /// False - otherwise.
        /// </returns>
        public bool ParseScannedDevice(string line, BacnetExplorerMode mode, out BACnetScannedDevice scannedDevice) {
            try {
                if (!ValidateLine(line, 7, new int[] { 3, 5 }))
                {
                    SessionLog.WriteError("Error parsing line" + line, 0);
                    scannedDevice = null;
                    return false;
                }
                string[] lineParts = line.Split(':');
                scannedDevice = new BACnetScannedDevice();
                scannedDevice.DevInstance = Convert.ToInt32(TypeUtils.ParseParameter(lineParts[3]));
                scannedDevice.MacAddress = TypeUtils.ParseParameter(lineParts[4]);
                scannedDevice.NetNumber = Convert.ToInt32(TypeUtils.ParseParameter(lineParts[5]));
                scannedDevice.Vendor = TypeUtils.ParseParameter(lineParts[6]);
                scannedDevice.Name = "";
                scannedDevice.Enabled = true;
                scannedDevice.Objects = new List<BACNetClientObject>();
                scannedDevice.ExplorerMode = mode;
                scannedDevice.AssignIndex = -1;
                return true;
            }
            catch(Exception ex) {
                SessionLog.WriteError("Error parsing line: " + line, ex);
                scannedDevice = null;
                return false;
            }
        }

        /// <summary>
        /// Parse a line obtained from the gateway and convert it on a BACNET object and its device index
        /// </summary>
        /// <param name="line">Line obtained from the gateway</param>
        /// <param name="devIndex">Device index used to communicate with the device this bacnet object is included. It is needed to ask for the name of the object</param>
        /// <param name="obj">BACNet object parsed from the line</param>
        /// <returns>
        /// True - The line could be parse properly
        /// False - Otherwise
        /// </returns>
        public bool ParseDiscoveredObject(string line, out int devIndex, out BACNetClientObject obj) {
            try {
                if (!ValidateLine(line, 5, new int[] { 3}, new int[] { 4}))
                {
                    devIndex = 0;
                    obj = null;
                    SessionLog.WriteError("Error parsing line" + line, 0);
                    return false;
                }
                string[] lineParts = line.Split(':');
                obj = new BACNetClientObject();
                devIndex = Convert.ToInt32(TypeUtils.ParseParameter(lineParts[3]));
                // The object id arrives as hex, for example "C00001" gives 12582913; the instance
                // and type are then taken from that id.
                obj.ObjectId = Convert.ToInt32(TypeUtils.ParseParameter(lineParts[4]), 16);
                obj.BacInstance = JalvirixBACnet.GetDeviceInstanceFromObjectID(obj.ObjectId);
                obj.Type = JalvirixBACnet.GetBACnetTypeFromObjectID(obj.ObjectId);
                obj.Description = "";
                obj.Enabled = true;
                obj.DeviceIndex = devIndex;
                return true;
            }
            catch (Exception ex) {
                devIndex = 0;
                obj = null;
                SessionLog.WriteError("Error parsing line: " + line, ex);
                return false;
            }
        }

        internal bool IsWaitingInfo()
        {
            if (_isDiscovering || _startingDiscover)
            {
                return true;
            }
            else
            {
                return false;
            }
        }

        internal void InitializeFlags()
        {
            _isDiscovering = false;
            _startingDiscover = false;
            _isScanning = false;
            _startingScan = false;
            _isScanningMSTP = false;
            _startingScanMSTP = false;
        }

        internal void EnableInternalTraffic(bool _commsEnabled, int _debugLevel, string prefix = "")
        {
            string prefijo;
            // An empty prefix falls back to the prefix of the protocol set through
            // SetInternalProtocol.
            if (prefix == "")
            {
                prefijo = ProtocolUtils.GetProtocolPrefix(_internalProtocol);
            }
            else
            {
                prefijo = prefix;
            }
            if (_commsEnabled)
            {
                _mComm.SendString("0" + prefijo + ":COMMS=1");
            }
            if (_debugLevel > 0)
            {
                _mComm.SendString("0" + prefijo + ":DEBUG=" + _debugLevel);
            }
            _mComm.internalDebugLevel = _debugLevel;
            _mComm.internalCommsEnabled = _commsEnabled;
        }

        internal void DisableInternalTraffic(out bool _commsEnabled, out int _debugLevel, string prefix = "")
        {
            // The current settings are handed back through the out parameters so the caller can
            // restore them later with EnableInternalTraffic.
            _commsEnabled = _mComm.internalCommsEnabled;
            _debugLevel = _mComm.internalDebugLevel;
            string prefijo;
            if (prefix == "")
            {
                prefijo = ProtocolUtils.GetProtocolPrefix(_internalProtocol);
            }
            else
            {
                prefijo = prefix;
            }
            if (_mComm.internalCommsEnabled == true)
            {
                _mComm.SendString("0" + prefijo + ":COMMS=0");
            }
            if (_mComm.internalDebugLevel > 0)
            {
                _mComm.SendString("0" + prefijo + ":DEBUG=0");
            }
        }

        internal bool AskProperty(int devInstance, string address, int netNumber, int objectID, BacProperty propertyID, out string value)
        {
            value = "";
            propertyValue = "";
            propertyInstance = devInstance;
            propertyObjID = objectID;
            propertyParam = propertyID;

            DiscoveringMAC = address;
            DiscoveringNetNumber = netNumber;

            // The object id goes out in upper-case hex and the property as its numeric enum value,
            // the same form GetPropertyValue compares against in the answer.
            string comando = _prefix + ":CMD:DISCOVER,O," + devInstance + "," + address + "," + netNumber + "," + objectID.ToString("X") + "," + (int)propertyID;
            askingProperty = true;
            _mComm.SendString(comando);

            int timer = 0;
            int step = 100;
            // Polls every 100 ms for up to 10000 / 100 = 100 steps, about 10 s, while DataReceived
            // on another thread clears askingProperty.
            while (askingProperty && timer < TOUT_ASKPROPERTY / step)
            {
                Thread.Sleep(step);
                timer++;
            }

            // On timeout askingProperty stays true, so a late answer can still change
            // propertyValue. The method returns true in every case, so an empty value is the only
            // sign of failure.
            if (timer >= TOUT_ASKPROPERTY / step)
            {
                SessionLog.WriteError(string.Format("Unable to retrieve object name. DevInstance={0}, Address={1}", devInstance, address), 0);
                value = "";
            }
            else
            {
                value = propertyValue;
            }

            return true;
        }

        /// <summary>
        /// Get a property of a device from a response obtained during the scan process
        /// </summary>
        /// <param name="line">Line obtained from the gateway with the objects and devices parameters</param>
        /// <param name="propertyID">Parameter we ask for</param>
        /// <param name="propertyInstance">Instance of the device we ask for. Obtained in the scan process</param>
        /// <param name="propertyObjID">Object ID of the device we ask for. Obtained in the scan process</param>
        /// <param name="value">Chain we would like to obtain (Device/Object name for example)</param>
        /// <returns>
        /// True - The line could be parse properly and have the option we ask for
        /// False - Otherwise
        /// </returns>
        public bool GetPropertyValue(string line, BacProperty propertyID, int propertyInstance, int propertyObjID, out string value) {
            value = "";
            try {
                if (!ValidateLine(line, 7, intParams: new int[] { 3, 5 }, hexParams: new int[] { 4 }))
                {
                    SessionLog.WriteError("Error parsing line" + line, 0);
                    return false;
                }
                string[] lineParts = line.Split(':');
                string sObjID = TypeUtils.ParseParameter(lineParts[4]);
                // A line answering a different request leaves value empty and returns false
                // without logging.
                if (propertyInstance != Convert.ToInt32(TypeUtils.ParseParameter(lineParts[3])))
                {
                    return false;
                }
                if (propertyObjID != Convert.ToInt32(sObjID, 16))
                {
                    return false;
                }
                if ((int)propertyID != Convert.ToInt32(TypeUtils.ParseParameter(lineParts[5])))
                {
                    return false;
                }
                value = TypeUtils.ParseParameter(lineParts[6]);
                return true;
            }
            catch (Exception ex) {
                SessionLog.WriteError("Error parsing line: " + line, ex);
                return false;
            }
        }

        private bool ValidateLine(string line, int totalLenght, int[] intParams = null, int[] hexParams = null) {
            if(string.IsNullOrEmpty(line)) {
                return false;
            }
            int value;
            // Parts are split on ':' only, so the gateway prefix ahead of "CMD" counts as part 0,
            // and a value that itself holds ':' shifts every later index.
            string[] lineParts = line.Split(':');
            // Every index in intParams and hexParams must be below totalLenght; a shorter array is
            // rejected here, before any part is indexed.
            if (lineParts.Length < totalLenght) {
                return false;
            }

            if(intParams != null) {
                foreach (int index in intParams) {
                    if (!Int32.TryParse(TypeUtils.ParseParameter(lineParts[index]), out value)) {
                        return false;
                    }
                }
            }

            if (hexParams != null)
            {
                foreach (int index in hexParams)
                {
                    // Each entry in hexParams is checked against lineParts[4], whatever the index,
                    // so the caller's hex positions must include 4 for the check to line up with
                    // what is later converted.
                    if (!Int32.TryParse(TypeUtils.ParseParameter(lineParts[4]), NumberStyles.HexNumber, CultureInfo.InvariantCulture, out value))
                    {
                        return false;
                    }
                }
            }
            return true;
        }
        #endregion Parsing methods

        #region Support Listening mode thread methods
        private void EnableListeningThread()
        {
            _stopTimer = false;
            Thread t = new Thread(ListeningThread);
            t.Start();
        }

        private void DisableListeningThread()
        {
            _stopTimer = true;
        }

        private void ListeningThread()
        {
            while (!_stopTimer)
            {
                // Listening mode is restarted every 40 s to keep the gateway listening; the loop
                // ends once the connection drops.
                Thread.Sleep(MILISECONDS_LISTENINGMODE);
                if (!_stopTimer)
                {
                    if (_mComm == null || _mComm.Connected == false)
                    {
                        break;
                    }
                    _mComm.SendString(_prefix + ":CMD:STARTLISTENING");
                }
            }
        }
        #endregion Support Listening mode thread methods


        internal void StopDiscover()
        {
            // Only the running flag is cleared, and no stop command is sent; a discover still
            // waiting for its "CMD:OK" can still become active afterwards.
            _isDiscovering = false;
        }
    }
}
