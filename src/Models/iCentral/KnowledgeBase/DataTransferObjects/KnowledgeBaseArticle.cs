/*
 * One list of knowledge-base article summaries from JSON with a total count, icon name and links;
 * unlike the forum wrappers it uses IList, so results can be indexed.
 */
using ValmeRia.Models.iCentral.Forums.DataTransferObjects;
using Newtonsoft.Json;
using System.Collections.Generic;

namespace ValmeRia.Models.iCentral.KnowledgeBase.DataTransferObjects
{
    public class KnowledgeBaseArticle
    {
        [JsonProperty("total")]
        public int Total { get; set; }

        [JsonProperty("results")]
        public IList<KnowledgeBaseArticleResult> Results { get; set; }

        [JsonProperty("iconName")]
        public string IconName { get; set; }

        [JsonProperty("links")]
        public IList<Link> Links { get; set; }
    }
}
