// Replaces TiffWriterFactory and its writer of the camera maker's
// Thorlabs.TELDEVIA.LibTiffUtilities library: single and multi-page TIFF files, 8 or 16 bits a
// sample, mono or RGB, uncompressed or LZW, with the private acquisition tags, on LibTiff.NET.
using System;
using System.Collections.Generic;
using BitMiracle.LibTiff.Classic;
using Thorlabs.TELDEVIA.CoreInterfaces;

namespace Thorlabs.TELDEVIA.LibTiffUtilities
{
    public static class TiffWriterFactory
    {
        public static IImageWriter CreateTiffFileWriter() => new TiffImageWriter();
    }

    /// <summary>
    /// Writes ImageWriteConfiguration pages. Channel counts above 1 are written as RGB, 1 as
    /// grey; BitsPerChannel up to 8 gives 8-bit samples, more gives 16-bit samples.
    /// </summary>
    public class TiffImageWriter : IImageWriter
    {
        private readonly object writeLock = new object();
        private Tiff multiPageTiff;
        private string multiPagePath;

        public bool AddWrite(ImageWriteConfiguration configuration, IMessageReporter messageReporter)
        {
            lock (writeLock)
            {
                try
                {
                    if (multiPageTiff == null || multiPagePath != configuration.ImageWritePath)
                    {
                        CloseMultiPage();
                        multiPageTiff = OpenForWriting(configuration.ImageWritePath);
                        multiPagePath = configuration.ImageWritePath;
                    }
                    WritePage(multiPageTiff, configuration);
                    multiPageTiff.Flush();
                    return true;
                }
                catch (Exception e)
                {
                    messageReporter?.ReportMessage("Could not add a page to the tiff file '" + configuration.ImageWritePath + "': " + e.Message,
                        e.ToString(), MessageTypeHint.Error);
                    return false;
                }
            }
        }

        public void StopWrite(IMessageReporter messageReporter)
        {
            lock (writeLock)
            {
                try
                {
                    CloseMultiPage();
                }
                catch (Exception e)
                {
                    messageReporter?.ReportMessage("Could not finish the tiff file '" + multiPagePath + "': " + e.Message, e.ToString(), MessageTypeHint.Error);
                }
            }
        }

        public void WriteSingleImage(ImageWriteConfiguration configuration, IMessageReporter messageReporter)
        {
            using (var tiff = OpenForWriting(configuration.ImageWritePath))
            {
                WritePage(tiff, configuration);
            }
        }

        private void CloseMultiPage()
        {
            var tiff = multiPageTiff;
            multiPageTiff = null;
            tiff?.Dispose();
        }

        private static Tiff OpenForWriting(string path)
        {
            PrivateTiffTags.Register();
            return Tiff.Open(path, "w") ?? throw new InvalidOperationException("Could not create the tiff file '" + path + "'.");
        }

        /// <summary>
        /// Writes one page (directory) with its tags and pixels.
        /// </summary>
        internal static void WritePage(Tiff tiff, ImageWriteConfiguration c)
        {
            int channels = c.ChannelCount > 1 ? 3 : 1;
            int bits = c.BitsPerChannel > 8 ? 16 : 8;
            int width = c.Width, height = c.Height;
            // One channel from RawMultiChannelData alone takes the first sample of each R, G, B pixel.
            int step = channels == 1 && c.RawSingleChannelData1D == null && c.RawSingleChannelData2D == null ? 3 : 1;
            ushort[] samples = channels == 3 || step == 3 ? c.RawMultiChannelData : c.RawSingleChannelData1D;
            ushort[,] samples2D = samples == null ? c.RawSingleChannelData2D : null;
            if (samples == null && samples2D == null)
            {
                throw new ArgumentException("The image write configuration holds no pixel data.");
            }

            tiff.SetField(TiffTag.IMAGEWIDTH, width);
            tiff.SetField(TiffTag.IMAGELENGTH, height);
            tiff.SetField(TiffTag.SAMPLESPERPIXEL, channels);
            tiff.SetField(TiffTag.BITSPERSAMPLE, bits);
            tiff.SetField(TiffTag.PHOTOMETRIC, channels == 3 ? Photometric.RGB : Photometric.MINISBLACK);
            tiff.SetField(TiffTag.PLANARCONFIG, PlanarConfig.CONTIG);
            tiff.SetField(TiffTag.ORIENTATION, Orientation.TOPLEFT);
            tiff.SetField(TiffTag.COMPRESSION, c.Compression == IMAGE_COMPRESSION_ALG.LZW ? Compression.LZW : Compression.NONE);
            if (c.Compression == IMAGE_COMPRESSION_ALG.LZW)
            {
                tiff.SetField(TiffTag.PREDICTOR, Predictor.HORIZONTAL);
            }
            tiff.SetField(TiffTag.ROWSPERSTRIP, tiff.DefaultStripSize(0));
            tiff.SetField(TiffTag.SUBFILETYPE, FileType.PAGE);
            foreach (KeyValuePair<int, object> meta in c.Meta)
            {
                if (meta.Value is string text)
                {
                    tiff.SetField((TiffTag)meta.Key, text);
                }
                else
                {
                    tiff.SetField((TiffTag)meta.Key, unchecked((int)Convert.ToInt64(meta.Value)));
                }
            }

            int rowSamples = width * channels;
            var line = new byte[rowSamples * bits / 8];
            for (int y = 0; y < height; y++)
            {
                for (int i = 0; i < rowSamples; i++)
                {
                    ushort v = samples != null ? samples[(y * rowSamples + i) * step] : samples2D[y, i];
                    if (bits == 16)
                    {
                        line[2 * i] = (byte)v;
                        line[2 * i + 1] = (byte)(v >> 8);
                    }
                    else
                    {
                        line[i] = v > 255 ? (byte)255 : (byte)v;
                    }
                }
                if (!tiff.WriteScanline(line, y))
                {
                    throw new InvalidOperationException("Could not write row " + y + " of the tiff image.");
                }
            }
            tiff.WriteDirectory();
        }
    }
}
