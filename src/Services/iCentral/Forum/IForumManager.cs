/*
 * Declares the async forum queries. Each takes a token: categories need only that, while customer
 * categories, topics and posts are fetched by href, and topics and posts each have a separate Next
 * variant.
 */
namespace ValmeRia.Services.iCentral.Forum
{
    using System.Collections.Generic;
    using System.Threading.Tasks;
    using ValmeRia.Models.iCentral.Forums;
    using ValmeRia.Models.iCentral.Forums.DataTransferObjects;

    public interface IForumManager
    {
        Task<List<ForumCategory>> GetCategoriesAsync(string token);

        Task<List<ForumCategory>> GetCustomerCategoriesAsync(string token, string href);

        Task<ForumTopic> GetTopicsAsync(string token, string href);

        Task<ForumTopic> GetNextTopicsAsync(string token, string href);

        Task<ForumPost> GetPostsAsync(string token, string href);

        Task<ForumPost> GetNextPostsAsync(string token, string href);
    }
}
