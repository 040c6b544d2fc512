/*
 * Layer that counts as off screen once its y drops a full layer height below minus the main
 * camera's orthographic size. Both values are read once, in Initialize.
 */
using UnityEngine;

namespace Assets.BrareNia.Game.Background.Parallax
{
    public class VerticalParallaxPhyBackgroundLayer : ParallaxPhyBackgroundLayerWithComponents
    {
        private float _yToBeOutOfScreen;

        public override void Initialize()
        {
            _yToBeOutOfScreen = -Camera.main.orthographicSize - Size;
        }

        public override bool IsOutOfScreen()
        {
            return transform.position.y < _yToBeOutOfScreen;
        }
    }
}
