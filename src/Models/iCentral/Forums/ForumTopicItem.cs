/*
 * Menu item for a forum topic with its ids, name, reply and view counts, author, posting time,
 * rating and URIs for its forum and posts.
 */
using System;

namespace ValmeRia.Models.iCentral.Forums
{
    public class ForumTopicItem : MenuItemBase
    {
        public int TopicId { get; set; }
        public int ForumId { get; set; }
        public string Name { get; set; }
        public int Replies { get; set; }
        public int Views { get; set; }
        public string PostedBy { get; set; }
        public DateTime PostedOn { get; set; }
        public string Rating { get; set; }
        public string ForumUri { get; set; }
        public string PostsUri { get; set; }
    }
}
