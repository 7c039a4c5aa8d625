/*
 * Each method returns a copy of the vector with one axis replaced. Vector3 is a struct passed by
 * value, so the caller's vector stays unchanged and the result must be assigned.
 */
using UnityEngine;

namespace Bigfoot
{
    public static class Vector3Extensions
    {
        public static Vector3 ReplaceX(this Vector3 v, float value)
        {
            v.x = value;
            return v;
        }

        public static Vector3 ReplaceY(this Vector3 v, float value)
        {
            v.y = value;
            return v;
        }

        public static Vector3 ReplaceZ(this Vector3 v, float value)
        {
            v.z = value;
            return v;
        }
    }
}
