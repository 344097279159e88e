namespace ValmeRia.CustomControls
{
    using Xamarin.Forms;

    /// <summary>
    /// A list header that shows its BindingContext, a string, as its text.
    /// </summary>
    public class ListViewHeaderControl : ContentView
    {
        public ListViewHeaderControl()
        {
            var label = new Label();
            label.SetDynamicResource(StyleProperty, "NormalLargeWhiteOnRedLabelStyle");
            label.SetBinding(Label.TextProperty, ".");
            Content = label;
        }
    }
}
