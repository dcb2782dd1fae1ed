/*
 * TimeX: per-channel time scales a script can read and set; all start at 1.
 */
namespace PRIDALIN
{
    public static class TimeX
    {
        public static float[] timeScale = { 1f, 1f };
    }
}
