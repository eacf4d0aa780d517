/*
 * Holds the energy-meter consumption settings: an on/off flag, input, signal and unit modes, a
 * list of meters and a list of assignments that link meters to groups of indoor units. An instance
 * can be built empty, read from an XML node or deep-copied, and ToXML writes the attributes and
 * child nodes that the XML constructor reads back. The GenerateAssignmentsList overloads take each
 * protocol's unit lists and rebuild or filter the assignments against the enabled units.
 * PopulateMBMArrays turns each meter referenced by an assignment into TCP node, device and object
 * entries of an ExternalMbm, and GetMeterIndexOfObject maps such an object back to a meter.
 * Assignments read from XML, cloned or created by default report their unit selection through
 * Reassignment, which clears those units from other assignments on the same line and then raises
 * DrawAssignmentTable.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Xml;

using QuameTix.Common_classes;
using QuameTix.Protocols.MB;
using QuameTix.Protocols.MB.External;
using QuameTix.Protocols.FJ;
using QuameTix.Protocols.HS;
using QuameTix.Protocols.MD;
using QuameTix.Protocols.PA;
using QuameTix.Protocols.SM;
using QuameTix.Protocols.ME;
using QuameTix.Protocols.MH;

namespace QuameTix.Common_classes.Models.Consumption
{
    public class ConsumptionFunction
    {
        /// <summary>
        /// Raised by ReassignmentIndoorUnits after one assignment's units have been removed from
        /// the other assignments on its line. It is invoked without a null check, so a handler must
        /// be attached before any subscribed assignment raises Reassignment, or a
        /// NullReferenceException follows.
        /// </summary>
        public event DrawAssignmentTableEventHandler DrawAssignmentTable;
        public delegate void DrawAssignmentTableEventHandler(object sender, EventArgs e);

        public bool Enabled { get; set; }

        /// <summary>
        /// Meters and outdoor units are linked through these entries. MeterIndex is a position in
        /// Meters, with -1 meaning no meter. OUIndex and Line identify the unit group, and UnitIdxs
        /// and IUIndexes hold the chosen units.
        /// </summary>
        public List<MeterAssignment> Assignments { get; set; }

        /// <summary>
        /// A meter's position in this list is what MeterAssignment.MeterIndex and PopulateMBMArrays
        /// use as its index, so reordering the list changes which meter each assignment points to.
        /// </summary>
        public List<EnergyMeter> Meters { get; set; }

        public ConsumptionAdvanced AdvancedConfig { get; set; }

        public MeterInputMode InputMode { get; set; }

        public MeterSignalMode SignalMode { get; set; }

        public MeterUnits Units { get; set; }

        /// <summary>
        /// Not stored by ToXML; the owner passes it to each constructor. When true and no
        /// assignments exist, three default assignments with MeterIndex 0, 1 and 2 are created.
        /// </summary>
        public bool FixedAssignments { get; set; }

        public bool EnableRestartConsumption { get; set; }

        //For the creation of a new ConsumptionFunction
        public ConsumptionFunction(bool fixedTable= false)
        {       
            
            // Only the lists and AdvancedConfig are created here; no default meters or assignments
            // are added, and Enabled and the enum properties keep their default values.
            Assignments = new List<MeterAssignment>();

            Meters = new List<EnergyMeter>();        

            AdvancedConfig = new ConsumptionAdvanced();

            FixedAssignments = fixedTable;

        }

        // For importing a new ConsumptionFunction from a file
        public ConsumptionFunction (XmlNode node, bool fixedTable = false)
        {
            if (node != null)
            {
                // The Enabled attribute is required: if it is missing, the indexer returns null
                // and reading Value throws. Convert.ToBoolean accepts the "True"/"False" text that
                // ToXML writes.
                Enabled = Convert.ToBoolean(node.Attributes["Enabled"].Value);           

                // Enums are stored as integers by ToXML and cast back here; a missing attribute
                // falls back to 0.
                InputMode = (MeterInputMode)XmlUtils.GetAttributeWithDefault(node, "InputMode", 0);

                SignalMode = (MeterSignalMode)XmlUtils.GetAttributeWithDefault(node, "SignalMode", 0);

                Units = (MeterUnits)XmlUtils.GetAttributeWithDefault(node, "Units", 0);

                FixedAssignments = fixedTable;
                EnableRestartConsumption = XmlUtils.GetAttributeWithDefault(node, "EnableRestartConsumption", false);

                // Meters are parsed before assignments. If the Meters node is absent, ParseMeters
                // adds the three default meters, so an assignment's MeterIndex of 0 to 2 still
                // points to an existing meter.
                ParseMeters(node.SelectSingleNode("Meters"));

                ParseAssignments(node.SelectSingleNode("Assignments"));                

                AdvancedConfig = new ConsumptionAdvanced(node.SelectSingleNode("AdvancedConfig"));

                // Default assignments are added only for fixed tables and only when the file held
                // none, so stored assignments are never overwritten. For example, a file with no
                // Assignments node and fixedTable true ends up with three assignments whose
                // MeterIndex values are 0, 1 and 2.
                if (Assignments.Count == 0 && FixedAssignments)
                {
                    CreateDefaultAssignments();
                }  
                
            }
            else 
            { // For adding a new Meter element to an already existing GUI with no ConsumptionFunction

                // With no XML, the object starts disabled but gets three default meters. It also
                // gets three default assignments when the table is fixed.
                Enabled = false;

                InputMode = MeterInputMode.MBM_ENERGY_METER;

                SignalMode = MeterSignalMode.GENERAL_CONSUMPTION;

                Units = MeterUnits.WH;

                Assignments = new List<MeterAssignment>();

                Meters = new List<EnergyMeter>();

                AdvancedConfig = new ConsumptionAdvanced();

                FixedAssignments = fixedTable;

                EnableRestartConsumption = false;

                CreateDefaultMeters();

                if (FixedAssignments)
                {
                    CreateDefaultAssignments();
                }
            }  
        }

        // For cloning another ConsumptionFunction
        public ConsumptionFunction (ConsumptionFunction baseObject)
        {            
            // Scalars are copied, while the lists and AdvancedConfig are rebuilt through copy
            // constructors so that edits to the copy do not reach baseObject's collections.
            // FixedAssignments is not taken from baseObject and keeps its default of false.
            Enabled = baseObject.Enabled;

            InputMode = baseObject.InputMode;

            SignalMode = baseObject.SignalMode;

            Units = baseObject.Units;

            EnableRestartConsumption = baseObject.EnableRestartConsumption;

            Assignments = new List<MeterAssignment>();
            foreach (MeterAssignment assignment in baseObject.Assignments)
            {
                MeterAssignment item = new MeterAssignment(assignment);                

                assignment.Reassignment -= ReassignmentIndoorUnits;
                // The copy's Reassignment is routed to this instance's handler, so a reassignment
                // on the copy changes only this object's Assignments list and raises this object's
                // DrawAssignmentTable.
                item.Reassignment += ReassignmentIndoorUnits;

                Assignments.Add(item);
            }

            Meters = new List<EnergyMeter>();
            foreach (EnergyMeter meter in baseObject.Meters)
            {                
                Meters.Add(new EnergyMeter(meter));

            }
            
            AdvancedConfig = new ConsumptionAdvanced(baseObject.AdvancedConfig);
        }

        private void ParseAssignments(XmlNode xmlNode)
        {
            // The list is replaced rather than cleared. A missing Assignments node leaves it
            // empty, which the caller then treats as the trigger for default assignments.
            Assignments = new List<MeterAssignment>();

            if (xmlNode != null)
            {
                foreach (XmlNode node in xmlNode.SelectNodes("Assignment"))
                {
                    MeterAssignment item = new MeterAssignment(node);

                    // Each parsed assignment is subscribed so that a unit chosen in it is removed
                    // from the other assignments on the same line.
                    item.Reassignment += ReassignmentIndoorUnits;

                    Assignments.Add(item);
                }
            }
        }

        private void ParseMeters(XmlNode xmlNode)
        {
            Meters = new List<EnergyMeter>();

            if (xmlNode != null)
            {
                // Every EnergyMeter child is read in document order, and its position is passed as
                // the index, so the third node gets index 2 whatever it stored.
                XmlNodeList energyMeters = xmlNode.SelectNodes("EnergyMeter");

                int idx = 0;
                foreach (XmlNode node in energyMeters)
                {
                    Meters.Add(new EnergyMeter(node, idx));

                    idx++;
                }
            }
            else
            {
                // An absent Meters node yields the three default meters, while a present but empty
                // node yields an empty list.
                CreateDefaultMeters();
            }
        }
        /// <summary>
        /// Creates the default list of Assinments with 3 default inputs.
        /// </summary>
        private void CreateDefaultAssignments()
        {
            // Assignment i is bound to meter i, which matches the three meters made by
            // CreateDefaultMeters. Line and OUIndex of -1 mark no line and no outdoor unit yet,
            // and the unit lists start empty.
            for (int i = 0; i < 3; i++)
            {
                MeterAssignment item = new MeterAssignment()
                {
                    AvailablesUnits = new List<List<int>>(),
                    IUIndexes = new List<int>(),
                    Line = -1,
                    MeterIndex = i,
                    OUIndex = -1,
                    UnitIdxs = new List<int>()
                };

                // The default assignments are subscribed like parsed ones, so reassignment works
                // on them too.
                item.Reassignment += ReassignmentIndoorUnits;

                Assignments.Add(item);
            }
        }

        /// <summary>
        /// Creates the default list of Meters with 3 default Meters.
        /// </summary>
        private void CreateDefaultMeters()
        {

            // Items are appended to the existing Meters list, which the caller must already have
            // created. The three defaults differ only in Index, Description and SlaveNumber (1, 2
            // and 3); all other settings are identical.
            Meters.Add(new EnergyMeter
            {
                Index = 0,
                Enabled = true,
                Description = "Energy Meter 1",
                IpAddress = "192.168.1.1",
                IpPort = 502,
                MbRegister = 0,
                ReadFunction = MeterReadFunction.READ_HOLDING,
                MbUnits = MeterUnits.WH,
                DataLength = MeterDataLenth.DATA_16,
                Format = MeterFormat.UNSIGNED,
                ByteOrder = MeterByteOrder.BIG_ENDIAN,
                SlaveNumber = 1,
                TriggerEdge = TriggerEdgeMode.FALLING,
                AcRefreshCons = 1,               
                Pulse = 1.000f,
                PulseWidth = 200
            });
            Meters.Add(new EnergyMeter
            {
                Index = 1,
                Enabled = true,
                Description = "Energy Meter 2",
                IpAddress = "192.168.1.1",
                IpPort = 502,
                MbRegister = 0,
                ReadFunction = MeterReadFunction.READ_HOLDING,
                MbUnits = MeterUnits.WH,
                DataLength = MeterDataLenth.DATA_16,
                Format = MeterFormat.UNSIGNED,
                ByteOrder = MeterByteOrder.BIG_ENDIAN,
                SlaveNumber = 2,
                TriggerEdge = TriggerEdgeMode.FALLING,
                AcRefreshCons = 1,               
                Pulse = 1.000f,
                PulseWidth = 200
            });
            Meters.Add(new EnergyMeter
            {
                Index = 2,
                Enabled = true,
                Description = "Energy Meter 3",
                IpAddress = "192.168.1.1",
                IpPort = 502,
                MbRegister = 0,
                ReadFunction= MeterReadFunction.READ_HOLDING,
                MbUnits = MeterUnits.WH,
                DataLength = MeterDataLenth.DATA_16,
                Format = MeterFormat.UNSIGNED,
                ByteOrder = MeterByteOrder.BIG_ENDIAN,
                SlaveNumber = 3,
                TriggerEdge = TriggerEdgeMode.FALLING,
                AcRefreshCons = 1,                
                Pulse = 1.000f,
                PulseWidth = 200
            });
        }
      
        /// <summary>
        /// Returns the Xml node corresponding to this ConsumptionFunction.
        /// </summary>
        /// <returns>The Xml node.</returns>
        internal XmlElement ToXML(XmlDocument xDoc)
        {
            XmlElement xRoot = xDoc.CreateElement("ConsumptionFunction");

            xRoot.SetAttribute("Enabled", Enabled.ToString());            
            // Enum values are written as integers so that the XML constructor can cast them back
            // with GetAttributeWithDefault.
            xRoot.SetAttribute("InputMode", ((int)InputMode).ToString());
            xRoot.SetAttribute("SignalMode", ((int)SignalMode).ToString());
            xRoot.SetAttribute("Units", ((int)Units).ToString());
            
            XmlElement xAssignments = xDoc.CreateElement("Assignments");
            // Assignments are written before Meters, while the reader takes Meters first. Order
            // does not matter here because the reader looks each child up by name.
            foreach(MeterAssignment assignment in Assignments)
            {
                xAssignments.AppendChild(assignment.ToXML(xDoc));
            }
            xRoot.AppendChild(xAssignments);

            XmlElement xMeters = xDoc.CreateElement("Meters");
            foreach (EnergyMeter meter in Meters)
            {
                xMeters.AppendChild(meter.ToXML(xDoc));
            }
            xRoot.AppendChild(xMeters);            

            // AdvancedConfig is written only when it is set. On reading, the ConsumptionAdvanced
            // constructor receives whatever SelectSingleNode returns, which is null if the node is
            // absent.
            if (AdvancedConfig != null)
            {
                xRoot.AppendChild(AdvancedConfig.ToXML(xDoc));
            }

            // FixedAssignments is not written here: the owner passes it again when reading.
            xRoot.SetAttribute("EnableRestartConsumption", EnableRestartConsumption.ToString());

            return xRoot;
        }
      
        /// <summary>
        /// Filters the enabled Indoor Units from a list of SM Units and generates a nice list with its assigments.
        /// </summary>
        /// <param name="units">List of SM Units with its state</param>
        /// <returns></returns>
        public bool GenerateAssignmentsList(List<SMUnit> units)
        {
            try
            {
                if (Enabled)
                {
                    // First, assignments whose OUIndex has no enabled unit are removed. For
                    // example, if units on outdoor unit 2 are all disabled, the assignment with
                    // OUIndex 2 is dropped, together with its MeterIndex.
                    Assignments.RemoveAll(x => !units.Any(y => y.Enabled && y.OutdoorUnit == x.OUIndex));

                    // ToList takes a snapshot of the distinct outdoor-unit numbers before the loop
                    // adds to Assignments.
                    foreach (int ou in units.Where(y => y.Enabled).Select(g => g.OutdoorUnit).Distinct().ToList())
                    {
                        // Two parallel lists are built for one outdoor unit: the units' list
                        // positions (Index) and their IndoorUnit numbers, in the same order. For
                        // example, enabled units with Index 0 and 1 on OU 0 and IndoorUnit 3 and 4
                        // give UnitIdxs {0,1} and IUIndexes {3,4}.
                        List<int> availableItems = units.Where(x => x.Enabled && x.OutdoorUnit == ou).Select(g => g.Index).ToList();
                        List<int> availableIndexes = units.Where(x => x.Enabled && x.OutdoorUnit == ou).Select(g => g.IndoorUnit).ToList();

                        // An existing assignment for this outdoor unit keeps its MeterIndex and
                        // Line, and only its unit lists are replaced. A new outdoor unit gets an
                        // assignment with no meter (-1). That new assignment is not subscribed to
                        // Reassignment.
                        if (Assignments.Exists(x => x.OUIndex == ou))
                        {
                            Assignments.Find(x => x.OUIndex == ou).IUIndexes = availableIndexes;
                            Assignments.Find(x => x.OUIndex == ou).UnitIdxs = availableItems;
                        }
                        else
                        {
                            Assignments.Add(new MeterAssignment
                            {
                                Line = -1, 
                                MeterIndex = -1,                                 
                                OUIndex = ou, 
                                IUIndexes = availableIndexes, 
                                UnitIdxs = availableItems
                            });
                        }
                    }                
                }
                //Keep the assignments always ordered in the same way.
                Assignments = this.Assignments.OrderBy(x => x.OUIndex).ToList();
               
                return true;
            }
            catch (Exception ex)
            {
                // Any exception, such as a null units list, is logged and reported as false.
                // Changes already made to Assignments before the exception are not undone.
                SessionLog.WriteError("Unable to GenerateAssignmentsList ", ex);
                return false;
            }
        }
        /// <summary>
        /// Filters the enabled Indoor Units from a list of FJ Air Units and generates a nice list with its assigments.
        /// </summary>
        /// <param name="units">List of FJ Air Units with its state</param>
        /// <returns></returns>
        public bool GenerateAssignmentsList(List<FjAirUnit> units)
        {
            try
            {
                if (Enabled)
                {
                    // Outer positions follow the order in which each RefrigID first appears in
                    // units, not the RefrigID value. For example, units with RefrigID 5, 5, 2 give
                    // two inner lists: position 0 for RefrigID 5 and position 1 for RefrigID 2.
                    // Only units that are both enabled and indoor are listed.
                    List<List<int>> availableItems = new List<List<int>>();
                    
                    List<int> refIds = units.Select(c => c.RefrigID).Distinct().ToList();

                    List<int> indexes = new List<int>();                    
                    foreach (int refId in refIds)
                    {
                        indexes = units.Where(x => x.RefrigID == refId && x.Enabled && x.IsIndoor).Select(g => g.Index).ToList();
                        availableItems.Add(indexes);
                    }

                    // Every assignment gets the same list object, so changing one assignment's
                    // AvailablesUnits contents changes all of them.
                    Assignments.ForEach(x => x.AvailablesUnits = availableItems);

                    foreach (MeterAssignment assignment in this.Assignments)
                    {
                        List<int> selectedIndexes = new List<int>();
                        List<int> unitIDs = new List<int>();
                        // assignment.Line is used as a position in availableItems and must be in
                        // range. A Line of -1 or past the last refrigerant group makes the indexer
                        // throw, and the method returns false through the catch.
                        foreach (int item in assignment.UnitIdxs)
                        {
                            if (availableItems[assignment.Line].Contains(item))
                            {
                                selectedIndexes.Add(item);
                            }
                        }
                        foreach (int unitIndex in selectedIndexes)
                        {
                            // Each kept index came from units with that Index, so Find returns a
                            // unit. IUIndexes are rebuilt as UnitIDs in the same order as
                            // UnitIdxs.
                            unitIDs.Add(units.Find(x => x.Index == unitIndex).UnitID);
                        }
                        assignment.UnitIdxs = selectedIndexes;
                        assignment.IUIndexes = unitIDs;
                    }
                }

                return true;
            }
            catch (Exception ex)
            {
                SessionLog.WriteError("Unable to GenerateAssignmentsList", ex);
                return false;
            }
        }
        /// <summary>
        /// Filters the enabled Indoor Units from a list of HS Units and generates a nice list with its assigments.
        /// </summary>
        /// <param name="units">List of HS Units with its state</param>
        /// <returns></returns>
        public bool GenerateAssignmentsList(List<HsUnit> units)
        {
            try
            {
                if (Enabled)
                {
                    Assignments.RemoveAll(x => !units.Any(y => y.Enabled && y.OutdoorUnit == x.OUIndex));

                    foreach (int ou in units.Where(y => y.Enabled).Select(g => g.OutdoorUnit).Distinct().ToList())
                    {
                        List<int> availableItems = units.Where(x => x.Enabled && x.OutdoorUnit == ou).Select(g => g.Index).ToList();
                        List<int> availableIndexes = units.Where(x => x.Enabled && x.OutdoorUnit == ou).Select(g => g.IndoorUnit).ToList();

                        if (Assignments.Exists(x => x.OUIndex == ou))
                        {
                            Assignments.Find(x => x.OUIndex == ou).IUIndexes = availableIndexes;
                            Assignments.Find(x => x.OUIndex == ou).UnitIdxs = availableItems;
                        }
                        else
                        {
                            Assignments.Add(new MeterAssignment
                            {
                                Line = -1,
                                MeterIndex = -1,
                                OUIndex = ou,
                                IUIndexes = availableIndexes,
                                UnitIdxs = availableItems
                            });
                        }
                    }
                }
                //Keep the assignments always ordered in the same way.
                Assignments = this.Assignments.OrderBy(x => x.OUIndex).ToList();

                return true;
            }
            catch (Exception ex)
            {
                SessionLog.WriteError("Unable to GenerateAssignmentsList", ex);
                return false;
            }
        }
        /// <summary>
        ///  Filters the Indoor Units from a list of MH Units and generates a nice list with its assigments.
        /// </summary>
        /// <param name="units">List of MH Units with its state</param>
        /// <returns></returns>
        public bool GenerateAssignmentsList(List<MhUnit> units)
        {
            try
            {
                if (Enabled)
                {
                    List<List<int>> availableItems = new List<List<int>>();

                    // MH units form a single group, so availableItems always has exactly one inner
                    // list, possibly empty. Position 0 is used below whatever an assignment's Line
                    // holds.
                    List<int> indexes = units.Where(x => x.Enabled).Select(c => c.Index).ToList();
                    availableItems.Add(indexes);

                    Assignments.ForEach(x => x.AvailablesUnits = availableItems);

                    foreach (MeterAssignment assignment in this.Assignments)
                    {
                        List<int> selectedIndexes = new List<int>();
                        List<int> unitIDs = new List<int>();
                        foreach (int item in assignment.UnitIdxs)
                        {
                            if (availableItems[0].Contains(item))
                            {
                                selectedIndexes.Add(item);
                            }
                        }
                        foreach (int unitIndex in selectedIndexes)
                        {
                            // Here IUIndexes take the units' IndoorUnitAddress rather than a unit
                            // ID.
                            unitIDs.Add(units.Find(x => x.Index == unitIndex).IndoorUnitAddress);                            
                        }
                        assignment.UnitIdxs = selectedIndexes;
                        assignment.IUIndexes = unitIDs;
                    }
                }

                return true;
            }
            catch (Exception ex)
            {
                SessionLog.WriteError("Unable to GenerateAssignmentsList", ex);
                return false;
            }
        }
        /// <summary>
        ///  Filters the Indoor Units from a list of MD Units and generates a nice list with its assigments.
        /// </summary>
        /// <param name="lines">List of MD Lines of Units</param>
        /// <returns></returns>
        public bool GenerateAssignmentsList(List<MdLine> lines)
        {
            try
            {
                if (Enabled)
                {
                    List<List<int>> availableItems = new List<List<int>>();

                    // One inner list is built per MD line, in the order of lines, holding the
                    // Index of that line's enabled units.
                    List<int> linesNr = lines.Select(l => l.Index).ToList();

                    List<int> indexes = new List<int>();
                    foreach (int line in linesNr)
                    {
                        indexes = lines.Where(x => x.Index == line).SelectMany(c => c.UnitsList).Where(y => y.Enabled).Select(g => g.Index).ToList();
                        availableItems.Add(indexes);
                    }

                    Assignments.ForEach(x => x.AvailablesUnits = availableItems);

                    foreach (MeterAssignment assignment in this.Assignments)
                    {
                        List<int> selectedIndexes = new List<int>();
                        List<int> unitIDs = new List<int>();
                        if (assignment.Line == -1)
                        {
                            assignment.Line = 0;
                        }
                        foreach (int item in assignment.UnitIdxs)
                        {
                            // Here availableItems is indexed by list position, while the lookup
                            // below finds the line by its Index property. The two refer to the
                            // same line when each line's Index equals its position in lines.
                            if (availableItems[assignment.Line].Contains(item))
                            {
                                selectedIndexes.Add(item);
                            }
                        }
                        foreach (int unitIndex in selectedIndexes)
                        {
                            // IUIndexes become the IUAddress of each kept unit on the assignment's
                            // line, in the same order as UnitIdxs.
                            unitIDs.Add(lines.Find(x => x.Index == assignment.Line).UnitsList.Find(x => x.Index == unitIndex).IUAddress);
                        }
                        assignment.UnitIdxs = selectedIndexes;
                        assignment.IUIndexes = unitIDs;
                    }
                }

                return true;
            }
            catch (Exception ex)
            {
                SessionLog.WriteError("Unable to GenerateAssignmentsList", ex);
                return false;
            }
        }
        /// <summary>
        ///  Filters the Indoor Units from a list of ME Units and generates a nice list with its assigments.
        /// </summary>
        /// <param name="controllers">List of ME Controllers with its groups with its state</param>
        /// <returns></returns>
        public bool GenerateAssignmentsList(List<MeController> controllers)
        {
            try
            {
                if (Enabled)
                {
                    List<List<int>> availableItems = new List<List<int>>();

                    List<int> cc = controllers.Select(c => c.Index).ToList();
                   
                    List<int> indexes = new List<int>();                                        
                    foreach (int c in cc)
                    {
                        // One inner list is built per controller, holding the Idx of its enabled
                        // groups, in the order of controllers.
                        indexes = controllers.Where(x => x.Index == c).SelectMany(ctrl => ctrl.Groups).Where(y => y.Enabled).Select(g => g.Idx).ToList();
                        availableItems.Add(indexes);
                    }

                    Assignments.ForEach(x => x.AvailablesUnits = availableItems);

                    foreach (MeterAssignment assignment in this.Assignments)
                    {
                        List<int> selectedIndexes = new List<int>();                        
                        foreach (int item in assignment.UnitIdxs)
                        {
                            if (availableItems[assignment.Line].Contains(item))
                            {
                                selectedIndexes.Add(item);
                            }
                        }                        
                        // Only UnitIdxs is filtered for ME; IUIndexes is left as it was.
                        assignment.UnitIdxs = selectedIndexes;
                    }
                }

                return true;
            }
            catch (Exception ex)
            {
                SessionLog.WriteError("Unable to GenerateAssignmentsList", ex);
                return false;
            }
        }
        /// <summary>
        ///  Filters the Indoor Units from a list of PA Lines and generates a nice list with its assigments.
        /// </summary>
        /// <param name="lines">List of PA Lines with its units with its state</param>
        /// <returns></returns>
        public bool GenerateAssignmentsList(List<PALine> lines)
        {
            try
            {
                if (Enabled)
                {
                    //Removing.
                    Assignments.RemoveAll(x => !lines.Any(y => y.Enabled && y.Index == x.Line));

                    foreach (PALine line in lines.Where(x => x.Enabled))
                    {
                        // Second pass: each enabled line removes its own assignments whose OUIndex
                        // has no enabled unit on that line.
                        Assignments.RemoveAll(x => x.Line == line.Index && !line.UnitsList.Any(y => y.Enabled && y.OutdoorUnit == x.OUIndex));
                    }

                    //Adding
                    foreach (PALine line in lines.Where(x => x.Enabled))
                    {
                        foreach (int ou in line.UnitsList.Where(y => y.Enabled).Select(g => g.OutdoorUnit).Distinct().ToList())
                        {
                            List<int> availableIndexes = line.UnitsList.Where(x => x.Enabled && x.OutdoorUnit == ou).Select(g => g.Index).ToList();
                            List<int> availableNameIndexes = line.UnitsList.Where(x => x.Enabled && x.OutdoorUnit == ou).Select(g => g.IndoorUnit).ToList();

                            if (Assignments.Exists(x => x.OUIndex == ou && x.Line == line.Index))
                            {
                                Assignments.Find(x => x.OUIndex == ou && x.Line == line.Index).IUIndexes = availableNameIndexes;
                                Assignments.Find(x => x.OUIndex == ou && x.Line == line.Index).UnitIdxs = availableIndexes;
                            }
                            else
                            {
                                Assignments.Add(new MeterAssignment
                                {
                                    Line = line.Index,
                                    MeterIndex = -1,
                                    OUIndex = ou,
                                    IUIndexes = availableNameIndexes,
                                    UnitIdxs = availableIndexes
                                });
                            }
                        }
                    }
                }
                //Keep the assignments always ordered in the same way.
                Assignments = this.Assignments.OrderBy(x => x.Line).ThenBy(x => x.OUIndex).ToList();
                return true;
            }
            catch (Exception ex)
            {
                SessionLog.WriteError("Unable to GenerateAssignmentsList", ex);
                return false;
            }
        }
        /// <summary>
        /// Populates the MBMaps MB Master arrays with its meter settings. 
        /// </summary>
        /// <param name="mExtraMBM">The ExtraMBM where the MB Master arrays are defined.</param>
        /// <returns></returns>
        internal bool PopulateMBMArrays(ExternalMbm mExtraMBM)
        {
            try
            {
                // Media is set on every call, before any meter is processed.
                mExtraMBM.Media = 1;
              
                // Each meter is added at most once, even when several assignments share it.
                // MeterIndex is used as a position in Meters, so an index outside the list throws,
                // and the method returns false with the meters handled so far already added.
                foreach (int index in Assignments.Where(x => x.MeterIndex != -1).Select(x => x.MeterIndex).Distinct().ToList())
                {
                    if (Meters[index].Enabled)
                    {                        
                        // The node index returned here selects the TCP node that the new device is
                        // added to.
                        int nodeIndex = Meters[index].GenerateTCPNodeFromMeter(mExtraMBM, AdvancedConfig);

                        mExtraMBM.TcpNodes[nodeIndex].ContainedDevices.Add(Meters[index].GenerateMBMDeviceFromMeter(nodeIndex, mExtraMBM.TcpNodes[nodeIndex].ContainedDevices.Count));

                        // After the Add, Count-1 is the position of the device just added, so the
                        // object refers to that device.
                        MbmObject meterMbmObj = Meters[index].GenerateMBMObjectFromMeter(nodeIndex, mExtraMBM.TcpNodes[nodeIndex].ContainedDevices.Count-1);
                        // ConfigID is the object count before adding, so IDs run 0, 1, 2 in the
                        // order the objects are added. ExternalID mirrors ConfigID.
                        meterMbmObj.ConfigID = mExtraMBM.MbmObjects.Count;
                        meterMbmObj.ExternalID = meterMbmObj.ConfigID;

                        mExtraMBM.MbmObjects.Add(meterMbmObj);                      

                    }
                }

                return true;
            }
            catch (Exception ex)
            {
                SessionLog.WriteError(ex);
                return false;
            }
        }

        public int GetMeterIndexOfObject(MbmObject obj, List<MbmTcpNode> tcpNodes)
        {
            try
            {
                // obj.Port is used as a position in tcpNodes; an out-of-range value throws and the
                // method returns -1.
                MbmTcpNode myNode = tcpNodes[obj.Port];
                MbmDevice myDevice = tcpNodes[obj.Port].ContainedDevices.Find(x => x.Index == obj.DeviceIndex);
                // The device is found by its Index rather than its position, so a missing device
                // yields -1.
                if (myDevice==null)
                {
                    return -1;
                }
                else if (Meters.Count(x => x.MbRegister == obj.Address &&
                    x.Description == myDevice.Name &&
                    x.IpAddress == myNode.IPAddress.ToString() &&
                    x.IpPort == myNode.Port &&
                    x.SlaveNumber == myDevice.SlaveIndex) == 1)
                {
                    return Meters.FindIndex(x => x.MbRegister == obj.Address &&
                        x.Description == myDevice.Name &&
                        x.IpAddress == myNode.IPAddress.ToString() &&
                        x.IpPort == myNode.Port &&
                        x.SlaveNumber == myDevice.SlaveIndex);
                }
                else if (Meters.Where(x => x.Enabled).ToList().Count > myDevice.Index)
                {
                    // In the fallback, the device index is treated as a position among enabled
                    // meters, and that meter's Index property is returned. For example, with meter
                    // 1 disabled, the enabled list is [meter 0, meter 2], so device index 1
                    // returns 2.
                    return Meters.Where(x => x.Enabled).ToList()[myDevice.Index].Index;
                }
                else
                {
                    return -1;
                }
                
            }
            catch (Exception ex)
            {
                SessionLog.WriteError(ex);
                return -1;
            }
        }
        /// <summary>
        /// A reassignment keeps each unit in at most one assignment per line. Sender must be the
        /// boxed position of the changed assignment in Assignments, and e.Args[0] must be its line
        /// number as a boxed int, or the casts throw.
        /// </summary>
        private void ReassignmentIndoorUnits(object sender, MyEventArgs e)
        {
            int selectedAssignment = (int)sender;
            int selectedLine = (int)e.Args[0];

            // A reference to the live list is taken, not a copy. The selected assignment itself is
            // skipped by the loop, so this list is never changed while it is iterated.
            List<int> removal = Assignments[selectedAssignment].UnitIdxs;

            for (int i = 0; i < Assignments.Count; i++)
            {
                if (i != selectedAssignment && Assignments[i].Line == selectedLine)
                {
                    foreach (int item in removal)
                    {
                        Assignments[i].UnitIdxs.Remove(item);
                    }                            
                }

            }
            DrawAssignmentTable(this, EventArgs.Empty);
        }
    }
}
