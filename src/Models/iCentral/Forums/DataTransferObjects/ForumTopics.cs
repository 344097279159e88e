/*
 * Wraps a list of topic results from the service's JSON with a total count, an icon name and links
 * that relate to the list.
 */
using Newtonsoft.Json;
using System.Collections.Generic;

namespace ValmeRia.Models.iCentral.Forums.DataTransferObjects
{
    public class ForumTopics
    {
        [JsonProperty("total")]
        public int Total { get; set; }

        [JsonProperty("results")]
        public ICollection<ForumTopicsResult> Results { get; set; }

        [JsonProperty("iconName")]
        public string IconName { get; set; }

        [JsonProperty("links")]
        public ICollection<Link> Links { get; set; }
    }
}
