/*
 * Describes a job cost type from bJCCT, selected by phase group rather than by company, so the
 * caller must bind @PhaseGroups. SqlQuery turns the single-letter category and the hours flag into
 * numbers the properties can hold.
 */
using PriviNia.Partners.Selrotix.Models.RecordBases;
using System.ComponentModel.DataAnnotations;

namespace PriviNia.Partners.Selrotix.Models
{
    public class CostType : ViewpointRecordBase
    {
        public int PhaseGroup { get; set; }
        public string CostTypeReferenceId { get; set; }
        public string Description { get; set; }
        public string Abbreviation { get; set; }
        public bool? TrackHours { get; set; }
        public int? LinkProgress { get; set; }
        public string Notes { get; set; }
        public JobCostTypeCategory JobCostCategory { get; set; }
        public string UniqueAttchId { get; set; }

        public static string SqlQuery
        {
            get
            {
                // The enum values are interpolated when the string is built, so the SQL uses the
                // current numbers of JobCostTypeCategory. For example, 'M' becomes (int)Material,
                // and any other code or NULL becomes Unknown. TrackHours is 0 only for 'N'; NULL
                // falls to ELSE and comes back as 1, so this query never yields null.
                return $@"SELECT 
ct.PhaseGroup
,ct.CostType CostTypeReferenceId
,ct.Description
,ct.Abbreviation
,CASE ct.TrackHours WHEN 'N' THEN 0 ELSE 1 END TrackHours 
,ct.LinkProgress
,ct.Notes
,CASE ct.JBCostTypeCategory 
WHEN 'L' THEN {((int)JobCostTypeCategory.Labor)}
WHEN 'E' THEN {((int)JobCostTypeCategory.Equipment)}
WHEN 'S' THEN {((int)JobCostTypeCategory.Subcontract)}
WHEN 'B' THEN {((int)JobCostTypeCategory.BidItem)}
WHEN 'O' THEN {((int)JobCostTypeCategory.Other)}
WHEN 'M' THEN {((int)JobCostTypeCategory.Material)}
ELSE {(int)JobCostTypeCategory.Unknown} END JobCostCategory
,CAST(ct.UniqueAttchID as nvarchar(max)) UniqueAttchId
,ct.KeyID KeyId
FROM bJCCT ct
WHERE ct.PhaseGroup IN @PhaseGroups";
            }
        }
    }
}
