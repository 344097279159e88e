namespace ValmeRia.CustomControls
{
    using Xamarin.Forms;

    /// <summary>
    /// A WebView that the Android renderer sizes to its content.
    /// </summary>
    public class CustomWebViewForAndroid : WebView
    {
    }
}
