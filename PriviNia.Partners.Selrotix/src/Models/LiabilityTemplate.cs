/*
 * Maps bJCTH rows for the companies bound to @Companies into LiabilityTemplate objects, casting
 * UniqueAttchID to nvarchar(max) so it arrives as text.
 */
using PriviNia.Partners.Selrotix.Models.RecordBases;

namespace PriviNia.Partners.Selrotix.Models
{
    public class LiabilityTemplate : ViewpointBaseWithCompany
    {
        public int LiabTemplate { get; set; }
        public string Description { get; set; }
        public int? PhaseGroup { get; set; }
        public string Phase { get; set; }
        public int? CostType { get; set; }
        public string Notes { get; set; }
        public string UniqueAttchId { get; set; }

        /// <summary>
        /// Column aliases here are literals rather than nameof, so renaming a property needs its
        /// alias changed too.
        /// </summary>
        public static string SqlQuery => $@"SELECT 
        [JCCo] Company
      ,[LiabTemplate] LiabTemplate
      ,[Description] Description
      ,[PhaseGroup] PhaseGroup
      ,[Phase] Phase
      ,[CostType] CostType
      ,[Notes] Notes
      ,CAST(UniqueAttchID as nvarchar(max)) UniqueAttchId
      ,[KeyID] KeyId
  FROM [bJCTH] WHERE JCCo IN @Companies";
    }
}
