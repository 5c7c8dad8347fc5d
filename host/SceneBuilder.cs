/*
 * Creates scene objects by type, records every component it attaches, and later fills the
 * serialized fields that are still null or destroyed. Attach adds a component, then the named
 * children listed for its type or its nearest listed base type, and attaches their components
 * through Attach again. Finish must run after every Add or Attach call. Fill walks the built list
 * by index, so components it attaches are filled in the same pass. Populate then runs OnValidate
 * and PopulateOnInspector on each component that still exists.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using Solutions.InspectorPopulable;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;
using Object = UnityEngine.Object;

namespace Host
{
    /// <summary>
    /// Builds scene objects the way the saved scenes held them: each serialized reference that is
    /// still empty gets the component it names, created under its owner (or, for a reference to
    /// the scene's one controller of a type, that controller); serializable values are never left
    /// null, as Unity's serializer never leaves them; then OnValidate and PopulateOnInspector run,
    /// as the editor ran them before the scene was saved.
    /// </summary>
    public class SceneBuilder
    {
        /// <summary>
        /// DeclaredOnly makes each lookup see only one class's own members, including private ones,
        /// so the loops below climb BaseType themselves.
        /// </summary>
        private const BindingFlags Fields = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly;
        /// <summary>
        /// The climb through base classes stops where this assembly ends, so Unity base classes are
        /// neither filled nor called.
        /// </summary>
        private static readonly Assembly App = typeof(GalleryStateController).Assembly;

        /// <summary>Children a component's code finds by name: owner type, then (name, component type).</summary>
        private readonly Dictionary<Type, (string Name, Type Type)[]> _namedChildren;
        /// <summary>
        /// Every component Attach returned, in the order attached; Fill and Populate go through
        /// this list.
        /// </summary>
        private readonly List<Component> _built = new List<Component>();

        /// <summary>
        /// Types whose references all resolve to one instance: the first built component of exactly
        /// that type.
        /// </summary>
        private readonly HashSet<Type> _shared;

        public SceneBuilder(Dictionary<Type, (string, Type)[]> namedChildren, IEnumerable<Type> shared)
        {
            _namedChildren = namedChildren;
            _shared = new HashSet<Type>(shared);
        }

        public static GameObject NewObject(string name, Transform parent)
        {
            // A RectTransform from the start, so code that casts transform to RectTransform works;
            // worldPositionStays false keeps the default local values under the parent.
            var go = new GameObject(name, typeof(RectTransform));
            if (parent != null) go.transform.SetParent(parent, false);
            return go;
        }

        /// <summary>An object holding T (created with its named children), under parent.</summary>
        public T Add<T>(string name, Transform parent = null) where T : Component
        {
            return (T)Add(typeof(T), name, parent);
        }

        public Component Add(Type type, string name, Transform parent)
        {
            var go = NewObject(name, parent);
            return Attach(go, type);
        }

        public Component Attach(GameObject go, Type type)
        {
            // An existing component of the type is reused rather than added a second time.
            var c = go.GetComponent(type) ?? go.AddComponent(type);
            _built.Add(c);
            // The entry for the exact type wins; otherwise the nearest base type with an entry is
            // used.
            if (_namedChildren.TryGetValue(type, out var children) || BaseChildren(type, out children))
            {
                foreach (var (childPath, childType) in children)
                {
                    var parent = go.transform;
                    foreach (var name in childPath.Split('/'))
                    {
                        // "." stays on the current object and "{owner}" takes the owner's name, so
                        // "{owner}/Label" on an object named Card yields Card/Card/Label.
                        if (name == ".") continue;
                        var childName = name == "{owner}" ? go.name : name;
                        // An existing child is reused, so entries with the same path put their
                        // components on one object.
                        parent = parent.Find(childName) ?? NewObject(childName, parent).transform;
                    }
                    Attach(parent.gameObject, childType);
                }
            }
            return c;
        }

        private bool BaseChildren(Type type, out (string, Type)[] children)
        {
            // The search stops at MonoBehaviour, so Unity's own base types are never looked up.
            for (var t = type.BaseType; t != null && t != typeof(MonoBehaviour); t = t.BaseType)
            {
                if (_namedChildren.TryGetValue(t, out children)) return true;
            }
            children = null;
            return false;
        }

        /// <summary>Fills what is still empty, then runs the editor hooks on everything built.</summary>
        public void Finish()
        {
            // Filling comes first, so the editor hooks see references that are already set.
            Fill();
            Populate();
        }

        public void Fill()
        {
            // An index loop, because Make appends to _built while the loop runs; the new entries
            // are filled later in the same pass.
            for (int i = 0; i < _built.Count; i++) Fill(_built[i], _built[i].gameObject);
        }

        public void Populate()
        {
            // Components destroyed since they were built compare equal to null under Unity and are
            // skipped.
            foreach (var c in _built.Where(c => c != null).ToList())
            {
                try
                {
                    Call(c, "OnValidate");
                    (c as IInspectorPopulable)?.PopulateOnInspector();
                }
                catch (Exception e)
                {
                    // One failing hook is logged and the others still run; InnerException unwraps
                    // the exception that reflection's Invoke wraps around the hook's own.
                    Debug.LogError("Populating " + c.GetType().Name + " on " + c.name + ": " + (e.InnerException ?? e));
                }
            }
        }

        private static void Call(object target, string method)
        {
            for (var t = target.GetType(); t != null && t.Assembly == App; t = t.BaseType)
            {
                var m = t.GetMethod(method, Fields, null, Type.EmptyTypes, null);
                // Only the most derived declaration runs, as Unity calls a single message method.
                if (m != null)
                {
                    m.Invoke(target, null);
                    return;
                }
            }
        }

        private static bool Serialized(FieldInfo f)
        {
            // As Unity's serializer: the field must be public or marked [SerializeField], and must
            // not be static, readonly or [NonSerialized].
            if (f.IsStatic || f.IsInitOnly || f.IsNotSerialized) return false;
            if (typeof(Delegate).IsAssignableFrom(f.FieldType)) return false;
            return f.IsPublic || f.GetCustomAttribute<SerializeField>() != null;
        }

        private void Fill(object target, GameObject owner)
        {
            for (var t = target.GetType(); t != null && t.Assembly == App; t = t.BaseType)
            {
                foreach (var f in t.GetFields(Fields).Where(Serialized))
                {
                    var value = f.GetValue(target);
                    // Unity's overloaded comparison treats destroyed objects as empty; any other
                    // value that is set, even an empty string, is kept.
                    if (value is Object o ? o != null : value != null) continue;
                    var made = Make(f.FieldType, f.Name, owner, target);
                    if (made != null) f.SetValue(target, made);
                }
            }
        }

        private object Make(Type type, string fieldName, GameObject owner, object target)
        {
            // Strings, arrays, generic lists and UnityEvents get empty values, as the serializer
            // gives them.
            if (type == typeof(string)) return "";
            if (type.IsArray) return Array.CreateInstance(type.GetElementType(), 0);
            if (typeof(IList).IsAssignableFrom(type) && type.IsGenericType) return Activator.CreateInstance(type);
            if (typeof(UnityEventBase).IsAssignableFrom(type)) return Activator.CreateInstance(type);
            // A child named after the field: a field _closeButton looks for a child named
            // "CloseButton".
            var named = owner.transform.Find(Title(fieldName));
            if (type == typeof(GameObject)) return named?.gameObject ?? NewObject(Title(fieldName), owner.transform);
            if (type == typeof(Transform) || type == typeof(RectTransform)) return named ?? NewObject(Title(fieldName), owner.transform).transform;
            // State references stay null.
            if (typeof(Quabevia.State).IsAssignableFrom(type)) return null;
            if (typeof(ScriptableObject).IsAssignableFrom(type)) return type.IsAbstract ? null : ScriptableObject.CreateInstance(type);
            if (type == typeof(Sprite))
            {
                var sprite = Sprite.Create(new Texture2D(1, 1), new Rect(0, 0, 1, 1), Vector2.zero);
                sprite.name = Title(fieldName);
                return sprite;
            }
            if (typeof(Component).IsAssignableFrom(type))
            {
                if (type.IsAbstract)
                {
                    // An abstract type is replaced by its one concrete subtype in the app; with
                    // none or several, the field stays null.
                    var concrete = App.GetTypes().Where(t => type.IsAssignableFrom(t) && !t.IsAbstract).ToList();
                    if (concrete.Count != 1) return null;
                    type = concrete[0];
                }
                // A child named after the field gets or keeps the component, unless the type is
                // shared.
                if (named != null && !Shared(type)) return named.GetComponent(type) ?? Attach(named.gameObject, type);
                if (Shared(type)) return _built.FirstOrDefault(c => c.GetType() == type) ?? Attach(NewObject(type.Name, null), type);
                if (type.Assembly == App)
                {
                    // Reuse a component found on the owner, in its subtree or among its ancestors,
                    // if no field of the target holds it yet; two fields of one type on a
                    // component thus get separate instances.
                    var near = owner.GetComponentsInChildren<Component>(true).Concat(owner.GetComponentsInParent<Component>(true)).FirstOrDefault(c => type.IsInstanceOfType(c) && !Held(target, c));
                    if (near != null) return near;
                }
                if (OnOwner(type)) return owner.GetComponent(type) ?? Attach(owner, type);
                if (owner.GetComponent(type) != null) return owner.GetComponent(type);
                // Otherwise a new child named after the field holds the component.
                return Attach(NewObject(Title(fieldName), owner.transform), type);
            }
            if (!type.IsAbstract && type.IsClass && type.GetCustomAttribute<SerializableAttribute>() != null && type.GetConstructor(Type.EmptyTypes) != null)
            {
                // A plain serializable class is created and filled with the same owner, so its
                // component references resolve around that owner.
                var instance = Activator.CreateInstance(type);
                Fill(instance, owner);
                return instance;
            }
            return null;
        }

        /// <summary>A component another field of the target already holds (each field of a type gets its own).</summary>
        private static bool Held(object target, Component c)
        {
            for (var t = target.GetType(); t != null && t.Assembly == App; t = t.BaseType)
                if (t.GetFields(Fields).Any(f => ReferenceEquals(f.GetValue(target), c))) return true;
            return false;
        }

        /// <summary>
        /// The scene has one of these (the controllers and players the state controller holds, and
        /// the scene's other scripts): every reference shares it.
        /// </summary>
        private bool Shared(Type type)
        {
            return _shared.Contains(type);
        }

        /// <summary>Components that sit on the object that uses them rather than on a child.</summary>
        private static bool OnOwner(Type type)
        {
            return type == typeof(CanvasGroup) || type == typeof(Canvas) || type == typeof(Animator) || type == typeof(AudioSource)
                || type.Name == "CurvedUISettings" || type == typeof(MeshRenderer);
        }

        private static string Title(string fieldName)
        {
            // "_m_icon" becomes "Icon"; a name made only of underscores, such as "__", is returned
            // unchanged.
            var name = fieldName.TrimStart('_');
            if (name.StartsWith("m_")) name = name.Substring(2);
            return name.Length == 0 ? fieldName : char.ToUpperInvariant(name[0]) + name.Substring(1);
        }
    }
}
