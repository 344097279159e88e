/*
 * Xamarin.Forms trigger action type that can be attached to WebView triggers.
 */
using Xamarin.Forms;

namespace ValmeRia.Triggers
{
    public class UpdateHeightRequestTriggerAction : TriggerAction<WebView>
    {
        protected override void Invoke(WebView sender)
        {
        }
    }
}
