/*
 * Exception type for Zenject errors, with a message-only constructor and one that wraps an inner
 * exception.
 */
using System;
using System.Diagnostics;

namespace Zenject
{
    /// <summary>
    /// DebuggerStepThrough makes the debugger step over these constructors.
    /// </summary>
    [DebuggerStepThrough]
    public class ZenjectException : Exception
    {
        public ZenjectException(string message)
            : base(message)
        {
        }

        public ZenjectException(string message, Exception innerException)
            : base(message, innerException)
        {
        }
    }
}
