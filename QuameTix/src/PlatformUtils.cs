/*
 * Maps a platform code to PlatformGw: "700 Series" gives RT, while "V6" and any other code, null
 * included, give KTS.
 */
namespace QuameTix
{
    public static class PlatformUtils
    {
        public const string RT_PLATFORM = "700 Series";
        public const string KTS_PLATFORM = "V6";
        public static PlatformGw GetPlatformByCode(string code)
        {
            switch (code)
            {
                case RT_PLATFORM:
                    return PlatformGw.RT;
                case KTS_PLATFORM:
                    return PlatformGw.KTS;
                default:
                    return PlatformGw.KTS;
            }
        }

    }
}
