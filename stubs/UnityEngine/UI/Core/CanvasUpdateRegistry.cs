// Stand-in for the Unity engine's UI (UnityEngine.UI.CanvasUpdate, ICanvasElement,
// CanvasUpdateRegistry): elements queue themselves for a layout or graphic rebuild, and the
// queues run when Canvas.ForceUpdateCanvases() is called (Unity runs them before rendering each
// frame): layout elements shallowest first through Prelayout, Layout and PostLayout, then
// graphics through PreRender and LatePreRender.
using System;
using System.Collections.Generic;

namespace UnityEngine.UI
{
    public enum CanvasUpdate
    {
        Prelayout = 0,
        Layout = 1,
        PostLayout = 2,
        PreRender = 3,
        LatePreRender = 4,
        MaxUpdateValue = 5
    }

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

        private bool m_PerformingLayoutUpdate;
        private bool m_PerformingGraphicUpdate;
        private readonly List<ICanvasElement> m_LayoutRebuildQueue = new List<ICanvasElement>();
        private readonly List<ICanvasElement> m_GraphicRebuildQueue = new List<ICanvasElement>();

        protected CanvasUpdateRegistry()
        {
            Canvas.willRenderCanvases += PerformUpdate;
        }

        public static CanvasUpdateRegistry instance => s_Instance ?? (s_Instance = new CanvasUpdateRegistry());

        internal static void EnsureCreated()
        {
            var unused = instance;
        }

        public static void RegisterCanvasElementForLayoutRebuild(ICanvasElement element)
        {
            instance.InternalRegisterCanvasElementForLayoutRebuild(element);
        }

        public static bool TryRegisterCanvasElementForLayoutRebuild(ICanvasElement element)
        {
            return instance.InternalRegisterCanvasElementForLayoutRebuild(element);
        }

        private bool InternalRegisterCanvasElementForLayoutRebuild(ICanvasElement element)
        {
            if (element == null || m_LayoutRebuildQueue.Contains(element)) return false;
            m_LayoutRebuildQueue.Add(element);
            return true;
        }

        public static void RegisterCanvasElementForGraphicRebuild(ICanvasElement element)
        {
            instance.InternalRegisterCanvasElementForGraphicRebuild(element);
        }

        public static bool TryRegisterCanvasElementForGraphicRebuild(ICanvasElement element)
        {
            return instance.InternalRegisterCanvasElementForGraphicRebuild(element);
        }

        private bool InternalRegisterCanvasElementForGraphicRebuild(ICanvasElement element)
        {
            if (element == null) return false;
            if (m_PerformingGraphicUpdate)
            {
                Debug.LogError(string.Format("Trying to add {0} for graphic rebuild while we are already inside a graphic rebuild loop. This is not supported.", element));
                return false;
            }
            if (m_GraphicRebuildQueue.Contains(element)) return false;
            m_GraphicRebuildQueue.Add(element);
            return true;
        }

        public static void UnRegisterCanvasElementForRebuild(ICanvasElement element)
        {
            if (s_Instance == null) return;
            instance.InternalUnRegisterCanvasElementForLayoutRebuild(element);
            instance.InternalUnRegisterCanvasElementForGraphicRebuild(element);
        }

        public static void DisableCanvasElementForRebuild(ICanvasElement element)
        {
            UnRegisterCanvasElementForRebuild(element);
        }

        private void InternalUnRegisterCanvasElementForLayoutRebuild(ICanvasElement element)
        {
            if (m_PerformingLayoutUpdate)
            {
                Debug.LogError(string.Format("Trying to remove {0} from rebuild list while we are already inside a rebuild loop. This is not supported.", element));
                return;
            }
            element?.LayoutComplete();
            m_LayoutRebuildQueue.Remove(element);
        }

        private void InternalUnRegisterCanvasElementForGraphicRebuild(ICanvasElement element)
        {
            if (m_PerformingGraphicUpdate)
            {
                Debug.LogError(string.Format("Trying to remove {0} from rebuild list while we are already inside a rebuild loop. This is not supported.", element));
                return;
            }
            element?.GraphicUpdateComplete();
            m_GraphicRebuildQueue.Remove(element);
        }

        public static bool IsRebuildingLayout()
        {
            return s_Instance != null && s_Instance.m_PerformingLayoutUpdate;
        }

        public static bool IsRebuildingGraphics()
        {
            return s_Instance != null && s_Instance.m_PerformingGraphicUpdate;
        }

        private static bool ObjectValidForUpdate(ICanvasElement element)
        {
            if (element == null) return false;
            if (element is Object o && o == null) return false;
            return !element.IsDestroyed();
        }

        private static int ParentCount(Transform child)
        {
            if (child == null) return 0;
            int count = 0;
            for (var parent = child.parent; parent != null; parent = parent.parent) count++;
            return count;
        }

        private void PerformUpdate()
        {
            // Destroyed or null elements are dropped here without a call to LayoutComplete or
            // GraphicUpdateComplete; Unity's cleanup calls those on destroyed elements it removes.
            m_LayoutRebuildQueue.RemoveAll(e => !ObjectValidForUpdate(e));
            m_GraphicRebuildQueue.RemoveAll(e => !ObjectValidForUpdate(e));

            m_PerformingLayoutUpdate = true;
            // Stable sort, shallowest first, so parents lay out before their children.
            var ordered = new List<KeyValuePair<int, ICanvasElement>>();
            for (int i = 0; i < m_LayoutRebuildQueue.Count; i++)
                ordered.Add(new KeyValuePair<int, ICanvasElement>(i, m_LayoutRebuildQueue[i]));
            ordered.Sort((a, b) =>
            {
                int c = ParentCount(a.Value.transform).CompareTo(ParentCount(b.Value.transform));
                return c != 0 ? c : a.Key.CompareTo(b.Key);
            });
            m_LayoutRebuildQueue.Clear();
            foreach (var pair in ordered) m_LayoutRebuildQueue.Add(pair.Value);

            for (int step = (int)CanvasUpdate.Prelayout; step <= (int)CanvasUpdate.PostLayout; step++)
            {
                for (int j = 0; j < m_LayoutRebuildQueue.Count; j++)
                {
                    var element = m_LayoutRebuildQueue[j];
                    try
                    {
                        if (ObjectValidForUpdate(element)) element.Rebuild((CanvasUpdate)step);
                    }
                    catch (Exception e)
                    {
                        // Besides logging, as Unity does, this stub adds each exception to
                        // EngineLoop.Exceptions.
                        EngineLoop.Exceptions.Add(e);
                        Debug.LogException(e);
                    }
                }
            }
            foreach (var element in m_LayoutRebuildQueue.ToArray()) element.LayoutComplete();
            m_LayoutRebuildQueue.Clear();
            m_PerformingLayoutUpdate = false;

            // Unity runs ClipperRegistry culling between the layout and graphic passes; this stub
            // goes straight to the graphic pass, so clippers are never culled here.
            m_PerformingGraphicUpdate = true;
            for (int step = (int)CanvasUpdate.PreRender; step < (int)CanvasUpdate.MaxUpdateValue; step++)
            {
                for (int k = 0; k < m_GraphicRebuildQueue.Count; k++)
                {
                    var element = m_GraphicRebuildQueue[k];
                    try
                    {
                        if (ObjectValidForUpdate(element)) element.Rebuild((CanvasUpdate)step);
                    }
                    catch (Exception e)
                    {
                        EngineLoop.Exceptions.Add(e);
                        Debug.LogException(e);
                    }
                }
            }
            foreach (var element in m_GraphicRebuildQueue.ToArray()) element.GraphicUpdateComplete();
            m_GraphicRebuildQueue.Clear();
            m_PerformingGraphicUpdate = false;
        }
    }

    /// <summary>Assign-if-changed helpers (Unity's internal SetPropertyUtility).</summary>
    internal static class UISetPropertyUtility
    {
        public static bool SetColor(ref Color currentValue, Color newValue)
        {
            if (currentValue.r == newValue.r && currentValue.g == newValue.g && currentValue.b == newValue.b && currentValue.a == newValue.a)
                return false;
            currentValue = newValue;
            return true;
        }

        public static bool SetStruct<T>(ref T currentValue, T newValue) where T : struct
        {
            if (EqualityComparer<T>.Default.Equals(currentValue, newValue)) return false;
            currentValue = newValue;
            return true;
        }

        public static bool SetClass<T>(ref T currentValue, T newValue) where T : class
        {
            if ((currentValue == null && newValue == null) || (currentValue != null && currentValue.Equals(newValue)))
                return false;
            currentValue = newValue;
            return true;
        }
    }
}
