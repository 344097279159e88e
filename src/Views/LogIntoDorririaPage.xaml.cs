using System.Diagnostics.CodeAnalysis;
using Xamarin.Forms;

namespace ValmeRia.Views
{
    [SuppressMessage("csharpsquid", "S110")]
#pragma warning disable RECS0075
    public partial class LogIntoDorririaPage : ContentPage
#pragma warning restore RECS0075
    {
#pragma warning disable RECS0165
        /// <summary>
        /// Initializes a new instance of the <see cref="LogIntoDorririaPage" /> class.
        /// </summary>
        public LogIntoDorririaPage()
#pragma warning restore RECS0165
        {
            // Builds the controls from the XAML; Prism's AutowireViewModel attaches the view model
            // here, so bindings resolve.
            InitializeComponent();
        }
    }
}
