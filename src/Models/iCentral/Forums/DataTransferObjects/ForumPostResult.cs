/*
 * One forum post as deserialized from JSON, with its topic id, text, post id, author, posting
 * time, rating, icon name and related links.
 */
using Newtonsoft.Json;
using System;
using System.Collections.Generic;

namespace ValmeRia.Models.iCentral.Forums.DataTransferObjects
{

    public class ForumPostResult
    {
        [JsonProperty("topicId")]
        public int TopicId { get; set; }

        [JsonProperty("text")]
        public string Text { get; set; }

        [JsonProperty("id")]
        public int Id { get; set; }

        [JsonProperty("postedBy")]
        public string PostedBy { get; set; }

        /// <summary>
        /// No converter is set here, so postedOn uses Newtonsoft's default date handling, unlike
        /// the topic and article types that set IsoDateTimeConverter.
        /// </summary>
        [JsonProperty("postedOn")]
        public DateTime PostedOn { get; set; }

        /// <summary>
        /// Rating is read as a string here, not a number.
        /// </summary>
        [JsonProperty("rating")]
        public string Rating { get; set; }

        [JsonProperty("iconName")]
        public string IconName { get; set; }

        [JsonProperty("links")]
        public ICollection<Link> Links { get; set; }
    }

}
