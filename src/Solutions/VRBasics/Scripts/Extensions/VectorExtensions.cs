/*
 * Each method builds a new vector from the given one with a single component swapped for the
 * argument; since the vectors are structs passed by value, the caller's vector stays as it was.
 */
using UnityEngine;

namespace Solutions.VRBasics.Scripts.Extensions
{
    /// <summary>
    /// Copies of a vector with one component replaced.
    /// </summary>
    public static class VectorExtensions
    {
        public static Vector2 WithX(this Vector2 vector, float x)
        {
            return new Vector2(x, vector.y);
        }

        public static Vector3 WithX(this Vector3 vector, float x)
        {
            return new Vector3(x, vector.y, vector.z);
        }

        public static Vector3 WithZ(this Vector3 vector, float z)
        {
            return new Vector3(vector.x, vector.y, z);
        }
    }
}
