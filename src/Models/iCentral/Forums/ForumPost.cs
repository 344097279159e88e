/*
 * One page of a topic's posts for display, with the next-page address, the topic URI, a total and
 * a post collection that starts empty rather than null.
 */
using System.Collections.ObjectModel;

namespace ValmeRia.Models.iCentral.Forums
{
    public class ForumPost
    {
        public string NextPage { get; set; }
        public string TopicUri { get; set; }
        public int Total { get; set; }
        public ObservableCollection<ForumPostItem> Posts { get; set; } = new ObservableCollection<ForumPostItem>();
    }
}
