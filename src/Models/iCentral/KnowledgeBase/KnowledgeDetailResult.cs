/*
 * Detail and Comments start as empty objects, so readers get an empty detail and list rather than
 * null before they are filled.
 */
using System.Collections.Generic;

namespace ValmeRia.Models.iCentral.KnowledgeBase
{
    public class KnowledgeDetailResult
    {
        public KnowledgeDetail Detail { get; set; } = new KnowledgeDetail();
        public List<KnowledgeComment> Comments { get; set; } = new List<KnowledgeComment>();
        public string CategoryUri { get; set; }
        public int NumberOfComments { get; set; }
    }
}
