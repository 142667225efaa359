using System;
using System.Collections.Generic;
using System.Windows.Forms;
using Thorlabs.TELDEVIA.CoreInterfaces;

namespace Thorlabs.TELDEVIA.SolneNo
{
    public static partial class Program
    {
        private static readonly List<IDSLiveWindow> idsLiveWindows = new List<IDSLiveWindow>();
        private static IdsWindowsKeeper idsWindowsKeeper;
        private static bool isReopeningIdsWindow;

        /// <summary>
        /// Without file arguments, opens a live window for each uc480 camera that is not in use (the
        /// simulated cameras are chosen by SOLNENO_SIMULATED_UC480).
        /// </summary>
        public static List<Form> OpenIdsWindows(string[] args, IMessageReporter messageReporter)
        {
            var windows = new List<Form>();
            if (args.Length > 0)
            {
                return windows;
            }

            uc480.Camera.GetCameraList(out uc480.Types.CameraInformation[] cameras);
            foreach (uc480.Types.CameraInformation camera in cameras)
            {
                IDSLiveWindow window = camera.InUse ? null : OpenIdsWindow(camera.CameraID, camera.Model, camera.SerialNumber, messageReporter);
                if (window != null)
                {
                    windows.Add(window);
                }
            }

            if (windows.Count > 0)
            {
                windows.Add(idsWindowsKeeper = new IdsWindowsKeeper());
            }
            return windows;
        }

        /// <summary>
        /// Opens a live window on one camera; a reset of its settings closes it and opens a new one
        /// on the same camera. Returns null after reporting a camera that cannot be opened.
        /// </summary>
        public static IDSLiveWindow OpenIdsWindow(int cameraId, string cameraName, string serialNumber, IMessageReporter messageReporter)
        {
            IDSLiveWindow window;
            try
            {
                window = new IDSLiveWindow(cameraId, cameraName, serialNumber, CreatePlugins(messageReporter), messageReporter);
            }
            catch (Exception ex)
            {
                messageReporter.ReportMessage("Unable to open the camera " + serialNumber + ": " + ex.Message, ex.ToString(), MessageTypeHint.Error);
                return null;
            }

            idsLiveWindows.Add(window);
            window.OnCloseAndReopenLiveWindowRequested += oldWindow =>
            {
                // The camera is free again only once the old window has closed.
                isReopeningIdsWindow = true;
                oldWindow.Close();
                isReopeningIdsWindow = false;
                OpenIdsWindow(cameraId, cameraName, serialNumber, messageReporter)?.Show();
            };
            window.FormClosed += (sender, args) =>
            {
                idsLiveWindows.Remove(window);
                if (idsLiveWindows.Count == 0 && !isReopeningIdsWindow)
                {
                    idsWindowsKeeper?.Close();
                }
            };
            return window;
        }

        /// <summary>
        /// A window that never shows: it keeps the start's window list from running empty while a
        /// uc480 window is closed and reopened, and closes with the last uc480 window.
        /// </summary>
        private sealed class IdsWindowsKeeper : Form
        {
            public IdsWindowsKeeper()
            {
                ShowInTaskbar = false;
                // Closing a window without a handle would skip FormClosed, which the start waits for.
                CreateHandle();
            }

            protected override void SetVisibleCore(bool value)
            {
                base.SetVisibleCore(false);
            }
        }
    }
}
