/*
 * Lists how client credentials are sent, in a header or in the body, with Unknown as the default
 * zero value, plus two connection-definition key strings.
 */
namespace Velrilin.Attachments.Spectrum.Connections
{
    public enum ClientAuthentication
    {
        Unknown,
        BasicAuthHeader,
        ClientCredentialsInBody
    }

    public static class ConnectionDefintionKey
    {
        public const string BasicAuthentication = "basicAuthentication";
        public const string EnhancedAuthentication = "enhancedAuthentication";
    }
}
