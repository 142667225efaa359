// Replaces IAviVideoStream of the SharpAvi library: a video stream of an AVI file.
namespace SharpAvi.Output
{
    public interface IAviVideoStream
    {
        int Width { get; }

        int Height { get; }

        /// <summary>Writes one frame; an encoding stream takes a 32-bit BGRA top-down frame.</summary>
        void WriteFrame(bool isKeyFrame, byte[] frameData, int startIndex, int count);
    }
}
