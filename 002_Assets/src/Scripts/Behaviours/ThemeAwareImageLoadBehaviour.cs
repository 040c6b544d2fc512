/*
 * Swaps this Image's sprite for the variant of the same name in the current theme's Resources
 * folder whenever the theme changes.
 */
using Assets.Scripts.Model;
using Assets.Scripts.Services;
using Assets.Scripts.Views;
using UnityEngine;
using UnityEngine.Serialization;
using UnityEngine.UI;

namespace Assets.Scripts.Behaviours
{
    [RequireComponent(typeof(Image))]
    public class ThemeAwareImageLoadBehaviour : BaseGameView
    {
        public string ThemeSpritesPath = "Sprites/Theme/";
        Image _img;
        string _name;

        protected override void Awake()
        {
            base.Awake();
            _img = GetComponent<Image>();
            // Captured once, so the image must have a sprite assigned in the editor. Later theme
            // swaps reuse this name, not the name of the newly loaded sprite.
            _name = _img.sprite.name;
            ThemeChanged();
        }

        protected override void ThemeChanged(Theme obj)
        {
            base.ThemeChanged(obj);
            // Builds a path such as ThemeSpritesPath, then the theme Id, a slash and the original
            // sprite name.
            string path = ThemeSpritesPath + obj.Id + "/" + _name;
            _img.sprite = Resources.Load<Sprite>(path);
        }
    }
}
