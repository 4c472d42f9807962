/*
 * Reads the header fields of invoice-type AR transactions (ARTransType 'I') for one invoice number
 * and AR company, using the connection of the caller's transaction, and drops rows that
 * ARTHParameters equality treats as duplicates.
 */
using Dapper;
using Velrilin.Attachments.Vista.ar.v2._Models;
using Velrilin.Attachments.Vista.FormTooling;
using System.Collections.Generic;
using System.Data;
using System.Linq;

namespace Velrilin.Attachments.Vista.ar.v2.batch_entries
{
    public static class ARShared
    {
        public static IEnumerable<ARTHParameters> GetARTransactions(int? co, string invoice, IDbTransaction transaction)
        {
            // NOLOCK reads without taking shared locks. A null co becomes a comparison with NULL,
            // which matches no rows under standard SQL comparison.
            const string sql = @"
                SELECT
                    Customer,
                    JCCo,
                    Contract,
                    RecType,
                    Description,
                    CustRef,
                    PayTerms
                FROM ARTH with (NOLOCK)
                WHERE Invoice = @Invoice AND ARCo = @ARCo AND ARTransType = 'I'";

            var arguments = new
            {
                Invoice = invoice,
                ARCo = co,
            };
            return transaction.Connection
                .Query<ARTHParameters>(sql, arguments, transaction: transaction)
                .Distinct();
        }
    }
}
