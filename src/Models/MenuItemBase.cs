/*
 * Base menu data with light and dark icon sources; DisplayText starts as an empty string, while
 * both icon sources start null.
 */
namespace ValmeRia.Models
{
    public class MenuItemBase
    {
        public string IconSource { get; set; }
        public string IconSourceDark { get; set; }
        public string DisplayText { get; set; } = string.Empty;
    }
}
