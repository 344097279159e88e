namespace ValmeRia.Factories
{
    using Prism.Navigation;

    /// <summary>
    /// Gives the parameters that open the page of an id; "pageName" holds its registered name.
    /// </summary>
    public interface INavigationParametersFactory
    {
        NavigationParameters GetNavigationParameters(PageIds.CommonPageIds id);
    }
}
