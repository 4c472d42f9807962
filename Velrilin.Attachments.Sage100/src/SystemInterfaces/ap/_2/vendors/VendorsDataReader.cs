
/*
 * Reads vendors from actpay and attaches two child lists to each one. Contact rows from vndcnt go
 * under a new contacts property, and certificate rows from vndcrt go under certificates. All three
 * queries share one connection, which the iterator opens when enumeration starts and disposes when
 * it ends or when the enumerator is disposed. Each yielded JObject is keyed by the SQL column
 * aliases, plus the two nested arrays.
 */
using System.Collections.Generic;
using GnetLogger;
using Velrilin.Attachments.Sage100.ConfigModels;
using Velrilin.Attachments.Sage100.Extensions;
using Velrilin.Attachments.JsonUtilities;
using Newtonsoft.Json.Linq;

namespace Velrilin.Attachments.Sage100.SystemInterfaces.ap._2.vendors
{
    public class VendorsDataReader : DataReaderBase
    {
        private readonly Sage100SystemConfig _systemConfig;

        /// <summary>
        /// NOLOCK reads can include uncommitted changes from other transactions. ORDER BY [_idnum]
        /// fixes the order of the vendor rows handed to the join.
        /// </summary>
        private const string VendorSelectSql =
@"SELECT
  [_idnum] [idnum],
  [recnum] [vendor_id],
  [vndnme] [vendor_name],
  [shtnme] [short_name],
  [ownnme] [owner],
  [addrs1] [address_1],
  [addrs2] [address_2],
  [ctynme] [city],
  [state_] [state],
  [zipcde] [zip],
  [fedidn] [federal_id_num],
  [steidn] [state_id_num],
  [resnum] [resale_num],
  [actnum] [account_num],
  [licnum] [license_num],
  [usrdf1] [user_def1],
  [usrdf2] [user_def2],
  [phnnum] [phone_num],
  [pagnum] [pager_num],
  [faxnum] [fax_num],
  [cllphn] [cell_num],
  [homphn] [home_num],
  [e_mail] [email],
  [dscrte] [discount_rate],
  [dscdte] [discount_terms],
  [duedte] [due_terms],
  [lgrdft] [ledger_account],
  [cdedft] [cost_code],
  [typdft] [cost_type],
  [stsdft] [invoice_status],
  [wrndft] [po_warning],
  [begbal] [beginning_balance],
  [endbal] [current_balance],
  [vndtyp] [vendor_type_id],
  [prt199] [1099_type],
  [minsts] [minority_type],
  [taxdst] [tax_district],
  [intrnl] [internal_vendor],
  [cmprte] [work_comp_rate],
  [utxrte] [use_tax_rate],
  [hotlst] [default_hot_list],
  [ordtyp] [purchase_order_type],
  [orddsc] [purchase_order_description],
  [contyp] [subcontract_type],
  [condsc] [subcontract_description],
  [ntetxt] [vendor_notes],
  [imgfle] [image_file],
  [dupchk] [allow_duplicate_invoice__num],
  [rfptyp] [rfp_type],
  [rfpdsc] [rfp_description],
  [sepchk] [separate_check_for_each_invoice],
  [contct] [contact],
  [pomesg] [over_po_message_warning_type],
  [toltyp] [over_po_message_tolerance_type],
  [tolamt] [over_po_message_tolerance_amount],
  [tolprc] [over_po_message_tolerance_%],
  [tolexc] [over_po_amount_not_to_exceed],
  [dirdep] [enable_ach_payment],
  [prente] [ach_account_status],
  [acttyp] [account_type],
  [rtnmbr] [routing_num],
  [bnkact] [bank_account_number],
  [acheml] [ach_email_receipt_to],
  [eftpay] [enable_eft_payment],
  [eftiid] [institution_id_num],
  [eftrtn] [bank_routing_num],
  [eftact] [bank_account_num],
  [eftcde] [transaction_type],
  [efteml] [eft_email_receipt_to],
  [taxcde] [tax_code_override],
  [insdte] [insdte],
  [insusr] [insusr],
  [upddte] [upddte],
  [updusr] [updusr],
  [elc199] [aatrix_electronic_1099_consent],
  [eml199] [recipient_email]
FROM [actpay] WITH (NOLOCK)
     ORDER BY [_idnum]";

        /// <summary>
        /// Contacts are sorted by _idref first, so all rows for one vendor are adjacent, and then
        /// by _idnum within that vendor.
        /// </summary>
        private const string VendorContactSelectSql =
@"SELECT
  [_idnum] [idnum],
  [_idref] [vendor_idnum],
  [recnum] [vendor_id],
  [linnum] [line_num],
  [cntnme] [contact_name],
  [jobttl] [job_title],
  [phnnum] [phone_num],
  [phnext] [extension],
  [e_mail] [email],
  [cllphn] [cell_phone_num],
  [faxnum] [fax_num],
  [othphn] [other_num],
  [othdsc] [other_description],
  [ntetxt] [notes],
  [linref] [line_reference],
  [msolid] [outllook_id],
  [unqcnt] [unique_contact_for_outlook],
  [insdte] [insdte],
  [insusr] [insusr],
  [upddte] [upddte],
  [updusr] [updusr]
FROM [vndcnt] WITH (NOLOCK) 
     ORDER BY [_idref], [_idnum]";

        /// <summary>
        /// Follows the contact query's pattern: vendor_idnum is the certificate row's _idref, and
        /// it is the value the join matches on. The row's own recnum is exposed as vendor_id but is
        /// not used for matching.
        /// </summary>
        private const string VendorCertificateSelectSql =
@"SELECT
  [_idnum] [idnum],
  [_idref] [vendor_idnum],
  [recnum] [vendor_id],
  [linnum] [line_num],
  [dscrpt] [description],
  [dtercv] [received],
  [expdte] [expires],
  [cntwrn] [warning],
  [stppay] [stop_pay],
  [ntetxt] [notes],
  [insdte] [insdte],
  [insusr] [insusr],
  [upddte] [upddte],
  [updusr] [updusr]
FROM [vndcrt] WITH (NOLOCK)
ORDER BY [_idref], [_idnum]";


        public VendorsDataReader(Sage100SystemConfig systemConfig, ILogger logger)
        {
            _systemConfig = systemConfig;
        }

        protected override IEnumerable<JObject> GetSage100Objects()
        {
            using (var conn = _systemConfig.GetOpenConnection())
            {
                var vendors = conn.QueryForJObjectWithCustomFields(VendorSelectSql);

                // Both ChildForJoin entries go to a single JoinChildren call, and each entry has
                // its own property name, query and predicate. A vendor with idnum 12 therefore
                // receives the contact rows whose _idref is 12 under contacts and the certificate
                // rows whose _idref is 12 under certificates. Another child list would need
                // another entry of the same shape.
                var allVendors = vendors.JoinChildren(
                    new ChildForJoin()
                    {
                        ParentPropertyNameToCreate = "contacts",
                        Child = conn.QueryForJObjectWithCustomFields(VendorContactSelectSql),
                        Match = (p, c) =>
                        {
                            return JToken.DeepEquals(p["idnum"], c["vendor_idnum"]);
                        }
                    }, new ChildForJoin()
                    {
                        ParentPropertyNameToCreate = "certificates",
                        Child = conn.QueryForJObjectWithCustomFields(VendorCertificateSelectSql),
                        Match = (p, c) =>
                        {
                            // Certificates match on the same key as contacts, so both predicates
                            // must change together to keep the two lists attached by the same
                            // rule.
                            return JToken.DeepEquals(p["idnum"], c["vendor_idnum"]);
                        }
                    }
                 );
                // The foreach stays inside the using, so the connection remains open while the
                // caller consumes the results.
                foreach (var item in allVendors)
                {
                    yield return item;
                }
            }
        }
    }
}
