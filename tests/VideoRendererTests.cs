/*
 * Drives VideoRenderer as an iOS host joins it, through SetElement, on the iOS stand-ins in stubs/,
 * reaching the player through the controller that owns the renderer's Control.
 */
using System.IO;
using AVFoundation;
using AVKit;
using Xunit;

namespace Valsavan.Tests
{
    public class VideoRendererTests
    {
        #region Helpers

        private static (VideoRenderer, AVPlayerViewController) Attach(VideoView videoView)
        {
            var renderer = new VideoRenderer();
            renderer.SetElement(videoView);
            return (renderer, (AVPlayerViewController)renderer.Control.NextResponder);
        }

        private static VideoView Local(byte[] bytes) => new VideoView { Source = new LocalVideoSource(new MemoryStream(bytes)) };

        #endregion

        #region Tests

        [Fact]
        public void SettingsReachPlayerAndActionsMoveState()
        {
            var videoView = Local(new byte[] { 1, 2, 3 });
            videoView.Muted = true;
            videoView.FullScreen = true;
            videoView.ShowController = false;
            videoView.Volume = 1.5;

            var (_, controller) = Attach(videoView);

            Assert.True(controller.Player.Muted);
            Assert.True(controller.WantsFullScreenLayout);
            Assert.False(controller.ShowsPlaybackControls);
            Assert.Equal(1, controller.Player.Volume);
            videoView.Start();
            Assert.Equal(VideoStateType.Playing, videoView.VideoState);
            videoView.Pause();
            Assert.Equal(VideoStateType.Paused, videoView.VideoState);
            videoView.Stop();
            Assert.Equal(VideoStateType.Stopped, videoView.VideoState);
        }

        #endregion
    }
}
