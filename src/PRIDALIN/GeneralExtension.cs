/*
 * GeneralExtension: small extensions used across the framework (curve correction).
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
    }
}
