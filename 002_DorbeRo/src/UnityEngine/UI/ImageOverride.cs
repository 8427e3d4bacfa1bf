/*
 * An Image that can take its sprite from an AsyncSprite and can switch to drawing a rotated square
 * spinner. The AsyncSprite setter disposes the previous source. If the new one is still loading,
 * it subscribes to Loaded and shows the loading indicator; otherwise it applies the sprite at
 * once. TryToSetSprite applies a sprite only after OnEnable and only while none is applied yet,
 * and it reloads sources that failed or were disposed. OnDestroy unsubscribes and disposes. A
 * non-null RotationAngle replaces the normal mesh with a quad that turns about the pivot.
 */
using UnityEngine;
using UnityEngine.Sprites;

namespace UnityEngine.UI
{
    public class ImageOverride : Image
    {
        private const int kMaxSpinnerSize = 100;
        private const int kMinSpinnerSize = 30;

        private bool _isInited; // OnEnable was called
        /// <summary>
        /// True while subscribed to Loaded; it keeps the handler from being added or removed twice.
        /// </summary>
        private bool _isLoading;
        /// <summary>
        /// The sprite already applied from the AsyncSprite; while it is non-null, TryToSetSprite
        /// does nothing.
        /// </summary>
        private Sprite _sprite;
        private Sprite _previousAnimSprite;
        private AsyncSprite _asyncSprite;

        /// <summary>
        /// Null draws the normal image; a value in degrees draws the spinner quad.
        /// </summary>
        private int? _rotationAngle;

        public ImageOverride()
        {
            _isInited = false;
            _rotationAngle = null;
        }

        public AsyncSprite AsyncSprite
        {
            get
            {
                return _asyncSprite;
            }
            set
            {
                // Re-assigning the same instance returns early, so the object just passed in is
                // not disposed.
                if (ReferenceEquals(_asyncSprite, value))
                {
                    return;
                }

                // The image owns the AsyncSprite it is given: the old one is unsubscribed, its
                // indicator is hidden and it is disposed.
                if (_asyncSprite != null)
                {
                    StopLoading();
                    _asyncSprite.Dispose();
                    _asyncSprite = null;
                }

                _asyncSprite = value;

                if (_asyncSprite == null)
                {
                    _sprite = null;
                    sprite = null;
                }
                else
                {
                    // A source that is still loading waits for Loaded. Any other source is applied
                    // now, or reloaded if it failed or was disposed.
                    if (_asyncSprite.IsLoading && !_asyncSprite.IsError && !_asyncSprite.IsDisposed)
                    {
                        StartLoading();
                    }
                    else
                    {
                        TryToSetSprite();
                    }
                }
            }
        }

        internal int? RotationAngle
        {
            get
            {
                return _rotationAngle;
            }
            set
            {
                _rotationAngle = value;
                // Forces a mesh rebuild so the switch between the spinner and the normal image
                // shows on the next redraw.
                SetVerticesDirty();
            }
        }

        protected override void OnDidApplyAnimationProperties()
        {
            base.OnDidApplyAnimationProperties();
        }

        protected override void OnDestroy()
        {
            base.OnDestroy();

            if (_asyncSprite != null)
            {
                // Unsubscribe only when subscribed, matching StartLoading.
                if (_isLoading)
                {
                    _asyncSprite.Loaded -= OnAsyncSpriteLoaded;
                }

                _asyncSprite.Dispose();
                _asyncSprite = null;
            }

            _sprite = null;
            _previousAnimSprite = null;
            _isInited = false;
            _isLoading = false;
        }

        protected override void OnEnable()
        {
            base.OnEnable();
            // Before this flag is set, TryToSetSprite does nothing, so a source assigned while
            // inactive is applied here.
            _isInited = true;
            TryToSetSprite();
        }

        private void OnAsyncSpriteLoaded(AsyncSprite asyncSprite)
        {
            StopLoading();

            // StopLoading has cleared _sprite, so the null check in TryToSetSprite lets the loaded
            // sprite through.
            if (_asyncSprite.IsLoaded)
            {
                TryToSetSprite();
            }
        }
        
        private void TryToSetSprite()
        {
            if (_isInited && _asyncSprite != null && null == _sprite)
            {
                if (_asyncSprite.IsLoaded)
                {
                    _sprite = _asyncSprite.Sprite;
                    sprite = _sprite;
                }
                else if (_asyncSprite.IsDisposed || _asyncSprite.IsError)
                {
                    // Subscribing before Reload means the Loaded handler is attached by the time
                    // the reload starts.
                    StartLoading();
                    _asyncSprite.Reload();
                }
            }
        }

        private void StartLoading()
        {
            if (!_isLoading)
            {
                _isLoading = true;
                _asyncSprite.Loaded += OnAsyncSpriteLoaded;
            }

            // Runs even when already subscribed, so each call shows the loading indicator again.
            _asyncSprite.ShowLoading(this);
        }

        private void StopLoading()
        {
            // Clears the displayed sprite as well as the cached one, leaving the image blank until
            // a new sprite is set.
            _sprite = null;
            sprite = null;

            if (_isLoading)
            {
                _asyncSprite.Loaded -= OnAsyncSpriteLoaded;
                _isLoading = false;
            }

            _asyncSprite.HideLoading(this);
        }

        protected override void OnPopulateMesh(VertexHelper toFill)
        {
            if (RotationAngle.HasValue)
            {
                GenerateSimpleSprite(toFill);
            }
            else
            {
                base.OnPopulateMesh(toFill);
            }
        }

        private void GenerateSimpleSprite(VertexHelper vh)
        {
            var r = GetPixelAdjustedRect();
            var v = overrideSprite == null ? Vector4.zero : DataUtility.GetOuterUV(overrideSprite);
            var color32 = (Color32)color;
            // The distance from the pivot to each corner is 15% of the width, clamped to 30..100.
            // A width of 400 gives 60, 1000 gives 100 and 100 gives 30.
            var size = Mathf.Max(Mathf.Min(r.width * 0.15f, kMaxSpinnerSize), kMinSpinnerSize);
            var pivot = rectTransform.pivot;
            // Scales the normalised pivot into rect units; Rotate then adds it to the rect's
            // corner to find the centre of rotation.
            pivot.x *= r.width;
            pivot.y *= r.height;

            vh.Clear();
            // Corners sit at 225, 135, 45 and 315 degrees (bottom-left, top-left, top-right,
            // bottom-right) and take the sprite's outer UV min/max. Adding RotationAngle turns all
            // four together.
            vh.AddVert(Rotate(r, 225 + RotationAngle.Value, size, pivot), color32, new Vector2(v.x, v.y));
            vh.AddVert(Rotate(r, 135 + RotationAngle.Value, size, pivot), color32, new Vector2(v.x, v.w));
            vh.AddVert(Rotate(r, 45 + RotationAngle.Value, size, pivot), color32, new Vector2(v.z, v.w));
            vh.AddVert(Rotate(r, 315 + RotationAngle.Value, size, pivot), color32, new Vector2(v.z, v.y));
            vh.AddTriangle(0, 1, 2);
            vh.AddTriangle(2, 3, 0);
        }

        /// <summary>
        /// Returns the point at the given angle and radius from rect.position + pivot. The radius
        /// is half the quad's diagonal, so each side is radius × √2.
        /// </summary>
        private Vector3 Rotate(Rect rect, float angle, float radius, Vector2 pivot)
        {
            var radAngle = angle * Mathf.Deg2Rad;
            var position = rect.position + pivot;
            position.x += Mathf.Cos(radAngle) * radius;
            position.y += Mathf.Sin(radAngle) * radius;
            return position;
        }
    }
}
