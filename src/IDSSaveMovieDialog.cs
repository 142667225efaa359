/*
 * Records the camera stream of a host live window, either as a Motion JPEG AVI written through
 * SharpAvi or as a TIFF series through a TIFF writer, and shows the frame count, file size and
 * dropped-frame percentage while it runs. The record button picks the format from the extension of
 * the path the host returns, opens the matching writer and then sets RecordingStatus. Callers pass
 * each frame to AddAVISeriesImageForSave or AddTifSeriesImageForSave, which check free disk space
 * and the frame and size limits and call StopRecording when a limit is reached. Both add methods
 * feed UpdateNumberOfFrames, which keeps ring buffers of cumulative saved and dropped counts to
 * give a percentage over recent updates. One lock object guards the camera status calls, the AVI
 * stream and the shared write configuration, and the limit and quality values go back to the host
 * through events.
 */
using SharpAvi.Codecs;
using SharpAvi.Output;
using System;
using System.IO;
using System.Windows.Forms;
using thorlabs_teldevia_core_cli;
using Thorlabs.TELDEVIA.Core;
using Thorlabs.TELDEVIA.CoreInterfaces;
using Thorlabs.TELDEVIA.LibTiffUtilities;
using Thorlabs.TELDEVIA.ThorCamCore;

namespace Thorlabs.TELDEVIA.SolneNo
{
    /// <summary>
    /// Class for the dialog to record a movie of a uc480 camera with IDS uEye API SDK.
    /// </summary>
    public partial class IDSSaveMovieDialog : Form
    {
        /// <summary>
        /// Private mirror of the external compression enum. Values cross between the two by numeric
        /// cast, both here and in AddTifSeriesImageForSave, so these conversions depend on NONE,
        /// LZW and JPEG keeping the values 0, 1 and 2.
        /// </summary>
        private enum IMAGE_COMPRESSION_ALGORITHM
        {
            NONE = 0,
            LZW,
            JPEG
        }

        // public method and properties
        public IDSSaveMovieDialog(uc480.Camera Cam, IDSLiveWindow Host, string savePathPreview, uint maxFrameCount, decimal maxMegabytes, uint imageQualityPercentage, IMessageReporter messageReporter)
        {
            // Must run first, because InitializeSupport writes to the spin boxes and the path
            // preview box that it creates.
            InitializeComponent();
            // Assigned before InitializeSupport, which reports sensor-info errors through it.
            MessageReporter = messageReporter;
            m_tiffImageWriter = TiffWriterFactory.CreateTiffFileWriter();
            // WinForms throws if a passed value lies outside a spin box's Minimum or Maximum. For
            // example, a maxFrameCount of 0 is below the frames minimum of 1, so the constructor
            // fails.
            InitializeSupport(Cam, Host, savePathPreview, maxFrameCount, maxMegabytes, imageQualityPercentage);
        }

        /// <summary>
        /// Set by the Exit button and by FormClosing. Nothing in this class sets it back to false.
        /// </summary>
        public bool ClosedStatus { get; private set; }

        public IMessageReporter MessageReporter { get; }

        /// <summary>
        /// Becomes true only at the end of a successful start in btnRecordMovie_Click.
        /// StopRecording clears it.
        /// </summary>
        public bool RecordingStatus { get; private set; }

        /// <summary>
        /// Set when recording starts: MULTIPAGE_TIFF for .tif paths and AVI for .avi paths. It
        /// keeps its value after recording stops.
        /// </summary>
        public VideoType VIDTYPE { get; private set; }

        /// <summary>
        /// Adds an image to an AVI being recorded.
        /// </summary>
        /// <returns>
        /// True if the frame is added successfully.
        /// False indicates that there was a problem, but that it is possible that subsequent frames
        /// may be added successfully.
        /// </returns>
        public bool AddAVISeriesImageForSave(byte[] imageData)
        {
            // Any exception in the body is reported and returns false without stopping the
            // recording. Only the explicit stop branches end it.
            try
            {
                // Free space is checked before every frame. A null path has a null root and takes
                // the else branch, which stops recording.
                if (Path.GetPathRoot(recordingSavePath) is string driveLetter)
                {
                    DriveInfo recordingDrive = new DriveInfo(driveLetter);
                    // This is the free fraction of the drive. For example, 40 GB free of 1000 GB
                    // gives 0.04, which is below the 0.05 threshold and stops the recording.
                    float diskFreePercent = recordingDrive.AvailableFreeSpace / (float)recordingDrive.TotalSize;
                    if (diskFreePercent < .05)
                    {
                        StopRecording();
                        MessageReporter.ReportMessage("Video saving has been stopped because you are running short on disk space (5%).", "Low Disk Space!!", MessageTypeHint.UserInformation);
                        return false;
                    }
                }
                else
                {
                    StopRecording();
                    MessageReporter.ReportMessage($"Video saving has been stopped due to an invalid path '{recordingSavePath}'.", null, MessageTypeHint.UserInformation);
                    return false;
                }

                // The shared lock keeps this write from overlapping the other sections that hold
                // obj.
                lock (obj)
                {
                    // Every frame is written as a key frame.
                    mPegStream.WriteFrame(true, imageData, 0, imageData.Length);
                }

                frameCount++;
                // The size is read back from the file on disk after each write. The TIFF path
                // estimates it from the image geometry instead.
                FileInfo fi = new FileInfo(recordingSavePath);
                float fileSizeMB = fi.Length / (1024.0f * 1024.0f);
                bool recordingContinues = true;

                lblFramesSaved.Text = frameCount.ToString();
                // frameCount also serves as the cumulative saved total for the dropped-frame
                // window.
                UpdateNumberOfFrames((ulong)frameCount);
                lblFramesReceived.Text = frameCount.ToString();
                lblCurrentSize.Text = fileSizeMB.ToString("F1");

                // At most one stop happens per frame, checked in this order: frame limit, then the
                // 4096 MB cap, then the user's size limit. For example, with Max. Frames ticked at
                // 100, the 100th frame stops recording and returns false.
                if (cbMaxFrames.Checked && frameCount >= (int)nudMaxFrames.Value)
                {
                    StopRecording();
                    MessageReporter.ReportMessage("AVI recording was stopped because the specified max frames limit was reached.", null, MessageTypeHint.UserInformation);
                    recordingContinues = false;
                }
                else if (fileSizeMB >= 4096 && RecordingStatus)
                {
                    // The 4096 MB cap applies even when the size checkbox is unticked. It also
                    // requires RecordingStatus, so it cannot fire again once recording has been
                    // stopped.
                    StopRecording();
                    MessageReporter.ReportMessage("AVI recording was stopped because the 4Gb file size limit was reached.", null, MessageTypeHint.UserInformation);
                    recordingContinues = false;
                }
                else
                {
                    // For AVI paths HandleSavePathPreviewChangedEvent caps this spin box at 4095,
                    // so a user limit always triggers below the hard cap.
                    if (cbMaxFileSize.Checked && fileSizeMB >= (float)nudMaxMegabytes.Value)
                    {
                        StopRecording();
                        MessageReporter.ReportMessage("AVI recording was stopped because the specified max file size limit was reached.", null, MessageTypeHint.UserInformation);
                        recordingContinues = false;
                    }
                }
                return recordingContinues;
            }
            catch (Exception ex)
            {
                MessageReporter.ReportMessage("Unable to add frame to AVI recording", ex.Message, MessageTypeHint.UserInformation);
                return false;
            }
        }

        /// <param name="imageData">With a mono sensor and capture configuration, you must provide a single element array. With a color sensor, you need to provide three channels. Interleaved is false.</param>
        /// <returns>
        /// True if the frame is added successfully.
        /// False indicates that there was a problem, but that it is possible that subsequent frames
        /// may be added successfully.
        /// </returns>
        public bool AddTifSeriesImageForSave(ushort[] imageData, int width, int height, short channelCount, short bitsPerChannel, short relevantBits)
        {
            // As in the AVI method, exceptions are reported and return false, and recording goes
            // on unless a stop branch runs.
            try
            {
                bool recordingContinues;
                if (Path.GetPathRoot(recordingSavePath) is string driveLetter)
                {
                    DriveInfo recordingDrive = new DriveInfo(driveLetter);
                    float diskFreePercent = recordingDrive.AvailableFreeSpace / (float)recordingDrive.TotalSize;
                    if (diskFreePercent < .05)
                    {
                        StopRecording();
                        MessageReporter.ReportMessage("Video saving has been stopped because you are running short on disk space (5%).", null, MessageTypeHint.UserInformation);
                        return false;
                    }
                }
                else
                {
                    StopRecording();
                    MessageReporter.ReportMessage($"Video saving has been stopped due to an invalid path '{recordingSavePath}'.", null, MessageTypeHint.UserInformation);
                    return false;
                }

                if (recordingSavePath == null)
                {
                    return false;
                }

                // Monochrome cameras always use one channel, whatever channelCount says.
                // colorCamera is decided once, in InitializeSupport.
                short currentChannelCount = colorCamera ? channelCount : (short)1;
                IMAGE_COMPRESSION_ALG currentCompression = (IMAGE_COMPRESSION_ALG)m_imageCompressionAlg;

                lock (obj)
                {
                    // The configuration is reused across frames and rebuilt only when width,
                    // height, depth, channel count or compression change. For example, a width
                    // change from 1280 to 640 creates a new one, which also drops the buffers kept
                    // on the old one.
                    bool needNewImageWriteConfiguration = iwc == null || width != iwc.Width || height != iwc.Height || bitsPerChannel != iwc.BitsPerChannel || currentChannelCount != iwc.ChannelCount || currentCompression != iwc.Compression;
                    if ((null == iwc) || needNewImageWriteConfiguration)
                    {
                        iwc = new ImageWriteConfiguration
                        {
                            Width = width,
                            Height = height,
                            BitsPerChannel = bitsPerChannel,
                            ChannelCount = colorCamera ? channelCount : (short)1,
                            Compression = (IMAGE_COMPRESSION_ALG)m_imageCompressionAlg
                        };
                    }

                    // The write path is set again on every frame, because
                    // HandleSavePathPreviewChangedEvent can change recordingSavePath between
                    // frames.
                    iwc.ImageWritePath = recordingSavePath;
                }

                lock (obj)
                {
                    // The relevant bit count is stored as metadata, capped at bitsPerChannel. For
                    // example, relevantBits 12 with bitsPerChannel 8 stores 8.
                    iwc.AddLongMeta(32768, (long)(relevantBits <= bitsPerChannel ? relevantBits : bitsPerChannel));
                }

                unsafe
                {
                    // Pins imageData so the loops below can read it through a pointer. An empty
                    // array makes the index access throw, and the catch reports it.
                    fixed (ushort* imageDataPointer = &imageData[0])
                    {
                        // InitializeSupport leaves colorMode as either RGB8Packed or Mono12, so
                        // these are the only two cases this switch needs.
                        switch (colorMode)
                        {
                            case uc480.Defines.ColorMode.RGB8Packed:
                                {
                                    // Each source row holds three samples per pixel, so it is
                                    // width × 3 samples long.
                                    int rawStride = (int)(iwc.Width * 3);
                                    if (iwc.ChannelCount == 3)
                                    {
                                        lock (obj)
                                        {
                                            // With three channels the incoming array reference is
                                            // handed over whole, not unpacked.
                                            iwc.RawMultiChannelData = imageData;
                                        }
                                    }
                                    else
                                    {
                                        lock (obj)
                                        {
                                            // The 2D buffer is reallocated only when its element
                                            // count differs from Height × Width, so frames of the
                                            // same size reuse it.
                                            if ((null == iwc.RawSingleChannelData2D) ||
                                                (iwc.RawSingleChannelData2D.Length != (iwc.Height * iwc.Width)))
                                            {
                                                iwc.RawSingleChannelData2D = new ushort[iwc.Height, iwc.Width];
                                            }

                                            // Takes the first of the three samples for each pixel.
                                            // For example, with width 4, row 1 starts at index 12
                                            // and reads indexes 12, 15, 18 and 21.
                                            for (int r = 0; r < iwc.Height; r++)
                                            {
                                                int startIndex = r * rawStride;
                                                for (int c = 0, cWork = 0; c < iwc.Width; ++c, cWork += 3)
                                                {
                                                    iwc.RawSingleChannelData2D[r, c] = *(imageDataPointer + startIndex + cWork);
                                                }
                                            }
                                        }
                                    }
                                }
                                break;

                            case uc480.Defines.ColorMode.Mono12:
                                // Above 8 bits per channel the samples are copied unchanged.
                                // Otherwise each one is mapped through an intensity lookup table.
                                if (bitsPerChannel > 8)
                                {
                                    lock (obj)
                                    {
                                        iwc.ChannelCount = 1;
                                        // A new 1D buffer is allocated for every frame here,
                                        // unlike the reused 2D buffer in the RGB branch.
                                        iwc.RawSingleChannelData1D = new ushort[iwc.Height * iwc.Width];
                                    }
                                    // BlockCopy counts bytes, hence the length times
                                    // sizeof(ushort). imageData must not hold more than Height ×
                                    // Width samples, or the copy throws.
                                    System.Buffer.BlockCopy(imageData, 0, iwc.RawSingleChannelData1D, 0, imageData.Length * sizeof(ushort));
                                }
                                else
                                {
                                    lock (obj)
                                    {
                                        iwc.ChannelCount = 1;
                                        iwc.RawSingleChannelData1D = new ushort[iwc.Height * iwc.Width];
                                    }
                                    int rawStride = (int)iwc.Width;
                                    // The table covers input values from 0 to 2^relevantBits − 1,
                                    // for example 0 to 255 for 8 relevant bits. Each pixel value
                                    // indexes it directly.
                                    byte[] intensityLUT = BitmapUtilities.GenerateIntensityLUT(0, (uint)(Math.Pow(2, relevantBits) - 1), (uint)relevantBits);
                                    lock (obj)
                                    {
                                        int rawIndex = 0;
                                        for (int r = 0; r < iwc.Height; r++)
                                        {
                                            int startIndex = r * rawStride;
                                            for (int c = 0; c < iwc.Width; ++c)
                                            {
                                                iwc.RawSingleChannelData1D[rawIndex++] = intensityLUT[*(imageDataPointer + startIndex + c)];
                                            }
                                        }
                                    }
                                }
                                break;
                        }
                    }
                }

                // When AddWrite returns false, the frame is treated as skipped: nothing is counted
                // and recording continues.
                if (m_tiffImageWriter.AddWrite(iwc, MessageReporter))
                {
                    frameCount++;
                    // The size is estimated rather than read from disk, with Mono12 counting two
                    // bytes per sample. For example, a 1024×1024 single-channel Mono12 frame is 2
                    // MB, so 10 frames show 20.0.
                    int pixelMultiplierForStride = (colorMode == uc480.Defines.ColorMode.Mono12) ? 2 : 1;
                    float fileSizeMB = (float)iwc.Width * (float)iwc.Height * (float)iwc.ChannelCount * (float)pixelMultiplierForStride* (float)frameCount;
                    fileSizeMB /= (1024.0f * 1024.0f);

                    lblFramesSaved.Text = frameCount.ToString();
                    UpdateNumberOfFrames((ulong)frameCount);
                    lblFramesReceived.Text = frameCount.ToString();
                    lblCurrentSize.Text = fileSizeMB.ToString("F1");

                    // The frame limit is checked before the size limit. Unlike the AVI path, there
                    // is no fixed 4096 MB cap here.
                    if (cbMaxFrames.Checked && frameCount >= (int)nudMaxFrames.Value)
                    {
                        StopRecording();
                        MessageReporter.ReportMessage("TIFF recording was stopped because the specified max frames limit was reached.", null, MessageTypeHint.UserInformation);
                        recordingContinues = false;
                    }
                    else
                    {
                        if (cbMaxFileSize.Checked && fileSizeMB >= (float)nudMaxMegabytes.Value)
                        {
                            StopRecording();
                            MessageReporter.ReportMessage("TIFF recording was stopped because the specified max file size limit was reached.", null, MessageTypeHint.UserInformation);
                            recordingContinues = false;
                        }
                        else
                        {
                            recordingContinues = true;
                        }
                    }
                }
                else
                {
                    recordingContinues = true;
                }
                return recordingContinues;
            }
            catch (Exception ex)
            {
                MessageReporter.ReportMessage($"{ex.Message}", $"{ex}", MessageTypeHint.UserInformation);
                return false;
            }
        }

        // Events to communicate into host window
        public event CacheRecordingImageQualityHandler CacheRecordingImageQualityEvent;

        public event CacheRecordingMaxFrameCountHandler CacheRecordingMaxFrameCountEvent;

        public event CacheRecordingMaxMegabytesHandler CacheRecordingMaxMegabytesEvent;

        /// <summary>
        /// The conversion is by numeric value. It affects the next configuration check in
        /// AddTifSeriesImageForSave and which writer StopRecording closes.
        /// </summary>
        public void HandleImageCompressionMethodChangedEvent(IMAGE_COMPRESSION_ALG compressionAlg)
        {
            m_imageCompressionAlg = (IMAGE_COMPRESSION_ALGORITHM)compressionAlg;
        }

        public void HandleSavePathPreviewChangedEvent(string previewFilePath)
        {
            recordingSavePath = previewFilePath;

            if (!previewFilePath.Contains(".avi") && previewFilePath.Length >= 3)
            {
                // Any path without ".avi" has its last three characters replaced, e.g. "frame.png"
                // becomes "frame.tif".
                recordingSavePath = previewFilePath.Substring(0, previewFilePath.Length - 3) + "tif";
            }
            tbPathPreview.Text = "Save Path Preview: " + recordingSavePath;

            // Image quality applies only to AVI, so the quality box is disabled for TIFF paths.
            nudImageQuality.Enabled = recordingSavePath.Contains(".avi");

            if (nudImageQuality.Enabled)
            {
                // The original maximum is saved in Tag only when the current maximum is not
                // already 4095. This stops repeated AVI previews from overwriting it with 4095.
                if (nudMaxMegabytes.Maximum != 4095)
                {
                    nudMaxMegabytes.Tag = nudMaxMegabytes.Maximum;
                }
                nudMaxMegabytes.Maximum = 4095; //set the maximum to 4095 because .avi cannot be larger than 4Gb
            }
            else
            {
                // Restores the saved maximum. InitializeSupport fills Tag before its first call
                // here, because unboxing a null Tag would throw.
                nudMaxMegabytes.Maximum = (decimal)nudMaxMegabytes.Tag;
            }
        }

        public event RequestLaunchSaveConfigurationToolHandler RequestLaunchSaveConfigurationToolEvent;

        public event RequestStartLiveCaptureHandler RequestStartLiveCaptureEvent;

        /// <summary>
        /// Clears RecordingStatus first, then queues the UI re-enable, then stops the writer that
        /// matches the current compression. If nothing is recording, the writer stop for that
        /// compression still runs.
        /// </summary>
        public void StopRecording()
        {
            RecordingStatus = false;
            UpdateUI(true);
            EnableImageTypeSetting(true);

            switch (m_imageCompressionAlg)
            {
                case IMAGE_COMPRESSION_ALGORITHM.LZW:
                case IMAGE_COMPRESSION_ALGORITHM.NONE:
                    m_tiffImageWriter.StopWrite(MessageReporter);
                    break;

                // The AVI writer is closed and released so the next start creates a new one. The
                // null-conditional call makes repeated stops harmless.
                case IMAGE_COMPRESSION_ALGORITHM.JPEG:
                    mPegWriter?.Close();
                    mPegWriter = null;
                    break;

                default:
                    MessageReporter.ReportMessage("Cannot stop recording using unknown compression algorithm.", null, MessageTypeHint.UserInformation);
                    break;
            }
        }

        /// <summary>
        /// Keeps two ring buffers of cumulative counts: saved frames, taken from the caller's
        /// total, and dropped frames, taken from the camera's capture status Total. headIndex is
        /// the slot written next and tailIndex the oldest. They start at 100 and 0, which are
        /// neighbours in the ring, and always move together, so head minus tail spans the last 100
        /// updates.
        /// </summary>
        public void UpdateNumberOfFrames(ulong numberOfFramesParam)
        {
            try
            {
                lock (obj)
                {
                    uc480.Defines.Status uc480ReturnCode;
                    uc480ReturnCode = m_Camera.Information.GetCaptureStatus(out uc480.Types.CaptureStatus captureStatus);
                    // A failed status query throws before the ring is touched, so that update is
                    // skipped and only reported.
                    if (uc480ReturnCode != uc480.Defines.Status.Success)
                    {
                        throw new GeneralException("Error getting capture status: " + IDSReturnCodes.GetPublicMessage(uc480ReturnCode), IDSReturnCodes.GetPrivateMessage(uc480ReturnCode));
                    }
                    // This is the slot written by the previous update, wrapping from 0 back to
                    // 100.
                    int lastHeadIndex = headIndex - 1 < 0 ? windowLength - 1 : headIndex - 1;
                    ulong lastSuccessfulFrames = newSuccessfulFrames[lastHeadIndex];

                    // Handle cases where a frame was missed - calls for this method are only made at the frame rate,
                    // so if a frame was missed by the camera there would be no accounting for it without the following
                    // logic.
                    while (numberOfFramesParam - lastSuccessfulFrames > 1)
                    {
                        // For example, if the previous total is 3 and numberOfFramesParam is 6,
                        // this loop fills slots with 4 and 5, each paired with the current dropped
                        // total, before 6 is written below.
                        lastSuccessfulFrames++;
                        newSuccessfulFrames[headIndex] = lastSuccessfulFrames;
                        newDroppedFrames[headIndex] = captureStatus.Total;
                        ++headIndex;
                        if (headIndex >= windowLength)
                        {
                            headIndex = 0;
                        }

                        ++tailIndex;
                        if (tailIndex >= windowLength)
                        {
                            tailIndex = 0;
                        }
                    }

                    // handle case where we didn't dropped any frame, or dropped multiple frames
                    newSuccessfulFrames[headIndex] = numberOfFramesParam;
                    newDroppedFrames[headIndex] = captureStatus.Total;

                    // Subtracting cumulative values gives the counts inside the window. For
                    // example, 90 saved and 10 dropped in the window display 10.0%.
                    ulong successfulFramesWindowed = newSuccessfulFrames[headIndex] - newSuccessfulFrames[tailIndex];
                    ulong droppedFramesWindowed = newDroppedFrames[headIndex] - newDroppedFrames[tailIndex];
                    ulong totalFramesWindowed = successfulFramesWindowed + droppedFramesWindowed;
                    // This guards the division when the window holds no frames.
                    if (totalFramesWindowed == 0)
                    {
                        lblFramesDroppedPct.Text = "0.0%";
                    }
                    else
                    {
                        lblFramesDroppedPct.Text = ((double)droppedFramesWindowed / (double)totalFramesWindowed * 100.0).ToString("0.0") + "%";
                    }
                    // Both indexes advance after every update, so the gap between them never
                    // changes.
                    ++headIndex;
                    if (headIndex >= windowLength)
                    {
                        headIndex = 0;
                    }

                    ++tailIndex;
                    if (tailIndex >= windowLength)
                    {
                        tailIndex = 0;
                    }
                }
            }
            catch (Exception exceptionReceived)
            {
                MessageReporter.ReportMessage($"{exceptionReceived.Message}", $"{exceptionReceived}", MessageTypeHint.None);
            }
        }

        private void bnExit_Click(object sender, EventArgs e)
        {
            // Close raises FormClosing, which also sets this flag and stops any recording.
            ClosedStatus = true;
            Close();
        }

        private void btnLaunchSaveConfigurator_Click(object sender, EventArgs e)
        {
            RequestLaunchSaveConfigurationToolEvent?.Invoke();
        }

        /// <summary>
        /// Starts a recording when none is running, and stops the current one otherwise.
        /// </summary>
        private void btnRecordMovie_Click(object sender, EventArgs e)
        {
            void StartRecordingViaMultipageTiff()
            {
                // TIFF needs no setup here. The write configuration is built on the first call to
                // AddTifSeriesImageForSave.
                VIDTYPE = VideoType.MULTIPAGE_TIFF;
            }

            bool warnUserAboutBadMJPEGDimensions(int width, int height)
            {
                // Returns false only when a side exceeds 2048 and the user presses Cancel. For
                // example, 2448×2048 shows the prompt, but 2048×2048 does not.
                if (width > 2048 || height > 2048)
                {
                    if (MessageBox.Show("You are trying to create a Motion JPEG video with an image dimension greater than 2048.  This will still be readable by ImageJ and other 3rd party players, but the default Windows codec will have problems.", "Warning!", MessageBoxButtons.OKCancel) == DialogResult.Cancel)
                    {
                        return false;
                    }
                }
                return true;
            }

            void StartRecordingViaMotionJpeg(string filePath, int width, int height)
            {
                uc480.Defines.Status uc480Ret;
                // The AVI playback rate is set from the camera's maximum supported frame rate, not
                // its current rate.
                uc480Ret = m_Camera.Timing.Framerate.GetFrameRateRange(out uc480.Types.Range<double> frameRate);
                if (uc480Ret != uc480.Defines.Status.Success)
                {
                    throw new GeneralException("Error getting frame rate range: " + IDSReturnCodes.GetPublicMessage(uc480Ret), IDSReturnCodes.GetPrivateMessage(uc480Ret));
                }
                // EmitIndex1 tells SharpAvi to write the AVI 1.0 index in addition to its default
                // output.
                mPegWriter = new AviWriter(filePath)
                {
                    FramesPerSecond = (decimal)frameRate.Maximum,
                    EmitIndex1 = true
                };

                // The encoder is built by a factory inside a single-thread wrapper, using the
                // quality value from the quality spin box.
                SingleThreadedVideoEncoderWrapper encoder = new SingleThreadedVideoEncoderWrapper(() => new MotionJpegVideoEncoderWpf(width, height, (int)nudImageQuality.Value));
                // Passing true gives the writer ownership of the encoder.
                mPegStream = mPegWriter.AddEncodingVideoStream(encoder, true, width, height);

                VIDTYPE = VideoType.AVI;
            }

            if (!RecordingStatus)
            {
                // The host is asked through this event to start live capture before any writer is
                // prepared.
                RequestStartLiveCaptureEvent?.Invoke();
                // frameCount is zeroed before ResetDroppedFrameCounter seeds the window with it,
                // so the window starts at 0.
                frameCount = 0;
                UpdateUI(false);
                EnableImageTypeSetting(false);

                host.GetImageDimensions(out int width, out int height);

                // An empty name aborts through StopRecording, which re-enables the UI and stops
                // the writer for the current compression.
                string previewFileName = host.UpdateRecordingAndTimedSeriesSaveInformationForClient(); // Grabs the name from the window as it exists.
                if (string.IsNullOrEmpty(previewFileName))
                {
                    StopRecording();
                    return;
                }
                string extension = Path.GetExtension(previewFileName);

                // Using Contains rather than an exact match means ".tiff" also counts as TIFF.
                if (extension?.Contains(".tif") == true)
                {
                    HandleSavePathPreviewChangedEvent(previewFileName);
                    StartRecordingViaMultipageTiff();
                }
                else if (extension?.Contains(".avi") == true)
                {
                    // Set before the prompt so that a later StopRecording closes the AVI writer
                    // for this session.
                    m_imageCompressionAlg = IMAGE_COMPRESSION_ALGORITHM.JPEG; // jpeg is the supported option for .avi
                    if (!warnUserAboutBadMJPEGDimensions(width, height))
                    {
                        // On cancel the idle state is restored directly, without StopRecording,
                        // since no writer has been opened yet.
                        RecordingStatus = false;
                        UpdateUI(true);
                        EnableImageTypeSetting(true);
                        return;
                    }
                    HandleSavePathPreviewChangedEvent(previewFileName);
                    StartRecordingViaMotionJpeg(previewFileName, width, height);
                }
                else
                {
                    MessageReporter.ReportMessage("Encountered unknown save file format for recording.", null, MessageTypeHint.UserInformation);
                    RecordingStatus = false;
                    UpdateUI(true);
                    EnableImageTypeSetting(true);
                    return;
                }

                // RecordingStatus is set last, so callers checking it see true only once a writer
                // and a fresh dropped-frame window exist.
                ResetDroppedFrameCounter();
                lblFramesDroppedPct.Text = "0";
                RecordingStatus = true;
            }
            else
            {
                StopRecording();
            }
        }

        private void cbMaxFileSize_CheckedChanged(object sender, EventArgs e)
        {
            // The spin box can be edited only while its checkbox is ticked. The add methods also
            // test the checkbox before applying the limit.
            nudMaxMegabytes.Enabled = cbMaxFileSize.Checked;
        }

        private void cbMaxFrames_CheckedChanged(object sender, EventArgs e)
        {
            nudMaxFrames.Enabled = cbMaxFrames.Checked;
        }

        private void EnableImageTypeSetting(bool enabled)
        {
            // The change is queued onto the host's UI thread with BeginInvoke, so this returns
            // before the host's settings actually change.
            Action toExecute = () => { host.EnableImageTypeSettings(enabled); };
            host.BeginInvoke(toExecute);
        }

        private void IDSSaveMovieDialog_FormClosing(object sender, FormClosingEventArgs e)
        {
            if (tiff != null)
            {
                tiff.Close();
                tiff = null;
            }

            // StopRecording runs on every close, whether or not a recording is active, and then
            // the host is told recording has ended.
            StopRecording();
            ClosedStatus = true;

            host.UpdateRecordingStatus(false);
        }

        private void InitializeSupport(uc480.Camera Cam, IDSLiveWindow Host, string savePathPreview, uint maxFrameCount, decimal maxMegabytes, uint imageQualityPercentage)

        {
            host = Host;
            m_Camera = Cam;

            m_Camera.Timing.Framerate.GetCurrentFps(out double fps);
            m_Camera.PixelFormat.Get(out colorMode);

            // Any pixel format other than RGB8Packed or Mono12 is treated as RGB8Packed, so the
            // TIFF switch only ever sees these two.
            if (colorMode != uc480.Defines.ColorMode.RGB8Packed && colorMode != uc480.Defines.ColorMode.Mono12)
            {
                colorMode = uc480.Defines.ColorMode.RGB8Packed;
            }

            bool gotSensorInfo = true;
            uc480.Defines.Status uc480Ret;
            uc480Ret = m_Camera.Information.GetSensorInfo(out uc480.Types.SensorInfo SensorInfo);
            if (uc480Ret != uc480.Defines.Status.Success)
            {
                MessageReporter.ReportMessage("Error getting sensor information: " + IDSReturnCodes.GetPublicMessage(uc480Ret), IDSReturnCodes.GetPrivateMessage(uc480Ret), MessageTypeHint.UserInformation);
                gotSensorInfo = false;
            }

            // If the sensor info cannot be read, the camera counts as monochrome and TIFF frames
            // are saved with one channel.
            colorCamera = gotSensorInfo && (uc480.Defines.SensorColorMode.Monochrome != SensorInfo.SensorColorMode);

            // Setting these values raises ValueChanged, but no subscriber can exist yet during
            // construction, so the Cache events send nothing to the host.
            nudMaxFrames.Value = maxFrameCount;
            nudMaxMegabytes.Value = maxMegabytes;
            nudImageQuality.Value = imageQualityPercentage;
            // Tag must hold the unclamped maximum before HandleSavePathPreviewChangedEvent runs,
            // because its TIFF branch restores the maximum from it.
            nudMaxMegabytes.Tag = nudMaxMegabytes.Maximum;

            HandleSavePathPreviewChangedEvent(savePathPreview);
        }

        private void nudImageQuality_ValueChanged(object sender, EventArgs e)
        {
            // The decimal is cast to uint. The spin box minimum of 1 keeps the value positive.
            CacheRecordingImageQualityEvent?.Invoke((uint)nudImageQuality.Value);
        }

        private void nudMaxFrames_ValueChanged(object sender, EventArgs e)
        {
            CacheRecordingMaxFrameCountEvent?.Invoke((uint)nudMaxFrames.Value);
        }

        private void nudMaxMegabytes_ValueChanged(object sender, EventArgs e)
        {
            CacheRecordingMaxMegabytesEvent?.Invoke(nudMaxMegabytes.Value);
        }

        private void ResetDroppedFrameCounter()
        {
            lock (obj)
            {
                uc480.Defines.Status status;

                // Runs under the shared lock so the reset cannot overlap the capture-status reads
                // in UpdateNumberOfFrames.
                status = m_Camera.Information.ResetCaptureStatus();
                if (status != uc480.Defines.Status.Success)
                {
                    throw new GeneralException("Error resetting capture status: " + IDSReturnCodes.GetPublicMessage(status), IDSReturnCodes.GetPrivateMessage(status));
                }
            }

            // Every saved slot gets the current frameCount and every dropped slot gets 0, so later
            // window differences count only frames from this point on. For example, with
            // frameCount 0, a first update of 1 shows 1 saved and 0 dropped.
            for (int i = 0; i < windowLength; ++i)
            {
                newSuccessfulFrames[i] = (ulong)frameCount;
            }

            Array.Clear(newDroppedFrames, 0, windowLength);
        }

        private void UpdateUI(bool enabled)
        {
            // BeginInvoke queues the change onto this form's UI thread and returns at once. The
            // controls update after the calling code yields.
            this.BeginInvoke(new Action(() =>
            {
                gbSettings.Enabled = enabled;
                btnExit.Enabled = enabled;
                btnLaunchSaveConfigurator.Enabled = enabled;
                if (enabled) //if enabled (not recording) the preview text should be the default "Record"
                {
                    btnRecordMovie.Text = "Record";
                }
                else //otherwise we are recording, and so the button text should be "Stop"
                {
                    btnRecordMovie.Text = "Stop";
                }
            }));
        }
    }
}
