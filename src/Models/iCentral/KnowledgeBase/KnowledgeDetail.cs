/*
 * Menu item for a full knowledge-base article, with rating, views, type, comments, category,
 * display title, modification and posting details, category URI and id.
 */
using System;
using System.Collections.Generic;
using ValmeRia.Models.iCentral.KnowledgeBase.DataTransferObjects;

namespace ValmeRia.Models.iCentral.KnowledgeBase
{
    public class KnowledgeDetail : MenuItemBase
    {
        public int Rating { get; set; }
        public int NumberOfViews { get; set; }
        public string ArticleType { get; set; }
        /// <summary>
        /// Comments keep the JSON DTO type KnowledgeBaseArticleComment rather than
        /// KnowledgeComment.
        /// </summary>
        public List<KnowledgeBaseArticleComment> Comments { get; set; }
        public int CategoryId { get; set; }
        /// <summary>
        /// DisplayTitle stands where the DTO has Title.
        /// </summary>
        public string DisplayTitle { get; set; }
        public string LastModifiedBy { get; set; }
        public DateTime LastModifiedOn { get; set; }
        public string PostedBy { get; set; }
        public DateTime PostedOn { get; set; }
        public string CategoryUri { get; set; }
        public int Id { get; set; }
    }
}
