// Replaces ITLCamera and ITLCameraInternal of the camera maker's
// Thorlabs.TELDEVIA.TLCameraInterfaces library: an opened scientific camera.
using System;
using Thorlabs.TELDEVIA.ColorInterfaces;
using Thorlabs.TELDEVIA.CoreInterfaces;
using Thorlabs.TELDEVIA.ImageDataInterfaces;

namespace Thorlabs.TELDEVIA.TLCameraInterfaces
{
    public interface ITLCamera : IDisposable
    {
        /// <summary>Raised on the camera's worker thread for every frame put into the queue.</summary>
        event Action<ITLCamera, EventArgs> OnImageFrameAvailable;

        event Action<ITLCamera, DiagnosticsMessageEventArgs> OnDiagnosticsMessage;

        string Model { get; }

        string Name { get; }

        string SerialNumber { get; }

        string FirmwareVersion { get; }

        CommunicationInterface CommunicationInterface { get; }

        CameraSensorType CameraSensorType { get; }

        ColorFilterArrayPhase ColorFilterArrayPhase { get; }

        PolarPhase PolarPhase { get; }

        int BitDepth { get; }

        ROIAndBin ROIAndBin { get; set; }

        Range<uint> BinXRange { get; }

        Range<uint> BinYRange { get; }

        uint ExposureTime_us { get; set; }

        Range<uint> ExposureTimeRange_us { get; }

        uint Gain { get; set; }

        Range<uint> GainRange { get; }

        uint BlackLevel { get; set; }

        Range<uint> BlackLevelRange { get; }

        uint FramesPerTrigger_zeroForUnlimited { get; set; }

        Range<uint> FramesPerTriggerRange { get; }

        OperationMode OperationMode { get; set; }

        TriggerPolarity TriggerPolarity { get; set; }

        Taps Taps { get; set; }

        bool IsTapBalanceEnabled { get; set; }

        DataRate DataRate { get; set; }

        float FrameTime_us { get; }

        ulong SensorReadoutTime_ns { get; }

        bool IsFrameRateControlEnabled { get; set; }

        double FrameRateControlValue_fps { get; set; }

        Range<double> FrameRateControlValueRange_fps { get; }

        bool IsArmed { get; }

        int NumberOfQueuedFrames { get; }

        int MaximumNumberOfFramesToQueue { get; set; }

        bool IsEEPSupported { get; }

        EEPStatus EEPStatus { get; }

        bool IsHotPixelCorrectionEnabled { get; set; }

        uint HotPixelCorrectionThreshold { get; set; }

        Range<uint> HotPixelCorrectionThresholdRange { get; }

        bool IsNIRBoostSupported { get; }

        bool IsNIRBoostEnabled { get; set; }

        bool IsLEDSupported { get; }

        bool IsLEDOn { get; set; }

        bool IsCoolingSupported { get; }

        bool IsCoolingAdjustable { get; }

        bool IsCoolingEnabled { get; set; }

        /// <summary>Gets the limits of the ROI corners in sensor pixels.</summary>
        void GetROIRange(out uint upperLeftXMin, out uint upperLeftXMax, out uint upperLeftYMin, out uint upperLeftYMax,
            out uint lowerRightXMin, out uint lowerRightXMax, out uint lowerRightYMin, out uint lowerRightYMax);

        bool GetIsOperationModeSupported(OperationMode operationMode);

        bool GetIsTapsSupported(Taps taps);

        bool GetIsDataRateSupported(DataRate dataRate);

        double ConvertGainToDecibels(uint gain);

        uint ConvertDecibelsToGain(double gain_dB);

        void SetIsEEPEnabled(bool isEnabled);

        void Arm();

        void Disarm();

        void IssueSoftwareTrigger();

        Frame GetPendingFrameOrNull();

        void FreeAllButGivenNumberOfFrames(int numberOfFramesToKeep);

        double GetMeasuredFrameRate();

        /// <summary>Row-major 3 x 3 matrix from the sensor's colours to linear sRGB.</summary>
        float[] GetCameraColorCorrectionMatrix();

        /// <summary>Row-major 3 x 3 diagonal matrix that balances the sensor's colours to white.</summary>
        float[] GetDefaultWhiteBalanceMatrix();
    }

    public interface ITLCameraInternal
    {
        bool IsDynamicFrameRateControlSupported { get; }

        string InternalCommand(string command);

        void ReleaseImageData(IImageData imageData);
    }
}
