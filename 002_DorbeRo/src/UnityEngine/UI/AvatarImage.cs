/*
 * An avatar Image that replaces the default quad with a filled circle or with a rectangle whose
 * four corners are cut diagonally. It does so only when the sprite is missing or not packed into
 * an atlas. The circle is a fan of kArcSteps triangles built in reusable lists and then streamed
 * into the VertexHelper. The corner cut is an octagon made from three quads, with UVs normalised
 * over the full rect. A set RotationAngle always hands drawing to the spinner in ImageOverride.
 */
using UnityEngine;
using UnityEngine.Profiling;

namespace UnityEngine.UI
{
    public sealed class AvatarImage : ImageOverride
    {
        /// <summary>
        /// The number of circle segments: 360 / 100 gives 3.6 degrees per triangle.
        /// </summary>
        private const int kArcSteps = 100;
        [SerializeField]
        private bool m_Rounded = false;
        [SerializeField]
        private bool m_CornerCut = false;
        /// <summary>
        /// How far each cut reaches in from a corner, in rect units along x and along y.
        /// </summary>
        [SerializeField]
        private Vector2 m_CornerSize = new Vector2(16f, 16f);

        // Buffers used to store the vertex and index for Vector2 object drawing.
        // Used for Vector2 calculations so we can reuse instead of reallocating.
        [System.NonSerialized]
        private readonly System.Collections.Generic.List<int> _indices = new System.Collections.Generic.List<int>();

        [System.NonSerialized]
        private readonly System.Collections.Generic.List<UIVertex> _vertices = new System.Collections.Generic.List<UIVertex>();
        /// <summary>
        /// UV of the circle's centre, the middle of the texture.
        /// </summary>
        private Vector2 _uvCenter = new Vector2(0.5f, 0.5f);

        protected override void OnPopulateMesh(VertexHelper toFill)
        {
            if (RotationAngle.HasValue)
            {
                base.OnPopulateMesh(toFill);
                return;
            }

            // These meshes compute UVs in the texture's 0..1 range, which lines up with the sprite
            // only when it is not a sub-rect of a packed atlas.
            if (sprite == null || !sprite.packed)
            {
                if ( m_Rounded)
                {
                    GenerateCircle(toFill);
                    return;
                }
                else if (m_CornerCut)
                {
                    GenerateCornerCut(toFill);
                    return;
                }
            }
            base.OnPopulateMesh(toFill);
        }

        private void GenerateCircle(VertexHelper vh)
        {
            // The shorter side becomes the diameter, so the circle fits the rect. With a 100x80
            // rect and pivot x 0.5, width is 80 and radius is -40. The negative radius mirrors
            // every rim point through the pivot, which still traces the same circle.
            float width = rectTransform.rect.width<rectTransform.rect.height?rectTransform.rect.width:rectTransform.rect.height;
            float radius = -rectTransform.pivot.x * width;
            vh.Clear();

            _indices.Clear();
            _vertices.Clear();

            int preIndex = 0;
            int index = 1;
            float stepDeg = (float)360.0 / kArcSteps;
            float currentDeg = default(float);

            float y = 0.0f;
            float x = 0.0f;

            float uvX = 0.0f;
            float uvY = 0.0f;

            currentDeg = default(float);
            y = Mathf.Sin(currentDeg);
            x = Mathf.Cos(currentDeg);

            UIVertex tmpVert = UIVertex.simpleVert;
            tmpVert.color = color;

            tmpVert.position = new Vector2(radius * x , radius * y);
            // Dividing by width and adding 0.5 maps positions from -40..40 onto UV 0..1.
            uvX = tmpVert.position.x / width + 0.5f;
            uvY = tmpVert.position.y / width + 0.5f;
            tmpVert.uv0 = new Vector2(uvX, uvY);
            _vertices.Add(tmpVert);


            var arcRect = Vector2.zero;

            tmpVert.position = arcRect;
            tmpVert.uv0 = _uvCenter;
            _vertices.Add(tmpVert);

            // The loop adds rim points from 3.6 to 360 degrees. With the vertices added before it
            // and the centre added after it, the list ends with 103 entries, which puts that final
            // centre at index kArcSteps + 2.
            for (int i = 1; i <= kArcSteps; i++)
            {
                currentDeg = Mathf.Deg2Rad * (i * stepDeg);
                y = Mathf.Sin(currentDeg);
                x = Mathf.Cos(currentDeg);

                tmpVert.color = color;
                tmpVert.position = new Vector2(radius * x , radius * y);

                uvX = tmpVert.position.x / width + 0.5f;
                uvY = tmpVert.position.y / width + 0.5f;
                tmpVert.uv0 = new Vector2(uvX, uvY);
                _vertices.Add(tmpVert);

                // The triangles fan from the final centre (102): first (0, 2, 102), then (2, 3,
                // 102), and so on up to (100, 101, 102). This closes the circle from 0 to 360
                // degrees.
                _indices.Add(preIndex);
                _indices.Add(index + 1);
                _indices.Add(kArcSteps + 2);

                index++;
                // preIndex follows index, so each triangle starts at the rim point where the
                // previous one ended.
                preIndex = index;
            }

            tmpVert.position = arcRect;
            tmpVert.color = color;
            tmpVert.uv0 = _uvCenter;
            _vertices.Add(tmpVert);

            vh.AddUIVertexStream(_vertices, _indices);
        }

        private void GenerateCornerCut(VertexHelper vh)
        {
            var rect = rectTransform.rect;
            var rectUV = rect;
            var color32 = (Color32)color;
            // When the corner size is zero, this method adds no geometry.
            if (m_CornerSize.sqrMagnitude > 0)
            {
                vh.Clear();
                // rectUV is the rect inset by the corner size on every side.
                rectUV.xMin += m_CornerSize.x;
                rectUV.yMin += m_CornerSize.y;
                rectUV.yMax -= m_CornerSize.y;
                rectUV.xMax -= m_CornerSize.x;

                Vector2 v0 = new Vector2(rectUV.xMin, rect.yMax), v1 = new Vector2(rectUV.xMax, rect.yMax),
                    v2 = new Vector2(rectUV.xMin, rect.yMin), v3 = new Vector2(rectUV.xMax, rect.yMin);

                // Bottom trapezoid. For a 100x100 rect at (-50,-50) with 16x16 corners, its bottom
                // edge runs x -34..34 at y -50 and its top edge runs -50..50 at y -34. The slanted
                // sides form the cut corners.
                AddSquare(v3, v2, new Vector2(rect.xMin, rectUV.yMin), new Vector2(rect.xMax, rectUV.yMin), rect, color32, vh);
                // Top trapezoid, built the same way with the narrow edge at the rect's top.
                AddSquare(v0, v1, new Vector2(rect.xMax, rectUV.yMax), new Vector2(rect.xMin, rectUV.yMax), rect, color32, vh);
                // Full-width middle band between the inset top and bottom, joining the two
                // trapezoids into an octagon.
                AddSquare(new Rect(rect.xMin, rectUV.yMin, rect.width, rectUV.height), rect, color32, vh);
            }
        }

        private void AddSquare(Rect rect, Rect rectUV, Color32 color32, VertexHelper vh)
        {
            int a = AddVert(rect.xMin, rect.yMin, rectUV, color32, vh);
            int b = AddVert(rect.xMin, rect.yMax, rectUV, color32, vh);
            int c = AddVert(rect.xMax, rect.yMax, rectUV, color32, vh);
            int d = AddVert(rect.xMax, rect.yMin, rectUV, color32, vh);
            vh.AddTriangle(a, b, c);
            vh.AddTriangle(c, d, a);
        }

        private void AddSquare(Vector2 a, Vector2 b, Vector2 c, Vector2 d, Rect rectUV, Color32 color32, VertexHelper vh)
        {
            int i0 = AddVert(a.x, a.y, rectUV, color32, vh);
            int i1 = AddVert(b.x, b.y, rectUV, color32, vh);
            int i2 = AddVert(c.x, c.y, rectUV, color32, vh);
            int i3 = AddVert(d.x, d.y, rectUV, color32, vh);
            vh.AddTriangle(i0, i1, i2);
            vh.AddTriangle(i2, i3, i0);
        }

        private int AddVert(float x, float y, Rect area, Color32 color32, VertexHelper vh)
        {
            // UVs are the vertex's position normalised over the outer rect; for example, x -34 in
            // -50..50 gives 0.16.
            var v = new Vector2(Mathf.InverseLerp(area.xMin, area.xMax, x), Mathf.InverseLerp(area.yMin, area.yMax, y));
            vh.AddVert(new Vector3(x, y), color32, v);
            // Returns the index of the vertex just added, which the triangles refer to.
            return vh.currentVertCount - 1;
        }
    }
}
