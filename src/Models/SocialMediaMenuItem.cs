/*
 * A hamburger menu entry that also carries a Url and inherits the page identifier and icon fields.
 */
namespace ValmeRia.Models
{
    public class SocialMediaMenuItem : HamburgerMenuItem
    {
        public string Url { get; set; }
    }
}
