/*
 * Holds the settings for one BACnet notification recipient: who receives notifications, on which
 * days and at which times, for which transitions, and at which address. An instance is filled in
 * one of three ways: from a configuration XML node, by copying another instance, or by decoding a
 * packed XBL record in UpdateFromXBL. ToXml writes it back under the same element names that the
 * XML constructor reads. RecipientType decides which address field matters (MS/TP node, IP and
 * port, or raw other bytes). When decoding XBL, the address fields that do not apply are reset to
 * fixed defaults, so each field always holds a value.
 */
using QuameTix.JalvirixUtils;
using System;
using System.Linq;
using System.Xml;
using System.Net;
using System.Globalization;

namespace QuameTix.Protocols.BAC
{
    /// <summary>
    /// Configuration parameters for a BACnet notification recipient
    /// </summary>
    public class BacNetDestination
    {
        /// <summary>
        /// Name of recipient
        /// </summary>
        public string Name { get; set; }
        /// <summary>
        /// Bitmap for valid day of week
        /// </summary>
        public int ValidDays { get; set; }
        /// <summary>
        /// Bitmap for valid transction to this recipient
        /// </summary>
        public int Transitions { get; set; }
        /// <summary>
        /// From time value
        /// </summary>
        public DateTime FromTime { get; set; }
        /// <summary>
        /// To time value
        /// </summary>
        public DateTime ToTime { get; set; }
        /// <summary>
        /// ID of ist given for recipient
        /// </summary>
        public int RecipientID { get; set; }
        /// <summary>
        /// ID Process from loader
        /// </summary>
        public int ProcessID { get; set; }
        /// <summary>
        /// True to issue confirmed notifications, false to issue unconfirmed ones
        /// </summary>
        public bool IssueConfirmedNotifications { get; set; }
        /// <summary>
        /// Type of recipent
        /// </summary>
        public BacRecipientType RecipientType { get; set; }
        /// <summary>
        /// True if recipient is in MS/TP net
        /// </summary>
        public bool IsMSTP { get; set; }
        /// <summary>
        /// MAC address on MS/TP net
        /// </summary>
        public int RecipientAddressMSTP { get; set; }
        /// <summary>
        /// IP address of recipient
        /// </summary>
        public string RecipientAddressIP { get; set; }
        /// <summary>
        /// Port number for IP address
        /// </summary>
        public int RecipientAddressPort { get; set; }
        /// <summary>
        /// Generic MAC address format
        /// </summary>
        public byte[] RecipientMacAddress { get; set; }
        /// <summary>
        /// Other format for MAC addresses
        /// </summary>
        public byte[] RecipientOtherAddress { get; set; }
        /// <summary>
        /// Net where recipient Node is located
        /// </summary>
        public int RecipientNetworkNumber { get; set; }
        /// <summary>
        /// BACnet Instance of recipient
        /// </summary>
        public int RecipientInstance { get; set; }
        /// <summary>
        /// True if wants to set globalBroadcats
        /// </summary>
        public bool IsGlobalBroadcast { get; set; }

        public bool IsBroadcast { get; set; }

        /// <summary>
        /// Clone Constructor
        /// </summary>
        public BacNetDestination(BacNetDestination baseObject)
        {

            // Copies member by member. RecipientMacAddress and RecipientOtherAddress are byte
            // arrays assigned by reference, so the copy and the source share those arrays, and
            // changing an element through one is visible through the other.
            IsMSTP = baseObject.IsMSTP;
            RecipientType = baseObject.RecipientType;
            IsBroadcast = baseObject.IsBroadcast;
            FromTime = baseObject.FromTime;
            IsGlobalBroadcast = baseObject.IsGlobalBroadcast;
            Name = baseObject.Name;
            ProcessID = baseObject.ProcessID;
            RecipientID = baseObject.RecipientID;
            RecipientAddressIP = baseObject.RecipientAddressIP;
            RecipientAddressMSTP = baseObject.RecipientAddressMSTP;
            RecipientAddressPort = baseObject.RecipientAddressPort;
            RecipientInstance = baseObject.RecipientInstance;
            RecipientMacAddress = baseObject.RecipientMacAddress;
            RecipientNetworkNumber = baseObject.RecipientNetworkNumber;
            ToTime = baseObject.ToTime;
            Transitions = baseObject.Transitions;
            ValidDays = baseObject.ValidDays;
            RecipientOtherAddress = baseObject.RecipientOtherAddress;
            IssueConfirmedNotifications = baseObject.IssueConfirmedNotifications;
        }

        /// <summary>
        /// Empty Initialize Constructor
        /// </summary>
        public BacNetDestination()
        {
        }

        /// <summary>
        /// Constructor from xml node
        /// </summary>
        public BacNetDestination(XmlNode destNode)
        {

            // SelectSingleNode returns null for a missing child, so reading InnerText then throws.
            // Name, ValidDays, FromTime, ToTime, RecipientID, ProcID, IssueConfNotifications,
            // Transitions, RecipientInstance and RecipientNetwork are therefore required elements.
            // The remaining elements get defaults below.
            Name = destNode.SelectSingleNode("Name").InnerText;
            ValidDays = JalvirixBACnet.ParseValidDaysFromString(destNode.SelectSingleNode("ValidDays").InnerText);
            // ParseExact accepts day-first or year-first text with slash or dot separators, and
            // anything else throws FormatException. ToXml writes the first of these formats, so
            // its own output parses back.
            FromTime = System.DateTime.ParseExact((destNode.SelectSingleNode("FromTime").InnerText), new string[] { "dd/MM/yyyy HH:mm:ss", "dd.MM.yyyy HH:mm:ss", "yyyy/MM/dd HH:mm:ss", "yyyy.MM.dd HH:mm:ss" }, CultureInfo.InvariantCulture, System.Globalization.DateTimeStyles.None);
            ToTime = System.DateTime.ParseExact((destNode.SelectSingleNode("ToTime").InnerText), new string[] { "dd/MM/yyyy HH:mm:ss", "dd.MM.yyyy HH:mm:ss", "yyyy/MM/dd HH:mm:ss", "yyyy.MM.dd HH:mm:ss" }, CultureInfo.InvariantCulture, System.Globalization.DateTimeStyles.None);
            RecipientID = Convert.ToInt32(destNode.SelectSingleNode("RecipientID").InnerText);
            ProcessID = Convert.ToInt32(destNode.SelectSingleNode("ProcID").InnerText);
            IssueConfirmedNotifications = Convert.ToBoolean(destNode.SelectSingleNode("IssueConfNotifications").InnerText);
            Transitions = Convert.ToInt32(destNode.SelectSingleNode("Transitions").InnerText);
            string recType = XmlUtils.GetInnerTextWithDefault(destNode, "RecipientIsAddress", "0");
            // A true or false value is the boolean form of this element, and either value maps to
            // DEVICE. Any other text, including the default "0" used when the element is missing,
            // is parsed as the integer value of the enum. ToXml writes that integer form.
            if (recType.ToLower() == "true" || recType.ToLower() == "false")
            {
                RecipientType = BacRecipientType.DEVICE;
            }
            else
            {
                // Convert.ToInt32 throws FormatException for text that is neither a boolean nor an
                // integer. The integer is cast without any range check.
                RecipientType = (BacRecipientType)Convert.ToInt32(recType);
            }
            
            RecipientInstance = Convert.ToInt32(destNode.SelectSingleNode("RecipientInstance").InnerText);
            // The default text "FF" is used only when RecipientAddressOther is absent. The MS/TP
            // branch below may replace this value.
            RecipientOtherAddress = TypeUtils.StringToByteArray(XmlUtils.GetInnerTextWithDefault(destNode, "RecipientAddressOther", "FF"));

            // When RecipientAddressMSTP exists, its text takes one of two readings. A hex string
            // whose hex value exceeds 255 is taken as MAC bytes. For example, "0A1B" is 2587 in
            // hex, so it goes to RecipientOtherAddress. Otherwise the text is read as a decimal
            // node number, so "12" yields 12.
            if (destNode.SelectSingleNode("RecipientAddressMSTP") != null)
            {
                //if value has more than 2 digits it means that it contains mac address and not the old int value with node id
                if (TypeUtils.IsValidHexByteArray(destNode.SelectSingleNode("RecipientAddressMSTP").InnerText) && long.TryParse((destNode.SelectSingleNode("RecipientAddressMSTP").InnerText), NumberStyles.HexNumber, CultureInfo.InvariantCulture, out var tmpLong) && tmpLong > 255)
                {
                    RecipientAddressMSTP = 0;
                    // Only an ADDRESS_MSTP type is switched to ADDRESS_OTHER, because the bytes
                    // now sit in RecipientOtherAddress. Other types are kept as they are.
                    RecipientType = (RecipientType == BacRecipientType.ADDRESS_MSTP) ? BacRecipientType.ADDRESS_OTHER : RecipientType;
                    RecipientOtherAddress = TypeUtils.StringToByteArray(destNode.SelectSingleNode("RecipientAddressMSTP").InnerText);
                }
                else
                {
                    RecipientAddressMSTP = Convert.ToInt32(destNode.SelectSingleNode("RecipientAddressMSTP").InnerText);
                }
            }
            else if (destNode.SelectSingleNode("RecipientAddress") != null) //It's for adapting old imports
            {
                // Fallback element name, read only when RecipientAddressMSTP is missing.
                RecipientAddressMSTP = Convert.ToInt32(destNode.SelectSingleNode("RecipientAddress").InnerText);
            }
            else RecipientAddressMSTP = 0;
            if (destNode.SelectSingleNode("RecipientAddressPort") != null)
            {
                // Port and IP are optional, and each falls back to a fixed default when its
                // element is absent.
                RecipientAddressPort = Convert.ToInt32(destNode.SelectSingleNode("RecipientAddressPort").InnerText);
            }
            else
            {
                RecipientAddressPort = 80;
            }
            if(destNode.SelectSingleNode("RecipientAddressIP")!= null)
            {
                RecipientAddressIP = destNode.SelectSingleNode("RecipientAddressIP").InnerText;
            }
            else
            {
                RecipientAddressIP = "192.168.1.1";
            }

            RecipientNetworkNumber = Convert.ToInt32(destNode.SelectSingleNode("RecipientNetwork").InnerText);

            // GlobalBroadcast is read only when Broadcast exists, and it must then be present too.
            // ToXml always writes both.
            if (destNode.SelectSingleNode("Broadcast") != null)
            {
                IsGlobalBroadcast = Convert.ToBoolean(destNode.SelectSingleNode("GlobalBroadcast").InnerText);
                IsBroadcast = Convert.ToBoolean(destNode.SelectSingleNode("Broadcast").InnerText);
            }
            else
            {
                IsGlobalBroadcast = false;
                IsBroadcast = false;  
            }

        }

        /// <summary>
        /// Sets values for this destination from XBL content
        /// </summary>
        /// <param name="offset">Index of first byte of content</param>
        /// <param name="rawContent">XBL content from send</param>
        internal void UpdateFromXBL(int offset, byte[] rawContent)
        {
            // UpdateFromXBL decodes a packed record that starts at offset. The layout is: process
            // ID (4 bytes), valid days (1), from time (4), to time (4), confirmed flag (1),
            // transitions (1), recipient type (1), recipient object ID (4), network number (2),
            // MAC length (1), then the MAC bytes.
            if (rawContent == null)
                throw new ArgumentNullException(nameof(rawContent));
            // The fixed part before the MAC bytes is 23 bytes long, so at least that many must
            // remain after offset.
            if (offset < 0 || rawContent.Length - offset < 23)
                throw new ArgumentOutOfRangeException(nameof(offset));

            byte[] auxArray = new byte[4];

            //Process ID (4 bytes)
            Buffer.BlockCopy(rawContent, offset, auxArray, 0, 4);
            // Array.Reverse makes BitConverter, on a little-endian host, read the bytes as
            // big-endian. For example, 00 00 01 2C gives 300.
            Array.Reverse(auxArray);
            ProcessID = BitConverter.ToInt32(auxArray, 0);

            //Valid days (1 byte)
            auxArray = new byte[1];
            Buffer.BlockCopy(rawContent, offset + 4, auxArray, 0, 1);
            ValidDays = auxArray[0];

            //From Time (4 bytes)
            auxArray = new byte[4];
            Buffer.BlockCopy(rawContent, offset + 5, auxArray, 0, 4);
            FromTime = GetTimeFromArrayXBL(auxArray);

            //To Time (4 bytes)
            auxArray = new byte[4];
            Buffer.BlockCopy(rawContent, offset + 9, auxArray, 0, 4);
            ToTime = GetTimeFromArrayXBL(auxArray);

            //Issue confirmed notifications (1 byte)
            auxArray = new byte[1];
            Buffer.BlockCopy(rawContent, offset + 13, auxArray, 0, 1);
            // Convert.ToBoolean of a byte is true for any non-zero value.
            IssueConfirmedNotifications = Convert.ToBoolean(auxArray[0]);

            //Transitions (1 byte)
            auxArray = new byte[1];
            Buffer.BlockCopy(rawContent, offset + 14, auxArray, 0, 1);
            Transitions = auxArray[0];

            //Recipient Type (1 byte)
            auxArray = new byte[1];
            Buffer.BlockCopy(rawContent, offset + 15, auxArray, 0, 1);
            // The byte is cast without validation. Values that are not DEVICE, ADDRESS_MSTP or
            // ADDRESS_IP end up in the final else branch and become ADDRESS_OTHER.
            RecipientType = (BacRecipientType)auxArray[0];

            //Recipient Instance (4 bytes)
            auxArray = new byte[4];
            Buffer.BlockCopy(rawContent, offset + 16, auxArray, 0, 4);
            Array.Reverse(auxArray);
            int bacnetInstanceAux = BitConverter.ToInt32(auxArray, 0);
            // The four bytes form a full object ID, and only the instance part extracted from it
            // is kept.
            RecipientInstance = JalvirixBACnet.GetDeviceInstanceFromObjectID(bacnetInstanceAux);

            //Network Number (2 bytes)
            auxArray = new byte[2];
            Buffer.BlockCopy(rawContent, offset + 20, auxArray, 0, 2);
            Array.Reverse(auxArray);
            // ToInt16 is signed, so bytes FF FF give -1 instead of 65535.
            RecipientNetworkNumber = BitConverter.ToInt16(auxArray, 0);

            //MAC Address Length (1 byte)
            auxArray = new byte[1];
            Buffer.BlockCopy(rawContent, offset + 22, auxArray, 0, 1);
            // The declared MAC length is clamped to the bytes remaining from offset + 23 onward.
            int macLength = Math.Min(auxArray[0], rawContent.Length - (offset + 23));

            //DEVICE
            if (RecipientType == BacRecipientType.DEVICE)
            {
                // A DEVICE recipient is identified by RecipientInstance alone. The MAC bytes are
                // ignored, and every address field is reset before returning early.
                RecipientAddressIP = "192.168.1.1";
                RecipientAddressPort = 80;
                RecipientAddressMSTP = 0;
                RecipientOtherAddress = new byte[] { 0xFF };
                return;
            }

            //MAC Address (6 bytes max)
            auxArray = new byte[macLength];
            // Copying starts at offset + 23, the first MAC byte after the length byte.
            Buffer.BlockCopy(rawContent, offset + 23, auxArray, 0, macLength);

            if (RecipientType == BacRecipientType.ADDRESS_MSTP)
            {
                RecipientType = BacRecipientType.ADDRESS_MSTP;
                // Up to the first four MAC bytes are zero-padded and read in host order without
                // reversing, so a single byte 05 gives node 5. A zero-length MAC gives 0.
                byte[] mstpBytes = new byte[4];
                Buffer.BlockCopy(auxArray, 0, mstpBytes, 0, Math.Min(auxArray.Length, 4));
                RecipientAddressMSTP = BitConverter.ToInt32(mstpBytes, 0);
                RecipientAddressIP = "192.168.1.1";
                RecipientAddressPort = 80;
                RecipientOtherAddress = new byte[] { 0xFF };
            }
            else if (RecipientType == BacRecipientType.ADDRESS_IP)
            {
                RecipientType = BacRecipientType.ADDRESS_IP;
                RecipientAddressMSTP = 0;
                // The IP comes from the first four MAC bytes and the port from bytes 4 and 5. For
                // example, BA C0 gives 47808.
                RecipientAddressIP = ByteArrayToIP(auxArray);
                RecipientAddressPort = ByteArrayToPort(auxArray);
                RecipientOtherAddress = new byte[] { 0xFF };
            }
            else
            {
                // Every unrecognised type is normalised here. The freshly copied MAC bytes are
                // kept as the address, and no other object holds that array.
                RecipientType = BacRecipientType.ADDRESS_OTHER;
                RecipientAddressMSTP = 0;
                RecipientAddressIP = "192.168.1.1";
                RecipientAddressPort = 80;
                RecipientOtherAddress = auxArray;
            }
        }

        /// <summary>
        /// Generates an XmlNode corresponding to this object BACnet destination
        /// </summary>
        /// <param name="xDoc">Owner XmlDocument</param>
        internal XmlNode ToXml(XmlDocument xDoc)
        {
            // Element names and text forms match what the XML constructor reads. RecipientType is
            // written as its integer, and times use the dd/MM/yyyy pattern with the invariant
            // culture.
            XmlElement bacObj = xDoc.CreateElement("BACnetDestinationObject");

            var elm = xDoc.CreateElement("Name");
            elm.InnerText = Name;
            bacObj.AppendChild(elm);

            elm = xDoc.CreateElement("ValidDays");
            elm.InnerText = ValidDays.ToString();
            bacObj.AppendChild(elm);

            elm = xDoc.CreateElement("Transitions");
            elm.InnerText = Transitions.ToString();
            bacObj.AppendChild(elm);

            elm = xDoc.CreateElement("FromTime");
            elm.InnerText = FromTime.ToString("dd/MM/yyyy HH:mm:ss", CultureInfo.InvariantCulture);
            bacObj.AppendChild(elm);

            elm = xDoc.CreateElement("ToTime");
            elm.InnerText = ToTime.ToString("dd/MM/yyyy HH:mm:ss", CultureInfo.InvariantCulture);
            bacObj.AppendChild(elm);

            elm = xDoc.CreateElement("RecipientID");
            elm.InnerText = RecipientID.ToString();
            bacObj.AppendChild(elm);
            
            elm = xDoc.CreateElement("ProcID");
            elm.InnerText = ProcessID.ToString();
            bacObj.AppendChild(elm);

            elm = xDoc.CreateElement("IssueConfNotifications");
            elm.InnerText = IssueConfirmedNotifications.ToString();
            bacObj.AppendChild(elm);
            
            elm = xDoc.CreateElement("RecipientIsAddress");
            elm.InnerText = ((int)RecipientType).ToString();
            bacObj.AppendChild(elm);
            

            elm = xDoc.CreateElement("RecipientInstance");
            elm.InnerText = RecipientInstance.ToString();
            bacObj.AppendChild(elm);
            
            elm = xDoc.CreateElement("IssueConfNotifications");
            elm.InnerText = IssueConfirmedNotifications.ToString();
            bacObj.AppendChild(elm);

            elm = xDoc.CreateElement("RecipientAddressMSTP");
            elm.InnerText = RecipientAddressMSTP.ToString();
            bacObj.AppendChild(elm);

            elm = xDoc.CreateElement("RecipientAddressOther");
            // RecipientOtherAddress is turned into text here, and the XML constructor turns that
            // text back into bytes with StringToByteArray.
            elm.InnerText = TypeUtils.ByteArrayToString(RecipientOtherAddress);
            bacObj.AppendChild(elm);

            elm = xDoc.CreateElement("RecipientAddressIP");
            elm.InnerText = RecipientAddressIP;
            bacObj.AppendChild(elm);
            elm = xDoc.CreateElement("RecipientAddressPort");
            elm.InnerText = RecipientAddressPort.ToString();
            bacObj.AppendChild(elm);

            elm = xDoc.CreateElement("RecipientNetwork");
            elm.InnerText = RecipientNetworkNumber.ToString();
            bacObj.AppendChild(elm);
            
            // Broadcast is always written together with GlobalBroadcast, which the XML constructor
            // needs whenever Broadcast is present.
            elm = xDoc.CreateElement("Broadcast");
            elm.InnerText = IsBroadcast.ToString();
            bacObj.AppendChild(elm);

            elm = xDoc.CreateElement("GlobalBroadcast");
            elm.InnerText = IsGlobalBroadcast.ToString();
            bacObj.AppendChild(elm);
            bacObj.AppendChild(elm);

            return bacObj;
        }



        #region Private Methods

        /// <summary>
        /// Get a DatTime object from given array of bytes
        /// </summary>
        /// <param name="auxArray">data byte array</param>
        /// <returns>Time value</returns>
        private DateTime GetTimeFromArrayXBL(byte[] auxArray)
        {

            // Only the hour, minute and second bytes are used, and the fourth byte is ignored.
            // Values out of range, such as an hour of 24, make the DateTime constructor throw
            // ArgumentOutOfRangeException.
            int hour = Convert.ToInt32(auxArray[0]);
            int minutes = Convert.ToInt32(auxArray[1]);
            int seconds = Convert.ToInt32(auxArray[2]);
            // The date part is today's local date at the moment of decoding. Only the time of day
            // carries information from the record.
            return new DateTime(DateTime.Now.Year, DateTime.Now.Month, DateTime.Now.Day, hour, minutes, seconds);
        }

        /// <summary>
        /// Get port value from given byte array
        /// </summary>
        /// <param name="auxArray">data byte array</param>
        /// <returns>Port value</returns>
        private int ByteArrayToPort(byte[] auxArray)
        {
            try
            {
                // Reads bytes 4 and 5 as a big-endian 16-bit port. With a MAC shorter than six
                // bytes, indexing throws, and the catch returns 0.
                return (auxArray[4] << 8) | auxArray[5];
            }
            catch
            {
                return 0;
            }
        }

        /// <summary>
        /// Get IP value from given IP byte array
        /// </summary>
        /// <param name="auxArray">data byte array</param>
        /// <returns>IP string</returns>
        private string ByteArrayToIP(byte[] auxArray)
        {
            byte[] ipBytes = new byte[4];
            // Take yields at most four bytes and fewer when the MAC is shorter. The missing octets
            // stay zero, so two bytes fill only the first two octets of the address.
            byte[] available = auxArray.Take<byte>(4).ToArray<byte>();
            Buffer.BlockCopy(available, 0, ipBytes, 0, available.Length);
            // A four-byte array gives an IPv4 address, and ToString renders it in dotted form.
            return (new IPAddress(ipBytes)).ToString();
        }

        #endregion
    }
}
