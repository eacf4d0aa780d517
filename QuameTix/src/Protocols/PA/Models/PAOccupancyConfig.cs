using System.Xml;

namespace QuameTix.Protocols.PA.Models
{
    /// <summary>
    /// Occupancy function of the gateway: the cooling and heating setpoints it applies to the
    /// units while the space is occupied and while it is not, and how the occupancy contact is
    /// handled. Stored as attributes of one OccupancyConfig element.
    /// </summary>
    public class PAOccupancyConfig
    {
        public bool Enabled { get; set; }
        public float Occ_coolSetpoint { get; set; }
        public float Occ_heatSetpoint { get; set; }
        public float Unocc_coolSetpoint { get; set; }
        public float Unocc_heatSetpoint { get; set; }
        /// <summary>
        /// Checks the occupancy contact continuously rather than only on its changes.
        /// </summary>
        public bool ContCheck { get; set; }
        /// <summary>
        /// Switches the units to standby while the space is unoccupied.
        /// </summary>
        public bool StandbyUnoc { get; set; }
        /// <summary>
        /// Starts the units up when the space becomes occupied.
        /// </summary>
        public bool ForceStartup { get; set; }

        public PAOccupancyConfig()
        {
            Enabled = false;
            Occ_coolSetpoint = 24;
            Occ_heatSetpoint = 21;
            Unocc_coolSetpoint = 28;
            Unocc_heatSetpoint = 17;
        }

        public PAOccupancyConfig(PAOccupancyConfig baseObject)
        {
            Enabled = baseObject.Enabled;
            Occ_coolSetpoint = baseObject.Occ_coolSetpoint;
            Occ_heatSetpoint = baseObject.Occ_heatSetpoint;
            Unocc_coolSetpoint = baseObject.Unocc_coolSetpoint;
            Unocc_heatSetpoint = baseObject.Unocc_heatSetpoint;
            ContCheck = baseObject.ContCheck;
            StandbyUnoc = baseObject.StandbyUnoc;
            ForceStartup = baseObject.ForceStartup;
        }

        /// <summary>
        /// A missing element or attribute takes the value of a new configuration.
        /// </summary>
        public PAOccupancyConfig(XmlNode node)
            : this()
        {
            Enabled = XmlUtils.GetAttributeWithDefault(node, "Enabled", Enabled);
            Occ_coolSetpoint = (float)XmlUtils.GetAttributeWithDefault(node, "OccCoolSetpoint", (decimal)Occ_coolSetpoint);
            Occ_heatSetpoint = (float)XmlUtils.GetAttributeWithDefault(node, "OccHeatSetpoint", (decimal)Occ_heatSetpoint);
            Unocc_coolSetpoint = (float)XmlUtils.GetAttributeWithDefault(node, "UnoccCoolSetpoint", (decimal)Unocc_coolSetpoint);
            Unocc_heatSetpoint = (float)XmlUtils.GetAttributeWithDefault(node, "UnoccHeatSetpoint", (decimal)Unocc_heatSetpoint);
            ContCheck = XmlUtils.GetAttributeWithDefault(node, "ContCheck", false);
            StandbyUnoc = XmlUtils.GetAttributeWithDefault(node, "StandbyUnoc", false);
            ForceStartup = XmlUtils.GetAttributeWithDefault(node, "ForceStartup", false);
        }

        internal XmlElement ToXML(XmlDocument xDoc)
        {
            XmlElement element = xDoc.CreateElement("OccupancyConfig");
            element.SetAttribute("Enabled", Enabled.ToString());
            element.SetAttribute("OccCoolSetpoint", Occ_coolSetpoint.ToString(System.Globalization.CultureInfo.InvariantCulture));
            element.SetAttribute("OccHeatSetpoint", Occ_heatSetpoint.ToString(System.Globalization.CultureInfo.InvariantCulture));
            element.SetAttribute("UnoccCoolSetpoint", Unocc_coolSetpoint.ToString(System.Globalization.CultureInfo.InvariantCulture));
            element.SetAttribute("UnoccHeatSetpoint", Unocc_heatSetpoint.ToString(System.Globalization.CultureInfo.InvariantCulture));
            element.SetAttribute("ContCheck", ContCheck.ToString());
            element.SetAttribute("StandbyUnoc", StandbyUnoc.ToString());
            element.SetAttribute("ForceStartup", ForceStartup.ToString());
            return element;
        }
    }
}
