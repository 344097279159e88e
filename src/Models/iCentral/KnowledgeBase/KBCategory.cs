/*
 * Flattened knowledge-base category for display, with name, parent id, id, icon name and the URI
 * for its articles.
 */
namespace ValmeRia.Models.iCentral.KnowledgeBase
{
    public class KBCategory
    {
        public string Name { get; set; }
        public int ParentId { get; set; }
        public string ArticleUri { get; set; }
        public int Id { get; set; }
        public string IconName { get; set; }
    }
}
