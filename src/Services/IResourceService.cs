namespace ValmeRia.Services
{
    /// <summary>
    /// Maps names from code and from the server to the app's image file names.
    /// </summary>
    public interface IResourceService
    {
        string ResolveImage(string filename);

        string ResolveForumTopicImage(int total);

        string ResolveForumUserAvatar(string filename);

        string ResolveImageByName(string name);
    }
}
