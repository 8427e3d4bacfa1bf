/*
 * Lifts an item view above the board by moving every child sprite renderer, inactive ones
 * included, onto an overlay sorting layer and object layer and shifting it in depth, then undoes
 * exactly that on pop. Push bakes each renderer's original sorting layer, order and object layer
 * into a ViewOverlayData kept per view, and Pop restores them and subtracts the same offset.
 * SortViewOnOverlay changes order only while a view is on the overlay. The overlay values are
 * virtual, so a subclass can pick another layer, order or offset.
 */
using System.Collections.Generic;

using Match2.Views;

using UnityEngine;

namespace Match2.Services {
    public class OverlayService : BaseService {
        /// <summary>
        /// Holds one baked record per view on the overlay; a view must be popped before it is
        /// pushed again, since Dictionary.Add throws on a duplicate key.
        /// </summary>
        private readonly Dictionary<Match2.Views.BaseItemView, ViewOverlayData> _overlayComponents = new Dictionary<Match2.Views.BaseItemView, ViewOverlayData>();

        protected virtual string OverlaySortingLayer {
            get {
                return "UI";
            }
        }
        protected virtual int OverlaySortingOrder {
            get {
                return 0;
            }
        }
        protected virtual int OverlayLayer {
            get {
                return 5;
            }
        }
        public virtual Vector3 OverlayOffsetPosition {
            get {
                return new Vector3(0, 0, 10);
            }
        }

        public override void Dispose() {
            _overlayComponents.Clear();
        }

        public void PushViewToOverlay(BaseItemView view) {
            ViewOverlayData viewOverlayData = new ViewOverlayData();
            var spriteRenderers = new List<SpriteRenderer>(view.GetComponentsInChildren<SpriteRenderer>(true));
            for (var i = 0; i < spriteRenderers.Count; i++) {
                var spriteRenderer = spriteRenderers[i];
                viewOverlayData.Bake(spriteRenderer);
                spriteRenderer.sortingLayerName = OverlaySortingLayer;
                // The order is offset rather than replaced, keeping the relative order of the
                // view's own sprites; with the default offset of 0 it is unchanged.
                spriteRenderer.sortingOrder += OverlaySortingOrder;
                spriteRenderer.gameObject.layer = OverlayLayer;
            }

            // The depth offset goes to AnimationObj when there is one, and Pop checks the same
            // condition to subtract it from the same transform.
            if (view.AnimationObj != null) {
                view.AnimationObj.transform.localPosition += OverlayOffsetPosition;
            } else {
                view.transform.localPosition += OverlayOffsetPosition;
            }
            _overlayComponents.Add(view, viewOverlayData);
        }

        public void PopViewFromOverlay(BaseItemView view) {
            if (!_overlayComponents.ContainsKey(view)) {
                return;
            }
            var viewOverlayData = _overlayComponents[view];
            viewOverlayData.Restore();

            if (view.AnimationObj != null) {
                view.AnimationObj.transform.localPosition -= OverlayOffsetPosition;
            } else {
                view.transform.localPosition -= OverlayOffsetPosition;
            }
            _overlayComponents.Remove(view);
        }

        public void SortViewOnOverlay(BaseItemView view, int sortingOrder){
            // The indexer throws for a view that was not pushed. Only sortingOrder changes: a
            // renderer baked at 3 with sortingOrder 5 becomes 8, and a later Pop puts it back to
            // 3.
            var viewOverlayData = _overlayComponents[view];
            viewOverlayData.Set(null, sortingOrder, -1);
        }

        private class ViewOverlayData {
            private readonly List<RendererData> _renderersData = new List<RendererData>();

            public void Bake(Renderer renderer) {
                _renderersData.Add(new RendererData(renderer, renderer.sortingLayerName, renderer.sortingOrder, renderer.gameObject.layer));
            }

            public void Restore() {
                foreach (var rendererData in _renderersData) {
                    // Each renderer gets back its own stored layer and sorting values.
                    rendererData.Renderer.sortingLayerName = rendererData.SortingLayer;
                    rendererData.Renderer.sortingOrder = rendererData.SortingOrder;
                    rendererData.Renderer.gameObject.layer = rendererData.Layer;
                }
            }

            /// <summary>
            /// Arguments left at null or -1 are skipped, so -1 cannot serve as a real order offset
            /// or layer; the order is always applied on top of the baked value, not the current
            /// one.
            /// </summary>
            public void Set(string sortingLayer = null, int sortingOrder = -1, int layer = -1) {
                foreach (var rendererData in _renderersData) {
                    if (!string.IsNullOrEmpty(sortingLayer)) {
                        rendererData.Renderer.sortingLayerName = sortingLayer;
                    }
                    if (sortingOrder != -1) {
                        rendererData.Renderer.sortingOrder = rendererData.SortingOrder + sortingOrder;
                    }
                    if (layer != -1) {
                        rendererData.Renderer.gameObject.layer = layer;
                    }
                }
            }

            private class RendererData {
                public RendererData(Renderer renderer, string sortingLayer, int sortingOrder, int layer) {
                    Renderer = renderer;
                    SortingLayer = sortingLayer;
                    SortingOrder = sortingOrder;
                    Layer = layer;
                }

                public Renderer Renderer {
                    get; private set;
                }

                public string SortingLayer {
                    get; private set;
                }

                public int SortingOrder {
                    get; private set;
                }

                public int Layer {
                    get; private set;
                }
            }
        }
    }
}
