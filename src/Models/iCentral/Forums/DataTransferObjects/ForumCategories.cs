/*
 * JSON shape of a forum category from the service, mapped by Newtonsoft.Json through camel-case
 * keys onto an id, name, icon name and related links.
 */
using Newtonsoft.Json;
using System.Collections.Generic;

namespace ValmeRia.Models.iCentral.Forums.DataTransferObjects
{
    public class ForumCategories
    {
        [JsonProperty("id")]
        public int Id { get; set; }

        [JsonProperty("name")]
        public string Name { get; set; }

        [JsonProperty("iconName")]
        public string IconName { get; set; }

        [JsonProperty("links")]
        public ICollection<Link> Links { get; set; }
    }
}
