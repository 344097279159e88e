/*
 * Menu item for a knowledge-base guide that keeps the JSON category and link DTOs as they are,
 * plus name, parent id, id and article URI.
 */
using ValmeRia.Models.iCentral.Forums.DataTransferObjects;
using ValmeRia.Models.iCentral.KnowledgeBase.DataTransferObjects;
using System.Collections.Generic;

namespace ValmeRia.Models.iCentral.KnowledgeBase
{
    public class KnowledgeGuide : MenuItemBase
    {
        public string Name { get; set; }
        public int ParentId { get; set; }
        public ICollection<KnowledgeBaseCategory> Categories { get; set; }
        public ICollection<Link> Links { get; set; }
        public int Id { get; set; }
        public string ArticleUri { get; set; }
    }
}
