/*
 * Pairs two strings, firmware and irFrame, in one object with no logic.
 */
namespace QuameTix.Protocols.IR.API.Models
{
    public class IrFrameApiModel
    {
        public string firmware { get; set; }
        public string irFrame { get; set; }
    }
}
