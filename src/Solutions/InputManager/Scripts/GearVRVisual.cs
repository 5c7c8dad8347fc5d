/*
 * Animates a controller model to mirror live input from InputManager. The model is shown only
 * while the current controller type is GearVR. Button presses recolour their parts and touching
 * shows a ball at the touch position. A dictionary remembers each part's last state, so materials
 * and renderers are changed only when the input changes.
 */
using System.Collections.Generic;
using UnityEngine;

namespace Solutions.InputManager.Scripts
{
    public class GearVRVisual : MonoBehaviour
    {
        private enum MeshChange
        {
            Color, Render
        }
        [SerializeField]
        GameObject body;
        [SerializeField]
        MeshRenderer back;
        [SerializeField]
        MeshRenderer home;
        [SerializeField]
        MeshRenderer minus;
        [SerializeField]
        MeshRenderer plus;
        [SerializeField]
        MeshRenderer touchpad;
        [SerializeField]
        MeshRenderer touchpadBall;
        [SerializeField]
        Transform touchpadBallTransform;
        [SerializeField]
        MeshRenderer trigger;


        [SerializeField]
        Color normalColor;
        [SerializeField]
        Color highlightedColor;
        /// <summary>
        /// Holds the last applied state for each renderer. Comparing against it avoids writing the
        /// same material change every frame.
        /// </summary>
        private Dictionary<MeshRenderer, bool> meshRendererState;

        /// <summary>
        /// Every renderer passed to ChangeMeshRendererState must be registered here, or the indexer
        /// throws. Add also throws if two fields point at the same renderer.
        /// </summary>
        private void Awake()
        {
            meshRendererState = new Dictionary<MeshRenderer, bool>();
            meshRendererState.Add(touchpad, false);
            meshRendererState.Add(trigger, false);
            meshRendererState.Add(back, false);
            meshRendererState.Add(touchpadBall, false);
            meshRendererState.Add(plus, false);
            meshRendererState.Add(minus, false);
        }
        private void Update()
        {
            // C# evaluates this as (type == GearVR) != activeSelf, so SetActive is called only
            // when visibility must change.
            if (InputManager.CurrentControllerType == ControllerType.GearVR != body.activeSelf)
            {
                body.SetActive(InputManager.CurrentControllerType == ControllerType.GearVR);
            }
            if (body.activeSelf)
            {
                ChangeMeshRendererState(touchpad, InputManager.PrimaryAction, MeshChange.Color);
                ChangeMeshRendererState(trigger, InputManager.SecondaryAction, MeshChange.Color);
                ChangeMeshRendererState(back, InputManager.BackButton, MeshChange.Color);
                ChangeMeshRendererState(plus, InputManager.VolumePlusButton, MeshChange.Color);
                ChangeMeshRendererState(minus, InputManager.VolumeMinusButton, MeshChange.Color);

                if (InputManager.IsTouching)
                {
                    ChangeMeshRendererState(touchpadBall, true, MeshChange.Render);
                    // The touch vector, from -1 to 1, converts to a Vector3 with z of 0 and is
                    // used directly as the ball's local position.
                    ChangeTouchpadBallPosition(InputManager.TouchPosition);
                }
                else
                {
                    ChangeMeshRendererState(touchpadBall, false, MeshChange.Render);
                }
            }

        }
        /// <summary>
        /// Returns early when the state is unchanged. Otherwise it records the new state and either
        /// recolours the part or toggles its renderer, depending on the change type.
        /// </summary>
        private void ChangeMeshRendererState(MeshRenderer meshRenderer, bool inputState, MeshChange type)
        {
            if (meshRendererState[meshRenderer] != inputState)
            {
                meshRendererState[meshRenderer] = inputState;
            }
            else
            {
                return;
            }

            switch (type)
            {
                case MeshChange.Color:
                    ChangeMaterialColor(meshRenderer, meshRendererState[meshRenderer]);
                    break;
                case MeshChange.Render:
                    meshRenderer.enabled = meshRendererState[meshRenderer];
                    break;
            }
        }
        private void ChangeMaterialColor(MeshRenderer meshRenderer, bool isHighlighted)
        {
            Color color = isHighlighted ? highlightedColor : normalColor;
            // Reading .material gives this renderer its own material instance, so the colour
            // change does not spread to other objects that share the material.
            meshRenderer.material.SetColor("_Color", color);
        }
        private void ChangeTouchpadBallPosition(Vector3 localPosition)
        {
            touchpadBallTransform.localPosition = localPosition;
        }
    }
}
