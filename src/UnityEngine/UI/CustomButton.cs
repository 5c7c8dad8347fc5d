using System.Diagnostics.CodeAnalysis;
using Solutions.InputManager.Scripts;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.EventSystems;
using UnityEngine.Serialization;
using UnityEngine.UI;

namespace UnityEngine.UI
{
    /// <summary>
    /// Ignores a click when the pointer moved since pointer down, so dragging to scroll does not
    /// trigger it.
    /// </summary>
    [AddComponentMenu("UI/Custom Button", 30)]
    public class CustomButton : Hoverable, IPointerClickHandler, ISubmitHandler
    { 
        private Vector2 m_pointerDownPos;


        protected CustomButton()
        {
            // We have to do this in the constructor to avoid a breaking situation with Layout Groups
            isValid = () => interactable;
        }  
        
        /// <summary>
        /// Compared against the distance in InputManager.TouchPosition units.
        /// </summary>
        private static readonly float ScrollThresholdToSkipClick = .1f;

        /// <summary>
        /// Keeps listeners that were saved under the name onClick.
        /// </summary>
        [FormerlySerializedAs("onClick")]
        [SerializeField]
        private CustomButtonClickedEvent m_OnClick = new CustomButtonClickedEvent();

        /// <summary>
        /// UnityEvent that is triggered when the button is pressed.
        /// </summary>
        /// <remarks>
        /// Executed when the button is pressed.
        /// </remarks>
        public CustomButtonClickedEvent onClick
        {
            get { return m_OnClick; }
            set { m_OnClick = value; }
        }
        
        private void Press()
        {
            var dragDistance = (InputManager.TouchPosition - m_pointerDownPos).magnitude;
            // OnSubmit also passes through here, comparing against the last pointer-down position.
            bool waitingForScrol = dragDistance > ScrollThresholdToSkipClick;

            if (!IsActive() || !IsInteractable() || waitingForScrol)
                return;

            SoundController.instance.PlayClickSound();
            m_OnClick.Invoke();
        } 
        
		[System.Serializable]
		public class CustomButtonClickedEvent : UnityEvent {}

        // Trigger all registered callbacks.
		public virtual void OnPointerClick(PointerEventData eventData)
		{
			// Only the left button clicks.
			if (eventData.button != PointerEventData.InputButton.Left)
				return;

			Press();
		}

        [SuppressMessage("ReSharper", "ConvertIfStatementToReturnStatement")]
        public virtual void OnSubmit(BaseEventData eventData)
        {
            Press();

            // if we get set disabled during the press
            // don't run the coroutine.
            if (!IsActive() || !IsInteractable())
                return;

            // Shows the Pressed state for colors.fadeDuration, then returns to the current state.
            // Unscaled time lets this finish even when timeScale is 0.
            DoStateTransition(SelectionState.Pressed, false);
            StartCoroutine(OnFinishSubmit());
        }


        public override void OnPointerDown(PointerEventData eventData){
            base.OnPointerDown(eventData);
            m_pointerDownPos = InputManager.TouchPosition;
        }

        // Proceed to mimic a button click at the end of a press.
        private System.Collections.IEnumerator OnFinishSubmit()
        {
            var fadeTime = colors.fadeDuration;
            var elapsedTime = 0f;

            while (elapsedTime < fadeTime)
            {
                elapsedTime += Time.unscaledDeltaTime;
                yield return null;
            }

            DoStateTransition(currentSelectionState, false);
        }
    }
}
