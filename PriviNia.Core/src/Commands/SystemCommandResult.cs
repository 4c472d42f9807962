using System.Collections.Generic;

namespace PriviNia.Core.Commands
{
    /// <summary>
    /// Outcome of a system command: its result type, the response returned to the caller and the
    /// errors found.
    /// </summary>
    public class SystemCommandResult
    {
        public SystemCommandResult(SystemCommandRequestResultType status, object response = null, IEnumerable<ErrorDescription> errors = null)
        {
            Status = status;
            Response = response;
            Errors = errors;
        }

        public SystemCommandRequestResultType Status { get; }

        public object Response { get; }

        public IEnumerable<ErrorDescription> Errors { get; }
    }

    /// <summary>
    /// One error of a system command: what kind, where it came from and its messages.
    /// </summary>
    public class ErrorDescription
    {
        public ErrorDescriptionType DescriptionType { get; set; }

        public SourceType SourceType { get; set; }

        public string SourcePath { get; set; }

        public string[] Messages { get; set; }
    }
}
