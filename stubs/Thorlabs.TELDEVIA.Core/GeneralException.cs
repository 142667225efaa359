// Replaces the exception types of the camera maker's Thorlabs.TELDEVIA.Core library: a message for
// the user and an optional detail text for the log.
using System;

namespace Thorlabs.TELDEVIA.Core
{
    public abstract class ExceptionBase : Exception
    {
        protected ExceptionBase(string message, string details, Exception inner = null) : base(message, inner)
        {
            Details = details;
        }

        public string Details { get; }

        public string PrivateMessageOrNull => Details;
    }

    public class GeneralException : ExceptionBase
    {
        public GeneralException(string message) : base(message, null) { }

        public GeneralException(string message, string details) : base(message, details) { }

        public GeneralException(string message, string details, Exception inner) : base(message, details, inner) { }
    }
}
