// Replaces IVideoEncoder of the SharpAvi library: turns one uncompressed frame into one encoded frame.
namespace SharpAvi.Codecs
{
    public interface IVideoEncoder
    {
        /// <summary>The codec written to the stream headers.</summary>
        FourCC Codec { get; }

        /// <summary>Bits per pixel of the decoded image, written to the stream format.</summary>
        int BitsPerPixel { get; }

        /// <summary>Encodes a 32-bit BGRA top-down frame.</summary>
        byte[] EncodeFrame(byte[] source, int startIndex, out bool isKeyFrame);
    }
}
