/*
 * Handles the live window's display side: it opens the timed-series window, rebuilds the intensity
 * and pseudocolor lookup tables, turns raw frame samples into the 24bpp display bitmap, and keeps
 * the zoom rectangles, line profiles, child windows and plugins in step with each frame. Frame
 * data lives in LockableSharedData, and most methods here take that object's lock before reading
 * rawData or displayBitmap; the bitmap conversion expects its caller to hold it already. The
 * conversion indexes intensityLUT or pseudocolorLUT with raw sample values, so UpdateBitmapLUTS
 * must have built tables covering the current bit depth first. UpdateDisplaySize feeds
 * Update_Rects, whose fullRect is then used by Convert_Mouse_To_Image_Coord to map mouse points
 * onto image pixels.
 */
namespace Thorlabs.TELDEVIA.SolneNo
{
   /// <summary>
   /// UI for displaying Idscam image data.
   /// </summary>
   /// <seealso cref="System.Windows.Forms.Form" />
   /// <seealso cref="Thorlabs.TELDEVIA.ThorCamInterfaces.IPluginHost_v1" />
   /// <seealso cref="Thorlabs.TELDEVIA.ThorCamInterfaces.ILiveWindow" />
   public sealed partial class IDSLiveWindow : System.Windows.Forms.Form, Thorlabs.TELDEVIA.ThorCamInterfaces.IPluginHost_v1, Thorlabs.TELDEVIA.ThorCamInterfaces.ILiveWindow
   {
      /// <summary>
      /// Toolbar handler that stops acquisition, then creates the timed-series window on first use
      /// and toggles its visibility on every click. Every failure, including a failed stop, ends up
      /// in the single catch at the bottom and is reported as an error.
      /// </summary>
      private void tspTimedSeries_Click(object sender, System.EventArgs e)
      {
         try
         {
            lock (LockableSharedData)
            {
               // Stop runs while holding the same shared-data lock that the frame and bitmap code
               // in this file takes around rawData and displayBitmap.
               var stopError = LockableSharedData.camera.Acquisition.Stop();
               // A status other than SUCCESS throws, which skips the recording status update and
               // the window toggle below; the return code is turned into a user message and a
               // detailed message.
               if (stopError != uc480.Defines.Status.SUCCESS)
               {
                  throw new Thorlabs.TELDEVIA.Core.GeneralException(
                     "Error stopping camera acquisition: " + Thorlabs.TELDEVIA.ThorCamCore.IDSReturnCodes.GetPublicMessage(stopError),
                     Thorlabs.TELDEVIA.ThorCamCore.IDSReturnCodes.GetPrivateMessage(stopError));
               }
            }

            // This runs before the toggle, so it also happens on a click that hides an already
            // visible timed-series window.
            this.UpdateRecordingStatus(true);


            // The window is built only while the field is null; later clicks reuse the same
            // instance and only toggle it, so the handlers inside this block are attached to each
            // created window once.
            if (null == idsTimedSeries)
            {
               // Owner = this makes it a WinForms owned form, so it stays above the live window
               // and follows it when minimized; the cached frame count, delay and path preview
               // seed its fields.
               idsTimedSeries = new IDSTimedSeries(this.LockableSharedData, this.wndColor, this, this.timedSeriesFrameCount, this.timedSeriesTimeDelay, this.movieAndTimedSeriesSavePathPreview, this.MessageReporter) { Owner = this, TopLevel = true };

               // Positioning happens on the first Load and again each time a click is about to
               // make the window visible.
               idsTimedSeries.Load += (object o, System.EventArgs args) =>
               {
                  this.PositionForm(idsTimedSeries);
               };

               idsTimedSeries.Closed += (object o, System.EventArgs args) =>
               {
                  this.displayImageIsAnnotatedAlready = false;
               };

               // These three events are how the timed-series window reaches back into this window:
               // to hand over its frame count and delay, and to ask for the save configuration
               // tool.
               idsTimedSeries.CacheTimedSeriesFrameCountEvent += this.HandleCacheTimedSeriesFrameCountEvent;
               idsTimedSeries.CacheTimedSeriesTimeDelayEvent += this.HandleCacheTimedSeriesTimeDelayEvent;
               idsTimedSeries.RequestLaunchSaveConfigurationToolEvent += this.HandleRequestLaunchSaveConfigurationToolEvent;

               // On FormClosed the window is removed from the three notifications subscribed just
               // below, so a closed window no longer gets bit-depth, AVI-frame or save-path
               // changes.
               idsTimedSeries.FormClosed += (object o, System.Windows.Forms.FormClosedEventArgs args) =>
               {
                  this.SaveBitDepthChangedEvent -= this.idsTimedSeries.HandleSaveBitDepthChangedEvent;
                  this.RequestAddImageToAviTimedSeriesEvent -= this.idsTimedSeries.HandleRequestAddImageToAviTimedSeriesEvent;
                  this.saveConfigurationWindow.RecordingSavePathPreviewChangedEvent -= this.idsTimedSeries.HandleSavePathPreviewChangedEvent;
               };

               // These subscriptions sit inside the creation block, so each one is added once per
               // created window.
               this.SaveBitDepthChangedEvent += this.idsTimedSeries.HandleSaveBitDepthChangedEvent;
               this.RequestAddImageToAviTimedSeriesEvent += this.idsTimedSeries.HandleRequestAddImageToAviTimedSeriesEvent;
               this.saveConfigurationWindow.RecordingSavePathPreviewChangedEvent += this.idsTimedSeries.HandleSavePathPreviewChangedEvent;
            }

            this.ImageCompressionMethodChangedEvent += this.idsTimedSeries.HandleImageCompressionMethodChangedEvent;
            // The compression choice is pushed right away from the recording extension text: any
            // extension containing "LZW" selects IMAGE_COMPRESSION_ALG_LZW, anything else
            // IMAGE_COMPRESSION_ALG_NONE.
            this.ImageCompressionMethodChangedEvent?.Invoke(this.saveConfigurationWindow.RECORDINGFILEEXTENSION.Contains("LZW") ? Thorlabs.TELDEVIA.CoreInterfaces.IMAGE_COMPRESSION_ALG.IMAGE_COMPRESSION_ALG_LZW : Thorlabs.TELDEVIA.CoreInterfaces.IMAGE_COMPRESSION_ALG.IMAGE_COMPRESSION_ALG_NONE);

            // Positioning happens only on the transition to visible. A new window starts hidden,
            // so the first click positions and shows it, the second hides it, the third positions
            // and shows it again.
            if (idsTimedSeries.Visible == false)
            {
               this.PositionForm(idsTimedSeries);
            }
            idsTimedSeries.Visible = !idsTimedSeries.Visible;
         }
         catch (System.Exception ex)
         {
            // The message goes to the user and the full exception text, stack trace included, goes
            // along as detail.
            this.MessageReporter.ReportMessage(ex.Message, ex.ToString(), Thorlabs.TELDEVIA.CoreInterfaces.MessageTypeHint.MTH_ERROR);
         }
      }

      /// <summary>
      /// Updates the bitmap LUTS.
      /// </summary>
      private void UpdateBitmapLUTS(uint currentBitdepth)
      {
         // The tables are rebuilt only when the display range, bit depth or pseudocolor method
         // differs from the snapshot kept in the old* fields; the snapshot is refreshed after each
         // rebuild, so repeated calls with unchanged settings do no work.
         try
         {
            //cap the min / max intensity in case the user was at a high bitdepth
            //if they switch to a lower bitdepth.  We don't want them to be pointing
            //to an invalid portion of the histogram
            double bitdepthCap = System.Math.Pow(2, currentBitdepth) - 1;
            // The maximum is lowered to the new top code, and the minimum is kept at or below it. For
            // example, going from 12 to 8 bits caps a maximum of 4095 at 255. Listeners hear about
            // the change only when a cap actually happens.
            if (this.displayMaximumIntensity > bitdepthCap)
            {
               this.displayMaximumIntensity = bitdepthCap;
               this.displayMinimumIntensity = System.Math.Min(this.displayMinimumIntensity, bitdepthCap);
               this.AutoScaleIntensityCompleteEvent?.Invoke(this.displayMinimumIntensity, this.displayMaximumIntensity);
            }

            // Bit depth is stored after the cap so the comparison below sees both the capped range
            // and the new depth together.
            this.imageBitsPerChannel = currentBitdepth;

            // Intensities are doubles and are compared with a tolerance; the pseudocolor method is
            // compared as an object reference, not by its fields.
            if (
               (false == Thorlabs.TELDEVIA.Core.Utilities.IsAlmostEqualTo(this.oldDisplayMinimumIntensity, this.displayMinimumIntensity)) ||
               (false == Thorlabs.TELDEVIA.Core.Utilities.IsAlmostEqualTo(this.oldDisplayMaximumIntensity, this.displayMaximumIntensity)) ||
               (this.oldImageBitsPerChannel != this.imageBitsPerChannel) ||
               ((object)this.oldPseudocolorMethod != (object)this.pseudocolorMethod))
            {
               // Only one table is rebuilt per change: intensityLUT when pseudocolor is off,
               // pseudocolorLUT when it is on. The other table keeps whatever it held before.
               if (false == this.pseudocolorMethod.isUsingPseudocolor)
               {
                  // The range is truncated to whole codes by the uint casts, so a maximum of 200.9
                  // becomes 200 in the table.
                  this.intensityLUT = thorlabs_teldevia_core_cli.BitmapUtilities.GenerateIntensityLUT(
                     (uint)this.displayMinimumIntensity,
                     (uint)this.displayMaximumIntensity,
                     this.imageBitsPerChannel);
               }
               else
               {
                  // pseudocolorLUT is a two-dimensional table whose rows 0, 1 and 2 are read as
                  // blue, green and red by the conversion code, each row indexed by raw value.
                  this.pseudocolorLUT = thorlabs_teldevia_core_cli.BitmapUtilities.GeneratePseudoColor8BitLUT(
                     this.pseudocolorMethod.lut,
                     (uint)this.displayMinimumIntensity,
                     (uint)this.displayMaximumIntensity,
                     this.imageBitsPerChannel);
               }

               // The snapshot is copied field by field into oldPseudocolorMethod rather than by
               // replacing the reference.
               this.oldPseudocolorMethod.isUsingPseudocolor = this.pseudocolorMethod.isUsingPseudocolor;
               this.oldPseudocolorMethod.lutName = this.pseudocolorMethod.lutName;
               this.oldPseudocolorMethod.lut = this.pseudocolorMethod.lut;
               this.oldImageBitsPerChannel = this.imageBitsPerChannel;
               this.oldDisplayMinimumIntensity = this.displayMinimumIntensity;
               this.oldDisplayMaximumIntensity = this.displayMaximumIntensity;
            }
         }
         catch (System.Exception ex)
         {
            //We should never fail to convert a buffer into a bitmap by the time we're calling this.
            this.MessageReporter.ReportMessage("Unable to convert image to a bitmap.", ex.Message, Thorlabs.TELDEVIA.CoreInterfaces.MessageTypeHint.MTH_INFO);
            // On failure the snapshot is left untouched, so the next call still sees a difference
            // and tries the rebuild again; the range cap above has already been applied by then.
            return;
         }
      }

      /// <summary>
      /// Updates the cursor
      /// </summary>
      private void UpdateCursor()
      {
         // Priority order: ROI cropping or ROI dragging gives a cross; otherwise no annotation
         // mode gives the pan cursor, text mode an I-beam, and any other mode the annotate cursor.
         // A null custom cursor falls back to the No cursor.
         this.pbDisplay.Cursor = this.tsbCropToROI.Checked || this.IsDraggingROI
            ? System.Windows.Forms.Cursors.Cross :
            this.AnnotateMode == AnnotationMode.NONE
            ? this.panCursor ?? System.Windows.Forms.Cursors.No :
            this.AnnotateMode == AnnotationMode.TEXT
            ? System.Windows.Forms.Cursors.IBeam :
            this.annotateCursor ?? System.Windows.Forms.Cursors.No;
      }

      /// <summary>
      /// Fills displayBitmap from rawData through the lookup tables, choosing a converter by color
      /// mode and pseudocolor flag. The loops read rawData sequentially, three samples per pixel
      /// for packed data and one for mono, so rawData must hold at least imageWidth × imageHeight ×
      /// 3 or × 1 samples, and every sample must be a valid index into the table in use. Rows on
      /// the bitmap side are addressed with bmpData.Stride.
      /// </summary>
      private unsafe void UpdateDisplayBitmap_caller_must_lock_shared_data(IDSLiveWindowLockableSharedData lockableSharedData, int imageWidth, int imageHeight, int imageStride, uc480.Defines.ColorMode colorModeForCurrentImage)
      {
         // No frame has been received yet, so there is nothing to draw and displayBitmap is left
         // as it is, possibly null.
         if (lockableSharedData.rawData == null)
         {
            return;
         }

         // The bitmap is reused from frame to frame and is allocated only on the first frame or
         // when the image size changes.
         if (lockableSharedData.displayBitmap == null)
         {
            lockableSharedData.displayBitmap = new System.Drawing.Bitmap(
               imageWidth,
               imageHeight,
               System.Drawing.Imaging.PixelFormat.Format24bppRgb);
         }
         else if (lockableSharedData.displayBitmap.Width != imageWidth || lockableSharedData.displayBitmap.Height != imageHeight)
         {
            // The old bitmap is disposed before being replaced, so any other holder of that Bitmap
            // object, such as a plugin that received it, must not use it after a size change.
            this.LockableSharedData.displayBitmap.Dispose();
            this.LockableSharedData.displayBitmap = null;
            lockableSharedData.displayBitmap = new System.Drawing.Bitmap(
               imageWidth,
               imageHeight,
               System.Drawing.Imaging.PixelFormat.Format24bppRgb);
         }

         // this function refers to pseudocolorLUT, intensityLUT and displayBitmap.  Note that
         // displayBitmap gets re-allocated if the size of the image has changed.
         System.Drawing.Imaging.BitmapData bmpData = lockableSharedData.displayBitmap.LockBits(
            new System.Drawing.Rectangle(0, 0, imageWidth, imageHeight),
            System.Drawing.Imaging.ImageLockMode.WriteOnly,
            lockableSharedData.displayBitmap.PixelFormat);

         // Lock the bits.  This allows us to directly access the memory.
         byte* bmpDataPtr = (byte*)bmpData.Scan0.ToPointer();

         // Packed data with no pseudocolor: all three samples of a pixel go through the same
         // intensityLUT. The first sample lands at byte offset 2, which in GDI+ 24bpp memory
         // (stored blue, green, red) is the red byte.
         unsafe void InitColorBitmapFromPackedImageData()
         {
            fixed (byte* intPtr = &this.intensityLUT[0])
            {
               fixed (ushort* rawPtr = &lockableSharedData.rawData[0])
               {
                  // rawIter runs on across row ends, so rawData is read as rows of exactly
                  // imageWidth pixels with no padding, while the bitmap side jumps by Stride.
                  int rawIter = 0;
                  byte* bmpDataPtrMathOffset;
                  for (int y = 0; y < imageHeight; y++)
                  {
                     for (int x = 0; x < imageWidth; x++)
                     {
                        // Rows step by the bitmap's own stride, as in the mono loops. For a 24bpp
                        // bitmap GDI+ pads each row to a multiple of 4 bytes. For example, a width
                        // of 10 gives 30 bytes of pixels and a stride of 32.
                        bmpDataPtrMathOffset = bmpDataPtr + (y * bmpData.Stride) + (3 * x);

                        *(bmpDataPtrMathOffset + 2) = intPtr[rawPtr[rawIter++]];
                        *(bmpDataPtrMathOffset + 1) = intPtr[rawPtr[rawIter++]];
                        *bmpDataPtrMathOffset = intPtr[rawPtr[rawIter++]];
                     }
                  }
               }
            }
         }

         // Each channel looks up its own row of pseudocolorLUT (rows B, G, R, as
         // GeneratePseudoColor8BitLUT builds them and the frame path reads them). For a mono
         // camera sending BGR8Packed, the three samples of a pixel are normally equal, so the
         // result is one false colour per pixel.
         unsafe void InitColorBitmapFromPackedImageDataUsingLUT()
         {
            // C# rectangular arrays are row-major, so the address of element [row, 0] points at
            // the start of that row and ptr[v] reads column v of it; each row must be longer than
            // the largest raw value.
            fixed (byte* redPtr = &this.pseudocolorLUT[2, 0])
            {
               fixed (byte* greenPtr = &this.pseudocolorLUT[1, 0])
               {
                  fixed (byte* bluePtr = &this.pseudocolorLUT[0, 0])
                  {
                     fixed (ushort* rawPtr = &lockableSharedData.rawData[0])
                     {
                        int rawIter = 0;
                        byte* bmpDataPtrMathOffset;

                        for (int y = 0; y < imageHeight; y++)
                        {
                           for (int x = 0; x < imageWidth; x++)
                           {
                              bmpDataPtrMathOffset = bmpDataPtr + (y * bmpData.Stride) + (3 * x);

                              *(bmpDataPtrMathOffset + 2) = redPtr[rawPtr[rawIter++]];
                              *(bmpDataPtrMathOffset + 1) = greenPtr[rawPtr[rawIter++]];
                              *bmpDataPtrMathOffset = bluePtr[rawPtr[rawIter++]];
                           }
                        }
                     }
                  }
               }
            }
         }

         // Mono12 with no pseudocolor: one sample per pixel is looked up once and the same byte is
         // written to blue, green and red, which gives a gray pixel.
         unsafe void InitColorBitmapFromMono12ImageData()
         {
            fixed (byte* intPtr = &this.intensityLUT[0])
            {
               fixed (ushort* rawPtr = &lockableSharedData.rawData[0])
               {
                  int rawIter = 0;
                  byte* bmpDataPtrMathOffset;
                  for (int y = 0; y < imageHeight; y++)
                  {
                     for (int x = 0; x < imageWidth; x++)
                     {
                        bmpDataPtrMathOffset = bmpDataPtr + (y * bmpData.Stride) + (3 * x);
                        byte value = intPtr[rawPtr[rawIter++]]; //do the cast to byte just once
                        *bmpDataPtrMathOffset = value;
                        *(bmpDataPtrMathOffset + 1) = value;
                        *(bmpDataPtrMathOffset + 2) = value;
                     }
                  }
               }
            }
         }

         // One mono sample indexes all three pseudocolor rows, giving one false-color pixel; bytes
         // are written in memory order blue, green, red.
         unsafe void InitColorBitmapFromMono12ImageDataUsingLUT()
         {
            fixed (byte* redPtr = &this.pseudocolorLUT[2, 0])
            {
               fixed (byte* greenPtr = &this.pseudocolorLUT[1, 0])
               {
                  fixed (byte* bluePtr = &this.pseudocolorLUT[0, 0])
                  {
                     fixed (ushort* rawPtr = &lockableSharedData.rawData[0])
                     {
                        int rawIter = 0;
                        byte* bmpDataPtrMathOffset;
                        for (int y = 0; y < imageHeight; y++)
                        {
                           for (int x = 0; x < imageWidth; x++)
                           {
                              bmpDataPtrMathOffset = bmpDataPtr + (y * bmpData.Stride) + (3 * x);

                              int value = rawPtr[rawIter++];

                              *bmpDataPtrMathOffset = bluePtr[value];       //B
                              *(bmpDataPtrMathOffset + 1) = greenPtr[value]; //G
                              *(bmpDataPtrMathOffset + 2) = redPtr[value]; //R
                           }
                        }
                     }
                  }
               }
            }
         }

         // Same body as the Mono12 gray converter; the two differ only in the color mode that
         // selects them.
         unsafe void InitColorBitmapFromMono8ImageData()
         {
            fixed (byte* intPtr = &this.intensityLUT[0])
            {
               fixed (ushort* rawPtr = &lockableSharedData.rawData[0])
               {
                  int rawIter = 0;
                  byte* bmpDataPtrMathOffset;
                  for (int y = 0; y < imageHeight; y++)
                  {
                     for (int x = 0; x < imageWidth; x++)
                     {
                        bmpDataPtrMathOffset = bmpDataPtr + (y * bmpData.Stride) + (3 * x);
                        byte value = intPtr[rawPtr[rawIter++]]; //do the cast to byte just once
                        *bmpDataPtrMathOffset = value;
                        *(bmpDataPtrMathOffset + 1) = value;
                        *(bmpDataPtrMathOffset + 2) = value;
                     }
                  }
               }
            }
         }

         // Same body as the Mono12 pseudocolor converter.
         unsafe void InitColorBitmapFromMono8ImageDataUsingLUT()
         {
            fixed (byte* redPtr = &this.pseudocolorLUT[2, 0])
            {
               fixed (byte* greenPtr = &this.pseudocolorLUT[1, 0])
               {
                  fixed (byte* bluePtr = &this.pseudocolorLUT[0, 0])
                  {
                     fixed (ushort* rawPtr = &lockableSharedData.rawData[0])
                     {
                        int rawIter = 0;
                        byte* bmpDataPtrMathOffset;
                        for (int y = 0; y < imageHeight; y++)
                        {
                           for (int x = 0; x < imageWidth; x++)
                           {
                              bmpDataPtrMathOffset = bmpDataPtr + (y * bmpData.Stride) + (3 * x);

                              int value = rawPtr[rawIter++];

                              *bmpDataPtrMathOffset = bluePtr[value];       //B
                              *(bmpDataPtrMathOffset + 1) = greenPtr[value]; //G
                              *(bmpDataPtrMathOffset + 2) = redPtr[value]; //R
                           }
                        }
                     }
                  }
               }
            }
         }

         // The finally below releases the bitmap lock whichever converter runs and even if it
         // throws, for example on an out-of-range table index.
         try
         {
            switch (colorModeForCurrentImage)
            {
               case uc480.Defines.ColorMode.BGR8Packed:
                  {
                     // A color camera always goes through intensityLUT, whatever the pseudocolor
                     // setting; the pseudocolor tables apply to packed frames only when the camera
                     // is monochrome.
                     if (this.colorCamera)
                     {
                        InitColorBitmapFromPackedImageData();
                     }
                     else
                     {
                        if (false == this.pseudocolorMethod.isUsingPseudocolor)
                        {
                           InitColorBitmapFromPackedImageData();
                        }
                        else
                        {
                           InitColorBitmapFromPackedImageDataUsingLUT();
                        }
                     }
                  }
                  break;
               case uc480.Defines.ColorMode.Mono12:
                  {
                     // Monochrome, 12-bit Image Buffer / supported value is 2^12 - 1 max intensity
                     if (false == this.pseudocolorMethod.isUsingPseudocolor)
                     {
                        InitColorBitmapFromMono12ImageData();
                     }
                     else
                     {
                        InitColorBitmapFromMono12ImageDataUsingLUT();
                     }
                  }
                  break;
               case uc480.Defines.ColorMode.Mono8:
                  {
                     if (false == this.pseudocolorMethod.isUsingPseudocolor)
                     {
                        InitColorBitmapFromMono8ImageData();
                     }
                     else
                     {
                        InitColorBitmapFromMono8ImageDataUsingLUT();
                     }
                  }
                  break;
               // Any other color mode writes nothing, so the locked bitmap keeps the pixels it
               // already had.
               default:
                  break;
            }
         }
         finally
         {
            // Unlock the bits, also when a conversion throws.
            lockableSharedData.displayBitmap.UnlockBits(bmpData);
         }
      }

      /// <summary>
      /// Fits the whole image into the display box. invZoom is the larger of the two image-to-box
      /// ratios. For example, a 1280×1024 image in a 640×480 box gives 2.0 and about 2.133, so
      /// invZoom is about 2.133 and Update_Rects scales the image to 600×480.
      /// </summary>
      private void UpdateDisplaySize__can_be_invoked_on_worker_thread()
      {
         lock (LockableSharedData)
         {
            // If at least one camera function has been executed (e.g. camera started and stopped at least once)
            if (this.LockableSharedData.displayBitmap != null)
            {
               // The sizes are copied into floats so the ratios are not integer-divided; as ints,
               // 1024 / 480 would give 2 instead of about 2.133.
               float imageWidth = this.imageWidth_volatile;
               float imageHeight = this.imageHeight_volatile;

               float normalizedImageWidth = imageWidth / this.pbDisplay.Width;
               float normalizedImageHeight = imageHeight / this.pbDisplay.Height;
               float invZoom = System.Math.Max(normalizedImageWidth, normalizedImageHeight);

               // Both viewRect sides get the same factor, which keeps the aspect ratio; the origin
               // at 0,0 removes any pan.
               this.viewRect = new System.Drawing.RectangleF(
                  0,
                  0,
                  invZoom,
                  invZoom);

               // Update_Rects takes the same lock again; C# locks are reentrant for the thread
               // that already holds them.
               this.Update_Rects();

               this.RequestInvalidation__thread_safe();
            }
         }
      }

      /// <summary>
      /// For line profiles we always update the horizontal component, but only update the vertical component when the check box is
      /// enabled.  We group these operations together in a function so that all code paths that would update the displayed pixels also
      /// update the profiles at an appropriate framerate.  This function must be called from the UI thread.
      /// </summary>
      private void UpdateLineProfiles(bool UpdateHorizProfile, bool UpdateVertProfile)
      {
         // The line profile windows are controls, so a call from any thread other than the UI
         // thread throws instead of touching them.
         if (this.InvokeRequired)
         {
            throw new Thorlabs.TELDEVIA.Core.GeneralException("Internal error trying to update line profiles from a worker thread.", null);
         }

         ushort[] horizontalLineProfileData = null;
         ushort[] verticalLineProfileData = null;
         lock (this.LockableSharedData)
         {
            if (this.LockableSharedData.rawData != null) // camera has been started at least once
            {
               // A horizontal profile is captured only when the profile point maps inside the
               // displayed image while a bitmap exists, its window is visible, the line is shown,
               // and the caller asked for it.
               if (this.Convert_Mouse_To_Image_Coord(this.lineProfilePt, out System.Drawing.Point imagePoint) &&
                  (this.lineProfileWindowHorizontal?.Visible ?? false) && this.showHorizontalLine && UpdateHorizProfile)
               {
                  // Data other than Mono12 has three samples per pixel, so a row is imageWidth × 3
                  // samples. For example, width 1280 and Y = 10 copy 3840 samples starting at
                  // index 38400.
                  if (this.colorMode != uc480.Defines.ColorMode.Mono12)
                  {
                     horizontalLineProfileData = new ushort[this.imageWidth_volatile * 3];
                     for (int i = 0; i < horizontalLineProfileData.Length; i++)
                     {
                        horizontalLineProfileData[i] = this.LockableSharedData.rawData[imagePoint.Y * this.imageWidth_volatile * 3 + i];
                     }
                  }
                  else
                  {
                     horizontalLineProfileData = new ushort[this.imageWidth_volatile];
                     for (int i = 0; i < horizontalLineProfileData.Length; i++)
                     {
                        horizontalLineProfileData[i] = this.LockableSharedData.rawData[imagePoint.Y * this.imageWidth_volatile + i];
                     }
                  }
               }

               // The point is converted again for the vertical profile, with the same result as
               // above since nothing in between changes it.
               if (this.Convert_Mouse_To_Image_Coord(this.lineProfilePt, out imagePoint) &&
                  (this.lineProfileWindowVertical?.Visible ?? false) && this.showVerticalLine && UpdateVertProfile)
               {
                  if (this.colorMode != uc480.Defines.ColorMode.Mono12)
                  {
                     verticalLineProfileData = new ushort[this.imageHeight_volatile * 3];
                     // i steps by three through the output, and i / 3 is the image row. For
                     // example, i = 6 reads row 2 at rawData[2 × width × 3 + 3X] and the next two
                     // samples.
                     for (int i = 0; i < verticalLineProfileData.Length; i += 3)
                     {
                        verticalLineProfileData[i] = this.LockableSharedData.rawData[(i / 3) * this.imageWidth_volatile * 3 + 3 * imagePoint.X];
                        verticalLineProfileData[i + 1] = this.LockableSharedData.rawData[(i / 3) * this.imageWidth_volatile * 3 + 3 * imagePoint.X + 1];
                        verticalLineProfileData[i + 2] = this.LockableSharedData.rawData[(i / 3) * this.imageWidth_volatile * 3 + 3 * imagePoint.X + 2];
                     }
                  }
                  else
                  {
                     // Mono12 has one sample per pixel, so column X of row i is at rawData[i ×
                     // width + X].
                     verticalLineProfileData = new ushort[this.imageHeight_volatile];
                     for (int i = 0; i < verticalLineProfileData.Length; ++i)
                     {
                        verticalLineProfileData[i] = this.LockableSharedData.rawData[i * this.imageWidth_volatile + imagePoint.X];
                     }
                  }
               }
            }

            // The scale's top is the largest code at the current depth, for example 4095 at 12
            // bits or 255 at 8 bits.
            int rangeOfData = (int)(System.Math.Pow(2, this.imageBitsPerChannel) - 1);

            // A profile array left null, because its window is hidden or its line is off, sends
            // nothing to that window; 8-bit style data is sent with a fixed maximum of 255, Mono12
            // with a maximum derived from relevantBits.
            if (this.colorMode != uc480.Defines.ColorMode.Mono12)
            {
               if (this.lineProfileWindowHorizontal != null && horizontalLineProfileData != null)
               {
                  this.lineProfileWindowHorizontal.SetData(
                     dataParam: horizontalLineProfileData,
                     maxValParam: 255,
                     styleParam: this.colorCamera ? LineProfileWindow.DataStructure.RGB_24Bit : LineProfileWindow.DataStructure.RGB_GRAY_24Bit,
                     minScaleValue: 0,
                     maxScaleValue: rangeOfData,
                     bitDepth: (int)this.imageBitsPerChannel,
                     label: System.String.Empty,
                     imageType: System.String.Empty);
               }

               if (this.lineProfileWindowVertical != null && verticalLineProfileData != null)
               {
                  this.lineProfileWindowVertical.SetData(
                     dataParam: verticalLineProfileData,
                     maxValParam: 255,
                     styleParam: this.colorCamera ? LineProfileWindow.DataStructure.RGB_24Bit : LineProfileWindow.DataStructure.RGB_GRAY_24Bit,
                     minScaleValue: 0,
                     maxScaleValue: rangeOfData,
                     bitDepth: (int)this.imageBitsPerChannel,
                     label: System.String.Empty,
                     imageType: System.String.Empty);
               }
            }
            else
            {
               if (this.lineProfileWindowHorizontal != null && horizontalLineProfileData != null)
               {
                  this.lineProfileWindowHorizontal.SetData(
                     dataParam: horizontalLineProfileData,
                     maxValParam: (ushort)(System.Math.Pow(2.0, this.relevantBits) - 1),
                     styleParam: LineProfileWindow.DataStructure.GRAY_12bit,
                     minScaleValue: 0,
                     maxScaleValue: rangeOfData,
                     bitDepth: (int)this.imageBitsPerChannel,
                     label: System.String.Empty,
                     imageType: System.String.Empty);
               }

               if (this.lineProfileWindowVertical != null && verticalLineProfileData != null)
               {
                  this.lineProfileWindowVertical.SetData(
                     dataParam: verticalLineProfileData,
                     maxValParam: (ushort)(System.Math.Pow(2.0, this.relevantBits) - 1),
                     styleParam: LineProfileWindow.DataStructure.GRAY_12bit,
                     minScaleValue: 0,
                     maxScaleValue: rangeOfData,
                     bitDepth: (int)this.imageBitsPerChannel,
                     label: System.String.Empty,
                     imageType: System.String.Empty);
               }
            }

            // The display is asked to repaint on every call, even when no profile data was
            // collected.
            this.RequestInvalidation__thread_safe();
         }
      }

      /// <summary>
      /// Returns the path a recording or timed series should be written to, or an empty string when
      /// the user cancels the dialog, declines the MJPEG size warning, or the path cannot be
      /// written. With quick save off the user picks the path in a dialog; with it on the path is
      /// built from the save configuration. Both routes announce the compression method and save
      /// bit depth before the write-access check.
      /// </summary>
      internal string UpdateRecordingAndTimedSeriesSaveInformationForClient()
      {
         // Encourage the user to not exceed these dimensions with AVI (specifically default windows codec video writer)
         bool WarnUserAboutBadMJPEGDimensions()
         {
            // Either side above 2048 triggers the warning. For example, 2448×2048 warns because of
            // the width, while 2048×2048 does not. Only Cancel aborts; OK goes on.
            if (this.imageWidth_volatile > 2048 || this.imageHeight_volatile > 2048)
            {
               if (System.Windows.Forms.MessageBox.Show(
                     "You are trying to create a Motion JPEG video with an image dimension greater than 2048.  This will still be readable by ImageJ and other 3rd party players, but the default Windows codec will have problems.",
                     "Warning!",
                     System.Windows.Forms.MessageBoxButtons.OKCancel) == System.Windows.Forms.DialogResult.Cancel)
               {
                  return false;
               }
            }

            return true;
         }

         string finalAviSavePath = string.Empty;
         if (false == saveConfigurationWindow.QUICKSAVEISENABLED)
         {
            //If feeding in extension like filter*.avi the '*' gets expanded automatically to the name of the file selected from
            //the save dialog.  If this bit depth changed event isn't applied before exiting this function, since it results in
            //a reallocation of the camera's image buffers, the .tif is saved out as a grayscale image buffer with no recognized
            //image contrast scaling.  This part lets the user get the contrast scale as they see it before saving the tif to the
            //desired location.
            using (System.Windows.Forms.SaveFileDialog saveFileDialog = new System.Windows.Forms.SaveFileDialog())
            {
               // Since the first test excludes Mono12, the net effect is that Mono12 gets the
               // mono12 filter and every other mode gets the standard filter.
               if (this.colorCamera && this.colorMode != uc480.Defines.ColorMode.Mono12)
               {
                  saveFileDialog.Filter = standardRecordingSaveFilter;
               }
               else if (this.colorMode == uc480.Defines.ColorMode.Mono12)
               {
                  //12-bit
                  saveFileDialog.Filter = mono12RecordingSaveFilter;
               }
               else
               {
                  //Standard 8-bit Monochrome - these are the same options as Color cameras.
                  saveFileDialog.Filter = standardRecordingSaveFilter;
               }

               //Ensure the user gets the directory they're used to, instead of defaulting back to Desktop every time
               saveFileDialog.InitialDirectory = saveConfigurationWindow.LASTSAVEFOLDERPATH;

               if (saveFileDialog.ShowDialog(this) != System.Windows.Forms.DialogResult.OK)
               {
                  // A cancelled dialog returns before any event fires, so nothing downstream
                  // changes.
                  return string.Empty;
               }

               finalAviSavePath = saveFileDialog.FileName; //saveFileDialog.FileName includes file extension given the user selection.
               string fileExtension = System.IO.Path.GetExtension(finalAviSavePath);
               Thorlabs.TELDEVIA.Core.Verify.IsNotNull(fileExtension, nameof(fileExtension));

               // The test is a substring match on the extension, so any extension containing
               // ".avi" is treated as AVI.
               if (fileExtension.Contains(".avi"))
               {
                  if (false == WarnUserAboutBadMJPEGDimensions())
                  {
                     return string.Empty;
                  }
               }

               // Determine LZW internally when filter is selected.
               Thorlabs.TELDEVIA.CoreInterfaces.IMAGE_COMPRESSION_ALG compression =
                  (saveFileDialog.FilterIndex == 2 || saveFileDialog.FilterIndex == 5)
                  ? Thorlabs.TELDEVIA.CoreInterfaces.IMAGE_COMPRESSION_ALG.IMAGE_COMPRESSION_ALG_LZW
                  : Thorlabs.TELDEVIA.CoreInterfaces.IMAGE_COMPRESSION_ALG.IMAGE_COMPRESSION_ALG_NONE;
               // SaveFileDialog.FilterIndex is 1-based, so the second and fifth entries of the
               // chosen filter select LZW; every other entry selects no compression.
               this.ImageCompressionMethodChangedEvent?.Invoke(compression);

               if (this.SaveBitDepthChangedEvent != null)
               {
                  // Entries 1 to 3 save 8 bits per channel and entry 4 and above 16. For example,
                  // entry 5 gives LZW at 16 bits.
                  short bitDepth = saveFileDialog.FilterIndex < 4
                     ? (short)8
                     : (short)16;
                  this.SaveBitDepthChangedEvent.Invoke(bitDepth, (short)this.relevantBits);
               }
            }
         }
         else
         {
            //An important note here: we have to do the contrast scaling for Monochrome images inside of the TIFF writer
            //rather than actually doing the stretch to the lookup table itself as we're highly multithreaded and do not
            //have an extra couple of bitmaps to stretch to when preprocessing on the main camera acquisition thread.
            string aviFormat = ".tif";
            // Quick save writes TIFF unless the configured extension contains ".avi"; only then is
            // the MJPEG size warning shown.
            if (this.saveConfigurationWindow.RECORDINGFILEEXTENSION.Contains(".avi"))
            {
               if (false == WarnUserAboutBadMJPEGDimensions())
               {
                  return string.Empty;
               }

               aviFormat = ".avi";
            }

            //Do this when recording starts instead of when checkbox is checked to minimize resource locking issues.
            this.ImageCompressionMethodChangedEvent?.Invoke(this.saveConfigurationWindow.RECORDINGFILEEXTENSION.Contains("LZW") ? Thorlabs.TELDEVIA.CoreInterfaces.IMAGE_COMPRESSION_ALG.IMAGE_COMPRESSION_ALG_LZW : Thorlabs.TELDEVIA.CoreInterfaces.IMAGE_COMPRESSION_ALG.IMAGE_COMPRESSION_ALG_NONE);
            this.SaveBitDepthChangedEvent?.Invoke(this.saveConfigurationWindow.RequestedBitDepth_forRecordingAndTimedSeries, (short)this.relevantBits);

            // The folder and file name are joined with the platform separator and then handed,
            // with the chosen extension, to GenerateFinalSavePath to form the final path.
            string recordingSavePath = this.saveConfigurationWindow.FOLDERPATH + System.IO.Path.DirectorySeparatorChar + this.saveConfigurationWindow.FILENAME;

            finalAviSavePath = GenerateFinalSavePath(recordingSavePath, aviFormat);
         }

         // This check covers both routes; when it fails, the compression and bit-depth events have
         // already fired even though an empty path is returned.
         if (false == this.IsFileWriteAccessAvailable(finalAviSavePath))
         {
            return string.Empty;
         }

         // The last folder is remembered only for a non-empty path, so the next dialog opens
         // there.
         if (false == string.IsNullOrEmpty(finalAviSavePath))
         {
            this.saveConfigurationWindow.LASTSAVEFOLDERPATH = System.IO.Path.GetDirectoryName(finalAviSavePath);
         }

         string saveFileExtension = System.IO.Path.GetExtension(finalAviSavePath);
         Thorlabs.TELDEVIA.Core.Verify.IsNotNull(saveFileExtension, nameof(saveFileExtension));

         // Timed-series AVI saving is flagged only for an AVI extension while the timed-series
         // window exists and is visible; a null window compares unequal to true and gives false.
         this.isSavingAVITimedSeries = saveFileExtension.Contains(".avi") && this.idsTimedSeries?.Visible == true;

         // The last argument is true when the extension contains ".tif".
         this.AnnounceSaveInformation("Last Recording Saved: ", finalAviSavePath, saveFileExtension.Contains(".tif"));

         return finalAviSavePath;
      }

      /// <summary>
      /// Runs the per-frame UI refresh under the shared-data lock: histogram, profiles, pixel peek,
      /// plugin notifications, display size, frame count and status text. Each step has its own
      /// try/catch that reports at info level, so one failing child window does not stop the others
      /// for that frame.
      /// </summary>
      private void UpdateUIAfterNotificationCallback()
      {
         lock (this.LockableSharedData)
         {
            //Update histogram.
            if (this.thorCamHistogram?.Visible == true)
            {
               try
               {
                  // The histogram is skipped until a first frame exists, and it is computed over
                  // the whole image rectangle, not the ROI.
                  if (this.LockableSharedData.rawData != null)
                  {
                     System.Drawing.Rectangle rectangle = new System.Drawing.Rectangle(0, 0, this.imageWidth_volatile, this.imageHeight_volatile);
                     Thorlabs.TELDEVIA.Core.Utilities.GenerateHistogram(
                        this.LockableSharedData.rawData,
                        (uint)this.imageWidth_volatile,
                        this.LockableSharedData.NumberOfColorChannelsForCurrentImage,
                        this.imageBitsPerChannel,
                        this.LockableSharedData.ImageDataFormatForCurrentImage,
                        rectangle,
                        out int[][] data);

                     this.thorCamHistogram.SetImageData(
                        this.LockableSharedData.rawData,
                        this.LockableSharedData.NumberOfColorChannelsForCurrentImage,
                        this.imageBitsPerChannel,
                        this.LockableSharedData.ImageDataFormatForCurrentImage,
                        0,
                        (int)(System.Math.Pow(2, this.imageBitsPerChannel) - 1),
                        System.String.Empty,
                        "Intensity",
                        data);
                  }
               }
               catch (System.Exception ex)
               {
                  //ok to swallow this because we periodically attempt to update this child window.
                  this.MessageReporter.ReportMessage(ex.Message, ex.Message, Thorlabs.TELDEVIA.CoreInterfaces.MessageTypeHint.MTH_INFO);
               }
            }

            try
            {
               this.PerformProfile();
            }
            catch (System.Exception ex)
            {
               this.MessageReporter.ReportMessage(ex.Message, ex.ToString(), Thorlabs.TELDEVIA.CoreInterfaces.MessageTypeHint.MTH_INFO);
            }

            if (this.pixelPeekDialog?.Visible ?? false)
            {
               // The data style uses the same mapping as the line profiles: Mono12 is 12-bit gray,
               // a mono camera's packed data is RGB gray, and a color camera's is RGB.
               LineProfileWindow.DataStructure type = LineProfileWindow.DataStructure.RGB_24Bit;
               if (this.colorMode == uc480.Defines.ColorMode.Mono12)
               {
                  type = LineProfileWindow.DataStructure.GRAY_12bit;
               }
               else if (false == this.colorCamera)
               {
                  type = LineProfileWindow.DataStructure.RGB_GRAY_24Bit;
               }

               int rangeOfData = (int)(System.Math.Pow(2, this.imageBitsPerChannel) - 1);

               try
               {
                  this.pixelPeekDialog.SetData(this.LockableSharedData.rawData,
                     imageWidth_volatile,
                     imageHeight_volatile,
                     type,
                     0,
                     rangeOfData,
                     (int)this.imageBitsPerChannel,
                     System.String.Empty);
               }
               catch (System.Exception ex)
               {
                  //ok to swallow this because we periodically attempt to update this child window.
                  this.MessageReporter.ReportMessage(ex.Message, ex.ToString(), Thorlabs.TELDEVIA.CoreInterfaces.MessageTypeHint.MTH_INFO);
               }
            }

            try
            {
               // Plugins always receive the raw data described as three channels at 8 bits,
               // whatever the current color mode.
               Thorlabs.TELDEVIA.ThorCamInterfaces.PluginEvents.Host_UpdateData(
               Host: this,
               Data: new Thorlabs.TELDEVIA.ThorCamInterfaces.ImageData(this.LockableSharedData.rawData,
                   width: this.imageWidth_volatile,
                   height: this.imageHeight_volatile,
                   numberOfColorChannels: 3,
                   bitDepth: 8));
            }
            catch (System.Exception ex)
            {
               this.MessageReporter.ReportMessage(ex.Message, ex.ToString(), Thorlabs.TELDEVIA.CoreInterfaces.MessageTypeHint.MTH_INFO);
            }

            try
            {
               // Plugins get the shared display bitmap itself, together with the received-frame
               // count cast to uint.
               Thorlabs.TELDEVIA.ThorCamInterfaces.PluginEvents.Host_UpdateBitmap(
               Host: this,
               Bitmap: this.LockableSharedData.displayBitmap,
               Adjunct_FrameCounter: (uint)this.LockableSharedData.NumberOfFramesReceived);
            }
            catch (System.Exception ex)
            {
               this.MessageReporter.ReportMessage(ex.Message, ex.ToString(), Thorlabs.TELDEVIA.CoreInterfaces.MessageTypeHint.MTH_INFO);
            }

            // The flag is cleared before the resize so that one request causes only one resize.
            if (this.updateDisplaySizeRequested)
            {
               this.updateDisplaySizeRequested = false;
               this.UpdateDisplaySize__can_be_invoked_on_worker_thread();
            }

            if (this.idsSettingsDialog != null)
            {
               try
               {
                  // With no movie dialog open, the closed-status argument defaults to true.
                  this.idsSettingsDialog.UpdateNumberOfFrames(this.LockableSharedData.NumberOfFramesReceived, this.idsSaveMovieDialog?.ClosedStatus ?? true);
               }
               catch (System.Exception ex)
               {
                  //ok to swallow this because we periodically attempt to update this child window.
                  this.MessageReporter.ReportMessage(ex.Message, ex.ToString(), Thorlabs.TELDEVIA.CoreInterfaces.MessageTypeHint.MTH_INFO);
               }
            }

            try
            {
               this.UpdateXYIStatus();
            }
            catch (System.Exception ex)
            {
               this.MessageReporter.ReportMessage(ex.Message, ex.ToString(), Thorlabs.TELDEVIA.CoreInterfaces.MessageTypeHint.MTH_INFO);
            }

            // The flag is checked again here, so a request set while the steps in between ran is
            // still handled in this pass.
            if (this.updateDisplaySizeRequested)
            {
               this.updateDisplaySizeRequested = false;
               this.UpdateDisplaySize__can_be_invoked_on_worker_thread();
            }
         }
      }

      /// <summary>
      /// This is where we recalculate any rects for the current size of the display.
      /// </summary>
      private void Update_Rects()
      {
         // Recomputes fullRect, the display rectangle the whole image maps to, from viewRect and
         // the box size. The ROI and the line profile point are then rescaled around the fullRect
         // origin by the ratio of the new size to the old, so they stay over the same image
         // pixels. For example, if fullRect doubles from 300 to 600 wide, an ROI 50 pixels from
         // the old left edge moves to 100 pixels from the new one.
         lock (this.LockableSharedData)
         {
            // If at least one camera function has been executed (e.g. camera started and stopped at least once)
            if (this.LockableSharedData.displayBitmap != null)
            {
               System.Drawing.RectangleF oldFullRect = this.fullRect;

               // Offsets and sizes are rounded to whole display pixels before being stored as
               // floats.
               float xOffset = (int)System.Math.Round(this.viewRect.X * this.pbDisplay.Width / this.viewRect.Width);
               float yOffset = (int)System.Math.Round(this.viewRect.Y * this.pbDisplay.Height / this.viewRect.Height);
               float scaledImageWidth = (int)System.Math.Round(this.imageWidth_volatile / this.viewRect.Width);
               float scaledImageHeight = (int)System.Math.Round(this.imageHeight_volatile / this.viewRect.Height);

               // The offsets are negated because panning the view right moves the image left on
               // screen.
               this.fullRect = new System.Drawing.RectangleF(
                  -xOffset,
                  -yOffset,
                  scaledImageWidth,
                  scaledImageHeight);

               float normWidthScaleFactor = this.fullRect.Width / oldFullRect.Width;
               float normHeightScaleFactor = this.fullRect.Height / oldFullRect.Height;

               float stretchXOffset = this.roiRectangleF.X - oldFullRect.X;
               float stretchYOffset = this.roiRectangleF.Y - oldFullRect.Y;

               this.roiRectangleF = new System.Drawing.RectangleF(
                  this.fullRect.X + stretchXOffset * normWidthScaleFactor,
                  this.fullRect.Y + stretchYOffset * normHeightScaleFactor,
                  this.roiRectangleF.Width * normWidthScaleFactor,
                  this.roiRectangleF.Height * normHeightScaleFactor);

               // update the line profile location so it's tracking the same pixel it was last drawn on
               float profileStretchXOffset = this.lineProfilePt.X - oldFullRect.X;
               float profileStretchYOffset = this.lineProfilePt.Y - oldFullRect.Y;
               this.lineProfilePt = new System.Drawing.Point(
                  (int)System.Math.Round(this.fullRect.X + profileStretchXOffset * normWidthScaleFactor),
                  (int)System.Math.Round(this.fullRect.Y + profileStretchYOffset * normHeightScaleFactor));
            }
         }
      }

      /// <summary>
      /// Maps a display point linearly onto image pixels: x = imageWidth × (mouseX − fullRect.X) /
      /// fullRect.Width, rounded, and the same for y. For example, fullRect.X 20 and width 600 with
      /// a 1280-wide image map mouse X 320 to pixel 640. ImgPt is filled even when the result is
      /// false.
      /// </summary>
      private bool Convert_Mouse_To_Image_Coord(System.Drawing.Point PtMouse, out System.Drawing.Point ImgPt)
      {
         // A point outside the displayed image still gets its projected coordinates, which can lie
         // outside the image, but the method returns false.
         if (this.fullRect.Contains(PtMouse) == false)
         {
            int imageXPos = (int)System.Math.Round(this.imageWidth_volatile * (PtMouse.X - this.fullRect.X) / this.fullRect.Width);
            int imageYPos = (int)System.Math.Round(this.imageHeight_volatile * (PtMouse.Y - this.fullRect.Y) / this.fullRect.Height);

            ImgPt = new System.Drawing.Point(imageXPos, imageYPos);
            return false;
         }

         int xPos = (int)System.Math.Round(this.imageWidth_volatile * (PtMouse.X - this.fullRect.X) / this.fullRect.Width);
         int yPos = (int)System.Math.Round(this.imageHeight_volatile * (PtMouse.Y - this.fullRect.Y) / this.fullRect.Height);
         ImgPt = new System.Drawing.Point(xPos, yPos);
         // Inside the image the result is true only once a display bitmap exists; the caller in
         // this file holds the shared-data lock while calling it.
         return this.LockableSharedData.displayBitmap != null;
      }

      private void UpdateFrameGroup()
      {
         // F1 rounds to one decimal in the current culture. For example, fps 29.97 and frame 120
         // give "FPS = 30.0  Frame = 120".
         this.tsslFrameGroup.Text = "FPS = " + this.frameGroupData.fps.ToString("F1") + "  Frame = " + this.frameGroupData.frameNumber.ToString();
      }
   }
}
