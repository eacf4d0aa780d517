/*
 * Holds an outdoor unit's Address, which JalvirixSM.GetRelativeOUIndex matches against OUid, and
 * IdxCommErr. CopyFrom, the copy constructor and CopyTo each copy both values.
 */
namespace QuameTix.Protocols.SM
{
    public class SM_OUUnit : Common.Models.IModel<SM_OUUnit>
    {
        public int Address { get; set; }
        public int IdxCommErr { get; set; }

        public SM_OUUnit(SM_OUUnit baseObject)
        {
            CopyFrom(baseObject);
        }

        public SM_OUUnit()
        {
        }

        public void CopyFrom(SM_OUUnit baseObject)
        {
            Address = baseObject.Address;
            IdxCommErr = baseObject.IdxCommErr;
        }

        public SM_OUUnit CopyTo()
        {
            return new SM_OUUnit
            {
                IdxCommErr = IdxCommErr,
                Address = Address,
            };
        }

    }
}
