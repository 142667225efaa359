// A window that hosts plugins: plugins address it through PluginEvents.
namespace Thorlabs.TELDEVIA.ThorCamInterfaces
{
    public interface IPluginHost_v1
    {
        string HostName();

        PluginHostType HostType();
    }
}
