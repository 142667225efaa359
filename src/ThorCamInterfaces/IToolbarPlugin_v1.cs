using System.Drawing;

// A plugin that gets its own toolbar button.
namespace Thorlabs.TELDEVIA.ThorCamInterfaces
{
    public interface IToolbarPlugin_v1 : IThorCamPlugin_v1
    {
        Image GetToolBarIcon();
    }
}
