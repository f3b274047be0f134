/*
 * Returns a copy of a Vector3 with its Z replaced by the given value.
 */
using UnityEngine;

internal static class Vector3Extensions
{
    public static Vector3 SetZ(this Vector3 vector, float newZ)
    {
        return new Vector3(vector.x, vector.y, newZ);
    }
}
