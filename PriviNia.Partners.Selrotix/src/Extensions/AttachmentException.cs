using System;

namespace PriviNia.Partners.Selrotix.Extensions
{
    /// <summary>
    /// Exception that is thrown when an attachment fails to upload.
    /// </summary>
    public class AttachmentException : Exception
    {
        public AttachmentException(string message) : base(message)
        {
        }

        /// <summary>
        /// Keeps the underlying upload failure available as InnerException.
        /// </summary>
        public AttachmentException(string message, Exception innerException) : base(message, innerException)
        {
        }
    }
}
