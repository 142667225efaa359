// Replaces AviWriter of the SharpAvi library: writes an AVI (RIFF) file with one video stream of
// encoded frames: hdrl (avih, strl with strh and strf), movi with 00dc chunks and idx1. Each frame is
// flushed to the file as it is written; the header sizes and counts are filled in on Close.
using System;
using System.Collections.Generic;
using System.IO;
using System.Text;
using SharpAvi.Codecs;

namespace SharpAvi.Output
{
    public sealed class AviWriter
    {
        private const int AvihData = 32, StrhData = 108, MoviFourCC = 220, MoviData = 224;
        private readonly FileStream file;
        private readonly BinaryWriter writer;
        private readonly List<int[]> index = new List<int[]>();
        private EncodingVideoStream stream;
        private int largestFrame;
        private bool closed;

        public AviWriter(string fileName)
        {
            file = new FileStream(fileName, FileMode.Create, FileAccess.ReadWrite, FileShare.Read);
            writer = new BinaryWriter(file, Encoding.ASCII);
        }

        public decimal FramesPerSecond { get; set; } = 1;

        /// <summary>Whether Close writes the idx1 index.</summary>
        public bool EmitIndex1 { get; set; }

        /// <summary>Adds the video stream whose frames are encoded by the encoder; this writer has one video stream.</summary>
        public IAviVideoStream AddEncodingVideoStream(IVideoEncoder encoder, bool ownsEncoder = true, int width = 1, int height = 1)
        {
            lock (writer)
            {
                // This stub accepts one video stream and throws on a second; SharpAvi's AviWriter
                // can hold several video streams and audio streams too.
                if (stream != null)
                {
                    throw new InvalidOperationException("The AVI file already has its video stream.");
                }
                stream = new EncodingVideoStream(this, encoder, ownsEncoder, width, height);
                WriteHeaders();
                return stream;
            }
        }

        /// <summary>
        /// Sizes here are patched as 32-bit values into a single RIFF list, whereas SharpAvi's
        /// writer goes on in further RIFF AVIX lists with OpenDML indexes once a file grows large.
        /// </summary>
        public void Close()
        {
            lock (writer)
            {
                if (closed)
                {
                    return;
                }
                closed = true;
                if (stream != null)
                {
                    int moviEnd = (int)file.Length;
                    if (EmitIndex1)
                    {
                        Chunk("idx1", index.Count * 16);
                        foreach (int[] entry in index)
                        {
                            writer.Write(new FourCC("00dc").Value);
                            writer.Write(entry[2]);
                            writer.Write(entry[0] - MoviFourCC);
                            writer.Write(entry[1]);
                        }
                    }
                    int seconds = (int)Math.Max(1, Math.Ceiling(index.Count / FramesPerSecond));
                    Patch(4, (int)file.Length - 8);
                    Patch(MoviFourCC - 4, moviEnd - MoviFourCC);
                    Patch(AvihData + 4, (int)Math.Min(int.MaxValue, (moviEnd - MoviData) / (long)seconds));
                    Patch(AvihData + 16, index.Count);
                    Patch(AvihData + 28, largestFrame);
                    Patch(StrhData + 32, index.Count);
                    Patch(StrhData + 36, largestFrame);
                    (stream.OwnedEncoder as IDisposable)?.Dispose();
                }
                writer.Close();
            }
        }

        private void WriteHeaders()
        {
            int w = stream.Width, h = stream.Height;
            writer.Write(Encoding.ASCII.GetBytes("RIFF"));
            writer.Write(0);
            writer.Write(Encoding.ASCII.GetBytes("AVI "));
            List("hdrl", 192);
            Chunk("avih", 56);
            writer.Write((int)Math.Round(1000000m / FramesPerSecond));
            writer.Write(0);
            writer.Write(0);
            writer.Write(EmitIndex1 ? 0x110 : 0x100);
            writer.Write(0);
            writer.Write(0);
            writer.Write(1);
            writer.Write(0);
            writer.Write(w);
            writer.Write(h);
            writer.Write(new byte[16]);
            List("strl", 116);
            Chunk("strh", 56);
            writer.Write(new FourCC("vids").Value);
            writer.Write(stream.Encoder.Codec.Value);
            writer.Write(0);
            writer.Write(0);
            writer.Write(0);
            writer.Write(1000);
            writer.Write((int)Math.Round(FramesPerSecond * 1000));
            writer.Write(0);
            writer.Write(0);
            writer.Write(0);
            writer.Write(-1);
            writer.Write(0);
            writer.Write((short)0);
            writer.Write((short)0);
            writer.Write((short)w);
            writer.Write((short)h);
            Chunk("strf", 40);
            writer.Write(40);
            writer.Write(w);
            writer.Write(h);
            writer.Write((short)1);
            writer.Write((short)stream.Encoder.BitsPerPixel);
            writer.Write(stream.Encoder.Codec.Value);
            writer.Write(w * h * stream.Encoder.BitsPerPixel / 8);
            writer.Write(new byte[16]);
            List("movi", 4);
            writer.Flush();
        }

        internal void WriteFrame(byte[] data, bool isKeyFrame)
        {
            lock (writer)
            {
                if (closed)
                {
                    throw new ObjectDisposedException(nameof(AviWriter));
                }
                file.Seek(0, SeekOrigin.End);
                index.Add(new[] { (int)file.Position, data.Length, isKeyFrame ? 0x10 : 0 });
                Chunk("00dc", data.Length);
                writer.Write(data);
                if (data.Length % 2 == 1)
                {
                    writer.Write((byte)0);
                }
                largestFrame = Math.Max(largestFrame, data.Length);
                writer.Flush();
                file.Flush();
            }
        }

        private void List(string type, int size)
        {
            Chunk("LIST", size);
            writer.Write(Encoding.ASCII.GetBytes(type));
        }

        private void Chunk(string id, int size)
        {
            writer.Write(Encoding.ASCII.GetBytes(id));
            writer.Write(size);
        }

        private void Patch(int position, int value)
        {
            file.Seek(position, SeekOrigin.Begin);
            writer.Write(value);
            writer.Flush();
        }

        private sealed class EncodingVideoStream : IAviVideoStream
        {
            private readonly AviWriter owner;

            public EncodingVideoStream(AviWriter owner, IVideoEncoder encoder, bool ownsEncoder, int width, int height)
            {
                this.owner = owner;
                Encoder = encoder;
                OwnedEncoder = ownsEncoder ? encoder : null;
                Width = width;
                Height = height;
            }

            public IVideoEncoder Encoder { get; }

            public IVideoEncoder OwnedEncoder { get; }

            public int Width { get; }

            public int Height { get; }

            public void WriteFrame(bool isKeyFrame, byte[] frameData, int startIndex, int count)
            {
                byte[] encoded = Encoder.EncodeFrame(frameData, startIndex, out bool encodedKey);
                owner.WriteFrame(encoded, isKeyFrame && encodedKey);
            }
        }
    }
}
