/*
 * Finds the href of a hypermedia link by matching each link type to a fixed text inside the link's
 * Rel value. The caller passes the link collection and the wanted type. The first matching link in
 * enumeration order supplies the result, and null comes back when nothing matches or there are no
 * links.
 */
using ValmeRia.Models.iCentral.Forums.DataTransferObjects;
using System;
using System.Collections.Generic;
using System.Linq;

namespace ValmeRia.Factories
{
    public class ICentralLinkFactory : IICentralLinkFactory
    {
        public string GetHref(Enums.LinkType type, ICollection<Link> links)
        {
            // A null or empty collection returns null before the type is examined, so even an
            // undefined type value does not throw here.
            if (links != null && links.Any())
            {
                switch (type)
                {
                    case Enums.LinkType.Articles:
                        // Rel matching is an ordinal, case-sensitive substring test, so every Rel
                        // must be non-null; FirstOrDefault yields null when no Rel contains the
                        // text.
                        return links.Where(l => l.Rel.Contains("Articles")).Select(l => l.Href).FirstOrDefault();
                    case Enums.LinkType.Details:
                        return links.Where(l => l.Rel.Contains("Details")).Select(l => l.Href).FirstOrDefault();
                    case Enums.LinkType.Next:
                        return links.Where(l => l.Rel.Contains("Next")).Select(l => l.Href).FirstOrDefault();
                    case Enums.LinkType.Previous:
                        return links.Where(l => l.Rel.Contains("Previous")).Select(l => l.Href).FirstOrDefault();
                    case Enums.LinkType.AllCategories:
                        return links.Where(l => l.Rel.Contains("All Categories")).Select(l => l.Href).FirstOrDefault();
                    case Enums.LinkType.Category:
                        return links.Where(l => l.Rel.Contains("Category")).Select(l => l.Href).FirstOrDefault();
                    case Enums.LinkType.Topic:
                        return links.Where(l => l.Rel.Contains("Topic")).Select(l => l.Href).FirstOrDefault();
                    case Enums.LinkType.Forum:
                        return links.Where(l => l.Rel.Contains("Forum")).Select(l => l.Href).FirstOrDefault();
                    case Enums.LinkType.Posts:
                        return links.Where(l => l.Rel.Contains("Posts")).Select(l => l.Href).FirstOrDefault();
                    default:
                        // Reached only for a type value with no case above, and only when links
                        // exist.
                        throw new ArgumentOutOfRangeException(nameof(type), type, null);
                }
            }

            return null;
        }
    }
}
