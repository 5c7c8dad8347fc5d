using System.Collections.Generic;
using UnityEngine;

namespace Solutions.InspectorPopulable.InspectorDrawer
{
    /// <summary>
    /// Hierarchy searches for PopulateOnInspector. Inactive objects are searched too, because
    /// scenes are saved with hidden panels. Each returns null when nothing matches.
    /// </summary>
    public static class InspectorUtils
    {
        /// <summary>
        /// The T nearest to root: root itself first, then its children, then theirs (breadth
        /// first), so a nested view's own components lose to those closer to root.
        /// </summary>
        public static T GetFirstComponentInHierarchy<T>(this GameObject root) where T : Component
        {
            var queue = new Queue<Transform>();
            queue.Enqueue(root.transform);
            while (queue.Count > 0)
            {
                var current = queue.Dequeue();
                var component = current.GetComponent<T>();
                if (component != null)
                    return component;

                for (int i = 0; i < current.childCount; i++)
                    queue.Enqueue(current.GetChild(i));
            }

            return null;
        }

        public static T GetFirstComponentInHierarchy<T>(Component root) where T : Component
        {
            return GetFirstComponentInHierarchy<T>(root.gameObject);
        }

        /// <summary>
        /// The T on the nearest descendant called childName that has one. Root itself is not a
        /// candidate, so a child may carry root's own name.
        /// </summary>
        public static T GetComponentInChild<T>(GameObject root, string childName) where T : Component
        {
            var queue = new Queue<Transform>();
            for (int i = 0; i < root.transform.childCount; i++)
                queue.Enqueue(root.transform.GetChild(i));

            while (queue.Count > 0)
            {
                var current = queue.Dequeue();
                if (current.name == childName)
                {
                    var component = current.GetComponent<T>();
                    if (component != null)
                        return component;
                }

                for (int i = 0; i < current.childCount; i++)
                    queue.Enqueue(current.GetChild(i));
            }

            return null;
        }

        public static T GetComponentInChild<T>(Component root, string childName) where T : Component
        {
            return GetComponentInChild<T>(root.gameObject, childName);
        }

        /// <summary>
        /// The T on the object itself or the nearest ancestor, active or not.
        /// </summary>
        public static T GetComponentInParent<T>(GameObject child) where T : Component
        {
            for (var current = child.transform; current != null; current = current.parent)
            {
                var component = current.GetComponent<T>();
                if (component != null)
                    return component;
            }

            return null;
        }
    }
}
