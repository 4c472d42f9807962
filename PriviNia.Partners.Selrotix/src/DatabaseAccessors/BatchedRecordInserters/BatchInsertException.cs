/*
 * Defines an exception for failed batch inserts, which can carry a download error code along with
 * the usual message and inner exception.
 */
using PriviNia.Core.Integrations;
using System;

namespace PriviNia.Partners.Selrotix.DatabaseAccessors.BatchedRecordInserters
{
    public class BatchInsertException : Exception
    {
        /// <summary>
        /// Stays null unless the constructor taking a message and a code set it.
        /// </summary>
        public DownloadErrorCode? DownloadErrorCode { get; }

        protected BatchInsertException() { }

        public BatchInsertException(string message) : base(message) { }

        public BatchInsertException(string message, Exception innerException) : base(message, innerException) { }

        public BatchInsertException(string message, DownloadErrorCode downloadErrorCode) : base(message)
        {
            DownloadErrorCode = downloadErrorCode;
        }
    }
}
