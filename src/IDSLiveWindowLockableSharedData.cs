using System.Drawing;
using Thorlabs.TELDEVIA.CoreInterfaces;
using uc480;

namespace Thorlabs.TELDEVIA.SolneNo
{
    /// <summary>
    /// A thread-safe shared variable. Can be accessed by multiple threads.
    /// Always obtain a lock(LockableSharedData) when accessing values/objects.
    /// </summary>
    public class IDSLiveWindowLockableSharedData
    {
        /// <summary>
        /// Like every field here, read or write this only under lock(LockableSharedData).
        /// </summary>
        public Bitmap bufferBMP;

        /// <summary>
        /// The 24bit (8bit per channel) bitmap buffer used to compute the pseudo-color using the pixel value
        /// (light intensity) drawn on the screen.
        /// </summary>
        public Bitmap displayBitmap;

        /// <summary>
        /// Shared like the other bitmaps, so it is accessed under the same lock.
        /// </summary>
        public Bitmap pluginOverlayBitmap;

        public uc480.Types.Range<double> freeRunRangeEXP;
        public uint[] HistogramData;
        public ImageDataFormat ImageDataFormatForCurrentImage;
        /// <summary>
        /// Marked volatile so it can be polled without the lock and a change is still seen.
        /// </summary>
        public volatile bool IsExiting;
        public bool IsNumberOfFramesReceivedReset;

        public Camera camera;

        public uint NumberOfColorChannelsForCurrentImage;

        public ulong NumberOfFramesReceived;
        /// <summary>
        /// Receives the raw pixel values from the display conversion. Its layout, packed or
        /// stride-based, depends on the path that wrote the last frame.
        /// </summary>
        public ushort[] rawData;

        public uc480.Types.Range<double> triggerRangeEXP;
        public bool UIRefreshRequested;
    }
}
