/*
 * Reads inventory transaction rows from the IM_ITEM_TRANSACTION_MC table as JSON tokens. It reads
 * either every row for a configured company over the base reader's connection, or the rows for one
 * company and transaction reference over a connection it opens from a given connection string.
 * Both queries use NOLOCK, so they can return rows that are not yet committed.
 */
using Dapper;
using GnetLogger;
using PriviNia.Core.ApiSystemModels;
using Newtonsoft.Json.Linq;
using Velrilin.Attachments.Spectrum.Api;
using Velrilin.Attachments.Spectrum.ConfigModels;
using System;
using System.Collections.Generic;
using System.Data;
using System.Data.SqlClient;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;

namespace Velrilin.Attachments.Spectrum.SystemInterfaces.ic._1.inv_transactions
{
    public class InventoryTransactionsDataReader : SpectrumDataReaderBase, IInventoryTransactionsDataReader
    {
        public InventoryTransactionsDataReader(SpectrumSystemConfig systemConfig, ILogger logger) : base(systemConfig, logger)
        {
        }

        /// <summary>
        /// Returns the rows for the company code in the passed config, using the caller's
        /// connection, which this method neither opens nor closes.
        /// </summary>
        protected override IEnumerable<JToken> GetSpectrumObjects(SpectrumCompanyConfig systemConfigSpectrumCompanyConfig, IDbConnection connection)
        {
            return QueryToJObjectEnumerable("SELECT * FROM IM_ITEM_TRANSACTION_MC WITH (NOLOCK) WHERE Company_Code = @CompanyCode", new
            {
                systemConfigSpectrumCompanyConfig.CompanyCode
            }, connection);
        }

        public async Task<IEnumerable<JToken>> GetSpectrumObjects(string connectionString,
            string companyCode,
            string transactionReference,
            CancellationToken cancellationToken)
        {
            var parameters = new DynamicParameters();
            parameters.Add("@CompanyCode", companyCode);
            parameters.Add("@TransactionReference", transactionReference);

            // This method owns the connection and disposes it when the block ends, so all rows
            // have to be read before leaving the block.
            using (var connection = new SqlConnection(connectionString))
            {
                await connection.OpenAsync(cancellationToken);

                // Both sides are trimmed, so a stored reference " TR100 " matches a passed
                // "TR100". ToList reads every row while the connection is still open.
                var result = QueryToJObjectEnumerable(
                    @"SELECT * FROM IM_ITEM_TRANSACTION_MC WITH (NOLOCK) 
                    WHERE 
                        Company_Code = @CompanyCode AND
                        LTRIM(RTRIM(Transaction_Reference)) = LTRIM(RTRIM(@TransactionReference))",
                    new { companyCode, transactionReference },
                    connection)
                    .ToList();

                return result;
            }
        }
    }
}
