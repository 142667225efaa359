// Replaces the enums of the camera maker's Thorlabs.TELDEVIA.TLCameraInterfaces library. The
// callers name some values in several ways; the names of one value share it.
namespace Thorlabs.TELDEVIA.TLCameraInterfaces
{
    public enum OperationMode
    {
        SoftwareTriggered = 0,
        HardwareTriggered = 1,
        HardwareTriggered_Bulb = 2,
    }

    public enum TriggerPolarity
    {
        OnHigh = 0,
        ActiveHigh = OnHigh,
        OnLow = 1,
    }

    /// <summary>
    /// Number of sensor taps read out in parallel; the value is the camera's taps index.
    /// </summary>
    public enum Taps
    {
        Taps1 = 0,
        Taps2 = 1,
        TwoTaps = Taps2,
        Taps4 = 2,
    }

    /// <summary>
    /// Readout speed; the value is the camera's readout speed index (0 = 20 MHz, 1 = 40 MHz).
    /// </summary>
    public enum DataRate
    {
        Low = 0,
        FPSOptimized_Preview = Low,
        StandardStream = 1,
        LowReadNoise_HighDynamicRange_HDR = StandardStream,
        HighSpeedStream = 2,
        Ultra = 3,
    }

    /// <summary>
    /// State of the equal exposure pulse output.
    /// </summary>
    public enum EEPStatus
    {
        Disabled = 0,
        OutOfRangeForExposure = Disabled,
        Enabled = 1,
        On = Enabled,
        FeatureUnavailable = 2,
        OutOfRangeForExposureSetting = FeatureUnavailable,
        ConditionallyEnabled = 3,
        Variable = ConditionallyEnabled,
    }

    public enum CommunicationInterface
    {
        GigE = 0,
        Link = 1,
        USB2 = 2,
        USB3 = 3,
    }

    /// <summary>
    /// Polarizer angle of the sensor pixel at (0, 0) of the 2 x 2 polarizer mosaic
    /// (0 45 / 135 90 degrees, shifted so that this angle is top left).
    /// </summary>
    public enum PolarPhase
    {
        Polar0 = 0,
        Polar45 = 1,
        Polar90 = 2,
        Polar135 = 3,
    }
}
