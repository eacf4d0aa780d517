/*
 * Four recipient kinds valued 0 to 3 in order; DEVICE is the default.
 */
namespace QuameTix.Protocols.BAC
{
    public enum BacRecipientType
    {
        DEVICE,
        ADDRESS_IP,
        ADDRESS_MSTP,
        ADDRESS_OTHER
    }
}
