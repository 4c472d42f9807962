/*
 * Reads Sage 100 purchase orders with their line items and emits each order as a JSON token for
 * the cache writer base class. GetSqlString builds a two-statement batch, filtered to one order
 * when Idnum is set. GetSage100Objects runs that batch with Dapper's QueryMultiple, reading orders
 * first and then lines. It attaches to each order the lines whose Idref equals its Idnum before
 * yielding it. The connection is held only while the returned sequence is being enumerated.
 */
using Dapper;
using GnetLogger;
using Velrilin.Attachments.Sage100.CacheWriters.Models.PM;
using Velrilin.Attachments.Sage100.ConfigModels;
using PriviNia.Core;
using Newtonsoft.Json.Linq;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using Velrilin.Attachments.Sage100.Extensions;

namespace Velrilin.Attachments.Sage100.CacheWriters.DataReaders.PM
{
    public class PurchaseOrderDataReader : Sage100DataReaderBase
    {
        /// <summary>
        /// Held so GetSage100Objects can open a connection through GetOpenConnection when
        /// enumeration starts.
        /// </summary>
        private readonly Sage100SystemConfig _systemConfig;
        /// <summary>
        /// Does not set Idnum; while it is null or blank, every purchase order and all of its lines
        /// are read.
        /// </summary>
        public PurchaseOrderDataReader(Sage100CacheWriterConfig config, Sage100SystemConfig systemConfig, IOrganizationContext organizationContext, ILogger logger) : base(config, systemConfig, organizationContext, logger)
        {
            _systemConfig = systemConfig;
        }

        /// <summary>
        /// Stores idnum in Idnum so GetSqlString limits both the order header and its line items to
        /// that one id.
        /// </summary>
        public PurchaseOrderDataReader(Sage100CacheWriterConfig config, Sage100SystemConfig systemConfig, IOrganizationContext organizationContext, ILogger logger, string idnum) : base(config, systemConfig, organizationContext, logger)
        {
            _systemConfig = systemConfig;
            Idnum = idnum;
        }
        public override string DataObjectCacheEndpoint => "sage100/pm/1/purchaseorder";
        /// <summary>
        /// The key property here is "idnum", without the leading underscore used by the change
        /// order reader; a new array is returned on each access.
        /// </summary>
        protected override IEnumerable<string> UniqueProperties => new[] { "idnum" };

        /// <summary>
        /// As an iterator, the query runs on the first MoveNext. The using blocks close the reader
        /// and connection when enumeration ends or the enumerator is disposed.
        /// </summary>
        protected override IEnumerable<JToken> GetSage100Objects()
        {
            using (var conn = _systemConfig.GetOpenConnection())
            {
                using (var multi = conn.QueryMultiple(GetSqlString(Idnum), new { idnum = Idnum }))
                {
                    // Reads must follow the statement order of GetSqlString: orders first, line
                    // items second. Dapper buffers each set by default, so purchaseOrderItems can
                    // be filtered again for every order.
                    var purchaseOrders = multi.Read<PurchaseOrder>();
                    var purchaseOrderItems = multi.Read<PurchaseOrderLineItem>();

                    foreach (var purchaseOrder in purchaseOrders)
                    {
                        // Scans all line items for each order and keeps only those whose Idref
                        // equals the order's Idnum; an order with no matches gets an empty array.
                        purchaseOrder.PurchaseOrderLineItems = purchaseOrderItems.Where(x => x.Idref.Equals(purchaseOrder.Idnum)).ToArray();
                        yield return JToken.FromObject(purchaseOrder);
                    }
                }
            }
        }

        public static string GetSqlString(string idnum = "")
        {
            if (!string.IsNullOrWhiteSpace(idnum))
            {
                return $@"{SqlString}
                    WHERE _idnum = @idnum;
                    {LineItemSqlString}
                    WHERE _idref = @idnum;";
            }
            else
            {
                return $@"{SqlString};
                    {LineItemSqlString};";
            }
        }

        /// <summary>
        /// Columns of pchord aliased to PurchaseOrder property names for Dapper's mapping. The
        /// trailing space and the absence of a WHERE let GetSqlString append a filter or a
        /// semicolon. NOLOCK can return uncommitted rows.
        /// </summary>
        public static string SqlString => @"SELECT [_idnum] [Idnum],
                                            [recnum] [RecordId],
                                            [ordnum] [OrderId],
                                            [orddte] [Order_Date],
                                            [vndnum] [Vendor],
                                            [attion] [Attention],
                                            [odrdby] [Ordered_By],
                                            [jobnum] [Job],
                                            [phsnum] [Phase],
                                            [eqpmnt] [Equipment],
                                            [dscrpt] [Description],
                                            [docnum] [Document_Id],
                                            [docsrc] [Source],
                                            [taxdst] [Tax_District],
                                            [appdte] [Approved],
                                            [schdte] [Scheduled],
                                            [deldte] [DeliveryDate],
                                            [delvia] [Via],
                                            [ordtrm] [Terms],
                                            [ordtyp] [Type],
                                            [status] [Status],
                                            [addrs1] [Address_1],
                                            [addrs2] [Address_2],
                                            [ctynme] [City],
                                            [state_] [State],
                                            [zipcde] [Zip],
                                            [usrdf1] [User_Def1],
                                            [usrdf2] [User_Def2],
                                            [rcvdte] [Received],
                                            [currnt] [Current],
                                            [cancel] [Canceled],
                                            [subttl] [Subtotal],
                                            [slstax] [Sales_Tax],
                                            [pchttl] [Pchttl],
                                            [pchbal] [Balance],
                                            [entdte] [Entered],
                                            [usrnme] [Usrnme],
                                            [hotlst] [Hot_List],
                                            [lckedt] [Lock_Edit],
                                            [ntetxt] [Notes],
                                            [tsknum] [Task],
                                            [issdat] [Issued_Date],
                                            [issbch] [Issued_BatchId],
                                            [gstamt] [Gst],
                                            [pstamt] [Pst],
                                            [hstamt] [Hst],
                                            [expcst] [Expected_Cost],
                                            [insdte] [Insdte],
                                            [insusr] [Insusr],
                                            [upddte] [Upddte],
                                            [updusr] [Updusr]
                                       FROM [pchord] WITH (NOLOCK) ";

        /// <summary>
        /// Line items from pcorln; _idref becomes Idref, the link GetSage100Objects uses to place
        /// each line under its order.
        /// </summary>
        public static string LineItemSqlString => @"SELECT [_idnum] [Idnum],
                                                            [_idref] [Idref],
                                                            [recnum] [RecordId],
                                                            [linnum] [LineId],
                                                            [prtnum] [PartId],
                                                            [prtdsc] [Description],
                                                            [alpnum] [Alpha_PartId],
                                                            [untdsc] [Unit],
                                                            [linqty] [Quantity],
                                                            [linprc] [Price],
                                                            [extttl] [Total],
                                                            [rcvdte] [To_Date],
                                                            [currnt] [Current],
                                                            [cancel] [Canceled],
                                                            [gstsbj] [Subject_To_Gst],
                                                            [pstsbj] [Subject_To_Pst],
                                                            [hstsbj] [Subject_To_Hst],
                                                            [cstcde] [Cost_Code],
                                                            [csttyp] [Cost_Type],
                                                            [invloc] [Inventory_Location],
                                                            [lgract] [Account],
                                                            [subact] [Subaccount],
                                                            [usrdf1] [User_Defined],
                                                            [ntetxt] [Notes],
                                                            [insdte] [Insdte],
                                                            [insusr] [Insusr],
                                                            [upddte] [Upddte],
                                                            [updusr] [Updusr]
                                                       FROM [pcorln] WITH (NOLOCK) ";
    }
}
