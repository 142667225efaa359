// Replaces TELDEVIA_TIFF_TAG of the camera maker's Thorlabs.TELDEVIA.LibTiffUtilities library, and
// registers these private TIFF tags with LibTiff.NET so they are written and read back.
using BitMiracle.LibTiff.Classic;

namespace Thorlabs.TELDEVIA.LibTiffUtilities
{
    /// <summary>
    /// The private acquisition tags (TIFF private range from 32768). The polarization label is
    /// text; the others are one 32-bit value.
    /// </summary>
    public enum TELDEVIA_TIFF_TAG
    {
        TELDEVIA_TIFF_TAG_IMAGE_ACQUISITION_BIT_DEPTH = 32768,
        TELDEVIA_TIFF_TAG_IMAGE_ACQUISITION_VERSION = 32769,
        TELDEVIA_TIFF_TAG_IMAGE_ACQUISITION_BIN_X = 32770,
        TELDEVIA_TIFF_TAG_IMAGE_ACQUISITION_BIN_Y = 32771,
        TELDEVIA_TIFF_TAG_IMAGE_ACQUISITION_ROI_ORIGIN_X = 32772,
        TELDEVIA_TIFF_TAG_IMAGE_ACQUISITION_ROI_ORIGIN_Y = 32773,
        TELDEVIA_TIFF_TAG_IMAGE_ACQUISITION_ROI_PIXELS_X = 32774,
        TELDEVIA_TIFF_TAG_IMAGE_ACQUISITION_ROI_PIXELS_Y = 32775,
        TELDEVIA_TIFF_TAG_IMAGE_ACQUISITION_EXPOSURE_TIME_IN_US = 32776,
        TELDEVIA_TIFF_TAG_IMAGE_ACQUISITION_PIXEL_CLOCK = 32777,
        TELDEVIA_TIFF_TAG_IMAGE_ACQUISITION_TAPS = 32778,
        TELDEVIA_TIFF_TAG_IMAGE_ACQUISITION_FRAME_NUMBER = 32779,
        TELDEVIA_TIFF_TAG_IMAGE_ACQUISITION_POLARIZATION_DATA = 32780,
        TELDEVIA_TIFF_TAG_IMAGE_ACQUISITION_TIMESTAMP_RELATIVE_NS_HIGHBITS = 32781,
        TELDEVIA_TIFF_TAG_IMAGE_ACQUISITION_TIMESTAMP_RELATIVE_NS_LOWBITS = 32782,
    }

    internal static class PrivateTiffTags
    {
        private static readonly object registrationLock = new object();
        private static bool isRegistered;
        private static Tiff.TiffExtendProc parentExtender;

        /// <summary>
        /// Adds the private tags to every TIFF opened afterwards; call before Tiff.Open.
        /// </summary>
        public static void Register()
        {
            lock (registrationLock)
            {
                if (!isRegistered)
                {
                    parentExtender = Tiff.SetTagExtender(Extend);
                    isRegistered = true;
                }
            }
        }

        public static bool IsText(int tag) => tag == (int)TELDEVIA_TIFF_TAG.TELDEVIA_TIFF_TAG_IMAGE_ACQUISITION_POLARIZATION_DATA;

        private static void Extend(Tiff tiff)
        {
            var fields = new TiffFieldInfo[15];
            for (int i = 0; i < fields.Length; i++)
            {
                int tag = 32768 + i;
                fields[i] = IsText(tag)
                    ? new TiffFieldInfo((TiffTag)tag, -1, -1, TiffType.ASCII, FieldBit.Custom, true, false, ((TELDEVIA_TIFF_TAG)tag).ToString())
                    : new TiffFieldInfo((TiffTag)tag, 1, 1, TiffType.LONG, FieldBit.Custom, true, false, ((TELDEVIA_TIFF_TAG)tag).ToString());
            }
            tiff.MergeFieldInfo(fields, fields.Length);
            parentExtender?.Invoke(tiff);
        }
    }
}
