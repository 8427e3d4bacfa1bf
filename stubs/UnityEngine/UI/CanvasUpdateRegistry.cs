// Stand-in for UnityEngine.UI.CanvasUpdateRegistry, ICanvasElement and CanvasUpdate (Unity UI): elements queued for a layout or graphic rebuild are rebuilt at the end of the frame, or when canvases are forced to update.
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine.UI
{
    public enum CanvasUpdate { Prelayout = 0, Layout = 1, PostLayout = 2, PreRender = 3, LatePreRender = 4, MaxUpdateValue = 5 }

    public interface ICanvasElement
    {
        void Rebuild(CanvasUpdate executing);
        Transform transform { get; }
        void LayoutComplete();
        void GraphicUpdateComplete();
        bool IsDestroyed();
    }

    public class CanvasUpdateRegistry
    {
        private static CanvasUpdateRegistry s_Instance;
        private readonly List<ICanvasElement> m_LayoutRebuildQueue = new List<ICanvasElement>();
        private readonly List<ICanvasElement> m_GraphicRebuildQueue = new List<ICanvasElement>();
        private bool m_PerformingLayoutUpdate;
        private bool m_PerformingGraphicUpdate;

        protected CanvasUpdateRegistry() { FrameLoop.FrameEnded += PerformUpdate; }

        public static CanvasUpdateRegistry instance => s_Instance ?? (s_Instance = new CanvasUpdateRegistry());

        public static void RegisterCanvasElementForLayoutRebuild(ICanvasElement element) => TryRegisterCanvasElementForLayoutRebuild(element);
        public static bool TryRegisterCanvasElementForLayoutRebuild(ICanvasElement element)
        {
            // Queuing during a layout pass just returns false; Unity also logs an error.
            if (element == null || instance.m_PerformingLayoutUpdate || instance.m_LayoutRebuildQueue.Contains(element)) return false;
            instance.m_LayoutRebuildQueue.Add(element);
            return true;
        }
        public static void RegisterCanvasElementForGraphicRebuild(ICanvasElement element) => TryRegisterCanvasElementForGraphicRebuild(element);
        public static bool TryRegisterCanvasElementForGraphicRebuild(ICanvasElement element)
        {
            if (element == null || instance.m_PerformingGraphicUpdate || instance.m_GraphicRebuildQueue.Contains(element)) return false;
            instance.m_GraphicRebuildQueue.Add(element);
            return true;
        }
        public static void UnRegisterCanvasElementForRebuild(ICanvasElement element)
        {
            instance.m_LayoutRebuildQueue.Remove(element);
            instance.m_GraphicRebuildQueue.Remove(element);
        }

        public static bool IsRebuildingLayout() => instance.m_PerformingLayoutUpdate;
        public static bool IsRebuildingGraphics() => instance.m_PerformingGraphicUpdate;

        /// <summary>Rebuilds the queued layouts (parents before children), then the queued graphics.</summary>
        internal static void PerformUpdate()
        {
            var self = instance;
            if (self.m_PerformingLayoutUpdate || self.m_PerformingGraphicUpdate) return;
            self.m_PerformingLayoutUpdate = true;
            try
            {
                var layout = self.m_LayoutRebuildQueue.Where(e => !e.IsDestroyed()).OrderBy(e => Depth(e.transform)).ToList();
                self.m_LayoutRebuildQueue.Clear();
                for (var step = CanvasUpdate.Prelayout; step <= CanvasUpdate.PostLayout; step++)
                    foreach (var e in layout) Rebuild(e, step);
                foreach (var e in layout) e.LayoutComplete();
            }
            finally { self.m_PerformingLayoutUpdate = false; }
            // Unity runs clipping and culling at this point; this stub does not.
            self.m_PerformingGraphicUpdate = true;
            try
            {
                var graphics = self.m_GraphicRebuildQueue.Where(e => !e.IsDestroyed()).ToList();
                self.m_GraphicRebuildQueue.Clear();
                for (var step = CanvasUpdate.PreRender; step < CanvasUpdate.MaxUpdateValue; step++)
                    foreach (var e in graphics) Rebuild(e, step);
                foreach (var e in graphics) e.GraphicUpdateComplete();
            }
            finally { self.m_PerformingGraphicUpdate = false; }
        }

        private static void Rebuild(ICanvasElement e, CanvasUpdate step)
        {
            try { e.Rebuild(step); } catch (System.Exception ex) { Debug.LogException(ex); }
        }

        private static int Depth(Transform t)
        {
            int d = 0;
            for (; t != null; t = t.parent) d++;
            return d;
        }
    }
}
