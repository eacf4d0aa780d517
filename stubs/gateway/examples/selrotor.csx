// SelroTor example: connect to the gateway stand-in on 127.0.0.1:2323 (password "admin"), receive
// its configuration, disconnect. Run from the repository root:
//   csharp -r:SelroTor/bin/Debug/net48/SelroTor.dll stubs/gateway/examples/selrotor.csx
using System.Text;
using System.Threading;
using SelroTor;

var comm = new V6CommObject();
var connected = new ManualResetEvent(false);
var received = new ManualResetEvent(false);
comm.NewCommMessage += (s, e) => print("< " + s);
comm.ConnectionStablished += (s, e) => connected.Set();
comm.ConnectionRefused += (s, e) => { print("refused: " + s); connected.Set(); };
comm.IncrementReceiveData += (s, e) => print("received " + s);
comm.ConnectionLoss += (s, e) => print("connection lost");
comm.XBLReceivedOK += (s, e) => { print("configuration (" + ((byte[])s).Length + " bytes):\n" + Encoding.ASCII.GetString((byte[])s)); received.Set(); };
comm.XBLReceivedNOK += (s, e) => { print("receive failed: " + s); received.Set(); };

string error;
print("connect: " + comm.ConnectIPTCP("127.0.0.1", 2323, "admin", out error));
if (connected.WaitOne(10000) && comm.Connected)
{
    comm.ReceiveCFGFile();
    received.WaitOne(30000);
}
comm.Disconnect();
print("connected after disconnect: " + comm.Connected);
