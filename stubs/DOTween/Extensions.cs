// Stand-in for DOTween's shortcut and settings extensions (DG.Tweening): the tweens the scripts make of transforms and
// UI graphics, OnComplete and WaitForCompletion. Durations are not waited; see DOTween.cs.
using UnityEngine;
using UnityEngine.UI;

namespace DG.Tweening
{
    public static class ShortcutExtensions
    {
        /// <summary>
        /// Here, as in each shortcut below, duration is never read, unlike DOTween, which animates
        /// toward endValue over that many seconds.
        /// </summary>
        public static Tweener DOLocalMoveX(this Transform target, float endValue, float duration)
        {
            return new Tweener(target, () => target.localPosition = new Vector3(endValue, target.localPosition.y, target.localPosition.z));
        }

        public static Tweener DOLocalMoveY(this Transform target, float endValue, float duration)
        {
            return new Tweener(target, () => target.localPosition = new Vector3(target.localPosition.x, endValue, target.localPosition.z));
        }

        public static Tweener DOMoveY(this Transform target, float endValue, float duration)
        {
            return new Tweener(target, () => target.position = new Vector3(target.position.x, endValue, target.position.z));
        }

        public static Tweener DOScale(this Transform target, float endValue, float duration)
        {
            return new Tweener(target, () => target.localScale = new Vector3(endValue, endValue, endValue));
        }

        public static Tweener DOColor(this Graphic target, Color endValue, float duration)
        {
            return new Tweener(target, () => target.color = endValue);
        }

        public static Tweener DOFade(this Graphic target, float endValue, float duration)
        {
            return new Tweener(target, () => target.color = new Color(target.color.r, target.color.g, target.color.b, endValue));
        }
    }

    public static class TweenSettingsExtensions
    {
        public static T OnComplete<T>(this T t, TweenCallback action) where T : Tween
        {
            t.onComplete = action;
            return t;
        }
    }

    public static class TweenExtensions
    {
        public static YieldInstruction WaitForCompletion(this Tween t)
        {
            return new TweenCompletion(t);
        }
    }
}
