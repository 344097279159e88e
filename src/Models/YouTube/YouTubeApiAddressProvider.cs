/*
 * Supplies a fixed YouTube API base address through IBaseAddressProvider, and the getter returns
 * the same constant on every call.
 */
namespace ValmeRia.Models.YouTube
{
    public class YouTubeApiAddressProvider : Models.Restful.IBaseAddressProvider
    {
        private const string Base = "https://www.googleapis.com/youtube/v3/";

        public string BaseAddress
        {
            get { return Base; }
        }
    }
}
