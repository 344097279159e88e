/*
 * Top level of a knowledge base as deserialized from JSON: name, parent id, child categories,
 * links, id and icon name.
 */
using ValmeRia.Models.iCentral.Forums.DataTransferObjects;
using Newtonsoft.Json;
using System.Collections.Generic;

namespace ValmeRia.Models.iCentral.KnowledgeBase.DataTransferObjects
{
    public class KnowledgeBase
    {
        [JsonProperty("name")]
        public string Name { get; set; }

        /// <summary>
        /// ParentId is a plain int, so an absent parentId key leaves it at 0.
        /// </summary>
        [JsonProperty("parentId")]
        public int ParentId { get; set; }

        /// <summary>
        /// Children use KnowledgeBaseCategory, whose own nested categories are untyped.
        /// </summary>
        [JsonProperty("categories")]
        public ICollection<KnowledgeBaseCategory> Categories { get; set; }

        [JsonProperty("links")]
        public ICollection<Link> Links { get; set; }

        [JsonProperty("id")]
        public int Id { get; set; }

        [JsonProperty("iconName")]
        public string IconName { get; set; }
    }
}
