/*
 * Describes one configured unit: whether it is enabled, its type, its indoor and outdoor unit
 * indexes, its CSNet table index, the Psc6RadEnabled flag and a linked meter. A unit moves between
 * a Unit XML element, through the XML constructor and ToXml, and a grid row, through GetMyRow and
 * UpdateInfoFromRow, which share the COL_ constants for column positions. Indoor and outdoor
 * indexes are stored zero-based and shown one-based unless removeOffset is true. Both row methods
 * must receive the same flag for values to survive a round trip. Hs_OuUnit only carries an
 * address.
 */
namespace QuameTix.Protocols.HS {
    using System;
    using System.Windows.Forms;
    using System.Xml;

    /// <summary>
    /// Unit object for "Units"
    /// </summary>
    public class HsUnit {

        /// <summary>
        /// Index starts at 0
        /// </summary>
        public int Index {
            get; set;
        }

        /// <summary>
        /// Unit description, assigned directly in the table. Appears as "Unit x - description"
        /// </summary>
        public string Description {
            get; set;
        }

        /// <summary>
        /// Enabled.
        /// </summary>
        public bool Enabled {
            get; set;
        }

        /// <summary>
        /// Unit type
        /// </summary>
        public HsUnitType Type {
            get; set;
        }

        /// <summary>
        /// Indoor Unit Index
        /// </summary>
        public int IndoorUnit {
            get; set;
        }

        /// <summary>
        /// Outdoor unit index
        /// </summary>
        public int OutdoorUnit {
            get; set;
        }

        /// <summary>
        /// Underlaying Index on the MODBUS CSNet Table
        /// </summary>
        public int CsnetIndex {
            // When the XML element has no CsnetIndex attribute, this falls back to Index.
            get; set;
        }

        /// <summary>
        /// If the unit has a PSC-6RAD attached or not.
        /// </summary>
        public Boolean Psc6RadEnabled {
            get; set;
        }

        /// <summary>
        /// Linked meter index
        /// </summary>
        public int MeterIndex { get; set;} = -1;

        /// <summary>
        /// Copy Constructor
        /// </summary>
        /// <param name="baseObject"></param>
        public HsUnit (HsUnit baseObject) {
            Type = baseObject.Type;
            Index = baseObject.Index;
            IndoorUnit = baseObject.IndoorUnit;
            OutdoorUnit = baseObject.OutdoorUnit;
            Description = baseObject.Description;
            Enabled = baseObject.Enabled;
            CsnetIndex = baseObject.CsnetIndex;
            Psc6RadEnabled = baseObject.Psc6RadEnabled;
            MeterIndex = baseObject.MeterIndex;
        }

        /// <summary>
        /// MeterIndex still starts at -1 through its initializer. Description stays null, and
        /// GetMyRow and ToXml both need it to be non-null.
        /// </summary>
        public HsUnit () {
        }
            /// <summary>
            /// XML Node constructor
            /// </summary>
            /// <param name="node"></param>
            public HsUnit (XmlNode node) {
            // These six attributes are required. A missing one makes the indexer return null, and
            // the Value access then throws. Type is stored as the enum's integer value.
            Index = System.Convert.ToInt32(node.Attributes["Index"].Value);
            Enabled = System.Convert.ToBoolean(node.Attributes["Enabled"].Value);
            Description = node.Attributes["Description"].Value;
            Type = (HsUnitType)System.Convert.ToInt32(node.Attributes["Type"].Value);
            IndoorUnit = System.Convert.ToInt32(node.Attributes["IndoorUnit"].Value);
            OutdoorUnit = System.Convert.ToInt32(node.Attributes["OutdoorUnit"].Value);

            // CsnetIndex and Psc6RadEnabled are optional, so elements without them still load.
            // MeterIndex is not read and stays -1.
            CsnetIndex = XmlUtils.GetAttributeWithDefault(node, "CsnetIndex", Index);
            Psc6RadEnabled = XmlUtils.GetAttributeWithDefault(node, "Psc6RadEnabled", false);
        }

        /// <summary>
        /// Generates the fragment XML
        /// </summary>
        /// <param name="xDoc"></param>
        internal XmlNode ToXml (XmlDocument xDoc) {
            XmlElement node = xDoc.CreateElement("Unit");

            node.SetAttribute("Index", Index.ToString());
            node.SetAttribute("Enabled", Enabled.ToString());
            node.SetAttribute("Description", Description.ToString());
            // Type is written as an integer to match the cast in the XML constructor. MeterIndex
            // is not written, so it does not survive a save and reload.
            node.SetAttribute("Type", ((Int32)Type).ToString());
            node.SetAttribute("IndoorUnit", IndoorUnit.ToString());
            node.SetAttribute("OutdoorUnit", OutdoorUnit.ToString());
            node.SetAttribute("CsnetIndex", CsnetIndex.ToString());
            node.SetAttribute("Psc6RadEnabled", Psc6RadEnabled.ToString());

            return node;
        }

        /// <summary>
        /// Column positions shared by GetMyRow, which appends cells in this order, and
        /// UpdateInfoFromRow, which reads them back by index. The outdoor column comes before the
        /// indoor column.
        /// </summary>
        const int COL_ENABLED = 0;
        const int COL_TYPE = 1;
        const int COL_OU = 2;
        const int COL_IU = 3;
        const int COL_CSNETIDX = 4;
        const int COL_DESCRIPTION = 5;
        const int COL_PSC6RAD = 6;

        /// <summary>
        /// Builds a row with the unit information
        /// </summary>
        /// <param name="removeOffset"></param>
        internal System.Windows.Forms.DataGridViewRow GetMyRow(bool removeOffset) {
            DataGridViewRow row = new DataGridViewRow();
            int offset = 1;
            if (removeOffset == true) {
                offset = 0;
            }
            // Add Enabled / Unit
            row.Cells.Add(new DataGridViewCheckAndTextCell() { Value = Enabled, Text = "Unit " + (Index + 1).ToString() });

            // Add unit type
            row.Cells.Add(new DataGridViewTextBoxCell() { Value = JalvirixHs.GetTypeTextFromIndex(Type) });

            // add offset of 1 for reall addressing format
            row.Cells.Add(new DataGridViewTextBoxCell() { Value = (OutdoorUnit + offset).ToString() });
            row.Cells.Add(new DataGridViewTextBoxCell() { Value = (IndoorUnit + offset).ToString() });

            // CsnetIndex is shown and read back without any offset.
            row.Cells.Add(new DataGridViewTextBoxCell() { Value = CsnetIndex.ToString() });
            row.Cells.Add(new DataGridViewTextBoxCell() { Value = Description.ToString() });
            row.Cells.Add(new DataGridViewCheckAndTextCell() { Value = Psc6RadEnabled, Text = QuameTix.Properties.Resources.text_enabled });

            return row;
        }

        /// <summary>
        /// Given a Row on the Data Grid View it extracts the most interesting values
        /// </summary>
        /// <param name="row"></param>
        internal void UpdateInfoFromRow (DataGridViewRow row, bool removeOffset) {
            int offset = 1;
            if (removeOffset == true) {
                offset = 0;
            }
            // Convert.ToBoolean of a null cell value gives false.
            Enabled = System.Convert.ToBoolean(row.Cells[COL_ENABLED].Value);
            // The Type cell must hold a value, and its text must be one that
            // JalvirixHs.GetTypeFromText accepts.
            Type = JalvirixHs.GetTypeFromText(row.Cells[COL_TYPE].Value.ToString());
            // Reverses the offset that GetMyRow adds; for example, a cell showing 5 gives 4 when
            // removeOffset is false. A null cell converts to 0 and so gives -1 with the offset
            // applied.
            IndoorUnit = System.Convert.ToInt32(row.Cells[COL_IU].Value) - offset;
            OutdoorUnit = System.Convert.ToInt32(row.Cells[COL_OU].Value) - offset;
            CsnetIndex = System.Convert.ToInt32(row.Cells[COL_CSNETIDX].Value);
            // A cleared description cell becomes an empty string, which keeps Description non-null
            // for ToXml and GetMyRow.
            Description = row.Cells[COL_DESCRIPTION].Value == null ? "" : row.Cells[COL_DESCRIPTION].Value.ToString();
            Psc6RadEnabled = System.Convert.ToBoolean(row.Cells[COL_PSC6RAD].Value);
        }
    }

    /// <summary>
    /// Outdoor Unit for Hisense
    /// </summary>
    public struct Hs_OuUnit {
        /// <summary>
        /// The effective address of the unit (address in head unit)
        /// </summary>
        public int Address {
            get; set;
        }
    }
}
