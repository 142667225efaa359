// Replaces the feature objects of uc480.Camera of the uc480 camera driver (device stand-in):
// camera.Size.AOI, camera.Memory, camera.Timing.Exposure and so on, each working on the simulated
// camera's state.
using System;
using System.Drawing;
using System.Runtime.InteropServices;
using uc480.Defines;
using uc480.Types;

namespace uc480
{
    public sealed partial class Camera
    {
        public abstract class Feature
        {
            internal Feature(Camera camera)
            {
                C = camera;
            }

            internal Camera C { get; }
        }

        public sealed class DeviceFeature : Feature
        {
            internal DeviceFeature(Camera c) : base(c) { }

            public bool IsOpened
            {
                get
                {
                    lock (C.sync)
                    {
                        return C.opened;
                    }
                }
            }
        }

        public sealed class PixelFormatFeature : Feature
        {
            internal PixelFormatFeature(Camera c) : base(c) { }

            public Status Get(out ColorMode mode)
            {
                lock (C.sync)
                {
                    mode = C.colorMode;
                    return C.State;
                }
            }

            public Status Set(ColorMode mode) => C.Change(() =>
            {
                if (mode != ColorMode.BGR8Packed && mode != ColorMode.Mono8 && mode != ColorMode.Mono12 && mode != ColorMode.SensorRaw8)
                {
                    return Status.NotSupported;
                }
                C.colorMode = mode;
                return Status.Success;
            });
        }

        public sealed class AutoFeature : Feature
        {
            internal AutoFeature(Camera c) : base(c)
            {
                Software = new SoftwareAutoFeature(c);
            }

            public SoftwareAutoFeature Software { get; }
        }

        public sealed class SoftwareAutoFeature : Feature
        {
            internal SoftwareAutoFeature(Camera c) : base(c)
            {
                WhiteBalance = new WhiteBalanceFeature(c);
                Reference = new ReferenceFeature(c);
            }

            public WhiteBalanceFeature WhiteBalance { get; }

            public ReferenceFeature Reference { get; }
        }

        /// <summary>Software white balance: evens out the colour sensor's channel sensitivities.</summary>
        public sealed class WhiteBalanceFeature : Feature
        {
            internal WhiteBalanceFeature(Camera c) : base(c) { }

            public Status GetSupported(out bool supported)
            {
                lock (C.sync)
                {
                    supported = C.opened && !C.IsMono;
                    return C.State;
                }
            }

            public Status GetSupportedType(out Whitebalance.Type types)
            {
                lock (C.sync)
                {
                    types = C.opened && !C.IsMono ? Whitebalance.Type.GreyWorld : Whitebalance.Type.None;
                    return C.State;
                }
            }

            public Status SetType(Whitebalance.Type type) => C.Change(() =>
            {
                if (C.IsMono || type != Whitebalance.Type.GreyWorld)
                {
                    return Status.NotSupported;
                }
                C.whiteBalanceType = type;
                return Status.Success;
            });

            public Status SetEnable(ActivateMode mode) => C.Change(() =>
            {
                if (C.IsMono)
                {
                    return Status.NotSupported;
                }
                C.whiteBalance = mode == ActivateMode.Enable;
                return Status.Success;
            });
        }

        /// <summary>The target brightness of the software auto features.</summary>
        public sealed class ReferenceFeature : Feature
        {
            internal ReferenceFeature(Camera c) : base(c) { }

            public Status Get(out int value)
            {
                lock (C.sync)
                {
                    value = C.reference;
                    return C.State;
                }
            }

            public Status Set(int value) => C.Change(() =>
            {
                if (value < 0 || value > 255)
                {
                    return Status.InvalidParameter;
                }
                C.reference = value;
                return Status.Success;
            });
        }

        public sealed class TriggerFeature : Feature
        {
            internal TriggerFeature(Camera c) : base(c) { }

            public Status GetSupported(out TriggerMode modes)
            {
                lock (C.sync)
                {
                    modes = TriggerMode.HiLo | TriggerMode.LoHi | TriggerMode.Software;
                    return C.State;
                }
            }

            public Status Get(out TriggerMode mode)
            {
                lock (C.sync)
                {
                    mode = C.triggerMode;
                    return C.State;
                }
            }

            /// <summary>Sets the trigger; in a trigger mode the simulated trigger input fires at the frame rate.</summary>
            public Status Set(TriggerMode mode) => C.Change(() =>
            {
                if (mode != TriggerMode.Off && mode != TriggerMode.HiLo && mode != TriggerMode.LoHi && mode != TriggerMode.Software)
                {
                    return Status.InvalidParameter;
                }
                C.triggerMode = mode;
                return C.SetExposure(C.exposureMs);
            });
        }

        public sealed class SizeFeature : Feature
        {
            internal SizeFeature(Camera c) : base(c)
            {
                AOI = new AoiFeature(c);
                Binning = new BinningFeature(c);
                Subsampling = new SubsamplingFeature(c);
                SensorScaler = new SensorScalerFeature(c);
            }

            public AoiFeature AOI { get; }
            public BinningFeature Binning { get; }
            public SubsamplingFeature Subsampling { get; }
            public SensorScalerFeature SensorScaler { get; }
        }

        /// <summary>The area of interest: x and width in steps of 4, y and height in steps of 2.</summary>
        public sealed class AoiFeature : Feature
        {
            internal AoiFeature(Camera c) : base(c) { }

            public Status Get(out Rectangle rectangle)
            {
                lock (C.sync)
                {
                    rectangle = C.aoi;
                    return C.State;
                }
            }

            public Status Set(Rectangle rectangle) => C.Change(() => C.SetAoi(rectangle));

            public Status GetOriginal(out Rectangle rectangle)
            {
                lock (C.sync)
                {
                    rectangle = new Rectangle(Point.Empty, C.maxSize);
                    return C.State;
                }
            }

            public Status GetSizeRange(out int widthMinimum, out int heightMinimum, out int widthMaximum, out int heightMaximum, out int positionXIncrement, out int positionYIncrement)
            {
                lock (C.sync)
                {
                    widthMinimum = MinimumAoi.Width;
                    heightMinimum = MinimumAoi.Height;
                    widthMaximum = C.maxSize.Width;
                    heightMaximum = C.maxSize.Height;
                    positionXIncrement = 4;
                    positionYIncrement = 2;
                    return C.State;
                }
            }
        }

        /// <summary>The simulated sensor has no binning; only Disable is accepted.</summary>
        public sealed class BinningFeature : Feature
        {
            internal BinningFeature(Camera c) : base(c) { }

            public Status Get(out BinningMode mode)
            {
                lock (C.sync)
                {
                    mode = BinningMode.Disable;
                    return C.State;
                }
            }

            public Status Set(BinningMode mode) => C.Change(() => mode == BinningMode.Disable ? Status.Success : Status.NotSupported);
        }

        /// <summary>The simulated sensor has no subsampling; only Disable is accepted.</summary>
        public sealed class SubsamplingFeature : Feature
        {
            internal SubsamplingFeature(Camera c) : base(c) { }

            public Status Get(out SubsamplingMode mode)
            {
                lock (C.sync)
                {
                    mode = SubsamplingMode.Disable;
                    return C.State;
                }
            }

            public Status Set(SubsamplingMode mode) => C.Change(() => mode == SubsamplingMode.Disable ? Status.Success : Status.NotSupported);
        }

        /// <summary>The simulated sensor has no scaler; only Disable with factor 1 is accepted.</summary>
        public sealed class SensorScalerFeature : Feature
        {
            internal SensorScalerFeature(Camera c) : base(c) { }

            public Status Get(out SensorScalerMode mode, out double factor)
            {
                lock (C.sync)
                {
                    mode = SensorScalerMode.Disable;
                    factor = 1.0;
                    return C.State;
                }
            }

            public Status Set(SensorScalerMode mode, double factor) => C.Change(() => mode == SensorScalerMode.Disable && factor == 1.0 ? Status.Success : Status.NotSupported);
        }

        public sealed class InformationFeature : Feature
        {
            internal InformationFeature(Camera c) : base(c) { }

            public Status GetSensorInfo(out SensorInfo info)
            {
                lock (C.sync)
                {
                    // PixelSize is fixed at 5.3 for every model in this stub, whereas the real
                    // driver reports the pixel size of the connected sensor.
                    info = new SensorInfo
                    {
                        SensorName = C.device.Model,
                        SensorColorMode = C.device.SensorColorMode,
                        MaxSize = C.maxSize,
                        PixelSize = 5.3
                    };
                    return C.State;
                }
            }

            public Status GetCaptureStatus(out CaptureStatus status)
            {
                lock (C.sync)
                {
                    status = C.captureStatus;
                    return C.State;
                }
            }

            public Status ResetCaptureStatus() => C.Change(() =>
            {
                C.captureStatus = new CaptureStatus();
                return Status.Success;
            });
        }

        /// <summary>Image memories: unmanaged buffers; frames go to the active one unless it is locked.</summary>
        public sealed class MemoryFeature : Feature
        {
            internal MemoryFeature(Camera c) : base(c) { }

            /// <summary>Allocates a memory for the current AOI and colour mode and makes it active; unlocked old memories are freed.</summary>
            public Status Allocate() => C.Change(() =>
            {
                foreach (int id in new System.Collections.Generic.List<int>(C.buffers.Keys))
                {
                    if (!C.buffers[id].Locked)
                    {
                        Free(id);
                    }
                }
                int pitch = C.aoi.Width * BytesPerPixel(C.colorMode);
                var buffer = new ImageBuffer { Width = C.aoi.Width, Height = C.aoi.Height, Pitch = pitch, Pointer = Marshal.AllocHGlobal(pitch * C.aoi.Height) };
                C.activeMemoryId = C.nextMemoryId++;
                C.buffers.Add(C.activeMemoryId, buffer);
                return Status.Success;
            });

            public Status GetActive(out int memoryId)
            {
                lock (C.sync)
                {
                    memoryId = C.activeMemoryId;
                    return !C.opened ? Status.InvalidCameraHandle : memoryId == 0 ? Status.InvalidMemoryId : Status.Success;
                }
            }

            public Status Lock(int memoryId) => Use(memoryId, b => b.Locked = true);

            /// <summary>Unlocks a memory; one that is no longer active is freed.</summary>
            public Status Unlock(int memoryId) => Use(memoryId, b =>
            {
                b.Locked = false;
                if (memoryId != C.activeMemoryId)
                {
                    Free(memoryId);
                }
            });

            public Status ToIntPtr(int memoryId, out IntPtr pointer)
            {
                ImageBuffer found = null;
                Status status = Use(memoryId, b => found = b);
                pointer = found?.Pointer ?? IntPtr.Zero;
                return status;
            }

            public Status GetWidth(int memoryId, out int width) => Read(memoryId, b => b.Width, out width);

            public Status GetHeight(int memoryId, out int height) => Read(memoryId, b => b.Height, out height);

            public Status GetPitch(int memoryId, out int pitch) => Read(memoryId, b => b.Pitch, out pitch);

            private Status Read(int memoryId, Func<ImageBuffer, int> get, out int value)
            {
                int result = 0;
                Status status = Use(memoryId, b => result = get(b));
                value = result;
                return status;
            }

            private Status Use(int memoryId, Action<ImageBuffer> action) => C.Change(() =>
            {
                if (!C.buffers.TryGetValue(memoryId, out ImageBuffer buffer))
                {
                    return Status.InvalidMemoryId;
                }
                action(buffer);
                return Status.Success;
            });

            private void Free(int memoryId)
            {
                Marshal.FreeHGlobal(C.buffers[memoryId].Pointer);
                C.buffers.Remove(memoryId);
            }
        }

        /// <summary>Hot pixel correction: the simulated sensor has about one hot pixel in 10000.</summary>
        public sealed class HotpixelFeature : Feature
        {
            internal HotpixelFeature(Camera c) : base(c)
            {
                Software = new HotpixelSoftwareFeature(c);
            }

            public HotpixelSoftwareFeature Software { get; }

            public Status GetSupportedCorrectionMode(out HotpixelCorrectionMode modes)
            {
                lock (C.sync)
                {
                    modes = HotpixelCorrectionMode.SensorSupported | HotpixelCorrectionMode.SoftwareSupported;
                    return C.State;
                }
            }

            public Status EnableSensorCorrection() => C.Change(() =>
            {
                C.hotpixelSensorCorrection = true;
                return Status.Success;
            });
        }

        public sealed class HotpixelSoftwareFeature : Feature
        {
            internal HotpixelSoftwareFeature(Camera c) : base(c) { }

            public Status SetEnable(bool enable) => C.Change(() =>
            {
                C.hotpixelSoftwareCorrection = enable;
                return Status.Success;
            });
        }

        public sealed class AcquisitionFeature : Feature
        {
            internal AcquisitionFeature(Camera c) : base(c) { }

            /// <summary>Starts live frames; CaptureRunning when already live.</summary>
            public Status Capture() => C.Change(() =>
            {
                if (C.live)
                {
                    return Status.CaptureRunning;
                }
                C.live = true;
                System.Threading.Monitor.PulseAll(C.sync);
                return Status.Success;
            });

            /// <summary>Makes one frame (stopping live frames) and waits for it.</summary>
            public Status Freeze() => C.Freeze(DeviceParameter.Wait);

            public Status Freeze(DeviceParameter wait) => C.Freeze(wait);

            public Status Stop() => C.Change(() =>
            {
                C.live = false;
                C.freezeRequests = 0;
                C.measuredFps = 0;
                System.Threading.Monitor.PulseAll(C.sync);
                return Status.Success;
            });

            public Status HasStarted(out bool started)
            {
                lock (C.sync)
                {
                    started = C.live;
                    return C.State;
                }
            }
        }

        public sealed class TimingFeature : Feature
        {
            internal TimingFeature(Camera c) : base(c)
            {
                Exposure = new ExposureFeature(c);
                Framerate = new FramerateFeature(c);
            }

            public ExposureFeature Exposure { get; }

            public FramerateFeature Framerate { get; }
        }

        /// <summary>Exposure in milliseconds; in free run it is at most one frame period.</summary>
        public sealed class ExposureFeature : Feature
        {
            internal ExposureFeature(Camera c) : base(c) { }

            public Status GetRange(out Range<double> range)
            {
                lock (C.sync)
                {
                    range = C.ExposureRange;
                    return C.State;
                }
            }
        }

        /// <summary>Frame rate in frames per second; its maximum follows the AOI height.</summary>
        public sealed class FramerateFeature : Feature
        {
            internal FramerateFeature(Camera c) : base(c) { }

            /// <summary>The frame rate measured over the last live frames (0 when not live).</summary>
            public Status GetCurrentFps(out double fps)
            {
                lock (C.sync)
                {
                    fps = C.live ? C.measuredFps : 0;
                    return C.State;
                }
            }

            public Status GetFrameRateRange(out Range<double> range)
            {
                lock (C.sync)
                {
                    range = C.FrameRateRange;
                    return C.State;
                }
            }
        }

        public sealed class DisplayFeature : Feature
        {
            internal DisplayFeature(Camera c) : base(c)
            {
                Mode = new DisplayModeFeature(c);
            }

            public DisplayModeFeature Mode { get; }
        }

        /// <summary>Frames always go to image memory (device-independent bitmap mode).</summary>
        public sealed class DisplayModeFeature : Feature
        {
            internal DisplayModeFeature(Camera c) : base(c) { }

            public Status Get(out DisplayMode mode)
            {
                lock (C.sync)
                {
                    mode = DisplayMode.DiB;
                    return C.State;
                }
            }
        }

        /// <summary>Mirroring of the read-out.</summary>
        public sealed class RopEffectFeature : Feature
        {
            internal RopEffectFeature(Camera c) : base(c) { }

            public Status Get(out RopEffectMode mode)
            {
                lock (C.sync)
                {
                    mode = C.ropEffect;
                    return C.State;
                }
            }

            public Status Set(RopEffectMode mode) => C.Change(() =>
            {
                C.ropEffect = mode & (RopEffectMode.LeftRight | RopEffectMode.UpDown);
                return Status.Success;
            });
        }

        public sealed class IOFeature : Feature
        {
            internal IOFeature(Camera c) : base(c)
            {
                Led = new LedFeature(c);
            }

            public LedFeature Led { get; }
        }

        public sealed class LedFeature : Feature
        {
            internal LedFeature(Camera c) : base(c) { }

            public Status Get(out Defines.IO.LedState state)
            {
                lock (C.sync)
                {
                    state = C.led;
                    return C.State;
                }
            }

            public Status Set(Defines.IO.LedState state) => C.Change(() =>
            {
                C.led = state;
                return Status.Success;
            });

            public Status Toggle() => C.Change(() =>
            {
                C.led = C.led == Defines.IO.LedState.On ? Defines.IO.LedState.Off : Defines.IO.LedState.On;
                return Status.Success;
            });
        }
    }
}
