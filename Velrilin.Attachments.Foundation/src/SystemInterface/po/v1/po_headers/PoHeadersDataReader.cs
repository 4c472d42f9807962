/*
 * Reads every row of the PO_Sub_H purchase-order header table and returns each row as a JObject.
 * GetFoundationDataAsync runs the fixed QUERY through the SQLClient that FoundationDataReaderBase
 * provides and maps the rows to _Models.PoHeader. It then converts each object with
 * JObject.FromObject, so the JSON shape comes from PoHeader's properties and any Newtonsoft
 * attributes on them.
 */
using GnetLogger;
using Newtonsoft.Json.Linq;
using Velrilin.Attachments.Foundation.Clients;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;

namespace Velrilin.Attachments.Foundation.SystemInterface.po.v1.po_headers
{
    /// <summary>
    /// Differs from PoItemsDataReader only in its query text and model type; both override
    /// GetFoundationDataAsync from FoundationDataReaderBase.
    /// </summary>
    public class PoHeadersDataReader : FoundationDataReaderBase
    {
        /// <summary>
        /// There is no WHERE clause, so each call reads the whole table. The NOLOCK hint lets SQL
        /// Server run the read without taking shared locks. Column casing is kept as written, for
        /// example Company_No beside terms_no.
        /// </summary>
        private const string QUERY = @"
            SELECT [Company_No],
                [PO_Sub_No],
                [Type],
                [Transaction_Date],
                [Amount],
                [Vendor_No],
                [Job_No],
                [Description],
                [Retainage_Percent],
                [GL_Expense],
                [Status],
                [Verify_Distribution_Totals],
                [Printed_Flag],
                [Buyer_No],
                [Delivery_Date],
                [Ship_To_No],
                [terms_no],
                [ship_via_no],
                [FOB],
                [Invoice_Chg_Ord_Against],
                [Closed_Date],
                [Manual_Close],
                [Record_Status],
                [Row_Modified_By],
                [Row_Modified_On],
                [Row_Unique_Id],
                [buyer_id],
                [job_id],
                [ship_to_id],
                [ship_via_id],
                [company_id],
                [vendor_id],
                [po_sub_id],
                [terms_id],
                [lien_waiver_flag],
                [waiver_description],
                [waiver_trade_work],
                [waiver_title],
                [waiver_signature_name],
                [waiver_job_owner],
                [waiver_job_address_1],
                [waiver_job_address_2],
                [waiver_job_city],
                [waiver_job_state],
                [waiver_job_zip_code],
                [waiver_job_county],
                [printable_flag],
                [header_format],
                [body_format],
                [instructions],
                [shipto_address_flag],
                [other_contact],
                [other_address_1],
                [other_address_2],
                [other_city],
                [other_state],
                [other_zip_code],
                [shipto_job],
                [force_final_waiver_flag],
                [calculate_sales_tax_flag],
                [tax_exempt],
                [tax_exempt_cert],
                [tax_no],
                [tax_base],
                [goods_service_amount],
                [tax_amount],
                [old_flag],
                [verify_invoice_amount],
                [verify_distributions],
                [tax_id],
                [format],
                [design_no],
                [design_id],
                [Internal_Batch_Number],
                [ins_certificate],
                [ins_date_expires],
                [allow_po_exceed_invoice_percent],
                [job_change_order_no],
                [job_change_order_seq],
                [job_change_order_id],
                [lien_waiver_format_ap],
                [header_on_first_page],
                [footer_comment],
                [dispatch_no],
                [preview_float_summary],
                [preview_print_title],
                [dispatch_id],
                [tax_type],
                [lien_waiver_format_type],
                [lien_waiver_design_no_ap],
                [wp_design_no],
                [warehouse_or_job_transfer],
                [default_warehouse_no],
                [default_warehouse_id],
                [wp_design_id],
                [fuel_payable_flag],
                [allow_po_exceed_invoice_tax],
                [record_guid],
                [source_field]
            FROM [PO_Sub_H] WITH (NOLOCK) ";

        /// <summary>
        /// Hands the client and logger straight to the base constructor; the class keeps no state
        /// of its own besides the constant query.
        /// </summary>
        public PoHeadersDataReader(IFoundationClient sqlClient, ILogger logger) : base(sqlClient, logger) { }

        public override async Task<System.Collections.Generic.IEnumerable<JObject>> GetFoundationDataAsync(CancellationToken cancellationToken = default)
        {
            // Awaits the query once, then wraps the rows in a deferred Select. Each PoHeader
            // becomes a JObject only when the caller enumerates the result, and enumerating twice
            // converts every row again. Null is passed as the second argument, and the query text
            // has no parameters.
            return (await SQLClient.GetDataWithTrimmedStringsAsync<_Models.PoHeader>(QUERY, null)).Select(o => JObject.FromObject(o));
        }
    }
}
