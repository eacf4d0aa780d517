/*
 * Blob size options and result codes for PRT file creation, reports and UDT generation.
 */
namespace QuameTix.Protocols.PRT {
    /// <summary>
    /// Each value is half the number in its name (BLOB_SIZE_100 is 50), so casting a member to int
    /// does not give that number.
    /// </summary>
    public enum BlobSizeEnum {
        BLOB_SIZE_4 = 2,
        BLOB_SIZE_8 = 4,
        BLOB_SIZE_16 = 8,
        BLOB_SIZE_32 = 16,
        BLOB_SIZE_100 = 50,
        BLOB_SIZE_200 = 100,
        BLOB_SIZE_500 = 250
    }

    /// <summary>
    /// OK is 3 and ERROR_INVALIDFILE is 0, so a value that was never set reads as a failure.
    /// </summary>
    public enum PrtFileCreator_Error {
        ERROR_INVALIDFILE,
        ERROR_DENY,
        ERROR_UNKNOWN,
        OK
    }

    /// <summary>
    /// NO_ERROR comes last, so the default value is ERROR_GENERATE_XLS.
    /// </summary>
    public enum PrtReport_Error {
        ERROR_GENERATE_XLS,
        ERROR_INVALID_FILE,
        ERROR_UNKNOWN,
        NO_ERROR
    }

    public enum PrtUdt_Error {
        ERROR_GENERATE_UDT,
        ERROR_INVALID_FILE,
        ERROR_UNKNOWN,
        NO_ERROR
    }
}
