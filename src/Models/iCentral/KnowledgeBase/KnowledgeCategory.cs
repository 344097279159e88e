/*
 * Menu item for a knowledge-base category, holding its subcategories and a page of its articles
 * with a total and the next page's URI.
 */
using System.Collections.ObjectModel;

namespace ValmeRia.Models.iCentral.KnowledgeBase
{
    public class KnowledgeCategory : MenuItemBase
    {
        public string Name { get; set; }
        public int ParentId { get; set; }
        public ObservableCollection<KBCategory> Categories { get; set; }
        public ObservableCollection<KnowledgeArticle> ArticleResults { get; set; }
        public int Id { get; set; }
        public string NextPageUri { get; set; }
        public string CategoryUri { get; set; }
        public int Total { get; set; }
    }
}
