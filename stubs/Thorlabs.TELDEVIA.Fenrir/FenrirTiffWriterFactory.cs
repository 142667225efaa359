// Replaces FenrirTiffWriterFactory of the camera maker's Thorlabs.TELDEVIA.Fenrir library: the
// TIFF writer of the live window, handed on to the LibTiffUtilities writer.
using Thorlabs.TELDEVIA.CoreInterfaces;
using Thorlabs.TELDEVIA.LibTiffUtilities;

namespace Thorlabs.TELDEVIA.Fenrir
{
    public static class FenrirTiffWriterFactory
    {
        public static IImageWriter CreateTiffFileWriter() => TiffWriterFactory.CreateTiffFileWriter();
    }
}
