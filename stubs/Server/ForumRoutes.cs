// Stand-in for the vendor's forum API: categories, their forums, a forum's topics and a topic's
// posts, paged from the data file, with the links (rel, href) the app's link factory looks for.
using Microsoft.AspNetCore.Builder;
using Microsoft.AspNetCore.Http;
using Microsoft.AspNetCore.Routing;

namespace ValmeRia.Stubs.Server
{
    internal static class ForumRoutes
    {
        public static void Map(RouteGroupBuilder api)
        {
            var forum = api.MapGroup("/forum").AddEndpointFilter(async (context, next) =>
                ServerStandIn.CurrentUser(context.HttpContext).ForumAccess
                    ? await next(context)
                    : ServerStandIn.Unauthorized(context.HttpContext));

            forum.MapGet("/categories", Categories);
            forum.MapGet("/categories/{id}/forums", Forums);
            forum.MapGet("/forums/{id}/topics", Topics);
            forum.MapGet("/topics/{id}/posts", Posts);
        }

        private static IResult Categories(HttpContext context)
        {
            var data = ServerStandIn.CurrentData(context);
            return Results.Json(data.Forum.Categories.Select(category => new
            {
                id = category.Id,
                name = category.Name,
                iconName = category.IconName,
                links = new[] { ServerStandIn.Link($"/api/forum/categories/{category.Id}/forums", "Forums") }
            }));
        }

        private static IResult Forums(HttpContext context, string id)
        {
            if (!int.TryParse(id, out var categoryId))
            {
                return Results.BadRequest();
            }

            var category = ServerStandIn.CurrentData(context).Forum.Categories.FirstOrDefault(c => c.Id == categoryId);
            if (category is null)
            {
                return Results.NotFound();
            }

            return Results.Json((category.Forums ?? new List<ForumCategoryData>()).Select(forum => new
            {
                id = forum.Id,
                name = forum.Name,
                iconName = forum.IconName,
                links = new[] { ServerStandIn.Link($"/api/forum/forums/{forum.Id}/topics", "Topics") }
            }));
        }

        private static IResult Topics(HttpContext context, string id)
        {
            if (!int.TryParse(id, out var forumId) || !ServerStandIn.TryReadPage(context, out var page))
            {
                return Results.BadRequest();
            }

            var data = ServerStandIn.CurrentData(context);
            var forum = data.Forum.Categories.SelectMany(c => c.Forums ?? new List<ForumCategoryData>()).FirstOrDefault(f => f.Id == forumId);
            if (forum is null)
            {
                return Results.NotFound();
            }

            var path = $"/api/forum/forums/{forumId}/topics";
            var topics = data.Forum.Topics.Where(t => t.ForumId == forumId).ToList();
            var results = topics.Skip((page - 1) * data.PageSize).Take(data.PageSize).Select(topic =>
            {
                var posts = data.Forum.Posts.Where(p => p.TopicId == topic.Id).OrderBy(p => p.PostedOn).ToList();
                return new
                {
                    forumId = topic.ForumId,
                    name = topic.Name,
                    replies = Math.Max(posts.Count - 1, 0),
                    views = topic.Views,
                    id = topic.Id,
                    postedBy = posts.FirstOrDefault()?.PostedBy,
                    postedOn = posts.FirstOrDefault()?.PostedOn ?? default,
                    rating = topic.Rating,
                    iconName = topic.IconName,
                    links = new[]
                    {
                        ServerStandIn.Link(path, "Forum"),
                        ServerStandIn.Link($"/api/forum/topics/{topic.Id}/posts", "Posts")
                    }
                };
            }).ToList();

            return Results.Json(new
            {
                total = topics.Count,
                iconName = forum.IconName,
                results,
                links = ServerStandIn.PageLinks(path, page, data.PageSize, topics.Count)
            });
        }

        private static IResult Posts(HttpContext context, string id)
        {
            if (!int.TryParse(id, out var topicId) || !ServerStandIn.TryReadPage(context, out var page))
            {
                return Results.BadRequest();
            }

            var data = ServerStandIn.CurrentData(context);
            var topic = data.Forum.Topics.FirstOrDefault(t => t.Id == topicId);
            if (topic is null)
            {
                return Results.NotFound();
            }

            var path = $"/api/forum/topics/{topicId}/posts";
            var posts = data.Forum.Posts.Where(p => p.TopicId == topicId).OrderBy(p => p.PostedOn).ToList();
            var results = posts.Skip((page - 1) * data.PageSize).Take(data.PageSize).Select(post => new
            {
                topicId = post.TopicId,
                text = post.Text,
                id = post.Id,
                postedBy = post.PostedBy,
                postedOn = post.PostedOn,
                rating = post.Rating,
                iconName = post.IconName,
                links = new[] { ServerStandIn.Link(path, "Topic") }
            }).ToList();

            return Results.Json(new
            {
                total = posts.Count,
                iconName = topic.IconName,
                results,
                links = ServerStandIn.PageLinks(path, page, data.PageSize, posts.Count, ServerStandIn.Link(path, "Topic"))
            });
        }
    }
}
