/*
 * Reads job requisition headers from IM_REQUISITION_HEADER_MC together with their lines from
 * IM_REQUISITION_DETAIL_MC, then joins them in memory so each header token carries its matching
 * lines under "Details". Headers and lines come from two separate queries that share the same
 * company filter and ordering. They are paired on company code, transfer type, transaction
 * reference and requisition sequence, compared as trimmed strings. One path reads every
 * requisition of a configured company; the other narrows both queries by batch code and source
 * warehouse over a connection it opens itself.
 */
using Dapper;
using GnetLogger;
using Newtonsoft.Json.Linq;
using Velrilin.Attachments.Spectrum.ConfigModels;
using System.Collections.Generic;
using System.Data;
using System.Data.SqlClient;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;

namespace Velrilin.Attachments.Spectrum.SystemInterfaces.ic._1.job_requisition
{
    public class JobRequisitionDataReader : SpectrumDataReaderBase
    {
        private const string QUERY_HEADER = @"
            SELECT * 
            FROM IM_REQUISITION_HEADER_MC WITH (NOLOCK) 
            WHERE Company_Code = @CompanyCode /*and*/
            ORDER BY Company_Code, Transfer_Type, Transaction_Reference, Requisition_Sequence";

        /// <summary>
        /// Joins each line to its header so the filtered read can restrict lines by header columns.
        /// The four join columns are the same key that the in-memory match uses.
        /// </summary>
        private const string QUERY_CHILD = @"
            SELECT d.* 
            FROM IM_REQUISITION_DETAIL_MC d WITH (NOLOCK)
            INNER JOIN IM_REQUISITION_HEADER_MC h (nolock) on
                d.Company_Code = h.Company_Code
                and d.Transfer_Type = h.Transfer_Type
                and d.Transaction_Reference = h.Transaction_Reference
                and d.Requisition_Sequence = h.Requisition_Sequence
            WHERE d.Company_Code = @CompanyCode /*and*/ 
            ORDER BY Company_Code, Transfer_Type, Transaction_Reference, Requisition_Sequence";

        public JobRequisitionDataReader(SpectrumSystemConfig systemConfig, ILogger logger) : base(systemConfig, logger)
        {
        }

        protected override IEnumerable<JToken> GetSpectrumObjects(SpectrumCompanyConfig systemConfigSpectrumCompanyConfig, IDbConnection connection)
        {
            var result = QueryToJObjectEnumerable("SELECT * FROM IM_REQUISITION_HEADER_MC WITH (NOLOCK) WHERE Company_Code = @CompanyCode ORDER BY Company_Code, Transfer_Type, Transaction_Reference, Requisition_Sequence",
                new
                {
                    systemConfigSpectrumCompanyConfig.CompanyCode
                },
                connection);
            var childResult = QueryToJObjectEnumerable(@"
SELECT d.* FROM IM_REQUISITION_DETAIL_MC d WITH (NOLOCK)
INNER JOIN IM_REQUISITION_HEADER_MC h (nolock) on
    d.Company_Code = h.Company_Code
    and d.Transfer_Type = h.Transfer_Type
    and d.Transaction_Reference = h.Transaction_Reference
    and d.Requisition_Sequence = h.Requisition_Sequence
WHERE d.Company_Code = @CompanyCode ORDER BY Company_Code, Transfer_Type, Transaction_Reference, Requisition_Sequence",
                new { systemConfigSpectrumCompanyConfig.CompanyCode },
                connection);
            // Matched lines lose their four key columns, since the header already holds them. A
            // key column missing on both sides compares as null equal to null, so the pair still
            // matches. Trimming lets a header reference "R1 " match a line reference "R1".
            return JoinParentAndChildren(
                result,
                new ChildForJoin
                {
                    Child = childResult,
                    ParentPropertyNameToCreate = "Details",
                    ChildPropertiesToRemove = new[] { "Company_Code", "Transfer_Type", "Transaction_Reference", "Requisition_Sequence" },
                    Match = (p, c) => p["Company_Code"]?.ToString().Trim() == c["Company_Code"]?.ToString().Trim()
                              && p["Transfer_Type"]?.ToString().Trim() == c["Transfer_Type"]?.ToString().Trim()
                              && p["Transaction_Reference"]?.ToString().Trim() == c["Transaction_Reference"]?.ToString().Trim()
                              && p["Requisition_Sequence"]?.ToString().Trim() == c["Requisition_Sequence"]?.ToString().Trim()
                });
        }

        /// <summary>
        /// Returns headers for one company, batch and warehouse, each with all of its detail lines.
        /// A header with no detail line is still returned.
        /// </summary>
        public async Task<IEnumerable<JToken>> GetSpectrumObjectsFiltered(string connectionString,
            string companyCode,
            string batchCode,
            string fromWarehouse,
            string itemCode,
            CancellationToken cancellationToken)
        {
            var parameters = new DynamicParameters();
            parameters.Add("@CompanyCode", companyCode);
            parameters.Add("@batchCode", batchCode);
            parameters.Add("@fromWarehouse", fromWarehouse);
            parameters.Add("@itemCode", itemCode);

            using (var connection = new SqlConnection(connectionString))
            {
                await connection.OpenAsync(cancellationToken);

                // The header query filters on unqualified columns, while the line query filters on
                // h. columns, so a line is kept only when its header has the requested batch code
                // and warehouse. Both sides are trimmed, so "WH1 " matches "WH1".
                var result = QueryToJObjectEnumerable(QUERY_HEADER
                        .Replace("/*and*/", $" AND RTRIM(LTRIM(Batch_Code)) = RTRIM(LTRIM(@batchCode)) AND RTRIM(LTRIM(From_Warehouse)) = RTRIM(LTRIM(@fromWarehouse))"),
                    new { companyCode, batchCode, fromWarehouse },
                    connection);

                var childResult = QueryToJObjectEnumerable(QUERY_CHILD
                        .Replace("/*and*/", $" AND RTRIM(LTRIM(h.Batch_Code)) = RTRIM(LTRIM(@batchCode)) AND RTRIM(LTRIM(h.From_Warehouse)) = RTRIM(LTRIM(@fromWarehouse)) ")
                    , new { companyCode, batchCode, fromWarehouse },
                    connection);

                // ToList completes the join while the connection is still open, before the block
                // disposes it.
                return JoinParentAndChildren(result, childResult).ToList();
            }
        }

        /// <summary>
        /// Pairs headers and lines on the same four trimmed key columns as the full read, but
        /// strips only Company_Code from each line. Lines in filtered results therefore keep their
        /// transfer type, reference and sequence.
        /// </summary>
        private IEnumerable<JObject> JoinParentAndChildren(IEnumerable<JObject> mainResult, IEnumerable<JObject> childResult)
        {
            return JoinParentAndChildren(
                mainResult,
                new ChildForJoin
                {
                    Child = childResult,
                    ParentPropertyNameToCreate = "Details",
                    ChildPropertiesToRemove = new[] { "Company_Code" },
                    Match = (p, c) => p["Company_Code"]?.ToString().Trim() == c["Company_Code"]?.ToString().Trim()
                              && p["Transfer_Type"]?.ToString().Trim() == c["Transfer_Type"]?.ToString().Trim()
                              && p["Transaction_Reference"]?.ToString().Trim() == c["Transaction_Reference"]?.ToString().Trim()
                              && p["Requisition_Sequence"]?.ToString().Trim() == c["Requisition_Sequence"]?.ToString().Trim()
                });
        }
    }
}
