// Replaces HistogramBinningOptions of the camera maker's Thorlabs.TELDEVIA.CoreInterfaces library.
namespace Thorlabs.TELDEVIA.CoreInterfaces
{
    /// <summary>
    /// What an output bin of a binned histogram holds: the average count of its raw bins.
    /// </summary>
    public enum HistogramBinningOptions
    {
        RangeIsAverage = 0,
    }
}
