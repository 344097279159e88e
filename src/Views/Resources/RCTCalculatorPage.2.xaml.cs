using System;
using ValmeRia.ViewModels.Resources;
using Xamarin.Essentials;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace ValmeRia.Views.Resources
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class RctCalculatorPage : ContentPage
    {
        /// <summary>
        /// Binds the two result entries to the view model's formatted properties by name, so
        /// renaming either property silently breaks its binding and leaves the field blank.
        /// </summary>
        public RctCalculatorPage()
        {
            InitializeComponent();
            RctMaterialRemovalRateFormatted.SetBinding(Entry.TextProperty, nameof(RctCalculatorPageViewModel.RctMaterialRemovalRateFormatted));
            RctMaterialRemovalRateImprovementFormatted.SetBinding(Entry.TextProperty, nameof(RctCalculatorPageViewModel.RctMaterialRemovalRateImprovementFormatted));
            UpdateFields();
        }

        private void OnRctMaterialRemovalRateCopyToClipboardButtonTapped(object sender, EventArgs e)
        {
            // While the label text contains "loading" in any case, the tap does nothing, so no
            // half-ready value is copied and no toast appears.
            if (((RctCalculatorPageViewModel) BindingContext).RctContentMaterialRemovalRateLabel.ToLower().Contains("loading")) return;

            // The copy task is not awaited, so the toast can show before the clipboard write
            // finishes or even if it fails.
            Clipboard.SetTextAsync(RctMaterialRemovalRateFormatted.Text);
            DependencyService.Get<Interface.IToast>().MakeToast("Copied Material Removal Rate to clipboard!");
        }

        private void OnRctMaterialRemovalRateImprovementCopyToClipboardButtonTapped(object sender, EventArgs e)
        {
            if (((RctCalculatorPageViewModel)BindingContext).RctContentMaterialRemovalRateLabel.ToLower().Contains("loading")) return;

            Clipboard.SetTextAsync(RctMaterialRemovalRateImprovementFormatted.Text);
            DependencyService.Get<Interface.IToast>().MakeToast("Copied Material Removal Rate Improvement to clipboard!");
        }
    }
}
