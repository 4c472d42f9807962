/*
 * Reads the whole vendors table for the vendors data object that ApCacheWriter registers.
 * GetFoundationDataAsync runs the fixed query through GetDataWithTrimmedStringsAsync, receives
 * Vendor models, and turns each one into a JObject. The returned sequence holds one JSON object
 * per vendor row.
 */
using Newtonsoft.Json.Linq;
using ryAP_v1 = Velrilin.Attachments.Foundation.SystemInterface.ap.v1.Models;
using GnetLogger;
using Velrilin.Attachments.Foundation.Clients;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;

namespace Velrilin.Attachments.Foundation.SystemInterface.ap.v1.vendors
{
    public class VendorDataReader : FoundationDataReaderBase
    {
        /// <summary>
        /// Both dependencies go unchanged to FoundationDataReaderBase, and the query later runs
        /// through its SQLClient.
        /// </summary>
        public VendorDataReader(IFoundationClient sqlClient, ILogger logger) : base(sqlClient, logger) { }

        /// <summary>
        /// Selects a fixed column list rather than *. It covers the keys (company_no, vendor_no and
        /// their _id forms), contact and address fields, a separate 1099 name and address block,
        /// five numbered certificate and expiry pairs, lien waiver defaults, and the row audit
        /// fields. Square brackets quote each name as an identifier. A column added to the vendors
        /// table is not read until it is listed here.
        /// </summary>
        private const string QUERY = @"
            SELECT
                [company_no],
                [vendor_no],
                [name],
                [sort_name],
                [address_1],
                [address_2],
                [city],
                [state],
                [zip_code],
                [country],
                [phone_no],
                [fax_no],
                [email_address],
                [contact],
                [credit_limit],
                [vendor_since],
                [minority],
                [ship_to_no],
                [terms_no],
                [print_1099],
                [federal_id],
                [hold_payment],
                [default_gl_account],
                [phase_no],
                [cost_code_no],
                [cost_class_no],
                [tax_no],
                [require_po],
                [retainage_percent],
                [pay_class_no],
                [ins_certificate],
                [ins_date_expires],
                [wc_certificate],
                [wc_date_expires],
                [check_description],
                [record_status],
                [row_modified_by],
                [row_modified_on],
                [row_unique_id],
                [check_desc_print_method],
                [misc_flag],
                [reporting_class_no],
                [fax_id],
                [phone_id],
                [company_id],
                [vendor_id],
                [cost_code_id],
                [cost_class_id],
                [phase_id],
                [pay_class_id],
                [ship_to_id],
                [tax_id],
                [terms_id],
                [reporting_class_id],
                [lien_waiver_default],
                [waiver_description],
                [waiver_trade_work],
                [waiver_title],
                [waiver_signature_name],
                [vendor_name_1099],
                [postal_code_flag],
                [foreign_postal_code],
                [provider],
                [name_control_1099],
                [federal_id_type],
                [vendor_name_1099_2],
                [name_2],
                [certificate_1],
                [certificate_date_expires_1],
                [certificate_2],
                [certificate_date_expires_2],
                [certificate_3],
                [certificate_date_expires_3],
                [certificate_4],
                [certificate_date_expires_4],
                [certificate_5],
                [certificate_date_expires_5],
                [address_1_1099],
                [address_2_1099],
                [city_1099],
                [state_1099],
                [country_1099],
                [zip_code_1099],
                [postal_code_flag_1099],
                [foreign_postal_code_1099],
                [use_1099_address],
                [default_tax_type],
                [direct_payment],
                [federal_id_eid],
                [default_fuel_po],
                [extension_num],
                [recipient_last_name],
                [recipient_first_name],
                [recipient_middle_name],
                [recipient_name_suffix],
                [print_invoice_desc],
                [default_payment_type],
                [record_guid]
            FROM [vendors] WITH (NOLOCK)";

        /// <summary>
        /// Overrides the base reader hook; with no filter in the query, each call returns every
        /// vendors row instead of only changed ones.
        /// </summary>
        public async override Task<IEnumerable<JObject>> GetFoundationDataAsync(CancellationToken cancellationToken)
        {
            // GetDataWithTrimmedStringsAsync is given the query text and the Vendor model type,
            // and the awaited result holds the mapped rows.
            var results = await this.SQLClient.GetDataWithTrimmedStringsAsync<ryAP_v1.Vendor>(QUERY.ToString());
            // JObject.FromObject serializes each Vendor with the default Newtonsoft serializer, so
            // key names follow the model's JSON attributes. Select defers this work until
            // enumeration, and an empty result gives an empty sequence, not null.
            return results.Select(o => JObject.FromObject(o));
        }
    }
}
