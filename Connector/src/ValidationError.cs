/*
 * Holds one validation failure as a message plus the member names it concerns, both stored as
 * passed.
 */
using Connector.Core;

namespace Connector
{
    /// <inheritdoc />
    public class ValidationError : IValidationError
    {
        /// <inheritdoc />
        public ValidationError(string message, string[] memberNames)
        {
            Message = message;
            MemberNames = memberNames;
        }

        /// <inheritdoc />
        public string Message { get; }

        /// <inheritdoc />
        public string[] MemberNames { get; }
    }
}
