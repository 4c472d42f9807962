using Velrilin.Attachments.Sage100.ConfigModels;
using Velrilin.Attachments.Sage100.Extensions;
using System.Collections.Generic;
using System.Linq;
using Newtonsoft.Json.Linq;
using Velrilin.Attachments.JsonUtilities;

namespace Velrilin.Attachments.Sage100.SystemInterfaces.ap._2.invoices
{
    public class InvoicesDataReader : DataReaderBase
    {
        private readonly Sage100SystemConfig _systemConfig;
        public InvoicesDataReader(Sage100SystemConfig systemConfig)
        {
            _systemConfig = systemConfig;
        }

        /// <summary>
        /// Runs as a lazy iterator, so nothing is queried until the caller asks for the first item.
        /// The connection opened here stays open until the caller finishes the enumeration or
        /// disposes it.
        /// </summary>
        protected override IEnumerable<JObject> GetSage100Objects()
        {
            using (var conn = _systemConfig.GetOpenConnection())
            {
                // None of the four queries has a filter, so each one reads its whole table for
                // every invoice in the company.
                var invoices = conn.QueryForJObjectWithCustomFields(InvoiceSelectSql);
                var lineItems = conn.QueryForJObjectWithCustomFields(LineItemSelectSql);
                var secondaryPayees = conn.QueryForJObjectWithCustomFields(SecondaryPayeeSelectSql);
                var payments = conn.QueryForJObjectWithCustomFields(PaymentSelectSql);

                // All three child sets go through the same join that GetSage100Object uses, so
                // both paths give invoices the same shape.
                var withChildren = JoinParentAndChildren(invoices, lineItems, secondaryPayees, payments);

                foreach (var invoice in withChildren)
                {
                    yield return invoice;
                }
            }
        }

        /// <summary>
        /// All three child kinds use one key rule: the invoice's idnum (the aliased _idnum) against
        /// the child's invoice_idnum (the aliased _idref). Renaming either alias in the SQL below
        /// breaks the match for that child kind.
        /// </summary>
        private static IEnumerable<JObject> JoinParentAndChildren(IEnumerable<JObject> invoices,
                                                                  IEnumerable<JObject> lineItems,
                                                                  IEnumerable<JObject> secondaryPayees,
                                                                  IEnumerable<JObject> payments)
        {
            return invoices.JoinChildren(new[] {
                new ChildForJoin()
                {
                    // This is the key on the invoice object that holds its matched line items; the
                    // next two specs do the same for secondary_payees and payments.
                    ParentPropertyNameToCreate = "line_items",
                    Child = lineItems,
                    Match = (p, c) => JToken.DeepEquals(p["idnum"], c["invoice_idnum"])
                },
                new ChildForJoin()
                {
                    ParentPropertyNameToCreate = "secondary_payees",
                    Child = secondaryPayees,
                    Match = (p, c) => JToken.DeepEquals(p["idnum"], c["invoice_idnum"])
                },
                new ChildForJoin()
                {
                    ParentPropertyNameToCreate = "payments",
                    Child = payments,
                    Match = (p, c) => JToken.DeepEquals(p["idnum"], c["invoice_idnum"])
                }
            });
        }

        //reciprocal of GetEntities function for getting a single entity
        public static JObject GetSage100Object(int recnum, System.Data.IDbConnection conn)
        {
            var invoice = conn.QueryForJObjectWithCustomFields(
                   InvoiceSelectSql.Replace("/*where*/", " WHERE recnum = @recnum "),
                       new Dictionary<string, object>() {
                            { "@recnum", recnum }
                       },
                   null,
                   null,
                   null);

            // Children are linked by the invoice's internal _idnum, not by recnum, so the value is
            // read from the first returned row. If no invoice has this recnum, the
            // null-conditional makes idnum null, and the three child queries below still run with
            // a null @idnum.
            var idnum = invoice.FirstOrDefault()?["idnum"].ToString();

            // Filtering on _idref uses the same link the join checks, so every child row returned
            // here already belongs to this invoice and the join only nests them.
            var lineItems = conn.QueryForJObjectWithCustomFields(LineItemSelectSql.Replace("/*where*/", " WHERE _idref = @idnum "),
                       new Dictionary<string, object>() {
                            { "@idnum", idnum}
                       },
                   null,
                   null,
                   null);
            var secondaryPayees = conn.QueryForJObjectWithCustomFields(SecondaryPayeeSelectSql.Replace("/*where*/", " WHERE _idref = @idnum "),
                       new Dictionary<string, object>() {
                            { "@idnum", idnum}
                       },
                   null,
                   null,
                   null);
            var payments = conn.QueryForJObjectWithCustomFields(PaymentSelectSql.Replace("/*where*/", " WHERE _idref = @idnum "),
                       new Dictionary<string, object>() {
                            { "@idnum", idnum}
                       },
                   null,
                   null,
                   null);

            var withChildren = JoinParentAndChildren(invoice, lineItems, secondaryPayees, payments);

         // Only the first joined invoice is returned; the result is null when the join yields
         // none.
         return  withChildren.FirstOrDefault();
        }

        private const string InvoiceSelectSql = @"SELECT
  [_idnum] [idnum],
  [recnum] [invoice_id],
  [invnum] [invoice_num],
  [pchord] [purchase_order_num],
  [ctcnum] [subcontract_num],
  [vndnum] [vendor_id],
  [jobnum] [job_id],
  [phsnum] [phase_id],
  [dscrpt] [description],
  [invdte] [invoice_date],
  [duedte] [due_date],
  [refnum] [reference_num],
  [dscdte] [discount_date],
  [invtyp] [invoice_type_id],
  [status] [status],
  [payee2] [2nd_payee],
  [usrdf1] [user_def1],
  [usrdf2] [user_def2],
  [dscavl] [discount],
  [retain] [retention],
  [setpay] [set_to_pay],
  [amtpad] [paid],
  [dsctkn] [disc_credit],
  [invttl] [invoice_total],
  [adjust] [variance],
  [freigh] [freight],
  [ttlpad] [total_paid],
  [invbal] [balance],
  [invnet] [net_due],
  [actper] [period],
  [entdte] [entered],
  [lgrrec] [link_num],
  [usrnme] [user],
  [btcnum] [batch_num],
  [hotlst] [hot_list],
  [shpnum] [shipping_num],
  [cmpamt] [work_comp],
  [usetax] [use_tax_rate],
  [ntetxt] [notes],
  [vodrec] [edit_void_ref],
  [subttl] [total],
  [hldamt] [holdback],
  [hldbll] [hb_billed],
  [hldrem] [hb_remain],
  [pstamt] [pst],
  [qstamt] [qst],
  [gstamt] [gst],
  [hstamt] [hst],
  [invamt] [invoice_amount],
  [slstax] [gst_hst],
  [postyr] [posting_year],
  [taxcde] [tax_code],
  [rcpamt] [ritc],
  [insdte] [insdte],
  [insusr] [insusr],
  [upddte] [upddte],
  [updusr] [updusr]
FROM [acpinv] WITH (NOLOCK)
/*where*/
     ORDER BY [_idnum]";

        /// <summary>
        /// Sorted by parent id and then by the row's own id, so the rows for one invoice come
        /// grouped together in id order.
        /// </summary>
        private const string LineItemSelectSql = @"SELECT
  [_idnum] [idnum],
  [_idref] [invoice_idnum],
  [recnum] [invoice_id],
  [linnum] [line_num],
  [prtnum] [part_id],
  [prtdsc] [description],
  [alpnum] [alpha_part_num],
  [untdsc] [unit],
  [linqty] [quantity],
  [linprc] [price],
  [extttl] [total],
  [hldamt] [holdback],
  [invamt] [invoice_amount],
  [taxcde] [tax_code],
  [gstamt] [gst_amount],
  [pstamt] [pst_amount],
  [hstamt] [hst_amount],
  [actnum] [account_id],
  [subact] [subaccount_id],
  [invloc] [location],
  [sernum] [part_serial_num],
  [usrdf1] [user_defined],
  [gstsbj] [subject_to_gst],
  [gstovr] [gst_amount_overriden],
  [pstsbj] [subject_to_pst],
  [pstovr] [pst_amount_overriden],
  [hstsbj] [subject_to_hst],
  [hstovr] [hst_amount_overriden],
  [hldovr] [holdback_overriden],
  [linref] [subcontract_line_reference__num],
  [invrec] [related_invoice_record_id],
  [insdte] [insdte],
  [insusr] [insusr],
  [upddte] [upddte],
  [updusr] [updusr]
FROM [apivln] WITH (NOLOCK)
/*where*/
       ORDER BY [_idref], [_idnum]";

        /// <summary>
        /// The secondary-payee rows carry the same _idref link and ordering as the line items.
        /// </summary>
        private const string SecondaryPayeeSelectSql = @"SELECT
  [_idnum] [idnum],
  [_idref] [invoice_idnum],
  [recnum] [invoice_id],
  [linnum] [line_num],
  [paynme] [second_payee],
  [amount] [amount],
  [amtpad] [paid],
  [balnce] [balance],
  [setpay] [to_pay],
  [insdte] [insdte],
  [insusr] [insusr],
  [upddte] [upddte],
  [updusr] [updusr]
FROM [scdpay] WITH (NOLOCK)
/*where*/
       ORDER BY [_idref], [_idnum]";

        /// <summary>
        /// Payment rows from acppmt are linked to invoices through _idref, like the other two child
        /// tables.
        /// </summary>
        private const string PaymentSelectSql = @"SELECT
  [_idnum] [idnum],
  [_idref] [invoice_idnum],
  [recnum] [invoice_id],
  [dscrpt] [description],
  [chknum] [trans_num],
  [chkdte] [date],
  [actper] [period],
  [amount] [amount_paid],
  [dsctkn] [discount_taken],
  [aplcrd] [credit_taken],
  [lgrrec] [ledger_ref_num],
  [achbch] [ach_payment_batch_num],
  [postyr] [posting_year],
  [insdte] [insdte],
  [insusr] [insusr],
  [upddte] [upddte],
  [updusr] [updusr]
FROM [acppmt] WITH (NOLOCK)
/*where*/
      ORDER BY [_idref], [_idnum]";
    }
}
