/*
 * Runs a timed image series from a uc480 camera: Start asks the host for a save path, and a
 * WinForms timer then captures one frame per interval until the requested count is reached, Stop
 * is pressed or disk space runs low. Each capture freezes a frame, locks the active camera buffer,
 * converts its pixels into an ImageWriteConfiguration and hands it to a TIFF writer; for an .avi
 * path a Motion JPEG writer is opened instead, and frames reach it through
 * HandleRequestAddImageToAviTimedSeriesEvent. Camera work happens under a lock on the shared data
 * object, and m_s32CameraMemoryID records the locked buffer so a second release through
 * ReleaseImageMemoryOnCamera is skipped. StopTimedSeries closes both writers, turns the LED off,
 * resets the controls and reports the first error seen during the run. The host's save path,
 * bit-depth and compression settings reach the form through the public Handle methods.
 */
using System;
using System.Windows.Forms;
using System.Drawing;
using System.IO;
using uc480.Types;
using uc480.Defines;
using Thorlabs.TELDEVIA.CoreInterfaces;
using Thorlabs.TELDEVIA.Core;
using Thorlabs.TELDEVIA.ThorCamInterfaces;
using Thorlabs.TELDEVIA.ThorCamCore;
using Thorlabs.TELDEVIA.LibTiffUtilities;
using SharpAvi.Codecs;
using SharpAvi.Output;
using thorlabs_teldevia_core_cli;

namespace Thorlabs.TELDEVIA.SolneNo
{
    /// <summary>
    /// This video series window takes a specified number of frames at specified intervals.
    /// An event is fired that IDSLiveWindow responds to between taking/recording images.
    /// This code depends heavily on the IDS DLL itself. For specifics refer to the C# demo
    /// source code that comes with the IDS DLL.
    /// </summary>
    public sealed class IDSTimedSeries : Form
    {
        /// <summary>
        /// Signatures of the events below; the frame-count and delay events carry the up-down
        /// values cast to UInt32, and the third carries nothing.
        /// </summary>
        public delegate void CacheTimedSeriesFrameCountHandler(UInt32 timedSeriesFrameCount);
        public delegate void CacheTimedSeriesTimeDelayHandler(UInt32 timeDelay);
        public delegate void RequestLaunchSaveConfigurationToolHandler();

        /// <summary>
        /// Created once in the constructor; AddWrite feeds it one frame per capture, and
        /// StopTimedSeries calls StopWrite on it at the end of every run.
        /// </summary>
        readonly IImageWriter m_tiffImageWriter;

        /// <summary>
        /// True only when the sensor info query succeeded and reported a non-monochrome sensor; it
        /// decides whether BGR8Packed frames are saved with three channels or one.
        /// </summary>
        Boolean colorCamera;

        /// <summary>
        /// Holds the message of the first exception thrown by a timer tick during a run, and later
        /// ones are dropped; StopTimedSeries shows it and then clears both fields, and Start clears
        /// them too.
        /// </summary>
        String firstPrivateErrorMessageDuringTimedSeries;
        String firstPublicErrorMessageDuringTimedSeries;

        IDSLiveWindow host = null;
        IDSLiveWindowLockableSharedData lockableSharedData = null;

        /// <summary>
        /// Frames saved in the current run; Start resets it, and it is compared against
        /// nudNumImages after every successful write.
        /// </summary>
        Int32 m_imageCount = 0;
        /// <summary>
        /// ID of the camera buffer currently locked for reading, or -1 when none is;
        /// ReleaseImageMemoryOnCamera unlocks it and sets it back to -1.
        /// </summary>
        Int32 m_s32CameraMemoryID = -1;

        IMAGE_COMPRESSION_ALG m_tiffCompressionAlg;
        /// <summary>
        /// Defaults until HandleSaveBitDepthChangedEvent runs; a bit depth above 8 selects 16-bit
        /// Mono12 output, and the relevant-bits value selects the 10- or 12-bit conversion.
        /// </summary>
        Int16 m_tiffRecordingBitdepth = 16;
        Int16 m_tiffRecordingRelevantBits = 10;
        /// <summary>
        /// Path returned by the host at Start; its extension picks TIFF or AVI, and SnapImage uses
        /// it for the free-space check.
        /// </summary>
        String m_timedSeriesRecordingFilePath = String.Empty;


        //Motion JPEG
        IAviVideoStream mPegStream;
        /// <summary>
        /// The writer and the stream above are non-null only from Start on an .avi path until the
        /// series ends; whichever of the AVI handler or StopTimedSeries closes the writer first
        /// nulls both fields, so the other skips the close.
        /// </summary>
        AviWriter mPegWriter;
        //Motion JPEG
        public IMessageReporter MessageReporter { get; }

        /// <summary>
        /// True while a run is active; ticks return early when it is false, and Update_Controls
        /// reads it to enable either Start or Stop.
        /// </summary>
        Boolean timerOn = false;

        System.ComponentModel.IContainer components;
        Panel panelMain;
        Button btnStop;
        Button btnStart;
        Label lblNumberOfImages;
        Label lblTimeDelay;
        NumericUpDown nudTimeDelay;
        NumericUpDown nudNumImages;
        System.Windows.Forms.Timer timerForSeries;
        TextBox tbPathPreview;
        Button btnLaunchSaveConfigurator;
        
        /// <summary>
        /// This constructor is called when creating from the IDSLiveWindow.
        /// </summary>
        /// <param name="lockableSharedData">Shared data holding the camera</param>
        /// <param name="WndColor">Background color of the form</param>
        /// <param name="Host">Object that represents the parent of this form...not the device!</param>
        /// <param name="defaultFrameCount">Current frame count in IDSLiveWindow</param>
        /// <param name="defaultTimeDelay">Current time delay in IDSLiveWindow</param>
        /// <param name="savePathPreview">Preview of the path the series is saved to.</param>
        /// <param name="messageReporter">Reports errors to the user.</param>
        public IDSTimedSeries(IDSLiveWindowLockableSharedData lockableSharedData, Color WndColor, IDSLiveWindow Host, UInt32 defaultFrameCount, UInt32 defaultTimeDelay, String savePathPreview, IMessageReporter messageReporter)
        {
            // Must run before InitializeSupport, which writes into the up-down controls created
            // here.
            InitializeComponent();

            Verify.IsNotNull(messageReporter, nameof(messageReporter));
            Verify.IsNotNull(lockableSharedData, nameof(lockableSharedData));
            Verify.IsNotNull(Host, nameof(Host));
            Verify.IsNotNullOrWhitespace(savePathPreview, nameof(savePathPreview));

            // Set before InitializeSupport because that method reports a failed sensor query
            // through it.
            MessageReporter = messageReporter;

            m_tiffImageWriter = TiffWriterFactory.CreateTiffFileWriter();

            InitializeSupport(lockableSharedData, WndColor, Host, defaultFrameCount, defaultTimeDelay, savePathPreview);
        }

        public void HandleImageCompressionMethodChangedEvent(IMAGE_COMPRESSION_ALG compressionAlg)
        {
            // Read by AddTifSeriesImage when it builds each frame's write configuration, so a
            // change takes effect from the next captured frame.
            m_tiffCompressionAlg = compressionAlg;
        }

        public void HandleRequestAddImageToAviTimedSeriesEvent(Byte[] imageData)
        {
            // Frames that arrive while no AVI stream is open, as in TIFF runs or after the series
            // ended, are ignored without being counted.
            if (mPegStream != null)
            {
                // Locks on the stream object itself rather than the shared data, so only writes
                // through this handler are serialized against each other.
                lock (mPegStream)
                {
                    // Every frame is written as a key frame, using the whole array from offset 0.
                    mPegStream.WriteFrame(true, imageData, 0, imageData.Length);
                }

                m_imageCount++;
                // Example: with the count set to 10, the tenth frame closes the file, unlocks any
                // buffer still recorded in m_s32CameraMemoryID and ends the run.
                if (m_imageCount >= nudNumImages.Value)
                {
                    // Closing here, before StopTimedSeries, finalizes the AVI; nulling the fields
                    // keeps StopTimedSeries from closing it a second time.
                    mPegWriter.Close();
                    mPegWriter = null;
                    mPegStream = null;

                    ReleaseImageMemoryOnCamera(m_s32CameraMemoryID);

                    m_s32CameraMemoryID = -1;

                    StopTimedSeries();
                }
            }
        }

        public void HandleSaveBitDepthChangedEvent(Int16 saveBitDepth, Int16 relevantBits)
        {
            // Only stored; AddTifSeriesImage reads both values when it converts the next frame.
            m_tiffRecordingBitdepth = saveBitDepth;
            m_tiffRecordingRelevantBits = relevantBits;
        }

        public void HandleSavePathPreviewChangedEvent(String previewFilePath)
        {
            // InitializeComponent creates tbPathPreview hidden, so this text is updated even while
            // the user cannot see it.
            this.tbPathPreview.Text = "Save Path Preview: " + previewFilePath;
        }

        /// <summary>
        /// Raised by the save-configurator button; clicking that button does nothing else on this
        /// form.
        /// </summary>
        public event RequestLaunchSaveConfigurationToolHandler RequestLaunchSaveConfigurationToolEvent;

        private void AddAVISeriesImage(Int32 s32MemID, ColorMode colorMode)
        {

        }

        /// <summary>
        /// Converts the locked buffer s32MemID into an ImageWriteConfiguration for the TIFF writer,
        /// counts the frame on success, and stops the series once the count is reached or a write
        /// fails. Only BGR8Packed and Mono12 are handled; any other color mode writes nothing and
        /// leaves m_imageCount unchanged. SnapImage calls this while holding the shared-data lock
        /// and the buffer lock, and its finally block unlocks the buffer unless a branch here
        /// already did.
        /// </summary>
        private unsafe void AddTifSeriesImage(Int32 s32MemID, ColorMode colorMode)
        {
            var imageWriteConfig = new ImageWriteConfiguration()
            {
                ImageWritePath = m_timedSeriesRecordingFilePath,
                Compression = this.m_tiffCompressionAlg
            };

            // The delay is stored in milliseconds as long metadata under key 32776; a delay of 3
            // seconds gives 3000.
            imageWriteConfig.AddLongMeta(32776, (Int64)(this.nudTimeDelay.Value * 1000));

            // ToIntPtr gives the raw address of the locked buffer; every pixel read below goes
            // through this pointer, so the buffer must stay locked until the conversion is done.
            var returnStatus = lockableSharedData.camera.Memory.ToIntPtr(s32MemID, out IntPtr pcMemoryData);
            if (returnStatus != Status.Success)
            {
                throw new GeneralException("Error related to camera memory pointer: " + IDSReturnCodes.GetPublicMessage(returnStatus), IDSReturnCodes.GetPrivateMessage(returnStatus));
            }

            // The buffer's width and height become the output size, and every pixel array below is
            // sized from them.
            lockableSharedData.camera.Memory.GetWidth(s32MemID, out int width);
            imageWriteConfig.Width = width;
            lockableSharedData.camera.Memory.GetHeight(s32MemID, out int height);
            imageWriteConfig.Height = height;

            switch (colorMode)
            {
                // BGR8Packed holds three bytes per pixel, read here with a row stride of exactly
                // width times 3 bytes.
                case ColorMode.BGR8Packed:
                    imageWriteConfig.BitsPerChannel = 8;
                    imageWriteConfig.ChannelCount = colorCamera ? (short)3 : (short)1;
                    imageWriteConfig.AddLongMeta(32768, 8);
                    byte* pSrcBytes = (byte*)pcMemoryData;
                    int rowStride = (int)(imageWriteConfig.Width * 3);
                    // The output index equals the source byte offset with the byte order reversed:
                    // source bytes 10, 20, 30 at one pixel are stored as 30, 20, 10 in the same
                    // three slots.
                    if (imageWriteConfig.ChannelCount == 3)
                    {
                        imageWriteConfig.RawMultiChannelData = new UInt16[imageWriteConfig.Height * imageWriteConfig.Width * 3];
                        for (Int32 h = 0; h < (int)imageWriteConfig.Height; ++h)
                        {
                            int resultantRow = h * rowStride;
                            for (Int32 w = 0; w < (int)imageWriteConfig.Width; ++w)
                            {
                                int currPixelIndex = resultantRow + (3 * w);
                                byte* pixelData = pSrcBytes + currPixelIndex;
                                //C# Libtif writes RGB DIB's as BGR
                                imageWriteConfig.RawMultiChannelData[currPixelIndex + 0] = pixelData[2];
                                imageWriteConfig.RawMultiChannelData[currPixelIndex + 1] = pixelData[1];
                                imageWriteConfig.RawMultiChannelData[currPixelIndex + 2] = pixelData[0];
                            }
                        }
                    }
                    else
                    {
                        // Single-channel output keeps only the first byte of each three-byte
                        // pixel, so bytes 10, 20, 30 become the value 10.
                        imageWriteConfig.RawSingleChannelData2D = new UInt16[imageWriteConfig.Height, imageWriteConfig.Width];
                        for (Int32 h = 0; h < (int)imageWriteConfig.Height; ++h)
                        {
                            int resultantRow = h * rowStride;
                            for (Int32 w = 0; w < (int)imageWriteConfig.Width; ++w)
                            {
                                imageWriteConfig.RawSingleChannelData2D[h, w] = pSrcBytes[resultantRow + (3 * w)];
                            }
                        }
                    }
                    // A successful write counts the frame; this branch leaves the buffer unlock to
                    // the finally block in SnapImage.
                    if (m_tiffImageWriter.AddWrite(imageWriteConfig, MessageReporter))
                    {
                        m_imageCount++;

                        if (m_imageCount >= nudNumImages.Value)
                        {
                            StopTimedSeries();
                        }
                    }
                    else
                    {
                        // Unlocking here also sets m_s32CameraMemoryID to -1, so the finally block
                        // in SnapImage does not unlock the buffer a second time.
                        ReleaseImageMemoryOnCamera(s32MemID);

                        StopTimedSeries();
                        MessageReporter.ReportMessage("Error adding image to tiff file.", null, MessageTypeHint.OperationalFailure);
                    }

                    break;

                // Mono12 frames hold one 16-bit value per pixel, and rows may be padded, so rows
                // are stepped by the pitch rather than by the width.
                case ColorMode.Mono12:
                    //Grayscale
                    UInt16* pSrc = ((UInt16*)pcMemoryData);
                    if (m_tiffRecordingBitdepth > 8)
                    {
                        imageWriteConfig.BitsPerChannel = 16;
                        imageWriteConfig.ChannelCount = 1;
                        // Records the smaller of the bit depth and the relevant bits; with 16 and
                        // 12 the stored value is 12.
                        imageWriteConfig.AddLongMeta(32768, m_tiffRecordingBitdepth >= m_tiffRecordingRelevantBits ? m_tiffRecordingRelevantBits : m_tiffRecordingBitdepth);
                        imageWriteConfig.RawSingleChannelData1D = new UInt16[imageWriteConfig.Height * imageWriteConfig.Width];

                        lockableSharedData.camera.Memory.GetPitch(s32MemID, out int pitch);
                        // Pitch is in bytes and each pixel takes two, so a pitch of 2560 gives
                        // 1280 pixels per row; pixelIndex advances without gaps, so any padding
                        // past the width is left out of the output.
                        int pitchInPixels = pitch / 2;
                        Int32 pixelIndex = 0;

                        // Only 10 and 12 relevant bits are converted; for any other value neither
                        // loop runs and the pixel array stays all zeros.
                        if (m_tiffRecordingRelevantBits == 10)
                        {
                            for (Int32 h = 0; h < (int)imageWriteConfig.Height; ++h)
                            {
                                int resultantRow = h * pitchInPixels;
                                for (Int32 w = 0; w < (int)imageWriteConfig.Width; ++w)
                                {
                                    //10-bit in 16-bit format, so shift to get to 8-bits
                                    imageWriteConfig.RawSingleChannelData1D[pixelIndex++] = (UInt16)((pSrc + resultantRow)[w] >> 2);
                                }
                            }
                        }
                        else if (m_tiffRecordingRelevantBits == 12)
                        {
                            // 12-bit values are copied unchanged into the 16-bit output, so 4095
                            // stays 4095.
                            for (Int32 h = 0; h < (int)imageWriteConfig.Height; ++h)
                            {
                                int resultantRow = h * pitchInPixels;
                                for (Int32 w = 0; w < (int)imageWriteConfig.Width; ++w)
                                {
                                    imageWriteConfig.RawSingleChannelData1D[pixelIndex++] = ((pSrc + resultantRow)[w]);
                                }
                            }
                        }

                    }
                    else
                    {
                        // The 8-bit output still uses a UInt16 array, but every value comes from
                        // the byte lookup table, so none exceeds 255.
                        imageWriteConfig.BitsPerChannel = 8;
                        imageWriteConfig.ChannelCount = 1;
                        imageWriteConfig.AddLongMeta(32768, 8);
                        imageWriteConfig.RawSingleChannelData1D = new UInt16[imageWriteConfig.Height * imageWriteConfig.Width];

                        lockableSharedData.camera.Memory.GetPitch(s32MemID, out int pitch);
                        int pitchInPixels = pitch / 2;
                        // The table is built over 0 to 2 to the relevant bits minus 1, for example
                        // 0 to 1023 for 10 bits or 0 to 4095 for 12 bits.
                        byte[] rgbIntensityLUT = BitmapUtilities.GenerateIntensityLUT(0, (UInt32)(Math.Pow(2, m_tiffRecordingRelevantBits) - 1), (UInt32)m_tiffRecordingRelevantBits);
                        Int32 pixelIndex = 0;

                        if (m_tiffRecordingRelevantBits == 10)
                        {
                            for (Int32 h = 0; h < (int)imageWriteConfig.Height; ++h)
                            {
                                int resultantRow = h * pitchInPixels;
                                for (Int32 w = 0; w < (int)imageWriteConfig.Width; ++w)
                                {
                                    //10-bit in 16-bit format, so shift to get to 8-bits
                                    imageWriteConfig.RawSingleChannelData1D[pixelIndex++] = rgbIntensityLUT[(pSrc + resultantRow)[w] >> 2];
                                }
                            }
                        }
                        else if (m_tiffRecordingRelevantBits == 12)
                        {
                            for (Int32 h = 0; h < (int)imageWriteConfig.Height; ++h)
                            {
                                int resultantRow = h * pitchInPixels;
                                for (Int32 w = 0; w < (int)imageWriteConfig.Width; ++w)
                                {
                                    // 12-bit values index the table directly, so a pixel value of
                                    // 2048 reads entry 2048.
                                    imageWriteConfig.RawSingleChannelData1D[pixelIndex++] = rgbIntensityLUT[(pSrc + resultantRow)[w]];
                                }
                            }
                        }
                    }

                    // On the last frame this path unlocks the buffer itself;
                    // ReleaseImageMemoryOnCamera then sets m_s32CameraMemoryID to -1, so the
                    // finally block in SnapImage skips its own unlock.
                    if (m_tiffImageWriter.AddWrite(imageWriteConfig, MessageReporter))
                    {
                        m_imageCount++;

                        if (m_imageCount >= nudNumImages.Value)
                        {
                            ReleaseImageMemoryOnCamera(s32MemID);
                            StopTimedSeries();
                        }
                    }
                    else
                    {
                        ReleaseImageMemoryOnCamera(s32MemID);
                        StopTimedSeries();
                        MessageReporter.ReportMessage("Error adding image to tiff file.", null, MessageTypeHint.OperationalFailure);
                    }
                    break;
            }
        }

        /// <summary>
        /// Starts a run under the shared-data lock: it resets the counters and error slots, sets
        /// the timer interval, asks the host for a save path, opens an AVI writer for .avi paths,
        /// takes the first frame at once and enables the timer only after that, so the first image
        /// does not wait a full interval. Any exception stops the timer, restores the controls and
        /// is reported.
        /// </summary>
        private void bnStart_Click(Object sender, EventArgs e)
        {
            try
            {
                lock (lockableSharedData)
                {
                    host.ResetNumberOfFramesReceived();

                    // Only the status of this call is used here; a failure aborts the start
                    // through the catch below.
                    Status returnStatus = lockableSharedData.camera.PixelFormat.Get(out ColorMode colorMode);
                    if (returnStatus != Status.Success)
                    {
                        throw new GeneralException("Error getting ColorMode: " + IDSReturnCodes.GetPublicMessage(returnStatus), IDSReturnCodes.GetPrivateMessage(returnStatus));
                    }

                    //For the intial update of controls
                    m_imageCount = 0;

                    timerOn = true;
                    Update_Controls();
                    // Seconds become milliseconds, so a delay of 5 gives 5000; the up-down minimum
                    // of 1 keeps the interval at 1000 or more, and its maximum of 1000000 gives
                    // 1000000000, which still fits in Int32.
                    timerForSeries.Interval = (Int32)(((Decimal)1000) * nudTimeDelay.Value);

                    //Reset any error messages.
                    firstPublicErrorMessageDuringTimedSeries = null;
                    firstPrivateErrorMessageDuringTimedSeries = null;

                    // A null or empty result means there is no destination, and the run is undone
                    // before any file or camera work.
                    m_timedSeriesRecordingFilePath = this.host.UpdateRecordingAndTimedSeriesSaveInformationForClient();

                    if (String.IsNullOrEmpty(m_timedSeriesRecordingFilePath))
                    {
                        //Stop the timer.
                        timerForSeries.Enabled = false;
                        timerOn = false;
                        Update_Controls();
                        return;
                    }

                    String extension = Path.GetExtension(m_timedSeriesRecordingFilePath);
                    // Contains also matches ".tiff", and the comparison is case-sensitive, so
                    // ".TIF" goes to the unsupported branch.
                    if (!extension.Contains(".tif"))
                    {
                        if (extension.Contains(".avi"))
                        {
                            Int32 memoryID = -1;
                            // For AVI, the active buffer is locked only to read its width and
                            // height for the encoder; no frame is taken, so each snap below gives
                            // the AVI its one frame. The buffer is released straight after the
                            // stream is created.
                            returnStatus = lockableSharedData.camera.Memory.GetActive(out memoryID);
                            if (returnStatus != Status.Success)
                            {
                                throw new GeneralException("Error getting active memory: " + IDSReturnCodes.GetPublicMessage(returnStatus), IDSReturnCodes.GetPrivateMessage(returnStatus));
                            }

                            returnStatus = lockableSharedData.camera.Memory.Lock(memoryID);
                            if (returnStatus != Status.Success)
                            {
                                throw new GeneralException("Error locking memory: " + IDSReturnCodes.GetPublicMessage(returnStatus), IDSReturnCodes.GetPrivateMessage(returnStatus));
                            }

                            startRecordingViaMotionJPEG(m_timedSeriesRecordingFilePath, memoryID);

                            ReleaseImageMemoryOnCamera(memoryID);
                        }
                        else
                        {
                            // The run is not aborted here; SnapImage below throws for the same
                            // extension, and that exception reaches the catch, which stops the
                            // timer.
                            MessageReporter.ReportMessage("Attempted to save recording in unsupported format.", "Ensure the plugin or quick save configurator is aware of the image save formats that are supported.", MessageTypeHint.OperationalFailure);
                        }
                    }

                    // A local function can be called above its declaration. It opens the AVI file
                    // and stores the writer and stream in the fields used by
                    // HandleRequestAddImageToAviTimedSeriesEvent and StopTimedSeries;
                    // FramesPerSecond is fixed at 1, so playback shows one frame per second
                    // whatever the delay.
                    void startRecordingViaMotionJPEG(string filePath, int memoryID)
                    {
                        //Motion JPEG
                        mPegWriter = new AviWriter(filePath)
                        {
                            FramesPerSecond = 1,
                            EmitIndex1 = true,
                        };

                        // The size is read from the buffer the caller locked, which is why the
                        // caller locks it before this call and releases it afterwards.
                        lockableSharedData.camera.Memory.GetWidth(memoryID, out int imageWidth);
                        lockableSharedData.camera.Memory.GetHeight(memoryID, out int imageHeight);

                        // The wrapper builds the WPF Motion JPEG encoder through the lambda at the
                        // buffer size with quality 70; passing true makes the stream own the
                        // encoder, so closing the writer disposes it.
                        IVideoEncoder encoder = new SingleThreadedVideoEncoderWrapper(() => new MotionJpegVideoEncoderWpf(imageWidth, imageHeight, 70));

                        mPegStream = mPegWriter.AddEncodingVideoStream(encoder, true, imageWidth, imageHeight);
                    }

                    HandleSavePathPreviewChangedEvent(m_timedSeriesRecordingFilePath);

                    // Host image-type settings are disabled around the first snap and enabled
                    // again once it returns.
                    host.EnableImageTypeSettings(false);
                    SnapImage();
                    host.EnableImageTypeSettings(true);

                    // The LED is toggled once per frame, here and on every tick, and
                    // StopTimedSeries turns it off.
                    lockableSharedData.camera.IO.Led.Toggle();

                    //start the timer last..it will light the LED and enable the option to do another capture
                    timerForSeries.Enabled = true;
                }
            }
            catch (Exception ex)
            {
                timerForSeries.Enabled = false;
                timerOn = false;
                Update_Controls();
                MessageReporter.ReportMessage(ex.Message, ex.ToString(), MessageTypeHint.OperationalFailure);
            }
        }

        private void bnStop_Click(Object sender, EventArgs e)
        {
            StopTimedSeries();
        }

        private void btnLaunchSaveConfigurator_Click(object sender, EventArgs e)
        {
            // With no subscribers this does nothing.
            this.RequestLaunchSaveConfigurationToolEvent?.Invoke();
        }

        /// <summary>
        /// Re-enables the host controls, marks recording as off and stops a running series. A close
        /// requested by the user is cancelled and the form is only hidden, so this instance keeps
        /// its settings and can be shown again; other close reasons let it close.
        /// </summary>
        private void IDSTimedSeries_FormClosing(Object sender, FormClosingEventArgs e)
        {
            Update_Parent_Controls(true);
            this.host.UpdateRecordingStatus(false);
            if (timerOn)
            {
                bnStop_Click(null, null);
            }

            e.Cancel = e.CloseReason == CloseReason.UserClosing;
            Hide();
        }

        private void IDSTimedSeries_Load(Object sender, EventArgs e)
        {
            // Host controls stay disabled while this form is open; FormClosing enables them again.
            Update_Parent_Controls(false);
        }

        /// <summary>
        /// Setting the up-down values fires their ValueChanged handlers, but nothing can subscribe
        /// during construction, so no events go out yet. The values must lie in the designer ranges
        /// (2 to 10000000 frames, 1 to 1000000 seconds), or NumericUpDown throws.
        /// </summary>
        private void InitializeSupport(IDSLiveWindowLockableSharedData lockableSharedData, Color WndColor, IDSLiveWindow Host, UInt32 defaultFrameCount, UInt32 defaultTimeDelay, String savePathPreview)
        {
            host = Host;
            this.lockableSharedData = lockableSharedData;

            BackColor = WndColor;

            //Update the values
            nudNumImages.Value = defaultFrameCount;
            nudTimeDelay.Value = defaultTimeDelay;

            HandleSavePathPreviewChangedEvent(savePathPreview);

            lock (lockableSharedData)
            {
                Boolean success = true;

                Status returnStatus = lockableSharedData.camera.Information.GetSensorInfo(out SensorInfo info);
                if (returnStatus != Status.Success)
                {
                    MessageReporter.ReportMessage("Error getting sensor information: " + IDSReturnCodes.GetPublicMessage(returnStatus), IDSReturnCodes.GetPrivateMessage(returnStatus), MessageTypeHint.OperationalFailure);
                    success = false;
                }

                // A failed sensor query is reported but not thrown, and the camera is then treated
                // as monochrome.
                colorCamera = (success && (info.SensorColorMode != SensorColorMode.Monochrome)) ? true : false;
            }
        }

        private void nudNumImages_ValueChanged(object sender, EventArgs e)
        {
            // The cast to UInt32 is exact because the box shows no decimal places and its minimum
            // is 2.
            CacheTimedSeriesFrameCountEvent?.Invoke((UInt32)nudNumImages.Value);
        }
        //A handler to be registered in the IDSLiveWindow.
        public event CacheTimedSeriesFrameCountHandler CacheTimedSeriesFrameCountEvent;

        private void nudTimeDelay_ValueChanged(object sender, EventArgs e)
        {
            CacheTimedSeriesTimeDelayEvent?.Invoke((UInt32)nudTimeDelay.Value);
        }
        //A handler to be registered in the IDSLiveWindow.
        public event CacheTimedSeriesTimeDelayHandler CacheTimedSeriesTimeDelayEvent;

        /// <summary>
        /// -1 marks that no buffer is locked and is skipped, so releasing twice does nothing the
        /// second time; after a successful unlock the field is reset to -1 whichever ID was passed.
        /// A failed unlock throws and leaves the field unchanged.
        /// </summary>
        private void ReleaseImageMemoryOnCamera(Int32 s32MemID)
        {
            if (s32MemID != -1)
            {
                Status returnStatus = lockableSharedData.camera.Memory.Unlock(s32MemID);
                if (returnStatus != Status.Success)
                {
                    throw new GeneralException("Error unlocking memory: " + IDSReturnCodes.GetPublicMessage(returnStatus), IDSReturnCodes.GetPrivateMessage(returnStatus));
                }
                m_s32CameraMemoryID = -1;
            }
        }

        //Function that takes a snap image
        private void SnapImage()
        {
            // Captures one frame and saves it. Monitor locks are reentrant, so the nested lock
            // taken when bnStart_Click calls this method does not block.
            lock (lockableSharedData)
            {
                DriveInfo drive = new DriveInfo(m_timedSeriesRecordingFilePath);
                // Example: 20 GB free on a 500 GB drive gives 0.04, below 0.05, so the run stops
                // before any frame is taken and this capture is not counted.
                float percent = (float)drive.AvailableFreeSpace / (float)drive.TotalSize;
                if (percent < 0.05)
                {
                    StopTimedSeries();
                    MessageReporter.ReportMessage("Video saving has been stopped because you are running short on disk space (5%).", null, MessageTypeHint.OperationalFailure);
                    return;
                }

                Status returnStatus = lockableSharedData.camera.PixelFormat.Get(out ColorMode colorMode);
                if (returnStatus != Status.Success)
                {
                    throw new GeneralException("Error getting ColorMode: " + IDSReturnCodes.GetPublicMessage(returnStatus), IDSReturnCodes.GetPrivateMessage(returnStatus));
                }

                //Acquire the image

                try
                {
                    // Freeze with Wait captures one frame before returning, and GetActive then
                    // names the buffer that holds it.
                    returnStatus = lockableSharedData.camera.Acquisition.Freeze(DeviceParameter.Wait);
                    if (returnStatus != Status.Success)
                    {
                        throw new GeneralException("Error acquiring image: " + IDSReturnCodes.GetPublicMessage(returnStatus), IDSReturnCodes.GetPrivateMessage(returnStatus));
                    }

                    returnStatus = lockableSharedData.camera.Memory.GetActive(out m_s32CameraMemoryID);
                    if (returnStatus != Status.Success)
                    {
                        throw new GeneralException("Error getting active memory: " + IDSReturnCodes.GetPublicMessage(returnStatus), IDSReturnCodes.GetPrivateMessage(returnStatus));
                    }

                    // Locking keeps the driver from writing into the buffer while it is converted;
                    // the ID is stored in m_s32CameraMemoryID so the finally block and the write
                    // paths can release it.
                    returnStatus = lockableSharedData.camera.Memory.Lock(m_s32CameraMemoryID);
                    if (returnStatus != Status.Success)
                    {
                        throw new GeneralException("Error locking memory: " + IDSReturnCodes.GetPublicMessage(returnStatus), IDSReturnCodes.GetPrivateMessage(returnStatus));
                    }

                    String extension = Path.GetExtension(m_timedSeriesRecordingFilePath);
                    if (extension.Contains(".tif"))
                    {
                        AddTifSeriesImage(m_s32CameraMemoryID, colorMode);
                    }
                    else if (extension.Contains(".avi"))
                    {
                    }
                    else
                    {
                        // The buffer is still unlocked by the finally block before this exception
                        // leaves the method.
                        throw new InvalidOperationException("DCx timed series doesn't understand how to save an image in the image format requested.");
                    }
                }
                finally
                {
                    // Runs on every exit path; if a write path already released the buffer, the
                    // field is -1 and nothing is unlocked twice.
                    ReleaseImageMemoryOnCamera(m_s32CameraMemoryID);
                }
            }
        }

        /// <summary>
        /// Ends a run from any caller: completion, a failed write, Stop, the disk check or closing
        /// the form. Writers close first, then the LED and timer go off and the controls reset, and
        /// only then is the stored first tick error shown and cleared. Errors raised while stopping
        /// are reported rather than thrown, so callers do not see them.
        /// </summary>
        private void StopTimedSeries()
        {
            try
            {
                lock (lockableSharedData)
                {
                    // Closing finalizes the AVI file; once both fields are null, later frames sent
                    // to the AVI handler are dropped.
                    if (mPegWriter != null)
                    {
                        mPegWriter.Close();
                        mPegWriter = null;
                        mPegStream = null;
                    }

                    // Called on every stop, also for AVI runs and when nothing was written.
                    m_tiffImageWriter.StopWrite(MessageReporter);

                    lockableSharedData.camera.IO.Led.Set(IO.LedState.Off);

                    //turn off the timer (implicit in invoke)
                    timerForSeries.Enabled = false;
                    timerOn = false;
                    Update_Controls();

                    //Show any error messages.
                    if (firstPublicErrorMessageDuringTimedSeries != null)
                    {
                        MessageReporter.ReportMessage("One or more errors occurred during the timed series.\n\n" + firstPublicErrorMessageDuringTimedSeries, firstPrivateErrorMessageDuringTimedSeries, MessageTypeHint.OperationalFailure);
                    }
                    firstPublicErrorMessageDuringTimedSeries = null;
                    firstPrivateErrorMessageDuringTimedSeries = null;
                }
            }
            catch (Exception ex)
            {
                MessageReporter.ReportMessage(ex.Message, ex.ToString(), MessageTypeHint.OperationalFailure);
            }
        }

        /// <summary>
        /// Each tick captures one frame and toggles the LED. An exception does not stop the timer,
        /// and only the first one is kept for StopTimedSeries to show, so a run whose ticks fail
        /// keeps trying until the count, Stop or the disk check ends it.
        /// </summary>
        private void tSeries_Tick(Object sender, EventArgs e)//handles timer
        {
            try
            {
                // Skips ticks that arrive after the run has ended.
                if (!timerOn)
                {
                    return;
                }

                SnapImage();

                lockableSharedData.camera.IO.Led.Toggle();
            }
            catch (Exception ex)
            {
                if (firstPublicErrorMessageDuringTimedSeries == null)
                {
                    firstPublicErrorMessageDuringTimedSeries = ex.Message;
                    firstPrivateErrorMessageDuringTimedSeries = ex.ToString();
                }
            }
        }

        /// <summary>
        /// Updates whether the controls in the form are enabled (i.e. to allow the user to change the settings).
        /// </summary>
        private void Update_Controls()
        {
            // While running, the count and delay boxes are disabled, so the values used for the
            // interval and the frame count cannot change mid-run; focus moves to the button the
            // user can press next.
            if (timerOn)
            {
                btnStart.Enabled = false;
                btnStop.Enabled = true;
                nudNumImages.Enabled = false;
                nudTimeDelay.Enabled = false;

                ActiveControl = btnStop;
            }
            else
            {
                btnStart.Enabled = true;
                btnStop.Enabled = false;
                nudNumImages.Enabled = true;
                nudTimeDelay.Enabled = true;

                ActiveControl = btnStart;
            }
        }

        /// <summary>
        /// Enables or disables the host form controls
        /// </summary>
        private void Update_Parent_Controls(Boolean Enable)
        {
            // Owner is cast to IPluginHost_v1, so an owner of any other type makes the cast throw.
            PluginEvents.Plugin_EnableHost((IPluginHost_v1)this.Owner, Enable);
        }

        protected override void Dispose(bool disposing)
        {
            // Disposing components also disposes timerForSeries, which InitializeComponent creates
            // inside that container.
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Builds the layout: the frame count is limited to 2 through 10000000 with a default of
        /// 10, the delay to 1 through 1000000 seconds with a default of 1, Stop starts disabled and
        /// the path preview box starts hidden.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            this.panelMain = new Panel();
            this.btnLaunchSaveConfigurator = new Button();
            this.tbPathPreview = new TextBox();
            this.lblNumberOfImages = new Label();
            this.lblTimeDelay = new Label();
            this.nudTimeDelay = new NumericUpDown();
            this.nudNumImages = new NumericUpDown();
            this.btnStop = new Button();
            this.btnStart = new Button();
            this.timerForSeries = new System.Windows.Forms.Timer(this.components);
            this.panelMain.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.nudTimeDelay)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.nudNumImages)).BeginInit();
            this.SuspendLayout();
            // 
            // panelMain
            // 
            this.panelMain.Anchor = AnchorStyles.Top | AnchorStyles.Bottom | AnchorStyles.Left | AnchorStyles.Right;
            this.panelMain.BackColor = SystemColors.Control;
            this.panelMain.BorderStyle = BorderStyle.FixedSingle;
            this.panelMain.Controls.Add(this.btnLaunchSaveConfigurator);
            this.panelMain.Controls.Add(this.tbPathPreview);
            this.panelMain.Controls.Add(this.lblNumberOfImages);
            this.panelMain.Controls.Add(this.lblTimeDelay);
            this.panelMain.Controls.Add(this.nudTimeDelay);
            this.panelMain.Controls.Add(this.nudNumImages);
            this.panelMain.Controls.Add(this.btnStop);
            this.panelMain.Controls.Add(this.btnStart);
            this.panelMain.Location = new Point(12, 12);
            this.panelMain.Name = "panelMain";
            this.panelMain.Size = new Size(235, 213);
            this.panelMain.TabIndex = 0;
            // 
            // btnLaunchSaveConfigurator
            // 
            this.btnLaunchSaveConfigurator.BackColor = SystemColors.ControlLight;
            this.btnLaunchSaveConfigurator.BackgroundImage = Properties.Resources.Save_Settings_32;
            this.btnLaunchSaveConfigurator.BackgroundImageLayout = ImageLayout.Zoom;
            this.btnLaunchSaveConfigurator.Location = new Point(163, 133);
            this.btnLaunchSaveConfigurator.Name = "btnLaunchSaveConfigurator";
            this.btnLaunchSaveConfigurator.Size = new Size(40, 40);
            this.btnLaunchSaveConfigurator.TabIndex = 7;
            this.btnLaunchSaveConfigurator.UseVisualStyleBackColor = false;
            this.btnLaunchSaveConfigurator.Click += new EventHandler(this.btnLaunchSaveConfigurator_Click);
            // 
            // tbPathPreview
            // 
            this.tbPathPreview.BackColor = SystemColors.Control;
            this.tbPathPreview.BorderStyle = BorderStyle.None;
            this.tbPathPreview.Location = new Point(12, 105);
            this.tbPathPreview.Multiline = true;
            this.tbPathPreview.Name = "tbPathPreview";
            this.tbPathPreview.ReadOnly = true;
            this.tbPathPreview.Size = new Size(133, 95);
            this.tbPathPreview.TabIndex = 6;
            this.tbPathPreview.Text = "Save path preview goes here.";
            this.tbPathPreview.Visible = false;
            // 
            // lblNumberOfImages
            // 
            this.lblNumberOfImages.AutoSize = true;
            this.lblNumberOfImages.Location = new Point(10, 12);
            this.lblNumberOfImages.Name = "lblNumberOfImages";
            this.lblNumberOfImages.Size = new Size(93, 13);
            this.lblNumberOfImages.TabIndex = 5;
            this.lblNumberOfImages.Text = "Number of Images";
            // 
            // lblTimeDelay
            // 
            this.lblTimeDelay.AutoSize = true;
            this.lblTimeDelay.Location = new Point(10, 58);
            this.lblTimeDelay.Name = "lblTimeDelay";
            this.lblTimeDelay.Size = new Size(109, 13);
            this.lblTimeDelay.TabIndex = 4;
            this.lblTimeDelay.Text = "Time Delay (seconds)";
            // 
            // nudTimeDelay
            // 
            this.nudTimeDelay.Location = new Point(12, 74);
            this.nudTimeDelay.Maximum = new Decimal(new int[] { 1000000, 0, 0, 0 });
            this.nudTimeDelay.Minimum = new Decimal(new int[] { 1, 0, 0, 0 });
            this.nudTimeDelay.Name = "nudTimeDelay";
            this.nudTimeDelay.Size = new Size(106, 20);
            this.nudTimeDelay.TabIndex = 3;
            this.nudTimeDelay.Value = new Decimal(new int[] { 1, 0, 0, 0 });
            this.nudTimeDelay.ValueChanged += new EventHandler(this.nudTimeDelay_ValueChanged);
            // 
            // nudNumImages
            // 
            this.nudNumImages.Location = new Point(12, 28);
            this.nudNumImages.Maximum = new Decimal(new int[] { 10000000, 0, 0, 0 });
            this.nudNumImages.Minimum = new Decimal(new int[] { 2, 0, 0, 0 });
            this.nudNumImages.Name = "nudNumImages";
            this.nudNumImages.Size = new Size(106, 20);
            this.nudNumImages.TabIndex = 2;
            this.nudNumImages.Value = new Decimal(new int[] { 10, 0, 0, 0 });
            this.nudNumImages.ValueChanged += new EventHandler(this.nudNumImages_ValueChanged);
            // 
            // btnStop
            // 
            this.btnStop.Enabled = false;
            this.btnStop.Location = new Point(146, 74);
            this.btnStop.Name = "btnStop";
            this.btnStop.Size = new Size(75, 23);
            this.btnStop.TabIndex = 1;
            this.btnStop.Text = "Stop";
            this.btnStop.UseVisualStyleBackColor = true;
            this.btnStop.Click += new EventHandler(this.bnStop_Click);
            // 
            // btnStart
            // 
            this.btnStart.Location = new Point(146, 25);
            this.btnStart.Name = "btnStart";
            this.btnStart.Size = new Size(75, 23);
            this.btnStart.TabIndex = 0;
            this.btnStart.Text = "Start";
            this.btnStart.UseVisualStyleBackColor = true;
            this.btnStart.Click += new EventHandler(this.bnStart_Click);
            // 
            // timerForSeries
            // 
            this.timerForSeries.Tick += new EventHandler(this.tSeries_Tick);
            // 
            // IDSTimedSeries
            // 
            this.AutoScaleDimensions = new SizeF(6F, 13F);
            this.AutoScaleMode = AutoScaleMode.Font;
            this.ClientSize = new Size(259, 237);
            this.Controls.Add(this.panelMain);
            this.FormBorderStyle = FormBorderStyle.FixedDialog;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "IDSTimedSeries";
            this.Text = "Timed Series";
            this.FormClosing += new FormClosingEventHandler(this.IDSTimedSeries_FormClosing);
            this.Load += new EventHandler(this.IDSTimedSeries_Load);
            this.panelMain.ResumeLayout(false);
            this.panelMain.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.nudTimeDelay)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.nudNumImages)).EndInit();
            this.ResumeLayout(false);
        }
    }
}
