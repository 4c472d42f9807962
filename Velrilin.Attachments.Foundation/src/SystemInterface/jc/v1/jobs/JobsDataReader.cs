/*
 * Reads the jobs table, the widest of the job-cost readers here, through the Foundation SQL client
 * into Job models and returns each row as a JObject. The constructor only forwards the client and
 * logger to FoundationDataReaderBase, and the query runs through that base's SQLClient member.
 * GetFoundationDataAsync runs one fixed query, receives the rows as Job objects and wraps them in
 * a lazily evaluated projection to JSON. The reader keeps no state between calls, so every call
 * reads the whole table again.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using Autofac;
using GnetLogger;
using PriviNia.Core;
using PriviNia.Core.Plugins.ServiceRunner;
using PriviNia.Core.SystemInterface;
using Microsoft.Extensions.DependencyInjection;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using Velrilin.Attachments.Foundation.Clients;
using Velrilin.Attachments.Foundation.SystemInterface.jc.v1._Models;

namespace Velrilin.Attachments.Foundation.SystemInterface.jc.v1.jobs
{
    /// <summary>
    /// Subclasses FoundationDataReaderBase in the same way as the cost class and cost code readers.
    /// Only the query text and the model type differ, so a change to the shared pattern belongs in
    /// all three.
    /// </summary>
    public class JobsDataReader :
        FoundationDataReaderBase
    {
        /// <summary>
        /// Names every jobs column explicitly instead of using SELECT *. A column added to the
        /// table is not read until it is listed here. A listed column that is renamed or dropped in
        /// the database makes SQL Server reject the query as a whole. The list mixes display
        /// numbers with their id counterparts (customer_no and customer_id, project_manager_no and
        /// project_manager_id), audit columns (row_modified_by, row_modified_on, row_unique_id,
        /// record_guid) and many tax, lien waiver and overtime settings. WITH(NOLOCK) lets this
        /// wide scan run without shared locks, so it neither waits on nor holds up writers but may
        /// see uncommitted rows.
        /// </summary>
        readonly string QUERY = @"
            SELECT
                [company_no],
                [job_no],
                [description],
                [cost_code_method],
                [cost_basis],
                [certified_payroll],
                [job_status],
                [overhead_percent],
                [county_no],
                [tax_pr_no],
                [customer_no],
                [project_manager_no],
                [geo_area_no],
                [project_class_no],
                [original_contract],
                [total_change_orders],
                [income_incurred],
                [tax_ap_no],
                [original_cost],
                [tot_change_order_cost],
                [tot_percent_complete],
                [certified_last_paid_date],
                [retainage_percent],
                [pay_weeks],
                [suta_state],
                [short_desc],
                [job_start_date],
                [tax_ar_no],
                [dept_no],
                [completion_date],
                [certified_start_date],
                [workers_comp_state],
                [non_union],
                [override_union],
                [customer_order_no],
                [customer_job_no],
                [address_1],
                [address_2],
                [attention_of],
                [terms_no],
                [order_number],
                [order_date],
                [customer_contact],
                [job_contact],
                [ship_via_no],
                [prevailing_wage_union],
                [overhead_rate_flag],
                [apply_phases],
                [county_pr_no],
                [city],
                [state],
                [zip_code],
                [job_location],
                [type_of_work],
                [project_no],
                [job_number],
                [federal_no],
                [employment_status],
                [district],
                [est_completion_date],
                [work_days_remaining],
                [contract_type],
                [security_code_no],
                [comments],
                [price_level_no],
                [default_price_level],
                [overhead_rate],
                [man_day_rate],
                [contract],
                [gen_phase],
                [material_entered],
                [apply_shift_differential],
                [record_status],
                [row_modified_by],
                [row_modified_on],
                [row_unique_id],
                [stored_mat_retainage_perc],
                [wc_proration_basis],
                [job_id],
                [company_id],
                [customer_id],
                [customer_order_id],
                [customer_job_id],
                [county_id],
                [county_pr_id],
                [dept_id],
                [federal_id],
                [geo_area_id],
                [project_id],
                [project_class_id],
                [project_manager_id],
                [price_level_id],
                [ship_via_id],
                [security_code_id],
                [terms_id],
                [tax_ap_id],
                [tax_ar_id],
                [tax_pr_id],
                [default_income_cost_code],
                [equipment_service_repair],
                [tm_billing_design_no],
                [default_income_phase_no],
                [tm_override_income_phase_no],
                [tm_override_income_cost_code_no],
                [tm_retainage_percent],
                [tm_tax_no],
                [tm_sales_tax_base_default],
                [tm_tax_labor],
                [tm_tax_material],
                [tm_tax_subcontract],
                [tm_tax_owned_equipment],
                [tm_tax_rented_equipment],
                [tm_tax_burden_misc],
                [tm_tax_overhead],
                [default_income_phase_id],
                [tm_billing_design_id],
                [tm_override_income_cost_code_id],
                [tm_override_income_phase_id],
                [tm_tax_id],
                [waiver_owner],
                [waiver_county],
                [lien_waiver_default],
                [ap_tax_exempt],
                [ap_tax_exempt_cert],
                [inv_usage_markup],
                [federal_project_id],
                [state_project_id],
                [include_job_in_tm],
                [default_tax_type],
                [awarding_authority],
                [lien_waiver_default_ar],
                [lien_waiver_format_ar],
                [lien_waiver_format_ap],
                [description_of_services],
                [lien_waiver_owner_address_1],
                [lien_waiver_owner_address_2],
                [lien_waiver_owner_city],
                [lien_waiver_owner_state],
                [lien_waiver_owner_zip],
                [pre_lien_required],
                [pre_lien_format],
                [pre_lien_trust_fund_vendor],
                [pre_lien_printed],
                [pre_lien_contractor_name],
                [pre_lien_contractor_address_1],
                [pre_lien_contractor_address_2],
                [pre_lien_contractor_city],
                [pre_lien_contractor_state],
                [pre_lien_contractor_zip],
                [pre_lien_con_lender_name],
                [pre_lien_con_lender_address_1],
                [pre_lien_con_lender_address_2],
                [pre_lien_con_lender_city],
                [pre_lien_con_lender_state],
                [pre_lien_con_lender_zip],
                [ovhd_post_to_job],
                [ovhd_rate],
                [ovhd_get_values_from],
                [ovhd_post_to_phase],
                [ovhd_post_to_cost_code],
                [ovhd_post_to_cost_class],
                [type_of_work_pr],
                [davis_bacon_payrate],
                [date_of_letting],
                [zone],
                [project_serial_num],
                [route],
                [section],
                [income_type_no],
                [include_on_minority_compliance],
                [income_type_id],
                [provider],
                [job_country],
                [ship_to_no],
                [verify_budget_vs_posub_dist],
                [ship_to_id],
                [city_project_no],
                [contract_awarded_date],
                [city_contract_no],
                [kc_cert_pr_local_tax_no],
                [lien_waiver_owner_use_flag],
                [city_contract_id],
                [city_project_id],
                [kc_cert_pr_local_tax_id],
                [sd_flag],
                [sd_site],
                [sd_tech],
                [import_batch_no],
                [import_batch_id],
                [prevailing_wage_date],
                [awarding_auth_project_num],
                [tm_usetax_tax_base_default],
                [tm_usetax_labor],
                [tm_usetax_material],
                [tm_usetax_subcontract],
                [tm_usetax_owned_equipment],
                [tm_usetax_rented_equipment],
                [tm_usetax_burden],
                [tm_usetax_overhead],
                [tm_tax_type],
                [qb_labor_account_name],
                [qb_labor_account_n],
                [qb_burden_account_name],
                [qb_burden_account_n],
                [qb_fica_account_name],
                [qb_fica_account_n],
                [qb_unemployment_account_name],
                [qb_unemployment_account_n],
                [qb_wc_account_name],
                [qb_wc_account_n],
                [qb_fringe_account_name],
                [qb_fringe_account_n],
                [qb_401k_account_name],
                [qb_401k_account_n],
                [qb_extra_burden_account_name],
                [qb_extra_burden_account_n],
                [qb_job],
                [pre_lien_contractor_title],
                [lien_waiver_owner_title],
                [pre_lien_con_lender_title],
                [lien_waiver_format_type],
                [lien_waiver_design_no_ap],
                [eq_job_usage_rates_comment],
                [aia_company_name_no],
                [aia_company_name_id],
                [exclude_in_epr_wrk_wage],
                [foreign_flag],
                [tm_ws_design_no],
                [calc_daily_ot_based_on],
                [OT_day_limit],
                [apply_Sat_Sun_OT_rules],
                [tm_ws_design_id],
                [DT_day_limit],
                [Sat_all_OT],
                [Sat_DT_after],
                [Sun_all_DT],
                [awarding_authority_address],
                [awarding_authority_city],
                [awarding_authority_state],
                [awarding_authority_zip],
                [awarding_authority_phone],
                [bid_date],
                [bid_due_date],
                [bid_status_no],
                [bid_closed_date],
                [estimator_no],
                [salesperson_no],
                [original_bid_no],
                [proest_estimate_code],
                [bid_status_id],
                [estimator_id],
                [original_bid_id],
                [salesperson_id],
                [bid_submitted_date],
                [gen_liab_state],
                [gen_liab_class_no],
                [gen_liab_class_id],
                [bid_design_no],
                [bid_design_id],
                [record_guid],
                [mc_job_no],
                [mc_database_name],
                [mc_job_id]
            FROM [jobs] WITH(NOLOCK)";
            
        /// <summary>
        /// Passes the client and logger to the base and initialises nothing else. QUERY is already
        /// set, because C# field initialisers run before the base constructor call.
        /// </summary>
        public JobsDataReader(IFoundationClient sqlClient, ILogger logger) : base(sqlClient, logger)
        {
        }

        /// <summary>
        /// Overrides the base fetch. QUERY has no filter, so every call returns every row in jobs.
        /// For example, a table of 10,000 jobs yields 10,000 JObjects, each carrying every selected
        /// column.
        /// </summary>
        public override async Task<IEnumerable<JObject>> GetFoundationDataAsync(CancellationToken cancellationToken)
        {
            // The second argument is null because QUERY has no parameter placeholders. The generic
            // argument Job is the type each row is read into, so QUERY's column list and Job's
            // properties go together.
            IEnumerable<Job> result = await SQLClient.GetDataWithTrimmedStringsAsync<Job>(QUERY, null);
            
            // This projection is deferred. JObject.FromObject serialises each Job with
            // Newtonsoft's default settings only when the caller enumerates, so enumerating twice
            // converts every job twice. Any error from serialising a Job shows up during
            // enumeration, not inside this method.
            return result.Select(o => JObject.FromObject(o));
        }

    }
}
