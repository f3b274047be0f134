/*
 * Validation record holding a marked type and whether instantiating it failed.
 */
using System;
using ModestTree;

namespace Zenject
{
    public class ValidationMarker
    {
        public ValidationMarker(Type markedType, bool instantiateFailed)
        {
            MarkedType = markedType;
            InstantiateFailed = instantiateFailed;
        }

        /// <summary>
        /// Shorthand that marks the type with InstantiateFailed set to false.
        /// </summary>
        public ValidationMarker(Type markedType)
            : this(markedType, false)
        {
        }

        /// <summary>
        /// Private setters leave both values fixed after construction.
        /// </summary>
        public bool InstantiateFailed
        {
            get;
            private set;
        }

        public Type MarkedType
        {
            get;
            private set;
        }
    }
}
