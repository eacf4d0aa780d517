/*
 * Three colour types valued 0 to 2 in order; TUNEABLE_WHITE is the default.
 */
namespace QuameTix.Protocols.DALI
{
    public enum DaliTypeColor
    {
        TUNEABLE_WHITE,
        RGB,
        RGBW
    }
}
