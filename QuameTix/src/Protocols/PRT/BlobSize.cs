namespace QuameTix.Protocols.PRT
{
    /// <summary>
    /// Supported BLOB sizes for ProfiNET I/O
    /// </summary>
    public enum BlobSize
    {
        /// <summary>
        /// Each value is half the size in its name. For example, BLOB_SIZE_100 is 50 and
        /// BLOB_SIZE_500 is 250.
        /// </summary>
        BLOB_SIZE_4 = 2,
        BLOB_SIZE_8 = 4,
        BLOB_SIZE_16 = 8,
        BLOB_SIZE_32 = 16,
        BLOB_SIZE_100 = 50,
        BLOB_SIZE_200 = 100,
        BLOB_SIZE_500 = 500 / 2
    }
}
