// Stand-in for the Unity engine's UI (UnityEngine.Canvas, RenderMode): the canvas settings the
// app reads and writes, the shared default UI material, and ForceUpdateCanvases, which runs the
// pending UI layout and graphic rebuilds (Unity also runs them before every frame is rendered;
// here a host may call Canvas.ForceUpdateCanvases() after each frame to get the same effect).
using System;

namespace UnityEngine
{
    public enum RenderMode
    {
        ScreenSpaceOverlay = 0,
        ScreenSpaceCamera = 1,
        WorldSpace = 2
    }

    [RequireComponent(typeof(RectTransform))]
    [DisallowMultipleComponent]
    public sealed class Canvas : Behaviour
    {
        public delegate void WillRenderCanvases();

        /// <summary>Raised first by ForceUpdateCanvases.</summary>
        public static event WillRenderCanvases preWillRenderCanvases;

        /// <summary>Raised by ForceUpdateCanvases; the UI's CanvasUpdateRegistry runs its rebuilds here.</summary>
        public static event WillRenderCanvases willRenderCanvases;

        private static Material s_DefaultCanvasMaterial;

        public RenderMode renderMode { get; set; } = RenderMode.ScreenSpaceOverlay;
        public Camera worldCamera { get; set; }
        public float scaleFactor { get; set; } = 1f;
        public float referencePixelsPerUnit { get; set; } = 100f;
        public float planeDistance { get; set; } = 100f;
        public bool overrideSorting { get; set; }
        public bool pixelPerfect { get; set; }
        public int sortingOrder { get; set; }
        public int sortingLayerID { get; set; }
        public string sortingLayerName { get; set; } = "Default";

        /// <summary>True when no ancestor has a Canvas.</summary>
        public bool isRootCanvas
        {
            get
            {
                for (var t = transform != null ? transform.parent : null; t != null; t = t.parent)
                {
                    if (t.GetComponent<Canvas>() != null) return false;
                }
                return true;
            }
        }

        /// <summary>The outermost Canvas above (or this one).</summary>
        public Canvas rootCanvas
        {
            get
            {
                Canvas root = this;
                for (var t = transform != null ? transform.parent : null; t != null; t = t.parent)
                {
                    var c = t.GetComponent<Canvas>();
                    if (c != null) root = c;
                }
                return root;
            }
        }

        /// <summary>The shared material UI graphics use when none is set (shader "UI/Default").</summary>
        public static Material GetDefaultCanvasMaterial()
        {
            if (s_DefaultCanvasMaterial == null)
            {
                s_DefaultCanvasMaterial = new Material(Shader.Find("UI/Default"));
                s_DefaultCanvasMaterial.name = "Default UI Material";
            }
            return s_DefaultCanvasMaterial;
        }

        /// <summary>Runs the pending layout and graphic rebuilds of every canvas now.</summary>
        public static void ForceUpdateCanvases()
        {
            UI.CanvasUpdateRegistry.EnsureCreated();
            preWillRenderCanvases?.Invoke();
            willRenderCanvases?.Invoke();
        }
    }
}
