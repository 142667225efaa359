// Replaces TLCameraBase of the camera maker's Thorlabs.TELDEVIA.TLCamera driver with a simulated
// camera: a worker thread makes frames (a moving test pattern, Bayer or polarizer mosaic as the
// sensor says) at the rate that exposure, readout and frame-rate control give, when triggered by
// software or, in hardware-triggered modes, by itself at a steady rate.
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Threading;
using Thorlabs.TELDEVIA.CoreInterfaces;
using Thorlabs.TELDEVIA.ImageData;
using Thorlabs.TELDEVIA.ImageDataInterfaces;
using Thorlabs.TELDEVIA.ColorInterfaces;
using Thorlabs.TELDEVIA.TLCameraInterfaces;

namespace Thorlabs.TELDEVIA.TLCamera
{
    public abstract class TLCameraBase : ITLCamera, ITLCameraInternal
    {
        private const double HardwareTriggerPeriod_ms = 100;
        private const double StatisticsWindow_ms = 2000;

        private readonly object sync = new object();
        private readonly Queue<Frame> frames = new Queue<Frame>();
        private readonly Queue<KeyValuePair<double, int>> deliveries = new Queue<KeyValuePair<double, int>>();
        private readonly Stopwatch clock = new Stopwatch();
        private readonly List<int> hotPixels = new List<int>();
        private readonly int sensorWidth, sensorHeight;
        private int armGeneration, pendingTriggers, outstandingImages;
        private uint frameNumber, exposure_us = 10000, gain, blackLevel, framesPerTrigger = 1, hotPixelThreshold = 100;
        private bool isArmed, isFrameRateControlEnabled, isEEPEnabled, isHotPixelCorrectionEnabled, isCoolingEnabled = true;
        private double frameRateControl_fps = 10;
        private ROIAndBin roiAndBin;
        private OperationMode operationMode;
        private DataRate dataRate;
        private Taps taps;
        private TriggerPolarity triggerPolarity = TriggerPolarity.OnHigh;
        private int maximumNumberOfFramesToQueue = 10;
        private bool isNIRBoostEnabled, isLEDOn = true, isTapBalanceEnabled = true;

        protected TLCameraBase(string model, string serialNumber, CameraSensorType sensorType, int sensorWidth, int sensorHeight, int bitDepth,
            CommunicationInterface communicationInterface)
        {
            Model = model;
            SerialNumber = serialNumber;
            CameraSensorType = sensorType;
            BitDepth = bitDepth;
            CommunicationInterface = communicationInterface;
            this.sensorWidth = sensorWidth;
            this.sensorHeight = sensorHeight;
            roiAndBin = new ROIAndBin { ROIWidth_pixels = (uint)sensorWidth, ROIHeight_pixels = (uint)sensorHeight, BinX = 1, BinY = 1 };
            var random = new Random(serialNumber.GetHashCode());
            for (int i = 0; i < sensorWidth * sensorHeight / 20000; ++i)
            {
                hotPixels.Add(random.Next(sensorWidth * sensorHeight));
            }
        }

        public event Action<ITLCamera, EventArgs> OnImageFrameAvailable;

        public event Action<ITLCamera, DiagnosticsMessageEventArgs> OnDiagnosticsMessage;

        public string Model { get; }

        public string Name => Model + " " + SerialNumber;

        public string SerialNumber { get; }

        /// <summary>
        /// A fixed string in this stub, whereas the library reports the firmware version read from
        /// the connected camera.
        /// </summary>
        public string FirmwareVersion => "1.0.0 (simulated)";

        public CommunicationInterface CommunicationInterface { get; }

        public CameraSensorType CameraSensorType { get; }

        public ColorFilterArrayPhase ColorFilterArrayPhase { get; protected set; } = ColorFilterArrayPhase.BayerRed;

        public PolarPhase PolarPhase { get; protected set; } = PolarPhase.Polar0;

        public int BitDepth { get; }

        public virtual Range<uint> BinXRange => new Range<uint>(1, 16);

        public virtual Range<uint> BinYRange => new Range<uint>(1, 16);

        public abstract Range<uint> ExposureTimeRange_us { get; }

        public abstract Range<uint> GainRange { get; }

        public abstract Range<uint> BlackLevelRange { get; }

        public Range<uint> FramesPerTriggerRange => new Range<uint>(0, 1000000);

        public Range<uint> HotPixelCorrectionThresholdRange => new Range<uint>(0, (uint)MaxValue);

        public abstract bool IsEEPSupported { get; }

        public abstract bool IsNIRBoostSupported { get; }

        public abstract bool IsLEDSupported { get; }

        public abstract bool IsCoolingSupported { get; }

        public abstract bool IsCoolingAdjustable { get; }

        public abstract bool IsDynamicFrameRateControlSupported { get; }

        /// <summary>Time to read the current ROI out of the sensor.</summary>
        public abstract ulong SensorReadoutTime_ns { get; }

        public abstract bool GetIsOperationModeSupported(OperationMode operationMode);

        public abstract bool GetIsTapsSupported(Taps taps);

        public abstract bool GetIsDataRateSupported(DataRate dataRate);

        public abstract double ConvertGainToDecibels(uint gain);

        public abstract uint ConvertDecibelsToGain(double gain_dB);

        public abstract float[] GetCameraColorCorrectionMatrix();

        public abstract float[] GetDefaultWhiteBalanceMatrix();

        public ROIAndBin ROIAndBin
        {
            get { lock (sync) { return roiAndBin; } }
            set
            {
                // Mosaic sensors keep the origin on even pixels so the mosaic phase stays the same.
                uint step = CameraSensorType == CameraSensorType.Monochrome ? 1u : 2u;
                var r = value;
                r.BinX = Clamp(r.BinX, BinXRange);
                r.BinY = Clamp(r.BinY, BinYRange);
                r.ROIOriginX_pixels = Math.Min(r.ROIOriginX_pixels, (uint)sensorWidth - MinimumROISize) / step * step;
                r.ROIOriginY_pixels = Math.Min(r.ROIOriginY_pixels, (uint)sensorHeight - MinimumROISize) / step * step;
                r.ROIWidth_pixels = Math.Max(MinimumROISize, Math.Min(r.ROIWidth_pixels, (uint)sensorWidth - r.ROIOriginX_pixels));
                r.ROIHeight_pixels = Math.Max(MinimumROISize, Math.Min(r.ROIHeight_pixels, (uint)sensorHeight - r.ROIOriginY_pixels));
                r.ROIWidth_pixels -= r.ROIWidth_pixels % (r.BinX * step);
                r.ROIHeight_pixels -= r.ROIHeight_pixels % (r.BinY * step);
                lock (sync) { roiAndBin = r; }
                ClampFrameRateControl();
            }
        }

        public void GetROIRange(out uint upperLeftXMin, out uint upperLeftXMax, out uint upperLeftYMin, out uint upperLeftYMax,
            out uint lowerRightXMin, out uint lowerRightXMax, out uint lowerRightYMin, out uint lowerRightYMax)
        {
            upperLeftXMin = 0;
            upperLeftYMin = 0;
            upperLeftXMax = (uint)sensorWidth - MinimumROISize;
            upperLeftYMax = (uint)sensorHeight - MinimumROISize;
            lowerRightXMin = MinimumROISize - 1;
            lowerRightYMin = MinimumROISize - 1;
            lowerRightXMax = (uint)sensorWidth - 1;
            lowerRightYMax = (uint)sensorHeight - 1;
        }

        public uint ExposureTime_us
        {
            get { return exposure_us; }
            set { exposure_us = Clamp(value, ExposureTimeRange_us); }
        }

        public uint Gain
        {
            get { return gain; }
            set { gain = Clamp(value, GainRange); }
        }

        public uint BlackLevel
        {
            get { return blackLevel; }
            set { blackLevel = Clamp(value, BlackLevelRange); }
        }

        public uint FramesPerTrigger_zeroForUnlimited
        {
            get { return framesPerTrigger; }
            set { framesPerTrigger = Clamp(value, FramesPerTriggerRange); }
        }

        public OperationMode OperationMode
        {
            get { return operationMode; }
            set
            {
                if (GetIsOperationModeSupported(value))
                {
                    lock (sync) { operationMode = value; Monitor.PulseAll(sync); }
                }
            }
        }

        /// <summary>
        /// Only stored and returned in this stub; nothing in the simulated triggering reads it. In
        /// the library this setting chooses which level of the hardware trigger input the camera
        /// responds to.
        /// </summary>
        public TriggerPolarity TriggerPolarity
        {
            get { return triggerPolarity; }
            set { triggerPolarity = value; }
        }

        public Taps Taps
        {
            get { return taps; }
            set { if (GetIsTapsSupported(value)) { taps = value; ClampFrameRateControl(); } }
        }

        public bool IsTapBalanceEnabled
        {
            get { return isTapBalanceEnabled; }
            set { isTapBalanceEnabled = value; }
        }

        public DataRate DataRate
        {
            get { return dataRate; }
            set { if (GetIsDataRateSupported(value)) { dataRate = value; ClampFrameRateControl(); } }
        }

        /// <summary>Time from one frame to the next: exposure and readout overlap, frame-rate control can lengthen it.</summary>
        public float FrameTime_us
        {
            get
            {
                double natural_us = Math.Max(exposure_us, SensorReadoutTime_ns / 1000.0) + 100;
                return (float)(isFrameRateControlEnabled ? Math.Max(natural_us, 1e6 / frameRateControl_fps) : natural_us);
            }
        }

        public bool IsFrameRateControlEnabled
        {
            get { return isFrameRateControlEnabled; }
            set { isFrameRateControlEnabled = value && FrameRateControlValueRange_fps.Maximum > 0; }
        }

        public double FrameRateControlValue_fps
        {
            get { return frameRateControl_fps; }
            set
            {
                var range = FrameRateControlValueRange_fps;
                frameRateControl_fps = Math.Max(range.Minimum, Math.Min(value, range.Maximum));
            }
        }

        public Range<double> FrameRateControlValueRange_fps => new Range<double>(0.9, Math.Round(1e9 / (SensorReadoutTime_ns + 100000.0), 3));

        public bool IsArmed => isArmed;

        public int NumberOfQueuedFrames
        {
            get { lock (sync) { return frames.Count; } }
        }

        public int MaximumNumberOfFramesToQueue
        {
            get { return maximumNumberOfFramesToQueue; }
            set { lock (sync) { maximumNumberOfFramesToQueue = Math.Max(1, value); TrimQueue(maximumNumberOfFramesToQueue); } }
        }

        public EEPStatus EEPStatus
        {
            get
            {
                if (!IsEEPSupported || !isEEPEnabled)
                {
                    return IsEEPSupported ? EEPStatus.Disabled : EEPStatus.FeatureUnavailable;
                }
                if (operationMode == OperationMode.HardwareTriggered_Bulb)
                {
                    return EEPStatus.ConditionallyEnabled;
                }
                return exposure_us * 1000UL > SensorReadoutTime_ns ? EEPStatus.Enabled : EEPStatus.OutOfRangeForExposureSetting;
            }
        }

        public void SetIsEEPEnabled(bool isEnabled)
        {
            isEEPEnabled = isEnabled && IsEEPSupported;
        }

        public bool IsHotPixelCorrectionEnabled
        {
            get { return isHotPixelCorrectionEnabled; }
            set { isHotPixelCorrectionEnabled = value; }
        }

        public uint HotPixelCorrectionThreshold
        {
            get { return hotPixelThreshold; }
            set { hotPixelThreshold = Clamp(value, HotPixelCorrectionThresholdRange); }
        }

        public bool IsNIRBoostEnabled
        {
            get { return isNIRBoostEnabled; }
            set { isNIRBoostEnabled = value && IsNIRBoostSupported; }
        }

        public bool IsLEDOn
        {
            get { return isLEDOn; }
            set { isLEDOn = value && IsLEDSupported; }
        }

        public bool IsCoolingEnabled
        {
            get { return isCoolingEnabled; }
            set { if (IsCoolingAdjustable) { isCoolingEnabled = value; } }
        }

        protected uint MinimumROISize => 32;

        protected int MaxValue => (1 << BitDepth) - 1;

        public void Arm()
        {
            lock (sync)
            {
                if (isArmed)
                {
                    return;
                }
                isArmed = true;
                frameNumber = 0;
                pendingTriggers = 0;
                deliveries.Clear();
                clock.Restart();
                int generation = ++armGeneration;
                new Thread(() => Run(generation)) { IsBackground = true, Name = "Simulated camera " + SerialNumber }.Start();
            }
        }

        public void Disarm()
        {
            lock (sync)
            {
                isArmed = false;
                ++armGeneration;
                Monitor.PulseAll(sync);
            }
        }

        public void IssueSoftwareTrigger()
        {
            lock (sync)
            {
                if (isArmed)
                {
                    ++pendingTriggers;
                    Monitor.PulseAll(sync);
                }
            }
        }

        public Frame GetPendingFrameOrNull()
        {
            lock (sync)
            {
                if (frames.Count == 0)
                {
                    return null;
                }
                ++outstandingImages;
                return frames.Dequeue();
            }
        }

        public void ReleaseImageData(IImageData imageData)
        {
            lock (sync) { outstandingImages = Math.Max(0, outstandingImages - 1); }
        }

        public void FreeAllButGivenNumberOfFrames(int numberOfFramesToKeep)
        {
            lock (sync) { TrimQueue(Math.Max(0, numberOfFramesToKeep)); }
        }

        /// <summary>Frames a second delivered during the last two seconds.</summary>
        public double GetMeasuredFrameRate()
        {
            lock (sync)
            {
                PruneDeliveries();
                if (deliveries.Count < 2)
                {
                    return 0;
                }
                return (deliveries.Count - 1) * 1000.0 / (Last(deliveries).Key - deliveries.Peek().Key);
            }
        }

        /// <summary>Image bytes a second delivered during the last two seconds.</summary>
        public double GetBandwidth_bytesPerSecond()
        {
            lock (sync)
            {
                PruneDeliveries();
                if (deliveries.Count < 2)
                {
                    return 0;
                }
                double bytes = 0;
                foreach (var delivery in deliveries)
                {
                    bytes += delivery.Value;
                }
                bytes -= deliveries.Peek().Value;
                return bytes * 1000.0 / (Last(deliveries).Key - deliveries.Peek().Key);
            }
        }

        /// <summary>
        /// In this stub a command only raises a diagnostics message and gives an empty string back,
        /// whereas the library sends the command to the camera and returns its reply.
        /// </summary>
        public virtual string InternalCommand(string command)
        {
            OnDiagnosticsMessage?.Invoke(this, new DiagnosticsMessageEventArgs("Command: " + command));
            return string.Empty;
        }

        public void Dispose()
        {
            Disarm();
            lock (sync) { frames.Clear(); }
        }

        protected void FreeAllFrames()
        {
            lock (sync) { frames.Clear(); }
        }

        private void TrimQueue(int count)
        {
            while (frames.Count > count)
            {
                frames.Dequeue();
            }
        }

        private void PruneDeliveries()
        {
            double now = clock.Elapsed.TotalMilliseconds;
            while (deliveries.Count > 0 && now - deliveries.Peek().Key > StatisticsWindow_ms)
            {
                deliveries.Dequeue();
            }
        }

        private static KeyValuePair<double, int> Last(Queue<KeyValuePair<double, int>> queue)
        {
            KeyValuePair<double, int> last = default;
            foreach (var item in queue)
            {
                last = item;
            }
            return last;
        }

        private void ClampFrameRateControl()
        {
            FrameRateControlValue_fps = frameRateControl_fps;
        }

        private static uint Clamp(uint value, Range<uint> range) => Math.Max(range.Minimum, Math.Min(value, range.Maximum));

        private void Run(int generation)
        {
            double due = 0, nextHardwareTrigger = 0;
            uint framesLeft = 0;
            while (true)
            {
                lock (sync)
                {
                    if (generation != armGeneration)
                    {
                        return;
                    }
                    double now = clock.Elapsed.TotalMilliseconds;
                    if (framesLeft == 0)
                    {
                        if (operationMode == OperationMode.SoftwareTriggered)
                        {
                            if (pendingTriggers == 0)
                            {
                                Monitor.Wait(sync);
                                continue;
                            }
                            --pendingTriggers;
                        }
                        else if (now < nextHardwareTrigger)
                        {
                            Monitor.Wait(sync, Math.Max(1, (int)(nextHardwareTrigger - now)));
                            continue;
                        }
                        else
                        {
                            nextHardwareTrigger = now + HardwareTriggerPeriod_ms;
                        }
                        framesLeft = operationMode == OperationMode.HardwareTriggered_Bulb ? 1 : framesPerTrigger == 0 ? uint.MaxValue : framesPerTrigger;
                        due = Math.Max(due, now) + FrameTime_us / 1000.0;
                    }
                    if (now < due)
                    {
                        Monitor.Wait(sync, Math.Max(1, (int)Math.Ceiling(due - now)));
                        continue;
                    }
                    if (framesLeft != uint.MaxValue)
                    {
                        --framesLeft;
                    }
                    due = Math.Max(due + FrameTime_us / 1000.0, now);
                }

                var imageData = MakeImage(clock.Elapsed.TotalSeconds);
                lock (sync)
                {
                    if (generation != armGeneration)
                    {
                        return;
                    }
                    frames.Enqueue(new Frame(imageData, ++frameNumber, (ulong)(clock.Elapsed.Ticks * (1e9 / Stopwatch.Frequency))));
                    TrimQueue(maximumNumberOfFramesToQueue);
                    deliveries.Enqueue(new KeyValuePair<double, int>(clock.Elapsed.TotalMilliseconds, imageData.ImageData_monoOrBGR.Length * 2));
                    PruneDeliveries();
                }
                OnImageFrameAvailable?.Invoke(this, EventArgs.Empty);
            }
        }

        /// <summary>
        /// Makes one image of the current ROI: moving bars and a moving bright disc whose level
        /// follows exposure, gain, binning and NIR boost, over the black level and some noise.
        /// </summary>
        private ImageDataUShort1D MakeImage(double t)
        {
            var r = ROIAndBin;
            int w = (int)(r.ROIWidth_pixels / r.BinX), h = (int)(r.ROIHeight_pixels / r.BinY), max = MaxValue;
            bool mosaic = CameraSensorType != CameraSensorType.Monochrome;
            double scale = max * 0.7 * exposure_us / 20000.0 * Math.Pow(10, ConvertGainToDecibels(gain) / 20) * r.BinX * r.BinY * (isNIRBoostEnabled ? 1.25 : 1);
            double noise = (isCoolingEnabled ? 2 : 6) * (dataRate >= DataRate.HighSpeedStream ? 2 : 1);
            int tapOffset = taps != Taps.Taps1 && !isTapBalanceEnabled ? 8 : 0;
            var sx = new int[w];
            var bars = new double[w];
            for (int x = 0; x < w; ++x)
            {
                sx[x] = (int)r.ROIOriginX_pixels + (mosaic ? (x >> 1) * 2 * (int)r.BinX + (x & 1) : x * (int)r.BinX);
                bars[x] = 0.5 + 0.5 * Math.Sin(2 * Math.PI * (4.0 * sx[x] / sensorWidth - 0.25 * t));
            }
            double discX = sensorWidth * (0.5 + 0.3 * Math.Cos(t)), discY = sensorHeight * (0.5 + 0.3 * Math.Sin(t)), radius = sensorHeight / 10.0;
            var data = new ushort[w * h];
            System.Threading.Tasks.Parallel.For(0, h, y =>
            {
                var rowLevels = new double[4];
                uint seed = (uint)(t * 1e6) ^ (uint)(y * 2654435761u) | 1;
                int sy = (int)r.ROIOriginY_pixels + (mosaic ? (y >> 1) * 2 * (int)r.BinY + (y & 1) : y * (int)r.BinY);
                double v = (double)sy / sensorHeight, rows = 0.5 + 0.5 * Math.Cos(2 * Math.PI * 3 * v), dy = sy - discY;
                double halfChord = dy * dy < radius * radius ? Math.Sqrt(radius * radius - dy * dy) : -1;
                for (int k = 0; k < 4; ++k)
                {
                    // Polarized sensor: the azimuth turns with time and height, per polarizer angle.
                    rowLevels[k] = Math.Cos(2 * (k * Math.PI / 4 - 0.5 * t - Math.PI * v));
                }
                for (int x = 0; x < w; ++x)
                {
                    bool inDisc = Math.Abs(sx[x] - discX) < halfChord;
                    double level = inDisc ? 1 : 0.1 + 0.9 * (0.6 * bars[x] + 0.4 * rows);
                    if (CameraSensorType == CameraSensorType.Bayer)
                    {
                        // Scene colour: red follows the bars, green the rows, blue their inverse; sensor response per channel.
                        int channel = BayerChannel(sx[x], sy);
                        level = inDisc ? 1 : channel == 0 ? bars[x] * 0.66 : channel == 1 ? rows : (1 - bars[x]) * 0.55;
                    }
                    else if (CameraSensorType == CameraSensorType.MonochromePolarized)
                    {
                        // The degree of linear polarization grows from left to right.
                        level *= 0.5 * (1 + (double)sx[x] / sensorWidth * rowLevels[PolarAngle(sx[x], sy) / 45]);
                    }
                    seed ^= seed << 13;
                    seed ^= seed >> 17;
                    seed ^= seed << 5;
                    double value = blackLevel + level * scale + noise * (seed / 4294967296.0 - 0.5) + (x >= w / 2 ? tapOffset : 0);
                    data[y * w + x] = (ushort)Math.Max(0, Math.Min(max, value));
                }
            });
            AddHotPixels(data, r, w, h, mosaic ? 2 : 1);
            return new ImageDataUShort1D(data, w, h, BitDepth, ImageDataFormat.Monochrome);
        }

        /// <summary>Puts the sensor's hot pixels into the image, or with correction on, replaces them by their neighbours.</summary>
        private void AddHotPixels(ushort[] data, ROIAndBin r, int w, int h, int step)
        {
            foreach (int p in hotPixels)
            {
                int x = (int)((p % sensorWidth - r.ROIOriginX_pixels) / r.BinX), y = (int)((p / sensorWidth - r.ROIOriginY_pixels) / r.BinY);
                if (p % sensorWidth < r.ROIOriginX_pixels || p / sensorWidth < r.ROIOriginY_pixels || x >= w || y >= h)
                {
                    continue;
                }
                int i = y * w + x;
                data[i] = (ushort)(MaxValue * 9 / 10);
                if (isHotPixelCorrectionEnabled)
                {
                    int left = x >= step ? data[i - step] : data[i + step], right = x + step < w ? data[i + step] : left;
                    int average = (left + right) / 2;
                    if (data[i] - average > hotPixelThreshold)
                    {
                        data[i] = (ushort)average;
                    }
                }
            }
        }

        /// <summary>0 red, 1 green, 2 blue at a sensor pixel of the red-green-green-blue mosaic shifted by the phase.</summary>
        private int BayerChannel(int x, int y)
        {
            int phase = (int)ColorFilterArrayPhase;
            int cx = (x + (phase & 1)) & 1, cy = (y + (phase >> 1)) & 1;
            return cx + cy;
        }

        /// <summary>Polarizer angle in degrees at a sensor pixel of the 0 45 / 135 90 mosaic shifted by the phase.</summary>
        private int PolarAngle(int x, int y)
        {
            int phase = (int)PolarPhase;
            int cx = (x + (phase == 1 || phase == 2 ? 1 : 0)) & 1, cy = (y + (phase >= 2 ? 1 : 0)) & 1;
            return cy == 0 ? cx * 45 : 135 - cx * 45;
        }
    }
}
