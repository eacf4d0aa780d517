/*
 * Holds one SM unit's type, index, linked indoor and outdoor units, description, enabled flag,
 * temperature sensor and linked meter. SMObject.GenerateRow finds units by their position in a
 * list and reads Description, IndoorUnit and OutdoorUnit, with -1 meaning no indoor or outdoor
 * unit.
 */
namespace QuameTix.Protocols.SM {
    /// <summary>
    /// SM unit.
    /// </summary>
    public class SMUnit {
        /// <summary>
        /// Type (depending on the Interface)
        /// </summary>
        public SmUnitType Type {
            get; set;
        }

        /// <summary>
        /// Index
        /// </summary>
        public int Index {
            get; set;
        }

        /// <summary>
        /// Linked Indoor unit
        /// </summary>
        public int IndoorUnit {
            get; set;
        }

        /// <summary>
        /// Linked Outdoor unit
        /// </summary>
        public int OutdoorUnit {
            get; set;
        }

        /// <summary>
        /// Unit description
        /// </summary>
        public string Description {
            get; set;
        }

        /// <summary>
        /// If the unit is enabled
        /// </summary>
        public bool Enabled {
            get; set;
        }

        /// <summary>
        /// Unit Temperature Sensor
        /// </summary>
        public SmTempSensor TempSensor {
            get; set;
        }

        /// <summary>
        /// Linked meter index
        /// </summary>
        public int MeterIndex { get; set; } = -1;

        /// <summary>
        /// Copy Constructor
        /// </summary>
        /// <param name="baseObject"></param>
        public SMUnit (SMUnit baseObject) {
            // Copies every property, including MeterIndex, so a copy keeps its meter link.
            Type = baseObject.Type;
            Index = baseObject.Index;
            IndoorUnit = baseObject.IndoorUnit;
            OutdoorUnit = baseObject.OutdoorUnit;
            Description = baseObject.Description;
            Enabled = baseObject.Enabled;
            TempSensor = baseObject.TempSensor;
            MeterIndex = baseObject.MeterIndex;
        }
        /// <summary>
        /// MeterIndex starts at -1 from its initializer, and every other property keeps its type
        /// default. Description is therefore null, and IndoorUnit and OutdoorUnit are 0 rather than
        /// the -1 that means none.
        /// </summary>
        public SMUnit () {
        }
    }
}
