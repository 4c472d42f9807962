namespace Connector.Core
{
    /// <summary>
    /// A set of named settings that a connection or factory reads.
    /// </summary>
    public interface IConfiguration
    {
        /// <summary>
        /// Gets the value of the setting with the given name.
        /// </summary>
        object GetSetting(string key);
    }
}
