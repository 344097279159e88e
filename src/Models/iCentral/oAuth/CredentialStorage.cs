namespace ValmeRia.Models.iCentral.oAuth
{
    /// <summary>
    /// A plain holder for the client id and secret that DorririaAuthentication.Init reads.
    /// </summary>
    public class CredentialStorage : ICredentialStorage
    {
        public string ClientId { get; set; }

        public string Secret { get; set; }
    }
}
