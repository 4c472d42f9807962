/*
 * Reads vendor types from DDCIc, mapping DisplayValue to Name and DatabaseValue to Id.
 */
using PriviNia.Partners.Selrotix.Models.RecordBases;
using static Dapper.SqlMapper;

namespace PriviNia.Partners.Selrotix.Models
{
    public class VendorType: ViewpointRecordBase
    {
        public string Name { get; set; }
        public string Id { get; set; }

        /// <summary>
        /// Passing false drops the ComboType filter and returns rows for every combo type; Seq is
        /// selected but has no matching property.
        /// </summary>
        public static string QueryString(bool includeWhereClause = true) {
            string sql = "SELECT Seq, DisplayValue Name, DatabaseValue Id FROM DDCIc ";
            if (includeWhereClause){
                sql += $" WHERE ComboType ='InsuranceVendorType'";
            }

            return sql;
        }

    }
}
