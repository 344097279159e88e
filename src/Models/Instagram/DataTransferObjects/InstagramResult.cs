/*
 * Newtonsoft.Json models of an Instagram media feed response. InstagramFeed is the root, holding a
 * list of Post items and a more-available flag. Each Post nests its author, caption, comments,
 * likes, location, and image and video renditions. Every rendition is a MediaSource of width,
 * height and URL. JsonProperty attributes map the feed's snake_case keys to the C# properties, so
 * renaming a property is harmless but changing an attribute string breaks binding. Keys absent
 * from the payload leave references null and numbers or flags at their defaults.
 */
namespace ValmeRia.Models.Instagram.DataTransferObjects
{
    using System.Collections.Generic;
    using Newtonsoft.Json;

    /// <summary>
    /// Caption is also the element type of Comments.Data, so a comment and a caption share one
    /// shape: author, id, text and creation time.
    /// </summary>
    public class Caption
    {
        [JsonProperty("from")]
        public User From { get; set; }

        [JsonProperty("id")]
        public string Id { get; set; }

        [JsonProperty("text")]
        public string Text { get; set; }

        [JsonProperty("created_time")]
        public double CreatedTime { get; set; }
    }

    public class Comments
    {
        [JsonProperty("data")]
        public ICollection<Caption> Data { get; set; }

        /// <summary>
        /// Count is taken as sent and is not derived from Data, so the two can disagree.
        /// </summary>
        [JsonProperty("count")]
        public int Count { get; set; }
    }

    public class Images
    {
        [JsonProperty("low_resolution")]
        public MediaSource LowResolution { get; set; }

        [JsonProperty("thumbnail")]
        public MediaSource Thumbnail { get; set; }

        [JsonProperty("standard_resolution")]
        public MediaSource StandardResolution { get; set; }
    }

    public class InstagramFeed
    {
        [JsonProperty("status")]
        public string Status { get; set; }

        [JsonProperty("items")]
        public ICollection<Post> Items { get; set; }

        /// <summary>
        /// MoreAvailable only reports what the payload says; these models hold no paging logic.
        /// </summary>
        [JsonProperty("more_available")]
        public bool MoreAvailable { get; set; }
    }

    public class Likes
    {
        [JsonProperty("data")]
        public ICollection<User> Data { get; set; }

        [JsonProperty("count")]
        public int Count { get; set; }
    }

    public class Location
    {
        [JsonProperty("name")]
        public string Name { get; set; }
    }

    public class MediaSource
    {
        [JsonProperty("height")]
        public int Height { get; set; }

        [JsonProperty("width")]
        public int Width { get; set; }

        [JsonProperty("url")]
        public string Url { get; set; }
    }

    public class Post
    {
        [JsonProperty("alt_media_url")]
        public string AltMediaUrl { get; set; }

        [JsonProperty("user")]
        public User User { get; set; }

        [JsonProperty("caption")]
        public Caption Caption { get; set; }

        /// <summary>
        /// CreatedTime is bound as a double, like Caption.CreatedTime, so post and caption times
        /// compare without conversion.
        /// </summary>
        [JsonProperty("created_time")]
        public double CreatedTime { get; set; }

        [JsonProperty("type")]
        public string Type { get; set; }

        [JsonProperty("images")]
        public Images Images { get; set; }

        [JsonProperty("comments")]
        public Comments Comments { get; set; }

        [JsonProperty("id")]
        public string Id { get; set; }

        [JsonProperty("link")]
        public string Link { get; set; }

        [JsonProperty("can_delete_comments")]
        public bool CanDeleteComments { get; set; }

        [JsonProperty("likes")]
        public Likes Likes { get; set; }

        [JsonProperty("code")]
        public string Code { get; set; }

        [JsonProperty("can_view_comments")]
        public bool CanViewComments { get; set; }

        [JsonProperty("location")]
        public Location Location { get; set; }

        /// <summary>
        /// Videos stays null when the payload has no videos object, so check it before reading any
        /// rendition.
        /// </summary>
        [JsonProperty("videos")]
        public Videos Videos { get; set; }
    }

    public class User
    {
        [JsonProperty("username")]
        public string Username { get; set; }

        [JsonProperty("id")]
        public string Id { get; set; }

        [JsonProperty("profile_picture")]
        public string ProfilePicture { get; set; }

        [JsonProperty("full_name")]
        public string FullName { get; set; }
    }

    public class Videos
    {
        [JsonProperty("low_bandwidth")]
        public MediaSource LowBandwidth { get; set; }

        [JsonProperty("standard_resolution")]
        public MediaSource StandardResolution { get; set; }

        [JsonProperty("low_resolution")]
        public MediaSource LowResolution { get; set; }
    }
}
