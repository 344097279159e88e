/*
 * Newtonsoft.Json models of a YouTube video list response. VideoResults is the root, and its Items
 * hold one VideoResult per video. Each VideoResult groups content details, statistics, player and
 * snippet sections under the keys named in its JsonProperty attributes. Sections the response does
 * not include stay null, so callers must check each one before use.
 */
namespace ValmeRia.Models.YouTube.DataTransferObjects
{
    using System.Collections.Generic;
    using Newtonsoft.Json;

    /// <summary>
    /// Thumbnails holds one Thumbnail per size key; any size missing from the payload is null.
    /// </summary>
    public class Thumbnails
    {
        [JsonProperty("default")]
        public Thumbnail Default { get; set; }

        [JsonProperty("medium")]
        public Thumbnail Medium { get; set; }

        [JsonProperty("high")]
        public Thumbnail High { get; set; }

        [JsonProperty("standard")]
        public Thumbnail Standard { get; set; }
    }

    public class VideoContentDetails
    {
        /// <summary>
        /// Duration, Dimension, Definition, Caption and Projection stay raw strings; Duration must
        /// be parsed before it can serve as a time span.
        /// </summary>
        [JsonProperty("duration")]
        public string Duration { get; set; }

        [JsonProperty("dimension")]
        public string Dimension { get; set; }

        [JsonProperty("definition")]
        public string Definition { get; set; }

        [JsonProperty("caption")]
        public string Caption { get; set; }

        [JsonProperty("licensedContent")]
        public bool LicensedContent { get; set; }

        [JsonProperty("projection")]
        public string Projection { get; set; }
    }

    public class VideoResult
    {
        [JsonProperty("kind")]
        public string Kind { get; set; }

        [JsonProperty("etag")]
        public string Etag { get; set; }

        [JsonProperty("id")]
        public string Id { get; set; }

        [JsonProperty("contentDetails")]
        public VideoContentDetails ContentDetails { get; set; }

        [JsonProperty("statistics")]
        public VideoStatistics Statistics { get; set; }

        [JsonProperty("player")]
        public Player Player { get; set; }

        [JsonProperty("snippet")]
        public Snippet Snippet { get; set; }
    }

    public class VideoResults
    {
        [JsonProperty("kind")]
        public string Kind { get; set; }

        [JsonProperty("etag")]
        public string Etag { get; set; }

        [JsonProperty("pageInfo")]
        public PageInfo PageInfo { get; set; }

        [JsonProperty("items")]
        public ICollection<VideoResult> Items { get; set; }
    }

    /// <summary>
    /// Every count here is a string, so parse it into a number before comparing or summing. String
    /// ordering would put "9" after "10", and a long avoids overflow on large view counts.
    /// </summary>
    public class VideoStatistics
    {
        [JsonProperty("viewCount")]
        public string ViewCount { get; set; }

        [JsonProperty("likeCount")]
        public string LikeCount { get; set; }

        [JsonProperty("dislikeCount")]
        public string DislikeCount { get; set; }

        [JsonProperty("favoriteCount")]
        public string FavoriteCount { get; set; }

        [JsonProperty("commentCount")]
        public string CommentCount { get; set; }
    }
}
