/*
 * Writes purchase orders into Viewpoint batch tables. Orders are grouped by order month, and each
 * group gets an open PO Entry batch, either found or newly created. Every order header and its
 * lines are then inserted into bPOHB and bPOIB inside one transaction on a single connection.
 * Batch lookup and creation run earlier, each on its own connection, so those batches exist even
 * if the later transaction rolls back. Vendors, jobs, phases and materials are resolved through
 * lookup extensions, and orders with missing or unmatched line data are logged and skipped. The
 * returned map links each conformed order id to its Viewpoint KeyID.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Data.SqlClient;
using System.Linq;
using Dapper;
using GnetLogger;
using GnetLogger.Models;
using PriviNia.Core.ApiClient.Models;
using PriviNia.Partners.Viewpoint.Models;
using PriviNia.Partners.Viewpoint.Extensions;

namespace PriviNia.Partners.Viewpoint.DatabaseAccessors
{
    /// <summary>
    /// Holds the company, service ids, connection string and lookup collections for one write run.
    /// </summary>
    public class PurchaseOrderWriter
    {
        /// <summary>
        /// Company code written to Co and used as a filter in every query here.
        /// </summary>
        public int CompanyNumber { get; }

        /// <summary>
        /// Service id passed to the vendor and material lookups that map conformed ids to Viewpoint
        /// rows.
        /// </summary>
        public int SourceServiceId { get; }

        /// <summary>
        /// Ids passed to the cost code and cost center lookups when resolving job phases and jobs.
        /// </summary>
        public int[] ViewpopriviNiaiceIds { get; }

        public string ConnectionString { get; }

        /// <summary>
        /// Attached to the warning and error log entries for orders that are skipped or fail.
        /// </summary>
        public LogContext LogContext { get; }

        /// <summary>
        /// Searched by conformed vendor id, and turned into an array once per insert run.
        /// </summary>
        public IEnumerable<VendorModel> Vendors { get; }

        /// <summary>
        /// Searched by conformed model id, only for line items that carry a Model.
        /// </summary>
        public IEnumerable<ModelModel> Materials { get; }

        public ILogger Logger { get; } = new Logger(typeof(PurchaseOrderWriter));

        public PurchaseOrderWriter(
            int companyNumber,
            int sourceServiceId,
            int[] viewpopriviNiaiceIds,
            string connectionString,
            LogContext logContext,
            IEnumerable<VendorModel> vendors,
            IEnumerable<ModelModel> materials)
        {
            // Stores each argument as given, with no validation.
            CompanyNumber = companyNumber;
            SourceServiceId = sourceServiceId;
            ViewpopriviNiaiceIds = viewpopriviNiaiceIds;
            ConnectionString = connectionString;
            LogContext = logContext;
            Vendors = vendors;
            Materials = materials;
        }

        /// <summary>
        /// Returns a connection that is already open; the caller owns it and must dispose it, as
        /// the using blocks here do.
        /// </summary>
        private SqlConnection GetOpenConnection()
        {
            var conn = new SqlConnection(ConnectionString);
            conn.Open();

            return conn;
        }

        protected int CreatePurchaseOrderBatch(int month, int year)
        {
            using (var conn = GetOpenConnection())
            {
                conn.Execute(
                    "bspHQBCInsert",
                    new
                    {
                        CompanyNumber,
                        Date = new DateTime(year, month, 1),
                        Source = "PO Entry",
                        TableName = "POHB",
                        IsVoidable = "N",
                        IsCompletedStatusFixable = "N",
                        Notes = (string)null,
                        Module = (string)null,
                        OverrideUser = (string)null
                    },
                    commandType: CommandType.StoredProcedure);

                var keyId = conn.ExecuteScalar<int>("SELECT @@IDENTITY");

                var batchId = conn.ExecuteScalar<int>(
                    "SELECT BatchId FROM bHQBC WHERE KeyID = @keyId",
                    new {keyId});

                return batchId;
            }
        }

        /// <summary>
        /// Returns the BatchId of an open (Status 0) PO Entry batch for this company, month and
        /// year, or null when none matches. Source is right-trimmed before the comparison, so
        /// trailing padding still matches. If several batches match, ExecuteScalar takes the first
        /// row returned.
        /// </summary>
        protected int? FindOpenPurchaseOrderBatch(int month, int year)
        {
            var sql =
            "SELECT " +
                "BatchId " +
            "FROM " +
                "bHQBC " +
            "WHERE " +
                "Co = @CompanyNumber " +
                "AND MONTH(Mth) = @month " +
                "AND YEAR(Mth) = @year " +
                "AND RTRIM(Source) = 'PO Entry' " +
                "AND Status = 0";

            return GetOpenConnection().QueryThenClose(c => c.ExecuteScalar<int?>(sql, new { month, year, CompanyNumber }));
        }

        /// <summary>
        /// Returns the bPOHB KeyID of an entry with this PO number for the company, or null if
        /// there is none. It runs on the transaction's connection, so headers inserted earlier in
        /// the same run are found.
        /// </summary>
        protected int? PurchaseOrderExists(string number, SqlTransaction trans)
        {
            var sql =
                "SELECT " +
                    "KeyID " +
                "FROM " +
                    "bPOHB " +
                "WHERE " +
                    "Co = @CompanyNumber " +
                    "AND PO = @number";

            return trans.Connection.ExecuteScalar<int?>(sql, new { CompanyNumber, number, trans }, trans);
        }

        /// <summary>
        /// Inserts the given orders and returns a map from conformed order id to Viewpoint bPOHB
        /// KeyID. Orders that already exist map to their existing KeyID, and orders skipped by
        /// validation are absent from the map.
        /// </summary>
        public Dictionary<int, int> InsertPurchaseOrdersInBatches(IEnumerable<PurchaseOrderModel> purchaseOrders)
        {
            // Dictionary of conformed purchase order id as keys and viewpoint ids as values.
            var result = new Dictionary<int, int>();

            // Converted once, so the vendor lookup inside the loop does not enumerate the source
            // again for every order.
            var vendors = Vendors as VendorModel[] ?? Vendors.ToArray();

                // We need to group the purchase orders by date so different purchase orders can be inserted in a single 
                // batch. It makes no sense to use a different batch for each purchase order.
            var groupedPurchaseOrders =
                (from p in purchaseOrders
                group p by new { p.OrderDate.Month, p.OrderDate.Year } into g
                select new
                {
                    PurchaseOrders = g,
                    BatchNumber = FindOpenPurchaseOrderBatch(g.Key.Month, g.Key.Year) ??
                                  CreatePurchaseOrderBatch(g.Key.Month, g.Key.Year)
                }).ToList();

            // Every month group already has a batch id at this point. ToList above ran the
            // find-or-create step for each group, on separate connections and outside this
            // transaction, so a group whose orders are all skipped later still leaves its batch
            // behind.
            using (var conn = GetOpenConnection())
            {
                // All inserts share this transaction. If any exception other than
                // ConformedRecordException escapes, the using block exits without Commit, and
                // disposing the transaction rolls back everything written in this run.
                using(var trans = conn.BeginTransaction())
                {
                    foreach (var batch in groupedPurchaseOrders)
                    {
                        var batchId = batch.BatchNumber;
                        // Mth is stored as day 1 of the group's month and year, the same date that
                        // is passed when the batch is created.
                        var monthField = new DateTime(batch.PurchaseOrders.Key.Year, batch.PurchaseOrders.Key.Month, 1);

                        foreach (var p in batch.PurchaseOrders)
                        {
                            try
                            {
                                // An existing order is not inserted again, but its KeyID is still
                                // recorded so the caller gets a mapping for it.
                                var purchaseOrderViewpointId = PurchaseOrderExists(p.Number, trans);

                                if (purchaseOrderViewpointId != null)
                                {
                                    Logger.Info("Purchase Order already exists in Viewpoint, so it will not be inserted.");

                                    result[p.Id] = purchaseOrderViewpointId.Value;

                                    continue;
                                }

                                // The next batch sequence is the highest BatchSeq for this
                                // company, month and batch plus one, so a maximum of 3 gives 4. It
                                // is read inside the transaction, so headers inserted earlier in
                                // this loop are counted.
                                var batchSequence =
                                    conn.ExecuteScalar<int?>(
                                        "SELECT ISNULL(MAX(BatchSeq), 1) " +
                                        "FROM bPOHB " +
                                        "WHERE " +
                                            "Co = @CompanyNumber " +
                                            "AND Mth = @monthField " +
                                            "AND BatchId = @batchId",
                                        new {CompanyNumber, monthField, batchId},
                                        trans) + 1 ?? 1;

                                // Vendor is required in a conformed purchase order, so we don't need to check if it's null.
                                var vendor = vendors.FindViewpointObjectByConformedId(
                                    conn,
                                    p.Vendor.Id,
                                    SourceServiceId,
                                    "bAPVM",
                                    trans);

                                // Line checks run after the vendor lookup and before any line is
                                // resolved. A failed check logs a warning and skips only this
                                // order, and nothing is inserted for it.
                                if (p.PurchaseOrderLineItems.Any(l => l.CostCenter == null))
                                {
                                    Logger.Warn(
                                        $"Purchase Order number {p.Number} cannot be inserted: " +
                                        $"one of the line items doesn't have a Cost Center.",
                                        logContext: LogContext);

                                    continue;
                                }

                                if (p.PurchaseOrderLineItems.Any(l => l.CostCode == null))
                                {
                                    Logger.Warn(
                                        $"Purchase Order number {p.Number} cannot be inserted: " +
                                        $"one of the line items doesn't have a Cost Code.",
                                        logContext: LogContext);

                                    continue;
                                }

                                // Each line's phase, job and material are resolved once here.
                                // ToList forces the lookups now, so the null checks below and the
                                // insert loop reuse the same results. Material stays null when the
                                // line has no Model.
                                var lines = p.PurchaseOrderLineItems.Select(l =>
                                    new
                                    {
                                        Line = l,
                                        Phase =
                                            l.CostCode.FindViewpointObjectFromConformedObject(
                                                conn,
                                                ViewpopriviNiaiceIds,
                                                "JCJP",
                                                trans),
                                        Job = l.CostCenter.FindViewpointObjectFromConformedObject(
                                            conn,
                                            ViewpopriviNiaiceIds,
                                            "JCJM",
                                            trans),
                                        Material = l.Model == null
                                            ? null
                                            : Materials.FindViewpointObjectByConformedId(
                                                conn,
                                                l.Model.Id,
                                                SourceServiceId,
                                                "HQMT",
                                                trans)
                                    }).ToList();

                                // A null Job or Phase means the conformed cost center or cost code
                                // has no Viewpoint match. The order is skipped before its header
                                // is inserted, so no partial order is written.
                                if (lines.Any(l => l.Job == null))
                                {
                                    Logger.Warn(
                                        $"Purchase Order number {p.Number} cannot be inserted: " +
                                        $"one of the line items has a Cost Center that cannot be found as a " +
                                        $"Job in Viewpoint.",
                                        logContext: LogContext);

                                    continue;
                                }

                                if (lines.Any(l => l.Phase == null))
                                {
                                    Logger.Warn(
                                        $"Purchase Order number {p.Number} cannot be inserted: " +
                                        $"one of the line items has a Cost Code that cannot be found as a " +
                                        $"Job Phase in Viewpoint.",
                                        logContext: LogContext);

                                    continue;
                                }

                                // Inserts the header with BatchTransType 'A' and Status 0, and
                                // returns SCOPE_IDENTITY, the new KeyID, from the same command.
                                var poSql =
                                    "INSERT bPOHB (Co, Mth, BatchId, BatchSeq, BatchTransType, PO, VendorGroup, " +
                                    "Vendor, Description, OrderDate, Status)" +
                                    "VALUES (@CompanyNumber, @monthField, @batchId, @seq, 'A', @Number, " +
                                    "@VendorGroup, @Vendor, @Description, @OrderDate, 0) SELECT SCOPE_IDENTITY()";

                                var poSqlCommand = new CommandDefinition(
                                    poSql,
                                    new
                                    {
                                        OrderDate = p.OrderDate,
                                        Description = p.Description,
                                        Number = p.Number,
                                        CompanyNumber,
                                        monthField,
                                        batchId,
                                        seq = batchSequence,
                                        vendorGroup = vendor.VendorGroup,
                                        Vendor = vendor.Vendor
                                    },
                                    trans,
                                    flags: CommandFlags.Buffered);

                                // This KeyID is the value the result map stores for the order.
                                var purchaseOrderId = conn.ExecuteScalar<int>(poSqlCommand);

                                // Insert purchase order line items
                                foreach (var l in lines)
                                {
                                    var poLine = l.Line;

                                    // POItem is the line's zero-based position from IndexOf, so
                                    // the third line gives 2. Without a matched material, the
                                    // group and material are sent as null and the unit of measure
                                    // defaults to EA.
                                    CommandDefinition poLineSqlCommand = GetPurchaseOrderLineInsertCommand(
                                        poLine,
                                        CompanyNumber,
                                        monthField,
                                        batchId,
                                        batchSequence,
                                        p.PurchaseOrderLineItems.IndexOf(poLine),
                                        l.Material?.MatlGroup,
                                        l.Material?.Material,
                                        l.Material?.StdUM ?? "EA",
                                        l.Job.JCCo,
                                        l.Job.Job,
                                        l.Phase.PhaseGroup,
                                        l.Phase.Phase,
                                        trans);

                                    conn.Execute(poLineSqlCommand);
                                }

                                // Add the PO's viewpoint ID to the conformed ID with the conformed ID as the key.
                                result[p.Id] = purchaseOrderId;
                            }
                            catch (ConformedRecordException rdEx)
                            {
                                // A ConformedRecordException raised while handling this order is
                                // logged, and the loop moves on to the next order; the other
                                // orders are still committed.
                                Logger.Error("An error occurred when trying to create a PO in Viewpoint.",
                                    rdEx, LogContext);
                            }
                        }
                    }

                    // Reached only when no uncaught exception occurred. It commits every header
                    // and line from all groups at once.
                    trans.Commit();
                }
            }

            // Return dictionary with all viewpoint and conformed ids.
            return result;
        }

        /// <summary>
        /// Builds, but does not run, the bPOIB insert for one line. The fixed values are
        /// BatchTransType 'A', ItemType 1, RecvYN 'N', and zero for the original tax, the
        /// committed-tax columns and all rates. The company number fills Co, PostToCo and GLCo,
        /// while JCCo takes the job's company.
        /// </summary>
        private CommandDefinition GetPurchaseOrderLineInsertCommand(
            PurchaseOrderLineItemModel poLine,
            int companyNumber,
            DateTime monthField,
            int batchId,
            int batchSequence,
            int lineItemNumber,
            int? materialGroup,
            string materialNumber,
            string unitsOfMeasure,
            int jobCompany,
            string jobNumber,
            int phaseGroup,
            string phaseNumber,
            IDbTransaction trans)
        {
            var sql =
                "INSERT bPOIB (Co, Mth, BatchId, BatchSeq, POItem, Description, BatchTransType, " +
                "ItemType, MatlGroup, Material, UM, RecvYN, PostToCo, Job, PhaseGroup, Phase, GLCo, OrigUnits, " +
                "OrigUnitCost, OrigCost, OrigTax, JCCo, JCCmtdTax, OldJCCmtdTax, JCRemCmtdTax, OldJCRemCmtdTax, " +
                "TaxRate, GSTRate, OldTaxRate, OldGSTRate) " +
                "VALUES (@companyNumber, @monthField, @batchId, @batchSequence, @lineItemNumber, " +
                "@Description, 'A', 1, @materialGroup, @materialNumber, @unitsOfMeasure, 'N', @companyNumber, " +
                "@jobNumber, @phaseGroup, @phaseNumber, @companyNumber, @originalUnits, @originalUnitCost, " +
                "@originalCost, 0, @jobCompany, 0, 0, 0, 0, 0, 0, 0, 0)";

            // A null Units or UnitCost is sent as 0. OrigCost is Units times UnitCost when both
            // are present, so 4 at 2.5 gives 10; if either is null, the product is null and Total
            // is used instead.
            return new CommandDefinition(
                sql,
                new
                {
                    companyNumber,
                    monthField,
                    batchId,
                    batchSequence,
                    lineItemNumber,
                    materialGroup,
                    materialNumber,
                    unitsOfMeasure,
                    jobCompany,
                    jobNumber,
                    phaseGroup,
                    phaseNumber,
                    Description = poLine.Description,
                    originalUnits = poLine.Units ?? 0,
                    originalUnitCost = poLine.UnitCost ?? 0,
                    originalCost = poLine.Units * poLine.UnitCost ?? poLine.Total
                },
                trans,
                flags: CommandFlags.Buffered);
        }
    }
}
