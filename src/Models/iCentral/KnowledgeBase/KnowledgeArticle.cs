/*
 * Menu item for a knowledge-base article summary, with the DTO's summary fields plus URIs for its
 * details, its category and all categories.
 */
using System;

namespace ValmeRia.Models.iCentral.KnowledgeBase
{
    public class KnowledgeArticle : MenuItemBase
    {
        public string ShortText { get; set; }
        public int CategoryId { get; set; }
        public string Title { get; set; }
        public string LastModifiedBy { get; set; }
        public DateTime LastModifiedOn { get; set; }
        public string PostedBy { get; set; }
        public DateTime PostedOn { get; set; }
        public string DetailsUri { get; set; }
        public string CategoryUri { get; set; }
        public string AllCategoriesUri { get; set; }
        public int Id { get; set; }
    }
}
