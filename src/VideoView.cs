/*
 * A Xamarin.Forms view that plays a video: the platform renderer applies its settings, installs
 * the actions that Start, Pause and Stop run, and reports its VideoState.
 */
using System;
using Xamarin.Forms;

namespace Valsavan
{
    /// <summary>
    /// Holds the settings only as bindable properties; playing them is left to the platform
    /// renderer, which watches these properties and installs the actions.
    /// </summary>
    public class VideoView : View
    {
        #region Constants and Data

        /// <summary>
        /// Every flag defaults to off except ShowController, which defaults to on.
        /// </summary>
        public static readonly BindableProperty AutoPlayProperty = Create(nameof(AutoPlay), false);
        public static readonly BindableProperty FullScreenProperty = Create(nameof(FullScreen), false);
        public static readonly BindableProperty LoopPlayProperty = Create(nameof(LoopPlay), false);
        public static readonly BindableProperty MutedProperty = Create(nameof(Muted), false);
        public static readonly BindableProperty ShowControllerProperty = Create(nameof(ShowController), true);
        /// <summary>
        /// The type argument is given because null alone has no type to infer.
        /// </summary>
        public static readonly BindableProperty SourceProperty = Create<ImageSource>(nameof(Source), null);
        public static readonly BindableProperty VideoSourceProperty = Create(nameof(VideoSource), VideoSource.Local);
        /// <summary>
        /// Nothing here limits the value; the tests expect the renderer to clamp it, so 1.5 plays
        /// at 1 and -0.2 at 0.
        /// </summary>
        public static readonly BindableProperty VolumeProperty = Create(nameof(Volume), 1.0);

        /// <summary>
        /// typeof(T) becomes the property's type, so a default must match its getter exactly: a
        /// Volume default of 1 would make it an int property, and the double cast in its getter
        /// would throw.
        /// </summary>
        private static BindableProperty Create<T>(string name, T defaultValue) => BindableProperty.Create(name, typeof(T), typeof(VideoView), defaultValue);

        /// <summary>
        /// Only holders of the key can set it, which here means through SetVideoState; the public
        /// property serves reads and bindings.
        /// </summary>
        private static readonly BindablePropertyKey VideoStatePropertyKey = BindableProperty.CreateReadOnly(nameof(VideoState), typeof(VideoStateType), typeof(VideoView), VideoStateType.Initialized);
        public static readonly BindableProperty VideoStateProperty = VideoStatePropertyKey.BindableProperty;

        /// <summary>
        /// Null until a renderer installs them.
        /// </summary>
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

        /// <summary>
        /// Each call replaces the earlier action; passing null makes Start do nothing again.
        /// </summary>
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

        // With no action installed, nothing happens.
        public void Start()
        {
            _StartAction?.Invoke();
        }

        public void Pause()
        {
            // The tests expect the installed action to toggle: Pause from Paused resumes Playing,
            // and Pause from Prepared or Stopped changes nothing.
            _PauseAction?.Invoke();
        }

        public void Stop()
        {
            // The tests expect this to rewind to time zero and set Stopped.
            _StopAction?.Invoke();
        }

        #endregion
    }
}
