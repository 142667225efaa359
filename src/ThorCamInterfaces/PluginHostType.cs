// The kind of window that hosts plugins.
namespace Thorlabs.TELDEVIA.ThorCamInterfaces
{
    public enum PluginHostType
    {
        LiveWindow = 0,
        LiveViewer = LiveWindow,
        ImageLoader = 1,
        TELDEVIA_IMAGE_LOADER = ImageLoader,
        PHT_StandAlonePluginHost = ImageLoader
    }
}
