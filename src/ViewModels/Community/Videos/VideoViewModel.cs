/*
 * Plain data holder for one video list entry: its id, creation date, thumbnail, title, view count,
 * duration and embed HTML.
 */
namespace ValmeRia.ViewModels.Community.Videos
{
    using System;

    public class VideoViewModel
    {
        public string VideoId { get; set; }

        public DateTime CreatedDate { get; set; }

        public Uri ThumbnailSource { get; set; }

        public string Title { get; set; }

        public int Views { get; set; }

        public TimeSpan Duration { get; set; }

        public string EmbedHtml { get; set; }
    }
}
