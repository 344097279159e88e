/*
 * One knowledge-base category as deserialized from JSON, with name, parent id, nested categories,
 * links, id and icon name.
 */
using ValmeRia.Models.iCentral.Forums.DataTransferObjects;
using Newtonsoft.Json;
using System.Collections.Generic;

namespace ValmeRia.Models.iCentral.KnowledgeBase.DataTransferObjects
{
    public class KnowledgeBaseCategory
    {
        [JsonProperty("name")]
        public string Name { get; set; }

        [JsonProperty("parentId")]
        public int ParentId { get; set; }

        /// <summary>
        /// Typed as object, so Newtonsoft.Json keeps nested categories as raw JSON tokens or null
        /// instead of typed categories.
        /// </summary>
        [JsonProperty("categories")]
        public object Categories { get; set; }

        [JsonProperty("links")]
        public ICollection<Link> Links { get; set; }

        [JsonProperty("id")]
        public int Id { get; set; }

        [JsonProperty("iconName")]
        public string IconName { get; set; }
    }
}
