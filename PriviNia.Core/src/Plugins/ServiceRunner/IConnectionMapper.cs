namespace PriviNia.Core.Plugins.ServiceRunner
{
    /// <summary>
    /// Maps a connection definition key and connection configuration into
    /// a system configuration string.
    /// </summary>
    public interface IConnectionMapper
    {
        /// <returns>The resulting system configuration.</returns>
        string ToSystemConfig(
            string connectionDefinitionKey,
            string connectionConfigurarion,
            string currentSystemConfiguration);
    }
}
