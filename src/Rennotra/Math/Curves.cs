/*
 * Builds three two-key AnimationCurves over time 0 to 1: a constant value of 1, a straight ramp
 * from 0 to 1, and an ease-in-out ramp from 0 to 1.
 */
using UnityEngine;

namespace Rennotra.Math
{
    public static class Curves
    {
        public static AnimationCurve CreateStraightCurve()
        {
            AnimationCurve ret = new AnimationCurve();

            ret.AddKey(new Keyframe(0, 1));
            ret.AddKey(new Keyframe(1, 1));

            return ret;
        }

        public static AnimationCurve CreateLinearCurve()
        {
            // Tan of 45 degrees is 1, so both keys get slope 1 and the curve becomes the line y =
            // x.
            float coef = Mathf.Tan(45 * Mathf.Deg2Rad);

            AnimationCurve ret = new AnimationCurve();

            ret.AddKey(new Keyframe(0, 0, coef, coef));
            ret.AddKey(new Keyframe(1, 1, coef, coef));

            return ret;
        }

        public static AnimationCurve CreateSmoothCurve()
        {
            AnimationCurve ret = new AnimationCurve();

            ret.AddKey(new Keyframe(0, 0, 0, 0));
            ret.AddKey(new Keyframe(1, 1, 0, 0));

            return ret;
        }
    }
}
