/*
 * Models units of measure from bHQUM. SqlQuery takes no parameters and returns every row, with no
 * company column, because the class extends ViewpointRecordBase rather than a company-scoped base.
 */
using PriviNia.Partners.Selrotix.Models.RecordBases;
using System;

namespace PriviNia.Partners.Selrotix.Models
{
    public class UnitOfMeasure : ViewpointRecordBase
    {
        /// <summary>
        /// UM
        /// </summary>
        public string UnitOfMeasureAbbrev { get; set; }
        /// <summary>
        /// Description
        /// </summary>
        public string Description { get; set; }
        /// <summary>
        /// Notes
        /// </summary>
        public string Notes { get; set; }
        /// <summary>
        /// ExcludeFromLookup
        /// </summary>
        public bool ExcludeFromLookup { get; set; }
        /// <summary>
        /// UniqueAttchID
        /// </summary>
        public Guid? UniqueAttachId { get; set; }

        /// <summary>
        /// ExcludeFromLookup becomes 0 only for 'N'; 'Y', NULL or any other value become 1, so a
        /// NULL column reads as excluded.
        /// </summary>
        public static string SqlQuery =>
            @"SELECT um.[UM] UnitOfMeasureAbbrev
,um.[Description]
,um.[Notes]
,um.[UniqueAttchID] UniqueAttachId
,um.[KeyID] KeyId
,CASE um.[ExcludeFromLookup] WHEN 'N' THEN 0 ELSE 1 END ExcludeFromLookup
FROM [bHQUM] um";
    }
}
