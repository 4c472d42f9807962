namespace Connector.Core
{
    /// <summary>
    /// One problem found when validating a configuration.
    /// </summary>
    public interface IValidationError
    {
        /// <summary>
        /// Gets what is wrong.
        /// </summary>
        string Message { get; }

        /// <summary>
        /// Gets the names of the settings the problem is about.
        /// </summary>
        string[] MemberNames { get; }
    }
}
