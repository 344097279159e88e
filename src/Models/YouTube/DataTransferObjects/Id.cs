/*
 * Maps the id object of a YouTube search result, reading its kind and videoId fields through
 * Newtonsoft.Json property names.
 */
using Newtonsoft.Json;

namespace ValmeRia.Models.YouTube.DataTransferObjects
{
    public class Id
    {
        [JsonProperty("kind")]
        public string Kind { get; set; }
        [JsonProperty("videoId")]
        public string VideoId { get; set; }
    }
}
