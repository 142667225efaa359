// Replaces Cleaner and ConstructorCleaner of the camera maker's Thorlabs.TELDEVIA.Core library:
// clean-up steps that all run even when some fail, and the clean-up of a failed constructor.
using System;
using System.Collections.Generic;
using System.Runtime.ExceptionServices;
using Thorlabs.TELDEVIA.CoreInterfaces;

namespace Thorlabs.TELDEVIA.Core
{
    /// <summary>
    /// Runs each step given to Clean, keeping its exception. On Dispose the kept exceptions are
    /// reported (with a reporter) or the first one is thrown, headed by the added messages.
    /// </summary>
    public sealed class Cleaner : IDisposable
    {
        private readonly IMessageReporter messageReporter;
        private readonly List<Exception> exceptions = new List<Exception>();
        private readonly List<string> messages = new List<string>();

        public Cleaner(IMessageReporter messageReporter = null)
        {
            this.messageReporter = messageReporter;
        }

        /// <summary>
        /// A text that heads what is reported or thrown when a step fails.
        /// </summary>
        public void AddMessage(string message)
        {
            messages.Add(message);
        }

        public void Clean(Action step)
        {
            try
            {
                step();
            }
            catch (Exception e)
            {
                exceptions.Add(e);
            }
        }

        public void Dispose()
        {
            if (exceptions.Count == 0)
            {
                return;
            }
            string heading = messages.Count > 0 ? string.Join(" ", messages) + " " : string.Empty;
            if (messageReporter != null)
            {
                foreach (var e in exceptions)
                {
                    messageReporter.ReportMessage(heading + "Clean-up step failed: " + e.Message, e.ToString(), MessageTypeHint.Error);
                }
                exceptions.Clear();
                return;
            }
            var first = exceptions[0];
            if (exceptions.Count > 1 || heading.Length > 0)
            {
                var details = string.Join(Environment.NewLine, exceptions.ConvertAll(e => e.ToString()));
                exceptions.Clear();
                throw new GeneralException(heading + first.Message, details, first);
            }
            exceptions.Clear();
            ExceptionDispatchInfo.Capture(first).Throw();
        }

        public static void CleanConstructor(object partlyBuilt, Exception error)
        {
            ConstructorCleaner.CleanConstructor(partlyBuilt, error);
        }
    }

    /// <summary>
    /// Disposes a partly built object whose constructor failed and rethrows the failure.
    /// </summary>
    public static class ConstructorCleaner
    {
        public static void CleanConstructor(object partlyBuilt, Exception error)
        {
            try
            {
                (partlyBuilt as IDisposable)?.Dispose();
            }
            catch (Exception)
            {
                // The constructor's own error is the one that matters.
            }
            ExceptionDispatchInfo.Capture(error).Throw();
        }
    }
}
