/*
 * Three schemas valued 0 to 2 in order; SCHEMA_16 is the default.
 */
namespace QuameTix.Protocols.KNX.External
{
    public enum KnxProjectSchema
    {
        SCHEMA_16,
        SCHEMA_20,
        SCHEMA_22
    }
}
