/*
 * Hosts the app's master-detail shell and keeps its side menu closed, both when the page appears
 * and after Prism navigation.
 */
using ValmeRia.Factories;
using Prism.Mvvm;
using Prism.Navigation;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace ValmeRia.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class MainPage : MasterDetailPage, IMasterDetailPageOptions
    {
        private readonly INavigationParametersFactory parametersFactory;

        public MainPage(INavigationParametersFactory parametersFactory)
        {
            this.parametersFactory = parametersFactory;
            InitializeComponent();
        }

        /// <summary>
        /// Returning false makes Prism close the menu after each navigation from this page.
        /// </summary>
        public bool IsPresentedAfterNavigation => false;

        protected override void OnAppearing()
        {
            // Collapses the menu before the base appearing logic runs.
            IsPresented = false;

            base.OnAppearing();
        }
    }
}
