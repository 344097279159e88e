/*
 * One reseller address as deserialized from JSON, with a description, four free-form lines, city,
 * state, zip and country.
 */
using Newtonsoft.Json;

namespace ValmeRia.Models.iCentral.MyReseller.DataTransferObjects
{
    public class ResellerAddress
    {
        [JsonProperty("description")]
        public string Description { get; set; }

        /// <summary>
        /// Part1 to Part4 hold separate address lines, kept apart from city, state, zip and
        /// country.
        /// </summary>
        [JsonProperty("part1")]
        public string Part1 { get; set; }

        [JsonProperty("part2")]
        public string Part2 { get; set; }

        [JsonProperty("part3")]
        public string Part3 { get; set; }

        [JsonProperty("part4")]
        public string Part4 { get; set; }

        [JsonProperty("city")]
        public string City { get; set; }

        [JsonProperty("state")]
        public string State { get; set; }

        [JsonProperty("zip")]
        public string Zip { get; set; }

        [JsonProperty("country")]
        public string Country { get; set; }
    }
}
