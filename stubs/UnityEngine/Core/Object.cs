// Stand-in for the Unity engine's UnityEngine.Object: names, Unity's "destroyed equals null" rule,
// Destroy, Instantiate and the scene-wide searches.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    public class Object
    {
        private static int _nextId;
        private int _id = ++_nextId;
        private string _name = "";
        internal bool destroyed;

        public virtual string name
        {
            get { return _name; }
            set { _name = value; }
        }

        public int GetInstanceID()
        {
            return _id;
        }

        private static bool IsNull(Object o)
        {
            return ReferenceEquals(o, null) || o.destroyed;
        }

        public static bool operator ==(Object a, Object b)
        {
            bool an = IsNull(a), bn = IsNull(b);
            if (an || bn) return an && bn;
            return ReferenceEquals(a, b);
        }

        public static bool operator !=(Object a, Object b)
        {
            return !(a == b);
        }

        public static implicit operator bool(Object o)
        {
            return !IsNull(o);
        }

        public override bool Equals(object other)
        {
            if (other == null) return IsNull(this);
            return ReferenceEquals(this, other);
        }

        public override int GetHashCode()
        {
            return _id;
        }

        public override string ToString()
        {
            return name + " (" + GetType().FullName + ")";
        }

        /// <summary>Destroyed at the end of the frame (after t seconds when given).</summary>
        public static void Destroy(Object obj, float t = 0f)
        {
            if (IsNull(obj)) return;
            EngineLoop.ScheduleDestroy(obj, t);
        }

        public static void DestroyImmediate(Object obj)
        {
            if (IsNull(obj)) return;
            EngineLoop.DestroyNow(obj);
        }

        public static void DontDestroyOnLoad(Object target)
        {
            var go = target as GameObject ?? (target as Component)?.gameObject;
            if (go != null) go.transform.root.gameObject.scene = SceneManagement.SceneManager.DontDestroyScene;
        }

        public static T FindObjectOfType<T>() where T : Object
        {
            return (T)FindObjectOfType(typeof(T));
        }

        public static Object FindObjectOfType(Type type)
        {
            return FindObjectsOfType(type).FirstOrDefault();
        }

        public static T[] FindObjectsOfType<T>() where T : Object
        {
            return FindObjectsOfType(typeof(T)).Cast<T>().ToArray();
        }

        /// <summary>Active objects only, as in Unity.</summary>
        public static Object[] FindObjectsOfType(Type type)
        {
            var found = new List<Object>();
            foreach (var go in EngineLoop.GameObjects)
            {
                if (!go.activeInHierarchy) continue;
                if (type.IsInstanceOfType(go)) found.Add(go);
                foreach (var c in go.components)
                {
                    if (type.IsInstanceOfType(c) && (!(c is Behaviour b) || b.enabled)) found.Add(c);
                }
            }
            return found.ToArray();
        }

        public static T Instantiate<T>(T original) where T : Object
        {
            return (T)Clone(original, null);
        }

        public static T Instantiate<T>(T original, Transform parent) where T : Object
        {
            return (T)Clone(original, parent);
        }

        public static T Instantiate<T>(T original, Transform parent, bool worldPositionStays) where T : Object
        {
            // worldPositionStays is ignored in this stub. In Unity, true makes the copy keep the
            // original's world position and rotation under the new parent.
            return (T)Clone(original, parent);
        }

        public static T Instantiate<T>(T original, Vector3 position, Quaternion rotation) where T : Object
        {
            var clone = (T)Clone(original, null);
            var t = (clone as GameObject)?.transform ?? (clone as Component)?.transform;
            if (t != null)
            {
                t.position = position;
                t.rotation = rotation;
            }
            return clone;
        }

        public static T Instantiate<T>(T original, Vector3 position, Quaternion rotation, Transform parent) where T : Object
        {
            var clone = (T)Clone(original, parent);
            var t = (clone as GameObject)?.transform ?? (clone as Component)?.transform;
            if (t != null)
            {
                t.position = position;
                t.rotation = rotation;
            }
            return clone;
        }

        /// <summary>
        /// Copies a GameObject hierarchy (or the hierarchy of a component, returning the copied
        /// component): every component's fields are copied, and references into the copied
        /// hierarchy are pointed at the copies. Other Objects (assets) are copied field by field.
        /// </summary>
        private static Object Clone(Object original, Transform parent)
        {
            if (original is GameObject || original is Component)
            {
                var sourceGo = original as GameObject ?? ((Component)original).gameObject;
                var map = new Dictionary<object, object>(ReferenceEqualityComparer.Instance);
                var copy = CopyHierarchy(sourceGo, parent, map);
                foreach (var pair in map.ToList())
                {
                    if (pair.Value is Component c && !(c is Transform)) RemapFields(c, map);
                }
                copy.name = sourceGo.name + "(Clone)";
                EngineLoop.Activate(copy.transform);
                return map[original] as Object;
            }
            var asset = (Object)original.MemberwiseClone();
            asset._id = ++_nextId;
            asset.name = original.name + "(Clone)";
            return asset;
        }

        private static GameObject CopyHierarchy(GameObject source, Transform parent, Dictionary<object, object> map)
        {
            var go = new GameObject(source.name, source.transform is RectTransform ? new[] { typeof(RectTransform) } : Type.EmptyTypes, false);
            go.SetActiveSilently(source.activeSelf);
            map[source] = go;
            map[source.transform] = go.transform;
            go.transform.CopyLocalFrom(source.transform);
            if (parent != null) go.transform.SetParentSilently(parent);
            foreach (var c in source.components)
            {
                if (c is Transform) continue;
                // Every field is copied here, including private unserialized ones. Unity's
                // Instantiate copies serialized fields only, so the other fields come out as a
                // freshly created instance would set them.
                var copy = (Component)c.MemberwiseCloneComponent();
                go.AttachSilently(copy);
                map[c] = copy;
            }
            for (int i = 0; i < source.transform.childCount; i++)
            {
                CopyHierarchy(source.transform.GetChild(i).gameObject, go.transform, map);
            }
            return go;
        }

        private static void RemapFields(Component c, Dictionary<object, object> map)
        {
            for (var type = c.GetType(); type != null && type != typeof(Component); type = type.BaseType)
            {
                foreach (var f in type.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                {
                    var value = f.GetValue(c);
                    if (value == null) continue;
                    // A UnityEventBase field that is not in the map comes out as a new empty
                    // event, so its listeners are dropped. Unity's Instantiate copies an event's
                    // persistent listeners.
                    if (map.TryGetValue(value, out var mapped)) f.SetValue(c, mapped);
                    else if (value is Events.UnityEventBase) f.SetValue(c, Activator.CreateInstance(value.GetType()));
                    else if (value is System.Collections.IList list && value.GetType().IsGenericType) f.SetValue(c, Activator.CreateInstance(value.GetType(), list));
                    else if (value is Array arr && typeof(Object).IsAssignableFrom(f.FieldType.GetElementType()))
                    {
                        var copy = (Array)arr.Clone();
                        for (int i = 0; i < copy.Length; i++)
                        {
                            var e = copy.GetValue(i);
                            if (e != null && map.TryGetValue(e, out var m)) copy.SetValue(m, i);
                        }
                        f.SetValue(c, copy);
                    }
                }
            }
        }

        internal object MemberwiseCloneComponent()
        {
            var copy = (Object)MemberwiseClone();
            copy._id = ++_nextId;
            return copy;
        }
    }
}
