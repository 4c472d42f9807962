/*
 * Carries one validation failure: a message, optionally the member it concerns, and optionally a
 * DownloadErrorCode.
 */
using PriviNia.Core.Integrations;

namespace Velrilin.Attachments.Vista.ActionProcessor.DownloadValidators
{
    public class ValidationResult
    {
        public ValidationResult(string errorMessage)
        {
            ErrorMessage = errorMessage;
        }

        public ValidationResult(string errorMessage, string memberName)
        {
            ErrorMessage = errorMessage;
            MemberName = memberName;
        }

        public ValidationResult(string errorMessage, string memberName, DownloadErrorCode errorCode)
        {
            ErrorMessage = errorMessage;
            MemberName = memberName;
            ErrorCode = errorCode;
        }

        public string ErrorMessage { get; set; }

        public string MemberName { get; set; }

        /// <summary>
        /// Nullable so that the two shorter constructors leave it null; only the three-argument
        /// constructor sets a code.
        /// </summary>
        public DownloadErrorCode? ErrorCode { get; set; }
    }
}
