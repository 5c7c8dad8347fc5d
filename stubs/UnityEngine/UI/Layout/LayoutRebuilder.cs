// Stand-in for the Unity engine's UI (UnityEngine.UI.LayoutRebuilder): finds the layout root of a
// changed RectTransform (the topmost enabled ILayoutGroup above it) and queues it in the
// CanvasUpdateRegistry; its Layout pass asks every ILayoutElement for its horizontal sizes
// (children first), lets the ILayoutControllers set horizontal layout (parents first, self
// controllers before groups), then does the same vertically, as Unity does.
using System;
using System.Collections.Generic;

namespace UnityEngine.UI
{
    public class LayoutRebuilder : ICanvasElement
    {
        private RectTransform m_ToRebuild;
        private int m_CachedHashFromTransform;

        private LayoutRebuilder(RectTransform controller)
        {
            m_ToRebuild = controller;
            m_CachedHashFromTransform = controller.GetHashCode();
        }

        public Transform transform => m_ToRebuild;

        public bool IsDestroyed()
        {
            return m_ToRebuild == null;
        }

        /// <summary>Runs the layout of layoutRoot and everything under it now.</summary>
        public static void ForceRebuildLayoutImmediate(RectTransform layoutRoot)
        {
            if (layoutRoot == null) return;
            new LayoutRebuilder(layoutRoot).Rebuild(CanvasUpdate.Layout);
        }

        public void Rebuild(CanvasUpdate executing)
        {
            if (executing != CanvasUpdate.Layout) return;
            // It's unfortunate that we'll perform the same GetComponents querys for the tree 2 times,
            // but each tree have to be fully iterated before going to the next action,
            // so reusing the results would entail storing results in a Dictionary or similar,
            // which is probably a bigger overhead than performing GetComponents multiple times.
            PerformLayoutCalculation(m_ToRebuild, e => e.CalculateLayoutInputHorizontal());
            PerformLayoutControl(m_ToRebuild, e => e.SetLayoutHorizontal());
            PerformLayoutCalculation(m_ToRebuild, e => e.CalculateLayoutInputVertical());
            PerformLayoutControl(m_ToRebuild, e => e.SetLayoutVertical());
        }

        private static List<T> Enabled<T>(RectTransform rect)
        {
            var list = new List<T>();
            foreach (var c in rect.GetComponents<T>())
            {
                if (c is Behaviour b && !b.isActiveAndEnabled) continue;
                list.Add(c);
            }
            return list;
        }

        private void PerformLayoutControl(RectTransform rect, Action<ILayoutController> action)
        {
            if (rect == null) return;
            var components = Enabled<ILayoutController>(rect);
            // If there are no controllers on this rect we can skip this entire sub-tree
            // We don't need to consider controllers on children deeper in the sub-tree either,
            // since they will be their own roots.
            if (components.Count == 0) return;

            // Layout control needs to executed top down with parents being done before their children,
            // because the children rely on the sizes of the parents.

            // First call layout controllers that may change their own RectTransform
            foreach (var c in components)
            {
                if (c is ILayoutSelfController) action(c);
            }
            // Then call the remaining, such as layout groups that change their children, taking their own RectTransform size into account.
            foreach (var c in components)
            {
                if (c is ILayoutSelfController) continue;
                action(c);
            }
            for (int i = 0; i < rect.childCount; i++) PerformLayoutControl(rect.GetChild(i) as RectTransform, action);
        }

        private void PerformLayoutCalculation(RectTransform rect, Action<ILayoutElement> action)
        {
            if (rect == null) return;
            var components = Enabled<ILayoutElement>(rect);
            // If there are no controllers on this rect we can skip this entire sub-tree
            // We don't need to consider controllers on children deeper in the sub-tree either,
            // since they will be their own roots.
            if (components.Count > 0 || rect.GetComponent<ILayoutGroup>() != null)
            {
                // Layout calculations needs to executed bottom up with children being done before their parents,
                // because the parent calculated sizes rely on the sizes of the children.
                for (int i = 0; i < rect.childCount; i++) PerformLayoutCalculation(rect.GetChild(i) as RectTransform, action);
                foreach (var c in components) action(c);
            }
        }

        /// <summary>Queues the layout root above rect (or rect itself when it has a layout controller) for a layout rebuild.</summary>
        public static void MarkLayoutForRebuild(RectTransform rect)
        {
            if (rect == null || rect.gameObject == null) return;

            bool validLayoutGroup = true;
            RectTransform layoutRoot = rect;
            var parent = layoutRoot.parent as RectTransform;
            while (validLayoutGroup && !(parent == null || parent.gameObject == null))
            {
                validLayoutGroup = false;
                foreach (var group in parent.GetComponents<ILayoutGroup>())
                {
                    if (group is Behaviour b && b.isActiveAndEnabled)
                    {
                        validLayoutGroup = true;
                        layoutRoot = parent;
                        break;
                    }
                }
                parent = parent.parent as RectTransform;
            }

            // We know the layout root is valid if it's not the same as the rect,
            // since we checked that above. But if they're the same we still need to check.
            if (layoutRoot == rect && !ValidController(layoutRoot)) return;

            MarkLayoutRootForRebuild(layoutRoot);
        }

        private static bool ValidController(RectTransform layoutRoot)
        {
            if (layoutRoot == null) return false;
            foreach (var c in layoutRoot.GetComponents<ILayoutController>())
            {
                if (c is Behaviour b && b.isActiveAndEnabled) return true;
            }
            return false;
        }

        private static void MarkLayoutRootForRebuild(RectTransform controller)
        {
            if (controller == null) return;
            CanvasUpdateRegistry.TryRegisterCanvasElementForLayoutRebuild(new LayoutRebuilder(controller));
        }

        public void LayoutComplete() { }
        public void GraphicUpdateComplete() { }

        public override int GetHashCode()
        {
            return m_CachedHashFromTransform;
        }

        public override bool Equals(object obj)
        {
            return obj is LayoutRebuilder other && ReferenceEquals(other.m_ToRebuild, m_ToRebuild);
        }

        public override string ToString()
        {
            return "(Layout Rebuilder for) " + m_ToRebuild;
        }
    }
}
