/*
 * Hypermedia link in the service's JSON, an href with its rel, used by both forum and
 * knowledge-base types.
 */
using Newtonsoft.Json;

namespace ValmeRia.Models.iCentral.Forums.DataTransferObjects
{
    public class Link
    {
        [JsonProperty("href")]
        public string Href { get; set; }

        [JsonProperty("rel")]
        public string Rel { get; set; }
    }
}
