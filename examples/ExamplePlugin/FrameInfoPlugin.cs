using System.Drawing;
using System.Windows.Forms;
using Thorlabs.TELDEVIA.ThorCamInterfaces;

namespace SolneNo.Examples
{
    /// <summary>
    /// An example plugin: a window that follows its host's frames and asks the host for a
    /// snapshot, live video and an overlay.
    /// </summary>
    public class FrameInfoPlugin : IThorCamPlugin_v1
    {
        private IPluginHost_v1 host;

        public bool HasGUI => true;

        public void Initialize(IPluginHost_v1 host, Color windowColor, string parameters = null)
        {
            this.host = host;
        }

        public string PluginName()
        {
            return "Frame info";
        }

        public Form CreateGUI()
        {
            return new FrameInfoForm(host);
        }
    }
}
