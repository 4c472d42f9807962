namespace PriviNia.Core.RecordProcessor
{
    /// <summary>
    /// CompareAllFields is 0, so an unset strategy means field-by-field comparison.
    /// </summary>
    public enum RecordProcessorUpdateStrategy
    {
        /// <summary>
        /// The default behavior of the record processor to compare all fields of the record against the
        /// existing record in the target database and perform an update accordingly to produce any necessary 
        /// changes in the target.
        /// 
        /// This strategy would be used for incremental syncs where changes are occurring often.
        /// </summary>
        CompareAllFields = 0,

        /// <summary>
        /// Eliminate extra time spent querying the target database and instead bulk insert the results into
        /// a staging area, then upsert the results all into the target database.
        /// 
        /// This strategy would be used in situations when we've detected that there have been sufficient changes to require
        /// a full wipe/sync to be performed IF there is a significant amount of data to push.
        /// </summary>
        MassUpdate = 1
    }
}
