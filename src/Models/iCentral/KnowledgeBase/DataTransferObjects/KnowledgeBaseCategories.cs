/*
 * JSON shape of a knowledge-base category list, field for field the same as KnowledgeBase: name,
 * parent id, child categories, links, id and icon name.
 */
using ValmeRia.Models.iCentral.Forums.DataTransferObjects;
using Newtonsoft.Json;
using System.Collections.Generic;

namespace ValmeRia.Models.iCentral.KnowledgeBase.DataTransferObjects
{
    public class KnowledgeBaseCategories
    {
        [JsonProperty("name")]
        public string Name { get; set; }

        [JsonProperty("parentId")]
        public int ParentId { get; set; }

        /// <summary>
        /// Each child is a KnowledgeBaseCategory, whose own nested categories stay untyped.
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
