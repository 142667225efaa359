/*
 * Relays calls between plugin hosts and plugins through static events, so the only shared state is
 * the handler lists of those events, which are common to the whole process. Each method except
 * Host_PluginsListeningToUpdateData raises one event with the same arguments through a
 * null-conditional Invoke, so a call with no subscriber does nothing. Handlers run one after
 * another on the caller's thread before the method returns. An exception thrown by one handler
 * reaches the caller and skips the handlers after it. The Host argument is passed along untouched,
 * and nothing here filters by it.
 */
using System;
using System.Drawing;
using System.Windows.Forms;

// The message board between plugin hosts and plugins. Plugins call Plugin_* to ask a host for
// something: that raises the matching Host_* event, which every host receives and answers only
// when it is the host named. Hosts call Host_* to tell plugins about frames, data, mouse and keys:
// that raises the matching Plugin_*Event.
namespace Thorlabs.TELDEVIA.ThorCamInterfaces
{
    /// <summary>
    /// Static events hold strong references to their handlers, so a subscriber that never
    /// unsubscribes stays reachable for the life of the process.
    /// </summary>
    public static class PluginEvents
    {
        #region Events for hosts

        public static event Action<IPluginHost_v1, Form> Host_PluginClosingEvent;
        public static event Action<IPluginHost_v1, bool> Host_HostEnabledEvent;
        public static event Action<IPluginHost_v1, Bitmap> Host_OverlayFromPluginEvent;
        public static event Action<IPluginHost_v1> Host_ResetClickCounterPointsEvent;
        public static event Action<IPluginHost_v1> Host_RepaintDisplayEvent;
        public static event Action<IPluginHost_v1, bool> Host_EnableTDIAutoFocus;
        public static event Action<IPluginHost_v1> Host_PerformSnapshotEvent;
        public static event Action<IPluginHost_v1, string> Host_SaveSnapshotEvent;
        public static event Action<IPluginHost_v1, string> Host_StartRecordingEvent;
        public static event Action<IPluginHost_v1> Host_StopRecordingEvent;
        public static event Action<IPluginHost_v1> Host_StartVideoEvent;
        public static event Action<IPluginHost_v1> Host_StopVideoEvent;
        /// <summary>
        /// Carries no host argument, so every subscribed host receives it alike;
        /// Plugin_AnnouncePresence raises it.
        /// </summary>
        public static event Action Host_HostAnnouncePresence;

        #endregion

        #region Requests from plugins

        /// <summary>
        /// The null-conditional Invoke reads the event field once, so a handler removed meanwhile
        /// by another thread cannot cause a null reference here.
        /// </summary>
        public static void Plugin_Closing(IPluginHost_v1 Host, Form Sender) => Host_PluginClosingEvent?.Invoke(Host, Sender);
        public static void Plugin_EnableHost(IPluginHost_v1 Host, bool Enable) => Host_HostEnabledEvent?.Invoke(Host, Enable);
        /// <summary>
        /// The same Bitmap object reaches every host handler; nothing is copied here.
        /// </summary>
        public static void Plugin_OverlayBitmap(IPluginHost_v1 Host, Bitmap Overlay) => Host_OverlayFromPluginEvent?.Invoke(Host, Overlay);
        public static void Plugin_ResetClickCounterPoints(IPluginHost_v1 Host) => Host_ResetClickCounterPointsEvent?.Invoke(Host);
        public static void Plugin_RepaintDisplay(IPluginHost_v1 Host) => Host_RepaintDisplayEvent?.Invoke(Host);
        public static void Plugin_EnableTDIAutoFocus(IPluginHost_v1 Host, bool Enable) => Host_EnableTDIAutoFocus?.Invoke(Host, Enable);
        public static void Plugin_PerformSnapshot(IPluginHost_v1 Host) => Host_PerformSnapshotEvent?.Invoke(Host);
        /// <summary>
        /// SavePath goes to the hosts as given, with no check here, even when it is null or empty.
        /// </summary>
        public static void Plugin_SaveSnapshot(IPluginHost_v1 Host, string SavePath) => Host_SaveSnapshotEvent?.Invoke(Host, SavePath);
        public static void Plugin_StartRecording(IPluginHost_v1 Host, string SavePath) => Host_StartRecordingEvent?.Invoke(Host, SavePath);
        public static void Plugin_StopRecording(IPluginHost_v1 Host) => Host_StopRecordingEvent?.Invoke(Host);
        public static void Plugin_StartVideo(IPluginHost_v1 Host) => Host_StartVideoEvent?.Invoke(Host);
        public static void Plugin_StopVideo(IPluginHost_v1 Host) => Host_StopVideoEvent?.Invoke(Host);
        public static void Plugin_AnnouncePresence() => Host_HostAnnouncePresence?.Invoke();

        #endregion

        #region Events for plugins

        public static event Action<IPluginHost_v1, uint> Plugin_UpdateFrameEvent;
        public static event Action<IPluginHost_v1, ImageData> Plugin_UpdateDataEvent;
        /// <summary>
        /// The frame counter travels beside the bitmap, so a plugin gets both in one call.
        /// </summary>
        public static event Action<IPluginHost_v1, Bitmap, uint> Plugin_UpdateBitmapEvent;
        public static event Action<IPluginHost_v1, MouseEventArgs> Plugin_MouseDownEvent;
        public static event Action<IPluginHost_v1, MouseEventArgs> Plugin_MouseMoveEvent;
        public static event Action<IPluginHost_v1, MouseEventArgs> Plugin_MouseUpEvent;
        public static event Action<IPluginHost_v1, KeyEventArgs> Plugin_KeyDownEvent;
        public static event Action<IPluginHost_v1, bool> Plugin_HostPresenceEvent;
        public static event Action<IPluginHost_v1> Plugin_RecordingCancelledEvent;
        public static event Action<IPluginHost_v1> Plugin_SingleImageSaveCancelledEvent;

        #endregion

        #region Notices from hosts

        /// <summary>
        /// True when at least one plugin handler is subscribed. A host can test this before
        /// building an ImageData, because Host_UpdateData with no listener drops it. The answer can
        /// change at once if another thread subscribes or unsubscribes.
        /// </summary>
        public static bool Host_PluginsListeningToUpdateData() => Plugin_UpdateDataEvent != null;
        public static void Host_UpdateFrame(IPluginHost_v1 Host, uint FrameNumber) => Plugin_UpdateFrameEvent?.Invoke(Host, FrameNumber);
        /// <summary>
        /// Every plugin handler gets the same ImageData object.
        /// </summary>
        public static void Host_UpdateData(IPluginHost_v1 Host, ImageData Data) => Plugin_UpdateDataEvent?.Invoke(Host, Data);
        public static void Host_UpdateBitmap(IPluginHost_v1 Host, Bitmap Bitmap, uint Adjunct_FrameCounter) => Plugin_UpdateBitmapEvent?.Invoke(Host, Bitmap, Adjunct_FrameCounter);
        public static void Host_MouseDown(IPluginHost_v1 Host, MouseEventArgs e) => Plugin_MouseDownEvent?.Invoke(Host, e);
        public static void Host_MouseMove(IPluginHost_v1 Host, MouseEventArgs e) => Plugin_MouseMoveEvent?.Invoke(Host, e);
        public static void Host_MouseUp(IPluginHost_v1 Host, MouseEventArgs e) => Plugin_MouseUpEvent?.Invoke(Host, e);
        public static void Host_KeyDown(IPluginHost_v1 Host, KeyEventArgs e) => Plugin_KeyDownEvent?.Invoke(Host, e);
        public static void Host_NotifyPresence(IPluginHost_v1 Host, bool IsPresent) => Plugin_HostPresenceEvent?.Invoke(Host, IsPresent);
        public static void Host_RecordingCancelled(IPluginHost_v1 Host) => Plugin_RecordingCancelledEvent?.Invoke(Host);
        public static void Host_SingleImageSaveCancelled(IPluginHost_v1 Host) => Plugin_SingleImageSaveCancelledEvent?.Invoke(Host);

        #endregion
    }
}
