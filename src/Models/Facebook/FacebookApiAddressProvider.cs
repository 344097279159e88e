/*
 * Supplies the base address for a generic API client: the fixed Graph API root normally, or an
 * empty string while the paging flag is set.
 */
using ValmeRia.Models.Restful;

namespace ValmeRia.Models.Facebook
{
    public class FacebookApiAddressProvider : IBaseAddressProvider
    {
        const string Base = "https://graph.facebook.com/v2.8/";

        public FacebookApiAddressProvider()
        {
            // Paging starts off, so a new provider returns the full root address.
            UsingPaging = false;
        }

        public bool UsingPaging { get; set; }

        public string BaseAddress
        {
            get
            {
                if (UsingPaging)
                    return string.Empty;
                else
                    return Base;
            }
        }
    }
}
