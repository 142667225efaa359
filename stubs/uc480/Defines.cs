// Replaces the uc480.Defines namespace of the uc480 camera driver (device stand-in): return codes
// and the modes of the simulated camera. Names that callers use for one meaning share its value.
namespace uc480.Defines
{
    public enum Status
    {
        Success = 0,
        SUCCESS = Success,
        NoSuccess = -1,
        InvalidCameraHandle = 1,
        CantOpenDevice = 3,
        InvalidParameter = 125,
        NotSupported = 155,
        CaptureRunning = 140,
        CAPTURE_RUNNING = CaptureRunning,
        TimedOut = 122,
        InvalidMemoryId = 150,
        MemoryLocked = 151,
        FileError = 160
    }

    public enum DeviceEnumeration
    {
        UseDeviceId = 0x8000
    }

    public enum DeviceParameter
    {
        DontWait = 0,
        Wait = 1
    }

    public enum ColorMode
    {
        BGR8Packed = 1,
        /// <summary>
        /// RGB8Packed shares the value of BGR8Packed in this stub. In the uc480 driver it is a
        /// separate mode with the red and blue order swapped.
        /// </summary>
        RGB8Packed = BGR8Packed,
        Mono8 = 6,
        Mono12 = 26,
        SensorRaw8 = 11,
        Jpeg = 32
    }

    public enum SensorColorMode
    {
        Monochrome = 1,
        Bayer = 2
    }

    [System.Flags]
    public enum TriggerMode
    {
        Off = 0,
        HiLo = 1,
        LoHi = 2,
        Software = 8
    }

    public enum BinningMode
    {
        Disable = 0,
        Disabled = Disable
    }

    public enum SubsamplingMode
    {
        Disable = 0,
        Disabled = Disable
    }

    public enum SensorScalerMode
    {
        Disable = 0,
        Disabled = Disable
    }

    public enum DisplayMode
    {
        DiB = 1
    }

    [System.Flags]
    public enum RopEffectMode
    {
        None = 0,
        UpDown = 8,
        LeftRight = 16
    }

    [System.Flags]
    public enum HotpixelCorrectionMode
    {
        Disable = 0,
        SensorSupported = 1,
        SoftwareSupported = 2
    }

    public enum ActivateMode
    {
        Disable = 0,
        Enable = 1
    }

    public static class Whitebalance
    {
        [System.Flags]
        public enum Type
        {
            None = 0,
            GreyWorld = 1
        }
    }

    public static class IO
    {
        public enum LedState
        {
            Off = 0,
            On = 1
        }
    }
}
