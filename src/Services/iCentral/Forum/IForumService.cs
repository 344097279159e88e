/*
 * Declares one generic async fetch of a T from a URI, given a token.
 */
namespace ValmeRia.Services.iCentral.Forum
{
    using System;
    using System.Threading.Tasks;

    public interface IForumService
    {
        Task<T> GetAsync<T>(string token, Uri uri);
    }
}
