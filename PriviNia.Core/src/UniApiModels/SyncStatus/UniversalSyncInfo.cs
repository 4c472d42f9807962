/*
 * Sync status of a record, with its UTC creation and last-change times and an error message.
 */
using System;

namespace PriviNia.Core.UniApiModels.SyncStatus
{
    public class UniversalSyncInfo
    {
        public UniversalSyncStatus SyncStatus { get; set; }

        public DateTime CreatedDateUtc { get; set; }

        public DateTime LastModifiedDateUtc { get; set; }

        public string ErrorMessage { get; set; }
    }
}
