using System;
using System.Collections.Generic;
using System.IO;
using System.Windows.Forms;
using Thorlabs.TELDEVIA.CoreInterfaces;

namespace Thorlabs.TELDEVIA.SolneNo
{
    public static partial class Program
    {
        /// <summary>
        /// Opens each image file of the command line: `file.tif`/`file.tiff` in the TIFF viewer, any
        /// other image in the uc480 image viewer, and `--ids file` (TIFF included) in the uc480
        /// viewer. A file that fails to load is reported and opens no window.
        /// </summary>
        public static List<Form> OpenImageViewers(string[] args, IMessageReporter messageReporter)
        {
            var viewers = new List<Form>();
            for (int i = 0; i < args.Length; i++)
            {
                bool isIds = args[i] == "--ids" && i + 1 < args.Length;
                string file = isIds ? args[++i] : args[i];
                if (file.StartsWith("-"))
                {
                    continue;
                }

                try
                {
                    string extension = Path.GetExtension(file).ToLowerInvariant();
                    viewers.Add(!isIds && (extension == ".tif" || extension == ".tiff")
                        ? (Form)new TELDEVIATiffLoader(file, messageReporter)
                        : new IDSImageLoader(file, messageReporter));
                }
                catch (Exception exception)
                {
                    messageReporter.ReportMessage("Unable to open image file '" + file + "'.", exception.ToString(), MessageTypeHint.Error);
                }
            }
            return viewers;
        }
    }
}
