namespace ValmeRia.Data.DataTransferObjects
{
    /// <summary>
    /// The shape of the embedded Data/AppSecrets.json: the sign-in client of each platform.
    /// </summary>
    public class AppSecrets
    {
        public ClientSecret IOS { get; set; }

        public ClientSecret Android { get; set; }

        public ClientSecret UWP { get; set; }
    }

    public class ClientSecret
    {
        public string ClientId { get; set; }

        public string Secret { get; set; }
    }
}
