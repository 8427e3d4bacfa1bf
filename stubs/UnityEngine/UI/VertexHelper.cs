// Stand-in for UnityEngine.UI.VertexHelper (Unity UI): collects the vertices and triangles a graphic's mesh would have.
using System;
using System.Collections.Generic;

namespace UnityEngine.UI
{
    public class VertexHelper : IDisposable
    {
        private readonly List<UIVertex> m_Vertices = new List<UIVertex>();
        private readonly List<int> m_Indices = new List<int>();

        public VertexHelper() { }

        public int currentVertCount => m_Vertices.Count;
        public int currentIndexCount => m_Indices.Count;

        public void Clear() { m_Vertices.Clear(); m_Indices.Clear(); }
        public void Dispose() => Clear();

        public void PopulateUIVertex(ref UIVertex vertex, int i) => vertex = m_Vertices[i];
        public void SetUIVertex(UIVertex vertex, int i) => m_Vertices[i] = vertex;

        public void AddVert(Vector3 position, Color32 color, Vector4 uv0, Vector4 uv1, Vector3 normal, Vector4 tangent) =>
            m_Vertices.Add(new UIVertex { position = position, color = color, uv0 = uv0, uv1 = uv1, normal = normal, tangent = tangent });
        public void AddVert(Vector3 position, Color32 color, Vector4 uv0) =>
            AddVert(position, color, uv0, Vector4.zero, UIVertex.simpleVert.normal, UIVertex.simpleVert.tangent);
        public void AddVert(UIVertex v) => m_Vertices.Add(v);

        public void AddTriangle(int idx0, int idx1, int idx2) { m_Indices.Add(idx0); m_Indices.Add(idx1); m_Indices.Add(idx2); }

        /// <summary>A quad over the rect in one colour, its uv running from (uv.x, uv.y) to (uv.z, uv.w): what the stand-in's graphics draw.</summary>
        internal void AddQuad(Rect r, Color32 c, Vector4 uv)
        {
            int start = currentVertCount;
            AddVert(new Vector3(r.xMin, r.yMin), c, new Vector2(uv.x, uv.y));
            AddVert(new Vector3(r.xMin, r.yMax), c, new Vector2(uv.x, uv.w));
            AddVert(new Vector3(r.xMax, r.yMax), c, new Vector2(uv.z, uv.w));
            AddVert(new Vector3(r.xMax, r.yMin), c, new Vector2(uv.z, uv.y));
            AddTriangle(start, start + 1, start + 2);
            AddTriangle(start + 2, start + 3, start);
        }

        public void AddUIVertexQuad(UIVertex[] verts)
        {
            int start = currentVertCount;
            foreach (var v in verts) AddVert(v);
            AddTriangle(start, start + 1, start + 2);
            AddTriangle(start + 2, start + 3, start);
        }

        public void AddUIVertexStream(List<UIVertex> verts, List<int> indices)
        {
            if (verts != null) m_Vertices.AddRange(verts);
            if (indices != null) m_Indices.AddRange(indices);
        }

        public void AddUIVertexTriangleStream(List<UIVertex> verts)
        {
            if (verts == null) return;
            int start = currentVertCount;
            m_Vertices.AddRange(verts);
            for (int i = 0; i < verts.Count; i++) m_Indices.Add(start + i);
        }

        public void GetUIVertexStream(List<UIVertex> stream)
        {
            if (stream == null) return;
            stream.Clear();
            foreach (var i in m_Indices) stream.Add(m_Vertices[i]);
        }
    }
}
