/*
 * A Xamarin.Forms view that plays a video. Its bindable settings are copied onto the native
 * player by the platform renderer, which also installs the start, pause and stop actions that
 * Start, Pause and Stop run, and reports the player's VideoState back through SetVideoState.
 */
using System;
using Xamarin.Forms;

namespace Valsavan
{
    public class VideoView : View
    {
        #region Constants and Data

        public static readonly BindableProperty AutoPlayProperty = BindableProperty.Create(nameof(AutoPlay), typeof(bool), typeof(VideoView), false);
        public static readonly BindableProperty FullScreenProperty = BindableProperty.Create(nameof(FullScreen), typeof(bool), typeof(VideoView), false);
        public static readonly BindableProperty LoopPlayProperty = BindableProperty.Create(nameof(LoopPlay), typeof(bool), typeof(VideoView), false);
        public static readonly BindableProperty MutedProperty = BindableProperty.Create(nameof(Muted), typeof(bool), typeof(VideoView), false);
        public static readonly BindableProperty ShowControllerProperty = BindableProperty.Create(nameof(ShowController), typeof(bool), typeof(VideoView), true);
        public static readonly BindableProperty SourceProperty = BindableProperty.Create(nameof(Source), typeof(ImageSource), typeof(VideoView), null);
        public static readonly BindableProperty VideoSourceProperty = BindableProperty.Create(nameof(VideoSource), typeof(VideoSource), typeof(VideoView), VideoSource.Local);
        public static readonly BindableProperty VolumeProperty = BindableProperty.Create(nameof(Volume), typeof(double), typeof(VideoView), 1.0);

        private static readonly BindablePropertyKey VideoStatePropertyKey = BindableProperty.CreateReadOnly(nameof(VideoState), typeof(VideoStateType), typeof(VideoView), VideoStateType.Initialized);
        public static readonly BindableProperty VideoStateProperty = VideoStatePropertyKey.BindableProperty;

        private Action _StartAction;
        private Action _PauseAction;
        private Action _StopAction;

        #endregion

        #region Properties

        public bool AutoPlay { get => (bool)GetValue(AutoPlayProperty); set => SetValue(AutoPlayProperty, value); }
        public bool FullScreen { get => (bool)GetValue(FullScreenProperty); set => SetValue(FullScreenProperty, value); }
        public bool LoopPlay { get => (bool)GetValue(LoopPlayProperty); set => SetValue(LoopPlayProperty, value); }
        public bool Muted { get => (bool)GetValue(MutedProperty); set => SetValue(MutedProperty, value); }
        public bool ShowController { get => (bool)GetValue(ShowControllerProperty); set => SetValue(ShowControllerProperty, value); }
        public ImageSource Source { get => (ImageSource)GetValue(SourceProperty); set => SetValue(SourceProperty, value); }
        public VideoSource VideoSource { get => (VideoSource)GetValue(VideoSourceProperty); set => SetValue(VideoSourceProperty, value); }
        public double Volume { get => (double)GetValue(VolumeProperty); set => SetValue(VolumeProperty, value); }
        public VideoStateType VideoState => (VideoStateType)GetValue(VideoStateProperty);

        #endregion

        #region Methods

        public void SetVideoState(VideoStateType videoState)
        {
            SetValue(VideoStatePropertyKey, videoState);
        }

        public void SetStartAction(Action action)
        {
            _StartAction = action;
        }

        public void SetPauseAction(Action action)
        {
            _PauseAction = action;
        }

        public void SetStopAction(Action action)
        {
            _StopAction = action;
        }

        /// <summary>
        /// Start, Pause and Stop run the action the renderer installed; with none, nothing happens.
        /// </summary>
        public void Start()
        {
            _StartAction?.Invoke();
        }

        public void Pause()
        {
            _PauseAction?.Invoke();
        }

        public void Stop()
        {
            _StopAction?.Invoke();
        }

        #endregion
    }
}
