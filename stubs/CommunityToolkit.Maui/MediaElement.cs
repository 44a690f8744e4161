// Stand-in for CommunityToolkit.Maui's MediaElement (a video player drawn by the phone), which the
// package registry here does not serve. It plays nothing: it only keeps the player's state as the
// app sees it. Setting a Source makes it Ready, Play makes it Playing and reports its position,
// Stop makes it Stopped. The length of a source is not read, so Duration stays zero.
using CommunityToolkit.Maui.Core.Primitives;

[assembly: XmlnsDefinition("http://schemas.microsoft.com/dotnet/2022/maui/toolkit", "CommunityToolkit.Maui.Views")]

namespace CommunityToolkit.Maui.Core.Primitives
{
    public enum MediaElementState { None, Opening, Buffering, Playing, Paused, Stopped, Failed, Ready }

    public class MediaStateChangedEventArgs(MediaElementState previousState, MediaElementState newState) : EventArgs
    {
        public MediaElementState PreviousState { get; } = previousState;
        public MediaElementState NewState { get; } = newState;
    }

    public class MediaPositionChangedEventArgs(TimeSpan position) : EventArgs
    {
        public TimeSpan Position { get; } = position;
    }
}

namespace CommunityToolkit.Maui.Views
{
    public abstract class MediaSource
    {
        public static MediaSource FromFile(string path) => new FileMediaSource { Path = path };
        public static MediaSource FromUri(string uri) => new UriMediaSource { Uri = new Uri(uri) };
    }

    public class FileMediaSource : MediaSource
    {
        public string Path { get; init; } = string.Empty;
    }

    public class UriMediaSource : MediaSource
    {
        public Uri? Uri { get; init; }
    }

    public class MediaElement : View
    {
        MediaSource? source;

        public event EventHandler<MediaStateChangedEventArgs>? StateChanged;
        public event EventHandler<MediaPositionChangedEventArgs>? PositionChanged;

        public bool ShouldAutoPlay { get; set; }
        public bool ShouldShowPlaybackControls { get; set; } = true;
        public MediaElementState CurrentState { get; private set; } = MediaElementState.None;
        public TimeSpan Position { get; private set; }
        public TimeSpan Duration { get; private set; }

        public MediaSource? Source
        {
            get => source;
            set
            {
                source = value;
                Position = TimeSpan.Zero;
                SetState(value == null ? MediaElementState.None : MediaElementState.Ready);
                if (value != null && ShouldAutoPlay) Play();
            }
        }

        public void Play()
        {
            if (source == null) return;
            SetState(MediaElementState.Playing);
            PositionChanged?.Invoke(this, new MediaPositionChangedEventArgs(Position));
        }

        public void Stop()
        {
            Position = TimeSpan.Zero;
            SetState(MediaElementState.Stopped);
        }

        void SetState(MediaElementState state)
        {
            var previous = CurrentState;
            CurrentState = state;
            StateChanged?.Invoke(this, new MediaStateChangedEventArgs(previous, state));
        }
    }
}
