using System;
using System.Diagnostics;
using System.Drawing;
using System.IO;
using System.Windows.Forms;
using Thorlabs.TELDEVIA.ThorCamInterfaces;
using uc480.Defines;
using Defines = uc480.Defines;
using Thorlabs.TELDEVIA.Core;
using Thorlabs.TELDEVIA.ThorCamCore;

namespace Thorlabs.TELDEVIA.SolneNo
{
	public sealed partial class IDSLiveWindow : Form, IPluginHost_v1, ILiveWindow
	{
		#region Events
		// this event is raised by this class (i.e., this class is the event source)
		public event RequestAddImageToAviTimedSeriesHandler RequestAddImageToAviTimedSeriesEvent;

		public event SaveBitDepthChangedHandler SaveBitDepthChangedEvent;
		#endregion

		#region Event Handlers
		private void PixelPeekDialog_OnVisibleChanged ( object sender , EventArgs args )
		{
			if ( pixelPeekDialog == null || !pixelPeekDialog.Visible ) {
				return;
			}

			try {
				// set the data
				LineProfileWindow.DataStructure dataDim = LineProfileWindow.DataStructure.RGB_24Bit;
				// Mono12 is checked first, so it is treated as 12-bit gray even on a colour
				// camera. Other modes on a mono camera use the gray 24-bit layout.
				if ( colorMode == Defines.ColorMode.Mono12 ) {
					dataDim = LineProfileWindow.DataStructure.GRAY_12bit;
				}
				else if ( !colorCamera ) {
					dataDim = LineProfileWindow.DataStructure.RGB_GRAY_24Bit;
				}
				// 2^bits - 1 is the largest sample value. For example, 12 bits gives 4095 and 8
				// bits gives 255.
				int displayMax = ((int)Math.Pow(2, imageBitsPerChannel)) - 1; // compute the max value we can get as a gray value
				pixelPeekDialog.SetData(LockableSharedData.rawData, imageWidth_volatile, imageHeight_volatile, dataDim, 0, displayMax, (int)imageBitsPerChannel, String.Empty);

			}
			catch ( Exception e ) {
				MessageReporter.ReportMessage(e.Message, e.ToString(), CoreInterfaces.MessageTypeHint.ErrorMessage);
			}
		}
		
		private void PluginDropDown_ItemClicked(object sender, ToolStripItemClickedEventArgs e)
		{
			try {
				// The Tag of each plugin menu item is expected to hold the plugin instance. Any
				// other value throws InvalidCastException, which is caught and reported below.
				IThorCamPlugin_v1 plugin = (IThorCamPlugin_v1) e.ClickedItem.Tag;
				plugin.Initialize(this, wndColor, null);

				if ( !(plugin.HasGUI) ) {
					return;
				}

				TogglePluginGUI(ref plugin);
			}
			catch ( Exception ex ) {
				MessageReporter.ReportMessage(ex.Message, ex.ToString(), CoreInterfaces.MessageTypeHint.General);
			}
		}

		private void PluginEvents_Host_HostEnabledEvent ( IPluginHost_v1 handle , bool enable )
		{
			try {
				// All plugin host events are shared, so each handler ignores calls addressed to
				// another host.
				if ( handle != this ) {
					return;
				}

				tsbVideo.Enabled = enable;
				tsbFrame.Enabled = enable;
				tsbContinuousTrigger.Enabled = enable;
				tsbSnapshotTrigger.Enabled = enable;
				tsbTimedSeries.Enabled = enable;
			}
			catch ( Exception core ) {
				MessageReporter.ReportMessage(core.Message, core.ToString(), CoreInterfaces.MessageTypeHint.General);
			}
		}

		private void PluginEvents_Host_OverlayFromPluginEvent ( IPluginHost_v1 handle , Bitmap bmp )
		{
			try {
				if ( handle != this ) {
					return;
				}

				// The bitmap is swapped under the lock because painting reads it from the shared
				// data.
				lock ( LockableSharedData ) {
					LockableSharedData.pluginOverlayBitmap = bmp;
				}
				RequestInvalidation__thread_safe();
			}
			catch ( Exception e ) {
				MessageReporter.ReportMessage(e.Message, e.ToString(), CoreInterfaces.MessageTypeHint.General);
			}
		}

		private void PluginEvents_Host_PluginClosingEvent ( IPluginHost_v1 handle , Form sender )
		{
			try {
				// nothing to do
			}
			catch ( Exception core ) {
				MessageReporter.ReportMessage(core.Message, core.ToString(), CoreInterfaces.MessageTypeHint.General);
			}
		}

		private void PluginEvents_Host_RepaintDisplayEvent ( IPluginHost_v1 handle )
		{
			try {
				if ( handle == this ) {
					RequestInvalidation__thread_safe();
				}
			}
			catch ( Exception core ) {
				MessageReporter.ReportMessage(core.Message, core.ToString(), CoreInterfaces.MessageTypeHint.General);
			}
		}

		// Plugin requests for a snapshot or live video run the toolbar buttons' own actions.
		private void PluginEvents_Host_PerformSnapshotEvent ( IPluginHost_v1 handle )
		{
			if ( handle == this ) {
				BeginInvoke(new Action(() => tsbFrame_Click(this, EventArgs.Empty)));
			}
		}

		private void PluginEvents_Host_StartVideoEvent ( IPluginHost_v1 handle )
		{
			if ( handle == this && !tsbVideo.Checked ) {
				BeginInvoke(new Action(() => tsbVideo_Click(this, EventArgs.Empty)));
			}
		}

		private void PluginEvents_Host_StopVideoEvent ( IPluginHost_v1 handle )
		{
			if ( handle == this && tsbVideo.Checked ) {
				BeginInvoke(new Action(() => tsbVideo_Click(this, EventArgs.Empty)));
			}
		}

		private void PluginEvents_Host_ResetClickCounterPointsEvent ( IPluginHost_v1 handle )
		{
			try {
				if ( handle != this ) {
					return;
				}

				clickPts.Clear();
				RequestInvalidation__thread_safe();
			}
			catch ( Exception core ) {
				MessageReporter.ReportMessage(core.Message, core.ToString(), CoreInterfaces.MessageTypeHint.General);
			}
		}

		/// <summary>
		/// Positions a popup dialog (assumed not visible) so that it appears near this LiveWindow form
		/// </summary>
		/// <param name="formDialog"></param>
		private void PositionForm ( Form formDialog )
		{
			formDialog.StartPosition = FormStartPosition.Manual;
			// Tag holds this window's location from the last positioning. The dialog is moved
			// again only when this window has moved since then, so a dialog the user dragged stays
			// put otherwise.
			if ( formDialog.Tag == null ) {
				formDialog.Location = GetPopupStartPosition(formDialog);
				formDialog.Tag = new Point(Location.X, Location.Y);
			}
			else {
				Point prevLocation = (Point) formDialog.Tag;
				Point curLocation = new Point(Location.X, Location.Y);

				if ( prevLocation != curLocation ) {
					formDialog.Location = GetPopupStartPosition(formDialog);
					formDialog.Tag = curLocation;
				}
			}
		}
		#endregion

		internal void UpdateRecordingStatus ( bool isRecording )
		{
			tsbCreateMovie.Enabled = !isRecording;
			tsbTimedSeries.Enabled = !isRecording;
			tsbQuickSaveSetup.Enabled = !isRecording;
		}

		private void RefreshTimerOnTick ( object sender , EventArgs eventArgs )
		{
			try {
				// Both flags are read and cleared under the same lock their setters use elsewhere,
				// so a request made during this tick is seen on the next one rather than lost.
				lock ( LockableSharedData ) {
					if ( LockableSharedData.UIRefreshRequested ) {
						LockableSharedData.UIRefreshRequested = false;
						UpdateUIAfterNotificationCallback();
					}

					// Invalidate runs on the timer's UI thread. The __thread_safe request methods
					// only set a flag, so other threads never touch the control directly.
					if ( !invalidationRequested ) {
						return;
					}

					invalidationRequested = false;
					pbDisplay.Invalidate();
				}
			}
			catch ( Exception ex ) {
				MessageReporter.ReportMessage(ex.Message, ex.ToString(), CoreInterfaces.MessageTypeHint.ErrorMessage);
			}
		}

		private void RequestDisplaySizeUpdated__thread_safe ()
		{
			// Only sets a flag. The work is done later by whoever polls it on the UI thread.
			updateDisplaySizeRequested = true;
		}

		private void RequestInvalidation__thread_safe ()
		{
			invalidationRequested = true;
		}

		public void ResetAllCameraSettings()
		{
			lock ( LockableSharedData ) {
				// The reset runs under the lock so it does not overlap frame handling that uses
				// the camera.
				Defines.Status status = LockableSharedData.camera.Parameter.ResetToDefault();
				if ( status != uc480.Defines.Status.SUCCESS ) {
					throw new Core.GeneralException("Error resetting camera settings to defaults: " + IDSReturnCodes.GetPublicMessage(status), IDSReturnCodes.GetPrivateMessage(status));
				}
			}

			// Without a subscriber to reopen the window, the form closes itself after the reset,
			// so it never keeps showing stale settings.
			if ( OnCloseAndReopenLiveWindowRequested == null ) {
				Core.Debugging.Break();
				this.Close();
				return;
			}
			
			OnCloseAndReopenLiveWindowRequested.Invoke(this);
		}

		public void ResetNumberOfFramesReceived()
		{
			try {
				lock ( LockableSharedData ) {
					LockableSharedData.NumberOfFramesReceived = 0;
					LockableSharedData.IsNumberOfFramesReceivedReset = true;
				}
			}
			catch ( Exception core ) {
				MessageReporter.ReportMessage(core.Message, core.ToString(), CoreInterfaces.MessageTypeHint.General);
			}
		}

		#region Private Event Handlers
		private void saveProfileToolStripMenuItem_Click ( object sender , EventArgs e )
		{
			try {

				SaveFileDialog saveFileDialog = new SaveFileDialog
				{
					Title = "Save Camera Profile",
					Filter = "Thorlabs Camera Profile (.tcp)|*.tcp"
				};

				if ( saveFileDialog.ShowDialog() != DialogResult.OK ) {
					return;
				}

				lock ( LockableSharedData ) {
					Defines.Status status = LockableSharedData.camera.Parameter.Save(saveFileDialog.FileName);
					if ( status != uc480.Defines.Status.SUCCESS ) {
						throw new Core.GeneralException("Error saving parameters to camera: " + IDSReturnCodes.GetPublicMessage(status), IDSReturnCodes.GetPrivateMessage(status));
					}
				}

			}
			catch ( Exception core ) {
				MessageReporter.ReportMessage(core.Message, core.ToString(), CoreInterfaces.MessageTypeHint.General);
			}
		}
		#endregion

		private void SelectPanCursor ()
		{
			if ( colorCamera && colorMode != Defines.ColorMode.Mono12 ) {
				panCursor = new Cursor(GetType(), "cursor_pan.cur");
			}
			else {
				using ( MemoryStream cursorMemoryStream = new MemoryStream(Properties.Resources.cursor_pan2) ) {
					panCursor = new Cursor(cursorMemoryStream);
				}
			}

			UpdateCursor();
		}

		internal void SetCameraColorMode ( ColorMode Mode , int relevantBitsParam )
		{
			// Acquisition is stopped first by running the checked button's click handler, which
			// unchecks it, so no frames arrive in the old format during the switch.
			if ( tsbVideo.Checked ) {
				tsbVideo_Click(null, null);
			}
			else if ( tsbContinuousTrigger.Checked ) {
				tsbContinuousTrigger_Click(null, null);
			}

			// only allow this to function if we're going to be changing the color mode
			void UpdateQuickSaveConfigurator ()
			{
				bool isConfigWindowVisible = false;
				Point oldLoc = new Point(0, 0);
				if ( saveConfigurationWindow != null ) {
					isConfigWindowVisible = saveConfigurationWindow.Visible;
					oldLoc = saveConfigurationWindow.Location;
					saveConfigurationWindow.Close();
					saveConfigurationWindow.Dispose();
					saveConfigurationWindow = null;
				}
				InitializeQuickSaveConfigurationTool();
				tsslSaveConfigurationChanged.Text = @"Saved image formats reset to defaults.";
				if ( isConfigWindowVisible ) {
					saveConfigurationWindow.Show();
					saveConfigurationWindow.Location = oldLoc;
				}
			}

			// Nothing is rebuilt when both the mode and the bit count are unchanged.
			if ( colorMode != Mode || relevantBits != relevantBitsParam ) {
				colorMode = Mode;
				relevantBits = relevantBitsParam;

				// hide the histogram while the data structure changes
				bool showHistogram = false;
				if ( thorCamHistogram != null ) {
					showHistogram = thorCamHistogram.Visible;
					thorCamHistogram.Hide();
				}

                //stop recording movie
				if ( idsSaveMovieDialog != null ) {
					idsSaveMovieDialog.Close();
					idsSaveMovieDialog.Dispose();
					idsSaveMovieDialog = null;
				}

				// close time series
				if ( idsTimedSeries != null ) {
					idsTimedSeries.Close();
					idsTimedSeries.Dispose();
					idsTimedSeries = null;
				}

				lock ( LockableSharedData ) {
					// rawData set to null marks the buffer invalid. Readers such as
					// StretchContrast and the histogram return early on null.
					LockableSharedData.rawData = null; // mark raw data as 'invalid' due to being in transition to a new format
					if ( LockableSharedData.displayBitmap != null ) { 
						Bitmap disposeBitmap = LockableSharedData.displayBitmap;
						LockableSharedData.displayBitmap = null;
						disposeBitmap.Dispose();
						pbDisplay.Invalidate();
					}

					// data structure changed, close display and settings windows
					bool showDisplay = false;
					Point oldDispLoc = new Point(0, 0);
					if ( displaySettings != null ) {
						// The handler is unsubscribed before disposal so the event never calls
						// into a disposed dialog.
						AutoScaleIntensityCompleteEvent -= displaySettings.HandleAutoScaleIntensityCompleteEvent_calledOnlyByOwnerClassesAndNeedsRefactoring;
						showDisplay = displaySettings.Visible;
						oldDispLoc = displaySettings.Location;
						displaySettings.Close();
						displaySettings.Dispose();
						displaySettings = null;
					}

					// close pixel peek
					LineProfileWindow.DataStructure pixelPeekDim = LineProfileWindow.DataStructure.RGB_24Bit;
					if ( colorMode == ColorMode.Mono12 ) {
						pixelPeekDim = LineProfileWindow.DataStructure.GRAY_12bit;

						UpdateToolStripXYILabels(0, 0, 0);

						InitializeDisplayDialog(true);
					}
					else if ( !colorCamera ) {
						pixelPeekDim = LineProfileWindow.DataStructure.RGB_GRAY_24Bit;

						UpdateToolStripXYILabels(0, 0, 0);

						InitializeDisplayDialog(true);
					}
					else {
						UpdateToolStripXY_RGBLabels(0, 0, 0, 0, 0);
						pseudocolorMethod.lutName = "None";
						pseudocolorMethod.isUsingPseudocolor = false;
						pseudocolorMethod.lut = null;

						InitializeDisplayDialog(false);
					}

					SelectPanCursor(); // For RGB - color and grayscale can use the same cursor
					UpdateCursor(); // Update cursor because it could have changed timming in menu.

					if ( pixelPeekDialog != null ) {
						pixelPeekDialog.Close();
						pixelPeekDialog.Dispose();
						pixelPeekDialog = null;
						pixelPeekDialog = new PixelPeekDialog(wndColor, pixelPeekDim, MessageReporter) { Owner = this, TopLevel = true, IsActive = false };
					}
					else {
						pixelPeekDialog = new PixelPeekDialog(wndColor, pixelPeekDim, MessageReporter) { Owner = this, TopLevel = true, IsActive = false };
					}


					UpdateQuickSaveConfigurator();


					// The reported depth is relevantBits for Mono12 and 8 otherwise, matching the
					// bin count in CreateHistogram.
					ImageBitDepthChangedEvent?.Invoke((uint) (colorMode == ColorMode.Mono12 ? relevantBits : 8));

					// open the two dialogs we need to for the new data structure
					if ( showHistogram ) { thorCamHistogram.Show(); }
					if ( showDisplay ) { displaySettings.Show(); displaySettings.Location = oldDispLoc; }
				}
			}
		}

		public void SetHostTriggerParameters ( int TimeoutMS , Defines.TriggerMode TrigMode )
		{
			triggerTimeOutMS = TimeoutMS;
			trigMode = TrigMode;

			// A running continuous trigger is stopped through its click handler, so new timeout
			// and mode values are used on the next start.
			if ( tsbContinuousTrigger.Checked ) {
				tsbContinuousTrigger_Click(null, null);
			}
		}

		private void SetVideoModeEnabled ( bool enable )
		{
			try {
				tsbVideo.Checked = enable;
				tsbFrame.Enabled = !enable;
				tsbTimedSeries.Enabled = !enable;
				tsbSnapshotTrigger.Enabled = !enable;
				tsbContinuousTrigger.Enabled = !enable;

				lock ( LockableSharedData ) {
					if ( enable ) {
						tsbVideo.Text = @"Stop Capture";
						// Trigger must be off for free-running video. Capture treats
						// CAPTURE_RUNNING as success, so starting twice is accepted.
						Defines.Status status = LockableSharedData.camera.Trigger.Set(Defines.TriggerMode.Off);
						if ( status != uc480.Defines.Status.SUCCESS ) {
							throw new Core.GeneralException("Error setting trigger mode to off: " + IDSReturnCodes.GetPublicMessage(status), IDSReturnCodes.GetPrivateMessage(status));
						}

						status = LockableSharedData.camera.Acquisition.Capture();
						switch ( status ) {
						case uc480.Defines.Status.SUCCESS:
						case uc480.Defines.Status.CAPTURE_RUNNING:
							break;
						default:
							throw new Core.GeneralException("Error initiating capture: " + IDSReturnCodes.GetPublicMessage(status), IDSReturnCodes.GetPrivateMessage(status));
						}
					}
					else {
						tsbVideo.Text = @"Start Capture";
						Defines.Status status = LockableSharedData.camera.Acquisition.Stop();
						if ( status != uc480.Defines.Status.SUCCESS ) {
							throw new Core.GeneralException("Error stopping camera acquisition: " + IDSReturnCodes.GetPublicMessage(status), IDSReturnCodes.GetPrivateMessage(status));
						}
					}
				}
			}
			catch {
				tsbVideo.Text = @"Start Capture";
				tsbVideo.Checked = false;
				tsbFrame.Enabled = true;
				tsbTimedSeries.Enabled = true;
				tsbSnapshotTrigger.Enabled = true;
				tsbContinuousTrigger.Enabled = true;
				EnableImageTypeSettings(true);
				throw;
			}
		}

		private void StartHistogram ()
		{
			// if the ToolStripButton is unchecked and being checked
			if ( !thorCamHistogram.Visible ) {

				// set the data
				if ( LockableSharedData.rawData != null ) {
					lock ( LockableSharedData ) {
						// get icrop to set the
						Rectangle iCrop = new Rectangle(0, 0, imageWidth_volatile, imageHeight_volatile);
						Utilities.GenerateHistogram(LockableSharedData.rawData, (uint) imageWidth_volatile, LockableSharedData.NumberOfColorChannelsForCurrentImage, imageBitsPerChannel, LockableSharedData.ImageDataFormatForCurrentImage, iCrop, out int[][] histogram);
						thorCamHistogram.SetImageData(LockableSharedData.rawData, LockableSharedData.NumberOfColorChannelsForCurrentImage, imageBitsPerChannel, LockableSharedData.ImageDataFormatForCurrentImage, 0, (int) (Math.Pow(2, imageBitsPerChannel) - 1), String.Empty, "Intensity", histogram);
					}
				}
				PositionForm(thorCamHistogram);
				thorCamHistogram.Show();
			}
			// Else if it is being unchecked.
			else {
				thorCamHistogram.Hide();
			}
		}

		/// <summary>
		/// Labels are hidden when the help text or frame label has been pushed into a later label's
		/// bounds. They are shown again only when the strip's width fits all the remaining labels.
		/// The colour branch counts three intensity labels, the mono branch one.
		/// </summary>
		private void statusStrip_Paint ( object sender , PaintEventArgs e )
		{
			// order for monochrome camera: Spacer, HelpText , Spacer, Row:XX Col:XX, Spacer, Frame: XXXX, Spacer, I(x,y): XXXX, Spacer, (Row, Col)
			// order for color camera: Spacer, HelpText, Spacer, Row:XX Col:XX, Spacer, Frame: XXXX, Spacer, R(x,y): XXXX, Spacer, G(x,y), XXXX, Spacer, B(x,y): XXXX, Spacer, (Row, Col)

			if ( colorMode == ColorMode.BGR8Packed ) { // If color camera
				// if HelpText status label comes before one of these above, then hide the end spacer and fram label first
				if ( tsslSpacer2.Bounds.Contains(tsslHelpText.Bounds.Location) ||
					 tsslFrameGroup.Bounds.Contains(tsslHelpText.Bounds.Location) ||
					 tsslSpacer1.Bounds.Contains(tsslHelpText.Bounds.Location) ||
					 tsslIntensityValue1.Bounds.Contains(tsslHelpText.Bounds.Location) ||
					 tsslIntensityValue2.Bounds.Contains(tsslHelpText.Bounds.Location) ||
					 tsslIntensityValue3.Bounds.Contains(tsslHelpText.Bounds.Location) ||
					 tsslMousePosition.Bounds.Contains(tsslHelpText.Bounds.Location) ) {
					tsslHelpText.Visible = false;
					tsslSpacer2.Visible = false;
				}
				else if ( !tsslHelpText.Visible &&
						  statusStrip.Width - tsslHelpText.Width > 2 * tsslSpacer.Width + tsslMousePosition.Width + tsslIntensityValue1.Width + tsslIntensityValue2.Width + tsslIntensityValue3.Width + tsslFrameGroup.Width ) {
					tsslHelpText.Visible = true;
					tsslSpacer2.Visible = true;
				}

				// if FrameGroup status label comes before this R(x,y) label, then hide the beginning spacer and then the value followed by the status label
				if ( tsslIntensityValue1.Bounds.Contains(tsslFrameGroup.Bounds.Location) ||
					 tsslIntensityValue2.Bounds.Contains(tsslFrameGroup.Bounds.Location) ||
					 tsslIntensityValue3.Bounds.Contains(tsslFrameGroup.Bounds.Location) ||
					 tsslMousePosition.Bounds.Contains(tsslFrameGroup.Bounds.Location) ) {
					tsslFrameGroup.Visible = false;
					tsslSpacer1.Visible = false;
				}
				else if ( !tsslFrameGroup.Visible &&
						  statusStrip.Width - tsslFrameGroup.Width > 2 * tsslSpacer.Width + tsslMousePosition.Width + tsslIntensityValue1.Width + tsslIntensityValue2.Width + tsslIntensityValue3.Width ) {
					tsslFrameGroup.Visible = true;
					tsslSpacer1.Visible = true;
				}
			}
			else { // if HelpText status label comes before one of these above, then hide the  end spacer and frame label first

				if ( tsslSpacer2.Bounds.Contains(tsslHelpText.Bounds.Location) ||
					 tsslFrameGroup.Bounds.Contains(tsslHelpText.Bounds.Location) ||
					 tsslSpacer1.Bounds.Contains(tsslHelpText.Bounds.Location) ||
					 tsslIntensityValue1.Bounds.Contains(tsslHelpText.Bounds.Location) ||
					 tsslMousePosition.Bounds.Contains(tsslHelpText.Bounds.Location) ) {
					tsslHelpText.Visible = false;
					tsslSpacer2.Visible = false;
				}
				else if ( !tsslHelpText.Visible && statusStrip.Width - tsslHelpText.Width > 2 * tsslSpacer.Width + tsslMousePosition.Width + tsslIntensityValue1.Width + tsslFrameGroup.Width ) {
					tsslHelpText.Visible = true;
					tsslSpacer2.Visible = true;
				}

				// if FrameGroup status label comes before this I(x,y) label, then hide the beginning spacer and then the value followed by the status label
				if ( tsslIntensityValue1.Bounds.Contains(tsslFrameGroup.Bounds.Location) ||
					 tsslMousePosition.Bounds.Contains(tsslFrameGroup.Bounds.Location) ) {
					tsslFrameGroup.Visible = false;
					tsslSpacer1.Visible = false;
				}
				else if ( !tsslFrameGroup.Visible && statusStrip.Width - tsslFrameGroup.Width > 2 * tsslSpacer.Width + tsslMousePosition.Width + tsslIntensityValue1.Width ) {
					tsslFrameGroup.Visible = true;
					tsslSpacer1.Visible = true;
				}
			}
		}

		private void statusStrip1_Paint ( object sender , PaintEventArgs e )
		{
			// if tsslSaveConfigurationChanged status label comes before one of these above, then hide it and it's beginning spacer
			if ( tsslSpacer3.Bounds.Contains(tsslSaveConfigurationChanged.Bounds.Location) ||
				 tsslAnnotationNotification.Bounds.Contains(tsslSaveConfigurationChanged.Bounds.Location) ||
				 tsslLastSavedPath.Bounds.Contains(tsslSaveConfigurationChanged.Bounds.Location) ) {
				tsslSaveConfigurationChanged.Visible = false;
				tsslSpacer3.Visible = false;
			}
			// if it won't overlap the the statuses after it, then add it back
			else if ( !tsslSaveConfigurationChanged.Visible && statusStrip1.Width - tsslSaveConfigurationChanged.Width > tsslLastSavedPath.Width + tsslAnnotationNotification.Width + 10 ) {
				tsslSaveConfigurationChanged.Visible = true;
				tsslSpacer3.Visible = true;
			}
		}

		// This is now called if needed directly from Dispose().
		private void StopCameraWithWait ()
		{
			// This is now called ONLY on exit. 
			// It has been deadlocking when building an external UI with the .dlls.
			// Likely the deadlock was caused by it being called twice,
			// An initial call from the exit handler and then another by Dispose().
			// It would not occur internally due to OnFormClosing() which is not called
			// externally.
			lock ( LockableSharedData ) {
				try {

					// Handlers are removed before Exit so no frame or removal callback runs
					// against a closing camera.
					LockableSharedData.camera.EventFrame -= OnFrameEvent__invoked_on_sdk_thread; // remove frame event so that it stops processing new events
					LockableSharedData.camera.EventDeviceRemove -= OnCameraClose__runs_on_worker_thread; // Too... it is not longer necessary to listen for this event
					// IsExiting is true only for the duration of this method. The finally block
					// clears it even on early return or throw.
					LockableSharedData.IsExiting = true;

					// There is no need at this time to release the rendering buffers
					// since we are only camera to access the memory pool.
					// All memory will be freed during this call as well.
					// If in the future we have multiple cameras functioning out of the same
					// MMF - that will require this to be done.

					if ( !LockableSharedData.camera.Device.IsOpened ) {
						return;
					}

					Defines.Status status = LockableSharedData.camera.Exit();
					if ( status != uc480.Defines.Status.SUCCESS ) {
						throw new Core.GeneralException("Closing the camera failed: " + IDSReturnCodes.GetPublicMessage(status), IDSReturnCodes.GetPrivateMessage(status));
					}
				}
				finally {
					LockableSharedData.IsExiting = false;
				}
			}
		}

		public void StretchContrast ()
		{
			// Get image data
			ushort[] copiedRawData;
			lock ( LockableSharedData ) {
				if ( LockableSharedData.rawData == null ) {
					return;
				}

				// make a local copy
				copiedRawData = new ushort[LockableSharedData.rawData.Length];
				// Count is in bytes, not elements: 2 bytes per ushort, so 1000 pixels copy 2000
				// bytes. The copy is taken under the lock so the histogram work below runs without
				// holding it.
				Buffer.BlockCopy(LockableSharedData.rawData, 0/*read ushorts beginning with this one*/, copiedRawData, 0/*write ushorts beginning with this one*/, copiedRawData.Length * 2/*2 bytes per ushort*/);
			}


			// Create histogram

			// histogramRaw[0] = red channel, histogramRaw[1] = green channel, histogramRaw[2] = blue channel
			uint[][] histogramRaw = CreateHistogram(copiedRawData);


			// Sum histogram channels together to create gray scale (luminance) histogram.

			// Only 16 bit data is not weighted.
			for ( int binIndex = 0; binIndex < histogramRaw[0].Length; binIndex++ ) {
				// Channels 1 and 2 are added into channel 0, which becomes the summed histogram.
				// Channels 1 and 2 are not read after this.
				for ( int channelIndex = 1; channelIndex < histogramRaw.Length; channelIndex++ ) {
					histogramRaw[0][binIndex] += histogramRaw[channelIndex][binIndex];
				}
			}


			// Create cumulative histogram 

			float[] cumulativeHistogram = new float[histogramRaw[0].Length];

			cumulativeHistogram[0] = histogramRaw[0][0];

			for ( int binIndex = 1; binIndex < cumulativeHistogram.Length; binIndex++ ) {
				cumulativeHistogram[binIndex] = cumulativeHistogram[binIndex - 1] + histogramRaw[0][binIndex];
			}


			// Normalize the histogram to create the probability distribution function

			for ( int binIndex = 0; binIndex < cumulativeHistogram.Length; binIndex++ ) {
				// Dividing by the last bin, the total count, maps the running sums into 0..1. The
				// last bin is read on every pass but only changes on the final one, where it
				// becomes 1.
				cumulativeHistogram[binIndex] /= cumulativeHistogram[cumulativeHistogram.Length - 1];
			}


			// find the minimum display value
			for ( int binIndex = 0; binIndex < cumulativeHistogram.Length; binIndex++ ) {
				// The first bin reaching 1% of all counts becomes the display minimum, so the
				// darkest 1% of samples clip to black.
				if ( cumulativeHistogram[binIndex] >= .01f ) {
					displayMinimumIntensity = binIndex;
					break;
				}
			}


			// Find the maximum display value
			for ( int binIndex = cumulativeHistogram.Length - 1; binIndex >= 0; binIndex-- ) {
				// Scans down from the top. The highest bin still at or below 99% becomes the
				// display maximum, so about the brightest 1% clip to white.
				if ( cumulativeHistogram[binIndex] <= .99f ) {
					displayMaximumIntensity = binIndex;
					break;
				}
			}

			// Update display settings
			AutoScaleIntensityCompleteEvent?.Invoke(displayMinimumIntensity, displayMaximumIntensity);
		}

		private uint[][] CreateHistogram ( ushort[] copiedRawData )
		{
			// Mono12 uses 2^relevantBits bins and every other mode uses 256. For example,
			// relevantBits = 12 gives 4096 bins. Any sample at or above the bin count would throw
			// IndexOutOfRangeException.
			int numBins = (int) Math.Pow(2, (colorMode == ColorMode.Mono12) ? relevantBits : 8);

			uint[][] histogramRaw = { new uint[numBins], new uint[numBins], new uint[numBins] };

			// Create raw data histograms for each R, G and B for now Luminence weighting can happen after
			switch ( colorMode ) {

			// 8 bit color - RGBRGBRGBRGB format
			case ColorMode.BGR8Packed:
				// Reads three samples per pass. The loop relies on the length being a multiple of
				// 3, otherwise the second or third read runs past the end.
				for ( int i = 0; i < copiedRawData.Length; ) {
					histogramRaw[0][copiedRawData[i++]]++;
					histogramRaw[1][copiedRawData[i++]]++;
					histogramRaw[2][copiedRawData[i++]]++;
				}

				break;
			// Both are grayscale: 8 bit and 12 bit.
			case ColorMode.Mono8:
			case ColorMode.Mono12:
				// Each gray sample is counted into all three channels. The three channels are then
				// summed, so only the relative shape of the histogram matters to the percentile
				// search.
				for ( int i = 0; i < copiedRawData.Length; i++ ) {
					histogramRaw[0][copiedRawData[i]]++;
					histogramRaw[1][copiedRawData[i]]++;
					histogramRaw[2][copiedRawData[i]]++;
				}

				// Luminence weight separate channels
				foreach ( ushort rgb in copiedRawData ) {
					histogramRaw[0][rgb]++;
					histogramRaw[1][rgb]++;
					histogramRaw[2][rgb]++;
				}


				break;
			// Modes other than BGR8Packed, Mono8 and Mono12 are rejected, so StretchContrast
			// throws for them.
			default:
				throw new Exception("Stretch Contrast - IDS - encountered unexpected color mode.");
			}

			return histogramRaw;
		}

		private void ThorCamHistogram_OnLoad ( object o , EventArgs args )
		{
			// Calculate histogram from entire image
			if ( LockableSharedData.rawData != null ) {
				lock ( LockableSharedData ) {
					thorCamHistogram.Visible = true;

					// get icrop to set the
					Rectangle iCrop = new Rectangle(0, 0, imageWidth_volatile, imageHeight_volatile);
					Utilities.GenerateHistogram(LockableSharedData.rawData, (uint) imageWidth_volatile, LockableSharedData.NumberOfColorChannelsForCurrentImage, imageBitsPerChannel, LockableSharedData.ImageDataFormatForCurrentImage, iCrop, out int[][] histogram);
					thorCamHistogram.SetImageData(LockableSharedData.rawData, LockableSharedData.NumberOfColorChannelsForCurrentImage, imageBitsPerChannel, LockableSharedData.ImageDataFormatForCurrentImage, 0, (1 << (int) imageBitsPerChannel) - 1, String.Empty, "Intensity", histogram);
				}
			}
			PositionForm(thorCamHistogram);
		}

		#region Private Event Handlers
		private void timerSaveNotificationFlash_Tick ( object sender , EventArgs e )
		{
			tsslLastSavedPath.BackColor = SystemColors.Control;
			tsslAnnotationNotification.ForeColor = Color.Black;
			tsslAnnotationNotification.BackColor = SystemColors.Control;
			m_timerSaveNotificationFlash.Stop();
		}
		#endregion

		private void TogglePluginGUI ( ref IThorCamPlugin_v1 tPlugin )
		{
			Form plugGUI = tPlugin.CreateGUI();
			// A GUI matching both the type and the name of one already owned counts as open. The
			// new instance is disposed and the old one is closed if visible, so clicking the item
			// toggles the GUI.
			foreach ( Form form in OwnedForms ) {
				if ( form.GetType() == plugGUI.GetType() && form.Name == plugGUI.Name ) {
					// form is already open, dispose of the new one and close old instance
					plugGUI.Dispose();

					if ( form.Visible ) {
						form.Close();
						form.Dispose();
					}

					return;
				}
			}

			plugGUI.Owner = this;
			plugGUI.TopLevel = true;
			// Positioning waits for Load, so the form's size is known when it is placed.
			plugGUI.Load += ( sender , args ) => { PositionForm(plugGUI); }; // show the form off to the side
			plugGUI.Show();
		}

		private void toolStrip1_MouseEnter ( object sender , EventArgs e )
		{
			// change focus so that mousewheel zoom works on the profile plot display right away
			tsMain.Focus();
		}

		private void tsbBrowseQuickSaveImages_Click ( object sender , System.EventArgs e )
		{
			try {
				// This throws NullReferenceException when saveConfigurationWindow is null. The
				// catch below reports it.
				if ( Directory.Exists(saveConfigurationWindow.LASTSAVEFOLDERPATH) == true ) {
					Process.Start(saveConfigurationWindow.LASTSAVEFOLDERPATH);
				}
				else {
					this.MessageReporter.ReportMessage("The path to your quick saved images does not exist.\nTry quick saving an image or manually creating your save folder first.", null, Thorlabs.TELDEVIA.CoreInterfaces.MessageTypeHint.General);
				}
			}
			catch ( System.Exception ex ) {
				this.MessageReporter.ReportMessage("Unable to launch explorer at save folder location.", ex.Message, Thorlabs.TELDEVIA.CoreInterfaces.MessageTypeHint.General);
			}
		}

		private void tsbClickerCounter_Click ( object sender , EventArgs e )
		{
			try {

				Clear_Annotate_Display();

				// The dialog is positioned only when it is about to become active.
				if ( !(clickCounterDialog.IsActive) ) {
					PositionForm(clickCounterDialog); // before we open need to set location so the user doesn't have to
				}
				clickCounterDialog.IsActive = !clickCounterDialog.IsActive;
			}
			catch ( Exception core ) {
				MessageReporter.ReportMessage(core.Message, core.ToString(), CoreInterfaces.MessageTypeHint.General);
			}
		}
	}
}
