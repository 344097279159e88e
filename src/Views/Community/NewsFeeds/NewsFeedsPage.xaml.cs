/*
 * Xamarin.Forms page whose constructor only builds the XAML-declared layout through
 * InitializeComponent.
 */
namespace ValmeRia.Views.Community.NewsFeeds
{
	public partial class NewsFeedsPage : global::Xamarin.Forms.ContentPage
	{
		public NewsFeedsPage()
		{
			InitializeComponent();
		}
	}
}
