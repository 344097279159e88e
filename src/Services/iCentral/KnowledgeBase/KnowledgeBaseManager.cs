/*
 * Maps knowledge-base API responses into guide, category, article and detail view models. Each
 * public method builds a relative Uri from a fixed path, a guide's ArticleUri or a caller href. It
 * then fetches a DTO through the injected IForumService, resolving links with IICentralLinkFactory
 * and icons with IResourceService. GetKnowledgeGuideAsync supplies the KnowledgeGuide objects that
 * GetCategoriesAndTopicsAsync needs, because subcategories come from the guide rather than from
 * the second response. A null DTO turns into a null result.
 */
using Prism.Events;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using static ValmeRia.Enums;
using ValmeRia.Factories;
using ValmeRia.Models.iCentral.KnowledgeBase;
using ValmeRia.Models.iCentral.KnowledgeBase.DataTransferObjects;
using ValmeRia.Services.iCentral.Forum;
using DataTransferObjects = ValmeRia.Models.iCentral.KnowledgeBase.DataTransferObjects;

namespace ValmeRia.Services.iCentral.KnowledgeBase
{
    /// <summary>
    /// Derives from ForumService, whose base constructor takes the aggregator, but every request in
    /// this class goes through the injected forumService field rather than the inherited
    /// GetAsync&lt;T&gt;.
    /// </summary>
    public class KnowledgeBaseManager : ForumService, IKnowledgeBaseManager
    {
        private readonly IForumService forumService;
        private readonly IResourceService resourceService;
        private readonly IICentralLinkFactory linkFactory;

        public KnowledgeBaseManager(IForumService service, IResourceService resource, IICentralLinkFactory factory, IEventAggregator aggregator) : base(aggregator)
        {
            forumService = service;
            resourceService = resource;
            linkFactory = factory;
        }

        /// <summary>
        /// Returns null only when the response is null; a response with null Results still yields a
        /// KnowledgeArticleResult with Total, links and an empty Articles collection. Articles
        /// built here leave DisplayText unset, while GetCategoriesAndTopicsAsync sets it.
        /// </summary>
        private async Task<KnowledgeArticleResult> GetArticles(string token, Uri uri)
        {
            var item = await forumService.GetAsync<KnowledgeBaseArticle>(token, uri);
            if (item is null) return null;

            var kbArticleResult = new KnowledgeArticleResult
            {
                Total = item.Total,
                CategoryUri = linkFactory.GetHref(LinkType.Category, item.Links),
                NextPageUri = linkFactory.GetHref(LinkType.Next, item.Links),
                IconName = item.IconName,
                Articles = new System.Collections.ObjectModel.ObservableCollection<KnowledgeArticle>()
            };

            if (item.Results is null) return kbArticleResult;

            foreach (var result in item.Results)
            {
                var article = new KnowledgeArticle
                {
                    AllCategoriesUri = linkFactory.GetHref(LinkType.AllCategories, result.Links),
                    CategoryUri = linkFactory.GetHref(LinkType.Category, result.Links),
                    DetailsUri = linkFactory.GetHref(LinkType.Details, result.Links),
                    CategoryId = result.CategoryId,
                    Id = result.Id,
                    IconSource = resourceService.ResolveImage(result.IconName),
                    LastModifiedBy = result.LastModifiedBy,
                    LastModifiedOn = result.LastModifiedOn,
                    PostedBy = result.PostedBy,
                    PostedOn = result.PostedOn,
                    ShortText = result.ShortText,
                    Title = result.Title
                };
                kbArticleResult.Articles.Add(article);
            }

            return kbArticleResult;
        }

        /// <summary>
        /// Maps one article together with its comments, and each comment keeps its own Next link.
        /// NumberOfComments is set only when Comments is non-null and counts only the comments in
        /// this response, so three entries give 3.
        /// </summary>
        private async Task<KnowledgeDetailResult> GetDetails(string token, Uri uri)
        {
            var item = await forumService.GetAsync<KnowledgeBaseArticleDetail>(token, uri);
            if (item != null)
            {
                var articleDetail = new KnowledgeDetailResult
                {
                    CategoryUri = linkFactory.GetHref(LinkType.Category, item.Links),
                    Detail = new KnowledgeDetail
                    {
                        IconSource = resourceService.ResolveImage(item.IconName),
                        ArticleType = item.ArticleType,
                        CategoryId = item.CategoryId,
                        Id = item.Id,
                        PostedBy = item.PostedBy,
                        PostedOn = item.PostedOn,
                        LastModifiedBy = item.LastModifiedBy,
                        LastModifiedOn = item.LastModifiedOn,
                        NumberOfViews = item.NumberOfViews,
                        Rating = item.Rating,
                        DisplayText = item.Text,
                        DisplayTitle = item.Title
                    }
                };

                if (item.Comments != null)
                {
                    foreach (var result in item.Comments)
                    {
                        var comment = new KnowledgeComment
                        {
                            PostedBy = result.PostedBy,
                            ArticleId = result.ArticleId,
                            Id = result.Id,
                            NextPageUri = linkFactory.GetHref(LinkType.Next, result.Links),
                            Text = result.Text,
                            PostedOn = result.PostedOn,
                            Votes = result.Votes
                        };
                        articleDetail.Comments.Add(comment);
                    }

                    articleDetail.NumberOfComments = articleDetail.Comments.Count;
                }

                return articleDetail;
            }

            return null;
        }

        /// <summary>
        /// Fetches the top-level guide list from a fixed path. Each guide's raw Categories DTOs are
        /// passed through unmapped so GetCategoriesAndTopicsAsync can build subcategories from
        /// them. A null response gives null, and the mapping runs lazily at ToList.
        /// </summary>
        public async Task<List<KnowledgeGuide>> GetKnowledgeGuideAsync(string token)
        {
            var uri = new Uri("/api/kb/categories", UriKind.Relative);
            var response = await forumService.GetAsync<ICollection<DataTransferObjects.KnowledgeBase>>(token, uri);
            var kbGuide = response?.Select(guide => new KnowledgeGuide
            {
                Name = guide.Name,
                ParentId = guide.ParentId,
                Categories = guide.Categories,
                Id = guide.Id,
                ArticleUri = linkFactory.GetHref(LinkType.Articles, guide.Links),
                IconSource = resourceService.ResolveImage(guide.IconName)
            });

            return kbGuide?.ToList();
        }

        /// <summary>
        /// Needs a guide whose ArticleUri is relative; a null ArticleUri throws before any request.
        /// Articles come from the fetched page and Categories from guide.Categories, so a guide
        /// with null Categories yields an empty, non-null Categories collection.
        /// </summary>
        public async Task<KnowledgeCategory> GetCategoriesAndTopicsAsync(string token, KnowledgeGuide guide)
        {
            var uri = new Uri(guide.ArticleUri, UriKind.Relative);
            var item = await forumService.GetAsync<KnowledgeBaseArticle>(token, uri);
            if (item is null) return null;

            var kbCategory = new KnowledgeCategory
            {
                NextPageUri = linkFactory.GetHref(LinkType.Next, item.Links),
                CategoryUri = linkFactory.GetHref(LinkType.Category, item.Links),
                IconSource = resourceService.ResolveImage(item.IconName),
                Total = item.Total,
                DisplayText = string.Empty,
                ArticleResults = new System.Collections.ObjectModel.ObservableCollection<KnowledgeArticle>()
            };

            foreach (var articleResult in item.Results)
            {
                // DisplayText mirrors Title here, so these articles can be bound by display text.
                var article = new KnowledgeArticle
                {
                    AllCategoriesUri = linkFactory.GetHref(LinkType.AllCategories, articleResult.Links),
                    CategoryUri = linkFactory.GetHref(LinkType.Category, articleResult.Links),
                    DetailsUri = linkFactory.GetHref(LinkType.Details, articleResult.Links),
                    CategoryId = articleResult.CategoryId,
                    Id = articleResult.Id,
                    IconSource = resourceService.ResolveImage(articleResult.IconName),
                    LastModifiedBy = articleResult.LastModifiedBy,
                    LastModifiedOn = articleResult.LastModifiedOn,
                    PostedBy = articleResult.PostedBy,
                    PostedOn = articleResult.PostedOn,
                    ShortText = articleResult.ShortText,
                    Title = articleResult.Title,
                    DisplayText = articleResult.Title
                };
                kbCategory.ArticleResults.Add(article);
            }

            kbCategory.Categories = new System.Collections.ObjectModel.ObservableCollection<KBCategory>();

            if (guide.Categories != null)
            {
                foreach (var category in guide.Categories)
                {
                    // The icon resolved from the category name is stored in IconName, since
                    // KBCategory is not given an IconSource here.
                    var subCategory = new KBCategory
                    {
                        ArticleUri = linkFactory.GetHref(LinkType.Articles, category.Links),
                        IconName = resourceService.ResolveImageByName(category.Name),
                        Id = category.Id,
                        ParentId = category.ParentId,
                        Name = category.Name
                    };
                    kbCategory.Categories.Add(subCategory);
                }
            }

            return kbCategory;
        }

        public async Task<KnowledgeArticleResult> GetArticlesAsync(string token, string href)
        {
            var uri = new Uri(href, UriKind.Relative);
            return await GetArticles(token, uri);
        }

        /// <summary>
        /// Same code as GetArticlesAsync; which page is loaded depends only on href, for example a
        /// NextPageUri from an earlier KnowledgeArticleResult.
        /// </summary>
        public async Task<KnowledgeArticleResult> GetNextArticlesAsync(string token, string href)
        {
            var uri = new Uri(href, UriKind.Relative);
            return await GetArticles(token, uri);
        }

        /// <summary>
        /// Throws on a null or absolute href because the Uri must be relative; a failed request
        /// gives null.
        /// </summary>
        public async Task<KnowledgeDetailResult> GetDetailAsync(string token, string href)
        {
            var uri = new Uri(href, UriKind.Relative);
            return await GetDetails(token, uri);
        }
    }
}
