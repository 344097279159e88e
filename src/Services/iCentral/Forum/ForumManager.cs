/*
 * Turns forum API responses into view models for categories, topics and posts. Each public method
 * builds a relative Uri from a fixed path or a caller-supplied href, fetches a DTO through
 * IForumService, then maps each result, resolving link hrefs with IICentralLinkFactory and icons
 * with IResourceService. Topic and post pages go through GetTheTopics and GetThePosts, so first
 * and later pages are mapped the same way. A null DTO from the service becomes a null result here,
 * and the platform-based post source is computed once at construction and stamped on every post.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Threading.Tasks;
using HtmlAgilityPack;
using static ValmeRia.Enums;
using ValmeRia.Factories;
using ValmeRia.Models.iCentral.Forums;
using ValmeRia.Models.iCentral.Forums.DataTransferObjects;
using Xamarin.Forms;

namespace ValmeRia.Services.iCentral.Forum
{
    public class ForumManager : IForumManager
    {
        private readonly IForumService forumService;
        private readonly IResourceService resourceService;
        private readonly IICentralLinkFactory linkFactory;
        private readonly ITextConvertorService textConvertorService;
        /// <summary>
        /// Chosen once by GetSource in the constructor from the running platform, then copied to
        /// each ForumPostItem.
        /// </summary>
        private readonly ForumPostSource source;

        public ForumManager(IForumService service, IResourceService resource, IICentralLinkFactory factory, ITextConvertorService textConvertor)
        {
            forumService = service;
            resourceService = resource;
            linkFactory = factory;
            textConvertorService = textConvertor;
            source = GetSource();
        }

        #region Private Methods

        /// <summary>
        /// Fetches one page of posts and maps it. Returns null when the response or its Results is
        /// null, but returns a ForumPost with an empty Posts collection when Results is empty, so
        /// callers can still read Total and NextPage.
        /// </summary>
        private async Task<ForumPost> GetThePosts(string token, Uri uri)
        {
            var item = await forumService.GetAsync<ForumPosts>(token, uri);

            if (item?.Results != null)
            {
                var forumPosts = new ForumPost
                {
                    Total = item.Total,
                    NextPage = linkFactory.GetHref(LinkType.Next, item.Links),
                    TopicUri = linkFactory.GetHref(LinkType.Topic, item.Links),
                    Posts = new System.Collections.ObjectModel.ObservableCollection<ForumPostItem>()
                };

                if (item.Results.Any())
                {
                    foreach (var result in item.Results)
                    {
                        // IconSource goes through the forum-avatar resolver, while topics and
                        // categories use ResolveImage.
                        var post = new ForumPostItem
                        {
                            PostId = result.Id,
                            TopicId = result.TopicId,
                            TopicUri = linkFactory.GetHref(LinkType.Topic, result.Links),
                            PostedBy = result.PostedBy,
                            PostedOn = result.PostedOn,
                            Rating = result.Rating,
                            IconSource = resourceService.ResolveForumUserAvatar(result.IconName),
                            Source = source,
                        };

                        // result.Text is trimmed before BBCode conversion, so a post with null Text
                        // throws here.
                        post.Text = textConvertorService.BBCodeToHTML(result.Text.Trim());
                        forumPosts.Posts.Add(post);
                    }
                }

                return forumPosts;
            }

            return null;
        }

        /// <summary>
        /// Parses the HTML with HtmlAgilityPack, collects each img src value, removes every img
        /// node, then serialises what remains. Example: "&lt;p&gt;a&lt;img
        /// src=\"x.png\"&gt;&lt;/p&gt;" gives ("&lt;p&gt;a&lt;/p&gt;", ["x.png"]). Null or empty
        /// input yields null, and so does any exception raised while parsing or walking the nodes,
        /// because the catch swallows it.
        /// </summary>
        private Tuple<string, List<string>> ExtractImagesFromHtml(string data)
        {
            //Return tuple item one is the result, item two is the image uris
            try
            {
                if (string.IsNullOrEmpty(data))
                {
                    return null;
                }

                var images = new List<string>();
                var doc = new HtmlDocument();
                doc.LoadHtml(data);

                // SelectNodes returns a separate node collection, so removing each node from the
                // document inside the loop does not disturb the iteration; an img without src is
                // removed too, but adds nothing to the list.
                foreach (var item in doc.DocumentNode.SelectNodes("//img"))
                {
                    if (item.Attributes["src"] != null)
                    {
                        images.Add(item.Attributes["src"].Value);
                    }
                    item.Remove();
                }

                var writer = new StringWriter();
                doc.Save(writer);
                return new Tuple<string, List<string>>(writer.ToString(), images);
            }
            catch
            {
                return null;
            }
        }

        /// <summary>
        /// Maps Device.RuntimePlatform to a ForumPostSource; any platform other than iOS, Android
        /// or UWP falls back to Apple, the same as iOS.
        /// </summary>
        private ForumPostSource GetSource()
        {
            switch (Device.RuntimePlatform)
            {
                case Device.iOS:
                    return ForumPostSource.Apple;

                case Device.Android:
                    return ForumPostSource.Android;

                case Device.UWP:
                    return ForumPostSource.Windows;

                default:
                    return ForumPostSource.Apple;
            }
        }

        /// <summary>
        /// Unlike GetThePosts, an empty Results list returns null rather than an empty ForumTopic,
        /// so a page with zero topics looks the same to callers as a failed request.
        /// ConfigureAwait(false) lets the mapping continue off the caller's synchronisation
        /// context.
        /// </summary>
        private async Task<ForumTopic> GetTheTopics(string token, Uri uri)
        {
            var item = await forumService.GetAsync<ForumTopics>(token, uri).ConfigureAwait(false);
            if (item?.Results is null) return null;

            if (item.Results.Any())
            {
                var forumTopic = new ForumTopic
                {
                    Total = item.Total,
                    NextPage = linkFactory.GetHref(LinkType.Next, item.Links),
                    Topics = new System.Collections.ObjectModel.ObservableCollection<ForumTopicItem>()
                };

                foreach (var result in item.Results)
                {
                    // DisplayText is filled from Name as well, and each topic keeps both its forum
                    // link and its posts link.
                    var topic = new ForumTopicItem
                    {
                        TopicId = result.Id,
                        ForumId = result.ForumId,
                        ForumUri = linkFactory.GetHref(LinkType.Forum, result.Links),
                        PostsUri = linkFactory.GetHref(LinkType.Posts, result.Links),
                        Name = result.Name,
                        PostedBy = result.PostedBy,
                        PostedOn = result.PostedOn,
                        Rating = result.Rating,
                        Replies = result.Replies,
                        Views = result.Views,
                        DisplayText = result.Name,
                        IconSource = resourceService.ResolveImage(result.IconName)
                    };
                    forumTopic.Topics.Add(topic);
                }

                return forumTopic;
            }

            return null;
        }
        #endregion Private Methods

        #region IForumManager Members
        /// <summary>
        /// Fetches the top-level category list from a fixed relative path. Select is lazy, so the
        /// mapping, including link and icon resolution, runs only at ToList. A null response gives
        /// null; an empty one gives an empty list.
        /// </summary>
        public async Task<List<ForumCategory>> GetCategoriesAsync(string token)
        {
            var uri = new Uri("/api/forum/categories", UriKind.Relative);
            var response = await forumService.GetAsync<ICollection<ForumCategories>>(token, uri);
            var categories = response?.Select(category => new ForumCategory
            {
                DisplayText = category.Name,
                Id = category.Id,
                TopicsUri = linkFactory.GetHref(LinkType.Topic, category.Links),
                CategoryUri = linkFactory.GetHref(LinkType.Category, category.Links),
                ForumsUri = linkFactory.GetHref(LinkType.Forum, category.Links),
                IconSource = resourceService.ResolveImage(category.IconName)
            });

            return categories?.ToList();
        }

        /// <summary>
        /// Same mapping as GetCategoriesAsync, but for a caller-supplied href, which must be
        /// relative: a null href throws ArgumentNullException and an absolute one throws
        /// UriFormatException before any request is sent.
        /// </summary>
        public async Task<List<ForumCategory>> GetCustomerCategoriesAsync(string token, string href)
        {
            var uri = new Uri(href, UriKind.Relative);
            var response = await forumService.GetAsync<ICollection<ForumCategories>>(token, uri);

            // Icons are resolved from the category name only when href equals that one forums path
            // exactly (ordinal, case-sensitive); any other href, including the same path with a
            // trailing slash or a query, uses IconName.
            var categories = response?.Select(category => new ForumCategory
            {
                DisplayText = category.Name,
                Id = category.Id,
                TopicsUri = linkFactory.GetHref(LinkType.Topic, category.Links),
                CategoryUri = linkFactory.GetHref(LinkType.Category, category.Links),
                ForumsUri = linkFactory.GetHref(LinkType.Forum, category.Links),
                IconSource = href.Equals("/api/forum/categories/4/forums") ? resourceService.ResolveImageByName(category.Name) : resourceService.ResolveImage(category.IconName)
            });
            return categories?.ToList();
        }

        //IForumManager Members
        public async Task<ForumTopic> GetTopicsAsync(string token, string href)
        {
            var uri = new Uri(href, UriKind.Relative);
            return await GetTheTopics(token, uri);
        }

        //IForumManager Members
        public async Task<ForumTopic> GetNextTopicsAsync(string token, string href)
        {
            // Identical to GetTopicsAsync: which page is loaded depends only on the href, for
            // example a NextPage value from an earlier ForumTopic.
            var uri = new Uri(href, UriKind.Relative);
            return await GetTheTopics(token, uri);
        }

        //IForumManager Members
        public async Task<ForumPost> GetPostsAsync(string token, string href)
        {
            var uri = new Uri(href, UriKind.Relative);
            return await GetThePosts(token, uri);
        }

        //IForumManager Members
        public async Task<ForumPost> GetNextPostsAsync(string token, string href)
        {
            // Identical to GetPostsAsync; the href alone decides which page of posts is fetched
            // and mapped by GetThePosts.
            var uri = new Uri(href, UriKind.Relative);
            return await GetThePosts(token, uri);
        }
        #endregion IForumManager Members
    }
}
