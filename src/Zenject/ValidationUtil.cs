/*
 * Builds default argument lists for validation from a set of types.
 */
using System;
using System.Linq;
using System.Collections.Generic;
using ModestTree;

namespace Zenject
{
    public static class ValidationUtil
    {
        /// <summary>
        /// Maps each type to a pair of the type and its default value from ModestTree's
        /// GetDefaultValue.
        /// </summary>
        static Func<Type, TypeValuePair> _typeToTypeValuePair = x => new TypeValuePair(x, x.GetDefaultValue());

        /// <summary>
        /// One pair per type, in the given order; an empty array gives an empty list.
        /// </summary>
        public static List<TypeValuePair> CreateDefaultArgs(params Type[] argTypes)
        {
            return argTypes.Select(_typeToTypeValuePair).ToList();
        }
    }
}
