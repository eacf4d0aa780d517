/*
 * Manages one link to a device, over TCP or a serial port, plus UDP discovery, and moves files to
 * and from the device with XMODEM. Incoming text arrives from three sources: the serial
 * DataReceived event (or a polling thread on Mono), a BackgroundWorker reading the TCP stream, and
 * UDP receive callbacks. Serial and TCP text is cut into CRLF-terminated lines, which
 * ProcessMessageReceived routes through the handshake, transfer, admin and app-info handlers
 * before raising NewCommMessage, while UDP replies are raised directly. Transfers run on their own
 * threads and talk to those handlers only through shared flags such as _isReadyToSendData,
 * _isReadyToReceiveData and _checkingState, which they poll every 100 ms. While _isSendingData or
 * _isReceivingData is set, SendString and both readers stand aside so XMODEM owns the channel, and
 * the TCP client, its streams, the reader worker and the UDP listener are static, so every
 * instance shares them.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Net;
using System.Net.NetworkInformation;
using System.Net.Sockets;
using System.IO;
using System.IO.Ports;
using System.Threading;
using SelroTor.XModem;
using SelroTor.Enums;
using SelroTor.Encrypt;
using System.ComponentModel;

namespace SelroTor
{
    /// <summary>
    /// Callers subscribe to the events before connecting: most results (connection, refusal,
    /// transfer outcome, app info, loss of link) arrive only as events raised on worker, port or
    /// socket threads, not as return values, so handlers must not assume they run on the caller's
    /// thread.
    /// </summary>
    public class V6CommObject : IDisposable
    {

        #region CONSTANT VARIABLES

        /// <summary>
        /// IsTestByShell compares the upper-cased app name against this, so the match ignores case
        /// and may sit anywhere inside the name.
        /// </summary>
        private const string APPNAME_TESTBYSHELL = "TESTBYSHELL";
        /// <summary>
        /// Marks the end of the device's INFO reply; seeing it in a line completes both a fresh
        /// connect and a reconnect.
        /// </summary>
        private const string CONNECT_STRING = "INFO:END";
        /// <summary>
        /// Held around each NewCommMessage raise so that lines coming from the serial event thread,
        /// the TCP reader worker and any other thread reach subscribers one at a time.
        /// </summary>
        private System.Threading.Mutex processMutex;
        private const int MILISECONDS_KEEPALIVE = 80000;
        private const int MILISECONDS_TCP_PING = 8000;
        private const int MILISECONDS_SERIAL_PING = 8000;
        private const int MILISECONDS_KEEPALIVE_ADMIN = 120000;
        private const int MILISECONDS_WAITDATA = 4000;
        /// <summary>
        /// Limit for the post-transfer OK wait on firmware, certificate and gateway config sends;
        /// StartSendProcess turns it into 600 polls of 100 ms.
        /// </summary>
        private const int MILISECONDS_TOUT_FWOK = 60000;
        /// <summary>
        /// Limit for the post-transfer OK wait on project, complete and XBL sends: 300 polls of 100
        /// ms.
        /// </summary>
        private const int MILISECONDS_TOUT_FILEOK = 30000;
        private const int MILISECONDS_TOUT_ADMINMODE = 2000;
        /// <summary>
        /// StartSendProcess waits this long for a READY reply: 20000 / 100 = 200 polls of 100 ms.
        /// </summary>
        private const int MILISECONDS_WAITRESPONSE = 20000;
        /// <summary>
        /// Used as a plain one-second step in several places: each TCP-state poll, each admin
        /// keep-alive pause, the pause before XMODEM reception, the worker's idle sleep and the
        /// telnet read timeout.
        /// </summary>
        private const int MILISECONDS_TOUT_SETTIME = 1000;
        /// <summary>
        /// The telnet reader issues another read into the same pass only when a read returned
        /// exactly this × 100 = 80000 bytes.
        /// </summary>
        private const int MAX_LENGHT_MESSAGE = 800;
        #endregion CONSTANT VARIABLES

        #region VARIABLES DECLARATION

        bool _isConnected;
        bool _isConnecting;
        /// <summary>
        /// True while the TCP worker is inside a read pass; both XMODEM paths wait for it to drop
        /// so the worker and XModem never read the same stream at once.
        /// </summary>
        bool _isTelnetReading;
        /// <summary>
        /// Set after LOGIN2 is sent; the TCP reader inspects the next bytes it reads to decide
        /// _supportsEncryption, then clears it.
        /// </summary>
        bool _waitingFirstMessage;
        /// <summary>
        /// When true, SendString encrypts outgoing bytes and the TCP reader decrypts incoming ones
        /// through loginObj; the XModem objects for TCP receive the same value.
        /// </summary>
        bool _supportsEncryption;
        bool _isWaitingAppInfo;
        bool _isDiscovering;
        bool _isWaitingAdminKey;
        bool _isWaitingAdminOK;
        bool _isWaitingResetOk;
        bool _isSendingData;
        /// <summary>
        /// Outcome of the device's check after a transfer: the transfer thread sets WAITING,
        /// ManageSendReceiveMessages moves it to OK or ERROR, and the thread polls it until it
        /// changes or times out.
        /// </summary>
        FileValidation _checkingState;
        bool _isReceivingData;
        bool _isReadyToReceiveData;
        bool _isReadyToSendData;
        bool _isRestarting;
        bool _isAdminMode;
        bool _isBLMode;
        bool _stopKeepAlive;
        bool _stopMonitor;
        bool _isSendingTime;
        bool _isSendingResetConsumption;
        bool _isReconnecting;
        bool _isReconnected;
        bool _gettingStartUpLogs;
        /// <summary>
        /// Cleared by a RECV*:INVALID reply so a failed receive can report INVALID_PROJECT rather
        /// than READY_NOT_RECEIVED; ReceiveDataFromDevice sets it true before each request.
        /// </summary>
        bool _isValidReceiveProject = true;
        ConnMode _connectionMode;

        int _portIP;
        /// <summary>
        /// These are static, so every instance shares one UDP listener, TCP client, reader worker
        /// and stream set; connecting or disconnecting through one instance replaces or closes them
        /// for all.
        /// </summary>
        static UdpClient udpListener = null;
        static TcpClient tcpClient;
        static BackgroundWorker tcpBakgroundWorker;
        static NetworkStream telnetstream;
        static StreamReader tcpStreamReader;
        static StreamWriter telnetwriter;
        /// <summary>
        /// Created per TCP connect from the password; it answers the login challenge and, once
        /// encryption is on, encrypts and decrypts traffic.
        /// </summary>
        IboxLogin loginObj;

        /// <summary>
        /// threadSendingComplete serves both complete-file and config sends, and threadSendingFirm
        /// both firmware and certificate sends, so aborting through these handles reaches only
        /// whichever thread was started last.
        /// </summary>
        Thread threadTcpMonitor, threadSerialMonitor, threadSendingComplete, threadKeepAliveMonitor, threadSendingFirm, threadSendingTime,
            threadSendingResetConsumption, threadAdminModeMonitor;

        /// <summary>
        /// Raised with the received line (or UDP reply) as sender; for serial and TCP lines the
        /// internal handlers have already acted on the line when subscribers see it.
        /// </summary>
        public event EventHandler NewCommMessage;
        public event EventHandler ShowConsole;
        public event EventHandler IncrementSendData;
        public event EventHandler IncrementReceiveData;
        public event EventHandler IncrementSendFirmware;
        public event EventHandler ConnectionStablished;
        public event EventHandler ReconnectionStablished;
        public event EventHandler ConnectionRefused;
        public event EventHandler ConnectionLoss;
        public event EventHandler SendSponsStatus;
        public event EventHandler ResetDevice;
        public event EventHandler CompleteReceivedOK;
        public event EventHandler CompleteReceivedNOK;
        public event EventHandler ProjectReceivedOK;
        public event EventHandler ProjectReceivedNOK;
        public event EventHandler XBLReceivedOK;
        public event EventHandler XBLReceivedNOK;
        public event EventHandler CompleteSentOK;
        public event EventHandler CompleteSentNOK;
        public event EventHandler ProjectSentOK;
        public event EventHandler ProjectSentNOK;
        public event EventHandler XBLSentOK;
        public event EventHandler XBLSentNOK;
        public event EventHandler FirmwareSentOK;
        public event EventHandler FirmwareSentNOK;
        public event EventHandler TimeSent;
        public event EventHandler TimeSentAndCompleteSent;
        public event EventHandler ResetConsumptionAndCompleteSent;

        public event EventHandler LogException;
        public event EventHandler LogMessage;
        public event EventHandler AppNameReceived;
        public event EventHandler AppIdReceived;
        public event EventHandler NoAppReceived;
        /// <summary>
        /// Byte count parsed from the device's RECV*:READY reply; it is stored before
        /// _isReadyToReceiveData is raised, so the receiving thread reads a matching value.
        /// </summary>
        public int totalReceptionBytes { get; set; } = 0;
        public bool MustAbort { get; set; } = false;

        /// <summary>
        /// False in every transfer phase, including the wait for READY, and during restart or
        /// reconnect.
        /// </summary>
        public bool AllowSend
        {
            get
            {
                if (_isSendingData || _isReceivingData || _isReadyToReceiveData || _isReadyToSendData || _isRestarting || _isReconnecting)
                    return false;
                else return true;
            }
        }

        public bool Connected
        {
            get
            {
                return _isConnected;
            }
            set
            {
                _isConnected = value;
            }
        }

        public bool IsConnecting
        {
            get
            {
                return _isConnecting;
            }
            set
            {
                _isConnecting = value;
            }
        }

        public bool IsWaitingInfo
        {
            get;
            set;
        }

        public bool IsWaitingAppInfo
        {
            get
            {
                return _isWaitingAppInfo;
            }
            set
            {
                _isWaitingAppInfo = value;
            }
        }

        public bool Discovering
        {
            get
            {
                return _isDiscovering;
            }
            set
            {
                _isDiscovering = value;
            }
        }

        public bool StartUpLogs
        {
            get
            {
                return _gettingStartUpLogs;
            }
            set
            {
                _gettingStartUpLogs = value;
            }
        }

        public bool Reconnecting
        {
            get
            {
                return _isReconnecting;
            }
            set
            {
                _isReconnecting = value;
            }
        }

        public bool Reconnected
        {
            get
            {
                return _isReconnected;
            }
            set
            {
                _isReconnected = value;
            }
        }

        public bool IsSendingData
        {
            get
            {
                return _isSendingData;
            }
            set
            {
                _isSendingData = value;
            }
        }

        public bool IsReceivingData
        {
            get
            {
                return _isReceivingData;
            }
            set
            {
                _isReceivingData = value;
            }
        }

        public ConnMode ConnectionMode
        {
            get
            {
                return _connectionMode;
            }
            set
            {
                _connectionMode = value;
            }
        }

        public bool Restarting
        {
            get
            {
                return _isRestarting;
            }
            set
            {
                _isRestarting = value;
            }
        }

        public bool AdminMode
        {
            get
            {
                return _isAdminMode;
            }
            set
            {
                _isAdminMode = value;
            }
        }

        public bool BLMode
        {
            get
            {
                return _isBLMode;
            }
            set
            {
                _isBLMode = value;
            }
        }

        public bool ReadyToReceiveData
        {
            get
            {
                return _isReadyToReceiveData;
            }
            set
            {
                _isReadyToReceiveData = value;
            }
        }

        public bool IsSendingTime
        {
            get
            {
                return _isSendingTime;
            }
            set
            {
                _isSendingTime = value;
            }
        }

        public bool IsResetingConsumption
        {
            get
            {
                return _isSendingResetConsumption;
            }
            set
            {
                _isSendingResetConsumption = value;
            }
        }

        /// <summary>
        /// Applied to every serial port this class opens.
        /// </summary>
        public int BaudRate { get; set; } = 115200;

        public string addressIP { get; set; }
        public string portSerial { get; set; }
        /// <summary>
        /// Filled by ManageAdminMessages from a KEY= reply after AskAdminModeKey; EnterAdminMode
        /// treats an empty value as a failed login.
        /// </summary>
        public string adminModeKey { get; set; } = "";

        public bool commsEnabled { get; set; } = false;
        public bool internalCommsEnabled { get; set; } = false;
        public bool externalCommsEnabled { get; set; } = false;

        public int debugLevel { get; set; } = 0;
        public int internalDebugLevel { get; set; } = 0;
        public int externalDebugLevel { get; set; } = 0;

        #endregion VARIABLES DECLARATION

        private SerialPort serialListener;
        /// <summary>
        /// Holds the serial input after the last CRLF until the rest of that line arrives; null or
        /// empty means no partial line is pending.
        /// </summary>
        private string serialBuffer;
        /// <summary>
        /// Decides RTS and DTR for every serial port opened here.
        /// </summary>
        private bool serialPinsEnabled = true;
        /// <summary>
        /// Static, so the last APPNAME and APPLIC values outlive a connection and are shared by all
        /// instances; the APPLIC and APPID events carry them.
        /// </summary>
        private static string appName;
        private static string appLic;
        public static bool CancelTransmission = false;

        /// <summary>
        /// Starts in IP mode; the serial methods switch the mode when they run. EnableSerialPins
        /// decides RTS/DTR for all later serial opens.
        /// </summary>
        public V6CommObject(bool EnableSerialPins = true)
        {
            _connectionMode = ConnMode.IP;
            processMutex = new Mutex();
            serialPinsEnabled = EnableSerialPins;

        }

        /// <summary>
        /// Close all objects when app is close.
        /// </summary>
        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }

        /// <summary>
        /// Only the static UDP listener is closed here; being static, this also stops discovery
        /// started by any other instance. Serial port and TCP objects stay open until Disconnect.
        /// </summary>
        protected virtual void Dispose(bool disposing)
        {
            // Explicitly close the connection.
            if (udpListener != null)
                udpListener.Close();
        }

        /// <summary>
        /// Connects the streams and opens new streamListeners for telnet.
        /// </summary>
        /// <param name="netStream"></param>

        public static void ConnectStreams(NetworkStream netStream)
        {
            // Replaces the shared streams; the TCP reader worker starts reading as soon as
            // tcpStreamReader is non-null. AutoFlush makes each write go out at once.
            telnetstream = netStream;
            tcpStreamReader = new StreamReader(telnetstream);
            telnetwriter = new StreamWriter(telnetstream);
            telnetwriter.AutoFlush = true;
        }

        /// <summary>
        /// Connect with a IP TCP server and send the first login command.
        /// </summary>
        public ConnectionError ConnectIPTCP(string ip, int port, string pwd, out string errorMessage)
        {

            // OK here only means the socket opened and LOGIN0 was written; the rest of the
            // handshake runs on the reader worker: the LOGIN1 challenge gets LOGIN2, a ' - OK'
            // line gets INFO?, and the INFO:END line sets Connected and raises
            // ConnectionStablished.
            errorMessage = "";
            _isConnecting = true;
            _connectionMode = ConnMode.IP;
            addressIP = ip;
            _portIP = port;

            // A previous client is closed and its reader cancelled first, since the static objects
            // are shared.
            if (tcpClient != null)
            {
                if (tcpBakgroundWorker != null)
                    tcpBakgroundWorker.CancelAsync();
                tcpClient.Close();
                tcpClient = null;
            }

            Exception exc = null;

            try
            {
                // The worker starts before the socket exists; until ConnectStreams sets the reader
                // it only sleeps in one-second steps.
                tcpBakgroundWorker = new BackgroundWorker();
                tcpBakgroundWorker.DoWork += new DoWorkEventHandler(BackgroundWorker_TCP_DoWork);
                tcpBakgroundWorker.WorkerSupportsCancellation = true;
                tcpBakgroundWorker.WorkerReportsProgress = true;
                tcpBakgroundWorker.RunWorkerAsync();

                tcpClient = new TcpClient();
                var result = tcpClient.BeginConnect(addressIP, _portIP, null, null);
                // Two-second connect limit; on timeout Disconnect resets the flags and shared
                // objects and NO_RESPONSE is returned.
                var success = result.AsyncWaitHandle.WaitOne(TimeSpan.FromSeconds(2));
                if (!success)
                {
                    Disconnect();
                    return ConnectionError.NO_RESPONSE;
                }

                tcpClient.EndConnect(result);
                // NoDelay sends short command lines without Nagle batching, so each command leaves
                // at once.
                tcpClient.NoDelay = true;
                tcpClient.Client.DontFragment = true;
                ConnectStreams(tcpClient.GetStream());
                loginObj = new IboxLogin(pwd);
                // The device's LOGIN1 reply is handled by ManageConnectingMessages because
                // _isConnecting was set above.
                SendString("LOGIN0=admin;" + loginObj.getLOGIN0(), false);
            }
            catch (Exception e)
            {
                exc = e;
            }
            if (exc != null)
            {
                Disconnect();
                // The caller gets the stack trace, not the exception message, as text.
                errorMessage = exc.StackTrace;
                return ConnectionError.UNKNOWN;
            }
            return ConnectionError.OK;
        }

        /// <summary>
        /// Connect with a serial port and send the INFO? command
        /// </summary>
        /// <param name="serialListenerPort"></param>
        public ConnectionError ConnectSerial(string serialListenerPort, out string errorMessage)
        {
            // Clears any partial line left from an earlier port.
            serialBuffer = "";
            errorMessage = "";

            // Returns after INFO? is written; the device's INFO reply arrives through
            // ReceiveCallbackSerial, and its INFO:END line sets Connected, raises
            // ConnectionStablished and starts the serial monitor and keep-alive.
            _connectionMode = ConnMode.USB;
            _isConnecting = true;
            portSerial = serialListenerPort;

            bool namefound = false;
            Exception exc = null;

            try
            {
                // The name must match one of the port names kept by ManageSerialPorts.
                foreach (string s in DiscoverSerialPorts())
                {
                    if (s == portSerial)
                    {
                        namefound = true;
                    }
                }


                // An unknown name returns UNKNOWN with an empty errorMessage and no port opened.
                if (namefound)
                {
                    // Disposes a port from an earlier connect or query before opening the new one,
                    // so the same name can be reopened.
                    serialListener?.Dispose();
                    serialListener = new SerialPort(portSerial)
                    {
                        RtsEnable = serialPinsEnabled,
                        DtrEnable = serialPinsEnabled,
                        BaudRate = BaudRate,
                        Parity = Parity.None,
                        StopBits = StopBits.One,
                        DataBits = 8
                    };

                    serialListener.Open();
                    serialListener.NewLine = "\r\n";
                    // Reads time out after 500 ms and writes after 3 s; a write that cannot finish
                    // throws into SendString's handler, which logs it.
                    serialListener.ReadTimeout = 500;
                    serialListener.WriteTimeout = 3000;

                    // The handler is attached after Open; data arriving in between stays in the
                    // driver buffer and is read with the next event.
                    serialListener.DataReceived += new SerialDataReceivedEventHandler(ReceiveCallbackSerial);
                    WatchSerialPort(serialListener);

                    // Short pause after opening before the first command; the leading CRLF ends
                    // any partial line the device may be holding.
                    Thread.Sleep(100);
                    SendString("\r\nINFO?", false);
                }
                else
                {
                    _isConnecting = false;
                    return ConnectionError.UNKNOWN;
                }
            }
            catch (UnauthorizedAccessException)
            {
                return ConnectionError.UNAUTOHORIZED;
            }
            catch (IOException e)
            {
                _isConnecting = false;
                exc = e;
            }
            catch (Exception e)
            {
                exc = e;
            }
            if (exc != null)
            {
                errorMessage = exc.StackTrace;
                return ConnectionError.UNKNOWN;
            }
            return ConnectionError.OK;
        }

        /// <summary>
        /// Close all connections on exit.
        /// </summary>
        public void Disconnect()
        {
            // Set first so both monitor loops stop at their next check.
            _stopMonitor = true;

            try
            {
                // DisableFlags clears _isConnected, which also ends the keep-alive loop; it resets
                // _stopKeepAlive, which is set again just below before the Join.
                DisableFlags();

                if (_connectionMode == ConnMode.USB)
                {
                    if (serialListener != null)
                    {
                        if (serialListener.IsOpen)
                        {
                            // Pending buffers are dropped before disposing so queued output is not
                            // written to a departing link.
                            serialListener.DiscardOutBuffer();
                            serialListener.DiscardInBuffer();
                        }
                        serialListener.Dispose();
                    }
                }
                _stopKeepAlive = true;
                if (threadKeepAliveMonitor != null)
                {
                    // Join can wait up to one 1.6 s sleep of the keep-alive loop.
                    threadKeepAliveMonitor.Join();
                }

                // TCP objects are closed in both modes because they are static and may remain from
                // another connection.
                CloseTCPConnectionObjects();
            }
            catch (Exception e)
            {
                LogThisException(e);
            }
        }

        private void CloseTCPConnectionObjects()
        {
            // Encryption and the first-message check are reset so the next login starts in
            // plaintext.
            _supportsEncryption = false;
            _waitingFirstMessage = false;
            if (tcpClient != null)
                tcpClient.Close();
            if (tcpStreamReader != null)
            {
                tcpStreamReader.Close();
                tcpStreamReader.Dispose();
            }

            if (telnetwriter != null)
            {
                telnetwriter.Close();
                telnetwriter.Dispose();
            }
            if (telnetstream != null)
            {
                telnetstream.Close();
                telnetstream.Dispose();
            }
            if (tcpBakgroundWorker != null)
            {
                tcpBakgroundWorker.CancelAsync();
                // Waits only 10 ms, once; a worker still blocked in a read sees
                // CancellationPending after that read ends or times out.
                if (tcpBakgroundWorker.IsBusy)
                    Thread.Sleep(10);
                tcpBakgroundWorker.Dispose();
            }
        }

        /// <summary>
        /// Returns every state flag to idle, including the static CancelTransmission; Connected
        /// becomes false but no event is raised.
        /// </summary>
        private void DisableFlags()
        {
            _isConnected = false;
            _isConnecting = false;
            IsWaitingInfo = false;
            _isTelnetReading = false;
            _isWaitingAppInfo = false;
            _isDiscovering = false;

            _isWaitingAdminKey = false;
            _isWaitingAdminOK = false;
            _isSendingData = false;
            _isReceivingData = false;
            _isReadyToReceiveData = false;
            _isValidReceiveProject = false;
            _isTelnetReading = false;
            _isReadyToSendData = false;
            _isRestarting = false;
            _isAdminMode = false;
            _isBLMode = false;
            _stopKeepAlive = false;
            _gettingStartUpLogs = false;
            _isReconnected = false;
            _isReconnecting = false;
            CancelTransmission = false;
            _isWaitingResetOk = false;
        }

        /// <summary>
        /// Opens a port and writes INFO? to see whether a device answers; true means only that the
        /// query was written. Any reply is routed by ReceiveCallbackSerial and reaches subscribers
        /// through NewCommMessage, and the port stays open until the next connect, query or
        /// Disconnect.
        /// </summary>
        public bool GetComPortInformation(string comPort, out COMPortError errorMessage)
        {
            bool discoverInitiated = false;

            errorMessage = COMPortError.NO_ERROR;
            serialBuffer = "";
            _connectionMode = ConnMode.USB;
            _isDiscovering = true;
            // A port an earlier query or an unanswered connect left open is closed first.
            serialListener?.Dispose();
            // ReadTimeout -1 makes reads wait indefinitely.
            serialListener = new SerialPort(comPort, BaudRate, Parity.None, 8, StopBits.One)
            {
                NewLine = "\r\n",
                ReadTimeout = -1,
            };

            serialListener.DataReceived += new SerialDataReceivedEventHandler(ReceiveCallbackSerial);
            try
            {
                serialListener.RtsEnable = serialPinsEnabled;
                serialListener.DtrEnable = serialPinsEnabled;
                serialListener.Open();
                WatchSerialPort(serialListener);
                serialListener.WriteTimeout = 3000;
                SendString("\r\nINFO?", false);
                discoverInitiated = true;
            }
            catch (UnauthorizedAccessException)
            {
                errorMessage = COMPortError.USED;
            }
            catch (Exception e)
            {
                // Port-not-found is told apart from other failures only by the exception text.
                if (e.Message != null && e.Message.Contains("does not exist"))
                {
                    errorMessage = COMPortError.NOT_EXIST;
                }
                else
                {
                    errorMessage = COMPortError.UNKNOWN;
                }
            }

            return discoverInitiated;
        }


        /// <summary>
        ///     Check if the selected port is in BL Mode.
        /// </summary>
        /// <param name="port">Serial port name to check</param>
        private void CheckBLMode(string port)
        {
            // Polls every 100 ms while the device reports BL mode, at most 500 times (about 50 s),
            // then waits 100 ms more; it returns the same way whether or not BL mode ended.
            int time = 0;
            int timeout = 500; //in 100's of milliseconds
            while (Win32DeviceMgmt.IsInBLMode(port) && time < timeout)
            {
                Thread.Sleep(100);
                time++;
            }
            Thread.Sleep(100);
        }

        /// <summary>
        ///     Reconnect with a serial port after reset.
        /// </summary>
        /// <param name="port">Serial port name to reconnect</param>
        /// <param name="CheckBLMode">CheckBLMode check before reconnecting (default: true)</param>
        /// <returns><c>true</c>, if reconnect was successfully, <c>false</c> otherwise.</returns>
        public bool Reconnect(string port, bool checkBLMode = false)
        {
            // Only serial links reconnect; an IP link returns false at once.
            if (ConnectionMode == ConnMode.IP)
            {
                return false;
            }

            if (_isConnected)
            {
                Disconnect();
            }

            _isReconnecting = true;
            _isReconnected = false;

            if (checkBLMode)
            {
                CheckBLMode(port);
            }

            int time = 0;
            int timeout = 500; //in 100's of milliseconds

            // Waits up to 50 s (500 × 100 ms) for the port to appear again, as when the device
            // resets and re-enumerates.
            while (!Win32DeviceMgmt.IsConnected(port, true) && time < timeout) 
            {
                Thread.Sleep(100);
                time++;
            }

            if (Win32DeviceMgmt.IsConnected(port, true))
            {

                try
                {
                    serialListener = new SerialPort(port)
                    {
                        RtsEnable = serialPinsEnabled,
                        DtrEnable = serialPinsEnabled,
                        BaudRate = BaudRate,
                        Parity = Parity.None,
                        StopBits = StopBits.One,
                        DataBits = 8
                    };

                    serialListener.Open();
                    serialListener.NewLine = "\r\n";
                    serialListener.ReadTimeout = 500;
                    serialListener.WriteTimeout = 3000;

                    serialListener.DataReceived += new SerialDataReceivedEventHandler(ReceiveCallbackSerial);
                    WatchSerialPort(serialListener);

                    if (serialListener != null && serialListener.IsOpen)
                    {
                        Thread.Sleep(200);
                        // INFO? is written directly on the port and resent every 200 ms, up to 25
                        // times (about 5 s), until ManageReconnectingMessages sees INFO:END,
                        // clears _isReconnecting and sets _isReconnected.
                        serialListener.Write("INFO?\r\n");

                        int tout = 0;

                        while (_isReconnecting && tout < 25)
                        {
                            Thread.Sleep(200);
                            tout++;

                            if (!_isReconnected)
                                serialListener.Write("INFO?\r\n");
                        }

                        // True only when that reply came in time.
                        return _isReconnected;
                    }
                    else
                    {
                        _isReconnecting = false;
                        _isReconnected = false;
                        return false;
                    }
                }
                catch (Exception)
                {
                    SessionLog.WriteMessage("Error reconnecting");
                    _isReconnecting = false;
                    _isReconnected = false;
                    return false;
                }
            }
            else
            {
                _isReconnecting = false;
                _isReconnected = false;
                return false;
            }
        }

        /// <summary>
        /// Discover devices on the network.
        /// </summary>
        /// <returns><c>true</c>, if discover was successfully, <c>false</c> otherwise.</returns>
        public bool Discover(string port)
        {
            // Replies are handled by ReceiveCallbackUDP, which forwards them through
            // NewCommMessage while _isDiscovering is set; the return value only says the queries
            // were sent.
            _isDiscovering = true;
            bool discoverInitiated = false;

            Exception exc = null;
            try
            {
                if (udpListener != null)
                {
                    // Closing the old listener makes its pending callback mismatch udpListener and
                    // return early.
                    udpListener.Close();
                }
                Thread.Sleep(10);
                // Port 0 lets the OS pick a free local port; the device replies to it.
                udpListener = new UdpClient(0);
                udpListener.Client.SetSocketOption(SocketOptionLevel.IP, SocketOptionName.MulticastInterface, false);
                udpListener.BeginReceive(new AsyncCallback(ReceiveCallbackUDP), udpListener);

                Exception transmitterException = null;
                // The SELROTOR_DISCOVER_ADDRESS setting (e.g. 127.0.0.1, a gateway on this machine)
                // replaces every broadcast below: only that address is asked.
                string discoverAddress = Environment.GetEnvironmentVariable("SELROTOR_DISCOVER_ADDRESS");
                var networkInterfaces = NetworkInterface.GetAllNetworkInterfaces().Where(o => o.OperationalStatus == OperationalStatus.Up && string.IsNullOrEmpty(discoverAddress));
                foreach (NetworkInterface networkInterface in networkInterfaces)
                {
                    // Only IPv4 addresses that have a mask are used, each giving one directed
                    // broadcast.
                    List<UnicastIPAddressInformation> unicastAddresses = null; 
                    try
                    {
                        IPInterfaceProperties properties = networkInterface.GetIPProperties();
                        unicastAddresses = new List<UnicastIPAddressInformation>();
                        properties.UnicastAddresses
                            .Where(o => o.Address != null && o.IPv4Mask != null && o.Address.AddressFamily == AddressFamily.InterNetwork)
                            .ToList()
                            .ForEach(o => { unicastAddresses.Add(o); });
                    } catch (Exception e)
                    {
                        SessionLog.WriteMessage($"Exception on Discover{e.Message}");
                    }
                    if (unicastAddresses != null)
                    {
                        foreach (UnicastIPAddressInformation ip in unicastAddresses)
                        {
                            IPAddress IpAddress = ip.Address;
                            IPAddress mask = ip.IPv4Mask;

                            byte[] byteIpMask = new byte[4];
                            byte[] byteIpRange = new byte[4];

                            try
                            {
                                for (int i = 0; i < 4; i++)
                                {
                                    byteIpMask[i] = (byte)~mask.GetAddressBytes().ElementAt(i);
                                    byteIpRange[i] = (byte)(IpAddress.GetAddressBytes().ElementAt(i) | byteIpMask[i]);
                                }

                                // Each subnet is queried on UDP port 23.
                                IPEndPoint remote = new IPEndPoint(new IPAddress(byteIpRange), 23);
                                byte[] message = Encoding.ASCII.GetBytes("INFO?");
                                udpListener.Send(message, message.Length, remote);
                                SessionLog.WriteMessage($"Sending broadcast INFO? to ip : {remote.ToString()}");
                            }
                            catch (Exception tException)
                            {
                                // Only the last failure on each interface is kept, and it is
                                // logged after that interface's address loop.
                                transmitterException = tException;
                            }

                        }
                    }
                    if(transmitterException != null)
                    {
                        if (string.IsNullOrEmpty(transmitterException.Source))
                        {
                            transmitterException.Source = "SelroTor.Discover";
                        }
                        LogThisException(transmitterException);
                    }
                }

                byte[] bMessage = Encoding.ASCII.GetBytes("INFO?");
                string broadcastAddress = string.IsNullOrEmpty(discoverAddress) ? "255.255.255.255" : discoverAddress;
                // A limited broadcast, or the configured address, is sent in addition to any
                // per-subnet queries.
                udpListener.Send(bMessage, bMessage.Length, broadcastAddress, 23);
                SessionLog.WriteMessage($"Sending broadcast INFO? to ip : {broadcastAddress}");

                discoverInitiated = true;
            }
            catch (Exception e)
            {
                exc = e;
            }

            if (exc != null)
            {
                if (string.IsNullOrEmpty(exc.Source))
                {
                    exc.Source = "SelroTor.Discover";
                }
                LogThisException(exc);
                // On failure the listener is closed, so no replies are processed until Discover
                // runs again.
                if (udpListener != null)
                {
                    udpListener.Close();
                }
            }

            return discoverInitiated;
        }


        public void CancelFWTransmission()
        {
            // Ends a firmware or certificate send by aborting its thread; no message is sent to
            // the device here.
            if (threadSendingFirm != null && threadSendingFirm.IsAlive)
                threadSendingFirm.Abort();
        }

        /// <summary>
        /// Stop searching devices on the network
        /// </summary>
        public void StopDiscover()
        {
            // Clearing the flag first makes any callback still running drop its result.
            _isDiscovering = false;
            if (udpListener != null)
            {
                udpListener.Close();
            }
        }

        /// <summary>
        /// Check for available serial ports
        /// </summary>
        /// <returns>The serial ports.</returns>
        public static string[] DiscoverSerialPorts(bool showLog = false)
        {
            // Takes the OS port list and normalizes it through ManageSerialPorts; ConnectSerial
            // accepts only names in this result.
            return ManageSerialPorts(Win32DeviceMgmt.GetAllCOMPortsName(), showLog);
        }

        /// <summary>
        /// Normalizes a list of serial port names to distinct COMn names, and keeps the device
        /// names Mono gives serial ports (/dev/ttyS0, /dev/ttyUSB0 ...) as they are
        /// </summary>
        /// <returns>The serial ports.</returns>
        public static string[] ManageSerialPorts(string[] ports, bool showLog)
        {
            // Example: {"COM3", "COM3 (USB)", "COM12x", "LPT1", "", "/dev/ttyUSB0"} gives {"COM3",
            // "COM12", "/dev/ttyUSB0"}. Other names leave an empty slot that the filter removes,
            // and a bare "COM" with no digits stays "COM".
            string[] portsOK = null;

            if (ports == null)
            {
                SessionLog.WriteMessage("DiscoverSerialPorts ports is nothing");
                return new string[0];
            }

            // Sized like the input; index advances once per non-empty name, so it never passes the
            // end.
            string[] portsFound1 = new string[ports.Length];

            int index = 0;
            foreach (var port in ports)
            {
                if (string.IsNullOrEmpty(port))
                {
                    if (showLog)
                        SessionLog.WriteMessage($"COM port empty");
                    
                    continue;
                }

                if (showLog)
                    SessionLog.WriteMessage($"Serial Port found: {port}");

                if (port.StartsWith("COM"))
                {
                    string baseName = port.Substring(3);
                    // Keeps only the digits right after COM.
                    baseName = new string(baseName.TakeWhile(c => char.IsDigit(c)).ToArray());
                    portsFound1[index] = $"COM{baseName}";
                }
                else if (port.StartsWith("/dev/tty"))
                {
                    portsFound1[index] = port;
                }
                index++;

            }

            // Drops the empty slots, then removes repeats, keeping the order of first appearance.
            portsOK = portsFound1.Where(x => !string.IsNullOrEmpty(x)).ToArray().Distinct().ToArray();

            return portsOK;
        }

        /// <summary>
        /// Sends a string to JalvirixBox.
        /// </summary>
        /// <param name="data">String to send</param>
        /// <param name="showConsole">True: show the senf message on V6 console.</param>
        public void SendString(string data, bool showConsole = false)
        {
            // Every command gets CRLF; the byte form is used only on the encrypted path.
            byte[] sendData = Encoding.ASCII.GetBytes(data + "\r\n");

            // Nothing is sent while XMODEM owns the link; the command is dropped, not queued.
            if (!IsTransfering())
            {
                if (showConsole && ShowConsole != null)
                    ShowConsole(data, new EventArgs());
                try
                {
                    if (data.ToUpper() == "RESET!")
                    {
                        // From now on ProcessMessageReceived sends every line to
                        // ManageResetMessage until one contains OK.
                        _isWaitingResetOk = true;
                    }

                    if (_connectionMode == ConnMode.IP)
                    {
                        // Without encryption the line goes through the writer; with it, the
                        // CRLF-terminated bytes are encrypted by loginObj and written straight to
                        // the network stream.
                        if (!_supportsEncryption)
                        {
                            if (telnetwriter.BaseStream != null)
                            {
                                telnetwriter.WriteLine(data + "\r\n");
                                telnetwriter.Flush();
                            }
                            else Disconnect();
                        }
                        else
                        {
                            //Encrypts the message and sends it.
                            sendData = loginObj.encryptTx(sendData);
                            //Sends
                            telnetstream.Write(sendData, 0, sendData.Length);
                        }
                    }
                    else
                    { 
                        // A null port drops the command without logging.
                        if (serialListener != null)
                            serialListener.Write(data + "\r\n");
                    }
                }
                catch (ObjectDisposedException)
                {

                }
                catch (Exception ex)
                {
                    LogThisException(ex);
                }
            }
        }
        public void SendProjectFile(byte[] zipBytes, string fileName, string comments, int length = -1)
        {
            // Runs on its own high-priority thread; the outcome arrives as ProjectSentOK or
            // ProjectSentNOK.
            Thread ExecuteSendPROJ = new Thread(delegate () { SendPROJ(zipBytes, fileName, comments, length); });
            ExecuteSendPROJ.Priority = ThreadPriority.Highest;
            ExecuteSendPROJ.Start();
        }
        public void SendCompleteFile(byte[] bytes, string fileName, string comments, int zipLength)
        {
            // Kept in threadSendingComplete so ForceStopTransfering can abort it; the outcome
            // arrives as CompleteSentOK or CompleteSentNOK.
            threadSendingComplete = new Thread(delegate () { this.SendComplete(bytes, fileName, comments, zipLength); });
            threadSendingComplete.Start();
        }
        public void SendIsIrFile(byte[] bytes, bool is4thGen)
        {
            threadSendingComplete = new Thread(delegate () { this.SendIsIrConfig(bytes, is4thGen); });
            threadSendingComplete.Start();
        }
        public void SendFWFile(byte[] bytes, bool isirGw = false)
        {
            // Kept in threadSendingFirm so CancelFWTransmission, StopFWTransmission and
            // ForceStopTransfering can abort it.
            threadSendingFirm = new Thread(delegate () { this.SendFW(bytes, isirGw); });
            threadSendingFirm.Start();
        }

        public void SendCertFile(byte[] bytes)
        {
            threadSendingFirm = new Thread(delegate () { this.SendCert(bytes); });
            threadSendingFirm.Start();
        }

        public void SetTime(string timeSetting, bool sendComplete, bool showMessage = true)
        {
            // The result comes back through TimeSent or TimeSentAndCompleteSent, depending on
            // sendComplete.
            threadSendingTime = new Thread(delegate () { this.SendTime(timeSetting, sendComplete, showMessage); });
            threadSendingTime.Start();
        }

        public void SetResetConsumption(string resetString)
        {
            threadSendingResetConsumption = new Thread(delegate () { this.SendResetConsumption(resetString); });
            threadSendingResetConsumption.Start();
        }

        /// <summary>
        /// Static, so it closes and clears the listener shared by all instances.
        /// </summary>
        private static void CloseListener()
        {
            if (udpListener != null)
            {
                udpListener.Close();
                udpListener = null;
            }
        }

        /// <summary>
        /// receive the UDP messages from Discover. Once a message is received, send an event (V6) with the received message
        /// </summary>
        /// <param name="res">Res.</param>
        public void ReceiveCallbackUDP(IAsyncResult res)
        {
            // Ignored when discovery stopped, the listener was replaced or closed, or nobody
            // listens; a late callback from a closed listener lands here and returns.
            if (udpListener == null || res.AsyncState != udpListener || !_isDiscovering || NewCommMessage == null)
                return;

            EventArgs e = new EventArgs();
            EventHandler handler = null;

            if (NewCommMessage != null)
            {
                handler = NewCommMessage;
            }

            byte[] received = null;
            string receiveString = "";
            bool hasError = false;

            IPEndPoint ip = null;
            try
            {
                // The endpoint is only a holder; EndReceive overwrites it with the sender's
                // address.
                ip = new IPEndPoint(IPAddress.Any, 8000);
                if (udpListener.Client != null)
                {
                    received = udpListener.EndReceive(res, ref ip);
                    receiveString = Encoding.UTF8.GetString(received);
                }
            }
            catch (Exception Ex)
            {
                LogThisException(Ex);
                hasError = true;
            }

            if (!hasError)
            {
                if (!string.IsNullOrEmpty(receiveString))
                {
                    //Setting _isConnected to true when DISCOVER receives JalvirixBox message
                    if (receiveString.StartsWith("JalvirixBox") && _isConnecting)
                    {
                        // A device banner reply while connecting counts as connected and
                        // re-enables monitoring.
                        _stopMonitor = false;
                        _isConnected = true;
                        _isConnecting = false;
                    }
                    try
                    {
                        // Our own INFO? broadcast can come back to this socket; it is not
                        // forwarded.
                        if (receiveString != "INFO?")
                        {
                            if (handler != null)
                            {
                                handler(receiveString, e);
                            }
                        }
                        // Re-arms the receive for the next reply; this happens only after a
                        // non-empty datagram.
                        udpListener.BeginReceive(new AsyncCallback(ReceiveCallbackUDP), udpListener);
                    }
                    catch (Exception ex)
                    {
                        LogThisException(ex);
                        hasError = true;
                    }
                }
            }
            if (hasError)
            {
                // An error on the current listener closes it, and discovery needs a new Discover call.
                Thread.Sleep(100);
                if (res.AsyncState == udpListener)
                    CloseListener();

            }
        }



        /// <summary>
        /// Sets the Datareceived event in SerialPort
        /// </summary>
        /// <param name="sender">SerialPort Object</param>
        /// <param name="e">Event Args</param>
        public void ReceiveCallbackSerial(object sender, SerialDataReceivedEventArgs e)
        {
            try
            {
                SerialPort sp = (SerialPort)sender;

                if (!sp.IsOpen)
                {
                    return;
                }

                // While XMODEM runs, bytes are left in the port for it to read.
                if (!IsTransfering())
                {
                    string inputString = sp.ReadExisting();

                    if (string.IsNullOrEmpty(serialBuffer))
                        serialBuffer = "";

                    serialBuffer += inputString.ToString();

                    if (serialBuffer.Contains("\r\n"))
                    {
                        // Example: buffer "A\r\nB\r\nC" splits into A, B, C; C is kept in
                        // serialBuffer and A and B are dispatched. When the buffer ends with CRLF
                        // the last piece is empty, serialBuffer becomes null, and the next call
                        // turns it back into an empty string.
                        string[] splittedMessages = serialBuffer.Split(new string[] { "\r\n" }, StringSplitOptions.None);

                        if (splittedMessages.Last() != "")
                        {
                            int numberOfSplittedMessages = splittedMessages.Count();
                            serialBuffer = splittedMessages.ElementAt(numberOfSplittedMessages - 1);
                            splittedMessages[numberOfSplittedMessages - 1] = null;
                        }
                        else
                        {
                            serialBuffer = null;
                        }

                        foreach (string message in splittedMessages)
                        {
                            // Each complete line takes the same path as TCP lines.
                            if (!string.IsNullOrEmpty(message))
                                ReceiveCallbackTCP(message);
                        }
                    }
                }
            }
            catch (Exception Ex)
            {
                LogThisException(Ex);
            }
        }

        /// <summary>
        /// Mono's SerialPort never raises DataReceived: there a thread hands what the port
        /// received to ReceiveCallbackSerial, as the event does, until the port closes.
        /// </summary>
        private void WatchSerialPort(SerialPort port)
        {
            // On other runtimes the DataReceived event does this work, so no thread is started.
            if (Type.GetType("Mono.Runtime") == null)
                return;
            new Thread(() =>
            {
                try
                {
                    while (port.IsOpen)
                    {
                        // Polls every 20 ms; ReceiveCallbackSerial does not read its event args,
                        // so passing null is enough.
                        if (port.BytesToRead > 0)
                            ReceiveCallbackSerial(port, null);
                        Thread.Sleep(20);
                    }
                }
                catch (Exception)
                {
                    // The port was closed or disposed meanwhile.
                }
            }) { IsBackground = true, Name = "serial receive" }.Start();
        }

        public bool IsSerialPortConnected()
        {

            try
            {
                // Sleeps 100 ms first; a null or disposed port lands in the catch and counts as
                // disconnected.
                System.Threading.Thread.Sleep(100);

                bool serialPortIsOpened = serialListener.IsOpen;

                if (serialPortIsOpened)
                {
                    return true;
                }
                else
                {
                    SessionLog.WriteMessage("There has been a physical disconnection of the cable... (" + portSerial + ")");
                    return false;
                }
            }
            catch (Exception)
            {
                SessionLog.WriteMessage("There has been a physical disconnection of the cable... (" + portSerial + ")");
                return false;
            }
        }

        /// <summary>
        /// Common entry for lines from TCP and serial; an exception from any handler is logged
        /// here, and the remaining steps for that line are skipped.
        /// </summary>
        public void ReceiveCallbackTCP(string message)
        {
            try
            {
                if (!string.IsNullOrEmpty(message))
                {
                    ProcessMessageReceived(message);
                }
            }
            catch (Exception e)
            {
                LogThisException(e);
            }
        }

        /// <summary>
        /// Routing order: a pending reset takes every line; otherwise a reconnect takes it;
        /// otherwise the connecting, transfer, admin and app-info handlers run in that order and
        /// the line is passed up last, so flags are already set when subscribers see it.
        /// </summary>
        private void ProcessMessageReceived(string message)
        {

            //Manage reset messages
            if (_isWaitingResetOk)
            {
                // While a reset is pending, lines go up first and only ManageResetMessage sees
                // them afterwards; handshake, transfer, admin and app-info handling is skipped.
                processMutex.WaitOne();
                try
                {
                    NewCommMessage?.Invoke(message, new EventArgs());
                }
                finally
                {
                    processMutex.ReleaseMutex();
                }
                ManageResetMessage(message);
            }
            //Manage reconnecting messages
            else if (_isReconnecting)
                ManageReconnectingMessages(message);
            else
            {
                //Manage connecting messages
                if (_isConnecting)
                    ManageConnectingMessages(message);

                //Manage send and receive messages
                ManageSendReceiveMessages(message);

                //Manage admin messages
                ManageAdminMessages(message);

                //Manage compatibility checking messages
                ManageCompatibilityMessages(message);

                //Pass the message to the upper layer
                processMutex.WaitOne();
                try
                {
                    NewCommMessage?.Invoke(message, new EventArgs());
                }
                finally
                {
                    processMutex.ReleaseMutex();
                }
            }
        }

        private bool ManageReconnectingMessages(string message)
        {
            if (message.Contains(CONNECT_STRING))
            {
                //Wait for the device to be ready to follow the reconnection procces
                Thread.Sleep(100);
                EventHandler handler = ReconnectionStablished;

                // Same end state as a fresh connect, plus _isReconnected for Reconnect's polling
                // loop.
                _stopMonitor = false;
                _isConnected = true;
                _isConnecting = false;
                _isReconnecting = false;
                _isReconnected = true;

                if (handler != null)
                    handler(null, new EventArgs());

                //Start sponsor and port monitor
                if (threadSerialMonitor == null || (threadSerialMonitor.ThreadState != ThreadState.Background && threadSerialMonitor.ThreadState != ThreadState.WaitSleepJoin))
                {
                    // A new monitor starts unless the previous one reports exactly Background or
                    // WaitSleepJoin; one sleeping in its 50 ms wait reports WaitSleepJoin.
                    threadSerialMonitor = new Thread(MonitorSerialClient);
                    threadSerialMonitor.Start();
                }
                // Restarts the keep-alive, first waiting for any previous keep-alive thread to
                // finish.
                StartKeepAlive();
                return true;
            }
            return false;
        }

        private void ManageConnectingMessages(string message)
        {
            // Records BL mode from the device's INFO status line.
            if (message.Contains("INFO:STATUS:BL"))
                _isBLMode = true;

            // A refusal while connecting clears the flags and raises ConnectionRefused with the
            // line as sender.
            if (message.Contains("Client disconnected"))
            {
                if (_isConnecting)
                {
                    IsWaitingInfo = false;
                    _stopMonitor = false;
                    _isConnected = false;
                    _isConnecting = false;
                    ConnectionRefused(message, new EventArgs());
                }
            }
            //Answer to the LOGIN challenge
            if (message.Contains("LOGIN1"))
            {
                // The challenge is the text after 'LOGIN1=', which assumes the line starts with
                // it; a negative result leaves the login unanswered.
                if (loginObj.processLOGIN1(message.Substring("LOGIN1=".Length)) >= 0)
                {
                    string loginString = loginObj.getLOGIN2(true);
                    _supportsEncryption = false;
                    // Sent in plaintext; the first bytes received after it tell the TCP reader
                    // whether the device will use encryption.
                    _waitingFirstMessage = true;
                    SendString("LOGIN2=" + loginString, false);
                }
            }
            //Send the INFO? when the login is ok
            else if ((message.Contains(" - OK")) && (_connectionMode == ConnMode.IP))
            {
                // Serial links skip this step because ConnectSerial already sent INFO?.
                SendString("INFO?", false);
            }
            //this indicates the device is ready and the information has been sent
            else if (message.Contains(CONNECT_STRING))
            {
                // Short pause before the flags change and the event is raised.
                Thread.Sleep(100);
                EventHandler handler = ConnectionStablished;

                _stopMonitor = false;
                _isConnected = true;
                _isConnecting = false;


                if (handler != null)
                    handler(null, new EventArgs());

                //Start sponsor and port monitor
                switch (_connectionMode)
                {
                    case ConnMode.USB:
                        if (threadSerialMonitor == null || (threadSerialMonitor.ThreadState != ThreadState.Background && threadSerialMonitor.ThreadState != ThreadState.WaitSleepJoin))
                        {
                            threadSerialMonitor = new Thread(MonitorSerialClient);
                            threadSerialMonitor.Start();
                        }
                        break;
                    case ConnMode.IP:
                        // The TCP monitor is a background thread so it does not keep the process
                        // alive; a new one starts on every connect.
                        threadTcpMonitor = new Thread(MonitorTCPClient);
                        threadTcpMonitor.IsBackground = true;
                        threadTcpMonitor.Start();
                        break;
                }

                StartKeepAlive();
            }
        }

        private void ManageResetMessage(string message)
        {
            if (message.Contains("OK"))
            {
                // Any line containing OK ends the reset wait; ResetDevice gets the line as sender.
                _isWaitingResetOk = false;
                ResetDevice?.Invoke(message, new EventArgs());
            }
        }

        private void ManageSendReceiveMessages(string message)
        {
            //Firmware file ready received
            if (message.Contains("FWFILE:READY"))
            {
                SessionLog.WriteMessage("FWFILE:READY received");
                // StartSendProcess polls this flag to learn the device will accept the file.
                _isReadyToSendData = true;
            }
            //Firmware file ready received
            else if (message.Contains("SENDFILE:READY"))
            {
                SessionLog.WriteMessage("FWFILE:READY received");
                _isReadyToSendData = true;
            }
            //Cert file ready received
            else if (message.Contains("CALISTFILE:READY"))
            {
                SessionLog.WriteMessage("CALISTFILE:READY received");
                _isReadyToSendData = true;
            }
            //CFG file ready received
            else if (message.Contains("CFGFILE:READY") || message.Contains("PROJFILE:READY") || message.Contains("CMPLTFILE:READY"))
            {
                SessionLog.WriteMessage("READY message received: " + message);
                _isReadyToSendData = true;
            }
            //RECVPROJ, RECVCFG, RECVCMPLT
            else if (message.Contains("RECVPROJ:READY") || message.Contains("RECVCMPLT:READY") || message.Contains("RECVCFG:READY"))
            {

                // Skips ":READY" and one more character, the separator before the size. Example:
                // "RECVPROJ:READY:2500" yields "2500". A non-numeric remainder throws before
                // _isReadyToReceiveData is set. ReceiveCallbackTCP then logs it, and the admin,
                // compatibility and upper-layer steps are skipped for that message. The size is
                // set first: the receiving thread takes it as soon as it sees the flag.
                int index = message.IndexOf(":READY") + ":READY".Length + 1;
                string totalBytesString = message.Substring(index);

                totalReceptionBytes = Convert.ToInt32(totalBytesString);
                _isReadyToReceiveData = true;
            }
            else if (message.Contains("RECVPROJ:INVALID") || message.Contains("RECVCMPLT:INVALID") || message.Contains("RECVCFG:INVALID"))
            {
                // ReceiveDataFromDevice then reports INVALID_PROJECT once its READY wait runs out.
                _isValidReceiveProject = false;
            }
            else if (_checkingState == FileValidation.WAITING)
            {
                //CFGFILE received
                if (message.Contains("CFGFILE:OK") || message.Contains("CMPLTFILE:OK") || message.Contains("PROJFILE:OK"))
                    _checkingState = FileValidation.OK;

                // These replies count only while a transfer thread waits with _checkingState at
                // WAITING; at other times they are only passed up. The checks run in sequence, so
                // if one line matched both an OK and an ERROR text, the later check decides.
                if (message.Contains("CONFIGFILE:OK") || message.Contains("RCFUPDATE:OK") || message.Contains("CONFIGFILE:CFG_SAVED"))
                {
                    _checkingState = FileValidation.OK;
                }
                else if (message.Contains("RCFUPDATE:NOK") || message.Contains("CONFIGFILE:NOK"))
                {
                    _checkingState = FileValidation.ERROR;
                }

                if (message.Contains("CFGFILE:ERR") || message.Contains("CMPLTFILE:ERR") || message.Contains("PROJFILE:ERR"))
                {
                    _checkingState = FileValidation.ERROR;
                }

                //FWFILE received
                if (message.Contains("FWFILE:OK"))
                    _checkingState = FileValidation.OK;
                else if (message.Contains("XMODEM:OK"))
                    _checkingState = FileValidation.OK;

                if (message.Contains("FWFILE:ERR"))
                    _checkingState = FileValidation.ERROR;

                //CALISTFILE received
                if (message.Contains("CALISTFILE:OK"))
                    _checkingState = FileValidation.OK;
                else if (message.Contains("CALISTFILE:ERR"))
                    _checkingState = FileValidation.ERROR;

                // Completion lines for the RECV* receive path.
                if (message.Contains("RECVPROJ:OK") || message.Contains("RECVCMPLT:OK") || message.Contains("RECVCFG:OK"))
                    _checkingState = FileValidation.OK;
            }
        }

        private void ManageAdminMessages(string message)
        {
            //waiting information about KEY (for AdminMode)
            if (_isWaitingAdminKey)
            {
                if (message.Contains("KEY="))
                {
                    // Takes the text between the first and second '='; e.g. 'KEY=A1B2' gives
                    // 'A1B2'.
                    adminModeKey = message.Split('=')[1];
                    _isWaitingAdminKey = false;
                }
            }
            else if (_isWaitingAdminOK)
            {
                // EnterAdminMode polls _isWaitingAdminOK and then reads _isAdminMode.
                if (message.Contains("PWD:OK"))
                {
                    _isAdminMode = true;
                    _isWaitingAdminOK = false;
                }
                else if (message.Contains("PWD:ERR"))
                {
                    _isAdminMode = false;
                    _isWaitingAdminOK = false;
                }
            }
        }

        private void ManageCompatibilityMessages(string message)
        {
            //If there aren't APP* info, stop communication asking for it.
            if (_isConnecting && message.Contains("INFO:NOAPP"))
            {
                // Raised only during connect; the sender is an empty string.
                if (NoAppReceived != null)
                    NoAppReceived("", new EventArgs());
            }
            //If device is connected, read APP* information
            if (_isConnected)
            {
                if (message.Contains("APPNAME"))
                {
                    if (message.Contains("INFO:APPNAME:"))
                    {
                        // Takes the third colon field, e.g. 'INFO:APPNAME:Pump' gives 'Pump'; a
                        // value containing ':' is cut there. The trims remove a stray CR or LF.
                        appName = message.Split(':')[2];
                        appName = appName.Trim('\r');
                        appName = appName.Trim('\n');
                    }
                }

                if (message.Contains("APPLIC") && AppNameReceived != null)
                {
                    if (message.Contains("INFO:APPLIC:"))
                    {
                        // Sends [appName, appLic]; appName is whatever the last APPNAME line set,
                        // so APPNAME must come before APPLIC for the pair to match.
                        List<string> data = new List<string>();
                        data.Add(appName);
                        appLic = message.Split(':')[2];
                        appLic = appLic.Trim('\r');
                        appLic = appLic.Trim('\n');
                        data.Add(appLic);
                        AppNameReceived(data, new EventArgs());
                    }
                }

                if (message.Contains("APPID") && AppIdReceived != null)
                {
                    if (message.Contains("INFO:APPID:"))
                    {
                        // Sends [appName, appLic, appId], the two stored static values plus the id
                        // from this line.
                        List<string> data = new List<string>();
                        data.Add(appName);
                        data.Add(appLic);
                        string appId;
                        appId = message.Split(':')[2];
                        appId = appId.Trim('\r');
                        appId = appId.Trim('\n');
                        data.Add(appId);
                        AppIdReceived(data, new EventArgs());
                    }
                 }
            }
        }

        /// <summary>
        /// Monitors the TCP client
        /// </summary>
        private void MonitorTCPClient()
        {
            try
            {
                while (_isConnected && !_stopMonitor)
                {
                    // Checks pause while a receive is being set up or running.
                    if (!_isReadyToReceiveData && !_isReceivingData)
                    {
                        if (tcpClient != null)
                        {
                            string info;
                            int time = 0;
                            // Polls the socket state once per second, up to four times; four
                            // failures raise ConnectionLoss and end the monitor.
                            while ((TcpExtensionMethods.GetState(tcpClient, out info) != System.Net.NetworkInformation.TcpState.Established)
                                && (time < 4))
                            {
                                Thread.Sleep(MILISECONDS_TOUT_SETTIME);
                                time++;
                            }

                            if (time >= 4)
                            {
                                if (_isConnected)
                                    ConnectionLoss("", new EventArgs());

                                break;
                            }


                            //Espera un tiempo
                            int counter = 0;

                            // Then waits 160 × 50 ms = 8 s, checking every 50 ms so Disconnect
                            // stops it quickly.
                            while (_isConnected && !_stopMonitor && counter < 40 * 4)
                            {
                                counter++;
                                Thread.Sleep(50);
                            }
                        }
                        else
                        {
                            // Without a client the monitor ends.
                            break;
                        }
                    }
                }
            }
            catch (ThreadAbortException)
            {
                /*   NOTHING HERE   */
            }
        }

        /// <summary>
        /// Monitors the serial client
        /// </summary>
        private void MonitorSerialClient()
        {
            while (_isConnected && !_stopMonitor)
            {
                if (serialListener != null)
                {
                    //Checks every time if the device is connected before sending the PING
                    int waitCount = 0;

                    // Counts consecutive checks that report the device absent, up to three; during
                    // reconnect the loop is skipped.
                    while (!_isReconnecting
                           && !Win32DeviceMgmt.IsConnected(serialListener.PortName, false)
                           && waitCount < 3) //3 reads: 9000 miliseconds for DISCONNECT the device.
                    {
                        waitCount++;
                    }

                    // A closed port, or three absent reports, clears _isConnected and raises
                    // ConnectionLoss, then the monitor ends.
                    if (!_isReconnecting && !IsSerialPortConnected())
                    {
                        _isConnected = false;
                        ConnectionLoss("", new EventArgs());
                        break;
                    }
                    else
                        if (waitCount == 3)  //3 reads: 9000 miliseconds for DISCONNECT the device.
                    {
                        _isConnected = false;
                        ConnectionLoss("", new EventArgs());
                        break;
                    }

                    //Wait MILISECONDS_SERIAL_PING for the next PING
                    int counter = 0;

                    // Waits 8 s (160 × 50 ms) before checking again, leaving early if the link
                    // drops or monitoring stops.
                    while (_isConnected && !_stopMonitor && counter < 40 * 4)
                    {
                        counter++;
                        Thread.Sleep(50);
                    }
                }
                else
                {
                    break;
                }
            }
        }
        private void MonitorAdminMode()
        {
            try
            {
                while (_isAdminMode)
                {
                    // Keeps the device in admin mode by sending PWDKEEPALIVE about every 120 s
                    // (120 one-second steps), checking the flag each second so ExitAdminMode's
                    // Join returns within about a second.
                    SendString("PWDKEEPALIVE", false);

                    //Espera Tiempo
                    for (int count = 0; _isAdminMode && count < 40 * 3; count++)
                        Thread.Sleep(MILISECONDS_TOUT_SETTIME);
                }
            }
            catch (Exception e)
            {
                LogThisException(e);
            }
        }

        private void MonitorKeepAlive()
        {
            try
            {

                bool isFirstSend = true;
                while (_isConnected && !_stopKeepAlive)
                {
                    // The first pass only waits, so the first SendSponsStatus comes about 80 s
                    // after start; the thread id is the sender.
                    if (_isConnected && !_stopKeepAlive && !isFirstSend)
                    {
                        SendSponsStatus(Thread.CurrentThread.ManagedThreadId, new EventArgs());
                    }
                    isFirstSend = false;

                    // 50 × 1.6 s = 80 s between raises, checking the stop and connected flags
                    // every 1.6 s.
                    for (int counter = 0; (counter < 50) && !_stopKeepAlive && _isConnected; counter++)
                    {
                        Thread.Sleep(1600);
                    }
                    if (_stopKeepAlive && ! _isConnected)
                    {
                        break;
                    }
                }
                // Clears the stop request on exit so a later StartKeepAlive begins clean.
                _stopKeepAlive = false;
            }
            catch (Exception e)
            {
                LogThisException(e);
            }
        }


        public void SendXBLFile(byte[] fileBytes, bool is1k = true)
        {
            // The result arrives through XBLSentOK or XBLSentNOK.
            Thread DataSend = new Thread(delegate () { SendXBL(fileBytes, is1k); });
            DataSend.Start();

        }

        private void SendXBL(byte[] fileBytes, bool is1k = true)
        {
            if (!_isConnected) return;

            string fileString = "SENDCFG";

            StartSendProcess(fileString, fileBytes, IncrementSendData, XBLSentOK, XBLSentNOK, MILISECONDS_TOUT_FILEOK, is1k, false);
        }

        private void SendPROJ(byte[] zipBytes, string fileName, string comments, int length)
        {
            if (!_isConnected) return;
            // -1 means the whole array; e.g. a 5000-byte array with length -1 announces 5000. Any
            // other length is announced as given, while the whole array is still sent.
            int lengthToSend = (length == -1) ? zipBytes.Length : length;

            // Comma-separated header: name, the current local time as day/month/year
            // hours:minutes:seconds, comments and the length; a comma inside name or comments adds
            // a field.
            string fileString = "SENDPROJ," + fileName + "," + DateTime.Now.ToString("dd/MM/yyyy HH:mm:ss") + "," + comments + "," + lengthToSend.ToString();

            StartSendProcess(fileString, zipBytes, IncrementSendData, ProjectSentOK, ProjectSentNOK, MILISECONDS_TOUT_FILEOK, true, false);
        }

        private void SendComplete(byte[] bytes, string fileName, string comments, int zipLength)
        {
            if (!_isConnected) return;

            string fileString = "SENDCMPLT," + fileName + "," + DateTime.Now.ToString("dd/MM/yyyy HH:mm:ss") + "," + comments + "," + zipLength.ToString();

            StartSendProcess(fileString, bytes, IncrementSendData, CompleteSentOK, CompleteSentNOK, MILISECONDS_TOUT_FILEOK, true, false);
        }

        private void SendIsIrConfig(byte[] bytes, bool is4thGen)
        {
            if (!_isConnected) return;

            string fileString;
            if (is4thGen)
                fileString = "SENDFILE:DEVCFG," + bytes.Length.ToString();
            else
                fileString = "SENDFILE:FULLCFG," + bytes.Length.ToString();

            // For 4th-gen configs isIrFw is true, so success is reported right after XMODEM
            // without waiting for an OK line.
            StartSendProcess(fileString, bytes, IncrementSendData, CompleteSentOK, CompleteSentNOK, MILISECONDS_TOUT_FWOK, true, is4thGen);
        }

        private void SendFW(byte[] bytes, bool isirFw)
        {
            if (!_isConnected) return;

            string fileString;
            if (!isirFw)
                fileString = "SENDFW," + bytes.Length.ToString();
            else
                fileString = "SENDFILE:MAINFW," + bytes.Length.ToString();

            // Gateway firmware likewise skips the OK wait; plain firmware waits up to 60 s for
            // FWFILE:OK or FWFILE:ERR.
            StartSendProcess(fileString, bytes, IncrementSendFirmware, FirmwareSentOK, FirmwareSentNOK, MILISECONDS_TOUT_FWOK, true, isirFw);
        }

        private void SendCert(byte[] bytes)
        {
            if (!_isConnected) return;

            string fileString = "SENDCALIST," + bytes.Length.ToString();

            // Certificates reuse the firmware progress and result events.
            StartSendProcess(fileString, bytes, IncrementSendFirmware, FirmwareSentOK, FirmwareSentNOK, MILISECONDS_TOUT_FWOK, true, false);
        }

        private void SendTime(string setTimeString, bool sendComplete, bool showMessage = true)
        {
            if (!_isConnected) return;

            // Success means _isSendingTime went false within 1 s (10 polls of 100 ms); in this
            // class only the IsSendingTime setter can do that while it waits.
            _isSendingTime = true;
            SendString(setTimeString, false);
            int counter = 0;

            while (_isSendingTime && counter < 10)
            {
                counter++;
                Thread.Sleep(100);
            }

            if (_isSendingTime)
            {
                SessionLog.WriteMessage("Time set has not been sent");
                // With showMessage and sendComplete both false no event is raised either way;
                // otherwise the sender is the success flag.
                if (showMessage || sendComplete)
                {
                    if (sendComplete)
                    {
                        TimeSentAndCompleteSent(false, new EventArgs());
                    }
                    else
                    {
                        TimeSent(false, new EventArgs());
                    }
                }
            }
            else
            {
                if (showMessage || sendComplete)
                {
                    if (sendComplete)
                    {
                        TimeSentAndCompleteSent(true, new EventArgs());
                    }
                    else
                    {
                        TimeSent(true, new EventArgs());
                    }
                }
            }

            _isSendingTime = false;
        }

        private void SendResetConsumption(string resetConsumptionString)
        {
            if (!_isConnected) return;

            // Same scheme as SendTime, cleared through IsResetingConsumption; the result always
            // goes to ResetConsumptionAndCompleteSent.
            _isSendingResetConsumption = true;
            SendString(resetConsumptionString, false);
            int counter = 0;

            while (_isSendingResetConsumption && counter < 10)
            {
                counter++;
                Thread.Sleep(100);
            }

            if (_isSendingResetConsumption)
            {
                SessionLog.WriteMessage("Reset consumption has not been sent");
                ResetConsumptionAndCompleteSent(false, new EventArgs());
            }
            else
            {
                ResetConsumptionAndCompleteSent(true, new EventArgs());
            }

            _isSendingResetConsumption = false;
        }

        /// <summary>
        /// Common send sequence: announce with fileString, wait up to 20 s for a READY reply,
        /// XMODEM the bytes, then, unless isIrFw, wait for the device's OK. Each outcome is
        /// reported once through SentOK or SentNOK, whose sender is null or a DataSentError.
        /// </summary>
        private void StartSendProcess(string fileString, byte[] bytes, EventHandler UpdateProgressBar, EventHandler SentOK, EventHandler SentNOK,
                                       int checkTimeout = MILISECONDS_TOUT_FILEOK, bool use1k = true, bool isIrFw = false)
        {
            int count;

            if (!_isConnected)
            {
                SentNOK(DataSentError.NOT_CONNECTED, new EventArgs());
                return;
            }

            // Cleared before announcing so a READY left from an earlier transfer is not taken as
            // the answer.
            _isReadyToSendData = false;

            SessionLog.WriteMessage("Sending string: " + fileString);

            //CLIENT asks if server is ready
            SendString(fileString, true);
            count = 0;
            //the reception object is initialized (timeout 20 seconds)
            while (!_isReadyToSendData && count < MILISECONDS_WAITRESPONSE / 100)
            {
                count++;
                Thread.Sleep(100);
            }
            //is the reception object initialized?
            if (!_isReadyToSendData)
            {
                SessionLog.WriteMessage("READY not received");
                SentNOK(DataSentError.READY_NOT_RECEIVED, new EventArgs());
                return;
            }

            // _isSendingData blocks SendString and stops both readers before XMODEM starts.
            _isSendingData = true;
            _isReadyToSendData = false;
            XmodemResult transmissionError;
            int result = SendDataToDevice(bytes, UpdateProgressBar, out transmissionError, use1k);
            _isSendingData = false;
            // Reset so validation replies are ignored until WAITING is set below.
            _checkingState = FileValidation.IDLE;

            if (result < 0)
            {
                SentNOK(DataSentError.ERROR_TRANSFER, new EventArgs());
                return;
            }

            if (!isIrFw)
            {
                _checkingState = FileValidation.WAITING;

                // count is not reset after the READY wait, so polls spent there come off this
                // limit; e.g. READY after 30 polls leaves 270 of the 300 polls (30 s) for a
                // project file.
                while ((_checkingState == FileValidation.WAITING) && count < checkTimeout / 100)
                {
                    count++;
                    Thread.Sleep(100);
                }

                switch (_checkingState)
                {
                    // WAITING here means the wait timed out; both it and ERROR report
                    // OK_NOT_RECEIVED.
                    case FileValidation.WAITING:
                        SentNOK(DataSentError.OK_NOT_RECEIVED, new EventArgs());
                        return;
                    case FileValidation.ERROR:
                        SentNOK(DataSentError.OK_NOT_RECEIVED, new EventArgs());
                        return;
                    case FileValidation.OK:
                        SentOK(null, new EventArgs());
                        return;
                    default:
                        return;
                }
            }
            else
            {
                SentOK(null, new EventArgs());
            }

            _checkingState = FileValidation.IDLE;
        }

        private int SendDataToDevice(byte[] bytesToSend, EventHandler UpdateProgressBar, out XmodemResult transmissionError, bool use1k = true)
        {
            var handler = UpdateProgressBar;

            transmissionError = XmodemResult.OK;
            XModem.XModem _XmodemObj = null;
            int result = 0;

            try
            {
                // Serial mode hands XModem the open port; TCP mode hands it the shared stream,
                // reader, client and encryption state.
                _XmodemObj = _connectionMode == ConnMode.USB
                    ? new XModem.XModem(serialListener)
                    : new XModem.XModem(telnetstream, tcpStreamReader, tcpClient, _supportsEncryption, loginObj);
            }
            catch (Exception)
            {
                SessionLog.WriteMessage("Unable to initialize XMODEM");
                transmissionError = XmodemResult.ERROR_INITIALIZE;
                return -1;
            }

            if (_XmodemObj != null)
            {
                int accNumBytesSent = 0;
                // Progress grows by 1024 per packet whatever the block size, and the full length
                // is reported once after success.
                _XmodemObj.PacketSent += new EventHandler((_sender, _args) =>
                {
                    accNumBytesSent += 1024;
                    handler(accNumBytesSent, new EventArgs());
                });
                // Waits for the TCP worker to leave its read pass, which it does once it sees
                // _isSendingData, so the two never consume the same bytes.
                while (_isTelnetReading)
                {
                    Thread.Sleep(200);
                }

                try
                {
                    result = _XmodemObj.XmodemTransmit(bytesToSend, bytesToSend.Length, use1k, out transmissionError);
                }
                catch (Exception)
                {
                    transmissionError = XmodemResult.ERROR_TRANSMISSION;
                    result = -1;
                }

                if (result > -1)
                    handler(bytesToSend.Length, new EventArgs());
            }
            // StartSendProcess clears the flag again after this returns.
            _isSendingData = false;
            return result;
        }

        public bool IsTestByShell(string deviceAppName)
        {
            try
            {
                if ((_connectionMode == ConnMode.USB) && (deviceAppName != null) && (deviceAppName.ToUpper().Contains(APPNAME_TESTBYSHELL)))
                    return true;
                else
                    return false;
            }
            catch (Exception ex)
            {
                LogThisException(ex);
                return false;
            }
        }

        private void ReceivePROJ()
        {
            ReceiveDataFromDevice("RECVPROJ", ProjectReceivedOK, ProjectReceivedNOK);
        }

        private void ReceiveCFG()
        {
            ReceiveDataFromDevice("RECVCFG", XBLReceivedOK, XBLReceivedNOK);
        }

        private void ReceiveCMPLT()
        {
            ReceiveDataFromDevice("RECVCMPLT", CompleteReceivedOK, CompleteReceivedNOK);
        }

        /// <summary>
        /// Common receive sequence: ask with the RECV* command, wait up to 4 s for READY with a
        /// size, XMODEM that many bytes, then wait up to 10 s for the device's OK. Results go to
        /// ReceiveOK with the data or to ReceiveNOK with a DataReceptionError.
        /// </summary>
        private void ReceiveDataFromDevice(string receptionString, EventHandler ReceiveOK, EventHandler ReceiveNOK)
        {
            int count;

            if (!_isConnected)
            {
                if (ReceiveNOK != null)
                {
                    ReceiveNOK(DataReceptionError.NOT_CONNECTED, new EventArgs());
                }
                return;
            }

            // Reset before asking, so only replies to this request count.
            _isReadyToReceiveData = false;
            _isValidReceiveProject = true;

            SendString(receptionString, true);
            count = 0;

            while (!_isReadyToReceiveData && count < 40)
            {
                Thread.Sleep(100);
                count++;
            }

            // Read after the flag; ManageSendReceiveMessages stores the size before raising it.
            int expectedBytes = totalReceptionBytes;

            // Check for error or invalid project received
            if (!_isReadyToReceiveData || expectedBytes <= 0)
            {
                if (ReceiveNOK != null)
                {
                    if (!_isValidReceiveProject)
                    {
                        ReceiveNOK(DataReceptionError.INVALID_PROJECT, new EventArgs());
                    }
                    else
                    {
                        ReceiveNOK(DataReceptionError.READY_NOT_RECEIVED, new EventArgs());
                    }
                }

                return;
            }

            _isReceivingData = true;
            _isReadyToReceiveData = false;
            // One-second pause between the READY reply and starting XMODEM.
            Thread.Sleep(MILISECONDS_TOUT_SETTIME);
            byte[] bytesReceived = ReceiveDataFromDevice(expectedBytes);
            _isReceivingData = false;

            // A null, empty or shorter-than-announced result is rejected as INVALID_DATA.
            if (bytesReceived == null || bytesReceived.Length == 0 || bytesReceived.Length < expectedBytes)
            {
                if (ReceiveNOK != null)
                {
                    ReceiveNOK(DataReceptionError.INVALID_DATA, new EventArgs());
                }
                return;
            }

            _checkingState = FileValidation.WAITING;

            count = 0;

            while ((_checkingState == FileValidation.WAITING) && count < 100)
            {
                count++;
                Thread.Sleep(100);
            }

            switch (_checkingState)
            {
                case FileValidation.WAITING:
                    if (ReceiveNOK != null)
                    {
                        ReceiveNOK(DataReceptionError.OK_NOT_RECEIVED, new EventArgs());
                    }
                    break;
                case FileValidation.ERROR:
                    if (ReceiveNOK != null)
                    {
                        ReceiveNOK(DataReceptionError.OK_NOT_RECEIVED, new EventArgs());
                    }
                    break;
                case FileValidation.OK:
                    // Only the announced bytes are kept, dropping any padding in the last block;
                    // e.g. a 3072-byte result for 2500 expected keeps the first 2500.
                    byte[] projectBytes = new byte[expectedBytes];
                    Buffer.BlockCopy(bytesReceived, 0, projectBytes, 0, expectedBytes);
                    if (ReceiveOK != null)
                    {
                        ReceiveOK(projectBytes, new EventArgs());
                    }
                    break;
                default:
                    break;
            }

            _checkingState = FileValidation.IDLE;
        }

        public bool IsTransfering()
        {
            if (_isReceivingData || _isSendingData)
            {
                return true;

            }
            return false;
        }

        public void ForceStopTransfering()
        {
            // Aborts whichever send threads are alive; a receive has no thread handle here, so the
            // whole link is dropped instead.
            if (_isSendingData)
            {
                if (threadSendingFirm != null && threadSendingFirm.IsAlive)
                {
                    threadSendingFirm.Abort();
                }

                if (threadSendingComplete != null && threadSendingComplete.IsAlive)
                {
                    threadSendingComplete.Abort();
                }
            }
            else if (_isReceivingData)
            {
                Disconnect();
            }
        }

        private byte[] ReceiveDataFromDevice(int totalBytesForReceive)
        {
            EventArgs e = new EventArgs();
            XModem.XModem _XmodemObj = null;
            var handler = IncrementReceiveData;
            Exception exc = null;
            int bytesReceived = 0;
            byte[] received = null;

            try
            {
                if (_connectionMode == ConnMode.USB)
                {
                    // Detached so the event handler won't compete with XModem for port bytes; it
                    // is attached again below.
                    serialListener.DataReceived -= new SerialDataReceivedEventHandler(ReceiveCallbackSerial);
                    _XmodemObj = new XModem.XModem(serialListener);
                }
                else
                {
                    _XmodemObj = new XModem.XModem(
                                telnetstream,
                                tcpStreamReader,
                                tcpClient,
                                _supportsEncryption,
                                loginObj);
                }
            }
            catch (Exception ex)
            {
                exc = ex;
            }

            if (exc == null && _XmodemObj != null)
            {
                // The progress sender is 'received;total', e.g. '2048;2500' after two blocks.
                _XmodemObj.PacketReceived += new EventHandler((_sender, _args) =>
                {
                    bytesReceived += 1024;
                    // Is not totalReceptionBytes because the block size is 1024 bytes, but the last block could be smaller
                    handler(string.Format("{0};{1}", bytesReceived.ToString(), totalBytesForReceive), e);
                });

                // Same wait as on sending: the TCP worker must leave its read pass first.
                while (_isTelnetReading)
                {
                    Thread.Sleep(100);
                }

                try
                {
                    received = _XmodemObj.XModemReceive(true, totalBytesForReceive);
                }
                catch (Exception ex)
                {
                    exc = ex;
                    received = null;
                }


                // The handler is attached again whether or not the reception raised an exception.
                if (_connectionMode == ConnMode.USB)
                {
                    serialListener.DataReceived += new SerialDataReceivedEventHandler(ReceiveCallbackSerial);
                }
                if (exc != null)
                {
                    LogThisException(exc);
                }
            }
            else if (exc != null)
            {
                LogThisException(exc);
            }
            return received;
        }

        private bool TelnetReaderAvailable()
        {
            // The TCP worker checks this before every read; it turns true once ConnectStreams has
            // run.
            return tcpClient != null && tcpStreamReader != null && tcpStreamReader.BaseStream != null;
        }

        private bool CanReadTelnet()
        {
                return tcpStreamReader.BaseStream.CanRead;
        }

        private void SetReaderTimeout()
        {
            if (TelnetReaderAvailable())
            {
                tcpStreamReader.BaseStream.ReadTimeout = 1;
            }
        }

        private void BackgroundWorker_TCP_DoWork(object sender, DoWorkEventArgs e)
        {
            BackgroundWorker worker = (BackgroundWorker)sender;

            // Cancellation is seen at the top of this loop and of the read loop below, so a pending
            // read of up to 1 s finishes or fails first.
            while (!worker.CancellationPending)
            {
                // With streams in place and no transfer running it reads; otherwise it idles in
                // one-second steps.
                if (TelnetReaderAvailable() && !IsTransfering())
                {
                    _isTelnetReading = false;
                    SetReaderTimeout();
                    try
                    {
                        if (TelnetReaderAvailable() && CanReadTelnet() && !IsTransfering())
                        {
                            string telnetBuffer = null;
                            string availableBytesStr = null;

                            while (true)
                            {
                                // Make sure we still have a valid connection
                                if (!TelnetReaderAvailable() || !CanReadTelnet() || IsTransfering() || worker.CancellationPending)
                                    break;

                                telnetBuffer = null;

                                // Starts the pass with any partial line kept from the previous
                                // read.
                                if (!string.IsNullOrEmpty(availableBytesStr))
                                {
                                    telnetBuffer = availableBytesStr;
                                    availableBytesStr = null;
                                }

                                byte[] data = new Byte[16384];
                                int totalReadedBytes = 0;
                                _isTelnetReading = true;

                                do
                                {
                                    // Reads stop as soon as a transfer starts, leaving bytes for
                                    // XModem.
                                    if (! IsTransfering())
                                    { 
                                    data = new Byte[1024 * 1024];
                                    telnetstream.ReadTimeout = MILISECONDS_TOUT_SETTIME;
                                    // A read that gets nothing within 1 s throws; the catch below
                                    // sleeps and the outer loop starts a fresh pass.
                                    totalReadedBytes = telnetstream.Read(data, 0, data.Length);
                                        if (_waitingFirstMessage)
                                        {
                                            // Decided once per login from the first bytes after
                                            // LOGIN2: a plaintext banner of three fixed letters, a
                                            // digit, a space and a dash keeps encryption off;
                                            // anything else turns it on.
                                            _waitingFirstMessage = false;
                                            
                                            //Checks bytes are SKT V6 to disable it
                                            if (data[0] == 'S' && data[1] == 'K' && data[2] == 'T' && (data[3]>='0' && data[3]<='9') && data[4]==' ' && data[5]== '-')
                                            {
                                                _supportsEncryption = false;
                                            }
                                            else
                                            {
                                                _supportsEncryption = true;
                                            }
                                        }

                                        if (_supportsEncryption)
                                        {
                                            // Only the bytes actually read are decrypted.
                                            byte[] aux = loginObj.decryptRx(data, totalReadedBytes);
                                            telnetBuffer += Encoding.ASCII.GetString(aux);
                                        }
                                        else
                                        {
                                            // The whole 1 MB buffer is decoded, so the zero
                                            // padding past the data is trimmed off.
                                            telnetBuffer += Encoding.ASCII.GetString(data).Trim('\0');
                                        }
                                    }
                                } while (totalReadedBytes == MAX_LENGHT_MESSAGE * 100 && !IsTransfering());


                                if (!string.IsNullOrEmpty(telnetBuffer))
                                {
                                    // Same split as on serial: a trailing piece without CRLF
                                    // carries over into the next read, and complete lines are
                                    // dispatched.
                                    string[] receivedMessages = telnetBuffer.Split(new string[] { "\r\n" }, StringSplitOptions.None);

                                    if (receivedMessages.Last() != "")
                                    {
                                        int numOfReceivedMessages = receivedMessages.Count();
                                        availableBytesStr = receivedMessages.ElementAt(numOfReceivedMessages - 1);
                                        receivedMessages[numOfReceivedMessages - 1] = null;
                                    }

                                    foreach (string message in receivedMessages)
                                    {
                                        if (!string.IsNullOrEmpty(message))
                                            ReceiveCallbackTCP(message);
                                    }

                                    telnetBuffer = null;
                                }
                                // 100 ms between reads.
                                System.Threading.Thread.Sleep(100);
                            }
                            //Disconnected
                        }
                    }
                    catch (System.Net.Sockets.SocketException ex)
                    {
                        // A socket error ends this pass with no extra delay; the outer loop
                        // retries after 100 ms.
                        var code = ex.SocketErrorCode;
                    }
                    catch (Exception)
                    {
                        System.Threading.Thread.Sleep(100);
                    }
                    _isTelnetReading = false;
                    System.Threading.Thread.Sleep(100);
                }
                else
                {
                    System.Threading.Thread.Sleep(MILISECONDS_TOUT_SETTIME);
                }
            }
        }

        public void StopFWTransmission()
        {
            if (threadSendingFirm != null && threadSendingFirm.IsAlive)
            {
                threadSendingFirm.Abort();
            }
        }

        public void ReceivePROJFile()
        {
            // Runs on an STA thread; the result arrives as ProjectReceivedOK or
            // ProjectReceivedNOK.
            Thread DataReceive = new Thread(delegate () { ReceivePROJ(); });
            DataReceive.SetApartmentState(ApartmentState.STA);
            DataReceive.Start();
        }

        public void ReceiveCMPLTFile()
        {
            Thread DataReceive = new Thread(delegate () { ReceiveCMPLT(); });
            DataReceive.SetApartmentState(ApartmentState.STA);
            DataReceive.Priority = ThreadPriority.Highest;
            DataReceive.Start();
        }

        public void ReceiveCFGFile()
        {
            Thread DataReceive = new Thread(delegate () { ReceiveCFG(); });
            DataReceive.Name = "SelroTor.receivingCFG";
            DataReceive.Start();
        }

        public void StartAdminModeThread()
        {
            // Started by EnterAdminMode after PWD:OK; it runs until _isAdminMode turns false.
            threadAdminModeMonitor = new Thread(MonitorAdminMode);
            threadAdminModeMonitor.Name = "SelroTor.adminModeMonitor";
            threadAdminModeMonitor.Start();
        }

        public void UpdateConsoleFlags(string message)
        {
            // Lines marked 0: update the internal flags and 1: the external ones; the first
            // matching branch wins. Example: '1:COMMS=0' turns externalCommsEnabled off,
            // '0:DEBUG=3' sets internalDebugLevel to 3.
            if (message.Contains("0:") && message.Contains("COMMS=1"))
            {
                internalCommsEnabled = true;
            }
            else if (message.Contains("0:") && message.Contains("COMMS=0"))
            {
                internalCommsEnabled = false;
            }
            else if (message.Contains("1:") && message.Contains("COMMS=1"))
            {
                externalCommsEnabled = true;
            }
            else if (message.Contains("1:") && message.Contains("COMMS=0"))
            {
                externalCommsEnabled = false;
            }
            else if (message.Contains("0:") && message.Contains("DEBUG"))
            {
                // The level is the text after the first '='; non-numeric text throws to the
                // caller.
                internalDebugLevel = Convert.ToInt32(message.Split('=')[1]);
            }
            else if (message.Contains("1:") && message.Contains("DEBUG"))
            {
                externalDebugLevel = Convert.ToInt32(message.Split('=')[1]);
            }
        }

        public void UpdateInternalFlags(string message)
        {
            if (message.Contains("COMMS"))
            {
                // Any '1' in the line counts as enabled, so 'COMMS=1' enables and 'COMMS=0'
                // disables.
                if (message.Contains("1"))
                {
                    internalCommsEnabled = true;
                }
                else
                {
                    internalCommsEnabled = false;
                }
            }
            else if (message.Contains("DEBUG"))
            {
                internalDebugLevel = Convert.ToInt32(message.Split('=')[1]);
            }

        }

        public void UpdateExternalFlags(string message)
        {
            // Same rules as UpdateInternalFlags, for the external side.
            if (message.Contains("COMMS"))
            {
                if (message.Contains("1"))
                {
                    externalCommsEnabled = true;
                }
                else
                {
                    externalCommsEnabled = false;
                }
            }
            else if (message.Contains("DEBUG"))
            {
                externalDebugLevel = Convert.ToInt32(message.Split('=')[1]);
            }
        }

        public void StartKeepAlive()
        {
            // Asks any running keep-alive to stop and waits for it to end, up to one 1.6 s sleep,
            // so only one keep-alive thread runs at a time.
            _stopKeepAlive = true;
            while(threadKeepAliveMonitor != null && threadKeepAliveMonitor.IsAlive)
            {
                Thread.Sleep(10);
            }
            _stopKeepAlive = false;

            // The old thread has ended by now, so its state matches neither and a new one starts.
            if (threadKeepAliveMonitor == null || (threadKeepAliveMonitor.ThreadState != ThreadState.Background && threadKeepAliveMonitor.ThreadState != ThreadState.WaitSleepJoin))
            {
                threadKeepAliveMonitor = new Thread(MonitorKeepAlive);
                threadKeepAliveMonitor.IsBackground = true;
                threadKeepAliveMonitor.Start();
            }
        }

        public void StopKeepAlive()
        {
            // The loop sees the flag within 1.6 s; the 100 ms sleep does not wait for that.
            _stopKeepAlive = true;
            Thread.Sleep(100);
        }

        /// <summary>
        /// Sends KEY? and waits up to 200 ms (20 × 10 ms) for a KEY= reply; true only if one came
        /// with a non-empty value.
        /// </summary>
        public bool AskAdminModeKey()
        {
            adminModeKey = "";
            _isWaitingAdminKey = true;
            SendString("KEY?", false);
            for (int i = 0; _isWaitingAdminKey && i < 20; i++)
            {
                Thread.Sleep(10);
            }

            if (_isWaitingAdminKey || string.IsNullOrEmpty(adminModeKey))
            {
                //NO RESPONSE
                return false;
            }
            return true;
        }

        /// <summary>
        /// Success needs PWD:OK and the adminModeKey that only AskAdminModeKey fills, so that call
        /// has to come first.
        /// </summary>
        public bool EnterAdminMode(string pwdString, out AdminModeResult res)
        {
            if (!_isConnected)
            {
                res = AdminModeResult.NOT_CONNECTED;
                return false;
            }

            // Waits up to 2 s (20 × 100 ms) for PWD:OK or PWD:ERR.
            _isWaitingAdminOK = true;
            SendString(pwdString, true);

            int count = 0;
            while (_isWaitingAdminOK && count < 20)
            {
                count++;
                Thread.Sleep(100);
            }

            //Didnt receive response
            if (_isWaitingAdminOK)
            {
                res = AdminModeResult.NO_RESPONSE;
                return false;
            }

            //Not admin mode (wrong password?)
            if (!_isAdminMode || string.IsNullOrEmpty(adminModeKey))
            {
                res = AdminModeResult.INVALID_PWD;
                return false;
            }

            res = AdminModeResult.OK;
            // Starts the PWDKEEPALIVE sender.
            StartAdminModeThread(); //Starts ADMIN monitor

            return true;
        }

        public bool ExitAdminMode(out AdminModeResult res)
        {
            if (!_isConnected)
            {
                res = AdminModeResult.NOT_CONNECTED;
                return false;
            }

            //send key for exit admin mode and stop thread.
            SendString("PWDOFF", false);
            // Cleared right after PWDOFF without waiting for a reply; the admin monitor sees it
            // within a second and Join waits for that.
            _isAdminMode = false;
            if (threadAdminModeMonitor != null && threadAdminModeMonitor.IsAlive)
                threadAdminModeMonitor.Join();

            res = AdminModeResult.OK;
            return true;
        }

        private void LogThisException(Exception ex)
        {
            // The exception is the sender; with no subscriber it is dropped.
            LogException?.Invoke(ex, new EventArgs());
        }
    }
}
