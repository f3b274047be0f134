/*
 * Zenject metadata that pairs a method found by reflection with a list of InjectableInfo entries,
 * exposed read-only.
 */
using System.Collections.Generic;
using ModestTree;
using System.Reflection;

namespace Zenject
{
    public class PostInjectableInfo
    {
        readonly MethodInfo _methodInfo;
        readonly List<InjectableInfo> _injectableInfo;

        public PostInjectableInfo(
            MethodInfo methodInfo, List<InjectableInfo> injectableInfo)
        {
            _methodInfo = methodInfo;
            // Only the list reference is stored, so later changes the caller makes to that list
            // show through InjectableInfo.
            _injectableInfo = injectableInfo;
        }

        public MethodInfo MethodInfo
        {
            get
            {
                return _methodInfo;
            }
        }

        /// <summary>
        /// Declared as IEnumerable, so the property's type offers no Add or Remove.
        /// </summary>
        public IEnumerable<InjectableInfo> InjectableInfo
        {
            get
            {
                return _injectableInfo;
            }
        }
    }
}
