/*
 * Arc interpolation between points and RectTransform resizing.
 */
using UnityEngine;

namespace Assets.BrareNia.Helpers
{
    public static class TransformHelpers
    {
        public static Vector3 MoveInArc(Vector3 startPos, Vector3 endPos, float fFraction)
        {
            var vMidA = endPos - startPos;
            var vMidB = startPos;
            vMidB.x += vMidA.x * fFraction;
            // Adds a sine bump of one unit at the midpoint: going from (0,0) to (4,0), a fraction
            // of 0.5 gives (2,1). The z value stays at the start's.
            vMidB.y += vMidA.y * fFraction + Mathf.Sin(fFraction * Mathf.PI);
            return vMidB;
        }

        public static void SetSize(this RectTransform rect, float xsize, float ysize = -1)
        {
            // The -1 default makes the rect square.
            if (ysize == -1)
                ysize = xsize;
            rect.SetSizeWithCurrentAnchors(RectTransform.Axis.Horizontal, xsize);
            rect.SetSizeWithCurrentAnchors(RectTransform.Axis.Vertical, ysize);
        }
    }
}
