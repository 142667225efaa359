// Replaces SingleThreadedVideoEncoderWrapper of the SharpAvi library: creates an encoder on a thread
// of its own and runs every call to it there.
using System;
using System.Collections.Concurrent;
using System.Threading;

namespace SharpAvi.Codecs
{
    public sealed class SingleThreadedVideoEncoderWrapper : IVideoEncoder, IDisposable
    {
        private readonly BlockingCollection<Action> work = new BlockingCollection<Action>();
        private readonly Thread thread;
        private readonly IVideoEncoder encoder;

        public SingleThreadedVideoEncoderWrapper(Func<IVideoEncoder> encoderFactory)
        {
            thread = new Thread(() =>
            {
                foreach (Action action in work.GetConsumingEnumerable())
                {
                    action();
                }
            }) { IsBackground = true, Name = "Video encoder" };
            thread.Start();
            encoder = Invoke(encoderFactory);
        }

        public FourCC Codec => Invoke(() => encoder.Codec);

        public int BitsPerPixel => Invoke(() => encoder.BitsPerPixel);

        public byte[] EncodeFrame(byte[] source, int startIndex, out bool isKeyFrame)
        {
            bool key = false;
            byte[] result = Invoke(() => encoder.EncodeFrame(source, startIndex, out key));
            isKeyFrame = key;
            return result;
        }

        public void Dispose()
        {
            if (!work.IsAddingCompleted)
            {
                Invoke(() =>
                {
                    (encoder as IDisposable)?.Dispose();
                    return 0;
                });
                work.CompleteAdding();
                thread.Join();
            }
        }

        private T Invoke<T>(Func<T> function)
        {
            T result = default(T);
            Exception error = null;
            using (var done = new ManualResetEventSlim())
            {
                work.Add(() =>
                {
                    try
                    {
                        result = function();
                    }
                    catch (Exception e)
                    {
                        error = e;
                    }
                    done.Set();
                });
                done.Wait();
            }
            if (error != null)
            {
                throw error;
            }
            return result;
        }
    }
}
