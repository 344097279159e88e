namespace ValmeRia
{
    /// <summary>
    /// Container for the enums shared across the app.
    /// </summary>
    public class Enums
    {
        /// <summary>
        /// An enum that contains a list of user types
        /// </summary>
        public enum UserType
        {
            /// <summary>
            /// CNC employee
            /// </summary>
            CncEmployee = 0,

            /// <summary>
            /// Reseller users
            /// </summary>
            Reseller,

            /// <summary>
            /// Holds the value 2, implied by the explicit 0 on the first member. Reordering the
            /// members would change the stored numbers.
            /// </summary>
            Customer,

            /// <summary>
            /// No user
            /// </summary>
            Unknown
        }

        /// <summary>
        /// An enum that contains a list of platform for which the forum post was tagged on
        /// </summary>
        public enum ForumPostSource
        {
            /// <summary>
            /// The members have implicit values starting at 0 in the order listed. Add new ones at
            /// the end so any stored values keep their meaning.
            /// </summary>
            Android,

            Apple,

            Windows
        }

        /// <summary>
        /// The type of knowledge base
        /// </summary>
        public enum KnowledgeBaseType
        {
            /// <summary>
            /// Refers to the categories
            /// </summary>
            Category,

            /// <summary>
            /// Refers to the topics
            /// </summary>
            Article
        }

        /// <summary>
        /// Identifies what kind of target a link leads to. Values are implicit from 0, so
        /// reordering changes what any stored number means.
        /// </summary>
        public enum LinkType
        {
            Articles,

            Details,

            Next,

            Previous,

            AllCategories,

            Category,

            Topic,

            Forum,

            Posts
        }
    }
}
