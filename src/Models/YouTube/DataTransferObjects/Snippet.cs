/*
 * Maps the snippet object of a YouTube search result: publish time, channel, title, description,
 * thumbnails and live broadcast state.
 */
using Newtonsoft.Json;
using System;

namespace ValmeRia.Models.YouTube.DataTransferObjects
{
    public class Snippet
    {
        /// <summary>
        /// IsoDateTimeConverter parses the ISO 8601 publishedAt text into a DateTime; when the
        /// field is absent, PublishedAt stays DateTime.MinValue.
        /// </summary>
        [JsonProperty("publishedAt")]
        [JsonConverter(typeof(Newtonsoft.Json.Converters.IsoDateTimeConverter))]
        public DateTime PublishedAt { get; set; }
        [JsonProperty("channelId")]
        public string ChannelId { get; set; }
        [JsonProperty("title")]
        public string Title { get; set; }
        [JsonProperty("description")]
        public string Description { get; set; }
        [JsonProperty("thumbnails")]
        public Thumbnails Thumbnails { get; set; }
        [JsonProperty("channelTitle")]
        public string ChannelTitle { get; set; }
        [JsonProperty("liveBroadcastContent")]
        public string LiveBroadcastContent { get; set; }
    }
}
