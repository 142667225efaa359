// A plugin and the parameters given for it at start (null when none).
namespace Thorlabs.TELDEVIA.ThorCamInterfaces
{
    public class PluginWithParameters
    {
        public IThorCamPlugin_v1 plugin;
        public string pluginParameters;

        public PluginWithParameters(IThorCamPlugin_v1 plugin, string pluginParameters = null)
        {
            this.plugin = plugin;
            this.pluginParameters = pluginParameters;
        }
    }
}
