using System;
using System.Collections.Generic;
using System.Windows.Forms;
using Thorlabs.TELDEVIA.ColorProcessor;
using Thorlabs.TELDEVIA.CoreInterfaces;
using Thorlabs.TELDEVIA.PolarizationProcessor;
using Thorlabs.TELDEVIA.TLCamera.Discovery;
using Thorlabs.TELDEVIA.TLCameraInterfaces;

namespace Thorlabs.TELDEVIA.SolneNo
{
    public static partial class Program
    {
        /// <summary>
        /// Opens every TELDEVIA camera found (the simulated ones that SOLNENO_SIMULATED_CAMERAS names)
        /// in a live window with the processing SDKs it needs. A camera that fails to open is reported.
        /// </summary>
        public static List<Form> OpenTeldeviaLiveWindows(IMessageReporter messageReporter)
        {
            var windows = new List<Form>();
            // Cameras are opened one by one, and a failure in one does not stop the rest.
            foreach (string serialNumber in TLCameraSDK.DiscoverAvailableCameras())
            {
                try
                {
                    windows.Add(OpenTeldeviaLiveWindow(TLCameraSDK.OpenCamera(serialNumber), messageReporter));
                }
                catch (Exception exception)
                {
                    messageReporter.ReportMessage("Unable to open camera " + serialNumber + ".", exception.ToString(), MessageTypeHint.Error);
                }
            }
            return windows;
        }

        public static TELDEVIALiveWindow OpenTeldeviaLiveWindow(ITLCamera camera, IMessageReporter messageReporter)
        {
            // USB 2 and USB 3 both pass "USB" as the interface, and the bus names the version. For
            // example, USB3 gives "USB" and "USB 3.0". Any other interface passes its enum name in
            // both places.
            bool isUsb = camera.CommunicationInterface == CommunicationInterface.USB2 || camera.CommunicationInterface == CommunicationInterface.USB3;
            string bus = camera.CommunicationInterface == CommunicationInterface.USB3 ? "USB 3.0" : camera.CommunicationInterface == CommunicationInterface.USB2 ? "USB 2.0" : camera.CommunicationInterface.ToString();
            // Each window gets its own processor and demosaicker instances.
            return new TELDEVIALiveWindow(camera, new ColorProcessorSDK(), new Demosaicker.Demosaicker(), new PolarizationProcessorSDK(),
                camera.SerialNumber, camera.Name, isUsb ? "USB" : camera.CommunicationInterface.ToString(), bus, CreatePlugins(messageReporter), messageReporter);
        }
    }
}
