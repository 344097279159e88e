namespace ValmeRia.Data.DataTransferObjects
{
    /// <summary>
    /// The shape of the embedded Data/CommunityKeys.json: the social media and YouTube keys.
    /// </summary>
    public class CommunityKeys
    {
        public ClientSecret FacebookKey { get; set; }

        public ClientSecret TwitterKey { get; set; }

        public string YoutubeKey { get; set; }
    }
}
