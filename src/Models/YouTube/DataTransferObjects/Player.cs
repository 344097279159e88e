/*
 * Maps a YouTube player object and keeps only its embedHtml string.
 */
using Newtonsoft.Json;

namespace ValmeRia.Models.YouTube.DataTransferObjects
{
    public class Player
    {
        [JsonProperty("embedHtml")]
        public string EmbedHtml { get; set; }
    }
}
