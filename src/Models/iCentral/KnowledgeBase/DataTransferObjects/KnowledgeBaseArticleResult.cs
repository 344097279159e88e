/*
 * Summary of one knowledge-base article as deserialized from JSON, used as an entry in
 * KnowledgeBaseArticle's results. It carries a short text instead of the full body, plus category
 * id, title, who last modified it and when, author, posting time, links, id and icon name.
 */
using ValmeRia.Models.iCentral.Forums.DataTransferObjects;
using Newtonsoft.Json;
using Newtonsoft.Json.Converters;
using System;
using System.Collections.Generic;

namespace ValmeRia.Models.iCentral.KnowledgeBase.DataTransferObjects
{
    public class KnowledgeBaseArticleResult
    {
        /// <summary>
        /// Only a short text comes with a summary; the full body is in KnowledgeBaseArticleDetail.
        /// </summary>
        [JsonProperty("shortText")]
        public string ShortText { get; set; }

        [JsonProperty("categoryId")]
        public int CategoryId { get; set; }

        [JsonProperty("title")]
        public string Title { get; set; }

        [JsonProperty("lastModifiedBy")]
        public string LastModifiedBy { get; set; }

        /// <summary>
        /// Both timestamps use IsoDateTimeConverter, so an absent key leaves DateTime.MinValue.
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
