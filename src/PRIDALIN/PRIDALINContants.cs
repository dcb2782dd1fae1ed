/*
 * The game's package id, sent to the promotion service.
 */
namespace PRIDALIN
{
    public static class PRIDALINContants
    {
        public const string bundleID = "com.eltetix.HalloweenKidsTailor";
    }
}
