// A live camera window, as seen by plugins and tool windows.
namespace Thorlabs.TELDEVIA.ThorCamInterfaces
{
    public interface ILiveWindow
    {
        int IDSIndexOrNegativeOne { get; }

        string CameraName { get; }

        string CameraSerialNumber { get; }
    }
}
