namespace Connector.DbConnection
{
    using System.ComponentModel.DataAnnotations;
    using System.Data;

    using Connector.Core;

    /// <summary>
    /// Represents a configuration for a database query.
    /// </summary>
    public class DbDataConnectionQueryConfig : Configuration
    {
        /// <summary>
        /// Gets or sets the command text.
        /// </summary>
        [Required]
        public string CommandText { get; set; }

        /// <summary>
        /// Gets or sets the parameters for the command.
        /// </summary>
        public Parameter[] Parameters { get; set; }

        /// <summary>
        /// Gets or sets the <see cref="CommandType"/>.
        /// </summary>
        public CommandType? CommandType { get; set; }
    }

    /// <summary>
    /// Represents a parameter for a sql statement.
    /// </summary>
    public class Parameter
    {
        /// <summary>
        /// Gets or sets the name.
        /// </summary>
        public string Name { get; set; }

        /// <summary>
        /// Gets or sets the value.
        /// </summary>
        public object Value { get; set; }
    }
}
