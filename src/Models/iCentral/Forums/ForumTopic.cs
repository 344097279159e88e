/*
 * One page of forum topics for display: a total, the topic items and the next page's address;
 * Topics starts null.
 */
using System.Collections.ObjectModel;

namespace ValmeRia.Models.iCentral.Forums
{
    public class ForumTopic
    {
        public int Total { get; set; }
        public ObservableCollection<ForumTopicItem> Topics { get; set; }
        public string NextPage { get; set; }
    }
}
