// Stand-in for the Unity engine's UI (UnityEngine.EventSystems.ExecuteEvents): delivers an event
// to every enabled component on a GameObject that implements the handler interface, as Unity's
// input module does. A host delivers a click with, e.g.
//   var e = new PointerEventData(EventSystem.current) { button = PointerEventData.InputButton.Left, position = p };
//   ExecuteEvents.Execute(go, e, ExecuteEvents.pointerClickHandler);
// (ExecuteHierarchy walks up to the first ancestor that handles it, as the input module does).
// A handler that throws is logged and recorded in EngineLoop.Exceptions; the others still run.
using System;
using System.Collections.Generic;

namespace UnityEngine.EventSystems
{
    public static class ExecuteEvents
    {
        public delegate void EventFunction<T1>(T1 handler, BaseEventData eventData);

        public static T ValidateEventData<T>(BaseEventData data) where T : class
        {
            if (!(data is T))
                throw new ArgumentException(string.Format("Invalid type: {0} passed to event expecting {1}", data?.GetType(), typeof(T)));
            return data as T;
        }

        private static readonly EventFunction<IPointerEnterHandler> s_PointerEnterHandler = (h, e) => h.OnPointerEnter(ValidateEventData<PointerEventData>(e));
        private static readonly EventFunction<IPointerExitHandler> s_PointerExitHandler = (h, e) => h.OnPointerExit(ValidateEventData<PointerEventData>(e));
        private static readonly EventFunction<IPointerDownHandler> s_PointerDownHandler = (h, e) => h.OnPointerDown(ValidateEventData<PointerEventData>(e));
        private static readonly EventFunction<IPointerUpHandler> s_PointerUpHandler = (h, e) => h.OnPointerUp(ValidateEventData<PointerEventData>(e));
        private static readonly EventFunction<IPointerClickHandler> s_PointerClickHandler = (h, e) => h.OnPointerClick(ValidateEventData<PointerEventData>(e));
        private static readonly EventFunction<IInitializePotentialDragHandler> s_InitializePotentialDragHandler = (h, e) => h.OnInitializePotentialDrag(ValidateEventData<PointerEventData>(e));
        private static readonly EventFunction<IBeginDragHandler> s_BeginDragHandler = (h, e) => h.OnBeginDrag(ValidateEventData<PointerEventData>(e));
        private static readonly EventFunction<IDragHandler> s_DragHandler = (h, e) => h.OnDrag(ValidateEventData<PointerEventData>(e));
        private static readonly EventFunction<IEndDragHandler> s_EndDragHandler = (h, e) => h.OnEndDrag(ValidateEventData<PointerEventData>(e));
        private static readonly EventFunction<IDropHandler> s_DropHandler = (h, e) => h.OnDrop(ValidateEventData<PointerEventData>(e));
        private static readonly EventFunction<IScrollHandler> s_ScrollHandler = (h, e) => h.OnScroll(ValidateEventData<PointerEventData>(e));
        private static readonly EventFunction<IUpdateSelectedHandler> s_UpdateSelectedHandler = (h, e) => h.OnUpdateSelected(e);
        private static readonly EventFunction<ISelectHandler> s_SelectHandler = (h, e) => h.OnSelect(e);
        private static readonly EventFunction<IDeselectHandler> s_DeselectHandler = (h, e) => h.OnDeselect(e);
        private static readonly EventFunction<ISubmitHandler> s_SubmitHandler = (h, e) => h.OnSubmit(e);
        private static readonly EventFunction<ICancelHandler> s_CancelHandler = (h, e) => h.OnCancel(e);

        public static EventFunction<IPointerEnterHandler> pointerEnterHandler => s_PointerEnterHandler;
        public static EventFunction<IPointerExitHandler> pointerExitHandler => s_PointerExitHandler;
        public static EventFunction<IPointerDownHandler> pointerDownHandler => s_PointerDownHandler;
        public static EventFunction<IPointerUpHandler> pointerUpHandler => s_PointerUpHandler;
        public static EventFunction<IPointerClickHandler> pointerClickHandler => s_PointerClickHandler;
        public static EventFunction<IInitializePotentialDragHandler> initializePotentialDrag => s_InitializePotentialDragHandler;
        public static EventFunction<IBeginDragHandler> beginDragHandler => s_BeginDragHandler;
        public static EventFunction<IDragHandler> dragHandler => s_DragHandler;
        public static EventFunction<IEndDragHandler> endDragHandler => s_EndDragHandler;
        public static EventFunction<IDropHandler> dropHandler => s_DropHandler;
        public static EventFunction<IScrollHandler> scrollHandler => s_ScrollHandler;
        public static EventFunction<IUpdateSelectedHandler> updateSelectedHandler => s_UpdateSelectedHandler;
        public static EventFunction<ISelectHandler> selectHandler => s_SelectHandler;
        public static EventFunction<IDeselectHandler> deselectHandler => s_DeselectHandler;
        public static EventFunction<ISubmitHandler> submitHandler => s_SubmitHandler;
        public static EventFunction<ICancelHandler> cancelHandler => s_CancelHandler;

        /// <summary>
        /// Calls functor on every component of target that implements T and is enabled (non-Behaviour
        /// components always count); nothing when target is null or inactive. An exception in one
        /// handler is logged and the others still run. Returns true when some component handled it.
        /// </summary>
        public static bool Execute<T>(GameObject target, BaseEventData eventData, EventFunction<T> functor) where T : IEventSystemHandler
        {
            var handlers = GetEventList<T>(target);
            foreach (var handler in handlers)
            {
                try
                {
                    functor((T)handler, eventData);
                }
                catch (Exception e)
                {
                    EngineLoop.Exceptions.Add(e);
                    Debug.LogException(e);
                }
            }
            return handlers.Count > 0;
        }

        /// <summary>Executes on root or the nearest ancestor that handles T; returns the object that handled it, or null.</summary>
        public static GameObject ExecuteHierarchy<T>(GameObject root, BaseEventData eventData, EventFunction<T> callbackFunction) where T : IEventSystemHandler
        {
            if (root == null) return null;
            for (var t = root.transform; t != null; t = t.parent)
            {
                if (Execute(t.gameObject, eventData, callbackFunction)) return t.gameObject;
            }
            return null;
        }

        public static bool CanHandleEvent<T>(GameObject go) where T : IEventSystemHandler
        {
            return GetEventList<T>(go).Count != 0;
        }

        /// <summary>root or the nearest ancestor that can handle T, or null.</summary>
        public static GameObject GetEventHandler<T>(GameObject root) where T : IEventSystemHandler
        {
            if (root == null) return null;
            for (var t = root.transform; t != null; t = t.parent)
            {
                if (CanHandleEvent<T>(t.gameObject)) return t.gameObject;
            }
            return null;
        }

        private static List<IEventSystemHandler> GetEventList<T>(GameObject go) where T : IEventSystemHandler
        {
            var results = new List<IEventSystemHandler>();
            if (go == null || !go.activeInHierarchy) return results;
            foreach (var component in go.GetComponents<Component>())
            {
                if (!(component is T)) continue;
                if (component is Behaviour behaviour && !behaviour.isActiveAndEnabled) continue;
                results.Add((IEventSystemHandler)component);
            }
            return results;
        }
    }
}
