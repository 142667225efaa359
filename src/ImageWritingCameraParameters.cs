/*
 * Holds the camera settings used when writing an image as a plain mutable set of properties. The
 * constructor sets every integer to zero and the sensor type to Monochrome, so any value a caller
 * leaves unset keeps that default.
 */
using Thorlabs.TELDEVIA.TLCameraInterfaces;

namespace Thorlabs.TELDEVIA.SolneNo
{
	public class ImageWritingCameraParameters
	{
		public ImageWritingCameraParameters()
		{
			BitDepth = 0;
			ImageVersion = 0;

			BinX = 0;
			BinY = 0;

			ROIOriginX = 0;
			ROIOriginY = 0;

			ROIPixelsX = 0;
			ROIPixelsY = 0;

			ExposureTime_us = 0;
			PixelClock_Hz = 0;

			TapsIndex = 0;
			FrameNumber = 0;
			CameraSensorType = CameraSensorType.Monochrome;
		}


		public int BitDepth { get; set; }
		public int ImageVersion { get; set; }

		public int BinX { get; set; }
		public int BinY { get; set; }

		public int ROIOriginX { get; set; }
		public int ROIOriginY { get; set; }

		public int ROIPixelsX { get; set; }
		public int ROIPixelsY { get; set; }

		public int ExposureTime_us { get; set; }
		public int PixelClock_Hz { get; set; }

		public int TapsIndex { get; set; }

		public int FrameNumber { get; set; }

		public CameraSensorType CameraSensorType { get; set; }
	}
}
