namespace PriviNia.Core.ConfigModels.Connections
{
    /// <summary>
    /// Simple result returned when a connection is tested
    /// via <see cref="PriviNia.Core.Plugins.IConnectionTestHandler"/>.
    /// </summary>
    public class TestConnectionResult
    {
        public bool Success { get; set; }
        /// <summary>
        /// Starts empty rather than null, so reading it needs no null check.
        /// </summary>
        public string Message { get; set; } = string.Empty;
        public int StatusCode { get; set; }
    }
}
