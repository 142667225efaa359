using System.Drawing;

// One received frame with what the windows derive from it: analysis region, kind of image, frame
// number, time stamp and the histograms cached for it (per channel, filled on demand).
namespace Thorlabs.TELDEVIA.ThorCamInterfaces
{
    public class ImageInformation
    {
        public ImageInformation(ImageData rawImageData, Rectangle analysisRoi, bool isColor, bool isPolar, uint frameNumber,
            PolarizationTransformType polarizationTransformType, ulong? timeStampRelative_ns_OrNull)
        {
            RawImageData = rawImageData;
            AnalysisRoi = analysisRoi;
            IsColor = isColor;
            IsPolar = isPolar;
            FrameNumber = frameNumber;
            PolarizationTransformType = polarizationTransformType;
            this.timeStampRelative_ns_OrNull = timeStampRelative_ns_OrNull;
        }

        public ImageData RawImageData { get; }

        public Rectangle AnalysisRoi { get; }

        public Rectangle FullFrameRoi => new Rectangle(0, 0, RawImageData.Width, RawImageData.Height);

        public bool IsColor { get; }

        public bool IsPolar { get; }

        public uint FrameNumber { get; }

        public PolarizationTransformType PolarizationTransformType { get; }

        public readonly ulong? timeStampRelative_ns_OrNull;

        public int[][] Histogram_orNull { get; set; }

        public int[][] RoiHistogram_orNull { get; set; }
    }
}
