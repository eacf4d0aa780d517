using System.Collections.Generic;
using System.Text;
using System.Windows.Forms;
using System.Xml;

namespace QuameTix.Protocols.WMP
{
	/// <summary>
	/// <para>Object class representing a JalvirixWmp project object</para>
    /// </summary>
	public class WmpObject
	{
		/// <summary>
		/// Maximum text length for the editable grid cells.
		/// </summary>
		private const int MAX_STRING_LENGTH = 128;
        private const int MAX_ADDRESS_VALUE = 20000;

        /// <summary>
        /// <para>Gets or sets the object description</para>
        /// </summary>
        public string Description { get; set; }
        /// <summary>
        /// <para>Gets or sets object External Id</para>
        /// </summary>
        public int ExternalID { get; set; }
        /// <summary>
        /// <para>Gets or sets the object config Id</para>
        /// </summary>
        public int ConfigID { get; set; }
        /// <summary>
        /// <para>Gets or sets the use link tables bool</para>
        /// </summary>
        public bool UseLinkTables { get; set; }
        /// <summary>
        /// <para>Gets or sets the enable flag of the WMP object</para>
        /// </summary>
        public bool IsEnabled { get; set; }
        /// <summary>
        /// <para>Gets or sets the actual AC number of the object</para>
        /// </summary>
        public int AcNum { get; set; }
        /// <summary>
        /// <para>Gets or sets the actual value of the <see cref="WmpObject">WmpObject</see></para>
        /// </summary>
        public string Value { get; set; }
        /// <summary>
        /// <para>Gets or sets the <see cref="WmpCommand">WmpCommand</see> objet in order to know 
        /// if object is read write or read only.</para>
        /// </summary>
        public WmpCommand Command { get; set; }
        /// <summary>
        /// <para>Gets or sets the index of native function of the <see cref="WmpObject">WmpObject</see></para>
        /// </summary>
        public int SignalIndex { get; set; }
        /// <summary>
        /// <para>Gets or sets the signal spec index for the WMP object</para>
        /// </summary>
        public int SignalSpecIndex { get; set; }
        /// <summary>
        /// <para>Gets or sets the index of the related <see cref="WmpDevice">WmpDevice</see></para>
        /// </summary>
        public int DeviceIndex { get; set; }
        /// <summary>
        /// Gets or sets the Assigned <see cref="ConversionId">operation ConversionIDs</see>
        /// </summary>
        public List<ConversionId> OperationIDs { get; set; }
        /// <summary>
        /// Gets or sets the Assigned <see cref="ConversionId">filtering ConversionIDs</see>
        /// </summary>
        public List<ConversionId> FilterIDs { get; set; }
        /// <summary>
        /// <para>Gets or sets the Conversion ID</para>
        /// </summary>
        public int ConversionID { get; set; }
        /// <summary>
        /// <para>Gets or sets the value that indicates if the signal is virtual</para>
        /// </summary>
        public bool IsVirtual { get; set; }
        /// <summary>
        /// <para>Gets or sets the value that indicates if the signal is fixed</para>
        /// </summary>
        public bool IsFixed { get; set; }
        /// <summary>
        /// <para>Gets or sets the value that indicates if the signal is general</para>
        /// </summary>
        public bool IsGeneral { get; set; }

	    /// <summary>
	    /// <para>Clone constructor of the <see cref="WmpObject">WmpObject</see></para>
	    /// </summary>
	    public WmpObject(WmpObject baseObject)
	    {
	        Command = baseObject.Command;
	        ConfigID = baseObject.ConfigID;
	        ConversionID = baseObject.ConversionID;
	        AcNum = baseObject.AcNum;
	        Value = baseObject.Value;
	        Description = baseObject.Description;
	        ExternalID = baseObject.ExternalID;
	        // The lists are copied, so changing the clone's lists leaves the source's lists
	        // untouched; the ConversionId elements themselves are shared only if they are a
	        // reference type.
	        FilterIDs = new List<ConversionId>(baseObject.FilterIDs);
	        IsEnabled = baseObject.IsEnabled;
	        IsFixed = baseObject.IsFixed;
	        IsGeneral = baseObject.IsGeneral;
	        IsVirtual = baseObject.IsVirtual;
	        OperationIDs = new List<ConversionId>(baseObject.OperationIDs);
	        UseLinkTables = baseObject.UseLinkTables;
	        SignalIndex = baseObject.SignalIndex;
	        SignalSpecIndex = baseObject.SignalSpecIndex;
	        DeviceIndex = baseObject.DeviceIndex;
	    }

        /// <summary>
        /// <para>Empty constructor of the <see cref="WmpObject">WmpObject</see></para>
        /// </summary>
        public WmpObject()
        {
            OperationIDs = new List<ConversionId>();
            FilterIDs = new List<ConversionId>();
        }

        /// <summary>
        /// <para>Constructor for the <see cref="WmpObject">WmpObject</see> . Calls the class
        /// from given parameters</para>
        /// <param name="objectNode">The given objectNode</param>
        /// </summary>
        public WmpObject(XmlNode objectNode)
		{

			// Each numeric field is read as Int16, so values over 32767 throw, and a missing
			// element throws a NullReferenceException.
			ConfigID = System.Convert.ToInt16(objectNode.SelectSingleNode("idxConfig").InnerText);
            ExternalID = System.Convert.ToInt16(objectNode.SelectSingleNode("idxExternal").InnerText);
            IsEnabled = System.Convert.ToBoolean(objectNode.SelectSingleNode("isEnabled").InnerText);
            FilterIDs = JalvirixConversion.ParseConversionIDs(objectNode.SelectSingleNode("IdxFilters").InnerText);
            OperationIDs = JalvirixConversion.ParseConversionIDs(objectNode.SelectSingleNode("IdxOperations").InnerText);
            // The conversion ID is not stored in the XML and always starts as 0xFF, meaning none.
            ConversionID = 0xFF;
            Description = objectNode.SelectSingleNode("Description").InnerText;

            AcNum = System.Convert.ToInt16(objectNode.SelectSingleNode("AcNum").InnerText);
            SignalIndex = System.Convert.ToInt16(objectNode.SelectSingleNode("SignalIndex").InnerText);
            SignalSpecIndex = System.Convert.ToInt16(objectNode.SelectSingleNode("SignalSpecIndex").InnerText);

			// The number is cast to WmpCommand without a range check, so values outside the enum
			// are kept as given.
			Command = (WmpCommand) System.Convert.ToInt16(System.Convert.ToInt16(objectNode.SelectSingleNode("Command").InnerText));

			Value = objectNode.SelectSingleNode("Value").InnerText;

			var tempNode = objectNode.SelectSingleNode("Virtual");
			if (tempNode != null)
			{
			    IsVirtual = System.Convert.ToBoolean(tempNode.Attributes["Status"].Value);
			    IsFixed = System.Convert.ToBoolean(tempNode.Attributes["Fixed"].Value);
				// General is optional, so files without it still load; it stays false then.
				if (tempNode.Attributes["General"] != null)
				{
					IsGeneral = System.Convert.ToBoolean(tempNode.Attributes["General"].Value);
				}
			}
			else
			{
				// IsGeneral is left at its default of false here.
				IsVirtual = false;
				IsFixed = false;
			}
		}

		/// <summary>
		/// <para>Gets the <see cref="WmpObject">WmpObject</see> as an XML node</para>
		/// </summary>
		/// <param name="xDoc">The document containing the <see cref="WmpObject">WmpObject</see></param>
		/// <returns>The <see cref="WmpObject">WmpObject</see> as an XML node</returns>
		public XmlNode ToXml(XmlDocument xDoc)
		{
			XmlElement signalNode = xDoc.CreateElement("Signal");

			// Save Id as both attribute and as node <IdxConfig>
			signalNode.SetAttribute("ID", ConfigID.ToString());

			XmlElement node = xDoc.CreateElement("isEnabled");
			node.InnerText = IsEnabled.ToString();
			signalNode.AppendChild(node);

			node = xDoc.CreateElement("idxConfig");
			node.InnerText = ConfigID.ToString();
			signalNode.AppendChild(node);

			node = xDoc.CreateElement("idxExternal");
			// The external index is saved as the config ID, not ExternalID, so the loaded
			// ExternalID always equals ConfigID.
			node.InnerText = ConfigID.ToString(); ;		// Every Signal must have a unique IdxExternal
			signalNode.AppendChild(node);

			node = xDoc.CreateElement("IdxOperations");
		    var strTemp = new StringBuilder();
            for (int i = 0; i < OperationIDs.Count; i++)
			{
                // Each entry is written as "index,flag" and entries are joined by ";", for example
                // "3,0;7,1"; ParseConversionIDs reads this text back.
                strTemp.Append(OperationIDs[i].ConversionIndex.ToString());
                strTemp.Append(OperationIDs[i].IsInverted ? ",1" : ",0");
                if (i != OperationIDs.Count - 1)
                {
                    strTemp.Append(";");
                }
            }
            node.InnerText = strTemp.ToString();
			signalNode.AppendChild(node);

			node = xDoc.CreateElement("IdxFilters");
		    strTemp = new StringBuilder();
            for (int i = 0; i < FilterIDs.Count; i++)
            {
                strTemp.Append(FilterIDs[i].ConversionIndex.ToString());
                strTemp.Append(FilterIDs[i].IsInverted ? ",1" : ",0");
                if (i != FilterIDs.Count - 1)
                {
                    strTemp.Append(";");
                }
            }
            node.InnerText = strTemp.ToString();
            signalNode.AppendChild(node);

			node = xDoc.CreateElement("Description");
			node.InnerText = Description;
			signalNode.AppendChild(node);

			// JalvirixWmp specific nodes
			node = xDoc.CreateElement("AcNum");
			node.InnerText = AcNum.ToString(); ;
			signalNode.AppendChild(node);

			node = xDoc.CreateElement("SignalIndex");
			node.InnerText = SignalIndex.ToString(); ;
			signalNode.AppendChild(node);

			node = xDoc.CreateElement("SignalSpecIndex");
			node.InnerText = SignalSpecIndex.ToString(); ;
			signalNode.AppendChild(node);

			node = xDoc.CreateElement("Command");
			node.InnerText = ((int) Command).ToString();
			signalNode.AppendChild(node);

			node = xDoc.CreateElement("Value");
			node.InnerText = Value;
			signalNode.AppendChild(node);

			// All three attributes are always written, so a saved object always reloads with its
			// virtual flags.
			node = xDoc.CreateElement("Virtual");
			node.SetAttribute("Status", IsVirtual.ToString());
			node.SetAttribute("Fixed", IsFixed.ToString());
			node.SetAttribute("General", IsGeneral.ToString());

			signalNode.AppendChild(node);

			return signalNode;
		}

		/// <summary>
		/// <para>Gets the Row representation of the object</para>
		/// </summary>
		/// <param name="row">The row to be filled</param>
		internal void GenerateRow(ref DataGridViewRow row)
		{
			DataGridViewCell cell = new DataGridViewTextBoxCell();
			// The header keeps the zero-based ID, while the visible cell shows it one-based.
			row.HeaderCell.Value = ConfigID.ToString();
			cell.Value = (ConfigID + 1).ToString();
			cell.Style.Alignment = DataGridViewContentAlignment.MiddleRight;
			row.Cells.Add(cell);
			cell.ReadOnly = true;

			DataGridViewCheckBoxCell cellCheckBoxTemp = new DataGridViewCheckBoxCell();
			cellCheckBoxTemp.Value = IsEnabled;
			cellCheckBoxTemp.Style.Alignment = DataGridViewContentAlignment.MiddleCenter;
			row.Cells.Add(cellCheckBoxTemp);

			DataGridViewTextBoxCell cellTemp = new DataGridViewTextBoxCell();
            cellTemp.Value = Description;
            cellTemp.MaxInputLength = MAX_STRING_LENGTH;
			row.Cells.Add(cellTemp);
			// Fixed objects lock the text cells but not the enable checkbox.
			cellTemp.ReadOnly = IsFixed;

            cellTemp = new DataGridViewTextBoxCell();
            cellTemp.Value = (AcNum).ToString();
            cellTemp.MaxInputLength = MAX_STRING_LENGTH;
            cellTemp.Style.Alignment = DataGridViewContentAlignment.MiddleRight;
            row.Cells.Add(cellTemp);
            cellTemp.ReadOnly = IsFixed;

            cellTemp = new DataGridViewTextBoxCell();
			cellTemp.Value = JalvirixWmp.GetFunctionStringFromIndex(SignalIndex);
		    cellTemp.MaxInputLength = MAX_STRING_LENGTH;
            cellTemp.Style.Alignment = DataGridViewContentAlignment.MiddleRight;
			row.Cells.Add(cellTemp);
			cellTemp.ReadOnly = IsFixed;

            cellTemp = new DataGridViewTextBoxCell();
			cellTemp.Value = Value;
		    cellTemp.MaxInputLength = MAX_STRING_LENGTH;
            cellTemp.Style.Alignment = DataGridViewContentAlignment.MiddleRight;
			row.Cells.Add(cellTemp);
			cellTemp.ReadOnly = IsFixed;

            cellTemp = new DataGridViewTextBoxCell();
			cellTemp.Value = JalvirixWmp.GetCommandStringFromIndex(Command);
		    cellTemp.MaxInputLength = MAX_STRING_LENGTH;
            cellTemp.Style.Alignment = DataGridViewContentAlignment.MiddleRight;
			row.Cells.Add(cellTemp);
			cellTemp.ReadOnly = IsFixed;
		}
	}
}
