/*
 * Theme-aware behaviour for UI Images that reads and writes each Image's color, so the generic
 * base can keep or override alpha.
 */
using UnityEngine;
using UnityEngine.UI;

namespace Assets.Scripts.Behaviours
{
    public class ImageThemeAwareBehaviour : GenericThemeAwareBehaviour<Image>
    {
        protected override Color GetColor(Image t)
        {
            return t.color;
        }

        protected override void SetColor(Image t, Color c)
        {
            t.color = c;
        }
    }
}
