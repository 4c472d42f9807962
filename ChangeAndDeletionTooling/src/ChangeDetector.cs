/*
 * Declares the contract for classifying input objects as created, updated, unchanged or deleted
 * against stored hashes, accepting chosen results and committing them.
 */
using System;
using System.Collections.Generic;

namespace ChangeAndDeletionTooling
{
    [Obsolete("Use IObjectChangeDetector instead")]
    public interface IChangeDetector : IDisposable
    {
        IEnumerable<ChangeDetectionResult> DetectChanges(System.Collections.IEnumerable inputObjects);
        /// <summary>
        /// Stored identifiers count as deleted unless a fully enumerated DetectChanges (results are
        /// lazy) saw them this run.
        /// </summary>
        IEnumerable<ChangeDetectionResult> InferDeletedObjectsFromChangeDetectedObjects();
        System.Threading.Tasks.Task AcceptChangeDetectionResultsAsync();
    }

    public interface IObjectChangeDetector : IDisposable
    {
        IEnumerable<ChangeDetectionResult> DetectChanges(System.Collections.IEnumerable inputObjects);
        IEnumerable<ChangeDetectionResult> InferDeletedObjectsFromChangeDetectedObjects();
        System.Threading.Tasks.Task MarkChangeDetectedResultAsAcceptedAsync(IEnumerable<ChangeDetectionResult> changeDetectionResults);
        System.Threading.Tasks.Task CommitAsync();
    }

    public enum ChangeDetectionResultType
    {
        Unchanged = 0,
        Created = 1,
        Updated = 2,
        /// <summary>
        /// Deleted results from the SQLite detectors carry a null object and only the identifier.
        /// </summary>
        Deleted = 3
    }
}
