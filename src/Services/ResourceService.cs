namespace ValmeRia.Services
{
    public class ResourceService : IResourceService
    {
        /// <summary>
        /// Null or empty gives an empty string; a name without a .png or .jpg ending gets ".png",
        /// e.g. "logo" becomes "logo.png". The check is case-sensitive, so "a.PNG" becomes
        /// "a.PNG.png".
        /// </summary>
        public string ResolveImage(string filename)
        {
            if (string.IsNullOrEmpty(filename))
            {
                return string.Empty;
            }

            if (!(filename.EndsWith(".png") || filename.EndsWith(".jpg")))
            {
                filename += ".png";
            }

            return filename;
        }

        public string ResolveForumTopicImage(int total)
        {
            // Up to 9 gives the normal icon and 10 or more the hot icon; negative values count as
            // normal.
            if (total <= 9)
            {
                return "forumtopic.png";
            }

            return "forumtopichot.png";
        }

        /// <summary>
        /// Always returns the default avatar whatever filename is passed.
        /// </summary>
        public string ResolveForumUserAvatar(string filename)
        {
            return "noavatar.png";
        }

        public string ResolveImageByName(string name)
        {
            if (string.IsNullOrEmpty(name))
            {
                return string.Empty;
            }

            // Matching ignores case but needs the exact text including spaces; any other name
            // falls back to the default icon.
            switch (name.ToLower())
            {
                case "art":
                    return "Art.png";
                case "design":
                    return "Design.png";
                case "mill":
                    return "iconmilling.png";
                case "lathe":
                    return "iconturning.png";
                case "mill-turn":
                    return "iconmillturn.png";
                case "wire":
                    return "iconwire.png";
                case "router":
                    return "iconrouter.png";
                case "dorriria swiss":
                    return "SwissIcon.png";
                case "dorriria for solidworks":
                    return "MCfSW.png";
                case "prodrill":
                    return "ProDrill.png";
                case "multiaxis":
                    return "multiaxis_icon.png";
                case "port expert":
                    return "Portexpert.png";
                case "coroplus":
                    return "custom.png";
                case "renishaw probing":
                    return "ProductivityPlus.png";
                case "software licensing":
                    return "installation.png";
                case "3rd party application development":
                    return "SDKicon.png";
                case "post processor development":
                    return "postprocessorsolutions.png";
                case "educational forum":
                    return "iconeducational.png";
                case "customer forum":
                    return "maintenancecustomer.png";
                default:
                    return "icondorriria.png";
            }
        }
    }
}
