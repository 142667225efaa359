// Replaces the camera discovery of the camera maker's Thorlabs.TELDEVIA.TLCamera driver: lists and
// opens the simulated cameras named by the environment variable SOLNENO_SIMULATED_CAMERAS, a comma
// separated list of kinds: mono, bayer, polarized (TLCamera2) and ccd (TLCamera1, with taps). Unset
// or empty, it gives one monochrome camera.
using System;
using System.Collections.Generic;
using Thorlabs.TELDEVIA.TLCameraInterfaces;

namespace Thorlabs.TELDEVIA.TLCamera.Discovery
{
    public static class TLCameraSDK
    {
        public const string EnvironmentVariable = "SOLNENO_SIMULATED_CAMERAS";

        /// <summary>Serial numbers of the cameras present: a letter for the kind and the camera's place in the list.</summary>
        public static IList<string> DiscoverAvailableCameras()
        {
            var serialNumbers = new List<string>();
            string setting = Environment.GetEnvironmentVariable(EnvironmentVariable);
            string[] kinds = string.IsNullOrWhiteSpace(setting) ? new[] { "mono" } : setting.Split(',');
            foreach (string kind in kinds)
            {
                string prefix;
                switch (kind.Trim().ToLowerInvariant())
                {
                    case "mono": prefix = "M"; break;
                    case "bayer": prefix = "C"; break;
                    case "polarized": prefix = "P"; break;
                    case "ccd": prefix = "T"; break;
                    default: continue;
                }
                serialNumbers.Add(prefix + (serialNumbers.Count + 1).ToString("D5"));
            }
            return serialNumbers;
        }

        public static ITLCamera OpenCamera(string serialNumber)
        {
            if (!DiscoverAvailableCameras().Contains(serialNumber))
            {
                throw new ArgumentException("No camera with serial number " + serialNumber, nameof(serialNumber));
            }
            switch (serialNumber[0])
            {
                case 'T': return new TLCamera1(serialNumber);
                case 'C': return new TLCamera2(serialNumber, CameraSensorType.Bayer);
                case 'P': return new TLCamera2(serialNumber, CameraSensorType.MonochromePolarized);
                default: return new TLCamera2(serialNumber, CameraSensorType.Monochrome);
            }
        }
    }
}
