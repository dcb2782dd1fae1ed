/*
 * GeneralExtension: small extensions used across the framework (curve correction, ASCII bytes).
 */
using UnityEngine;

namespace PRIDALIN
{
    public static class GeneralExtension
    {
        public static void CorrectThePRIDALINCurve(this PRIDALINAnimationCurve curve)
        {
            if (curve != null)
                curve.CorrectBrivaZoCurve();
        }

        public static byte[] GetASCIIBytes(this string s)
        {
            return System.Text.Encoding.ASCII.GetBytes(s);
        }
    }
}
