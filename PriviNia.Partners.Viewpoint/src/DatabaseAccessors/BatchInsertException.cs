/*
 * Exception for failed batch inserts that can carry an optional download error code.
 */
using System;
using PriviNia.Core.Integrations;

namespace PriviNia.Partners.Viewpoint.DatabaseAccessors
{
    public class BatchInsertException : Exception
    {
        /// <summary>
        /// Stays null unless the constructor taking a code is used, so a null value means the
        /// failure carried no code.
        /// </summary>
        public DownloadErrorCode? DownloadErrorCode { get; }

        protected BatchInsertException()
        {
        }

        public BatchInsertException(string message) : base(message)
        {
        }

        public BatchInsertException(string message, Exception innerException) : base(message, innerException)
        {
        }

        public BatchInsertException(string message, DownloadErrorCode downloadErrorCode) : base(message)
        {
            DownloadErrorCode = downloadErrorCode;
        }
    }
}
