/*
 * Carries the outcome of an update run: the rows updated and any messages. It also defines an
 * exception raised when the updated row count disagrees with the allowed maximum.
 */
using System;

namespace PriviNia.Core.SqlGenerator
{
    public class UpdateSynchronizerResult 
    {
        public int RowsUpdated { get; }
        public string[] Messages { get; }

        /// <summary>
        /// Because of params, omitting messages yields an empty array.
        /// </summary>
        public UpdateSynchronizerResult(int rowsUpdated, params string[] messages)
        {
            RowsUpdated = rowsUpdated;
            Messages = messages;
        }
    }

    public class UpdateRowsAffectedMismatchException : Exception
    {
        public UpdateRowsAffectedMismatchException(int maxExpected, int actual)
            : base($"There was a mismatch between the number of rows updated " +
                   $"and the maximum number of rows that should be updated. " +
                   $"Max number: {maxExpected}. Actual: {actual}")
        { }
    }
}
