// Stand-in for the Unity engine's DrivenRectTransformTracker and DrivenTransformProperties
// (UnityEngine.CoreModule): the record of which RectTransform properties a layout component drives.
// Only the editor acts on it; here it keeps the list so it can be inspected.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    [Flags]
    public enum DrivenTransformProperties
    {
        None = 0, All = -1,
        AnchoredPositionX = 2, AnchoredPositionY = 4, AnchoredPositionZ = 8, Rotation = 16,
        ScaleX = 32, ScaleY = 64, ScaleZ = 128,
        AnchorMinX = 256, AnchorMinY = 512, AnchorMaxX = 1024, AnchorMaxY = 2048,
        SizeDeltaX = 4096, SizeDeltaY = 8192, PivotX = 16384, PivotY = 32768,
        AnchoredPosition = AnchoredPositionX | AnchoredPositionY,
        AnchoredPosition3D = AnchoredPosition | AnchoredPositionZ,
        Scale = ScaleX | ScaleY | ScaleZ,
        AnchorMin = AnchorMinX | AnchorMinY,
        AnchorMax = AnchorMaxX | AnchorMaxY,
        Anchors = AnchorMin | AnchorMax,
        SizeDelta = SizeDeltaX | SizeDeltaY,
        Pivot = PivotX | PivotY,
    }

    public struct DrivenRectTransformTracker
    {
        private List<KeyValuePair<RectTransform, DrivenTransformProperties>> _driven;

        public void Add(Object driver, RectTransform rectTransform, DrivenTransformProperties drivenProperties)
        {
            if (_driven == null) _driven = new List<KeyValuePair<RectTransform, DrivenTransformProperties>>();
            _driven.Add(new KeyValuePair<RectTransform, DrivenTransformProperties>(rectTransform, drivenProperties));
        }

        public void Clear()
        {
            if (_driven != null) _driven.Clear();
        }

        /// <summary>The properties currently driven on a RectTransform.</summary>
        public DrivenTransformProperties GetDriven(RectTransform rectTransform)
        {
            var res = DrivenTransformProperties.None;
            if (_driven != null)
                foreach (var kv in _driven)
                    if (ReferenceEquals(kv.Key, rectTransform)) res |= kv.Value;
            return res;
        }
    }
}
