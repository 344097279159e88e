/*
 * A WebView that shows an HTML page holding an autoplaying YouTube embed iframe for VideoId.
 * VideoId and StopPlayback share one change handler. That handler rebuilds Source from the current
 * values of both, so the order in which they are set does not matter.
 */
namespace ValmeRia.CustomControls
{
    using Xamarin.Forms;

    /// <summary>
    /// A WebView that plays the YouTube video VideoId in the embedded player; StopPlayback
    /// unloads the player.
    /// </summary>
    public class YouTubePlayerWebView : WebView
    {
        public static readonly BindableProperty VideoIdProperty =
            BindableProperty.Create(nameof(VideoId), typeof(string), typeof(YouTubePlayerWebView), null, propertyChanged: OnPlayerChanged);

        public static readonly BindableProperty StopPlaybackProperty =
            BindableProperty.Create(nameof(StopPlayback), typeof(bool), typeof(YouTubePlayerWebView), false, propertyChanged: OnPlayerChanged);

        public string VideoId
        {
            get => (string)GetValue(VideoIdProperty);
            set => SetValue(VideoIdProperty, value);
        }

        public bool StopPlayback
        {
            get => (bool)GetValue(StopPlaybackProperty);
            set => SetValue(StopPlaybackProperty, value);
        }

        private static void OnPlayerChanged(BindableObject bindable, object oldValue, object newValue)
        {
            var player = (YouTubePlayerWebView)bindable;

            // Source becomes null when StopPlayback is true or VideoId is null or empty. For
            // example, VideoId "abc" with StopPlayback false gives an iframe whose src ends in
            // /embed/abc?autoplay=1. Setting StopPlayback back to false builds a fresh page again.
            player.Source = player.StopPlayback || string.IsNullOrEmpty(player.VideoId)
                ? null
                : new HtmlWebViewSource
                {
                    Html = "<html><body style=\"margin:0\"><iframe width=\"100%\" height=\"100%\" frameborder=\"0\" allowfullscreen "
                        + "src=\"https://www.youtube.com/embed/" + player.VideoId + "?autoplay=1\"></iframe></body></html>"
                };
        }
    }
}
