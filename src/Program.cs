using System;
using System.Collections.Generic;
using System.Reflection;
using System.Windows.Forms;
using System.Windows.Threading;
using Thorlabs.TELDEVIA.CoreInterfaces;

namespace Thorlabs.TELDEVIA.SolneNo
{
    /// <summary>
    /// The start: shows the splash screen while it opens the program's windows, then runs until
    /// the last window closes.
    /// </summary>
    public static partial class Program
    {
        [STAThread]
        public static void Main(string[] args)
        {
            Application.EnableVisualStyles();
            Application.SetCompatibleTextRenderingDefault(false);

            IMessageReporter messageReporter = new MessageReporter();
            ThorCamSplashScreen splashScreen = ShowSplashScreen();

            // DispatcherTimers of the settings dialog and the live window tick only while the WPF
            // dispatcher is pumped.
            var dispatcherPump = new Timer { Interval = 20 };
            dispatcherPump.Tick += (sender, e) => PumpDispatcher();
            dispatcherPump.Start();

            var context = new ProgramContext();
            foreach (Form window in OpenWindows(args, messageReporter))
            {
                context.Add(window);
            }

            if (context.OpenWindowCount == 0)
            {
                // No other window: the splash screen is the program's only window.
                context.Add(splashScreen);
            }
            else
            {
                splashScreen.Close();
            }

            Application.Run(context);
            dispatcherPump.Stop();
        }

        public static string Version => Assembly.GetExecutingAssembly().GetName().Version.ToString(3);

        public static ThorCamSplashScreen ShowSplashScreen()
        {
            var splashScreen = new ThorCamSplashScreen(Version);
            splashScreen.Show();
            Application.DoEvents();
            return splashScreen;
        }

        /// <summary>
        /// Opens the windows the command line and the connected cameras ask for.
        /// </summary>
        public static List<Form> OpenWindows(string[] args, IMessageReporter messageReporter)
        {
            var windows = new List<Form>();
            // Each part of the program adds its windows here (see the Program.*.cs files).
            windows.AddRange(OpenImageViewers(args, messageReporter));
            if (args.Length == 0)
            {
                // Image files on the command line open viewers only; without them the cameras open.
                windows.AddRange(OpenTeldeviaLiveWindows(messageReporter));
            }
            windows.AddRange(OpenIdsWindows(args, messageReporter));
            return windows;
        }

        public static void PumpDispatcher()
        {
            var frame = new DispatcherFrame();
            Dispatcher.CurrentDispatcher.BeginInvoke(DispatcherPriority.Background, new Action(() => frame.Continue = false));
            Dispatcher.PushFrame(frame);
        }

        /// <summary>
        /// Keeps the message loop running while any of its windows is open.
        /// </summary>
        public class ProgramContext : ApplicationContext
        {
            private readonly List<Form> openWindows = new List<Form>();

            public int OpenWindowCount => openWindows.Count;

            public void Add(Form window)
            {
                openWindows.Add(window);
                window.FormClosed += (sender, e) =>
                {
                    openWindows.Remove(window);
                    if (openWindows.Count == 0)
                    {
                        ExitThread();
                    }
                };
                if (!window.Visible)
                {
                    window.Show();
                }
            }
        }
    }
}
