using System;
using System.Collections.Generic;
using System.Linq;
using System.Xml;

namespace QuameTix.Protocols.BAC
{
    /// <summary>
    /// A notification class of the BACnet server: the priorities of its to-offnormal, to-fault and
    /// to-normal events, the acknowledgement flags and up to eight recipients.
    /// </summary>
    public class NotificationClassObject
    {
        /// <summary>
        /// Size of one recipient slot in the gateway's notification class block, which starts with
        /// the three priorities, the acknowledgement byte and the recipient count.
        /// </summary>
        private const int DESTINATION_LENGTH = 31;
        private const int HEADER_LENGTH = 5;

        public string Name { get; set; }
        public int ConfigID { get; set; }
        public BacnetType TypeIndex { get; set; }
        public int BacInstance { get; set; }
        public int ObjectId { get; set; }
        /// <summary>
        /// Priorities of the to-offnormal, to-fault and to-normal transitions.
        /// </summary>
        public int[] Priority { get; set; }
        /// <summary>
        /// Bitmap of the transitions that need an acknowledgement.
        /// </summary>
        public int AckRequired { get; set; }
        public List<BacNetDestination> BacDestinationArray { get; set; }

        public NotificationClassObject()
        {
            TypeIndex = BacnetType.NC;
            Priority = new int[3];
            BacDestinationArray = new List<BacNetDestination>();
        }

        /// <summary>
        /// Copies the priorities and every recipient, so the copy can be edited on its own.
        /// </summary>
        public NotificationClassObject(NotificationClassObject baseObject)
        {
            Name = baseObject.Name;
            ConfigID = baseObject.ConfigID;
            TypeIndex = baseObject.TypeIndex;
            BacInstance = baseObject.BacInstance;
            ObjectId = baseObject.ObjectId;
            Priority = baseObject.Priority.ToArray();
            AckRequired = baseObject.AckRequired;
            BacDestinationArray = baseObject.BacDestinationArray.Select(x => new BacNetDestination(x)).ToList();
        }

        /// <summary>
        /// Reads a NotificationClassObject element written by ToXml. The type is always NC and the
        /// object identifier is rebuilt from the instance.
        /// </summary>
        public NotificationClassObject(XmlNode ncNode) : this()
        {
            Name = ncNode.SelectSingleNode("Name").InnerText;
            ConfigID = Convert.ToInt32(ncNode.SelectSingleNode("ConfigID").InnerText);
            BacInstance = Convert.ToInt32(ncNode.SelectSingleNode("BACInstance").InnerText);
            ObjectId = JalvirixBACnet.GetObjectID(TypeIndex, BacInstance);
            Priority[0] = Convert.ToInt32(ncNode.SelectSingleNode("PriorityOffNormal").InnerText);
            Priority[1] = Convert.ToInt32(ncNode.SelectSingleNode("PriorityFault").InnerText);
            Priority[2] = Convert.ToInt32(ncNode.SelectSingleNode("PriorityNormal").InnerText);
            AckRequired = Convert.ToInt32(ncNode.SelectSingleNode("AckRequired").InnerText);
            XmlNode destinations = ncNode.SelectSingleNode("Destinations");
            if (destinations != null)
            {
                foreach (XmlNode destNode in destinations.SelectNodes("BACnetDestinationObject"))
                {
                    BacDestinationArray.Add(new BacNetDestination(destNode));
                }
            }
        }

        internal XmlNode ToXml(XmlDocument xDoc)
        {
            XmlElement ncNode = xDoc.CreateElement("NotificationClassObject");
            AppendElement(ncNode, "Name", Name);
            AppendElement(ncNode, "ConfigID", ConfigID.ToString());
            AppendElement(ncNode, "ObjectID", ObjectId.ToString());
            AppendElement(ncNode, "TypeIndex", ((int)TypeIndex).ToString());
            AppendElement(ncNode, "BACInstance", BacInstance.ToString());
            AppendElement(ncNode, "PriorityOffNormal", Priority[0].ToString());
            AppendElement(ncNode, "PriorityFault", Priority[1].ToString());
            AppendElement(ncNode, "PriorityNormal", Priority[2].ToString());
            AppendElement(ncNode, "AckRequired", AckRequired.ToString());
            XmlElement destinations = xDoc.CreateElement("Destinations");
            foreach (BacNetDestination destination in BacDestinationArray)
            {
                destinations.AppendChild(destination.ToXml(xDoc));
            }
            ncNode.AppendChild(destinations);
            return ncNode;
        }

        /// <summary>
        /// Takes the settings the gateway reports for this class: three priority bytes, the
        /// acknowledgement byte, the recipient count and one 31-byte slot per recipient. Recipients
        /// already configured are updated in place, so their names are kept.
        /// </summary>
        internal void UpdateFromXBL(byte[] rawContent)
        {
            if (rawContent == null || rawContent.Length < HEADER_LENGTH)
            {
                throw new ArgumentException("Notification class block too short", nameof(rawContent));
            }
            Priority = new int[] { rawContent[0], rawContent[1], rawContent[2] };
            AckRequired = rawContent[3];
            int count = Math.Min(rawContent[4], (rawContent.Length - HEADER_LENGTH) / DESTINATION_LENGTH);

            List<BacNetDestination> destinations = new List<BacNetDestination>();
            for (int i = 0; i < count; i++)
            {
                BacNetDestination destination = i < BacDestinationArray.Count
                    ? new BacNetDestination(BacDestinationArray[i])
                    : new BacNetDestination { Name = "Destination_" + i, RecipientID = i };
                destination.UpdateFromXBL(HEADER_LENGTH + i * DESTINATION_LENGTH, rawContent);
                destinations.Add(destination);
            }
            BacDestinationArray = destinations;
        }

        private static void AppendElement(XmlElement parent, string name, string text)
        {
            XmlElement element = parent.OwnerDocument.CreateElement(name);
            element.InnerText = text ?? "";
            parent.AppendChild(element);
        }
    }
}
