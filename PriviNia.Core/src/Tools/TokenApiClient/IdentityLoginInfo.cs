namespace PriviNia.Core.Tools.TokenApiClient
{
    /// <summary>
    /// Where and as whom <see cref="IdentityJwtHandler"/> asks for its bearer token: the partner
    /// API's token endpoint and the connector's login.
    /// </summary>
    public class IdentityLoginInfo
    {
        public string IdentityUrl { get; set; }
        public string Username { get; set; }
        public string Password { get; set; }
    }
}
