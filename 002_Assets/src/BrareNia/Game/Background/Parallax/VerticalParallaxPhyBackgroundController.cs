/*
 * Vertical version of the ring: layers stack upward and move opposite to the followed body.
 */
using UnityEngine;

namespace Assets.BrareNia.Game.Background.Parallax
{
    public abstract class VerticalParallaxPhyBackgroundController : ParallaxPhyBackgroundController
    {
        protected override void PositionAfter(BgLayerCompWrapper layer, BgLayerCompWrapper toPosition)
        {
            PositionAfter(toPosition, layer.Instance.gameObject.transform.position, layer.Instance.Size);
        }

        protected void PositionAfter(BgLayerCompWrapper toPosition, Vector3 position, float size)
        {
            // A layer at y = 0 with size 10 puts the next one at y = 10, keeping the same x and z.
            var pos = position + new Vector3(0, size);
            toPosition.Instance.gameObject.transform.position = pos;
        }

        protected override void UpdateLayer(BgLayerCompWrapper bgLayerCompWrapper)
        {
            // A body moving up at 4 with RelativeSpeed 0.5 gives the layer a y velocity of -2 and
            // no x velocity.
            bgLayerCompWrapper.Rigidbody2D.velocity = -new Vector2(0, Body.velocity.y*RelativeSpeed);
        }
    }
}
