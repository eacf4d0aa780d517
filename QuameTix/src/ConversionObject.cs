/*
 * Builds one protocol-neutral description of a datapoint from the point objects of many field
 * protocols, with one constructor per source type. Each constructor takes the source's filter and
 * operation ID lists, sets a type descriptor text, and sets a read/write direction. The direction
 * comes from each protocol's own flags, command or enum. For the objects that expose IsStatus, a
 * status object becomes WRITE and any other becomes READ. The parameterless constructor covers
 * objects built up field by field.
 */
using System;
using System.Collections.Generic;
using QuameTix.Protocols.BAC;
using QuameTix.Protocols.ASCII;
using QuameTix.Protocols.DALI;
using QuameTix.Protocols.KNX;
using QuameTix.Protocols.MB;
using QuameTix.Protocols.ME;
using QuameTix.Protocols.SM;
using QuameTix.Protocols.HS;
using QuameTix.Protocols.PA;
using QuameTix.Protocols.AHU;
using QuameTix.Protocols.MD;
using QuameTix.Protocols.FJ;
using QuameTix.Protocols.MBUS;
using QuameTix.Protocols.PRT;
using QuameTix.Protocols.LON;
using QuameTix.Protocols.I4B.Internal;
using QuameTix.Protocols.I4B;
using QuameTix.Protocols.LG;
using QuameTix.Protocols.OCPP;
using QuameTix.Protocols.WMP;
using QuameTix.Protocols.MH;

namespace QuameTix
{
    public class ConversionObject
    {
        /// <summary>
        /// Type text for the point, obtained through a protocol helper or an enum name; several
        /// protocols leave it empty, and M-Bus uses a fixed text.
        /// </summary>
        public string TypeDescriptor { get; set; }
        /// <summary>
        /// Direction of the point, taken from protocol-specific flags in each constructor; the
        /// parameterless constructor leaves it at the enum's zero value.
        /// </summary>
        public ConvReadWrite RwMode { get; set; }

        /// <summary>
        /// Both ID lists are taken from the source object in every protocol constructor, so they
        /// are whatever that object holds.
        /// </summary>
        public List<ConversionId> FilterIDs { get; set; }
        public List<ConversionId> OperationIDs { get; set;}

        /// <summary>
        /// Starts with empty ID lists so callers can add entries at once; TypeDescriptor stays null
        /// here, unlike the protocol constructors.
        /// </summary>
        public ConversionObject()
        {
            FilterIDs = new List<ConversionId>();
            OperationIDs = new List<ConversionId>();
        }

        /// <summary>
        /// The input test runs before the output test, so an object that passes both is READ; one
        /// that passes neither becomes READWRITE.
        /// </summary>
        public ConversionObject(BACNetSrvObject BacSrvObj)
        {
            FilterIDs = BacSrvObj.FilterIDs;
            OperationIDs = BacSrvObj.OperationIDs;

            TypeDescriptor = JalvirixBACnet.ParseBacTypeString(BacSrvObj.TypeIndex);
            if (JalvirixBACnet.ObjectIsInput(BacSrvObj))
            {
                RwMode = ConvReadWrite.READ;
            }
            else if (JalvirixBACnet.ObjectIsOutput(BacSrvObj))
            {
                RwMode = ConvReadWrite.WRITE;
            }
            else
            {
                RwMode = ConvReadWrite.READWRITE;
            }
        }

        /// <summary>
        /// The descriptor and the direction both come from the object's RwMode; any value other
        /// than READ or WRITE falls through to READWRITE.
        /// </summary>
        public ConversionObject(AsciiObject asciiObj)
        {
            FilterIDs = asciiObj.FilterIDs;
            OperationIDs = asciiObj.OperationIDs;

            TypeDescriptor = JalvirixAscii.GetRWStringFromIndex(asciiObj.RwMode);
            if (asciiObj.RwMode == AsciiReadWrite.READ)
            {
                RwMode = ConvReadWrite.READ;
            }
            else if (asciiObj.RwMode == AsciiReadWrite.WRITE)
            {
                RwMode = ConvReadWrite.WRITE;
            }
            else
            {
                RwMode = ConvReadWrite.READWRITE;
            }
        }
        /// <summary>
        /// The descriptor is the enum name of the Format; READ maps to READ, TRIGGER to WRITE, and
        /// every other value to READWRITE.
        /// </summary>
        public ConversionObject(MbsObject mbsObject)
        {
            FilterIDs = mbsObject.FilterIDs;
            OperationIDs = mbsObject.OperationIDs;
            

            TypeDescriptor = mbsObject.Format.ToString();
            if (mbsObject.ReadWrite == MbsReadWrite.READ)
            {
                RwMode = ConvReadWrite.READ;
            }
            else if (mbsObject.ReadWrite == MbsReadWrite.TRIGGER)
            {
                RwMode = ConvReadWrite.WRITE;
            }
            else
            {
                RwMode = ConvReadWrite.READWRITE;
            }
        }

        /// <summary>
        /// Router objects carry no per-point type or direction here, so the descriptor is empty and
        /// the direction is fixed at READWRITE.
        /// </summary>
        public ConversionObject(MbsRouterObject mbsObject)
        {
            FilterIDs = mbsObject.FilterIDs;
            OperationIDs = mbsObject.OperationIDs;


            TypeDescriptor = "";

            RwMode = ConvReadWrite.READWRITE;
        }

        /// <summary>
        /// Direction is built from four flags: R or T make the point readable, and U or W make it
        /// writable.
        /// </summary>
        public ConversionObject(KnxComObject knxObject)
        {
            FilterIDs = knxObject.FilterIDs;
            OperationIDs = knxObject.OperationIDs;
            
            TypeDescriptor = JalvirixKnx.GetDPTDescriptionFromValue(knxObject.Dpt.Value);

            var isReadable = knxObject.R || knxObject.T;
            var isWritable = knxObject.U || knxObject.W;

            // Examples: R with W gives READWRITE, T alone gives READ, and W alone gives WRITE. A
            // point with no flag set also ends in the last branch and becomes WRITE.
            if (isReadable && isWritable)
            {
                RwMode = ConvReadWrite.READWRITE;
            }
            else if (isReadable)
            {
                RwMode = ConvReadWrite.READ;
            }
            else
            {
                RwMode = ConvReadWrite.WRITE;
            }
        }

        /// <summary>
        /// IsStatus true gives WRITE and false gives READ, so this constructor never yields
        /// READWRITE; the same mapping recurs in most constructors below that read IsStatus.
        /// </summary>
        public ConversionObject(DaliObject daliObject)
        {
            FilterIDs = daliObject.FilterIDs;
            OperationIDs = daliObject.OperationIDs;

            TypeDescriptor = "";
            if (daliObject.IsStatus)
            {
                RwMode = ConvReadWrite.WRITE;
            }
            else
            {
                RwMode = ConvReadWrite.READ;
            }
        }

        /// <summary>
        /// Descriptor is the Format enum name; the direction is READWRITE whatever the object
        /// holds.
        /// </summary>
        public ConversionObject(MbmObject mbmObject)
        {
            FilterIDs = mbmObject.FilterIDs;
            OperationIDs = mbmObject.OperationIDs;

            TypeDescriptor = mbmObject.Format.ToString();
                RwMode = ConvReadWrite.READWRITE;
        }

        public ConversionObject(MeObject meObject)
        {
            FilterIDs = meObject.FilterIDs;
            OperationIDs = meObject.OperationIDs;
            
            TypeDescriptor = "";
            if (meObject.IsStatus)
            {
                RwMode = ConvReadWrite.WRITE;
            }
            else
            {
                RwMode = ConvReadWrite.READ;
            }
        }

        public ConversionObject(SMObject smObject)
        {
            FilterIDs = smObject.FilterIDs;
            OperationIDs = smObject.OperationIDs;
            
            TypeDescriptor = "";
            if (smObject.IsStatus)
            {
                RwMode = ConvReadWrite.WRITE;
            }
            else
            {
                RwMode = ConvReadWrite.READ;
            }
        }

        public ConversionObject(HsObject hsObject)
        {
            FilterIDs = hsObject.FilterIDs;
            OperationIDs = hsObject.OperationIDs;
            
            TypeDescriptor = "";
            if (hsObject.IsStatus)
            {
                RwMode = ConvReadWrite.WRITE;
            }
            else
            {
                RwMode = ConvReadWrite.READ;
            }
        }

        public ConversionObject(PAObject paObject)
        {
            FilterIDs = paObject.FilterIDs;
            OperationIDs = paObject.OperationIDs;

            TypeDescriptor = "";
            if (paObject.IsStatus)
            {
                RwMode = ConvReadWrite.WRITE;
            }
            else
            {
                RwMode = ConvReadWrite.READ;
            }
        }

        public ConversionObject(PAAHUObject paAhuObject)
        {
            FilterIDs = paAhuObject.FilterIDs;
            OperationIDs = paAhuObject.OperationIDs;

            TypeDescriptor = "";
            if (paAhuObject.IsStatus)
            {
                RwMode = ConvReadWrite.WRITE;
            }
            else
            {
                RwMode = ConvReadWrite.READ;
            }
        }

        public ConversionObject(MdObject mdObject)
        {
            FilterIDs = mdObject.FilterIDs;
            OperationIDs = mdObject.OperationIDs;

            TypeDescriptor = "";
            if (mdObject.IsStatus)
            {
                RwMode = ConvReadWrite.WRITE;
            }
            else
            {
                RwMode = ConvReadWrite.READ;
            }
        }

        public ConversionObject(FJObject fjObject)
        {
            FilterIDs = fjObject.FilterIDs;
            OperationIDs = fjObject.OperationIDs;

            TypeDescriptor = "";
            if (fjObject.IsStatus)
            {
                RwMode = ConvReadWrite.WRITE;
            }
            else
            {
                RwMode = ConvReadWrite.READ;
            }
        }

        /// <summary>
        /// M-Bus points get a fixed analog-measure descriptor and are always READ, whatever the
        /// object holds.
        /// </summary>
        public ConversionObject(MbusObject mbusObject)
        {
            FilterIDs = mbusObject.FilterIDs;
            OperationIDs = mbusObject.OperationIDs;

            TypeDescriptor = "Measure (analog)";
            RwMode = ConvReadWrite.READ;
        }

        /// <summary>
        /// Same direction logic as the BACnet server constructor; the descriptor comes from the
        /// client object's Type instead of TypeIndex.
        /// </summary>
        public ConversionObject(BACNetClientObject bacObject)
        {
            FilterIDs = bacObject.FilterIDs;
            OperationIDs = bacObject.OperationIDs;

            TypeDescriptor = JalvirixBACnet.ParseBacTypeString(bacObject.Type);
            if (JalvirixBACnet.ObjectIsInput(bacObject))
            {
                RwMode = ConvReadWrite.READ;
            }
            else if (JalvirixBACnet.ObjectIsOutput(bacObject))
            {
                RwMode = ConvReadWrite.WRITE;
            }
            else
            {
                RwMode = ConvReadWrite.READWRITE;
            }
        }

        public ConversionObject(PrtObject prtObject)
        {
            FilterIDs = prtObject.FilterIDs;
            OperationIDs = prtObject.OperationIDs;

            TypeDescriptor = JalvirixAb.ConvertDataTypeToString(prtObject.DataType);
            // INPUT is the read direction (see JalvirixPrt); OUTPUT maps to WRITE. This constructor
            // never yields READWRITE.
            if (prtObject.Direction == PrtDirection.INPUT)
            {
                RwMode = ConvReadWrite.READ;
            }
            else
            {
                RwMode = ConvReadWrite.WRITE;
            }
        }

        /// <summary>
        /// The descriptor is the name of the object's own RwMode value, while the direction here is
        /// always READWRITE.
        /// </summary>
        public ConversionObject(LonObject lonObject)
        {
            FilterIDs = lonObject.FilterIDs;
            OperationIDs = lonObject.OperationIDs;

            TypeDescriptor = lonObject.RwMode.ToString();
            RwMode = ConvReadWrite.READWRITE;
        }

        /// <summary>
        /// Same as the LON constructor: the descriptor is the enum name of RWMode, and the
        /// direction is fixed at READWRITE.
        /// </summary>
        public ConversionObject(I4BObject stcObject)
        {
            FilterIDs = stcObject.FilterIDs;
            OperationIDs = stcObject.OperationIDs;

            TypeDescriptor = stcObject.RWMode.ToString();
            RwMode = ConvReadWrite.READWRITE;
        }

        /// <summary>
        /// LG status objects map to WRITE and all others to READ.
        /// </summary>
        public ConversionObject(LGObject lgObject)
        {
            FilterIDs = lgObject.FilterIDs;
            OperationIDs = lgObject.OperationIDs;

            TypeDescriptor = "";
            if (lgObject.IsStatus)
            {
                RwMode = ConvReadWrite.WRITE;
            }
            else
            {
                RwMode = ConvReadWrite.READ;
            }
        }

        public ConversionObject(OcppObject ocppObject)
        {
            FilterIDs = ocppObject.FilterIDs;
            OperationIDs = ocppObject.OperationIDs;

            TypeDescriptor = "";
            if (ocppObject.IsStatus)
            {
                RwMode = ConvReadWrite.WRITE;
            }
            else
            {
                RwMode = ConvReadWrite.READ;
            }
        }

        /// <summary>
        /// GET maps to READ and SET to WRITE; any other command falls through to READWRITE.
        /// </summary>
        public ConversionObject(WmpObject wmpObj)
        {
            FilterIDs = wmpObj.FilterIDs;
            OperationIDs = wmpObj.OperationIDs;

            TypeDescriptor = "";
            if (wmpObj.Command == WmpCommand.GET)
            {
                RwMode = ConvReadWrite.READ;
            }
            else if (wmpObj.Command == WmpCommand.SET)
            {
                RwMode = ConvReadWrite.WRITE;
            }
            else
            {
                RwMode = ConvReadWrite.READWRITE;
            }
        }

        /// <summary>
        /// Same IsStatus mapping as the other status-flag protocols: a status object is WRITE and
        /// any other is READ.
        /// </summary>
        public ConversionObject(MhObject mhObject)
        {
            FilterIDs = mhObject.FilterIDs;
            OperationIDs = mhObject.OperationIDs;

            TypeDescriptor = "";
            if (mhObject.IsStatus)
            {
                RwMode = ConvReadWrite.WRITE;
            }
            else
            {
                RwMode = ConvReadWrite.READ;
            }
        }
    }
}
