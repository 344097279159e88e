/*
 * Maps the pageInfo block of a YouTube response: the total result count and how many results one
 * page holds, both as integers.
 */
using Newtonsoft.Json;

namespace ValmeRia.Models.YouTube.DataTransferObjects
{
    public class PageInfo
    {
        [JsonProperty("totalResults")]
        public int TotalResults { get; set; }
        [JsonProperty("resultsPerPage")]
        public int ResultsPerPage { get; set; }
    }
}
