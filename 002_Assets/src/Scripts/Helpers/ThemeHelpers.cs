/*
 * Recolors Unity button and toggle states by building a new ColorBlock and assigning it back,
 * since the colors property hands out a copy of the struct.
 */
using UnityEngine;
using UnityEngine.UI;

namespace Assets.Scripts.Helpers
{
    public static class ThemeHelpers
    {
        /// <summary>
        /// Arguments are passed on in CreateColorBlock's order, pressed before disabled, so
        /// innactiveColor ends up as the disabled color.
        /// </summary>
        public static void ApplyHighlightColorToButton(this Button button, Color highlightColor,
            Color? normalColor = null, Color? innactiveColor = null, Color? pressedColor = null)
        {
            button.colors = button.colors.CreateColorBlock(highlightColor, normalColor, pressedColor, innactiveColor);
        }

        public static void ApplyHighlightAndNormalColorToToogle(this Toggle tog, Color highlightColor, Color normalColor)
        {
            tog.colors = tog.colors.CreateColorBlock(highlightColor, normalColor);
        }

        /// <summary>
        /// Each null color keeps the source block's value, and colorMultiplier and fadeDuration are
        /// always copied; passing only highlightColor changes just the highlighted color.
        /// </summary>
        public static ColorBlock CreateColorBlock(this ColorBlock block, Color? highlightColor = null,
            Color? normalColor = null, Color? pressedColor = null, Color? disabledColor = null)
        {
            return new ColorBlock()
            {
                highlightedColor = highlightColor.HasValue ? highlightColor.Value : block.highlightedColor,
                disabledColor = disabledColor.HasValue ? disabledColor.Value : block.disabledColor,
                normalColor = normalColor.HasValue ? normalColor.Value : block.normalColor,
                pressedColor = pressedColor.HasValue ? pressedColor.Value : block.pressedColor,
                colorMultiplier = block.colorMultiplier,     // not colorizable
                fadeDuration = block.fadeDuration,                        // not colorizable
            };
        }
    }
}
