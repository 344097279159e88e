/*
 * Maps one page of a YouTube search response into SearchResults, whose Items are SearchResult
 * entries that each pair an Id with a Snippet. NextPageToken is the value a follow-up request
 * passes to get the next page.
 */
using System.Collections.Generic;
using Newtonsoft.Json;

namespace ValmeRia.Models.YouTube.DataTransferObjects
{
    public class SearchResults
    {
        [JsonProperty("kind")]
        public string Kind { get; set; }
        [JsonProperty("etag")]
        public string Etag { get; set; }
        [JsonProperty("nextPageToken")]
        public string NextPageToken { get; set; }
        [JsonProperty("regionCode")]
        public string RegionCode { get; set; }
        [JsonProperty("pageInfo")]
        public PageInfo PageInfo { get; set; }
        /// <summary>
        /// Items stays null when the JSON has no items field; Newtonsoft fills a property typed
        /// ICollection with a List.
        /// </summary>
        [JsonProperty("items")]
        public ICollection<SearchResult> Items { get; set; }
    }

    public class SearchResult
    {
        [JsonProperty("kind")]
        public string Kind { get; set; }
        [JsonProperty("etag")]
        public string Etag { get; set; }
        [JsonProperty("id")]
        public Id Id { get; set; }
        [JsonProperty("snippet")]
        public Snippet Snippet { get; set; }
    }
}
