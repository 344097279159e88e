// Stand-in for the YouTube Data API v3: search (a channel's videos, newest first, paged) and
// videos (by id), made from the channel fields of the data file.
using System.Globalization;
using Microsoft.AspNetCore.Builder;
using Microsoft.AspNetCore.Http;

namespace ValmeRia.Stubs.Server
{
    /// <summary>
    /// Builds each channel's videos afresh from the data file on every call, and answers search and
    /// videos from them once the key query parameter matches the app's key.
    /// </summary>
    internal static class YouTubeRoutes
    {
        private const int DefaultMaxResults = 5;
        private const int LargestMaxResults = 50;

        public static void Map(WebApplication app, string dataFile, string key)
        {
            app.MapGet("/youtube/v3/search", (HttpContext context) => Search(context, StandInData.Load(dataFile), key));
            app.MapGet("/youtube/v3/videos", (HttpContext context) => Videos(context, StandInData.Load(dataFile), key));
        }

        private static IResult Search(HttpContext context, StandInData data, string key)
        {
            var query = context.Request.Query;
            if (query["key"] != key)
            {
                return Error(StatusCodes.Status403Forbidden, "The request is missing a valid API key.");
            }

            if (!Parts(context).Contains("snippet"))
            {
                return Error(StatusCodes.Status400BadRequest, "The part parameter must name snippet.");
            }

            var maxResults = DefaultMaxResults;
            if (query["maxResults"].Count > 0
                && (!int.TryParse(query["maxResults"], out maxResults) || maxResults < 0 || maxResults > LargestMaxResults))
            {
                return Error(StatusCodes.Status400BadRequest, "Invalid value for maxResults.");
            }

            var offset = 0;
            var pageToken = query["pageToken"].ToString();
            // Page tokens here are P followed by the item offset, so P5 asks for the second page
            // of five, unlike the real API's opaque tokens.
            if (pageToken.Length > 0 && (!pageToken.StartsWith('P') || !int.TryParse(pageToken.AsSpan(1), out offset) || offset < 0))
            {
                return Error(StatusCodes.Status400BadRequest, "Invalid pageToken.");
            }

            var channelId = query["channelId"].ToString();
            // Results are always newest first and the order parameter is ignored, whereas the real
            // API sorts by relevance by default.
            var videos = AllVideos(data)
                .Where(v => channelId.Length == 0 || v.Channel.ChannelId == channelId)
                .OrderByDescending(v => v.PublishedAt)
                .ToList();
            var page = videos.Skip(offset).Take(maxResults).ToList();

            return Results.Json(new
            {
                kind = "youtube#searchListResponse",
                nextPageToken = offset + maxResults < videos.Count ? "P" + (offset + maxResults) : null,
                regionCode = "US",
                pageInfo = new { totalResults = videos.Count, resultsPerPage = maxResults },
                items = page.Select(video => new
                {
                    kind = "youtube#searchResult",
                    id = new { kind = "youtube#video", videoId = video.Id },
                    snippet = Snippet(data, video)
                })
            });
        }

        private static IResult Videos(HttpContext context, StandInData data, string key)
        {
            var query = context.Request.Query;
            if (query["key"] != key)
            {
                return Error(StatusCodes.Status403Forbidden, "The request is missing a valid API key.");
            }

            var parts = Parts(context);
            if (parts.Count == 0 || query["id"].Count == 0)
            {
                return Error(StatusCodes.Status400BadRequest, "The part and id parameters are required.");
            }

            var all = AllVideos(data).ToDictionary(v => v.Id);
            var items = new List<Dictionary<string, object>>();
            foreach (var id in query["id"].ToString().Split(',', StringSplitOptions.RemoveEmptyEntries | StringSplitOptions.TrimEntries))
            {
                if (!all.TryGetValue(id, out var video))
                {
                    continue;
                }

                var item = new Dictionary<string, object> { ["kind"] = "youtube#video", ["id"] = video.Id };
                // Ids listed in VideosWithoutSnippet get no snippet even when it is asked for,
                // which the real API does not do.
                if (parts.Contains("snippet") && !(data.YouTube.VideosWithoutSnippet?.Contains(video.Id) ?? false))
                {
                    item["snippet"] = Snippet(data, video);
                }

                if (parts.Contains("contentDetails"))
                {
                    item["contentDetails"] = new { duration = IsoDuration(video.DurationSeconds) };
                }

                if (parts.Contains("statistics"))
                {
                    // Only viewCount is given, where the real statistics also carry like and
                    // comment counts.
                    item["statistics"] = new { viewCount = video.Views.ToString(CultureInfo.InvariantCulture) };
                }

                if (parts.Contains("player"))
                {
                    item["player"] = new { embedHtml = string.Format(CultureInfo.InvariantCulture, data.YouTube.EmbedHtmlFormat, video.Id) };
                }

                items.Add(item);
            }

            return Results.Json(new
            {
                kind = "youtube#videoListResponse",
                pageInfo = new { totalResults = items.Count, resultsPerPage = items.Count },
                items
            });
        }

        private static HashSet<string> Parts(HttpContext context)
        {
            return context.Request.Query["part"].ToString()
                .Split(',', StringSplitOptions.RemoveEmptyEntries | StringSplitOptions.TrimEntries)
                .ToHashSet();
        }

        private static IEnumerable<Video> AllVideos(StandInData data)
        {
            foreach (var channel in data.YouTube.Channels)
            {
                for (var i = 0; i < channel.VideoCount; i++)
                {
                    yield return new Video(
                        channel.IdPrefix + i.ToString("D6", CultureInfo.InvariantCulture),
                        channel,
                        $"{channel.Titles[i % channel.Titles.Count]} #{i + 1}",
                        channel.FirstPublishedAt.AddHours((double)channel.HoursBetweenVideos * i),
                        channel.DurationMinSeconds + (i * channel.DurationStepSeconds % channel.DurationSpanSeconds),
                        channel.ViewCountBase + (channel.VideoCount - i) * channel.ViewCountStep);
                }
            }
        }

        private static object Snippet(StandInData data, Video video)
        {
            return new
            {
                publishedAt = video.PublishedAt,
                channelId = video.Channel.ChannelId,
                title = video.Title,
                description = $"{video.Title}, from {video.Channel.ChannelTitle}.",
                thumbnails = new
                {
                    medium = new
                    {
                        url = string.Format(CultureInfo.InvariantCulture, data.YouTube.ThumbnailUrlFormat, video.Id),
                        width = 320,
                        height = 180
                    }
                },
                channelTitle = video.Channel.ChannelTitle,
                liveBroadcastContent = "none"
            };
        }

        /// <summary>
        /// ISO 8601 duration as YouTube writes it, for example PT4M13S, PT1H2M or PT45S.
        /// </summary>
        private static string IsoDuration(int seconds)
        {
            var time = TimeSpan.FromSeconds(seconds);
            var text = "PT";
            if (time.TotalHours >= 1)
            {
                // Hours run past 24 here, so 90000 seconds gives PT25H, while YouTube writes days,
                // as P1DT1H.
                text += (int)time.TotalHours + "H";
            }

            if (time.Minutes > 0)
            {
                text += time.Minutes + "M";
            }

            if (time.Seconds > 0 || seconds == 0)
            {
                text += time.Seconds + "S";
            }

            return text;
        }

        private static IResult Error(int status, string message)
        {
            return Results.Json(new { error = new { code = status, message } }, statusCode: status);
        }

        private record Video(string Id, ChannelData Channel, string Title, DateTime PublishedAt, int DurationSeconds, long Views);
    }
}
