// Stand-in for the vendor's servers: the shape of data.json, which is read afresh on every request.
using System.Text.Json;

namespace ValmeRia.Stubs.Server
{
    internal class StandInData
    {
        private static readonly JsonSerializerOptions Options = new(JsonSerializerDefaults.Web);

        public int TokenLifetimeSeconds { get; set; }

        public string TokenSigningKey { get; set; }

        public int PageSize { get; set; }

        public List<StandInUser> Users { get; set; }

        public ForumData Forum { get; set; }

        public KnowledgeBaseData KnowledgeBase { get; set; }

        public YouTubeData YouTube { get; set; }

        public string WhatsNewHtml { get; set; }

        public static StandInData Load(string path)
        {
            return JsonSerializer.Deserialize<StandInData>(File.ReadAllText(path), Options);
        }
    }

    internal class StandInUser
    {
        public string UserName { get; set; }

        public string Password { get; set; }

        public string UserType { get; set; }

        public bool ForumAccess { get; set; }

        public bool KnowledgeBaseAccess { get; set; }

        /// <summary>
        /// The user's record as /api/dorriria/user-info answers it, in the API's own names.
        /// </summary>
        public JsonElement UserInfo { get; set; }
    }

    internal class ForumData
    {
        public List<ForumCategoryData> Categories { get; set; }

        public List<ForumTopicData> Topics { get; set; }

        public List<ForumPostData> Posts { get; set; }
    }

    internal class ForumCategoryData
    {
        public int Id { get; set; }

        public string Name { get; set; }

        public string IconName { get; set; }

        public List<ForumCategoryData> Forums { get; set; }
    }

    internal class ForumTopicData
    {
        public int Id { get; set; }

        public int ForumId { get; set; }

        public string Name { get; set; }

        public int Views { get; set; }

        public string Rating { get; set; }

        public string IconName { get; set; }
    }

    internal class ForumPostData
    {
        public int Id { get; set; }

        public int TopicId { get; set; }

        public string PostedBy { get; set; }

        public DateTime PostedOn { get; set; }

        public string Rating { get; set; }

        public string IconName { get; set; }

        public string Text { get; set; }
    }

    internal class KnowledgeBaseData
    {
        public List<GuideData> Guides { get; set; }

        public List<ArticleData> Articles { get; set; }
    }

    internal class GuideData
    {
        public int Id { get; set; }

        public string Name { get; set; }

        public string IconName { get; set; }

        /// <summary>
        /// Null for a guide without child categories.
        /// </summary>
        public List<GuideData> Categories { get; set; }
    }

    internal class ArticleData
    {
        public int Id { get; set; }

        public int CategoryId { get; set; }

        public string Title { get; set; }

        public string ShortText { get; set; }

        public string Text { get; set; }

        public string ArticleType { get; set; }

        public int Rating { get; set; }

        public int NumberOfViews { get; set; }

        public string PostedBy { get; set; }

        public DateTime PostedOn { get; set; }

        public string LastModifiedBy { get; set; }

        public DateTime LastModifiedOn { get; set; }

        public string IconName { get; set; }

        public List<CommentData> Comments { get; set; }
    }

    internal class CommentData
    {
        public int Id { get; set; }

        public string PostedBy { get; set; }

        public DateTime PostedOn { get; set; }

        public string Text { get; set; }

        public int Votes { get; set; }
    }

    internal class YouTubeData
    {
        public List<ChannelData> Channels { get; set; }

        /// <summary>
        /// {0} is the video id.
        /// </summary>
        public string ThumbnailUrlFormat { get; set; }

        /// <summary>
        /// {0} is the video id.
        /// </summary>
        public string EmbedHtmlFormat { get; set; }

        /// <summary>
        /// Ids whose /videos answer carries no snippet.
        /// </summary>
        public List<string> VideosWithoutSnippet { get; set; }
    }

    /// <summary>
    /// A channel's videos are made from these fields: video i (0 is the oldest) has the id
    /// IdPrefix + i in six digits, is published HoursBetweenVideos * i after FirstPublishedAt,
    /// takes its title from Titles in turn, lasts DurationMinSeconds + (i * DurationStepSeconds)
    /// mod DurationSpanSeconds and has ViewCountBase + (VideoCount - i) * ViewCountStep views.
    /// </summary>
    internal class ChannelData
    {
        public string ChannelId { get; set; }

        public string ChannelTitle { get; set; }

        public string IdPrefix { get; set; }

        public int VideoCount { get; set; }

        public DateTime FirstPublishedAt { get; set; }

        public int HoursBetweenVideos { get; set; }

        public List<string> Titles { get; set; }

        public int DurationMinSeconds { get; set; }

        public int DurationStepSeconds { get; set; }

        public int DurationSpanSeconds { get; set; }

        public long ViewCountBase { get; set; }

        public long ViewCountStep { get; set; }
    }
}
