/*
 * Picks one of three data templates for a forum post from its Source value.
 */
namespace ValmeRia.DataTemplateSelectors
{
    using ValmeRia.Models.iCentral.Forums;
    using Xamarin.Forms;
    using static ValmeRia.Enums;

    /// <summary>
    /// Picks the template of the platform that the forum post was built for.
    /// </summary>
    public class ForumPostDataTemplateSelector : DataTemplateSelector
    {
        public DataTemplate AndroidTemplate { get; set; }

        public DataTemplate AppleTemplate { get; set; }

        public DataTemplate WindowsTemplate { get; set; }

        protected override DataTemplate OnSelectTemplate(object item, BindableObject container)
        {
            // Apple and Windows posts get their own templates. Any other source falls through to
            // AndroidTemplate, and so do a null item and a non-ForumPostItem, because the
            // null-conditional gives null.
            switch ((item as ForumPostItem)?.Source)
            {
                case ForumPostSource.Apple:
                    return AppleTemplate;
                case ForumPostSource.Windows:
                    return WindowsTemplate;
                default:
                    return AndroidTemplate;
            }
        }
    }
}
