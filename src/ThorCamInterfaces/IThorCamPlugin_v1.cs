using System.Drawing;
using System.Windows.Forms;

// A plugin that a host lists and starts: it is initialized with its host and the host's colour.
namespace Thorlabs.TELDEVIA.ThorCamInterfaces
{
    public interface IThorCamPlugin_v1
    {
        bool HasGUI { get; }

        void Initialize(IPluginHost_v1 host, Color windowColor, string parameters = null);

        string PluginName();

        Form CreateGUI();
    }
}
