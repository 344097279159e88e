/*
 * Declares one generic async fetch of a T from a URI, given a token.
 */
namespace ValmeRia.Services.iCentral.MyReseller
{
    using System;
    using System.Threading.Tasks;

    public interface IMyResellerService
    {
        Task<T> GetAsync<T>(string token, Uri uri);
    }
}
