/*
 * One comment on a knowledge-base article as deserialized from JSON, with its id, article id,
 * author, posting time, text, vote count and links.
 */
using ValmeRia.Models.iCentral.Forums.DataTransferObjects;
using Newtonsoft.Json;
using Newtonsoft.Json.Converters;
using System;
using System.Collections.Generic;

namespace ValmeRia.Models.iCentral.KnowledgeBase.DataTransferObjects
{
    public class KnowledgeBaseArticleComment
    {
        [JsonProperty("id")]
        public int Id { get; set; }

        [JsonProperty("articleId")]
        public int ArticleId { get; set; }

        [JsonProperty("postedBy")]
        public string PostedBy { get; set; }

        /// <summary>
        /// IsoDateTimeConverter reads postedOn; an absent key leaves DateTime.MinValue.
        /// </summary>
        [JsonConverter(typeof(IsoDateTimeConverter))]
        [JsonProperty("postedOn")]
        public DateTime PostedOn { get; set; }

        [JsonProperty("text")]
        public string Text { get; set; }

        /// <summary>
        /// Votes is an int, so an absent key gives 0.
        /// </summary>
        [JsonProperty("votes")]
        public int Votes { get; set; }

        [JsonProperty("links")]
        public IList<Link> Links { get; set; }
    }
}
