// Stand-in for the vendor's knowledge-base API: guides with their child categories, article pages
// per guide or category, and article details with comments, from the data file.
using Microsoft.AspNetCore.Builder;
using Microsoft.AspNetCore.Http;
using Microsoft.AspNetCore.Routing;

namespace ValmeRia.Stubs.Server
{
    /// <summary>
    /// Serves the knowledge-base endpoints under /api/kb from the data file, after the /api filter
    /// has stored the user in the request items; a user without knowledge-base access gets 401
    /// before any handler runs. Guides lists guides with their child categories, Articles pages the
    /// articles whose CategoryId is the given guide or category by the data file's page size, and
    /// Details returns one article with its comments.
    /// </summary>
    internal static class KnowledgeBaseRoutes
    {
        public static void Map(RouteGroupBuilder api)
        {
            var kb = api.MapGroup("/kb").AddEndpointFilter(async (context, next) =>
                ServerStandIn.CurrentUser(context.HttpContext).KnowledgeBaseAccess
                    ? await next(context)
                    : ServerStandIn.Unauthorized(context.HttpContext));

            kb.MapGet("/categories", Guides);
            kb.MapGet("/categories/{id}/articles", Articles);
            kb.MapGet("/articles/{id}", Details);
        }

        private static IResult Guides(HttpContext context)
        {
            var data = ServerStandIn.CurrentData(context);
            return Results.Json(data.KnowledgeBase.Guides.Select(guide => new
            {
                name = guide.Name,
                parentId = 0,
                // A guide without child categories answers null, which the app reads as "no
                // categories page".
                categories = guide.Categories?.Select(category => new
                {
                    name = category.Name,
                    parentId = guide.Id,
                    categories = (object)null,
                    links = new[] { ArticlesLink(category.Id) },
                    id = category.Id,
                    iconName = category.IconName
                }).ToList(),
                links = new[] { ArticlesLink(guide.Id) },
                id = guide.Id,
                iconName = guide.IconName
            }));
        }

        private static IResult Articles(HttpContext context, string id)
        {
            if (!int.TryParse(id, out var categoryId) || !ServerStandIn.TryReadPage(context, out var page))
            {
                return Results.BadRequest();
            }

            var data = ServerStandIn.CurrentData(context);
            var category = FindCategory(data, categoryId);
            if (category is null)
            {
                return Results.NotFound();
            }

            var path = $"/api/kb/categories/{categoryId}/articles";
            var articles = data.KnowledgeBase.Articles.Where(a => a.CategoryId == categoryId).ToList();
            var results = articles.Skip((page - 1) * data.PageSize).Take(data.PageSize).Select(article => new
            {
                shortText = article.ShortText,
                categoryId = article.CategoryId,
                title = article.Title,
                lastModifiedBy = article.LastModifiedBy,
                lastModifiedOn = article.LastModifiedOn,
                postedBy = article.PostedBy,
                postedOn = article.PostedOn,
                links = new[]
                {
                    ServerStandIn.Link($"/api/kb/articles/{article.Id}", "Details"),
                    ServerStandIn.Link(path, "Category")
                },
                id = article.Id,
                iconName = article.IconName
            }).ToList();

            // A page past the last one carries no results at all.
            return Results.Json(new
            {
                total = articles.Count,
                results = results.Count > 0 ? results : null,
                iconName = category.IconName,
                links = ServerStandIn.PageLinks(path, page, data.PageSize, articles.Count, ServerStandIn.Link(path, "Category"))
            });
        }

        private static IResult Details(HttpContext context, string id)
        {
            if (!int.TryParse(id, out var articleId))
            {
                return Results.BadRequest();
            }

            var article = ServerStandIn.CurrentData(context).KnowledgeBase.Articles.FirstOrDefault(a => a.Id == articleId);
            if (article is null)
            {
                return Results.NotFound();
            }

            return Results.Json(new
            {
                text = article.Text,
                rating = article.Rating,
                numberOfViews = article.NumberOfViews,
                articleType = article.ArticleType,
                comments = (article.Comments ?? new List<CommentData>()).Select(comment => new
                {
                    id = comment.Id,
                    articleId = article.Id,
                    postedBy = comment.PostedBy,
                    postedOn = comment.PostedOn,
                    text = comment.Text,
                    votes = comment.Votes,
                    links = Array.Empty<object>()
                }).ToList(),
                categoryId = article.CategoryId,
                title = article.Title,
                lastModifiedBy = article.LastModifiedBy,
                lastModifiedOn = article.LastModifiedOn,
                postedBy = article.PostedBy,
                postedOn = article.PostedOn,
                links = new[] { ServerStandIn.Link($"/api/kb/categories/{article.CategoryId}/articles", "Category") },
                id = article.Id,
                iconName = article.IconName
            });
        }

        private static GuideData FindCategory(StandInData data, int id)
        {
            return data.KnowledgeBase.Guides
                .SelectMany(g => new[] { g }.Concat(g.Categories ?? new List<GuideData>()))
                .FirstOrDefault(c => c.Id == id);
        }

        private static object ArticlesLink(int categoryId)
        {
            return ServerStandIn.Link($"/api/kb/categories/{categoryId}/articles", "Articles");
        }
    }
}
