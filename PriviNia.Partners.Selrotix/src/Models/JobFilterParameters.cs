namespace PriviNia.Partners.Selrotix.Models
{
    /// <summary>
    /// Model used to find bJCJMPDates or bJCJMTDates
    /// </summary>
    public class SyncedJobModel
    {
        /// <summary>
        /// KeyID of JCJM (oe bPMSL) record
        /// </summary>
        public long KeyId { get; set; }
        /// <summary>
        /// bJCJMPDates/bJCJMTDates Added to bJCJM via the Job Sync Report 
        /// </summary>
        public bool JobCostTransactionsSyncEnabled { get; set; }
        /// <summary>
        /// The date at which <see cref="JobCostTransactionsSyncEnabled"/> was added via the Job Sync Report
        /// </summary>
        public System.DateTime? JobCostTransactionsSyncEnabledDate { get; set; }
    }

    /// <summary>
    /// Model used to filter Job/PhaseGroup phase lookup.
    /// </summary>
    public class JobFilterParameters
    {
        #region bJCJM Columns
        /// <summary>
        /// bJCJM.bJCCo
        /// </summary>
        public int JCCo { get; set; }
        /// <summary>
        /// bJCJM.Job
        /// </summary>
        public string Job { get; set; }
        /// <summary>
        /// bJCJM.Contract
        /// </summary>
        public string Contract { get; set; }
        /// <summary>
        /// bJCJM.KeyID
        /// </summary>
        public long KeyId { get; set; }
        #endregion

        /// <summary>
        /// bJCJM.JobCostTransactionsSyncEnabled
        /// </summary>
        public bool JobCostTransactionsSyncEnabled { get; set; }
        /// <summary>
        /// bJCJM.JobCostTransactionsSyncEnabledDate
        /// </summary>
        public System.DateTime? JobCostTransactionsSyncEnabledDate { get; set; }

        /// <summary>
        /// Converts <see cref="JobCostTransactionsSyncEnabledDate"/> from UTC to Local.
        /// </summary>
        /// <returns></returns>
        public System.DateTime? GetJobFilterDateLocalTime()
        {
            // Only a date with a value is converted; null passes through unchanged. ToLocalTime
            // treats an Unspecified kind as UTC, so a raw database value is shifted by the
            // machine's offset.
            return JobCostTransactionsSyncEnabledDate.HasValue ?
                JobCostTransactionsSyncEnabledDate.Value.ToLocalTime() :
                JobCostTransactionsSyncEnabledDate;
        }
    }
}
