/*
 * Reads single lookup values for quote lines through the caller's transaction: a company's
 * material group, a material's sales unit of measure and the highest detail sequence of a quote.
 * Each query runs with Dapper on the transaction's own connection.
 */
using System.Data;
using System.Linq;
using Dapper;
using Polly;

namespace Velrilin.Attachments.Vista.ms.v2._DataAccess
{
    public static class QuotesData
    {
        public static byte? GetMaterialGroup(IDbTransaction tran, int msco)
        {
            const string query = @"select MatlGroup from HQCO with (nolock) where HQCo = @MSCo";

            return tran.Connection.QuerySingleOrDefault<byte?>(query, new { MSCo = msco }, tran);
        }

        public static string GetUm(IDbTransaction tran, string materialId)
        {
            const string query = @"select SalesUM from HQMT (nolock) where Material = @Material";

            return tran.Connection.QuerySingleOrDefault<string>(query, new { Material = materialId }, tran);
        }

        public static int GetLastSeq(IDbTransaction tran, string quote)
        {
            const string query = @"select max(Seq) from MSQD (nolock) where Quote = @Quote";

            // When a quote has no detail rows, max returns null and the result becomes 0, so the
            // next sequence starts at 1.
            return tran.Connection.QuerySingleOrDefault<int?>(query, new { Quote = quote }, tran) ?? 0;
        }
    }
}
