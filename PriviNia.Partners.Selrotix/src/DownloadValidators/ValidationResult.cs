using PriviNia.Core.Integrations;

namespace PriviNia.Partners.Selrotix.DownloadValidators
{
    /// <summary>
    /// Result of validating an object and checking it's 
    /// properties for validity which will specify whether the validation succeeded or not.
    /// </summary>
    public class ValidationResult
    {
        /// <summary>
        /// Creates a new <see cref="ValidationResult" /> instance.
        /// </summary>
        /// <param name="errorMessage">The validation error message.</param>
        public ValidationResult(string errorMessage)
        {
            // MemberName and ErrorCode stay null with this constructor.
            ErrorMessage = errorMessage;
        }

        /// <summary>
        /// Creates a new <see cref="ValidationResult" /> instance.
        /// </summary>
        /// <param name="errorMessage">The validation error message.</param>
        /// <param name="memberName">The name of the member that failed validation and has the invalid value.</param>
        public ValidationResult(string errorMessage, string memberName)
        {
            // ErrorCode stays null with this constructor.
            ErrorMessage = errorMessage;
            MemberName = memberName;
        }

        /// <summary>
        /// Creates a new <see cref="ValidationResult" /> instance.
        /// </summary>
        /// <param name="errorMessage">The validation error message.</param>
        /// <param name="memberName">The name of the member that failed validation and has the invalid value.</param>
        /// <param name="errorCode">The error code to return when this validation fails</param>
        public ValidationResult(string errorMessage, string memberName, DownloadErrorCode errorCode)
        {
            // Validators set this code for duplicates so callers can tell them apart from missing
            // fields.
            ErrorMessage = errorMessage;
            MemberName = memberName;
            ErrorCode = errorCode;
        }

        /// <summary>
        /// The validation error message.
        /// </summary>
        public string ErrorMessage { get; set; }

        /// <summary>
        /// The name of the member that failed validation.
        /// </summary>
        /// <remarks>
        /// Defaults to null.
        /// </remarks>
        public string MemberName { get; set; }

        /// <summary>
        /// The error code to return
        /// </summary>
        /// <remarks>
        /// Defaults to null.
        /// </remarks>
        public DownloadErrorCode? ErrorCode { get; set; }
    }
}
