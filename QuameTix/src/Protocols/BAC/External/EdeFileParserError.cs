/*
 * Seven parser results valued 0 to 6; FILE_NOT_VALID is 0 and the default, while OK is 5.
 */
namespace QuameTix.Protocols.BAC.External
{
    public enum EdeFileParserError {
        FILE_NOT_VALID,
        IMPORT_DEVICE,
        IMPORT_OBJECT,
        HANDLER_OBJECT,
        CANCEL,
        OK,
        ERROR
    }
}
