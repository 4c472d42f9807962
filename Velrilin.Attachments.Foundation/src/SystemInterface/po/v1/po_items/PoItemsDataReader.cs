/*
 * Reads every row of the PO_sub_item_d purchase-order item table and returns each row as a
 * JObject. GetFoundationDataAsync runs QUERY through the inherited SQLClient, maps the rows to
 * _Models.PoItem and converts each one with JObject.FromObject. The output keys are therefore
 * PoItem's JsonProperty names, and its decimals pass through DecimalConverter.
 */
using GnetLogger;
using Newtonsoft.Json.Linq;
using Velrilin.Attachments.Foundation.Clients;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;

namespace Velrilin.Attachments.Foundation.SystemInterface.po.v1.po_items
{
    public class PoItemsDataReader : FoundationDataReaderBase
    {
        /// <summary>
        /// Selects the same columns, by the same names, as PoItem declares, in PoItem's order
        /// except that row_unique_id comes after row_modified_on here. There is no WHERE clause, so
        /// each call reads the whole table under the NOLOCK hint.
        /// </summary>
        private const string QUERY = @"
            SELECT [company_no],
                [po_sub_no],
                [po_sub_item_line],
                [item_no],
                [description],
                [quantity],
                [purchasing_unit_no],
                [unit_cost],
                [extended_cost],
                [record_status],
                [row_modified_by],
                [row_modified_on],
                [row_unique_id],
                [company_id],
                [po_sub_id],
                [item_id],
                [purchasing_unit_id],
                [detail_description],
                [stocking_unit_no],
                [stocking_quantity],
                [stocking_unit_cost],
                [distribute_to],
                [job_no],
                [warehouse_no],
                [tax_flag],
                [tax_base],
                [tax_amount],
                [amount],
                [gl_expense],
                [phase_no],
                [cost_code_no],
                [cost_class_no],
                [inventory_receipt_flag],
                [clear_flag],
                [clear_date],
                [closed_date],
                [order_completion_date],
                [backorder_qty],
                [backorder_date],
                [cost_class_id],
                [cost_code_id],
                [job_id],
                [phase_id],
                [stocking_unit_id],
                [warehouse_id],
                [equipment_no],
                [eq_wo_no],
                [service_code_no],
                [eq_wo_id],
                [equipment_id],
                [service_code_id],
                [printable_flag],
                [dispatch_no],
                [dispatch_billing],
                [delivery_unit_no],
                [delivery_quantity],
                [delivery_unit_cost],
                [delivery_unit_id],
                [dispatch_id],
                [tax_by_effdate_flag],
                [state_tax_percent],
                [state_taxable_limit],
                [state_tax_amount],
                [local_tax_percent],
                [local_taxable_limit],
                [local_tax_amount],
                [other_tax_percent],
                [other_taxable_limit],
                [other_tax_amount],
                [state_limit_applied],
                [local_limit_applied],
                [other_limit_applied],
                [item_div_level_1],
                [item_div_level_2],
                [item_div_level_3],
                [item_div_level_4],
                [full_gl_expense],
                [record_guid],
                [non_inventory_item]
            FROM [PO_sub_item_d] WITH (NOLOCK) ";

        /// <summary>
        /// Only forwards the client and logger to the base class.
        /// </summary>
        public PoItemsDataReader(IFoundationClient sqlClient, ILogger logger) : base(sqlClient, logger) { }

        public override async Task<System.Collections.Generic.IEnumerable<JObject>> GetFoundationDataAsync(CancellationToken cancellationToken = default)
        {
            // The rows are fetched once, but the conversion is deferred. For example, a table of 3
            // rows gives 3 JObjects, each with one key per PoItem property, built again on every
            // enumeration. Null is passed as the second argument to the client.
            return (await SQLClient.GetDataWithTrimmedStringsAsync<_Models.PoItem>(QUERY, null)).Select(o => JObject.FromObject(o));
        }
    }
}
