// Stand-in for the CurvedUI plug-in's canvas settings (CurvedUI.CurvedUISettings): the component
// that bends a world-space canvas into a cylinder or sphere. Only the chosen shape is kept; nothing
// is bent.
using UnityEngine;

namespace CurvedUI
{
    public class CurvedUISettings : MonoBehaviour
    {
        public enum CurvedUIShape
        {
            CYLINDER = 0,
            RING = 1,
            SPHERE = 2,
            CYLINDER_VERTICAL = 3,
        }

        [SerializeField]
        private CurvedUIShape shape = CurvedUIShape.CYLINDER;

        public CurvedUIShape Shape
        {
            get { return shape; }
            set { shape = value; }
        }
    }
}
