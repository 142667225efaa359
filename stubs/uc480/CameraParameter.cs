// Replaces camera.Parameter of uc480.Camera of the uc480 camera driver (device stand-in): the
// camera's settings loaded from and saved to a plain ini file. Without a file name the camera's own
// store is used (an ini file per serial number in the user's local application data).
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Globalization;
using System.IO;
using uc480.Defines;

namespace uc480
{
    public sealed partial class Camera
    {
        public sealed class ParameterFeature : Feature
        {
            internal ParameterFeature(Camera c) : base(c) { }

            /// <summary>
            /// The driver keeps this store in the camera's non-volatile memory. Here it is a file,
            /// so it belongs to the user and machine and does not travel with the camera.
            /// </summary>
            private string StorePath => Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData), "uc480-simulated", C.device.SerialNumber + ".ini");

            /// <summary>Loads the settings from the camera's store; defaults when it holds none.</summary>
            public Status Load() => C.Change(() => File.Exists(StorePath) ? LoadFile(StorePath) : Reset());

            public Status Load(string fileName) => C.Change(() => LoadFile(fileName));

            public Status Save() => C.Change(() => SaveFile(StorePath));

            public Status Save(string fileName) => C.Change(() => SaveFile(fileName));

            public Status ResetToDefault() => C.Change(Reset);

            private Status Reset()
            {
                C.ResetSettings();
                return Status.Success;
            }

            private Status SaveFile(string fileName)
            {
                CultureInfo inv = CultureInfo.InvariantCulture;
                Rectangle a = C.aoi;
                string text = "[Camera]\r\nModel=" + C.device.Model + "\r\nSerialNumber=" + C.device.SerialNumber + "\r\n\r\n[Settings]\r\n"
                    + "ColorMode=" + C.colorMode + "\r\n"
                    + "AOI=" + a.X + "," + a.Y + "," + a.Width + "," + a.Height + "\r\n"
                    + "Trigger=" + C.triggerMode + "\r\n"
                    + "FrameRate=" + C.frameRate.ToString(inv) + "\r\n"
                    + "Exposure=" + C.exposureMs.ToString(inv) + "\r\n"
                    + "Gain=" + C.gain + "\r\n"
                    + "RopEffect=" + C.ropEffect + "\r\n"
                    + "WhiteBalance=" + (C.whiteBalance ? ActivateMode.Enable : ActivateMode.Disable) + "\r\n"
                    + "Reference=" + C.reference + "\r\n"
                    + "HotpixelSensorCorrection=" + C.hotpixelSensorCorrection + "\r\n"
                    + "HotpixelSoftwareCorrection=" + C.hotpixelSoftwareCorrection + "\r\n";
                try
                {
                    Directory.CreateDirectory(Path.GetDirectoryName(Path.GetFullPath(fileName)));
                    File.WriteAllText(fileName, text);
                    return Status.Success;
                }
                catch (Exception)
                {
                    return Status.FileError;
                }
            }

            /// <summary>Applies each known key in file order; the first refused value is the result.</summary>
            private Status LoadFile(string fileName)
            {
                string[] lines;
                try
                {
                    lines = File.ReadAllLines(fileName);
                }
                catch (Exception)
                {
                    return Status.FileError;
                }
                var values = new Dictionary<string, string>(StringComparer.OrdinalIgnoreCase);
                foreach (string line in lines)
                {
                    int equals = line.IndexOf('=');
                    if (equals > 0 && !line.TrimStart().StartsWith(";"))
                    {
                        values[line.Substring(0, equals).Trim()] = line.Substring(equals + 1).Trim();
                    }
                }
                Status result = Status.Success;
                try
                {
                    foreach (KeyValuePair<string, string> entry in values)
                    {
                        Status status = Apply(entry.Key, entry.Value);
                        if (result == Status.Success)
                        {
                            result = status;
                        }
                    }
                }
                catch (FormatException)
                {
                    return Status.InvalidParameter;
                }
                return result;
            }

            private Status Apply(string key, string value)
            {
                CultureInfo inv = CultureInfo.InvariantCulture;
                switch (key.ToLowerInvariant())
                {
                    case "colormode":
                        C.colorMode = ParseEnum<ColorMode>(value);
                        return C.colorMode == ColorMode.Jpeg ? Status.NotSupported : Status.Success;
                    case "aoi":
                        string[] p = value.Split(',');
                        if (p.Length != 4)
                        {
                            return Status.InvalidParameter;
                        }
                        return C.SetAoi(new Rectangle(int.Parse(p[0], inv), int.Parse(p[1], inv), int.Parse(p[2], inv), int.Parse(p[3], inv)));
                    case "framerate":
                        return C.SetFrameRate(double.Parse(value, inv));
                    case "exposure":
                        return C.SetExposure(double.Parse(value, inv));
                    case "gain":
                        C.gain = Math.Max(0, Math.Min(100, int.Parse(value, inv)));
                        return Status.Success;
                    case "trigger":
                        C.triggerMode = ParseEnum<TriggerMode>(value);
                        return C.SetExposure(C.exposureMs);
                    case "ropeffect":
                        C.ropEffect = ParseEnum<RopEffectMode>(value) & (RopEffectMode.LeftRight | RopEffectMode.UpDown);
                        return Status.Success;
                    case "whitebalance":
                        C.whiteBalance = !C.IsMono && ParseEnum<ActivateMode>(value) == ActivateMode.Enable;
                        return Status.Success;
                    case "reference":
                        C.reference = Math.Max(0, Math.Min(255, int.Parse(value, inv)));
                        return Status.Success;
                    case "hotpixelsensorcorrection":
                        C.hotpixelSensorCorrection = bool.Parse(value);
                        return Status.Success;
                    case "hotpixelsoftwarecorrection":
                        C.hotpixelSoftwareCorrection = bool.Parse(value);
                        return Status.Success;
                    default:
                        return Status.Success;
                }
            }

            private static T ParseEnum<T>(string value) where T : struct
            {
                if (!Enum.TryParse(value, true, out T result))
                {
                    throw new FormatException(value);
                }
                return result;
            }
        }
    }
}
