using System;
using ValmeRia.Localization.Resx;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace ValmeRia.Localization
{
    /// <summary>
    /// XAML markup extension that looks a key up in AppResources for the current culture, as in
    /// {localization:Translate LabelMenu}. A key with no entry shows as the key itself.
    /// </summary>
    [ContentProperty("Text")]
    public class TranslateExtension : IMarkupExtension
    {
        public string Text { get; set; }

        public object ProvideValue(IServiceProvider serviceProvider)
        {
            if (Text == null)
            {
                return string.Empty;
            }

            return AppResources.ResourceManager.GetString(Text, AppResources.Culture) ?? Text;
        }
    }
}
