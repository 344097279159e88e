/*
 * A List<T> that also carries a title and a short name, both set by the constructor and still
 * writable later; items are added through the normal List<T> methods.
 */
using System.Collections.Generic;

namespace ValmeRia.Models
{
    public class ListViewGrouping<T> : List<T>
    {
        public ListViewGrouping(string title, string shortName)
        {
            Title = title;
            ShortName = shortName;
        }

        public string Title { get; set; }
        public string ShortName { get; set; }
    }
}
