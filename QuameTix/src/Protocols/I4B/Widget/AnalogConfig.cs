using System;
using System.Xml;

namespace QuameTix.Protocols.I4B.Widget
{
  /// <summary>
  /// Holds the analog configuration (range, default value, step and units) and builds
  /// its specific configuration structure.
  /// </summary>
  internal class AnalogConfig
  {
    #region Variables and constructors definition
    public decimal MinValue { get; set; }
    public decimal MaxValue { get; set; }
    public decimal DefaultValue { get; set; }
    public decimal Step { get; set; }
    public I4BAnalogUnits Units { get; set; }
    public int UnitsTextIdx { get; set; }

    /// <summary>
    /// Default constructor. Creates an empty (without any units) configuration.
    /// </summary>
    public AnalogConfig()
    {
      MinValue = -1000m;
      MaxValue = 1000m;
      DefaultValue = 0m;
      Step = 1m;

      Units = new I4BAnalogUnits();
    }

    /// <summary>
    /// Clone constructor. Creates a clone of the input object.
    /// </summary>
    /// <param name="baseObject"></param>
    public AnalogConfig(AnalogConfig baseObject)
    {
      this.CopyFrom(baseObject);
    }

    /// <summary>
    /// I4B XML constructor. Reads the I4B XML configuration structure and creates the dynamic
    /// configuration accordingly.
    /// </summary>
    /// <param name="xmlNode"></param>
    public AnalogConfig(XmlNode xmlNode)
    {
      // These defaults must stay in step with those of the default constructor.
      if (xmlNode == null)
      {
        MinValue = -1000m;
        MaxValue = 1000m;
        DefaultValue = 0m;
        Step = 1m;

        Units = new I4BAnalogUnits();
        return;
      }

      MinValue = XmlUtils.GetAttributeWithDefault(xmlNode, "MinValue", -1000m);
      MaxValue = XmlUtils.GetAttributeWithDefault(xmlNode, "MaxValue", 1000m);
      DefaultValue = XmlUtils.GetAttributeWithDefault(xmlNode, "DefaultValue", 0m);
      Step = XmlUtils.GetAttributeWithDefault(xmlNode, "Step", 1m);
      Units = new I4BAnalogUnits(xmlNode.SelectSingleNode("Units"));
    }

    /// <summary>
    /// Create a copy of the object
    /// </summary>
    /// <param name="baseObject">The object wich will be used as a base for the copy</param>
    public void CopyFrom(AnalogConfig baseObject)
    {
      // baseObject must not be null, or a NullReferenceException is thrown.
      this.MinValue = baseObject.MinValue;
      this.MaxValue = baseObject.MaxValue;
      this.DefaultValue = baseObject.DefaultValue;
      this.Step = baseObject.Step;
      this.UnitsTextIdx = baseObject.UnitsTextIdx;

      // Units is copied into a new instance, so the clone never shares it with baseObject.
      this.Units = new I4BAnalogUnits(baseObject.Units);
    }

    /// <summary>
    /// XML output method. Creates an XML element containing the current data.
    /// </summary>
    /// <param name="xDoc">Reference to the parent XmlDocument where this element will be added</param>
    /// <returns></returns>
    internal XmlNode ToXMLNode(XmlDocument xDoc)
    {
      XmlElement xmlElement = xDoc.CreateElement("AnalogConfig");

      // ToString uses the current culture, so the decimal separator written depends on the
      // machine's settings.
      xmlElement.SetAttribute("MinValue", MinValue.ToString());
      xmlElement.SetAttribute("MaxValue", MaxValue.ToString());
      xmlElement.SetAttribute("DefaultValue", DefaultValue.ToString());
      xmlElement.SetAttribute("Step", Step.ToString());

      xmlElement.AppendChild(Units.ToXML(xDoc));

      return xmlElement;
    }

    /// <summary>
    /// Builds the specific configuration structure of the analog configuration.
    /// </summary>
    /// <returns></returns>
    internal XblNode GetSpecificConfigStruct()
    {
      var byteArr = new byte[4 * 4 +  // 4 floats DefaultValue, Step, MinValue, MaxValue
                             1 * 2];  // 1 short UnitsTextIdx

      // The block layout is fixed: DefaultValue, Step, MinValue, MaxValue as 4-byte floats at
      // offsets 0, 4, 8 and 12. The cast from decimal to Single rounds to the nearest float, so
      // 0.1m is sent as about 0.100000001.
      Buffer.BlockCopy(BitConverter.GetBytes((Single)DefaultValue), 0, byteArr, 0, 4);
      Buffer.BlockCopy(BitConverter.GetBytes((Single)Step), 0, byteArr, 0 + 4, 4);
      Buffer.BlockCopy(BitConverter.GetBytes((Single)MinValue), 0, byteArr, 0 + 8, 4);
      Buffer.BlockCopy(BitConverter.GetBytes((Single)MaxValue), 0, byteArr, 0 + 12, 4);
      // BitConverter.GetBytes(int) returns 4 bytes, and only the first 2 are copied. On a
      // little-endian host these are the low 16 bits, so indexes above 65535 are truncated.
      Buffer.BlockCopy(BitConverter.GetBytes(UnitsTextIdx), 0, byteArr, 0 + 16, 2);

      // The length 18 must stay equal to byteArr.Length (4 * 4 + 2).
      return new XblNode(0x07, 18, byteArr, false);
    }

    #endregion
  }
}
