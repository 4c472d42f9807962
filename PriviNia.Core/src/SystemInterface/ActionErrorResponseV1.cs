using System.Collections.Generic;

namespace PriviNia.Core.SystemInterface
{
    /// <summary>
    /// Error body returned for a failed action: one of the <see cref="ActionErrorResponseCodes"/>
    /// and the errors found.
    /// </summary>
    public class ActionErrorResponseV1
    {
        public string Code { get; set; }

        public List<ActionError> Errors { get; set; } = new List<ActionError>();
    }

    public class ActionError
    {
        public string Text { get; set; }

        /// <summary>
        /// Where the error comes from: input fields or the system that raised it.
        /// </summary>
        public List<string> Source { get; set; } = new List<string>();

        /// <summary>
        /// Free-form detail of the error (the failed record, the service's message, ...).
        /// </summary>
        public object Details { get; set; }
    }
}
