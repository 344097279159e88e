/*
 * Declares a lookup that returns an href for a link type from a collection of links.
 */
namespace ValmeRia.Factories
{
    using System.Collections.Generic;
    using ValmeRia.Models.iCentral.Forums.DataTransferObjects;

    public interface IICentralLinkFactory
    {
        string GetHref(Enums.LinkType type, ICollection<Link> links);
    }
}
