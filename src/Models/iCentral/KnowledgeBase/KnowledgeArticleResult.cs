/*
 * One page of display articles, with a total count, category URI, icon name and the next page's
 * URI; Articles starts null.
 */
using System.Collections.ObjectModel;

namespace ValmeRia.Models.iCentral.KnowledgeBase
{
    public class KnowledgeArticleResult
    {
        public ObservableCollection<KnowledgeArticle> Articles { get; set; }
        public int Total { get; set; }
        public string CategoryUri { get; set; }
        public string IconName { get; set; }
        public string NextPageUri { get; set; }
    }
}
