/*
 * PublicId/Value pair that IrModel copies into its Uuids dictionary, keyed by PublicId.
 */
namespace QuameTix.Protocols.IR.API
{
    public class UuidApiModel
    {
        public int PublicId { get; set; }
        public int Value { get; set; }
    }
}
