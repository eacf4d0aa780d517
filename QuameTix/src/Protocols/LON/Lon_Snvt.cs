using System.Collections.Generic;

namespace QuameTix.Protocols.LON
{
    /// <summary>
    /// A network variable type with its items. Number and Name identify it in the SNVT combo.
    /// </summary>
    public class Lon_Snvt
    {
        /// <summary>
        /// The SNVT items within an SNVT
        /// </summary>
        public List<Snvt_Item> SnvtItems { get; set; }

        /// <summary>
        /// The SNVT number
        /// </summary>
        public int Number { get; set; }

        /// <summary>
        /// The SNVT name
        /// </summary>
        public string Name { get; set; }

        /// <summary>
        /// Indicates whether the given SNVT is a custom SNVT or not.
        /// </summary>
        public bool IsCustom { get; set; }


        public Lon_Snvt(Lon_Snvt baseObject)
        {
            IsCustom = baseObject.IsCustom;
            Name = baseObject.Name;
            Number = baseObject.Number;
            // The item list is shared with the base object, not copied, so changes to one object's
            // items show in the other.
            SnvtItems = baseObject.SnvtItems;
        }

        public Lon_Snvt()
        {
            SnvtItems = new List<Snvt_Item>();
        }
    }
}
