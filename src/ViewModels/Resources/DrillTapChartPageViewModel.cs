using ValmeRia.Localization.Resx;
using ValmeRia.Services;

namespace ValmeRia.ViewModels.Resources
{
    /// <summary>
    /// Shows the drill and tap chart as a single image.
    /// </summary>
    public class DrillTapChartPageViewModel : ViewModelBase
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="DrillTapChartPageViewModel"/> class.
        /// </summary>
        public DrillTapChartPageViewModel(IResourceService imagePathResolverService)
        {
            this.Title = AppResources.MenuDrillTapChart;

            // The file name is resolved through the resource service to get a platform-specific
            // image path.
            this.Content = imagePathResolverService.ResolveImage("drilltapchart2020.png");
        }

        /// <summary>
        /// Gets the content for the view model.
        /// </summary>
        public string Content { get; }
    }
}
