/*
 * One forum topic as deserialized from JSON, with its forum id, name, reply and view counts, topic
 * id, author, posting time, rating, icon name and links.
 */
using Newtonsoft.Json;
using Newtonsoft.Json.Converters;
using System;
using System.Collections.Generic;

namespace ValmeRia.Models.iCentral.Forums.DataTransferObjects
{
    public class ForumTopicsResult
    {
        [JsonProperty("forumId")]
        public int ForumId { get; set; }

        [JsonProperty("name")]
        public string Name { get; set; }

        [JsonProperty("replies")]
        public int Replies { get; set; }

        [JsonProperty("views")]
        public int Views { get; set; }

        [JsonProperty("id")]
        public int Id { get; set; }

        [JsonProperty("postedBy")]
        public string PostedBy { get; set; }

        /// <summary>
        /// IsoDateTimeConverter reads postedOn from the JSON value; DateTime is not nullable, so an
        /// absent key leaves DateTime.MinValue.
        /// </summary>
        [JsonConverter(typeof(IsoDateTimeConverter))]
        [JsonProperty("postedOn")]
        public DateTime PostedOn { get; set; }

        [JsonProperty("rating")]
        public string Rating { get; set; }

        [JsonProperty("iconName")]
        public string IconName { get; set; }

        [JsonProperty("links")]
        public ICollection<Link> Links { get; set; }
    }
}
