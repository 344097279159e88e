/*
 * Menu item for one forum post, tagged with a ForumPostSource value and holding topic and post
 * ids, author, time, rating, text and a list of image strings.
 */
using static ValmeRia.Enums;
using System;
using System.Collections.Generic;

namespace ValmeRia.Models.iCentral.Forums
{
    public class ForumPostItem : MenuItemBase
    {
        public ForumPostSource Source { get; set; }
        public string TopicUri { get; set; }
        public int PostId { get; set; }
        public int TopicId { get; set; }
        public string PostedBy { get; set; }
        public DateTime PostedOn { get; set; }
        public string Rating { get; set; }
        /// <summary>
        /// Text starts as an empty string, so it is not null unless assigned null.
        /// </summary>
        public string Text { get; set; } = string.Empty;
        public List<string> Images { get; set; }
    }
}
