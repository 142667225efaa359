// Replaces uc480.Camera of the uc480 camera driver (device stand-in): a simulated camera. Which
// cameras exist is read from SOLNENO_SIMULATED_UC480 (e.g. "color,mono"; default one colour camera).
// A worker thread makes a moving test pattern in the current AOI and colour mode into the active
// image memory at the frame rate and raises EventFrame.
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Drawing;
using System.Runtime.InteropServices;
using System.Threading;
using uc480.Defines;
using uc480.Types;

namespace uc480
{
    public sealed partial class Camera
    {
        public const string SimulatedCamerasVariable = "SOLNENO_SIMULATED_UC480";
        private static readonly object DevicesLock = new object();
        private static readonly HashSet<int> OpenedDevices = new HashSet<int>();
        private static CameraInformation[] devices;

        private readonly object sync = new object();
        private readonly Dictionary<int, ImageBuffer> buffers = new Dictionary<int, ImageBuffer>();
        private CameraInformation device;
        private Size maxSize;
        private bool opened;
        private Thread worker;
        private bool live;
        private int freezeRequests;
        private long framesMade;
        private bool lastFrameDelivered;
        private double measuredFps;
        private CaptureStatus captureStatus;
        private int activeMemoryId;
        private int nextMemoryId = 1;

        private ColorMode colorMode;
        private Rectangle aoi;
        private double exposureMs;
        private double frameRate;
        private int gain;
        private TriggerMode triggerMode;
        private RopEffectMode ropEffect;
        private bool whiteBalance;
        private Whitebalance.Type whiteBalanceType;
        private int reference;
        private bool hotpixelSensorCorrection;
        private bool hotpixelSoftwareCorrection;
        private IO.LedState led;

        public Camera()
        {
            Device = new DeviceFeature(this);
            Parameter = new ParameterFeature(this);
            PixelFormat = new PixelFormatFeature(this);
            AutoFeatures = new AutoFeature(this);
            Trigger = new TriggerFeature(this);
            Size = new SizeFeature(this);
            Information = new InformationFeature(this);
            Memory = new MemoryFeature(this);
            Hotpixel = new HotpixelFeature(this);
            Acquisition = new AcquisitionFeature(this);
            Timing = new TimingFeature(this);
            Display = new DisplayFeature(this);
            RopEffect = new RopEffectFeature(this);
            IO = new IOFeature(this);
        }

        /// <summary>Raised on the camera's worker thread after a frame is written to the active memory.</summary>
        public event EventHandler EventFrame;

        /// <summary>Raised when the device goes away; a simulated camera is never unplugged.</summary>
#pragma warning disable CS0067
        public event EventHandler EventDeviceRemove;
#pragma warning restore CS0067

        public bool IsOpened => Device.IsOpened;

        public DeviceFeature Device { get; }
        public ParameterFeature Parameter { get; }
        public PixelFormatFeature PixelFormat { get; }
        public AutoFeature AutoFeatures { get; }
        public TriggerFeature Trigger { get; }
        public SizeFeature Size { get; }
        public InformationFeature Information { get; }
        public MemoryFeature Memory { get; }
        public HotpixelFeature Hotpixel { get; }
        public AcquisitionFeature Acquisition { get; }
        public TimingFeature Timing { get; }
        public DisplayFeature Display { get; }
        public RopEffectFeature RopEffect { get; }
        public IOFeature IO { get; }

        /// <summary>Lists the simulated cameras; InUse tells which are opened.</summary>
        public static Status GetCameraList(out CameraInformation[] cameras)
        {
            lock (DevicesLock)
            {
                cameras = (CameraInformation[])Devices.Clone();
                for (int i = 0; i < cameras.Length; i++)
                {
                    cameras[i].InUse = OpenedDevices.Contains(cameras[i].DeviceID);
                }
            }
            return Status.Success;
        }

        private static CameraInformation[] Devices => devices ?? (devices = Discover());

        /// <summary>
        /// The real driver lists the cameras attached to the computer. This stub builds its list
        /// from the environment variable and keeps it for the rest of the process, because Devices
        /// stores the result. Entries other than color, colour and mono are skipped, so a value
        /// naming none of them gives no cameras. Ids count up from 1 in the order the entries are
        /// given.
        /// </summary>
        private static CameraInformation[] Discover()
        {
            var list = new List<CameraInformation>();
            string setting = Environment.GetEnvironmentVariable(SimulatedCamerasVariable) ?? "color";
            foreach (string entry in setting.Split(new[] { ',', ';', ' ' }, StringSplitOptions.RemoveEmptyEntries))
            {
                string kind = entry.Trim().ToLowerInvariant();
                if (kind != "color" && kind != "colour" && kind != "mono")
                {
                    continue;
                }
                int id = list.Count + 1;
                bool mono = kind == "mono";
                list.Add(new CameraInformation
                {
                    CameraID = id,
                    DeviceID = id,
                    Model = mono ? "SIM1440M" : "SIM1280C",
                    SerialNumber = (4103000000 + id).ToString(),
                    SensorColorMode = mono ? SensorColorMode.Monochrome : SensorColorMode.Bayer
                });
            }
            return list.ToArray();
        }

        /// <summary>Opens a camera by camera id, or by device id when DeviceEnumeration.UseDeviceId is or-ed in; 0 opens the first free one.</summary>
        public Status Init(int cameraId)
        {
            bool byDevice = (cameraId & (int)DeviceEnumeration.UseDeviceId) != 0;
            int id = cameraId & ~(int)DeviceEnumeration.UseDeviceId;
            lock (DevicesLock)
            {
                if (IsOpened)
                {
                    return Status.CantOpenDevice;
                }
                int index = Array.FindIndex(Devices, d => !OpenedDevices.Contains(d.DeviceID) && (id == 0 || (byDevice ? d.DeviceID : d.CameraID) == id));
                if (index < 0)
                {
                    return Status.CantOpenDevice;
                }
                OpenedDevices.Add(Devices[index].DeviceID);
                lock (sync)
                {
                    device = Devices[index];
                    // The real driver reads the sensor size from the device. Here it is fixed by
                    // sensor type: 1440 x 1080 for mono and 1280 x 1024 for colour.
                    maxSize = device.SensorColorMode == SensorColorMode.Monochrome ? new Size(1440, 1080) : new Size(1280, 1024);
                    ResetSettings();
                    opened = true;
                    worker = new Thread(Run) { IsBackground = true, Name = "uc480 " + device.SerialNumber };
                    worker.Start();
                }
            }
            return Status.Success;
        }

        public Status Exit()
        {
            Thread thread;
            lock (sync)
            {
                if (!opened)
                {
                    return Status.InvalidCameraHandle;
                }
                opened = false;
                live = false;
                freezeRequests = 0;
                thread = worker;
                worker = null;
                Monitor.PulseAll(sync);
            }
            if (thread != Thread.CurrentThread)
            {
                thread.Join();
            }
            lock (sync)
            {
                foreach (ImageBuffer buffer in buffers.Values)
                {
                    Marshal.FreeHGlobal(buffer.Pointer);
                }
                buffers.Clear();
                activeMemoryId = 0;
            }
            lock (DevicesLock)
            {
                OpenedDevices.Remove(device.DeviceID);
            }
            return Status.Success;
        }

        private bool IsMono => device.SensorColorMode == SensorColorMode.Monochrome;

        private void ResetSettings()
        {
            colorMode = IsMono ? ColorMode.Mono12 : ColorMode.BGR8Packed;
            aoi = new Rectangle(Point.Empty, maxSize);
            frameRate = 20;
            exposureMs = 10;
            gain = 0;
            triggerMode = TriggerMode.Off;
            ropEffect = RopEffectMode.None;
            whiteBalance = false;
            whiteBalanceType = Whitebalance.Type.GreyWorld;
            reference = 128;
            hotpixelSensorCorrection = false;
            hotpixelSoftwareCorrection = false;
            led = uc480.Defines.IO.LedState.On;
        }

        /// <summary>Runs an action on the opened camera under its lock.</summary>
        private Status Change(Func<Status> action)
        {
            lock (sync)
            {
                return opened ? action() : Status.InvalidCameraHandle;
            }
        }

        private Status State => opened ? Status.Success : Status.InvalidCameraHandle;

        private static int BytesPerPixel(ColorMode mode) => mode == ColorMode.BGR8Packed ? 3 : mode == ColorMode.Mono12 ? 2 : 1;

        // Rows limit the frame rate: a full 1024-row frame reads out in about 32 ms.
        private double MaxFrameRate => Math.Min(100.0, 32000.0 / (aoi.Height + 16));

        private Range<double> FrameRateRange => new Range<double>(0.5, Math.Round(MaxFrameRate, 2), 0.01);

        private Range<double> ExposureRange => new Range<double>(0.05, triggerMode == TriggerMode.Off ? Math.Floor(1000.0 / frameRate * 100) / 100 : 2000.0, 0.01);

        private double FramePeriodMs => triggerMode == TriggerMode.Off ? 1000.0 / frameRate : Math.Max(1000.0 / frameRate, exposureMs);

        private Status SetFrameRate(double fps)
        {
            Range<double> range = FrameRateRange;
            frameRate = Math.Max(range.Minimum, Math.Min(range.Maximum, fps));
            return SetExposure(exposureMs);
        }

        private Status SetExposure(double ms)
        {
            Range<double> range = ExposureRange;
            exposureMs = Math.Max(range.Minimum, Math.Min(range.Maximum, ms));
            return Status.Success;
        }

        private Status SetAoi(Rectangle rectangle)
        {
            // The real driver's allowed AOI positions and sizes depend on the sensor model. This
            // stub applies one rule to both simulated models: X and width in steps of 4, Y and
            // height in steps of 2, at least 32 x 4, and the whole rectangle inside the sensor.
            if (rectangle.X < 0 || rectangle.Y < 0 || rectangle.X % 4 != 0 || rectangle.Y % 2 != 0 || rectangle.Width % 4 != 0 || rectangle.Height % 2 != 0
                || rectangle.Width < MinimumAoi.Width || rectangle.Height < MinimumAoi.Height || rectangle.Right > maxSize.Width || rectangle.Bottom > maxSize.Height)
            {
                return Status.InvalidParameter;
            }
            aoi = rectangle;
            return SetFrameRate(frameRate);
        }

        private static readonly Size MinimumAoi = new Size(32, 4);

        private void Run()
        {
            Stopwatch clock = Stopwatch.StartNew();
            double next = 0;
            double last = -1;
            while (true)
            {
                bool delivered;
                lock (sync)
                {
                    if (opened && !live && freezeRequests == 0)
                    {
                        Monitor.Wait(sync);
                        next = clock.Elapsed.TotalMilliseconds + Math.Min(exposureMs, FramePeriodMs);
                        continue;
                    }
                    if (!opened)
                    {
                        return;
                    }
                    double wait = next - clock.Elapsed.TotalMilliseconds;
                    if (wait > 0)
                    {
                        Monitor.Wait(sync, TimeSpan.FromMilliseconds(wait));
                        continue;
                    }
                    double now = clock.Elapsed.TotalMilliseconds;
                    next = Math.Max(next + FramePeriodMs, now);
                    if (live && last >= 0)
                    {
                        double fps = 1000.0 / Math.Max(1.0, now - last);
                        measuredFps = measuredFps <= 0 ? fps : 0.8 * measuredFps + 0.2 * fps;
                    }
                    last = live ? now : -1;
                    if (freezeRequests > 0)
                    {
                        freezeRequests--;
                    }
                    delivered = lastFrameDelivered = MakeFrame();
                    framesMade++;
                    Monitor.PulseAll(sync);
                }
                if (delivered)
                {
                    try
                    {
                        EventFrame?.Invoke(this, EventArgs.Empty);
                    }
                    catch (Exception)
                    {
                        // A failing handler must not stop the device thread.
                    }
                }
            }
        }

        private Status Freeze(DeviceParameter wait)
        {
            lock (sync)
            {
                if (!opened)
                {
                    return Status.InvalidCameraHandle;
                }
                live = false;
                measuredFps = 0;
                freezeRequests++;
                long target = framesMade + freezeRequests;
                Monitor.PulseAll(sync);
                if (wait == DeviceParameter.DontWait)
                {
                    return Status.Success;
                }
                DateTime deadline = DateTime.UtcNow.AddMilliseconds(exposureMs + 2 * FramePeriodMs + 1000);
                while (framesMade < target)
                {
                    TimeSpan left = deadline - DateTime.UtcNow;
                    if (!opened || left <= TimeSpan.Zero)
                    {
                        return Status.TimedOut;
                    }
                    Monitor.Wait(sync, left);
                }
                return lastFrameDelivered ? Status.Success : Status.NoSuccess;
            }
        }

        /// <summary>Writes one frame into the active memory; a missing or locked memory drops it.</summary>
        private unsafe bool MakeFrame()
        {
            if (!buffers.TryGetValue(activeMemoryId, out ImageBuffer buffer) || buffer.Locked)
            {
                captureStatus.NoDestinationMemory++;
                captureStatus.Total++;
                return false;
            }
            int bytes = BytesPerPixel(colorMode);
            int width = Math.Min(Math.Min(aoi.Width, buffer.Width), buffer.Pitch / bytes);
            int height = Math.Min(aoi.Height, buffer.Height);
            int maxValue = colorMode == ColorMode.Mono12 ? 4095 : 255;
            // Level follows exposure (full scale near 10 ms) and gain (0..100 gives 1x..4x).
            double level = exposureMs / 10.0 * (1.0 + gain * 0.03) * 0.85 * maxValue / 255.0;
            // The colour sensor sees red and blue weaker than green; white balance evens them out.
            double[] sensitivity = IsMono || whiteBalance ? new[] { 1.0, 1.0, 1.0 } : new[] { 0.8, 1.0, 0.7 };
            // A real camera's levels come from the light reaching its sensor. Here they are
            // computed instead. At 10 ms exposure and gain 0, level is 0.85 for 8-bit modes, so
            // input 255 maps to 216.75 + 0.5, stored as 217. In Mono12, level is 13.65, so input
            // 255 maps to 3481.
            var lut = new int[3, 256];
            for (int c = 0; c < 3; c++)
            {
                for (int s = 0; s < 256; s++)
                {
                    lut[c, s] = (int)Math.Min(maxValue, s * level * sensitivity[c] + 0.5);
                }
            }
            int shift = (int)(framesMade * 4);
            int cx = maxSize.Width / 2 + (int)(maxSize.Width / 4 * Math.Cos(framesMade * 0.1));
            int cy = maxSize.Height / 2 + (int)(maxSize.Height / 4 * Math.Sin(framesMade * 0.1));
            int r2 = maxSize.Height * maxSize.Height / 100;
            bool hotpixels = !hotpixelSensorCorrection && !hotpixelSoftwareCorrection;
            bool mirrorX = (ropEffect & RopEffectMode.LeftRight) != 0, mirrorY = (ropEffect & RopEffectMode.UpDown) != 0;
            for (int y = 0; y < height; y++)
            {
                int sy = aoi.Y + (mirrorY ? height - 1 - y : y);
                byte* row = (byte*)buffer.Pointer + (long)y * buffer.Pitch;
                for (int x = 0; x < width; x++)
                {
                    int sx = aoi.X + (mirrorX ? width - 1 - x : x);
                    int dx = sx - cx, dy = sy - cy;
                    bool spot = dx * dx + dy * dy < r2;
                    int red = spot ? 255 : (sx + sy / 2 + shift) & 255;
                    int green = spot ? 255 : sx * 255 / maxSize.Width;
                    int blue = spot ? 255 : sy * 255 / maxSize.Height;
                    int luma = (red + 2 * green + blue) / 4;
                    // A real sensor's hot pixels are physical defects. Here they are picked by a
                    // fixed hash of the sensor position, so the same pixels are hit in every
                    // frame. They are drawn at full scale only while both sensor and software hot
                    // pixel correction are off.
                    bool hot = hotpixels && (uint)(sx * 73856093 ^ sy * 19349663) % 9973 == 0;
                    switch (colorMode)
                    {
                        case ColorMode.BGR8Packed:
                            row[3 * x] = (byte)(hot ? 255 : IsMono ? lut[1, luma] : lut[2, blue]);
                            row[3 * x + 1] = (byte)(hot ? 255 : IsMono ? lut[1, luma] : lut[1, green]);
                            row[3 * x + 2] = (byte)(hot ? 255 : IsMono ? lut[1, luma] : lut[0, red]);
                            break;
                        case ColorMode.Mono12:
                            ((ushort*)row)[x] = (ushort)(hot ? maxValue : lut[1, luma]);
                            break;
                        case ColorMode.SensorRaw8:
                            int channel = IsMono ? 1 : ((sx & 1) == 0 && (sy & 1) == 0) ? 0 : ((sx & 1) == 1 && (sy & 1) == 1) ? 2 : 1;
                            int value = IsMono ? luma : channel == 0 ? red : channel == 1 ? green : blue;
                            row[x] = (byte)(hot ? maxValue : lut[channel, value]);
                            break;
                        default:
                            row[x] = (byte)(hot ? maxValue : lut[1, luma]);
                            break;
                    }
                }
            }
            return true;
        }

        private sealed class ImageBuffer
        {
            public IntPtr Pointer;
            public int Width;
            public int Height;
            public int Pitch;
            public bool Locked;
        }
    }
}
