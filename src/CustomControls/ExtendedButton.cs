/*
 * A Button that sets its Style to EnabledStyle or DisabledStyle. The swap happens whenever either
 * style property changes and whenever IsEnabled changes, so the active style always follows the
 * latest of the three values.
 */
namespace ValmeRia.CustomControls
{
    using System.Runtime.CompilerServices;
    using Xamarin.Forms;

    /// <summary>
    /// A button that takes EnabledStyle or DisabledStyle as it is enabled or disabled.
    /// </summary>
    public class ExtendedButton : Button
    {
        public static readonly BindableProperty DisabledStyleProperty =
            BindableProperty.Create(nameof(DisabledStyle), typeof(Style), typeof(ExtendedButton), null, propertyChanged: OnStyleChanged);

        public static readonly BindableProperty EnabledStyleProperty =
            BindableProperty.Create(nameof(EnabledStyle), typeof(Style), typeof(ExtendedButton), null, propertyChanged: OnStyleChanged);

        public Style DisabledStyle
        {
            get => (Style)GetValue(DisabledStyleProperty);
            set => SetValue(DisabledStyleProperty, value);
        }

        public Style EnabledStyle
        {
            get => (Style)GetValue(EnabledStyleProperty);
            set => SetValue(EnabledStyleProperty, value);
        }

        protected override void OnPropertyChanged([CallerMemberName] string propertyName = null)
        {
            base.OnPropertyChanged(propertyName);

            // Only IsEnabled changes cause a swap. Setting Style inside UpdateStyle raises this
            // method again for Style, not IsEnabled, so it does not recurse.
            if (propertyName == IsEnabledProperty.PropertyName)
            {
                UpdateStyle();
            }
        }

        private static void OnStyleChanged(BindableObject bindable, object oldValue, object newValue)
        {
            ((ExtendedButton)bindable).UpdateStyle();
        }

        private void UpdateStyle()
        {
            // A null EnabledStyle or DisabledStyle is assigned as it is and replaces whatever
            // Style the button had.
            Style = IsEnabled ? EnabledStyle : DisabledStyle;
        }
    }
}
