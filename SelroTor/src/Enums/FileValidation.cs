/*
 * States of a file validation, with implicit values from IDLE as 0 up to ERROR as 4.
 */
namespace SelroTor.Enums
{
    public enum FileValidation
    {
        IDLE,
        WAITING,
        OK,
        NOT_RECEIVED,
        ERROR
    }
}
