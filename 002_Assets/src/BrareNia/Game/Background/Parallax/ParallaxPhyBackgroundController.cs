/*
 * Scrolls a ring of physics-driven background layers. On Start it creates LayersOnScreen layers
 * through the subclass and chains each one after the previous, starting from InitialPosition. On
 * each FixedUpdate, when the subclass allows it, the current layer is checked. Once it has left
 * the screen, it is moved after the last layer in the ring and the next layer becomes current.
 * Every layer then gets its velocity from UpdateLayer. Subclasses decide how layers are created,
 * placed, moved and detected as off screen.
 */
using Assets.BrareNia.Views;
using UnityEngine;

namespace Assets.BrareNia.Game.Background.Parallax
{
    public abstract class ParallaxPhyBackgroundController : IoView
    {
        protected BgLayerCompWrapper[] Layers;
        public Rigidbody2D Body;
        public float RelativeSpeed;
        public Vector2 InitialPosition;
        /// <summary>
        /// Number of layers in the ring. It must be at least one, since layer 0 is always indexed.
        /// </summary>
        public int LayersOnScreen = 2;
        public int OrderInLayer;
        /// <summary>
        /// Index of the layer that leaves the screen first and is checked on each fixed step.
        /// </summary>
        public int CurrentLayer;
        protected abstract void UpdateLayer(BgLayerCompWrapper bgLayerCompWrapper);
        protected abstract bool CanUpdateLayers();
        protected abstract void PositionAfter(BgLayerCompWrapper layer, BgLayerCompWrapper toPosition);
        public abstract ParallaxPhyBackgroundLayer CreateLayer(int index);

        protected override void Start()
        {
            base.Start();
            Layers = new BgLayerCompWrapper[LayersOnScreen];
            Initialize();
        }

        private void Initialize()
        {
            CreateAndInitializeLayer(0);
            // Layer 0 is placed before the rest are created, because each later layer is
            // positioned relative to the one before it.
            Layers[0].Instance.gameObject.transform.position = InitialPosition;
            for (var i = 1; i < LayersOnScreen; i++) CreateAndInitializeLayer(i);
        }

        private void CreateAndInitializeLayer(int currLayerIdx)
        {
            var layer = CreateLayer(currLayerIdx);
            var wrapper = CreateWrapper(layer);
            Layers[currLayerIdx] = wrapper;

            var prevLayerIdx = currLayerIdx - 1;
            if (prevLayerIdx < 0) return;
            PositionAfter(prevLayerIdx, currLayerIdx);
        }

        protected virtual BgLayerCompWrapper CreateWrapper(ParallaxPhyBackgroundLayer layer)
        {
            var bgLayerCompWrapper = new BgLayerCompWrapper
            {
                Instance = layer,
                Rigidbody2D = layer.GetComponent<Rigidbody2D>(),
                SpriteRenderer = layer.GetComponent<SpriteRenderer>()
            };

            // Every layer shares the controller's sorting order.
            bgLayerCompWrapper.SpriteRenderer.sortingOrder = OrderInLayer;
            return bgLayerCompWrapper;
        }

        private void PositionAfter(int layer, int otherLayer)
        {
            var currLayer = Layers[layer];
            var nextLayer = Layers[otherLayer];

            PositionAfter(currLayer, nextLayer);
        }

        protected void FixedUpdate()
        {
            if (!CanUpdateLayers()) return;

            if (Layers[CurrentLayer].Instance.IsOutOfScreen())
            {
                // With three layers and layer 0 current, the previous one is layer 2, so layer 0
                // is moved after layer 2 and layer 1 becomes current.
                var prevLayerIdx = PrevElementOf(CurrentLayer);
                var prevCurrentLayer = CurrentLayer;

                OnLayerBeingRepositioned(Layers[CurrentLayer]);
                PositionAfter(prevLayerIdx, CurrentLayer);
                CurrentLayer = GetNextLayerIdx();
                OnLayerRepositioned(Layers[prevCurrentLayer]);
            }

            for (var i = 0; i < LayersOnScreen; i++)
            {
                var bgLayerCompWrapper = Layers[i];
                UpdateLayer(bgLayerCompWrapper);
            }
        }

        private int GetNextLayerIdx()
        {
            return (CurrentLayer + 1)%LayersOnScreen;
        }

        protected int PrevElementOf(int i)
        {
            i = i - 1;
            // Wraps around: index 0 maps to the last layer.
            return i < 0 ? LayersOnScreen - 1 : i;
        }

        protected void ResetLayersBodiesVelocity()
        {
            for (var i = 0; i < LayersOnScreen; i++)
            {
                Layers[i].Rigidbody2D.velocity = Vector2.zero;
            }
        }

        protected class BgLayerCompWrapper
        {
            public ParallaxPhyBackgroundLayer Instance { get; set; }
            public SpriteRenderer SpriteRenderer { get; set; }
            public Rigidbody2D Rigidbody2D { get; set; }
        }

        public GameObject GetCurrentLayer()
        {
            // Returns the layer's own object, since the wrapper takes the body from that object.
            return Layers[CurrentLayer].Rigidbody2D.gameObject;
        }

        public GameObject GetNextLayer()
        {
            return Layers[GetNextLayerIdx()].Rigidbody2D.gameObject;
        }

        protected virtual void OnLayerBeingRepositioned(BgLayerCompWrapper layer) { }
        protected virtual void OnLayerRepositioned(BgLayerCompWrapper bgLayerCompWrapper) { }
    }
}
