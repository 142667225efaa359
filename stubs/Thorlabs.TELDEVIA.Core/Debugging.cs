// Replaces Debugging and ILogger of the camera maker's Thorlabs.TELDEVIA.Core library.
using System;
using System.Diagnostics;

namespace Thorlabs.TELDEVIA.Core
{
    public static class Debugging
    {
        /// <summary>
        /// Stops in the debugger when one is attached; does nothing otherwise.
        /// </summary>
        public static void Break()
        {
            if (Debugger.IsAttached)
            {
                Debugger.Break();
            }
        }
    }

    /// <summary>
    /// A log that is closed by disposing it.
    /// </summary>
    public interface ILogger : IDisposable
    {
    }
}
