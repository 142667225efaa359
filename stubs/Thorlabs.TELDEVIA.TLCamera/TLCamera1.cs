// Replaces TLCamera1 and TELDEVIA_PRIVATE_PARAM_ID of the camera maker's Thorlabs.TELDEVIA.TLCamera
// driver: a simulated CCD-like monochrome camera read out through 1, 2 or 4 taps at 20 or 40 MHz,
// with gain as a raw index and a cooled sensor.
using System;
using Thorlabs.TELDEVIA.CoreInterfaces;
using Thorlabs.TELDEVIA.TLCameraInterfaces;

namespace Thorlabs.TELDEVIA.TLCamera
{
    public enum TELDEVIA_PRIVATE_PARAM_ID
    {
        TELDEVIA_THRESHOLD_TAP1_20MHZ,
        TELDEVIA_THRESHOLD_TAP1_40MHZ,
        TELDEVIA_THRESHOLD_TAP2_20MHZ,
        TELDEVIA_THRESHOLD_TAP2_40MHZ,
        TELDEVIA_THRESHOLD_TAP4_20MHZ,
        TELDEVIA_THRESHOLD_TAP4_40MHZ,
    }

    public class TLCamera1 : TLCameraBase
    {
        private int numberOfFramesToAverage = 1;

        public TLCamera1(string serialNumber)
            : base("SIM-1392T", serialNumber, CameraSensorType.Monochrome, 1392, 1040, 14, CommunicationInterface.USB2)
        {
        }

        public override Range<uint> ExposureTimeRange_us => new Range<uint>(10, 50000000);

        public override Range<uint> GainRange => new Range<uint>(0, 1023);

        public override Range<uint> BlackLevelRange => new Range<uint>(0, 1023);

        public override bool IsEEPSupported => false;

        public override bool IsNIRBoostSupported => false;

        public override bool IsLEDSupported => false;

        public override bool IsCoolingSupported => true;

        public override bool IsCoolingAdjustable => true;

        public override bool IsDynamicFrameRateControlSupported => false;

        /// <summary>Pixels of the binned ROI read at the data rate through all taps, plus a line time per row.</summary>
        public override ulong SensorReadoutTime_ns
        {
            get
            {
                var r = ROIAndBin;
                double pixelRate = (DataRate == DataRate.Low ? 20e6 : 40e6) * (1 << (int)Taps);
                double rows = r.ROIHeight_pixels / (double)r.BinY;
                return (ulong)(rows * (r.ROIWidth_pixels / (double)r.BinX) * 1e9 / pixelRate + rows * 2000);
            }
        }

        public double FramesPerSecond => 1e6 / FrameTime_us;

        public int NumberOfFramesToAverage => numberOfFramesToAverage;

        public override bool GetIsOperationModeSupported(OperationMode operationMode) => true;

        public override bool GetIsTapsSupported(Taps taps) => taps <= Taps.Taps4;

        public override bool GetIsDataRateSupported(DataRate dataRate) => dataRate == DataRate.Low || dataRate == DataRate.StandardStream;

        /// <summary>The raw gain index amplifies linearly from 1 (index 0) to 17 (index 1023).</summary>
        public override double ConvertGainToDecibels(uint gain) => 20 * Math.Log10(1 + gain / 64.0);

        public override uint ConvertDecibelsToGain(double gain_dB)
        {
            double gain = Math.Round((Math.Pow(10, gain_dB / 20) - 1) * 64);
            return (uint)Math.Max(GainRange.Minimum, Math.Min(GainRange.Maximum, gain));
        }

        public override float[] GetCameraColorCorrectionMatrix() => new float[] { 1, 0, 0, 0, 1, 0, 0, 0, 1 };

        public override float[] GetDefaultWhiteBalanceMatrix() => new float[] { 1, 0, 0, 0, 1, 0, 0, 0, 1 };

        public uint GetMaximumSupportedTapsIndex() => (uint)Taps.Taps4;

        public void FreeAllPendingImages() => FreeAllFrames();

        public void SetNumberOfFramesToAverage(int numberOfFrames)
        {
            numberOfFramesToAverage = Math.Max(1, numberOfFrames);
        }

        /// <summary>
        /// Reads a private parameter; the communication thresholds are the bytes a second that
        /// each taps and data rate combination sends, less a margin.
        /// </summary>
        public bool _GetPrivateParameter_ulong(TELDEVIA_PRIVATE_PARAM_ID id, ref ulong[] value)
        {
            if (value == null || value.Length == 0)
            {
                return false;
            }
            int tapsIndex = (int)id / 2;
            double pixelRate = ((int)id % 2 == 0 ? 20e6 : 40e6) * (1 << tapsIndex);
            value[0] = (ulong)(pixelRate * 2 * (0.8 + 0.05 * tapsIndex));
            return true;
        }
    }
}
