// Replaces the uc480.Types namespace of the uc480 camera driver (device stand-in): value types that
// the simulated camera hands out.
using System.Drawing;
using uc480.Defines;

namespace uc480.Types
{
    public struct Range<T>
    {
        public Range(T minimum, T maximum, T increment)
        {
            Minimum = minimum;
            Maximum = maximum;
            Increment = increment;
        }

        public T Minimum { get; }

        public T Maximum { get; }

        public T Increment { get; }

        public override string ToString() => "[" + Minimum + ", " + Maximum + "] step " + Increment;
    }

    public struct SensorInfo
    {
        public string SensorName;
        public SensorColorMode SensorColorMode;
        public Size MaxSize;
        public double PixelSize;
    }

    /// <summary>Counts frames the camera could not deliver since the last reset.</summary>
    public struct CaptureStatus
    {
        public uint NoDestinationMemory;
        public uint Total;
    }

    /// <summary>One connected camera as listed by <see cref="Camera.GetCameraList"/>.</summary>
    public struct CameraInformation
    {
        public int CameraID;
        public int DeviceID;
        public string Model;
        public string SerialNumber;
        public bool InUse;
        public SensorColorMode SensorColorMode;
    }
}
