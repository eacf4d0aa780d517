/*
 * Describes one server-side BACnet object: its type, naming, units, instance, change-of-value
 * increment, relinquish default, state and map indices, and conversion lists. TypeIndex drives the
 * behaviour. GetRwMode, IsWritable and the type helpers derive capabilities from it, and the three
 * IsValid methods use those helpers to accept or reject text entered for the relinquish default,
 * the number of states and the COV. The validators log any exception and return false instead of
 * throwing it. Copies are made through the copy constructor, which duplicates the two conversion
 * lists.
 */
using QuameTix.JalvirixUtils;
using System;
using System.Collections.Generic;
using System.Linq;
namespace QuameTix.Protocols.BAC
{
    public class BACNetSrvObject
    {
        public BacnetType TypeIndex { get; set; }
        public string Name { get; set; }
        public string Description { get; set; }
        public string Prefix { get; set; }
        public bool Active { get; set; }
        public BACUnits BacUnits { get; set; }
        public int BacInstance { get; set; }
        public int ObjectID { get; set; }
        public bool Polarity { get; set; }
        public float Cov { get; set; }
        public float RelinquishDefault { get; set; }
        public int LutIndex { get; set; }
        public int StatesCount { get; set; }
        public int MapIndex { get; set; }
        public int ExternalID { get; set; }
        public short ConfigID { get; set; }
        /// <summary>
        /// Must not be null when an object is copied, because the copy constructor calls ToList on
        /// it; the default constructor starts it empty.
        /// </summary>
        public List<ConversionId> OperationIDs { get; set; }
        public List<ConversionId> FilterIDs { get; set; }
        public short ConversionID { get; set; }
        public bool UseLinkTables { get; set; }
        public NotificationClassConfig NcConfig { get; set; }
        public bool IsVirtual { get; set; }
        public bool IsFixed { get; set; }
        public bool IsGeneral { get; set; }
        public int GatewayIndex { get; set; }
 
        /// <summary>
        /// Copies every property. FilterIDs and OperationIDs get new lists through ToList, so
        /// adding or removing entries on the copy leaves the source's lists unchanged, while all
        /// other properties are assigned directly.
        /// </summary>
        public BACNetSrvObject(BACNetSrvObject baseObject)
        {
            this.Active = baseObject.Active;
            this.BacInstance = baseObject.BacInstance;
            this.ConfigID = baseObject.ConfigID;
            this.ConversionID = baseObject.ConversionID;
            this.Cov = baseObject.Cov;
            this.Description = baseObject.Description;
            this.ExternalID = baseObject.ExternalID;
            this.FilterIDs = baseObject.FilterIDs.ToList();
            this.IsFixed = baseObject.IsFixed;
            this.IsGeneral = baseObject.IsGeneral;
            this.IsVirtual = baseObject.IsVirtual;
            this.LutIndex = baseObject.LutIndex;
            this.MapIndex = baseObject.MapIndex;
            this.Name = baseObject.Name;
            this.StatesCount = baseObject.StatesCount;
            this.ObjectID = baseObject.ObjectID;
            this.OperationIDs = baseObject.OperationIDs.ToList();
            this.Polarity = baseObject.Polarity;
            this.Prefix = baseObject.Prefix;
            this.RelinquishDefault = baseObject.RelinquishDefault;
            this.TypeIndex = baseObject.TypeIndex;
            this.BacUnits = baseObject.BacUnits;
            this.UseLinkTables = baseObject.UseLinkTables;
            this.NcConfig = baseObject.NcConfig;
            this.GatewayIndex = baseObject.GatewayIndex;
        }
        public BACNetSrvObject() 
        {
            BacUnits = new BACUnits();
            OperationIDs = new List<ConversionId>();
            FilterIDs = new List<ConversionId>();
            // New objects start with GatewayIndex at -1, while copies keep the source's value.
            GatewayIndex = -1;
        }

        /// <summary>
        /// Maps the object type to a conversion direction: the input types AI, BI and MI give
        /// WRITE, the output types AO, BO and MO give READ, and any other type gives READWRITE.
        /// </summary>
        internal ConvReadWrite GetRwMode()
        {
            switch (TypeIndex)
            {
                case BacnetType.AI:
                case BacnetType.BI:
                case BacnetType.MI:
                    return ConvReadWrite.WRITE;
                case BacnetType.AO:
                case BacnetType.BO:
                case BacnetType.MO:
                    return ConvReadWrite.READ;
                default:
                    return ConvReadWrite.READWRITE;
            }
        }

        internal bool IsWritable
        {
            get
            {
                // True for WRITE and READWRITE, so AO, BO and MO are the only types reported as
                // not writable.
                return (GetRwMode() == ConvReadWrite.WRITE || GetRwMode() == ConvReadWrite.READWRITE);
            }
        }
        
        public bool IsMultistate
        {
            get
            {
                return JalvirixBACnet.ObjectIsMultistate(this);
            }
        }

        internal bool IsOutput()
        {
            return JalvirixBACnet.TypeIsOutput(TypeIndex);
        }

        internal bool IsBinary()
        {
            return JalvirixBACnet.TypeIsBinary(TypeIndex);
        }

        internal bool IsAnalog()
        {
            return JalvirixBACnet.TypeIsAnalog(TypeIndex);
        }

        /// <summary>
        /// Accepts only text that passes the number-or-dash check. Outputs then need a real number
        /// and all other types need the dash, and binary outputs must be exactly 0 or 1. For
        /// example, a binary output accepts "1" but rejects "0.5" and "-", while an analog input
        /// accepts only "-".
        /// </summary>
        internal bool IsValidRelinquishDef(string relDefValue)
        {
            try
            {
                if (!TypeUtils.CheckFloatAndDash(relDefValue, out float value, float.MinValue, float.MaxValue)) return false;
                if (IsOutput() && relDefValue == "-") return false;
                if (!IsOutput() && relDefValue != "-") return false;
                if (IsOutput() && IsBinary() && (value != 1 && value != 0)) return false;
                return true;
            }
            catch (Exception ex)
            {
                // Any exception raised while parsing or classifying is logged and treated as
                // invalid input, so the caller gets false instead of an exception.
                SessionLog.WriteError(ex);
                return false;
            }
        }

        /// <summary>
        /// The first check limits input to a number from 0 to 65535 or a dash. Multistate objects
        /// are then checked again as an unsigned 32-bit value, binary objects must give exactly 2,
        /// and every other object must give the dash. For example, "2" passes for a binary object,
        /// "3" fails, and "5" fails for an analog object.
        /// </summary>
        internal bool IsValidNumOfstates(string numStatesValue)
        {
            try
            {
                if (!TypeUtils.CheckUIntAndDash(numStatesValue, out uint value, 0u, 65535u)) return false;
                if (IsMultistate)
                {
                    if (!TypeUtils.CheckUInt32(numStatesValue, out value, 0ul, 4294967295ul)) return false;
                }
                else if (IsBinary())
                {
                    if (value != 2) return false;
                }
                else
                {
                    if (numStatesValue != "-") return false;
                }
                return true;
            }
            catch (Exception ex)
            {
                SessionLog.WriteError(ex);
                return false;
            }
        }

        /// <summary>
        /// Analog objects must also pass a float check bounded to 0 through 65535, so "0.5" passes
        /// while "-5" fails; every other type must give the dash.
        /// </summary>
        internal bool IsValidCov(string covValue)
        {
            try
            {
                if (!TypeUtils.CheckFloatAndDash(covValue, out float value, float.MinValue, float.MaxValue)) return false;
                if (IsAnalog())
                {
                    if (!TypeUtils.CheckFloat(covValue, out value, 0f, 65535f)) return false;
                }
                else
                {
                    if (covValue != "-") return false;
                }
                return true;
            }
            catch (Exception ex)
            {
                SessionLog.WriteError(ex);
                return false;
            }
        }
    }
}
