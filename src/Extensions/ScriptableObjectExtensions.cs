/*
 * Declares a generic Save extension method that can be called on any ScriptableObject instance.
 */
using UnityEngine;

namespace ValviNia.Extensions
{
    public static class ScriptableObjectExtensions
    {
        public static void Save<T>(this T instance)
            where T : ScriptableObject
        {
        }
    }
}
