/*
 * Loads the full cost_codes table through the Foundation SQL client into CostCode models and
 * exposes each one as a JObject, so callers get one JSON object per cost code row.
 */
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using GnetLogger;
using ChangeAndDeletionTooling;
using Newtonsoft.Json.Linq;
using Velrilin.Attachments.Foundation.Clients;
using Velrilin.Attachments.Foundation.SystemInterface.jc.v1._Models;

namespace Velrilin.Attachments.Foundation.SystemInterface.jc.v1.cost_codes
{
    public class CostCodesDataReader :
        FoundationDataReaderBase
    {
        /// <summary>
        /// This is a const, unlike the readonly instance field in the other two readers, so the
        /// text is fixed at compile time. Several references appear both as a number and as an id
        /// column, such as cost_class_no and cost_class_id or dept_no and dept_id, and both forms
        /// are selected. A column left out of this list is not read by this query. NOLOCK means the
        /// read does not block on writers and can include uncommitted rows.
        /// </summary>
        private const string QUERY = @"
            SELECT [company_no],
                [cost_code_no],
                [description],
                [unit_of_measure],
                [production_method],
                [cost_basis],
                [compute_variance],
                [archive],
                [cost_class_no],
                [certified_payroll],
                [ignore_home_job],
                [wc_class_no],
                [gl_expense],
                [default_phase_no],
                [record_status],
                [row_modified_by],
                [row_modified_on],
                [row_unique_id],
                [cost_code_group_no],
                [company_id],
                [cost_class_id],
                [cost_code_group_id],
                [cost_code_id],
                [default_phase_id],
                [wc_class_id],
                [equipment_service_repair],
                [dept_no],
                [ap_invoice_gl_expense],
                [use_in_jc_ovhd_calc],
                [ovhd_rate],
                [dept_id],
                [gen_liab_class_no],
                [gen_liab_class_id],
                [record_guid],
                [earn_type_no],
                [earn_type_id]
            FROM [cost_codes] WITH (NOLOCK) ";

        public CostCodesDataReader(IFoundationClient sqlClient, ILogger logger) 
            : base(sqlClient, logger)
        {
        }

        public override async Task<IEnumerable<JObject>> GetFoundationDataAsync(CancellationToken cancellationToken)
        {            
            // The second argument is null because the query has no parameter placeholders.
            IEnumerable<CostCode> result = await SQLClient
                .GetDataWithTrimmedStringsAsync<CostCode>(QUERY, null);
            
            // JObject.FromObject uses Newtonsoft's default serializer, so property names and
            // values follow the CostCode model. The conversion is lazy and runs when the result is
            // enumerated.
            return result.Select(o => JObject.FromObject(o));
        }

    }
}
