/*
 * Reads accounts payable invoices from the Sage 100 tables acpinv and apivln through Dapper and
 * turns each invoice into a JSON token for the cache base class. GetSage100Objects opens one
 * connection and runs the invoice query built by GetSqlString and then the line item query. It
 * attaches to every invoice the line items whose _idref equals its _idnum before yielding it.
 * Idnum, set only by the second constructor, decides whether one invoice or all of them are read.
 * The connection stays open for as long as the caller keeps enumerating.
 */
using Dapper;
using GnetLogger;
using PriviNia.Core;
using Newtonsoft.Json.Linq;
using Velrilin.Attachments.Sage100.CacheWriters.Models;
using Velrilin.Attachments.Sage100.CacheWriters.Models.AP;
using Velrilin.Attachments.Sage100.ConfigModels;
using Velrilin.Attachments.Sage100.Extensions;
using System.Collections.Generic;
using System.Linq;

namespace Velrilin.Attachments.Sage100.CacheWriters.DataReaders.AP
{
    /// <summary>
    /// Overrides only the endpoint, the unique property list and the object source of
    /// Sage100DataReaderBase.
    /// </summary>
    public class ApInvoiceDataReader : Sage100DataReaderBase
    {
        /// <summary>
        /// Kept here as well as passed to the base so GetSage100Objects can open its own connection
        /// with the GetOpenConnection extension.
        /// </summary>
        private readonly Sage100SystemConfig _systemConfig;

        /// <summary>
        /// Leaves Idnum unset, so GetSqlString receives null and the reader returns every invoice
        /// ordered by _idnum.
        /// </summary>
        public ApInvoiceDataReader(Sage100CacheWriterConfig config, Sage100SystemConfig systemConfig, IOrganizationContext organizationContext, ILogger logger)
            : base(config, systemConfig, organizationContext, logger)
        {
            _systemConfig = systemConfig;
        }

        public ApInvoiceDataReader(Sage100CacheWriterConfig config, Sage100SystemConfig systemConfig, IOrganizationContext organizationContext, ILogger logger, string idnum)
            : base(config, systemConfig, organizationContext, logger)
        {
            _systemConfig = systemConfig;
            Idnum = idnum;
        }

        #region properties

        /// <summary>
        /// Relative path the base class receives as the cache location for invoice tokens.
        /// </summary>
        public override string DataObjectCacheEndpoint => "Sage100/ap/1/apinvoices";
        /// <summary>
        /// _idnum is the only key named here; the invoice query selects that column under its own
        /// name, so each serialized invoice carries it.
        /// </summary>
        protected override IEnumerable<string> UniqueProperties => new List<string> { "_idnum" };

        #endregion

        /// <summary>
        /// Written as an iterator, so no query runs until the caller starts enumerating, and the
        /// using block closes the connection only when enumeration finishes or the enumerator is
        /// disposed.
        /// </summary>
        protected override IEnumerable<JToken> GetSage100Objects()
        {
            using (var conn = _systemConfig.GetOpenConnection())
            {
                // Both queries share the same anonymous parameter object; when Idnum is null,
                // @idnum is bound but the null-branch SQL does not reference it.
                var apInvoices = conn.Query<ApInvoice>(GetSqlString(Idnum), new { idnum = Idnum });

                // The line item SQL has no WHERE clause, so this reads every apivln row whatever
                // Idnum holds; matching lines to invoices happens in memory below.
                var apInvoiceLineItems = conn.Query<ApInvoiceLineItem>(ApInvoiceLineItemSqlString, new { idnum = Idnum });

                // Dapper buffers query results by default, so both result sets are already in
                // memory here and iterating them again does not go back to the database.
                foreach (var apInvoice in apInvoices)
                {
                    // Where is lazy: the filter runs when JToken.FromObject serializes the invoice
                    // on the next line, once per invoice, so N invoices and M line items cost N×M
                    // comparisons. An invoice whose _idnum is X gets exactly the lines whose
                    // _idref is X, and an invoice with no matching lines gets an empty sequence.
                    apInvoice.ApInvoiceLineItems = apInvoiceLineItems.Where(x => x._idref.Equals(apInvoice._idnum));
                                                  
                    // Serialization happens before the loop moves on, so each token already holds
                    // its own line items when it is yielded.
                    yield return JToken.FromObject(apInvoice);
                }
            }

        }

        #region sql scripts 

        /// <summary>
        /// Appends exactly one suffix, either ORDER BY for the full list or a single-row filter, so
        /// a filtered read has no ordering. Only null selects the full list; any other value,
        /// including an empty string, selects the filter.
        /// </summary>
        public static string GetSqlString(string idnum = null) => idnum == null ? $@"{ApInvoiceSqlString}
                        order by _idnum" : $@"{ApInvoiceSqlString}
                       WHERE _idnum = @idnum";
        
        /// <summary>
        /// Each alias must match an ApInvoice property name because Dapper maps result columns to
        /// properties by name; a renamed alias leaves that property at its default. WITH (NOLOCK)
        /// reads without shared locks, so rows from uncommitted transactions can appear.
        /// </summary>
        public static readonly string ApInvoiceSqlString = @"SELECT [_idnum] [_idnum],
                                                              [recnum] [RecordId],
                                                              [invnum] [InvoiceId],
                                                              [pchord] [OrderId],
                                                              [ctcnum] [SubcontractId],
                                                              [vndnum] [Vendor],
                                                              [jobnum] [Job],
                                                              [phsnum] [Phase],
                                                              [dscrpt] [Description],
                                                              [invdte] [Invoice_Date],
                                                              [duedte] [Due_Date],
                                                              [refnum] [ReferenceId],
                                                              [dscdte] [Discount_Date],
                                                              [invtyp] [Type],
                                                              [status] [Status],
                                                              [payee2] [Second_Payee],
                                                              [usrdf1] [User_Def1],
                                                              [usrdf2] [User_Def2],
                                                              [dscavl] [Discount],
                                                              [retain] [Retention],
                                                              [setpay] [Set_to_Pay],
                                                              [amtpad] [Paid],
                                                              [dsctkn] [Disc_Credit],
                                                              [invttl] [Invoice_Total],
                                                              [adjust] [Variance],
                                                              [freigh] [Freight],
                                                              [ttlpad] [Total_Paid],
                                                              [invbal] [Balance],
                                                              [invnet] [Net_Due],
                                                              [actper] [Period],
                                                              [entdte] [Entered],
                                                              [lgrrec] [LinkId],
                                                              [usrnme] [User],
                                                              [btcnum] [BatchId],
                                                              [hotlst] [Hot_List],
                                                              [shpnum] [ShippingId],
                                                              [cmpamt] [Work_Comp],
                                                              [usetax] [Use_Tax_Rate],
                                                              [ntetxt] [Notes],
                                                              [vodrec] [Edit_Void_Ref],
                                                              [subttl] [Total],
                                                              [hldamt] [Holdback],
                                                              [hldbll] [HB_Billed],
                                                              [hldrem] [HB_Remain],
                                                              [pstamt] [PST],
                                                              [qstamt] [QST],
                                                              [gstamt] [GST],
                                                              [hstamt] [HST],
                                                              [invamt] [Invoice_Amount],
                                                              [slstax] [GST_HST],
                                                              [postyr] [Posting_Year],
                                                              [taxcde] [Tax_Code],
                                                              [rcpamt] [RITC],
                                                              [insdte] [insdte],
                                                              [insusr] [insusr],
                                                              [upddte] [upddte],
                                                              [updusr] [updusr]
                                                         FROM [acpinv] WITH (NOLOCK) ";

        /// <summary>
        /// The same aliasing rule applies to ApInvoiceLineItem; _idref must stay selected because
        /// GetSage100Objects uses it to link each line to its invoice.
        /// </summary>
        public static readonly string ApInvoiceLineItemSqlString = @"SELECT [_idnum] [_idnum],
                                                              [_idref] [_idref],
                                                              [recnum] [RecordId],
                                                              [linnum] [LineId],
                                                              [prtnum] [PartId],
                                                              [prtdsc] [Description],
                                                              [alpnum] [Alpha_PartId],
                                                              [untdsc] [Unit],
                                                              [linqty] [Quantity],
                                                              [linprc] [Price],
                                                              [extttl] [Total],
                                                              [hldamt] [Holdback],
                                                              [invamt] [Invoice_Amount],
                                                              [taxcde] [Tax_Code],
                                                              [gstamt] [GST_Amount],
                                                              [pstamt] [PST_Amount],
                                                              [hstamt] [HST_Amount],
                                                              [actnum] [Account],
                                                              [subact] [Subaccount],
                                                              [invloc] [Location],
                                                              [sernum] [Part_SerialId],
                                                              [usrdf1] [User_Defined],
                                                              [gstsbj] [Subject_to_GST],
                                                              [gstovr] [GST_Amount_Overriden],
                                                              [pstsbj] [Subject_to_PST],
                                                              [pstovr] [PST_Amount_Overriden],
                                                              [hstsbj] [Subject_to_HST],
                                                              [hstovr] [HST_Amount_Overriden],
                                                              [hldovr] [Holdback_Overriden],
                                                              [linref] [Subcontract_Line_Reference_Id],
                                                              [invrec] [Related_Invoice_RecordId],
                                                              [insdte] [insdte],
                                                              [insusr] [insusr],
                                                              [upddte] [upddte],
                                                              [updusr] [updusr]
                                                         FROM [apivln] WITH (NOLOCK) ";
        #endregion

    }
}
