using Thorlabs.TELDEVIA.TLCameraInterfaces;

// A plugin that controls the host's camera; Initialize returns false when it cannot.
namespace Thorlabs.TELDEVIA.ThorCamInterfaces
{
    public interface ICamera_TELDEVIA_v1 : IThorCamPlugin_v1
    {
        bool Initialize(ITLCamera camera);
    }
}
