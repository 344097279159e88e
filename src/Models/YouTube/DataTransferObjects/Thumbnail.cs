/*
 * Maps one YouTube thumbnail: its url plus its width and height, which stay 0 when absent from the
 * JSON.
 */
using Newtonsoft.Json;

namespace ValmeRia.Models.YouTube.DataTransferObjects
{
    public class Thumbnail
    {
        [JsonProperty("url")]
        public string Url { get; set; }
        [JsonProperty("width")]
        public int Width { get; set; }
        [JsonProperty("height")]
        public int Height { get; set; }
    }
}
