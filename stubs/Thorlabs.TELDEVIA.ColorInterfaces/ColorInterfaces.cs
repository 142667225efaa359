// Replaces the interfaces and enums of the camera maker's Thorlabs.TELDEVIA.ColorInterfaces
// library: colour processors (matrices and output lookup tables) and demosaickers.
using System;
using System.Collections.Generic;

namespace Thorlabs.TELDEVIA.ColorInterfaces
{
    /// <summary>Order of the three samples of a colour pixel.</summary>
    public enum ColorFormat
    {
        BGR = 0,
        RGB = 1,
    }

    /// <summary>
    /// Colour of the sensor pixel at (0, 0) of a red-green-green-blue Bayer mosaic.
    /// </summary>
    public enum ColorFilterArrayPhase
    {
        BayerRed = 0,
        GreenLeftOfRed = 1,
        GreenLeftOfBlue = 2,
        BayerBlue = 3,
    }

    public enum ColorSensorType
    {
        Bayer = 0,
    }

    public interface IColorProcessorSDK : IDisposable
    {
        IColorProcessor CreateColorProcessor();
    }

    public interface IColorProcessor : IDisposable
    {
        bool IsDisposed { get; }

        int NumberOfColorTransformMatrices { get; }

        /// <summary>Inserts a row-major 3 x 3 matrix at a place in the list; the matrices apply in list order.</summary>
        void InsertColorTransformMatrix(int inputHeadroom_percent, float[] matrix);

        void ClearColorTransformMatrices();

        void SetRedOutputTransformLookupTable(List<ushort> lookupTable);

        void SetGreenOutputTransformLookupTable(List<ushort> lookupTable);

        void SetBlueOutputTransformLookupTable(List<ushort> lookupTable);

        void Transform48To48(ushort[] input, ColorFormat inputFormat, ushort redMinimum, ushort redMaximum, ushort greenMinimum, ushort greenMaximum,
            ushort blueMinimum, ushort blueMaximum, int redShift, int greenShift, int blueShift, ushort[] output, ColorFormat outputFormat);
    }

    public interface IDemosaicker : IDisposable
    {
        /// <summary>
        /// Turns a Bayer mosaic (one sample a pixel) into three samples a pixel. The phase is the
        /// colour at sensor pixel (0, 0); the image starts at sensor pixel (originX, originY).
        /// </summary>
        void Demosaic(int width, int height, int originX, int originY, ColorFilterArrayPhase colorFilterArrayPhase, ColorFormat outputFormat,
            ColorSensorType colorSensorType, int bitDepth, ushort[] input, ushort[] output);
    }
}
