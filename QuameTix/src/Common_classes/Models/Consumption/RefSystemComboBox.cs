
/*
 * Pairs an Index with a RefID as two settable integer properties.
 */
namespace QuameTix.Common_classes.Models.Consumption
{
    public class RefSystemComboBox
    {
        public int Index { get; set; }
        public int RefID { get; set; }
    }
}
