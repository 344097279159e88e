/*
 * Menu item for a forum category, with its id and name plus URIs for its forums, itself and its
 * topics.
 */
namespace ValmeRia.Models.iCentral.Forums.DataTransferObjects
{
    public class ForumCategory : MenuItemBase
    {
        public int Id { get; set; }
        public string Name { get; set; }
        public string ForumsUri { get; set; }
        public string CategoryUri { get; set; }
        public string TopicsUri { get; set; }
    }

}
