/*
 * Base for one background layer that reports its size and whether it has scrolled off screen;
 * Initialize is called from Start. The variant with components requires a Rigidbody2D and a
 * SpriteRenderer, and takes its size from the sprite's bounds height.
 */
using Assets.BrareNia.Views;
using UnityEngine;

namespace Assets.BrareNia.Game.Background.Parallax
{
    public abstract class ParallaxPhyBackgroundLayer : IoView
    {
        public float LayerOutOfScreenFactor = 1.1f;
        public abstract float Size { get; }

        protected override void Start()
        {
            base.Start();
            Initialize();
        }
        public abstract void Initialize();
        public abstract bool IsOutOfScreen();
    }

    [RequireComponent(typeof (Rigidbody2D))]
    [RequireComponent(typeof (SpriteRenderer))]
    public abstract class ParallaxPhyBackgroundLayerWithComponents : ParallaxPhyBackgroundLayer
    {
        public abstract override bool IsOutOfScreen();
        private float _size = -1;

        /// <summary>
        /// The height is read once and cached, with -1 meaning not yet known, so later changes in
        /// scale are not picked up.
        /// </summary>
        public override float Size => _size != -1 ? _size : (_size = GetComponent<SpriteRenderer>().bounds.size.y);

        protected override void Start()
        {
            base.Start();
            Initialize();
        }

        public override void Initialize()
        {

        }
    }
}
