/*
 * Generic base that paints a theme colour onto an array of targets of type T. Subclasses supply
 * how to read and write a target's colour. Alpha is forced to CustomAlpha, kept from each target,
 * or taken from the theme colour, in that order of precedence.
 */
using Assets.BrareNia.Helpers;
using UnityEngine;

namespace Assets.Scripts.Behaviours
{
    public abstract class GenericThemeAwareBehaviour<T> : BaseThemeAwareBehaviour
    {
        public T[] Objects;
        public float CustomAlpha = -1f;

        public bool MaintainAlpha;
        public bool SkipChildren = true;

        protected override void ProcessColor(Color color)
        {
            if (Objects == null)
                return;

            for (int i = 0; i < Objects.Length; i++)
            {
                var target = color;
                // -1 marks no custom alpha, and any other value wins over MaintainAlpha. For
                // example, theme colour (1,0,0,1) with CustomAlpha 0.5 gives (1,0,0,0.5).
                if (CustomAlpha != -1f)
                {
                    target = color.WithAlpha(CustomAlpha);
                }
                else if (MaintainAlpha)
                {
                    target = color.WithAlpha(GetColor(Objects[i]).a);
                }
                SetColor(Objects[i], target);
            }
        }
        protected override void Awake()
        {
            // Targets are gathered before base.Awake, because it applies the theme straight away
            // and needs Objects filled. With SkipChildren true, only this GameObject's own
            // components are used.
            if (Objects == null || Objects.Length == 0)
            {
                if (!SkipChildren)
                {
                    Objects = GetComponentsInChildren<T>();
                }
                else
                {
                    Objects = GetComponents<T>();
                }   
            }
            base.Awake();
        }
        protected abstract Color GetColor(T t);
        protected abstract void SetColor(T t, Color c);
    }
}
