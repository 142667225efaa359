// Replaces TLCamera2 of the camera maker's Thorlabs.TELDEVIA.TLCamera driver: a simulated CMOS
// camera (monochrome, Bayer colour or polarized) with gain in 0.1 dB steps, rolling readout at
// three data rates, equal exposure pulse, NIR boost (monochrome), status LED and dynamic frame-rate
// control.
using System;
using Thorlabs.TELDEVIA.CoreInterfaces;
using Thorlabs.TELDEVIA.TLCameraInterfaces;

namespace Thorlabs.TELDEVIA.TLCamera
{
    public class TLCamera2 : TLCameraBase
    {
        public TLCamera2(string serialNumber, CameraSensorType sensorType)
            : base(sensorType == CameraSensorType.Bayer ? "SIM-1440C" : sensorType == CameraSensorType.MonochromePolarized ? "SIM-1224P" : "SIM-1440M",
                serialNumber, sensorType, sensorType == CameraSensorType.MonochromePolarized ? 1224 : 1440, sensorType == CameraSensorType.MonochromePolarized ? 1024 : 1080,
                12, CommunicationInterface.USB3)
        {
            ColorFilterArrayPhase = ColorInterfaces.ColorFilterArrayPhase.BayerBlue;
            PolarPhase = PolarPhase.Polar0;
        }

        public override Range<uint> BinXRange => new Range<uint>(1, CameraSensorType == CameraSensorType.Monochrome ? 16u : 1u);

        public override Range<uint> BinYRange => BinXRange;

        public override Range<uint> ExposureTimeRange_us => new Range<uint>(40, 26843000);

        public override Range<uint> GainRange => new Range<uint>(0, 480);

        public override Range<uint> BlackLevelRange => new Range<uint>(0, 100);

        public override bool IsEEPSupported => true;

        public override bool IsNIRBoostSupported => CameraSensorType == CameraSensorType.Monochrome;

        public override bool IsLEDSupported => true;

        public override bool IsCoolingSupported => false;

        public override bool IsCoolingAdjustable => false;

        public override bool IsDynamicFrameRateControlSupported => true;

        /// <summary>Rows of the ROI at the row time of the data rate.</summary>
        public override ulong SensorReadoutTime_ns
        {
            get
            {
                double rowTime_ns = DataRate == DataRate.Ultra ? 3000 : DataRate == DataRate.HighSpeedStream ? 5000 : 10000;
                return (ulong)(ROIAndBin.ROIHeight_pixels * rowTime_ns);
            }
        }

        public double FramesPerSecond => 1e6 / FrameTime_us;

        public override bool GetIsOperationModeSupported(OperationMode operationMode) => true;

        public override bool GetIsTapsSupported(Taps taps) => false;

        public override bool GetIsDataRateSupported(DataRate dataRate) => dataRate != DataRate.Low;

        /// <summary>Each gain step is 0.1 dB.</summary>
        public override double ConvertGainToDecibels(uint gain) => gain / 10.0;

        public override uint ConvertDecibelsToGain(double gain_dB) => (uint)Math.Max(GainRange.Minimum, Math.Min(GainRange.Maximum, Math.Round(gain_dB * 10)));

        /// <summary>From white-balanced sensor colours to linear sRGB; the identity for sensors without colour.</summary>
        public override float[] GetCameraColorCorrectionMatrix() => CameraSensorType == CameraSensorType.Bayer
            ? new float[] { 1.30f, -0.20f, -0.10f, -0.15f, 1.25f, -0.10f, -0.05f, -0.25f, 1.30f }
            : new float[] { 1, 0, 0, 0, 1, 0, 0, 0, 1 };

        /// <summary>Balances the simulated sensor's red (0.66) and blue (0.55) response to its green.</summary>
        public override float[] GetDefaultWhiteBalanceMatrix() => CameraSensorType == CameraSensorType.Bayer
            ? new float[] { 1 / 0.66f, 0, 0, 0, 1, 0, 0, 0, 1 / 0.55f }
            : new float[] { 1, 0, 0, 0, 1, 0, 0, 0, 1 };
    }
}
