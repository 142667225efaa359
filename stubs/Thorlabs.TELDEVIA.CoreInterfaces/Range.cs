// Replaces Range<T> of the camera maker's Thorlabs.TELDEVIA.CoreInterfaces library: an inclusive
// range of values.
namespace Thorlabs.TELDEVIA.CoreInterfaces
{
    public struct Range<T>
    {
        public Range(T minimum, T maximum)
        {
            Minimum = minimum;
            Maximum = maximum;
        }

        public T Minimum { get; }

        public T Maximum { get; }

        public override string ToString() => "[" + Minimum + ", " + Maximum + "]";
    }
}
