namespace ValmeRia.Factories
{
    using Prism.Navigation;

    public class NavigationParametersFactory : INavigationParametersFactory
    {
        /// <summary>
        /// "pageName" is the name the page is registered under for navigation; an id without a
        /// page of its own gives empty parameters.
        /// </summary>
        public NavigationParameters GetNavigationParameters(PageIds.CommonPageIds id)
        {
            var parameters = new NavigationParameters();
            var pageName = GetPageName(id);

            if (pageName != null)
            {
                parameters.Add("pageName", pageName);
            }

            return parameters;
        }

        private static string GetPageName(PageIds.CommonPageIds id) => id switch
        {
            PageIds.CommonPageIds.Home => "HomePage",
            PageIds.CommonPageIds.NewsFeeds => "NewsFeedsPage",
            PageIds.CommonPageIds.Videos => "VideosPage",
            PageIds.CommonPageIds.Forum => "ForumsPage",
            PageIds.CommonPageIds.KnowledgeBase => "KnowledgeBasePage",
            PageIds.CommonPageIds.DrillTapChart => "DrillTapChartPage",
            PageIds.CommonPageIds.RctCalculator => "RctCalculatorPage",
            PageIds.CommonPageIds.DynamicCalculator => "DynamicCalculatorPage",
            PageIds.CommonPageIds.Tutorials => "TutorialsPage",
            PageIds.CommonPageIds.Products => "ProductsPage",
            PageIds.CommonPageIds.AddOns => "AddOnsPage",
            PageIds.CommonPageIds.ThirdPartyAddOns => "ThirdPartyAddOnsPage",
            PageIds.CommonPageIds.MyReseller => "MyResellerPage",
            PageIds.CommonPageIds.Settings => "SettingsPage",
            _ => null,
        };
    }
}
