/*
 * Wraps one FirmwareRequest under a property named firmware, its only member.
 */
using PeterO.Cbor;
using Newtonsoft.Json;

namespace QuameTix
{
    public class JalvirixServerRequest
    {
        public FirmwareRequest firmware { get; set; }
    }
}
