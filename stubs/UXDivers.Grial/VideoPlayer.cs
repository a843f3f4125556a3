// Stand-in for the UXDivers.Grial UI kit: a video player whose skin template drives it through its commands. Nothing is decoded or drawn.
using System;
using System.Windows.Input;
using Xamarin.Forms;

namespace UXDivers.Grial
{
    /// <summary>
    /// Plays, pauses, stops, mutes and goes full screen through its commands, which change the
    /// state the skin template binds to; a failure sets <see cref="Message"/> and shows the error template.
    /// </summary>
    public class VideoPlayer : TemplatedView
    {
        public static readonly BindableProperty SourceProperty = BindableProperty.Create(nameof(Source), typeof(string), typeof(VideoPlayer), null);
        public static readonly BindableProperty AspectProperty = BindableProperty.Create(nameof(Aspect), typeof(Aspect), typeof(VideoPlayer), Aspect.AspectFit);
        public static readonly BindableProperty AutoPlayProperty = BindableProperty.Create(nameof(AutoPlay), typeof(bool), typeof(VideoPlayer), false);
        public static readonly BindableProperty RepeatProperty = BindableProperty.Create(nameof(Repeat), typeof(bool), typeof(VideoPlayer), false);
        public static readonly BindableProperty IsMutedProperty = BindableProperty.Create(nameof(IsMuted), typeof(bool), typeof(VideoPlayer), false, BindingMode.TwoWay);
        public static readonly BindableProperty IsPlayingProperty = BindableProperty.Create(nameof(IsPlaying), typeof(bool), typeof(VideoPlayer), false);
        public static readonly BindableProperty IsFullScreenProperty = BindableProperty.Create(nameof(IsFullScreen), typeof(bool), typeof(VideoPlayer), false);
        public static readonly BindableProperty DurationProperty = BindableProperty.Create(nameof(Duration), typeof(TimeSpan), typeof(VideoPlayer), TimeSpan.Zero);
        public static readonly BindableProperty PositionProperty = BindableProperty.Create(nameof(Position), typeof(TimeSpan), typeof(VideoPlayer), TimeSpan.Zero);
        public static readonly BindableProperty VideoProgressProperty = BindableProperty.Create(nameof(VideoProgress), typeof(double), typeof(VideoPlayer), 0d);
        public static readonly BindableProperty MessageProperty = BindableProperty.Create(nameof(Message), typeof(string), typeof(VideoPlayer), null);
        public static readonly BindableProperty LoadingSpinnerColorProperty = BindableProperty.Create(nameof(LoadingSpinnerColor), typeof(Color), typeof(VideoPlayer), Color.Default);
        /// <summary>
        /// Source, AutoPlay and Repeat are only stored; nothing in this stub reads them, whereas
        /// the kit's player loads and plays the video they name.
        /// </summary>
        public static readonly BindableProperty SkinTemplateProperty = BindableProperty.Create(nameof(SkinTemplate), typeof(ControlTemplate), typeof(VideoPlayer), null, propertyChanged: (b, o, n) => ((VideoPlayer)b).ShowTemplate());
        public static readonly BindableProperty ErrorTemplateProperty = BindableProperty.Create(nameof(ErrorTemplate), typeof(ControlTemplate), typeof(VideoPlayer), null, propertyChanged: (b, o, n) => ((VideoPlayer)b).ShowTemplate());

        public VideoPlayer()
        {
            // Play only sets IsPlaying, clears Message and shows the skin. Duration, Position and
            // VideoProgress never advance in this stub, unlike a player that reports its progress
            // while a video runs.
            PlayCommand = new Command(() => { Message = null; IsPlaying = true; ShowTemplate(); });
            PauseCommand = new Command(() => IsPlaying = false);
            StopCommand = new Command(() => { IsPlaying = false; Position = TimeSpan.Zero; VideoProgress = 0; });
            RetryCommand = new Command(() => PlayCommand.Execute(null));
            ToggleMuteCommand = new Command(() => IsMuted = !IsMuted);
            ToggleFullScreenCommand = new Command(() => IsFullScreen = !IsFullScreen);
        }

        public string Source { get => (string)GetValue(SourceProperty); set => SetValue(SourceProperty, value); }
        public Aspect Aspect { get => (Aspect)GetValue(AspectProperty); set => SetValue(AspectProperty, value); }
        public bool AutoPlay { get => (bool)GetValue(AutoPlayProperty); set => SetValue(AutoPlayProperty, value); }
        public bool Repeat { get => (bool)GetValue(RepeatProperty); set => SetValue(RepeatProperty, value); }
        public bool IsMuted { get => (bool)GetValue(IsMutedProperty); set => SetValue(IsMutedProperty, value); }
        public bool IsPlaying { get => (bool)GetValue(IsPlayingProperty); private set => SetValue(IsPlayingProperty, value); }
        public bool IsFullScreen { get => (bool)GetValue(IsFullScreenProperty); private set => SetValue(IsFullScreenProperty, value); }
        public TimeSpan Duration { get => (TimeSpan)GetValue(DurationProperty); set => SetValue(DurationProperty, value); }
        public TimeSpan Position { get => (TimeSpan)GetValue(PositionProperty); set => SetValue(PositionProperty, value); }
        public double VideoProgress { get => (double)GetValue(VideoProgressProperty); set => SetValue(VideoProgressProperty, value); }
        public string Message { get => (string)GetValue(MessageProperty); set { SetValue(MessageProperty, value); ShowTemplate(); } }
        public Color LoadingSpinnerColor { get => (Color)GetValue(LoadingSpinnerColorProperty); set => SetValue(LoadingSpinnerColorProperty, value); }
        public ControlTemplate SkinTemplate { get => (ControlTemplate)GetValue(SkinTemplateProperty); set => SetValue(SkinTemplateProperty, value); }
        public ControlTemplate ErrorTemplate { get => (ControlTemplate)GetValue(ErrorTemplateProperty); set => SetValue(ErrorTemplateProperty, value); }

        public ICommand PlayCommand { get; }
        public ICommand PauseCommand { get; }
        public ICommand StopCommand { get; }
        public ICommand RetryCommand { get; }
        public ICommand ToggleMuteCommand { get; }
        public ICommand ToggleFullScreenCommand { get; }

        void ShowTemplate()
        {
            ControlTemplate = Message != null && ErrorTemplate != null ? ErrorTemplate : SkinTemplate;
        }
    }
}
