using System.Collections;
using ValviNia.Extensions;
using UnityEngine;

namespace ValviNia.Extensions
{
    public static class CoroutineExtensions
    {
        /// <summary>
        /// The first MonoView found in the scene, which hosts coroutines started without an
        /// explicit owner.
        /// </summary>
        private static MonoView _monoView;

        /// <summary>
        /// Unity's != treats a destroyed MonoView as null, so the scene is searched again for a new
        /// one. While none exists, every access searches the scene again.
        /// </summary>
        private static MonoView MonoView => _monoView != null ? _monoView : (_monoView = Object.FindObjectOfType<MonoView>());
                
        public static Coroutine Start(this IEnumerator enumerator) => MonoView.StartCoroutine(enumerator);

        public static void Stop(this Coroutine coroutine)
        {
            if (coroutine != null)
                MonoView.StopCoroutine(coroutine);
        }

        public static Coroutine Start(this IEnumerator enumerator, MonoBehaviour monoBehaviour) => monoBehaviour.StartCoroutine(enumerator);

        public static void Stop(this Coroutine coroutine, MonoBehaviour monoBehaviour)
        {
            // Unity's != also treats a destroyed owner as null, so stopping through it is skipped.
            if (coroutine != null && monoBehaviour != null)
                monoBehaviour.StopCoroutine(coroutine);
        }
    }
}
