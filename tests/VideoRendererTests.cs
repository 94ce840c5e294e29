/*
 * Drives VideoRenderer as an iOS host does, on the stand-ins in stubs/.
 */
using System;
using System.IO;
using System.Reflection;
using System.Threading;
using AVFoundation;
using AVKit;
using CoreMedia;
using Foundation;
using Xamarin.Forms;
using Xunit;

namespace Valsavan.Tests
{
    /// <summary>
    /// Each test attaches a fresh renderer, then reads the player and controller to see what the
    /// renderer did with the view's properties and actions.
    /// </summary>
    public class VideoRendererTests
    {
        #region Helpers

        /// <summary>
        /// GetCustomAttribute throws when the assembly exports more than one renderer, so this also
        /// checks that VideoView's is the only one; the controller is reached back through the
        /// control's NextResponder.
        /// </summary>
        private static (VideoRenderer, AVPlayerViewController) Attach(VideoView videoView)
        {
            VideoIos.Init();
            var export = typeof(VideoView).Assembly.GetCustomAttribute<ExportRendererAttribute>();
            Assert.Equal(typeof(VideoView), export.ViewType);
            var renderer = (VideoRenderer)Activator.CreateInstance(export.RendererType);
            renderer.SetElement(videoView);
            return (renderer, (AVPlayerViewController)renderer.Control.NextResponder);
        }

        private static VideoView Local(params byte[] bytes) => new VideoView { Source = new LocalVideoSource(new MemoryStream(bytes)) };

        /// <summary>
        /// Reading the item's file back shows the renderer copied the source bytes there.
        /// </summary>
        private static byte[] ItemBytes(AVPlayer player) => File.ReadAllBytes(player.CurrentItem.Url.Path);

        private static (bool, bool, bool, float) Settings(AVPlayerViewController controller) => (controller.Player.Muted, controller.WantsFullScreenLayout, controller.ShowsPlaybackControls, controller.Player.Volume);

        /// <summary>
        /// Only observers that named this item, or no item, are called.
        /// </summary>
        private static void PostEnd(AVPlayerItem item) => NSNotificationCenter.DefaultCenter.PostNotificationName(AVPlayerItem.DidPlayToEndTimeNotification.ToString(), item);

        #endregion

        #region Tests

        [Fact]
        public void SettingsReachPlayerOnAttachAndOnChange()
        {
            var videoView = Local(1);
            videoView.Muted = true;
            videoView.FullScreen = true;
            videoView.ShowController = false;
            videoView.Volume = 1.5;
            var controller = Attach(videoView).Item2;
            // Settings made before attaching apply on attach, with the volume of 1.5 clamped to 1.
            Assert.Equal((true, true, false, 1f), Settings(controller));

            videoView.Muted = false;
            videoView.FullScreen = false;
            videoView.ShowController = true;
            // Changes after attaching apply at once, and -0.2 clamps to 0.
            videoView.Volume = -0.2;
            Assert.Equal((false, false, true, 0f), Settings(controller));

            var item = controller.Player.CurrentItem;
            // A new source gives a new item backed by a file of the new bytes.
            videoView.Source = Local(8, 9).Source;
            Assert.NotSame(item, controller.Player.CurrentItem);
            Assert.Equal(new byte[] { 8, 9 }, ItemBytes(controller.Player));
        }

        [Fact]
        public void SourceBecomesPreparedItem()
        {
            var videoView = Local(4, 5);
            var player = Attach(videoView).Item2.Player;
            Assert.Equal(VideoStateType.Prepared, videoView.VideoState);
            Assert.Equal(new byte[] { 4, 5 }, ItemBytes(player));

            videoView = new VideoView { Source = ImageSource.FromStream(() => new MemoryStream(new byte[] { 6, 7 })), VideoSource = VideoSource.Stream };
            player = Attach(videoView).Item2.Player;
            // A stream source is read in the background, so the test waits up to five seconds for
            // Prepared.
            Assert.True(SpinWait.SpinUntil(() => videoView.VideoState == VideoStateType.Prepared, 5000));
            Assert.Equal(new byte[] { 6, 7 }, ItemBytes(player));
        }

        [Fact]
        public void AutoPlayPlaysFromPreparedAndStopped()
        {
            var videoView = Local(1);
            videoView.AutoPlay = true;
            var player = Attach(videoView).Item2.Player;
            Assert.Equal((VideoStateType.Playing, 1f), (videoView.VideoState, player.Rate));

            videoView.Stop();
            videoView.AutoPlay = false;
            // Turning AutoPlay back on after Stop plays again, so AutoPlay also starts from
            // Stopped.
            videoView.AutoPlay = true;
            Assert.Equal(VideoStateType.Playing, videoView.VideoState);
        }

        [Fact]
        public void StartPauseAndStopMoveState()
        {
            var videoView = Local(1);
            var player = Attach(videoView).Item2.Player;
            // Pausing before anything has played changes nothing.
            videoView.Pause();
            Assert.Equal(VideoStateType.Prepared, videoView.VideoState);
            videoView.Start();
            Assert.Equal((VideoStateType.Playing, 1f), (videoView.VideoState, player.Rate));
            videoView.Pause();
            Assert.Equal((VideoStateType.Paused, 0f), (videoView.VideoState, player.Rate));
            videoView.Pause();
            Assert.Equal((VideoStateType.Playing, 1f), (videoView.VideoState, player.Rate));

            // Seeking to 5 seconds first shows that Stop rewinds to zero; the Pause after it
            // leaves Stopped alone.
            player.Seek(new CMTime(5, 1));
            videoView.Stop();
            videoView.Pause();
            Assert.Equal((VideoStateType.Stopped, 0f, 0L), (videoView.VideoState, player.Rate, player.CurrentTime.Value));
        }

        [Fact]
        public void ItemEndLoopsOrStops()
        {
            var videoView = Local(1);
            var player = Attach(videoView).Item2.Player;
            var earlierItem = player.CurrentItem;
            videoView.Source = Local(2).Source;
            videoView.Start();
            // The end of an item that has since been replaced is ignored.
            PostEnd(earlierItem);
            Assert.Equal(VideoStateType.Playing, videoView.VideoState);

            videoView.LoopPlay = true;
            // With LoopPlay the item's end keeps the player at rate 1; once LoopPlay is off, the
            // end stops it.
            PostEnd(player.CurrentItem);
            Assert.Equal((VideoStateType.Playing, 1f), (videoView.VideoState, player.Rate));
            videoView.LoopPlay = false;
            PostEnd(player.CurrentItem);
            Assert.Equal((VideoStateType.Stopped, 0f), (videoView.VideoState, player.Rate));
        }

        [Fact]
        public void ReplacedElementIsLetGo()
        {
            var oldView = Local(1);
            var (renderer, controller) = Attach(oldView);
            // After the view is replaced, the old view's actions and property changes no longer
            // reach the player, so its state stays Prepared and the player stays unmuted.
            renderer.SetElement(Local(2));

            oldView.Start();
            oldView.Muted = true;
            Assert.Equal((VideoStateType.Prepared, false), (oldView.VideoState, controller.Player.Muted));
        }

        #endregion
    }
}
