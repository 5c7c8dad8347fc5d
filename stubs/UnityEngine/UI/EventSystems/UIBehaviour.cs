// Stand-in for the Unity engine's UI (UnityEngine.EventSystems.UIBehaviour): the base of the UI
// components, with the engine callbacks as protected virtual methods that the engine loop calls
// like Unity's MonoBehaviour messages.
namespace UnityEngine.EventSystems
{
    public abstract class UIBehaviour : MonoBehaviour
    {
        protected virtual void Awake() { }
        protected virtual void OnEnable() { }
        protected virtual void Start() { }
        protected virtual void OnDisable() { }
        protected virtual void OnDestroy() { }

        /// <summary>True when the GameObject is active in the hierarchy and the component is enabled.</summary>
        public virtual bool IsActive()
        {
            return isActiveAndEnabled;
        }

        protected virtual void OnValidate() { }
        protected virtual void Reset() { }

        // Engine notifications; the stand-in's RectTransform does not send them, so they only run
        // when something calls them.
        protected virtual void OnRectTransformDimensionsChange() { }
        protected virtual void OnBeforeTransformParentChanged() { }
        protected virtual void OnTransformParentChanged() { }
        protected virtual void OnDidApplyAnimationProperties() { }
        protected virtual void OnCanvasGroupChanged() { }
        protected virtual void OnCanvasHierarchyChanged() { }

        /// <summary>True once the component has been destroyed (Unity's "== null").</summary>
        public bool IsDestroyed()
        {
            return this == null;
        }
    }
}
