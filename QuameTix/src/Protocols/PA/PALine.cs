/*
 * Holds the serial settings, timing values and unit list of one RS-485 line. An instance is built
 * with default values and 64 default units, read from an XML Line element, or copied from another
 * instance. ToXml writes the same attribute and element names that the XML constructor reads, so a
 * written element can be loaded again. Only UnitsList is saved. EnabledUnitList and EnabledOuUnits
 * start empty in the XML and index constructors, and nothing in this class fills them.
 */
using System;
using System.Runtime;
using System.Linq;
using System.Collections.Generic;
using QuameTix.Common_classes;
using System.Xml;

namespace QuameTix.Protocols.PA
{
    //This class is used to store the configuration of a RS-485 line of a JalvirixBox PA
    public class PALine
    {
        //Properties
        public bool Enabled { get; set; }
        public int Index { get; set; }
        public int GatewayLine { get; set; }
        public int Baudrate { get; set; }
        public int DataBits { get; set; }
        public int Parity { get; set; }
        public int CheckDataPeriod { get; set; }
        public int DataRequestPollPeriod { get; set; }
        public int ConnConfirmSilenceInterval { get; set; }
        public int ContProcessMaxInterval { get; set; }
        public List<PAUnit> UnitsList { get; set; }
        public List<PAUnit> EnabledUnitList { get; set; }
        public List<PA_OUUnit> EnabledOuUnits { get; set; }
        //End Properties

        public PALine(PALine baseObject) //Copy constructor
        {
            Enabled = baseObject.Enabled;
            Index = baseObject.Index;
            GatewayLine = baseObject.GatewayLine;
            Baudrate = baseObject.Baudrate;
            DataBits = baseObject.DataBits;
            Parity = baseObject.Parity;
            CheckDataPeriod = baseObject.CheckDataPeriod;
            DataRequestPollPeriod = baseObject.DataRequestPollPeriod;
            ConnConfirmSilenceInterval = baseObject.ConnConfirmSilenceInterval;
            ContProcessMaxInterval = baseObject.ContProcessMaxInterval;
            // ToList makes new lists that hold the same PAUnit and PA_OUUnit references. Adding or
            // removing units on the copy leaves the source's lists alone, but editing a unit
            // changes it in both. The source's three lists must all be non-null, since ToList is
            // called on each.
            UnitsList = baseObject.UnitsList.ToList();
            EnabledUnitList = baseObject.EnabledUnitList.ToList();
            EnabledOuUnits = baseObject.EnabledOuUnits.ToList();
        }

        public PALine()
        {
            // Only UnitsList is created here; EnabledUnitList and EnabledOuUnits stay null until
            // assigned.
            UnitsList = new List<PAUnit>();
        }

        public PALine(XmlNode lineNode) //Constructor when building from an XML document node
        {
            // The GatewayLine, Index and Enabled attributes are required: a missing one makes the
            // indexer return null and reading Value throws. Convert.ToBoolean accepts the
            // "True"/"False" text that ToXml writes.
            GatewayLine = Convert.ToInt32(lineNode.Attributes["GatewayLine"].Value);
            Index = Convert.ToInt32(lineNode.Attributes["Index"].Value);
            Enabled = Convert.ToBoolean(lineNode.Attributes["Enabled"].Value);

            // The fallback strings passed here (9600, 8, 2, 30, 15, 20, 32) equal the values the
            // index constructor assigns, so both paths give the same settings.
            Baudrate = Convert.ToInt32(XmlUtils.GetInnerTextWithDefault(lineNode, "Baudrate", "9600"));
            DataBits = Convert.ToInt32(XmlUtils.GetInnerTextWithDefault(lineNode, "DataBits", "8"));
            Parity = Convert.ToInt32(XmlUtils.GetInnerTextWithDefault(lineNode, "Parity", "2"));
            CheckDataPeriod = Convert.ToInt32(XmlUtils.GetInnerTextWithDefault(lineNode, "CheckDataPeriod", "30"));
            // The element names DataReqPollPeriod, ConfirmSilenceInterval and
            // ControlProcessInterval differ from the property names. ToXml writes the same names,
            // so both places must change together.
            DataRequestPollPeriod = Convert.ToInt32(XmlUtils.GetInnerTextWithDefault(lineNode, "DataReqPollPeriod", "15"));
            ConnConfirmSilenceInterval = Convert.ToInt32(XmlUtils.GetInnerTextWithDefault(lineNode, "ConfirmSilenceInterval", "20"));
            ContProcessMaxInterval = Convert.ToInt32(XmlUtils.GetInnerTextWithDefault(lineNode, "ControlProcessInterval", "32"));

            //Parse units list
            XmlNode unitListNode;
            // A UnitsList child is required: if it is absent, SelectSingleNode returns null and
            // ParseUnitsFromXML throws when it calls SelectNodes on it.
            unitListNode = lineNode.SelectSingleNode("UnitsList");

            UnitsList = ParseUnitsFromXML(unitListNode);

            EnabledUnitList = new List<PAUnit>();
            EnabledOuUnits = new List<PA_OUUnit>();
        }

        public PALine(int index) //Constructor which takes the index as argument (used for the default line generation)
        {
            GatewayLine = 0;
            Index = index;
            Enabled = false;
            Baudrate = 9600;
            DataBits = 8;
            Parity = 2;
            CheckDataPeriod = 30;
            DataRequestPollPeriod = 15;
            ConnConfirmSilenceInterval = 20;
            ContProcessMaxInterval = 32;
            // A new line gets 64 units, unlike the XML path, where the count is whatever the file
            // holds.
            UnitsList = CreateDefaultUnitList();

            EnabledUnitList = new List<PAUnit>();
            EnabledOuUnits = new List<PA_OUUnit>();
        }
        private List<PAUnit> CreateDefaultUnitList() //Generates the list of units by default
        {
            List<PAUnit> newUnitList = new List<PAUnit>();

            // Creates units 0 to 63; PAUnit(int) sets IndoorUnit to the same index and names unit
            // 0 "Indoor Unit 1".
            for (int unitIndex = 0; unitIndex < 64; unitIndex++)
            {
                newUnitList.Add(new PAUnit(unitIndex));
            }
            return newUnitList;
        }

        private List<PAUnit> ParseUnitsFromXML(XmlNode xmlNode) //Parse a custom XML list of units and generate an actual list
        {
            List<PAUnit> newUnitList = new List<PAUnit>();

            // Only direct Unit children are read, in document order. A list position in UnitsList
            // is therefore the position the element had in the file, and PAObject looks units up
            // by that position.
            foreach (XmlNode unitNode in xmlNode.SelectNodes("Unit")) //Iterate all the units
            {
                newUnitList.Add(new PAUnit(unitNode));
            }
            return newUnitList;
        }

        internal XmlElement ToXml(XmlDocument xDoc) //Returns an XmlElement with the data corresponding to this instance
        {
            // Index, Enabled and GatewayLine go out as attributes and the settings as child
            // elements, matching what the XML constructor reads.
            XmlElement lineDoc = xDoc.CreateElement("Line"); //Create the Line node
            lineDoc.SetAttribute("Index", Index.ToString());
            lineDoc.SetAttribute("Enabled", Enabled.ToString());
            lineDoc.SetAttribute("GatewayLine", GatewayLine.ToString());

            lineDoc = XmlUtils.CreateInnerTextElement(lineDoc, "Baudrate", Baudrate.ToString(), xDoc);
            lineDoc = XmlUtils.CreateInnerTextElement(lineDoc, "DataBits", DataBits.ToString(), xDoc);
            lineDoc = XmlUtils.CreateInnerTextElement(lineDoc, "Parity", Parity.ToString(), xDoc);
            lineDoc = XmlUtils.CreateInnerTextElement(lineDoc, "CheckDataPeriod", CheckDataPeriod.ToString(), xDoc);
            lineDoc = XmlUtils.CreateInnerTextElement(lineDoc, "DataReqPollPeriod", DataRequestPollPeriod.ToString(), xDoc);
            lineDoc = XmlUtils.CreateInnerTextElement(lineDoc, "ConfirmSilenceInterval", ConnConfirmSilenceInterval.ToString(), xDoc);
            lineDoc = XmlUtils.CreateInnerTextElement(lineDoc, "ControlProcessInterval", ContProcessMaxInterval.ToString(), xDoc);

            XmlElement unitsListDoc;
            unitsListDoc = xDoc.CreateElement("UnitsList"); //Create the list of units
            // Units are written in list order, so reloading keeps each unit at the same UnitsList
            // position that PAObject's UnitID indexes into.
            foreach (PAUnit unit in UnitsList)
            {
                unitsListDoc.AppendChild(unit.ToXml(xDoc));
            }
            lineDoc.AppendChild(unitsListDoc);

            return lineDoc;
        }
    }
}
