// Stand-in for the Unity engine's Camera, Screen and Resolution (UnityEngine.CoreModule).
//
// Camera.main is the first live, active and enabled camera tagged "MainCamera", else the first live,
// active and enabled camera. WorldToScreenPoint / ScreenPointToRay use a plain pinhole (or orthographic)
// projection from the camera's world position and rotation. The screen size is host-settable with
// Screen.SetResolution (default 2960x1440, a phone-in-headset panel).
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    /// <summary>
    /// Screen keeps a host-set static display size, which every Camera uses as its pixel size when
    /// it has no target texture. Each Camera adds itself to a shared, locked list when it is
    /// constructed, and only a read of Camera.main removes destroyed entries from that list. The
    /// world and screen conversions turn offsets into camera space with the private quaternion
    /// helpers, then map them through a pinhole or orthographic projection.
    /// </summary>
    public struct Resolution
    {
        public int width { get; set; }
        public int height { get; set; }
        public int refreshRate { get; set; }

        public override string ToString() { return width + " x " + height + " @ " + refreshRate + "Hz"; }
    }

    /// <summary>The display: size and resolution, settable by the host through SetResolution.</summary>
    public static class Screen
    {
        private static int _width = 2960, _height = 1440, _refresh = 60;

        public static int width { get { return _width; } }
        public static int height { get { return _height; } }
        /// <summary>
        /// This stub lets the host set dpi; in Unity, Screen.dpi is read-only.
        /// </summary>
        public static float dpi { get; set; } = 530f;
        public static bool fullScreen { get; set; } = true;

        public static Resolution currentResolution
        {
            get { return new Resolution { width = _width, height = _height, refreshRate = _refresh }; }
        }

        public static Resolution[] resolutions { get { return new[] { currentResolution }; } }

        public static void SetResolution(int width, int height, bool fullscreen) { SetResolution(width, height, fullscreen, _refresh); }

        public static void SetResolution(int width, int height, bool fullscreen, int preferredRefreshRate)
        {
            if (width <= 0 || height <= 0) throw new ArgumentException("Screen size must be positive: " + width + "x" + height);
            _width = width;
            _height = height;
            if (preferredRefreshRate > 0) _refresh = preferredRefreshRate;
            fullScreen = fullscreen;
        }
    }

    /// <summary>A camera: projection parameters and the world/screen conversions.</summary>
    public sealed class Camera : Behaviour
    {
        private static readonly List<Camera> All = new List<Camera>();

        public Camera()
        {
            lock (All) All.Add(this);
        }

        public float fieldOfView { get; set; } = 60f;
        public float nearClipPlane { get; set; } = 0.3f;
        public float farClipPlane { get; set; } = 1000f;
        public bool orthographic { get; set; }
        public float orthographicSize { get; set; } = 5f;
        public float depth { get; set; }
        public RenderTexture targetTexture { get; set; }
        public Color backgroundColor { get; set; } = new Color(0.19f, 0.3f, 0.47f, 0f);
        public int cullingMask { get; set; } = -1;

        public int pixelWidth { get { return !ReferenceEquals(targetTexture, null) ? targetTexture.width : Screen.width; } }
        public int pixelHeight { get { return !ReferenceEquals(targetTexture, null) ? targetTexture.height : Screen.height; } }

        private float _aspect = -1f;

        /// <summary>Width over height; follows the target size unless set.</summary>
        public float aspect
        {
            get { return _aspect > 0 ? _aspect : (pixelHeight > 0 ? (float)pixelWidth / pixelHeight : 1f); }
            set { _aspect = value; }
        }

        public void ResetAspect() { _aspect = -1f; }

        /// <summary>The first enabled camera tagged "MainCamera", else the first enabled camera; null if none.</summary>
        public static Camera main
        {
            // When no enabled camera is tagged "MainCamera", this stub returns the first enabled
            // camera in the list. Unity returns null in that case.
            get
            {
                Camera first = null;
                lock (All)
                {
                    for (int k = 0; k < All.Count; k++)
                    {
                        var c = All[k];
                        if (c == null) { All.RemoveAt(k--); continue; } // destroyed
                        if (!c.isActiveAndEnabled) continue;
                        if (IsTaggedMain(c)) return c;
                        if (first == null) first = c;
                    }
                }
                return first;
            }
        }

        /// <summary>All live, enabled cameras.</summary>
        public static Camera[] allCameras
        {
            get
            {
                var res = new List<Camera>();
                lock (All)
                    foreach (var c in All)
                        if (c != null && c.isActiveAndEnabled) res.Add(c);
                return res.ToArray();
            }
        }

        private static bool IsTaggedMain(Camera c)
        {
            return c.gameObject != null && c.gameObject.tag == "MainCamera";
        }

        /// <summary>World point to screen pixels (x, y from the bottom-left) and z = distance in front of the camera.</summary>
        public Vector3 WorldToScreenPoint(Vector3 position)
        {
            var pos = transform.position;
            var local = Rotate(Inverse(transform.rotation), new Vector3(position.x - pos.x, position.y - pos.y, position.z - pos.z));
            float nx, ny;
            if (orthographic)
            {
                nx = local.x / (orthographicSize * aspect);
                ny = local.y / orthographicSize;
            }
            else
            {
                float t = (float)Math.Tan(fieldOfView * Math.PI / 360.0);
                float z = local.z == 0f ? float.Epsilon : local.z;
                nx = local.x / (z * t * aspect);
                ny = local.y / (z * t);
            }
            return new Vector3((nx + 1f) * 0.5f * pixelWidth, (ny + 1f) * 0.5f * pixelHeight, local.z);
        }

        /// <summary>The ray from the camera through a screen point (starting on the near plane).</summary>
        public Ray ScreenPointToRay(Vector3 pos)
        {
            float nx = pos.x / pixelWidth * 2f - 1f, ny = pos.y / pixelHeight * 2f - 1f;
            var rot = transform.rotation;
            var camPos = transform.position;
            if (orthographic)
            {
                var offset = Rotate(rot, new Vector3(nx * orthographicSize * aspect, ny * orthographicSize, nearClipPlane));
                return new Ray(new Vector3(camPos.x + offset.x, camPos.y + offset.y, camPos.z + offset.z), Rotate(rot, new Vector3(0f, 0f, 1f)));
            }
            float t = (float)Math.Tan(fieldOfView * Math.PI / 360.0);
            var dir = new Vector3(nx * t * aspect, ny * t, 1f);
            var near = Rotate(rot, new Vector3(dir.x * nearClipPlane, dir.y * nearClipPlane, nearClipPlane));
            var wdir = Rotate(rot, dir);
            float len = (float)Math.Sqrt(wdir.x * wdir.x + wdir.y * wdir.y + wdir.z * wdir.z);
            return new Ray(new Vector3(camPos.x + near.x, camPos.y + near.y, camPos.z + near.z),
                new Vector3(wdir.x / len, wdir.y / len, wdir.z / len));
        }

        /// <summary>Screen pixels plus z distance back to a world point.</summary>
        public Vector3 ScreenToWorldPoint(Vector3 position)
        {
            float nx = position.x / pixelWidth * 2f - 1f, ny = position.y / pixelHeight * 2f - 1f;
            Vector3 local;
            if (orthographic) local = new Vector3(nx * orthographicSize * aspect, ny * orthographicSize, position.z);
            else
            {
                float t = (float)Math.Tan(fieldOfView * Math.PI / 360.0);
                local = new Vector3(nx * t * aspect * position.z, ny * t * position.z, position.z);
            }
            var w = Rotate(transform.rotation, local);
            var p = transform.position;
            return new Vector3(p.x + w.x, p.y + w.y, p.z + w.z);
        }

        private static Quaternion Inverse(Quaternion q)
        {
            float n = q.x * q.x + q.y * q.y + q.z * q.z + q.w * q.w;
            if (n <= 0f) return new Quaternion(0f, 0f, 0f, 1f);
            return new Quaternion(-q.x / n, -q.y / n, -q.z / n, q.w / n);
        }

        private static Vector3 Rotate(Quaternion q, Vector3 v)
        {
            float x2 = q.x * 2f, y2 = q.y * 2f, z2 = q.z * 2f;
            float xx = q.x * x2, yy = q.y * y2, zz = q.z * z2, xy = q.x * y2, xz = q.x * z2, yz = q.y * z2;
            float wx = q.w * x2, wy = q.w * y2, wz = q.w * z2;
            return new Vector3(
                (1f - (yy + zz)) * v.x + (xy - wz) * v.y + (xz + wy) * v.z,
                (xy + wz) * v.x + (1f - (xx + zz)) * v.y + (yz - wx) * v.z,
                (xz - wy) * v.x + (yz + wx) * v.y + (1f - (xx + yy)) * v.z);
        }
    }
}
