/*
 * Adapts the generic theme-aware colouring to UI Text by reading and writing its color.
 */
using Assets.Scripts.Services;
using UnityEngine;
using UnityEngine.UI;

namespace Assets.Scripts.Behaviours
{
    public class TextThemeAwareBehaviour : GenericThemeAwareBehaviour<Text>
    {
        protected override Color GetColor(Text t) => t.color;

        protected override void SetColor(Text t, Color c) => t.color = c;
    }

}
