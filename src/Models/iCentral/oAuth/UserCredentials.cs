namespace ValmeRia.Models.iCentral.oAuth
{
    public class UserCredentials : IUserCredentials

    {
        /// <summary>
        /// DorririaAuthentication copies User into both the token manager and the settings.
        /// </summary>
        public string User { get; set; }

        public string Password { get; set; }
    }
}
