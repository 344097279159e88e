/*
 * Maps file names, counts and product or forum names to image file names. Every method only builds
 * a string; none of them checks that the file exists. Null or empty input gives an empty string
 * rather than a default image. The avatar method is the exception: it ignores its argument and
 * always returns the same image.
 */
namespace ValmeRia.Services
{
    public class ResourceService : IResourceService
    {
        public string ResolveImage(string filename)
        {
            if (string.IsNullOrEmpty(filename))
            {
                return string.Empty;
            }

            // The extension check is case-sensitive and knows only .png and .jpg. So 'logo'
            // becomes 'logo.png', 'photo.JPG' becomes 'photo.JPG.png' and 'icon.gif' becomes
            // 'icon.gif.png'.
            if (!(filename.EndsWith(".png") || filename.EndsWith(".jpg")))
            {
                filename += ".png";
            }

            return filename;
        }

        public string ResolveForumTopicImage(int total)
        {
            // Ten or more switch to the hot icon: 9 gives forumtopic.png and 10 gives
            // forumtopichot.png. Zero and negative counts take the plain icon.
            if (total <= 9)
            {
                return "forumtopic.png";
            }

            return "forumtopichot.png";
        }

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

            // The name is lowercased before matching, so a constant containing uppercase letters
            // can never match. Any name not listed falls through to the default icon.
            switch (name.ToLower())
            {
                case ConstStrings.Products.Art:
                    return "Art.png";
                case ConstStrings.Products.Design:
                    return "Design.png";
                case ConstStrings.Products.Mill:
                    return "iconmilling.png";
                case ConstStrings.Products.Lathe:
                    return "iconturning.png";
                case ConstStrings.Products.MillTurn:
                    return "iconmillturn.png";
                case ConstStrings.Products.Wire:
                    return "iconwire.png";
                case ConstStrings.Products.Router:
                    return "iconrouter.png";
                case ConstStrings.Products.Swiss:
                    return "SwissIcon.png";
                case ConstStrings.Products.DorririaForSolidWorks:
                    return "MCfSW.png";
                case ConstStrings.Products.ProDrill:
                    return "ProDrill.png";
                case ConstStrings.Products.MultiAxis:
                    return "multiaxis_icon.png";
                case ConstStrings.Products.PortExpert:
                    return "Portexpert.png";
                case ConstStrings.Products.CoroPlus:
                    return "custom.png";
                case ConstStrings.Products.RenishawProbing:
                    return "ProductivityPlus.png";
                case ConstStrings.Products.SoftwareLicensing:
                    return "installation.png";
                case ConstStrings.Products.Sdk:
                    return "SDKicon.png";
                case ConstStrings.Products.PostDevelopment:
                    return "postprocessorsolutions.png";
                case ConstStrings.Forums.ForumEdu:
                    return "iconeducational.png";
                case ConstStrings.Forums.ForumCustomer:
                    return "maintenancecustomer.png";
                default:
                    return "icondorriria.png";
            }
        }
    }
}
