/*
 * Sets the title to the localized forum categories label on construction.
 */
using ValmeRia.Localization.Resx;

namespace ValmeRia.ViewModels
{
    public class ForumPageViewModel : ViewModelBase
    {
        public ForumPageViewModel()
        {
            Title = AppResources.LabelForumsCategories;
        }
    }
}
