// Replaces Verify of the camera maker's Thorlabs.TELDEVIA.Core library: argument and state
// checks that throw a GeneralException when a condition fails.
namespace Thorlabs.TELDEVIA.Core
{
    public static class Verify
    {
        public static void IsTrue(bool condition, string message)
        {
            if (!condition)
            {
                throw new GeneralException(message, null);
            }
        }

        public static void IsFalse(bool condition, string message)
        {
            IsTrue(!condition, message);
        }

        public static void IsNotNull(object value, string name)
        {
            IsTrue(value != null, "Unexpected null: " + name);
        }

        public static void IsNull(object value, string name)
        {
            IsTrue(value == null, "Expected null: " + name);
        }

        public static void IsNotNullOrWhitespace(string value, string name)
        {
            IsTrue(!string.IsNullOrWhiteSpace(value), "Unexpected empty text: " + name);
        }
    }
}
