/*
 * Shows a list of comments and an article title handed over through navigation parameters; it
 * makes no service calls, and Initialize sets everything in one synchronous pass.
 */
using ValmeRia.Localization.Resx;
using ValmeRia.Models.iCentral.KnowledgeBase;
using Prism.Commands;
using Prism.Navigation;
using System.Collections.Generic;

namespace ValmeRia.ViewModels.Community.KnowledgeBase
{
    public class KnowledgeBaseCommentsPageViewModel : ViewModelBase, IInitialize
    {
        private bool isRefreshing;
        /// <summary>
        /// Comment count, set from the list passed in rather than from any service total.
        /// </summary>
        private int count;
        private List<KnowledgeComment> comments;
        private string article;

        public KnowledgeBaseCommentsPageViewModel()
        {
            Title = AppResources.MenuKnowledgeBase;
        }

        public List<KnowledgeComment> Comments
        {
            get => comments;
            set => SetProperty(ref comments, value);
        }

        public bool IsRefreshing
        {
            get => isRefreshing;
            set => SetProperty(ref isRefreshing, value);
        }

        public int NumberOfComments
        {
            get => count;
            set => SetProperty(ref count, value);
        }

        public string TitleArticle
        {
            get => article;
            set => SetProperty(ref article, value);
        }

        public void Initialize(INavigationParameters parameters)
        {
            try
            {
                // IsRefreshing is raised and cleared within this synchronous method.
                IsRefreshing = true;
                if (parameters.ContainsKey("KnowledgeBaseComments"))
                {
                    // If the value is not a List of KnowledgeComment, Comments stays null and
                    // NumberOfComments stays 0.
                    if (parameters["KnowledgeBaseComments"] is List<KnowledgeComment> comments)
                    {
                        Comments = comments;
                        NumberOfComments = Comments.Count;
                    }
                }

                if (parameters.ContainsKey("KnowledgeBaseTitleArticle"))
                {
                    // The "as" cast gives null when the value is not a string, leaving the title
                    // empty.
                    TitleArticle = parameters["KnowledgeBaseTitleArticle"] as string;
                }
            }
            finally
            {
                IsRefreshing = false;
            }
        }
    }
}
