// Replaces Frame and DiagnosticsMessageEventArgs of the camera maker's
// Thorlabs.TELDEVIA.TLCameraInterfaces library: one image delivered by a camera, and a diagnostics
// message raised by it.
using System;
using Thorlabs.TELDEVIA.ImageDataInterfaces;

namespace Thorlabs.TELDEVIA.TLCameraInterfaces
{
    public class Frame
    {
        public Frame(IImageData imageData, uint frameNumber, ulong? timeStampRelative_ns_OrNull)
        {
            ImageData = imageData;
            FrameNumber = frameNumber;
            TimeStampRelative_ns_OrNull = timeStampRelative_ns_OrNull;
        }

        public IImageData ImageData { get; }

        public uint FrameNumber { get; }

        public ulong? TimeStampRelative_ns_OrNull { get; }
    }

    public class DiagnosticsMessageEventArgs : EventArgs
    {
        public DiagnosticsMessageEventArgs(string message)
        {
            Message = message;
        }

        public string Message { get; }
    }
}
