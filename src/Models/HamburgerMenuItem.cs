/*
 * Menu entry that adds a common page identifier to the shared icon and text fields.
 */
namespace ValmeRia.Models
{
    public class HamburgerMenuItem : MenuItemBase
    {
        public PageIds.CommonPageIds PageId { get; set; }
    }
}
