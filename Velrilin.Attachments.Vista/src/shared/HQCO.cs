using Dapper;
using System;
using System.Data;

namespace Velrilin.Attachments.Vista.Shared
{
    public static class HQCO
    {
        public static bool GroupBelongsToCompany(IDbTransaction tran, int comp, int tarGroup, string groupColName)
        {
            // The column name is bracket-quoted with any "]" doubled, because it is concatenated
            // into the SQL; the company number is passed as a parameter.
            string sql = "select [" + groupColName.Replace("]", "]]") + "] from HQCO (nolock) where HQCo = @HQCo";

            foreach (var group in tran.Connection.Query<int>(
                sql,
                new { HQCo = comp },
                tran))
            {
                // The method returns true as soon as any returned row's group equals tarGroup, and
                // false when there are no rows or none match.
                if (group == tarGroup)
                    return true;
            }

            return false;
        }
    }
}
