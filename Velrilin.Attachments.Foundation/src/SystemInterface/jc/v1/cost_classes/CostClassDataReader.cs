/*
 * Reads every row of the cost_classes table through the Foundation SQL client, maps each row to a
 * CostClass model and returns each one as a JObject. The cost code and job readers follow the same
 * pattern.
 */
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using GnetLogger;
using ChangeAndDeletionTooling;
using Newtonsoft.Json.Linq;
using Velrilin.Attachments.Foundation.Clients;
using Velrilin.Attachments.Foundation.SystemInterface.jc.v1.Models;

namespace Velrilin.Attachments.Foundation.SystemInterface.jc.v1.cost_classes
{
    public class CostClassDataReader :
        FoundationDataReaderBase
    {
        /// <summary>
        /// The query has no WHERE clause and no parameter placeholders, so each call pulls the
        /// whole table. WITH(NOLOCK) reads without taking shared locks, so it does not wait on
        /// concurrent writers and can return rows from transactions that are not yet committed.
        /// </summary>
        readonly string QUERY = @"
            SELECT[company_no],
                [cost_class_no],
                [description],
                [short_desc],
                [allocated_overhead_perc],
                [record_status],
                [row_modified_by],
                [row_modified_on],
                [row_unique_id],
                [income_expense],
                [company_id],
                [cost_class_id],
                [Tm_Markup_Category],
                [Tm_Include_In_Tax_Base],
                [include_in_cost_code_budget_set],
                [ap_invoice_gl_expense],
                [use_in_jc_ovhd_calc],
                [tm_force_zero_price],
                [include_in_pct_cmpl_ws],
                [record_guid],
                [validation_type]
            FROM[cost_classes] WITH(NOLOCK)";
            
        public CostClassDataReader(IFoundationClient sqlClient, ILogger logger) : base(sqlClient, logger)
        {
        }

        public override async Task<IEnumerable<JObject>> GetFoundationDataAsync(CancellationToken cancellationToken)
        {
            IEnumerable<CostClass> result = await SQLClient.GetDataWithTrimmedStringsAsync<CostClass>(QUERY, null);
            
            // Select is deferred, so each JObject is built only when the caller enumerates the
            // result. Enumerating twice converts every model twice.
            return result.Select(o => JObject.FromObject(o));
        }

    }
}
