/*
 * Holds the consumption setup: the energy meters, the assignment of each line and OUIndex pair to
 * one of them, and the shared advanced settings. GenerateAssignmentsList keeps the assignments in
 * step with the enabled lines and units. PopulateMBMArrays then turns each enabled meter used by
 * at least one assignment into a TCP node, device and read-only object in an ExternalMbm, and
 * GetMeterIndexOfObject maps such an object back to its meter. The whole set is loaded from and
 * saved to a ConsumptionFunction XML element, and the copy constructor deep-copies every list.
 */
using QuameTix.Common_classes.Models.Consumption;
using QuameTix.Protocols.MB;
using QuameTix.Protocols.MB.External;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Xml;

namespace QuameTix.Protocols.PA.Consumption
{
    public class PAConsumptionFunction
    {
        #region Public Properties

        public bool Enabled { get; set; }
        public List<MeterAssignment> Assignments { get; set; }
        public List<PAEnergyMeter> Meters { get; set; }
        public PAConsumptionAdvanced AdvancedConfig { get; set; }

        #endregion

        #region Constructors

        /// <summary>
        /// Unlike the XML constructor with a null node, this starts with no meters and Enabled
        /// false.
        /// </summary>
        public PAConsumptionFunction()
        {
            Assignments = new List<MeterAssignment>();
            Meters = new List<PAEnergyMeter>();
            AdvancedConfig = new PAConsumptionAdvanced();
        }

        public PAConsumptionFunction(XmlNode node)
        {
            if (node != null)
            {
                // Enabled is required; the three child elements may be missing and then fall back
                // to defaults.
                Enabled = Convert.ToBoolean(node.Attributes["Enabled"].Value);

                ParsePAMeters(node.SelectSingleNode("Meters"));
                ParseAssignments(node.SelectSingleNode("Assignments"));
                AdvancedConfig = new PAConsumptionAdvanced(node.SelectSingleNode("AdvancedConfig"));
            }
            else
            {
                Assignments = new List<MeterAssignment>();
                Meters = new List<PAEnergyMeter>();
                AdvancedConfig = new PAConsumptionAdvanced();

                // Meters must be created first, because CreateDefaultMeters adds to the existing
                // list.
                CreateDefaultMeters();
            }
        }

        /// <summary>
        /// Each assignment and meter is copied with its own copy constructor, so edits to the copy
        /// do not reach baseObject's objects.
        /// </summary>
        public PAConsumptionFunction(PAConsumptionFunction baseObject)
        {
            Enabled = baseObject.Enabled;
            Assignments = new List<MeterAssignment>();
            foreach (MeterAssignment assig in baseObject.Assignments)
            {
                Assignments.Add(new MeterAssignment(assig));
            }
            Meters = new List<PAEnergyMeter>();
            foreach (PAEnergyMeter meter in baseObject.Meters)
            {
                Meters.Add(new PAEnergyMeter(meter));
            }
            AdvancedConfig = new PAConsumptionAdvanced(baseObject.AdvancedConfig);

        }

        private void ParseAssignments(XmlNode xmlNode)
        {
            Assignments = new List<MeterAssignment>();

            if (xmlNode != null)
            {
                foreach (XmlNode assignmentNode in xmlNode.SelectNodes("Assignment"))
                {
                    Assignments.Add(new MeterAssignment(assignmentNode));
                }
            }
        }

        private void ParsePAMeters(XmlNode xmlNode)
        {
            Meters = new List<PAEnergyMeter>();

            if (xmlNode != null)
            {
                foreach (XmlNode meterNode in xmlNode.SelectNodes("EnergyMeter"))
                {
                    Meters.Add(new PAEnergyMeter(meterNode));
                }
            }
            else
            {
                // Reached only when the Meters element is missing; an empty one leaves the list
                // empty.
                CreateDefaultMeters();
            }
        }

        /// <summary>
        /// Adds three enabled meters with the same address and port and slave numbers 1 to 3, so
        /// PopulateMBMArrays would place all three on one TCP node as separate devices.
        /// </summary>
        private void CreateDefaultMeters()
        {
            Meters.Add(new PAEnergyMeter() { Enabled = true, Description = "Energy Meter 1", IpAddress = "192.168.1.1", IpPort = 502, MbRegister = 0, ReadFunction = MeterReadFunction.READ_HOLDING, MbUnits = MeterUnits.WH, DataLength = MeterDataLenth.DATA_16, Format = MeterFormat.UNSIGNED, ByteOrder = MeterByteOrder.BIG_ENDIAN, SlaveNumber = 1 });
            Meters.Add(new PAEnergyMeter() { Enabled = true, Description = "Energy Meter 2", IpAddress = "192.168.1.1", IpPort = 502, MbRegister = 0, ReadFunction = MeterReadFunction.READ_HOLDING, MbUnits = MeterUnits.WH, DataLength = MeterDataLenth.DATA_16, Format = MeterFormat.UNSIGNED, ByteOrder = MeterByteOrder.BIG_ENDIAN, SlaveNumber = 2 });
            Meters.Add(new PAEnergyMeter() { Enabled = true, Description = "Energy Meter 3", IpAddress = "192.168.1.1", IpPort = 502, MbRegister = 0, ReadFunction = MeterReadFunction.READ_HOLDING, MbUnits = MeterUnits.WH, DataLength = MeterDataLenth.DATA_16, Format = MeterFormat.UNSIGNED, ByteOrder = MeterByteOrder.BIG_ENDIAN, SlaveNumber = 3 });
        }

        #endregion

        #region Debug Methods

        /// <summary>
        /// Writes Assignments, Meters and AdvancedConfig in that order; the reader finds each by
        /// name, so the order is not needed for loading.
        /// </summary>
        internal XmlElement ToXML(XmlDocument xDoc)
        {
            XmlElement myXmlNode, subXmlNode;

            myXmlNode = xDoc.CreateElement("ConsumptionFunction");
            myXmlNode.SetAttribute("Enabled", Enabled.ToString());

            subXmlNode = xDoc.CreateElement("Assignments");
            foreach (MeterAssignment ass in Assignments)
            {
                subXmlNode.AppendChild(ass.ToXML(xDoc));
            }
            myXmlNode.AppendChild(subXmlNode);

            subXmlNode = xDoc.CreateElement("Meters");
            foreach (PAEnergyMeter meter in Meters)
            {
                subXmlNode.AppendChild(meter.ToXML(xDoc));
            }
            myXmlNode.AppendChild(subXmlNode);

            // When skipped, loading passes a null node and gets the default advanced settings.
            if (AdvancedConfig != null)
            {
                myXmlNode.AppendChild(AdvancedConfig.ToXML(xDoc));
            }

            return myXmlNode;
        }

        #endregion

        #region Extra MBM Methods

        /// <summary>
        /// Method used to manage the changes in lines and units
        /// </summary>
        public bool GenerateAssignmentsList(List<PALine> lines)
        {
            try
            {
                // When disabled the list is left as it is and only sorted below.
                if (Enabled)
                {
                    //Control to remove the unused assignments
                    Assignments.RemoveAll(x => !lines.Any(y => y.Enabled && y.Index == x.Line));
                    // Second pass: on each enabled line, drop assignments whose OUIndex matches no
                    // enabled unit's OutdoorUnit; surviving assignments keep their MeterIndex.
                    foreach (PALine line in lines.Where(x => x.Enabled))
                    {
                        Assignments.RemoveAll(x => x.Line == line.Index && !line.UnitsList.Any(y => y.Enabled && y.OutdoorUnit == x.OUIndex));
                    }

                    //Control to add new assignments
                    foreach (PALine line in lines.Where(x => x.Enabled))
                    {
                        foreach (PAUnit unit in line.UnitsList)
                        {
                            if (unit.Enabled)
                            {
                                if (unit.OutdoorUnit != -1 &&
                                !Assignments.Any(x => x.Line == line.Index && x.OUIndex == unit.OutdoorUnit))
                                {
                                    Assignments.Add(new MeterAssignment()
                                    {
                                        Line = line.Index,
                                        MeterIndex = -1, // By default no meter
                                        OUIndex = unit.OutdoorUnit
                                    });
                                }
                            }
                        }
                    }
                }

                //Sort by Line and OU
                Assignments = Assignments.OrderBy(x => x.Line).ThenBy(x => x.OUIndex).ToList();

                // Reached after sorting by Line then OUIndex, which happens whether or not the
                // function is enabled.
                return true;
            }
            catch (Exception ex)
            {
                // Any exception is logged and reported as false; removals already made stay in
                // place.
                SessionLog.WriteError("Unable to GenerateAssignmentsList: " + ex.ToString());
                return false;
            }
        }

        /// <summary>
        /// Method to populate the Extra MBM tables using the meter assignment and meters data
        /// </summary>
        internal bool PopulateMBMArrays(ExternalMbm mExtraMBM)
        {
            try
            {
                mExtraMBM.Media = 1;

                // Distinct makes a meter shared by several assignments produce one device and one
                // object; assignments with -1 are skipped, and a MeterIndex past the end of Meters
                // throws and is caught below.
                foreach (int meterIndex in Assignments.Where(x => x.MeterIndex != -1).Select(x => x.MeterIndex).Distinct().ToList())
                {
                    // Disabled meters add nothing, even when assigned.
                    if (Meters[meterIndex].Enabled)
                    {
                        //Generate the tcpNode
                        int tcpNodeIndex = Meters[meterIndex].GenerateTCPNodeFromMeter(mExtraMBM, AdvancedConfig);

                        //Then we create the MBM device
                        mExtraMBM.TcpNodes[tcpNodeIndex].ContainedDevices.Add(Meters[meterIndex].GenerateMBMDeviceFromMeter(tcpNodeIndex, mExtraMBM.TcpNodes[tcpNodeIndex].ContainedDevices.Count));

                        //Then we create the MBM objects
                        MbmObject newObj = Meters[meterIndex].GenerateMBMObjectFromMeter(tcpNodeIndex, mExtraMBM.TcpNodes[tcpNodeIndex].ContainedDevices.Count - 1);
                        // The device index handed to the object is the device count after adding
                        // minus one, which is the new device's Index. ConfigID is the object's
                        // position in MbmObjects and ExternalID repeats it; with two objects
                        // already present the new one gets 2 for both.
                        newObj.ConfigID = mExtraMBM.MbmObjects.Count;
                        newObj.ExternalID = newObj.ConfigID;
                        mExtraMBM.MbmObjects.Add(newObj);
                    }
                }

                return true;
            }
            catch (Exception ex)
            {
                // Logged and reported as false; objects added before the failure stay in
                // mExtraMBM.
                SessionLog.WriteError(ex);
                return false;
            }
        }

        /// <summary>
        /// Function used to know the meter index of an object
        /// </summary>
        public int GetMeterIndexOfObject(MbmObject obj, List<MbmTcpNode> tcpNodes)
        {
            try
            {
                // obj.Port is used as the index into tcpNodes, matching how
                // GenerateMBMObjectFromMeter sets it; an out-of-range port throws and yields -1.
                MbmTcpNode myNode = tcpNodes[obj.Port];
                MbmDevice myDevice = tcpNodes[obj.Port].ContainedDevices.Find(x => x.Index == obj.DeviceIndex);

                if (myDevice == null)
                    return -1;

                // A meter matches on IP address text, port and slave number, so two meters with
                // all three equal map to the first; no match gives -1.
                return Meters.FindIndex(x => x.IpAddress == myNode.IPAddress.ToString() && x.IpPort == myNode.Port && x.SlaveNumber == myDevice.SlaveIndex);
            }
            catch (Exception ex)
            {
                SessionLog.WriteError(ex);
                return -1;
            }
        }

        #endregion

    }
}
