// Stand-in for DOTween's tweens (DG.Tweening): a tween sets its end value on the frame after it was made, in the order
// tweens were made, then completes (its OnComplete runs, WaitForCompletion's wait ends). A sequence owns the tweens
// appended to it and on its frame completes them in order; its intervals pass with that frame. Tweens are run by a
// hidden "[DOTween]" object the first tween makes; when the player loop is reset that object is gone, and the next
// tween forgets the tweens of the old run and makes a new one. A tween whose target was destroyed is dropped.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using Object = UnityEngine.Object;

namespace DG.Tweening
{
    public delegate void TweenCallback();

    public abstract class Tween
    {
        public TweenCallback onComplete;

        internal int MadeInFrame;

        /// <summary>
        /// Set once the tween has completed or been dropped.
        /// </summary>
        internal bool Done;

        /// <summary>
        /// Sets the end value; false when the target is gone and the tween is dropped.
        /// </summary>
        internal abstract bool Apply();

        internal void Complete()
        {
            if (Done)
            {
                return;
            }
            Done = true;
            if (Apply() && onComplete != null)
            {
                onComplete();
            }
        }
    }

    public class Tweener : Tween
    {
        private readonly Object _target;
        private readonly Action _setEndValue;

        internal Tweener(Object target, Action setEndValue)
        {
            _target = target;
            _setEndValue = setEndValue;
            DOTween.Add(this);
        }

        internal override bool Apply()
        {
            if (_target == null)
            {
                return false;
            }
            _setEndValue();
            return true;
        }
    }

    public sealed class Sequence : Tween
    {
        private readonly List<Tween> _parts = new List<Tween>();

        internal Sequence()
        {
            DOTween.Add(this);
        }

        /// <summary>
        /// The tween now runs as this sequence's next part, no longer on its own.
        /// </summary>
        public Sequence Append(Tween t)
        {
            DOTween.Remove(t);
            _parts.Add(t);
            return this;
        }

        public Sequence AppendInterval(float interval)
        {
            return this;
        }

        internal override bool Apply()
        {
            foreach (var part in _parts)
            {
                part.Complete();
            }
            return true;
        }
    }

    public static class DOTween
    {
        private static readonly List<Tween> Tweens = new List<Tween>();
        private static TweenRunner _runner;

        public static Sequence Sequence()
        {
            return new Sequence();
        }

        internal static void Add(Tween tween)
        {
            if (_runner == null)
            {
                Tweens.Clear();
                _runner = new GameObject("[DOTween]").AddComponent<TweenRunner>();
            }
            tween.MadeInFrame = Time.frameCount;
            Tweens.Add(tween);
        }

        internal static void Remove(Tween tween)
        {
            Tweens.Remove(tween);
        }

        /// <summary>
        /// Completes, in order, the tweens made before this frame; an exception in one is logged and kept as the
        /// player loop keeps those of scripts.
        /// </summary>
        internal static void Update()
        {
            foreach (var tween in Tweens.Where(t => t.MadeInFrame < Time.frameCount).ToList())
            {
                Tweens.Remove(tween);
                try
                {
                    tween.Complete();
                }
                catch (Exception e)
                {
                    PlayerLoop.Exceptions.Add(e);
                    Debug.LogException(e);
                }
            }
        }
    }

    /// <summary>
    /// The hidden object's script: steps the tweens in its Update.
    /// </summary>
    internal sealed class TweenRunner : MonoBehaviour
    {
        private void Update()
        {
            DOTween.Update();
        }
    }

    /// <summary>
    /// What WaitForCompletion answers: a coroutine that yields it waits until the tween is done.
    /// </summary>
    internal sealed class TweenCompletion : YieldInstruction, IEnumerator
    {
        private readonly Tween _tween;

        internal TweenCompletion(Tween tween)
        {
            _tween = tween;
        }

        public object Current
        {
            get { return null; }
        }

        public bool MoveNext()
        {
            return !_tween.Done;
        }

        public void Reset()
        {
        }
    }
}
