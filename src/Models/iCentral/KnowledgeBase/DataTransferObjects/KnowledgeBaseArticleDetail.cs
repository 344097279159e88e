/*
 * Full knowledge-base article as deserialized from JSON: body text, rating, view count, article
 * type, comments, category, title, modification and posting details, links, id and icon name. It
 * holds the same summary fields as KnowledgeBaseArticleResult but carries the full text and
 * comments instead of a short text.
 */
using ValmeRia.Models.iCentral.Forums.DataTransferObjects;
using Newtonsoft.Json;
using Newtonsoft.Json.Converters;
using System;
using System.Collections.Generic;

namespace ValmeRia.Models.iCentral.KnowledgeBase.DataTransferObjects
{
    public class KnowledgeBaseArticleDetail
    {
        [JsonProperty("text")]
        public string Text { get; set; }

        /// <summary>
        /// Rating is an int here, while forum posts and topics read rating as a string.
        /// </summary>
        [JsonProperty("rating")]
        public int Rating { get; set; }

        [JsonProperty("numberOfViews")]
        public int NumberOfViews { get; set; }

        [JsonProperty("articleType")]
        public string ArticleType { get; set; }

        /// <summary>
        /// Comments are deserialized straight into KnowledgeBaseArticleComment objects, each with
        /// its own links.
        /// </summary>
        [JsonProperty("comments")]
        public IList<KnowledgeBaseArticleComment> Comments { get; set; }

        [JsonProperty("categoryId")]
        public int CategoryId { get; set; }

        [JsonProperty("title")]
        public string Title { get; set; }

        [JsonProperty("lastModifiedBy")]
        public string LastModifiedBy { get; set; }

        /// <summary>
        /// Both timestamps use IsoDateTimeConverter; an absent key leaves DateTime.MinValue.
        /// </summary>
        [JsonConverter(typeof(IsoDateTimeConverter))]
        [JsonProperty("lastModifiedOn")]
        public DateTime LastModifiedOn { get; set; }

        [JsonProperty("postedBy")]
        public string PostedBy { get; set; }

        [JsonConverter(typeof(IsoDateTimeConverter))]
        [JsonProperty("postedOn")]
        public DateTime PostedOn { get; set; }

        [JsonProperty("links")]
        public IList<Link> Links { get; set; }

        [JsonProperty("id")]
        public int Id { get; set; }

        [JsonProperty("iconName")]
        public string IconName { get; set; }
    }
}
