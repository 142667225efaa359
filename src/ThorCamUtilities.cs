/*
 * Turns camera settings and a captured image into a configuration for writing an image file, and
 * adds two small helpers for a local app data folder and an OK/Cancel confirmation box.
 * GetCurrentImageWritingCameraParameters reads ROI, binning, exposure, taps, pixel clock and
 * sensor type from an ITLCamera into an ImageWritingCameraParameters.
 * GenerateImageWriteConfiguration combines that object with an ImageInformation, adding a custom
 * metadata entry for each setting. It writes pixels either as 16-bit values or reduced to 8-bit
 * through a lookup table that CopyDataFast applies. Three-channel data has its first and third
 * values swapped in every pixel.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Text;
using System.Windows.Forms;
using thorlabs_teldevia_core_cli;
using Thorlabs.TELDEVIA.Core;
using Thorlabs.TELDEVIA.CoreInterfaces;
using Thorlabs.TELDEVIA.ThorCamInterfaces;
using Thorlabs.TELDEVIA.TLCameraInterfaces;

namespace Thorlabs.TELDEVIA.SolneNo
{
    public static class ThorCamUtilities
    {
        /// <summary>
        /// Tag numbers for the custom metadata entries, consecutive from 32768 to 32782;
        /// GenerateImageWriteConfiguration uses each as a key at most once per call.
        /// </summary>
        private const int MetaBitDepth = 32768;
        private const int MetaTiffVersion = 32769;
        private const int MetaBinningX = 32770;
        private const int MetaBinningY = 32771;
        private const int MetaRoiOriginX = 32772;
        private const int MetaRoiOriginY = 32773;
        private const int MetaRoiPixelsX = 32774;
        private const int MetaRoiPixelsY = 32775;
        private const int MetaExposureTimeUs = 32776;
        private const int MetaPixelClockHz = 32777;
        private const int MetaNumTaps = 32778;
        private const int MetaNumberOfImagesInSequence = 32779;
        private const int MetaPolarizationLabel = 32780;
        private const int MetaRelativeTimeStampUpperNs = 32781;
        private const int MetaRelativeTimeStampLowerNs = 32782;

        /// <summary>
        /// Returns an ImageWritingCameraParameters instance with ROI, binning, exposure, taps, pixel clock, bit depth and sensor type of the camera
        /// </summary>
        public static ImageWritingCameraParameters GetCurrentImageWritingCameraParameters(ITLCamera tlCamera, int currentBitDepthInLockableSharedData)
        {
            // ImageVersion is never set here, and TapsIndex and PixelClock_Hz are set only when
            // the camera reports support, so otherwise they keep the values the new object starts
            // with.
            var cameraParameters = new ImageWritingCameraParameters();

            var roiAndBin = tlCamera.ROIAndBin;
            cameraParameters.ROIOriginX = (int)roiAndBin.ROIOriginX_pixels;
            cameraParameters.ROIOriginY = (int)roiAndBin.ROIOriginY_pixels;
            cameraParameters.ROIPixelsX = (int)roiAndBin.ROIWidth_pixels;
            cameraParameters.ROIPixelsY = (int)roiAndBin.ROIHeight_pixels;
            cameraParameters.BinX = (int)roiAndBin.BinX;
            cameraParameters.BinY = (int)roiAndBin.BinY;
            cameraParameters.ExposureTime_us = (int)tlCamera.ExposureTime_us;
            
            if (tlCamera.GetIsTapsSupported(default(Taps)))
            {
                cameraParameters.TapsIndex = (int)tlCamera.Taps;
            }

            if (tlCamera.GetIsDataRateSupported(default(DataRate)))
            {
                // The pixel clock is derived from the data rate rather than read from the camera:
                // the default DataRate value gives 20,000,000 Hz and any other value gives
                // 40,000,000 Hz.
                cameraParameters.PixelClock_Hz = tlCamera.DataRate == default(DataRate) ? 20000000 : 40000000;
                
            }

            // The bit depth comes from the caller instead of the camera, so it reflects whatever
            // value the caller currently holds.
            cameraParameters.BitDepth = currentBitDepthInLockableSharedData;

            cameraParameters.CameraSensorType = tlCamera.CameraSensorType;

            return cameraParameters;
        }

        /// <summary>
        /// Maps each source value through the table so that destination[i] =
        /// intensityLUT[source[i]], which keeps every output between 0 and 255. The arrays are
        /// indexed through raw pointers with no bounds checks. None of them may be empty, because
        /// pinning element 0 of an empty array throws. Destination must hold at least source.Length
        /// values, and the table needs an entry for every source value.
        /// </summary>
        public static unsafe void CopyDataFast(byte[] intensityLUT, ushort[] source, ushort[] destination)
        {
            fixed (byte* lutPtr = &intensityLUT[0])
            fixed (ushort* rawPtr = &source[0])
            fixed (ushort* destinationPtr = &destination[0])
            {
                for (int i = 0, length = source.Length; i < length; i++)
                {
                    destinationPtr[i] = lutPtr[rawPtr[i]];
                }
            }
        }

        /// <summary>
        /// Returns the TELDEVIA folder under the user's local application data folder, creating it
        /// on first use so callers can write into it directly.
        /// </summary>
        public static string GetTeldeviaAppDataFolder_createIfNotExist()
        {
            var appDataFolderPath = System.IO.Path.Combine(
                Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData),
                "TELDEVIA");
            if (!Directory.Exists(appDataFolderPath))
            {
                Directory.CreateDirectory(appDataFolderPath);
            }
            return appDataFolderPath;
        }

        /// <summary>
        /// With action "X" and consequences A and B, the message is "X will cause the following
        /// adjustments:", a blank line, then "• A" and "• B". Returns true only for OK; Cancel or
        /// closing the box gives false.
        /// </summary>
        public static bool ShowConflictNotificationMessageBox(string initiatorDisplayName, string initiatorDisplayAction, IEnumerable<string> consequenceDisplayActions)
        {
            var messageText = initiatorDisplayAction + " will cause the following adjustments:\n\n";
            foreach (var consequenceDisplayAction in consequenceDisplayActions)
            {
                messageText += "• " + consequenceDisplayAction + "\n";
            }

            var confirmResult = MessageBox.Show(messageText,
                                                initiatorDisplayName,
                                                MessageBoxButtons.OKCancel);
            return (confirmResult == DialogResult.OK);
        }

        public static ImageWriteConfiguration GenerateImageWriteConfiguration(string filePath, ImageInformation imageInfo, ImageWritingCameraParameters imageWritingCameraParameters,
                                                                              IMAGE_COMPRESSION_ALG tiffCompressionMethod, short bitDepth)
        {
            // Both objects are dereferenced below; filePath is not checked and is stored as given.
            Verify.IsNotNull(imageInfo, "imageInfo");
            Verify.IsNotNull(imageWritingCameraParameters, "imageWritingCameraParameters");

            var imageWriteConfig = new ImageWriteConfiguration();

            imageWriteConfig.ImageWritePath = filePath;

            var colorImageData = imageInfo.RawImageData;
            imageWriteConfig.Width = colorImageData.Width;
            imageWriteConfig.Height = colorImageData.Height;
            imageWriteConfig.BitsPerChannel = bitDepth;
            // Three channels stay three; any other channel count is written as one channel.
            imageWriteConfig.ChannelCount = (short)(colorImageData.Channels == 3 ? 3 : 1);
            imageWriteConfig.Compression = tiffCompressionMethod;

            //Custom metadata tags
            imageWriteConfig.AddLongMeta(MetaBinningX, imageWritingCameraParameters.BinX);
            imageWriteConfig.AddLongMeta(MetaBinningY, imageWritingCameraParameters.BinY);
            // For 16-bit output the tag records the camera bit depth from the parameters, such as
            // 12. For 8-bit output it records 8, because the pixels are rescaled below.
            imageWriteConfig.AddLongMeta(MetaBitDepth, bitDepth == 16 ? imageWritingCameraParameters.BitDepth : bitDepth);
            imageWriteConfig.AddLongMeta(MetaExposureTimeUs, imageWritingCameraParameters.ExposureTime_us);
            imageWriteConfig.AddLongMeta(MetaNumberOfImagesInSequence, (long)imageInfo.FrameNumber);
            imageWriteConfig.AddLongMeta(MetaTiffVersion, imageWritingCameraParameters.ImageVersion);
            // Stores the tap count as 2 raised to TapsIndex: index 0 gives 1, index 1 gives 2,
            // index 2 gives 4.
            imageWriteConfig.AddLongMeta(MetaNumTaps, (long)(Math.Pow(2, imageWritingCameraParameters.TapsIndex)));
            imageWriteConfig.AddLongMeta(MetaPixelClockHz, (long)imageWritingCameraParameters.PixelClock_Hz);
            imageWriteConfig.AddLongMeta(MetaRoiOriginX, imageWritingCameraParameters.ROIOriginX);
            imageWriteConfig.AddLongMeta(MetaRoiOriginY, imageWritingCameraParameters.ROIOriginY);
            imageWriteConfig.AddLongMeta(MetaRoiPixelsX, imageWritingCameraParameters.ROIPixelsX);
            imageWriteConfig.AddLongMeta(MetaRoiPixelsY, imageWritingCameraParameters.ROIPixelsY);
            if (imageInfo.IsPolar)
            {
                var polarizationLabel = imageInfo.PolarizationTransformType.ToString();
                var intVal = BitConverter.ToInt32(Encoding.ASCII.GetBytes(polarizationLabel), 0);
                imageWriteConfig.AddStringMeta(MetaPolarizationLabel, polarizationLabel);
            }
            // The 64-bit relative timestamp is split into two 32-bit tags. For example,
            // 0x0000000100000005 ns stores 1 in the upper tag and 5 in the lower tag.
            if (imageInfo.timeStampRelative_ns_OrNull != null)
            {
                var upper_ns = (uint)((imageInfo.timeStampRelative_ns_OrNull >> 32) ?? 0xFFFFFFFF);
                var lower_ns = (uint)((imageInfo.timeStampRelative_ns_OrNull & 0xFFFFFFFF) ?? 0xFFFFFFFF);
                imageWriteConfig.AddUintMeta(MetaRelativeTimeStampUpperNs, upper_ns);
                imageWriteConfig.AddUintMeta(MetaRelativeTimeStampLowerNs, lower_ns);
            }

            if (bitDepth == 16)
            {
                // Each pixel is three consecutive values, copied with the first and third swapped,
                // so (10, 20, 30) becomes (30, 20, 10). The loop steps by 3 and reads up to j + 2,
                // so the length must be a multiple of 3.
                if (imageWriteConfig.ChannelCount > 1)
                {
                    imageWriteConfig.RawMultiChannelData = new ushort[colorImageData.UShort1D.Length];
                    for (long j = 0; j < imageWriteConfig.RawMultiChannelData.Length; j += 3)
                    {
                        imageWriteConfig.RawMultiChannelData[j + 0] = colorImageData.UShort1D[(j + 0) + 2];
                        imageWriteConfig.RawMultiChannelData[j + 1] = colorImageData.UShort1D[j + 1];
                        imageWriteConfig.RawMultiChannelData[j + 2] = colorImageData.UShort1D[(j + 2) - 2];
                    }
                }
                else
                {
                    // Single-channel 16-bit data goes out as it is, without the lookup table.
                    imageWriteConfig.RawSingleChannelData1D = colorImageData.UShort1D;
                }
            }
            else if (bitDepth == 8)
            {
                // The table is built for the full input range of the camera bit depth: for
                // BitDepth 12 it spans 0 to 4095.
                var lut = BitmapUtilities.GenerateIntensityLUT(0, (uint)(Math.Pow(2, imageWritingCameraParameters.BitDepth) - 1), (uint)imageWritingCameraParameters.BitDepth);
                if (imageWriteConfig.ChannelCount > 1)
                {
                    imageWriteConfig.RawMultiChannelData = new ushort[imageInfo.RawImageData.UShort1D.Length];
                    // Values are first reduced to 8-bit, then the same first/third swap as the
                    // 16-bit path is done in place on the copied array.
                    CopyDataFast(lut, imageInfo.RawImageData.UShort1D, imageWriteConfig.RawMultiChannelData);

                    for (long j = 0; j < imageWriteConfig.RawMultiChannelData.Length; j += 3)
                    {
                        var tempStorageVar = imageWriteConfig.RawMultiChannelData[j + 0];
                        imageWriteConfig.RawMultiChannelData[j + 0] = imageWriteConfig.RawMultiChannelData[j + 2];
                        imageWriteConfig.RawMultiChannelData[j + 2] = tempStorageVar;
                    }
                }
                else
                {
                    // A new array receives the mapped values, so the image's own data is read but
                    // not overwritten.
                    imageWriteConfig.RawSingleChannelData1D = new ushort[colorImageData.UShort1D.Length];
                    CopyDataFast(lut, colorImageData.UShort1D, imageWriteConfig.RawSingleChannelData1D);
                }
            }
            else
            {
                // Only 8 and 16 are handled; any other bit depth stops the write before a
                // configuration is returned.
                throw new ArgumentException("Snapshot doesn't understand how to deal with this bitDepth: " + bitDepth);
            }

            return imageWriteConfig;
        }
    }
}
