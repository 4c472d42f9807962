namespace PriviNia.Core.ApiSystemModels
{
    /// <summary>Defines the kind of authentication flow a connection definition requires.</summary>
    public enum ConnectionDefinitionType
    {
        /// <summary>
        /// This is the zero value; ConnectionDefinition starts at Standard instead.
        /// </summary>
        Unknown,
        Standard,
        OAuth2CodeFlow,
        OAuth2ClientCredentials,
        OAuth2Password
    }
}
