/*
 * Declares the async knowledge-base queries. A token yields the guide list, and a chosen guide
 * yields its categories and topics. Hrefs yield article results, further results through the Next
 * variant, and details.
 */
namespace ValmeRia.Services.iCentral.KnowledgeBase
{
    using System.Collections.Generic;
    using System.Threading.Tasks;
    using ValmeRia.Models.iCentral.KnowledgeBase;

    public interface IKnowledgeBaseManager
    {
        Task<List<KnowledgeGuide>> GetKnowledgeGuideAsync(string token);

        Task<KnowledgeCategory> GetCategoriesAndTopicsAsync(string token, KnowledgeGuide guide);

        Task<KnowledgeArticleResult> GetArticlesAsync(string token, string href);

        Task<KnowledgeArticleResult> GetNextArticlesAsync(string token, string href);

        Task<KnowledgeDetailResult> GetDetailAsync(string token, string href);
    }
}
