/*
 * Holds one row of bHQCG with its group code, description, notes and attachment id. SqlQuery reads
 * every row with no filter, aliasing each column through nameof. UniqueAttchID is cast to
 * nvarchar(max) so it binds to the string property.
 */
using PriviNia.Partners.Selrotix.Models.RecordBases;
using System.ComponentModel.DataAnnotations;

namespace PriviNia.Partners.Selrotix.Models
{
    public class ComplianceGroup : ViewpointRecordBase
    {
        public string CompGroup { get; set; }
        public string Description { get; set; }
        public string Notes { get; set; }
        public string UniqueAttchId { get; set; }

        public static string SqlQuery
        {
            get
            {
                return $@"SELECT 
        [CompGroup] {nameof(CompGroup)}
      ,[Description] {nameof(Description)}
      ,[Notes] {nameof(Notes)}
      ,CAST(UniqueAttchID as nvarchar(max)) {nameof(UniqueAttchId)}
      ,[KeyID] {nameof(KeyId)}
  FROM [bHQCG]";
            }
        }
    }
}
