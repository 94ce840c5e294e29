/*
 * Hosts a VideoView on iOS by making an AVPlayerViewController's view the native control and
 * driving a single AVPlayer from it. When a new element attaches, its state is set to Initialized,
 * its settings are copied onto the player or controller, and the source is read before start,
 * pause and stop actions are installed. Those actions move the element between Playing, Paused,
 * Stopped and Error. A property-change handler then reapplies only the setting whose name changed.
 */
using System;
using System.Threading;
using System.Threading.Tasks;
using Xamarin.Forms;
using Xamarin.Forms.Platform.iOS;
using Foundation;
using System.IO;
using UIKit;
using AVFoundation;
using AVKit;
using CoreMedia;

[assembly: ExportRenderer(typeof(Valsavan.VideoView), typeof(Valsavan.VideoRenderer))]

namespace Valsavan
{
    public class VideoRenderer : ViewRenderer<VideoView, UIView>
    {
        #region Constants and Data

        /// <summary>
        /// One notification token per renderer; SetPlayerItem removes whatever observer it holds
        /// before registering another.
        /// </summary>
        private NSObject _ObserverToken;

        /// <summary>
        /// These starting instances are replaced in OnElementChanged the first time Control is
        /// still null.
        /// </summary>
        private AVPlayerViewController _PlayerViewController = new AVPlayerViewController();
        private AVPlayer _Player = new AVPlayer();

        // Kept so that the handler added is the one removed when the element is replaced.
        private System.ComponentModel.PropertyChangedEventHandler _PropertyChangedHandler;

        #endregion

        #region Event Handlers

        /// <summary>
        /// Async void, so the method returns at the awaited ApplySource, and volume plus the three
        /// actions are set only once the source has been read.
        /// </summary>
        protected override async void OnElementChanged(ElementChangedEventArgs<VideoView> e)
        {
            base.OnElementChanged(e);

            if (Control == null)
            {
                _PlayerViewController = new AVPlayerViewController();
                _Player = new AVPlayer();
                // With None the player takes no action of its own when an item ends.
                _Player.ActionAtItemEnd = AVPlayerActionAtItemEnd.None;
                _PlayerViewController.Player = _Player;
                SetNativeControl(_PlayerViewController.View);
            }

            if (e.OldElement != null)
            {
                var videoView = e.OldElement;

                videoView.PropertyChanged -= _PropertyChangedHandler;

                videoView.SetStartAction(null);
                videoView.SetPauseAction(null);
                videoView.SetStopAction(null);
            }

            if (e.NewElement != null)
            {
                var videoView = e.NewElement;

                // Initialized is set before ApplyAutoPlay, which plays only from Prepared or
                // Stopped, so this first pass never starts playback.
                videoView.SetVideoState(VideoStateType.Initialized);

                ApplyAutoPlay(videoView, _Player);
                ApplyFullScreen(videoView, _PlayerViewController);
                ApplyLoopPlay(videoView, _Player);
                ApplyMuted(videoView, _Player);
                ApplyShowController(videoView, _PlayerViewController);
                await ApplySource(videoView, _Player);                
                ApplyVolume(videoView, _Player);

                videoView.SetStartAction(() => { try { _Player.Play(); videoView.SetVideoState(VideoStateType.Playing); } catch { videoView.SetVideoState(VideoStateType.Error); } });
                videoView.SetPauseAction(() =>
                {
                    try
                    {
                        // Toggles: Playing becomes Paused and Paused becomes Playing; any other
                        // state, such as Stopped or Initialized, leaves player and state
                        // untouched.
                        if (videoView.VideoState == VideoStateType.Playing) { try { _Player.Pause(); videoView.SetVideoState(VideoStateType.Paused); } catch { videoView.SetVideoState(VideoStateType.Error); } }
                        else if (videoView.VideoState == VideoStateType.Paused) { try { _Player.Play(); videoView.SetVideoState(VideoStateType.Playing); } catch { videoView.SetVideoState(VideoStateType.Error); } }
                    }
                    catch
                    { videoView.SetVideoState(VideoStateType.Error); }
                });
                // Stop pauses, seeks to a zero CMTime and reports Stopped; any exception reports
                // Error instead.
                videoView.SetStopAction(() => { try { _Player.Pause(); _Player.Seek(new CMTime(0, 1)); videoView.SetVideoState(VideoStateType.Stopped); } catch { videoView.SetVideoState(VideoStateType.Error); } });

                _PropertyChangedHandler = async (sender, eventArgs) =>
                {
                    // Cases match property names as strings; any other property change falls to
                    // default and is ignored.
                    switch (eventArgs.PropertyName)
                    {
                        case "AutoPlay":
                            ApplyAutoPlay(videoView, _Player);
                            break;
                        case "FullScreen":
                            ApplyFullScreen(videoView, _PlayerViewController);
                            break;
                        case "LoopPlay":
                            ApplyLoopPlay(videoView, _Player);
                            break;
                        case "Muted":                            
                            ApplyMuted(videoView, _Player);
                            break;
                        case "ShowController":
                            ApplyShowController(videoView, _PlayerViewController);
                            break;
                        case "Source":
                            await ApplySource(videoView, _Player);
                            break;
                        case "Volume":
                            ApplyVolume(videoView, _Player);
                            break;
                        default:
                            break;
                    }

                };
                videoView.PropertyChanged += _PropertyChangedHandler;
            }

        }

        #endregion

        #region Methods

        private static void ApplyAutoPlay(VideoView videoView, AVPlayer player)
        {
            // Example: with AutoPlay true and state Stopped, the player starts and the state
            // becomes Playing; from Initialized, Playing or Paused nothing happens.
            if (videoView.AutoPlay == true)
            {
                if (videoView.VideoState == VideoStateType.Prepared || videoView.VideoState == VideoStateType.Stopped)
                {
                    try { player.Play(); videoView.SetVideoState(VideoStateType.Playing); } catch { videoView.SetVideoState(VideoStateType.Error); }
                }
            }
        }

        private static void ApplyFullScreen(VideoView videoView, AVPlayerViewController playerViewController)
        {
            playerViewController.WantsFullScreenLayout = videoView.FullScreen;
        }

        /// <summary>
        /// Body is empty; LoopPlay is read only when an item ends, inside the callback
        /// SetPlayerItem registers, so its current value decides at that moment.
        /// </summary>
        private static void ApplyLoopPlay(VideoView videoView, AVPlayer player)
        {
        }

        private static void ApplyMuted(VideoView videoView, AVPlayer player)
        {
            player.Muted = videoView.Muted;
        }

        private static void ApplyShowController(VideoView videoView, AVPlayerViewController playerViewController)
        {
            playerViewController.ShowsPlaybackControls = videoView.ShowController;
        }

        private async Task ApplySource(VideoView videoView, AVPlayer player)
        {
            MemoryStream memoryStream;

            // Any source other than Local must be a StreamImageSource or the cast throws; its
            // whole stream is copied into memory.
            if (videoView.VideoSource != VideoSource.Local)
            {
                memoryStream = new MemoryStream();

                using (Stream stream = await ((StreamImageSource)videoView.Source).Stream(CancellationToken.None))
                {
                    await stream.CopyToAsync(memoryStream);
                }

                // CopyToAsync leaves the position at the end, so the copy is rewound to its start.
                memoryStream.Seek(0, SeekOrigin.Begin);
            }
            else
            {
                // Local sources already carry a MemoryStream, used directly; the Dispose below
                // therefore applies to that stream too.
                memoryStream = ((LocalVideoSource)videoView.Source).MemoryStream;
            }

            NSData data = NSData.FromArray(memoryStream.ToArray());

            memoryStream.Dispose();

            // A file of its own, whose extension tells AVFoundation the format, becomes the item.
            string path = Path.Combine(Path.GetTempPath(), Guid.NewGuid() + ".mp4");
            data.Save(path, true);
            SetPlayerItem(videoView, player, new AVPlayerItem(NSUrl.FromFilename(path)));
            videoView.SetVideoState(VideoStateType.Prepared);
            ApplyAutoPlay(videoView, player);
        }

        private void SetPlayerItem(VideoView videoView, AVPlayer player, AVPlayerItem playerItem)
        {
            // Removing the earlier observer first keeps at most one end-of-item callback
            // registered through this method per renderer.
            if (_ObserverToken != null)
            {
                NSNotificationCenter.DefaultCenter.RemoveObserver(_ObserverToken);
            }

            // Passing playerItem limits the callback to this item's end notifications; on end the
            // player pauses and seeks to zero, then Start is called if LoopPlay is true, otherwise
            // Stopped is reported.
            _ObserverToken = NSNotificationCenter.DefaultCenter.AddObserver(AVPlayerItem.DidPlayToEndTimeNotification, (notification) =>
            {
                player.Pause();
                player.Seek(new CMTime(0, 1));
                if (videoView.LoopPlay == true) { videoView.Start();
                } else { videoView.SetVideoState(VideoStateType.Stopped); }
            }, playerItem);

            player.ReplaceCurrentItemWithPlayerItem(playerItem);
        }

        private static void ApplyVolume(VideoView videoView, AVPlayer player)
        {
            // Volume is converted to float and clamped to 0..1, so 1.5 becomes 1 and -0.2 becomes
            // 0.
            player.Volume = Clamp(Convert.ToSingle(videoView.Volume), 0, 1);
        }

        /// <summary>
        /// Uses CompareTo: below minimum returns minimum, above maximum returns maximum, otherwise
        /// the value itself, so 0.4 within 0..1 stays 0.4.
        /// </summary>
        private static T Clamp<T>(T value, T minimum, T maximum) where T : IComparable<T>
        {
            if (value.CompareTo(minimum) < 0)
            {
                return minimum;
            }

            if (value.CompareTo(maximum) > 0)
            {
                return maximum;
            }

            return value;
        }

        #endregion

    }
}
