/*
 * Holds an object's identifier, its external identifier and its virtual and general flags; the
 * copy constructor copies all four values, so the new instance can be edited without changing the
 * source.
 */
namespace QuameTix.Protocols.BAC
{
    public class BACNetObjectIDStruct
    {
        public int ObjectID { get; set; }
        public int ExternalID { get; set; }
        public bool IsVirtual { get; set; }
        public bool IsGeneral { get; set; }
        public BACNetObjectIDStruct() { }

        public BACNetObjectIDStruct(BACNetObjectIDStruct baseObject)
        {
            this.ExternalID = baseObject.ExternalID;
            this.IsGeneral = baseObject.IsGeneral;
            this.IsVirtual = baseObject.IsVirtual;
            this.ObjectID = baseObject.ObjectID;
        }

    }
}
