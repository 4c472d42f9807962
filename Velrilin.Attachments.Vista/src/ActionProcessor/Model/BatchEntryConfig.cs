/*
 * Describes one batch entry: its company, month, batch id and sequence, plus table and form names
 * and a cache changes endpoint. ExcludedProperties has no initializer and stays null until set.
 */
using Velrilin.Attachments.Vista.ActionProcessor.BatchOperations;
using System.Collections.Generic;

namespace Velrilin.Attachments.Vista.ActionProcessor.Model
{
    public class BatchEntryConfig
    {
        public int Co { get; set; }

        public BatchMonth Mth { get; set; }

        public int BatchId { get; set; }

        public int BatchSeq { get; set; }

        public string TableName { get; set; }

        public string FormName { get; set; }

        public string CacheChangesEndpoint { get; set; }

        public List<string> ExcludedProperties { get; set; } 
    }
}
