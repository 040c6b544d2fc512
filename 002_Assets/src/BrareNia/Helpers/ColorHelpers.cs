/*
 * Color helpers that replace a color's alpha, set a sprite renderer's alpha in place, and copy a
 * UI color block.
 */
using UnityEngine;
using UnityEngine.UI;

namespace Assets.BrareNia.Helpers
{
    public static class ColorHelpers
    {
        public static Color WithAlphaPercentage(this Color c, float alpha)
        {
            // The alpha is forwarded unchanged, so it uses the 0 to 1 range of Color.
            return c.WithAlpha(alpha);
        }
        
        public static Color WithAlpha(this Color c, float alpha)
        {
            return new Color(c.r, c.g, c.b, alpha);
        }
        public static Color WithAlpha(this SpriteRenderer sr, float alpha)
        {
            // Writes the new color to the renderer and returns it.
            return sr.color = sr.color.WithAlpha(alpha);
        }

        public static ColorBlock Copy(this ColorBlock b)
        {
            return new ColorBlock
            {
                normalColor = b.normalColor,
                colorMultiplier = b.colorMultiplier,
                disabledColor = b.disabledColor,
                fadeDuration = b.fadeDuration,
                highlightedColor = b.highlightedColor,
                pressedColor = b.pressedColor
            };
        }
    }
}
