/*
 * Reads the whole accounts table and returns one JSON object per row. GetFoundationDataAsync runs
 * the fixed query through GetDataWithTrimmedStringsAsync into Account models from the gl v1 models
 * namespace, aliased gl_1. It then converts each model with JObject.FromObject, so the keys come
 * from Account's JsonProperty names. It follows the same pattern as the vendor and sales tax
 * readers.
 */
using Newtonsoft.Json.Linq;
using gl_1 = Velrilin.Attachments.Foundation.SystemInterface.gl.v1._Models;
using GnetLogger;
using Velrilin.Attachments.Foundation.Clients;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;

namespace Velrilin.Attachments.Foundation.SystemInterface.gl.v1.accounts
{
    public class AccountDataReader : FoundationDataReaderBase
    {
        /// <summary>
        /// Passes both dependencies unchanged to FoundationDataReaderBase, and the query later runs
        /// through its SQLClient.
        /// </summary>
        public AccountDataReader(IFoundationClient sqlClient, ILogger logger)
            : base(sqlClient, logger)
        {
        }

        /// <summary>
        /// Each selected column has a same-named property in Account, and every Account property is
        /// selected, so adding a field means adding it in both places. The column order differs
        /// from the property order: row_unique_id comes sixteenth here but first in Account. The
        /// JSON keys come from the Account attributes, not from this order.
        /// </summary>
        private const string QUERY = @"
            SELECT [company_no],
                [account_no],
                [description],
                [debit_credit],
                [apply_subdivision],
                [inc_exp_type],
                [overhead_percent],
                [overhead_formula_percent],
                [force_job_costing],
                [jc_income_expense],
                [cash_flag],
                [bonding_class],
                [record_status],
                [row_modified_by],
                [row_modified_on],
                [row_unique_id],
                [ovhd_alloc_income_expense],
                [percent_to_allocate],
                [overhead_weight_factor],
                [account_id],
                [company_id],
                [direct_deposit_format],
                [dir_dep_exp_dsg_report_no],
                [direct_deposit_pr_file],
                [ach_dest_routing_num],
                [ach_dest_name],
                [ach_origin_routing_num],
                [ach_origin_name],
                [ach_origin_reference_code],
                [ach_company_name],
                [ach_company_id],
                [ach_pr_entry_desc],
                [ach_pr_discretionary_data],
                [ach_pr_emp_identifier],
                [ach_pr_emp_name_format],
                [dir_dep_exp_dsg_report_id],
                [condense_on_cash_rec],
                [statement_category_no],
                [bank_account_num],
                [bank_account_type],
                [ach_balanced_file],
                [statement_category_id],
                [include_in_canned_financials],
                [ach_origin_dfi_id],
                [positive_pay_exp_dsg_report_no],
                [positive_pay_export_file],
                [positive_pay_exp_dsg_report_id],
                [ach_use_origin_routing_bal_dfi],
                [ach_use_dest_routing_bal_dfi],
                [ach_origin_type],
                [account_type],
                [gl_history_report_rollup],
                [Batch_No],
                [dir_dep_exp_header],
                [Batch_id],
                [ach_ap_entry_desc],
                [ach_ap_discretionary_data],
                [vnd_dir_pay_exp_header],
                [vnd_dir_pay_export_file],
                [ach_dest_routing_num_eid],
                [ach_origin_routing_num_eid],
                [bank_account_num_eid],
                [ach_origin_dfi_id_eid],
                [dir_dep_exp_header_eid],
                [vnd_dir_pay_exp_header_eid],
                [create_addenda_records],
                [micr_account],
                [integrations_account_name]
            FROM [accounts] WITH (NOLOCK)";

        /// <summary>
        /// With no filter, each call returns every accounts row whatever its record_status, and an
        /// empty result yields an empty sequence.
        /// </summary>
        public async override Task<IEnumerable<JObject>> GetFoundationDataAsync(CancellationToken cancellationToken)
        {
            var results = await this.SQLClient.GetDataWithTrimmedStringsAsync<gl_1.Account>(QUERY.ToString());
            // Select is deferred, so the JObjects are built when the caller enumerates and built
            // again on each new enumeration.
            return results.Select(o => JObject.FromObject(o));
        }
    }
}
