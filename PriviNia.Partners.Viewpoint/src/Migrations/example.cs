/*
 * Adds SQL defaults to Entity Framework migrations, writes AP invoices into Viewpoint batch
 * tables, and maps conformed records back to the Viewpoint rows they came from.
 * CustomSqlServerMigrationSqlGenerator edits column models before the base generator emits SQL.
 * ApInvoiceWriter, built on BatchInserterBase, checks an invoice, picks the next batch sequence,
 * and inserts one bAPHB header plus one bAPLB row per line inside the caller's transaction. It
 * then maps invoice Ids to the KeyIDs those inserts produced. The extension classes resolve a
 * conformed object to a table name and KeyID, falling back to tracking records, and read the row
 * using a pattern-checked table name; the ConformedRecordException family reports the failures.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data;
using System.Data.Entity.Migrations.Model;
using System.Data.Entity.SqlServer;
using System.Linq;
using System.Text.RegularExpressions;
using System.Threading.Tasks;
using Dapper;
using GnetLogger;
using PriviNia.Core.ConformedDbModels;
using PriviNia.Partners.Viewpoint.Extensions;
using PriviNia.Partners.Viewpoint.Models;
using Customer = PriviNia.Core.ConformedDbModels.Customer;
using Vendor = PriviNia.Core.ConformedDbModels.Vendor;

// For db migrations:
namespace PriviNia.Partners.Viewpoint.Migrations
{
    /// <summary>
    /// Column defaults are set on the model objects before base.Generate runs, so they become part
    /// of the emitted CREATE TABLE or ALTER TABLE ADD statement; columns with any other name pass
    /// through unchanged.
    /// </summary>
    internal class CustomSqlServerMigrationSqlGenerator : SqlServerMigrationSqlGenerator
    {
        protected override void Generate(AddColumnOperation addColumnOperation)
        {
            SetCreatedUtcColumn(addColumnOperation.Column);
            // Both setters run on the single added column; a column matching neither name keeps
            // whatever DefaultValueSql it already had.
            SetGuidKeyColumn(addColumnOperation.Column);
            base.Generate(addColumnOperation);
        }

        protected override void Generate(CreateTableOperation createTableOperation)
        {
            // Despite its name, the collection overload applies both the CreatedUtc and the
            // OrganizationKey default to every column in the table.
            SetCreatedUtcColumn(createTableOperation.Columns);
            base.Generate(createTableOperation);
        }

        private static void SetCreatedUtcColumn(IEnumerable<ColumnModel> columns)
        {
            foreach (var c in columns)
            {
                SetCreatedUtcColumn(c);
                SetGuidKeyColumn(c);
            }
        }

        private static void SetCreatedUtcColumn(PropertyModel column)
        {
            // The comparison is exact and case-sensitive, so a column named "createdUtc" or
            // "CreatedUTC" gets no default.
            if (column.Name == "CreatedUtc")
                column.DefaultValueSql = "GETUTCDATE()";
        }

        private static void SetGuidKeyColumn(PropertyModel column)
        {
            // Only the exact name OrganizationKey gets NEWID(), so inserts that omit the column
            // receive a server-generated GUID.
            if (column.Name == "OrganizationKey")
                column.DefaultValueSql = "NEWID()";
        }
    }
}

namespace PriviNia.Partners.Viewpoint.Extensions
{
    public class ConformedRecordNotFoundException : ConformedRecordException
    {
        public ConformedRecordNotFoundException(string message) : base(message)
        {
        }
    }

    /// <summary>
    /// The class is abstract and its constructor is protected, so only subclasses are ever thrown,
    /// and one catch of this type covers all four exceptions declared here.
    /// </summary>
    public abstract class ConformedRecordException : Exception
    {
        protected ConformedRecordException(string message) : base(message)
        {
        }
    }

    public class TrackingHasInvalidRecordIdException : ConformedRecordException
    {
        public TrackingHasInvalidRecordIdException(string message) : base(message)
        {
        }
    }

    public class TrackingNotFoundException : ConformedRecordException
    {
        public TrackingNotFoundException(string message) : base(message)
        {
        }
    }

    /// <summary>
    /// Thrown by the Viewpoint lookups below when neither the object's source service nor any
    /// usable tracking matches the given service ids.
    /// </summary>
    public class WrongConformedRecordSourceException : ConformedRecordException
    {
        public WrongConformedRecordSourceException(string message) : base(message)
        {
        }
    }
}

namespace PriviNia.Partners.Viewpoint.DatabaseAccessors
{
    /// <summary>
    /// The base receives "AP Entry" and "APHB". These match the Source and TableName that
    /// CreateApInvoiceBatch passes and the Source that FindOpenApInvoiceBatch filters on.
    /// </summary>
    public class ApInvoiceWriter : BatchInserterBase
    {
        public ApInvoiceWriter(ILogger log, int company, string connectionString, ViewPointDatabaseMutator databaseMutator, DateTime batchMonth) : base(log,
            connectionString, company, "AP Entry", "AP", "APHB", batchMonth)
        {
            DatabaseMutator = databaseMutator;
        }

        public ViewPointDatabaseMutator DatabaseMutator { get; }

        /// <summary>
        /// Creates a bHQBC batch dated day 1 of the given month through bspHQBCInsert and returns
        /// its BatchId. An out-of-range month or year throws from the DateTime constructor before
        /// any SQL runs.
        /// </summary>
        protected int CreateApInvoiceBatch(int month, int year)
        {
            using (var conn = CreateOpenConnection())
            {
                conn.Execute("bspHQBCInsert", new
                {
                    BatchCompany = Company,
                    BatchMonth = new DateTime(year, month, 1),
                    Source = "AP Entry",
                    TableName = "APHB",
                    AutoReverse = "N",
                    AddDetail = "N",
                    ICBatch = default(string),
                    ICHeld = default(string),
                    BatchControl = default(string)
                }, commandType: CommandType.StoredProcedure);
                // @@IDENTITY is scoped to the session, so it must run on the same open connection
                // as the procedure call; it yields a KeyID, which the next query turns into the
                // BatchId.
                var lastBatchId = conn.ExecuteScalar<int>("SELECT @@IDENTITY", commandType: CommandType.Text);
                return conn.ExecuteScalar<int>("SELECT BatchId FROM bHQBC WHERE KeyID = @keyId",
                    new {keyId = lastBatchId}, commandType: CommandType.Text);
            }
        }

        /// <summary>
        /// Returns the BatchId of an open, unclaimed AP Entry batch for the company and month, or
        /// null when no row matches. With several matches ExecuteScalar yields the first row's
        /// value, in no set order. RTRIM lets padded Source values still equal 'AP Entry', and
        /// QueryThenClose disposes the connection once the scalar is read.
        /// </summary>
        protected int? FindOpenApInvoiceBatch(int month, int year)
        {
            const string sql = @"SELECT BatchId 
FROM bHQBC
WHERE Co = @Company
AND MONTH(Mth) = @month 
AND YEAR(Mth) = @year 
AND RTRIM(Source) = 'AP Entry' 
AND Status = 0
AND InUseBy IS NULL";

            return CreateOpenConnection().QueryThenClose(c =>
                c.ExecuteScalar<int?>(sql, new {month, year, Company}));
        }

        /// <summary>
        /// Returns the KeyID of an invoice with the same APRef for this company, checking batch
        /// headers in bAPHB before posted headers in bAPTH; null means neither table has it.
        /// Running on the transaction's connection lets it see rows inserted earlier in the same
        /// transaction. Neither query filters by month, so a match in any month counts.
        /// </summary>
        protected int? ApInvoiceExists(string number, IDbTransaction trans)
        {
            // Search left side (bAPHB), then right side (bAPTH) for invoice number
            const string invoiceSql = @"SELECT KeyID FROM bAPHB WHERE Co = @Company AND APRef = @number";
            const string invoiceMasterSql = @"SELECT KeyID FROM bAPTH WHERE APCo = @Company AND APRef = @number";

            var findRecordParams = new {Company, number, BatchMonth};
            var id = trans.Connection.ExecuteScalar<int?>(invoiceSql, findRecordParams, trans);

            return id ?? trans.Connection.ExecuteScalar<int?>(invoiceMasterSql, findRecordParams, trans);
        }

        /// <summary>
        /// Builds, but does not run, the bAPLB insert for one invoice line, and as a side effect
        /// overwrites apLine.GLAccount with a looked-up default. When a line has both a work order
        /// and a job, the job lookup still runs, then the SM lookup replaces its result, and only
        /// the SM columns are inserted.
        /// </summary>
        private CommandDefinition GetApInvoiceLineVpInsertCommand(ViewpointApInvoiceLine apLine, int companyNumber,
            DateTime monthField, int batchId, int batchSequence, int lineNumber, IDbTransaction trans,
            bool addSmFields, bool addJobFields)
        {
            const string batchDetailInsert =
                @"INSERT bAPLB (Co, Mth, BatchId, BatchSeq, APLine, BatchTransType, LineType, GLCo, GLAcct," +
                "Description, Units, UnitCost, GrossAmt, PayType, MiscAmt, MiscYN, TaxBasis, TaxAmt, Retainage," +
                "Discount, BurUnitCost, SMChange, PaidYN, POPayTypeYN, SubjToOnCostYN";

            const string sqlBatchDetailSmFields = ", SMCo, SMWorkOrder, SMCostType, Scope";
            const string sqlBatchDetailValuesSmSecondary = ", @smCo, @smWorkOrder, @smCostType, @scope";

            const string sqlBatchDetailJobFields = ", JCCo, Job, Phase, JCCType, PhaseGroup";
            const string sqlBatchDetailValuesJobSecondary = ", @jobCompany, @job, @phase, @costType, @phaseGroup";

            // The column suffix and the value suffix are picked by the same two conditions in the
            // same order, which keeps the column and value counts equal; changing one ternary
            // without the other breaks the INSERT.
            var lineCmd = batchDetailInsert +
                          (addSmFields ? sqlBatchDetailSmFields :
                              addJobFields ? sqlBatchDetailJobFields : "") +
                          ") VALUES (" +
                          "@companyNumber, @monthField, @batchId, @batchSequence, @lineNumber, @batchTransType, @lineType, " +
                          "@glCo, @glAccount," +
                          "@Description, @units, @unitCost, @grossAmt, @payType, @miscAmt, @miscYN, @taxBasis, " +
                          "@taxAmt, @retainage," +
                          "@discount, @burUnitCost, @smChange, @paidYN, @poPayTypeYN, @subjToOnCostYN" +
                          (addSmFields ? sqlBatchDetailValuesSmSecondary :
                              addJobFields ? sqlBatchDetailValuesJobSecondary : "") + ")";

            if (!string.IsNullOrEmpty(apLine.JobNumber) && addJobFields)
                apLine.GLAccount = GetDefaultGlAccountForJobAndPhase(apLine.JobNumber, apLine.PhaseNumber,
                    apLine.PhaseGroup.GetValueOrDefault(), apLine.CostType, trans);
            // The SM company passed here comes from the same work-order comparison as smCo in the
            // parameters below, and the two must stay in step.
            if (addSmFields)
                apLine.GLAccount = GetDefaultGlAccountForSmWorkOrder(apLine.WorkOrder, 1,
                    apLine.WorkOrder == "18300000" ? 1 : 2, apLine.CostType, trans, companyNumber);

            // A missing or non-numeric LineType falls back to 1: "3" gives 3, while "abc" or null
            // gives 1.
            var parsedLineType = int.TryParse(apLine.LineType, out var useType) ? useType : 1;

            // One anonymous object serves all three column layouts and carries SM and job values
            // even when the SQL names none of them. Nulls become empty strings for glAccount and
            // phase and zero for units; the Y/N flags and every amount except gross are fixed at
            // 'N' and 0.
            return new CommandDefinition(lineCmd, new
            {
                companyNumber,
                monthField,
                batchId,
                batchSequence,
                lineNumber,
                batchTransType = 'A',
                lineType = parsedLineType,
                glCo = companyNumber,
                glAccount = apLine.GLAccount ?? string.Empty,
                Description = apLine.Description,
                units = apLine.Units.GetValueOrDefault(),
                unitCost = apLine.UnitPrice,
                grossAmt = apLine.TotalCost,
                payType = apLine.PayType,
                miscAmt = 0.0,
                miscYN = 'N',
                taxBasis = 0.0,
                taxAmt = 0.0,
                retainage = 0.0,
                discount = 0.0,
                burUnitCost = 0.0,
                smChange = 0.0,
                paidYN = 'N',
                poPayTypeYN = 'N',
                subjToOnCostYN = 'N',
                scope = 1, // All SM line items are Work Orders
                smWorkOrder = apLine.WorkOrder,
                smCostType = apLine.CostType,
                smCo = apLine.WorkOrder == "18300000" ? 1 : 2,
                jobCompany = apLine.JobCompany,
                job = apLine.JobNumber,
                phase = apLine.PhaseNumber ?? string.Empty,
                costType = apLine.CostType,
                phaseGroup = apLine.PhaseGroup
            }, trans, flags: CommandFlags.Buffered);
        }

        /// <summary>
        /// Writes one invoice header and its lines on trans's connection. Nothing here commits or
        /// rolls back, so the caller's transaction decides what happens to rows already written
        /// when a later line fails. No call is awaited, so the work completes synchronously and
        /// exceptions surface through the returned task.
        /// </summary>
        protected override async Task InsertBatchRecordAsync(ViewpointApInvoice ap, int sequenceNumber, int batchId,
            IDbTransaction trans)
        {
            var db = trans.Connection;

            // A missing vendor number stops the invoice before any row is written; the message is
            // logged and then thrown as BatchInsertException.
            if (ap.VendorNumber == null)
            {
                const string err = "ApInvoice cannot be downloaded - vendor has not been downloaded to Viewpoint.";
                Log.Error(err);
                throw new BatchInsertException(err);
            }

            // Find next available sequence number in batch using SQL max 
            var seq =
                 db.ExecuteScalar<int?>(@"SELECT ISNULL(MAX(BatchSeq), 1) 
                                                FROM bAPHB 
                                                WHERE Co = @Company
                                                AND Mth = @monthField 
                                                AND BatchId = @batchId",
                     new {Company, monthField = BatchMonth, batchId}, trans) + 1 ?? 1;

            // Insert this AP entry - AP Entry table supports left side only (no right side)
            const string sqlBatchHeader =
                "INSERT bAPHB (Co, Mth, BatchId, BatchSeq, BatchTransType, APRef, Description, VendorGroup, Vendor, " +
                "InvDate, DueDate, InvTotal, PayMethod, CMCo, PrePaidYN, PrePaidProcYN, V1099YN, PayOverrideYN, SeparatePayYN," +
                "ChkRev, PaidYN) VALUES (@Company, @BatchMonth, @batchId, @seq, 'A', @Number, @Description, @VendorGroup, @Vendor," +
                "@InvDate, @DueDate, @InvTotal, @PayMethod, @CMCo, @PrePaidYN, @PrePaidProcYN, @V1099YN, @PayOverrideYN, @SeparatePayYN," +
                "@ChkRev, @PaidYN) SELECT SCOPE_IDENTITY()";

            // @seq is ISNULL(MAX(BatchSeq), 1) + 1 for this batch. An empty batch gives 2, and a
            // batch whose highest sequence is 4 gives 5; the trailing ?? 1 applies only if the
            // scalar itself comes back null. InvTotal is the sum of the lines' TotalCost, so the
            // header total matches the lines written below.
            var cmd = new CommandDefinition(sqlBatchHeader, new
            {
                Company,
                BatchMonth,
                batchId,
                seq,
                ap.Number,
                ap.Description,
                VendorGroup = ap.VendorGroup,
                Vendor = ap.VendorNumber,
                InvDate = ap.InvoiceDate,
                ap.DueDate,
                InvTotal = ap.InvoiceLines.Sum(l => l.TotalCost),
                CMCo = Company,
                ap.PayMethod,
                PrePaidYN = 'N',
                PrePaidProcYN = 'N',
                V1099YN = 'N',
                PayOverrideYN = 'N',
                SeparatePayYN = "N",
                ChkRev = 'N',
                PaidYN = 'N'
            }, trans, flags: CommandFlags.Buffered);

            // The SCOPE_IDENTITY result is discarded; FindKeyIdsAsync later finds the header's
            // KeyID by APRef, month, company and batch instead.
            db.ExecuteScalar<int>(cmd);


            // The lines are materialized so IndexOf can give each one its 1-based APLine position:
            // the first line is 1 and the third is 3. Every line shares the header's @seq as its
            // BatchSeq.
            var apLines = ap.InvoiceLines.ToList();

            // Insert line items with foreign key link to batch detail
            foreach (var lineItem in apLines)
            {
                // A non-blank WorkOrder selects the SM columns and a non-blank JobNumber selects
                // the job columns; whitespace-only values count as blank.
                var lineCmd = GetApInvoiceLineVpInsertCommand(lineItem, Company, BatchMonth, batchId, seq,
                    apLines.IndexOf(lineItem) + 1, trans, !string.IsNullOrWhiteSpace(lineItem.WorkOrder),
                    !string.IsNullOrWhiteSpace(lineItem.JobNumber));
                try
                {
                    db.Execute(lineCmd);
                }
                catch (Exception e)
                {
                    // On failure, reflection over the anonymous object renders the line's SQL and
                    // every parameter. Strings are quoted and nulls print as nothing, for example
                    // @job - "J100". Only the original message is kept, not the exception itself
                    // or its stack trace.
                    var lineCmdParameters = lineCmd.Parameters;
                    var lineCmdProperties = lineCmdParameters.GetType();
                    var lineCmdText = lineCmd.CommandText;
                    var lineCmdParams = string.Join(Environment.NewLine, lineCmdProperties.GetProperties().Select(
                        p =>
                        {
                            var value = p.GetValue(lineCmdParameters);
                            if (value is string)
                                value = $"\"{value}\"";
                            return $"@{p.Name} - {value}";
                        }));

                    throw new BatchInsertException("An error occurred when trying to insert a Ap Invoice line item.",
                        new Exception(e.Message + " SQL: " + lineCmdText + " " + Environment.NewLine +
                                      " Parameters: " + lineCmdParams));
                }
            }
        }

        /// <summary>
        /// Maps each invoice's Id to the bAPHB KeyID found by APRef, month, company and batch. When
        /// no row matches, ExecuteScalar&lt;int&gt; yields 0, which is stored as the KeyID. A
        /// repeated Id keeps the last lookup, and two headers with the same APRef in one batch give
        /// the first row's KeyID.
        /// </summary>
        protected override Task<Dictionary<int, int>> FindKeyIdsAsync(IEnumerable<ViewpointApInvoice> batchRecords, int batchId,
            IDbConnection conn)
        {
            var keyIds = new Dictionary<int, int>();
            // Since there is no custom column to save the ConformedID, we need to lookup the AP entry KeyId here using
            // number, month, company (unique) so we can pass it back to Atlas
            foreach (var ap in batchRecords)
            {
                const string keyFindQuery =
                    "SELECT KeyID FROM bAPHB WHERE APRef = @InvoiceNumber AND Mth = @month AND Co = @Company AND BatchId=@batchId";

                var keyId = conn.ExecuteScalar<int>(keyFindQuery, new
                {
                    InvoiceNumber = ap.Number,
                    month = BatchMonth,
                    batchId,
                    Company
                });

                keyIds[ap.Id] = keyId;
            }

            return Task.FromResult(keyIds);
        }
    }
}

namespace PriviNia.Partners.Viewpoint.Extensions
{
    public static class ObjectWriter
    {
        /// <summary>
        /// Lists every TypeDescriptor property as "Name = value", one per line in name order. A
        /// null property shows NULL and a null object returns "null"; an object with B = 2 and A =
        /// null gives "A = NULL" followed by "B = 2".
        /// </summary>
        public static string PropertiesToString(this object obj)
        {
            if (obj == null)
                return "null";

            var lines = new List<string>();
            foreach (PropertyDescriptor property in TypeDescriptor.GetProperties(obj).Cast<PropertyDescriptor>()
                .OrderBy(p => p.Name))
            {
                var name = property.Name;
                object value = property.GetValue(obj) ?? "NULL";

                lines.Add($"{name} = {value}");
            }

            return string.Join(Environment.NewLine, lines);
        }
    }

    /// <summary>
    ///     Extensions for IDbConnection that simplifies running queries.
    /// </summary>
    public static class DbConnectionExtensions
    {
        /// <summary>
        /// Disposes the connection when the delegate returns or throws, so the connection cannot be
        /// reused afterwards. A lazily evaluated result must therefore be materialized inside the
        /// delegate, before disposal.
        /// </summary>
        public static T QueryThenClose<T>(this IDbConnection conn, Func<IDbConnection, T> toExecute)
        {
            using (conn)
            {
                return toExecute(conn);
            }
        }

        /// <summary>
        /// Follows the same ownership rule as QueryThenClose, for work that returns nothing.
        /// </summary>
        public static void ExecuteThenClose(this IDbConnection conn, Action<IDbConnection> toExecute)
        {
            using (conn)
            {
                toExecute(conn);
            }
        }
    }

    public static class Extensions
    {
        /// <summary>
        /// Keyed by the generic type argument T, not by the object's runtime type, so calling
        /// FindViewpointObject with T as a base type or interface finds no entry. Each value maps
        /// the object to its Viewpoint table name, and only Model depends on the instance.
        /// </summary>
        private static Dictionary<Type, Func<object, string>> TypeTableDictionary = new Dictionary
            <Type, Func<object
                , string>>
        {
            {typeof(Vendor), (v) => "bAPVM"},
            {typeof(CostCenter), (c) => "JCJM"},
            {typeof(CostCode), (c) => "JCJP"},
            {typeof(Customer), (c) => "ARCM"},
            {typeof(Model), LookupModelTable}
        };

        /// <summary>
        /// Resolves a Model to HQMT only when it is a material model; other model types throw
        /// NotSupportedException, and a non-Model argument throws ArgumentException.
        /// </summary>
        private static string LookupModelTable(object obj)
        {
            if (!(obj is Model vehicle))
                throw new ArgumentException("Object is of an incorrect type", nameof(obj));

            if (vehicle.ModelType == ModelType.Material)
                return "HQMT";

            throw new NotSupportedException();
        }

        /// <summary>
        /// Table names are concatenated into SQL text rather than bound as parameters, so only
        /// letters, digits, underscores, dots and square brackets are accepted. "dbo.[JCJM]"
        /// passes, while null, empty text, or a name with a space or semicolon throws.
        /// </summary>
        private static string CheckTableName(string viewpointTableName)
        {
            if (viewpointTableName == null || !Regex.IsMatch(viewpointTableName, @"^[A-Za-z0-9_\.\[\]]+$"))
                throw new ArgumentException("Invalid table name", nameof(viewpointTableName));

            return viewpointTableName;
        }

        /// <summary>
        /// Finds the Viewpoint record of a conformed record that was sourced from one of the given Viewpoint services.
        /// </summary>
        /// <param name="obj">The conformed object to find the Viewpoint dependency for.</param>
        /// <param name="conn">The active database connection.</param>
        /// <param name="viewpointIds">The service IDs that represent Viewpoint instances.</param>
        /// <param name="viewpointTableName">The Viewpoint table to search.</param>
        /// <param name="trans">The active transaction.</param>
        [Obsolete("Use Extensions.FindViewpointObject instead")]
        public static dynamic FindViewpointObjectFromConformedObject<T>(this T obj, IDbConnection conn,
            IEnumerable<int> viewpointIds, string viewpointTableName, IDbTransaction trans)
            where T : IConformedObject
        {
            // Unlike FindViewpointObjectInternal, this has no tracking fallback: a record not
            // sourced from one of the given services throws at once.
            var entityTypeName = typeof(T).Name;
            var viewpointIdArray = viewpointIds as int[] ?? viewpointIds.ToArray();
            if (!viewpointIdArray.Contains(obj.OriginalSourceServiceId))
            {
                throw new WrongConformedRecordSourceException(entityTypeName + " is not sourced from Viewpoint " +
                                                              "(service IDs " + string.Join(", ", viewpointIdArray) +
                                                              ")");
            }

            // OriginalClientObjectId must be numeric or int.Parse throws FormatException. The row
            // comes back as a dynamic, which is null when no row has that KeyID, and
            // SingleOrDefault throws if more than one row does.
            var VpModelId = int.Parse(obj.OriginalClientObjectId);
            return conn.Query(@"SELECT * FROM " + CheckTableName(viewpointTableName) + " WHERE KeyID = @keyId",
                    new {keyId = VpModelId}, trans)
                .SingleOrDefault();
        }

        public static dynamic FindByKeyId(this IDbConnection conn, string viewpointTableName, int keyId)
        {
            // Passes a null transaction; the transaction overload below uses trans.Connection so
            // the query joins that transaction.
            return FindByKeyIdInternal(conn, null, viewpointTableName, keyId);
        }

        public static dynamic FindByKeyId(this IDbTransaction trans, string viewpointTableName, int keyId)
        {
            return FindByKeyIdInternal(trans.Connection, trans, viewpointTableName, keyId);
        }

        /// <summary>
        /// Shared by every lookup here: it returns one row or null, and throws if the KeyID is not
        /// unique in the table.
        /// </summary>
        private static object FindByKeyIdInternal(IDbConnection conn, IDbTransaction trans,
            string viewpointTableName,
            int keyId)
        {
            return conn.Query(@"SELECT * FROM " + CheckTableName(viewpointTableName) + " WHERE KeyID = @keyId",
                    new {keyId}, trans)
                .SingleOrDefault();
        }

        /// <summary>
        /// Finds an existing Viewpoint record that has been conformed to a particular model.
        /// If no conformed model exists for the record then null is returned.
        /// </summary>
        /// <param name="obj">The conformed object.</param>
        /// <param name="conn">The current database connection.</param>
        /// <param name="viewpopriviNiaiceIds">The Atlas service ids that represent Viewpoint instances.</param>
        public static dynamic FindViewpointObject<T>(this IDbConnection conn, T obj,
            IEnumerable<int> viewpopriviNiaiceIds)
            where T : IConformedObject
        {
            // Resolves the table from TypeTableDictionary, throwing ArgumentOutOfRangeException
            // for an unregistered T, then takes the same path as the table-name overload. For a
            // Model, the resolver itself can throw before any query runs.
            var conformedType = typeof(T);
            if (!TypeTableDictionary.ContainsKey(conformedType))
                throw new ArgumentOutOfRangeException(nameof(obj), "Type " + conformedType.Name +
                                                                   " doesn't have a table name registered.");

            var tableName = TypeTableDictionary[conformedType](obj);

            return conn.FindViewpointObject<T>(obj, tableName, viewpopriviNiaiceIds);
        }

        /// <summary>
        /// Finds an existing Viewpoint record that has been conformed to a particular model.
        /// If no conformed model exists for the record then null is returned.
        /// </summary>
        /// <param name="obj">The conformed object.</param>
        /// <param name="conn">The current database connection.</param>
        /// <param name="viewpopriviNiaiceIds">The Atlas service ids that represent Viewpoint instances.</param>
        public static dynamic FindViewpointObject<T>(this IDbConnection conn, T obj,
            string viewpointTableName,
            IEnumerable<int> viewpopriviNiaiceIds)
            where T : IConformedObject
        {
            return conn.FindViewpointObjectInternal(null, obj, viewpointTableName, viewpopriviNiaiceIds);
        }

        public static dynamic FindViewpointObject<T>(this IDbTransaction trans, T obj,
            string viewpointTableName,
            IEnumerable<int> viewpopriviNiaiceIds)
            where T : IConformedObject
        {
            return trans.Connection.FindViewpointObjectInternal(trans, obj, viewpointTableName, viewpopriviNiaiceIds);
        }

        /// <summary>
        /// Objects whose source service is one of the Viewpoint ids are looked up by
        /// OriginalClientObjectId, which must parse as an int. Otherwise the first tracking from a
        /// Viewpoint service whose ImportedRecordId parses decides the result. With ids {5, 7},
        /// source 3 and trackings (5, "abc") then (7, "42"), the first tracking is skipped and
        /// KeyID 42 is read.
        /// </summary>
        private static object FindViewpointObjectInternal<T>(this IDbConnection conn, IDbTransaction trans, T obj,
            string viewpointTableName,
            IEnumerable<int> viewpopriviNiaiceIds)
            where T : IConformedObject
        {

            var entityTypeName = typeof(T).Name;
            // The ids are materialized once because they are searched for the source, searched
            // again inside the tracking filter, and joined into the error message.
            var viewpointIds = viewpopriviNiaiceIds as int[] ?? viewpopriviNiaiceIds.ToArray();
            if (!viewpointIds.Contains(obj.OriginalSourceServiceId))
            {
                // Originating service isn't Viewpoint, check for a tracking record
                if (obj is ITrackingEnabled trackingObj && trackingObj.Trackings != null)
                {
                    // The first parseable tracking returns immediately, even when its row is
                    // missing and the lookup yields null; later trackings are not tried.
                    foreach (var tracking in trackingObj.Trackings.Where(t => viewpointIds.Contains(t.FromServiceId)))
                    {
                        int keyId;
                        if (int.TryParse(tracking.ImportedRecordId, out keyId))
                        {
                            return FindByKeyIdInternal(conn, trans, viewpointTableName, keyId);
                        }
                    }
                }

                // Tracking failed, throw exception
                throw new WrongConformedRecordSourceException(entityTypeName + " is not sourced from Viewpoint " +
                                                              "(service IDs " + string.Join(", ", viewpointIds) + ")");
            }


            var VpModelId = int.Parse(obj.OriginalClientObjectId);
            return FindByKeyIdInternal(conn, trans, viewpointTableName, VpModelId);
        }
    }
}
