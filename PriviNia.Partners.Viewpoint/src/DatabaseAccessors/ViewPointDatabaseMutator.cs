/*
 * Writes data into a Viewpoint SQL Server database in two ways: batch imports staged through
 * import tables, and direct parameterized inserts and updates of master records. Each batch entry
 * point formats account, job and phase codes with the formatters, numbers the records from 1 for
 * the import sequence, and passes them to RunImportProcess. That method drops records already
 * present, stages header rows and then line rows through a global temp table, applies template
 * modifiers and formatting, and runs the final import procedures. Records found to exist already
 * are kept in alreadyExistantRecords across calls, so ListPreExistantRecords can report them
 * later. Insert and Update choose a table and a column-to-value map from the runtime type of the
 * object, then run one command in its own transaction.
 */
using Dapper;
using GnetLogger;
using GnetLogger.Models;
using PriviNia.Core.ApiClient.Models;
using PriviNia.Core.ConformedDbModels;
using PriviNia.Core.Extensions;
using PriviNia.Partners.Viewpoint.DatabaseAccessors.VPClasses;
using PriviNia.Partners.Viewpoint.DatabaseAccessors.VPTemplates;
using PriviNia.Partners.Viewpoint.Models;
using Customer = PriviNia.Core.ConformedDbModels.Customer;
using Vendor = PriviNia.Core.ConformedDbModels.Vendor;
using SqlHelper;
using System;
using System.Collections.Generic;
using System.Data;
using System.Data.SqlClient;
using System.Linq;
using System.Threading.Tasks;

namespace PriviNia.Partners.Viewpoint.DatabaseAccessors
{
    /// <summary>
    /// Holds one connection string together with the helper, importer and formatters built from it.
    /// An instance keeps state between calls in alreadyExistantRecords and in the poster, which is
    /// created when first needed. Reusing one instance across several imports therefore gathers the
    /// duplicate reports of all of them.
    /// </summary>
    public class ViewPointDatabaseMutator
    {
        ILogger log;
        /// <summary>
        /// The ## prefix makes this a SQL Server global temporary table, which every session can
        /// see. Header staging and line staging in RunImportProcess both pass this same name to the
        /// importer.
        /// </summary>
        const string tempTable = "##ISVPTempTable";
        private readonly string connectionString;
        private readonly ViewpointSqlHelper helper;
        private readonly ViewpointImporter importer;
        /// <summary>
        /// Not readonly, because PostBatch creates it on first use rather than the constructor.
        /// </summary>
        private ViewpointBatchPoster poster;
        /// <summary>
        /// First day of the month in which the instance was built, with no time part: an instance
        /// built on the 17th holds the 1st of that month. AR invoices receive it as their batch
        /// month, and VerifyRecordNonExistence falls back to it when a record supplies none.
        /// </summary>
        private readonly DateTime batchMonth;
        /// <summary>
        /// Each formatter is bound to one table (bJob, bGLAcct or bPhase, as set in the
        /// constructor). It turns a raw code into the form stored in that table, using a connection
        /// that the caller opens.
        /// </summary>
        public ViewpointFormatter JobFormatter { get; set; }
        public ViewpointFormatter AccountFormatter { get; set; }
        public ViewpointFormatter PhaseFormatter { get; set; }
        /// <summary>
        /// Maps each record object that RunImportProcess found already present to the record type
        /// of the head template it was checked with. Entries are added with Add, so the same key
        /// arriving twice throws. This class never clears the dictionary.
        /// </summary>
        public Dictionary<object, ViewpointBillType> alreadyExistantRecords;
        /// <summary>
        /// The helper, importer and formatters all share the given connection string and logger.
        /// The importer also receives the same helper instance that the rest of this class uses.
        /// </summary>
        public ViewPointDatabaseMutator(string connectionString, ILogger log, LogContext logContext)
        {
            this.connectionString = connectionString;
            this.log = log;
            this.helper = new ViewpointSqlHelper(connectionString, log);
            this.importer = new ViewpointImporter(connectionString, log, helper);
            this.batchMonth = new DateTime(DateTime.Today.Year, DateTime.Today.Month, 1);
            this.JobFormatter = new ViewpointFormatter("bJob", helper, log, logContext);
            this.PhaseFormatter = new ViewpointFormatter("bPhase", helper, log, logContext);
            this.AccountFormatter = new ViewpointFormatter("bGLAcct", helper, log, logContext);
            this.alreadyExistantRecords = new Dictionary<object, ViewpointBillType>();
        }
        /// <summary>
        /// Formats the expense account of each invoice and the GL account of every line, then
        /// numbers the invoices 1 to n. It imports them as one run, keyed by the first invoice's
        /// Number, and returns only the invoices that went in. Null or empty input is returned as
        /// given. The caller's invoice objects are changed in place.
        /// </summary>
        public IList<ViewpointApInvoice> InsertAPInvoices(IList<ViewpointApInvoice> aPInvoices, LogContext logContext)
        {
            this.log.Debug("Beginning AP Invoice insert in to Viewpoint", null, logContext);

            if (aPInvoices == null || !aPInvoices.Any())
            {
                this.log.Debug("This list contains no (0) invoices to insert. Gettin' outta here.",null,logContext);
                return aPInvoices;
            }

            APUITemplate uITemplate = new APUITemplate();
            APULTemplate lTemplate = new APULTemplate();

            List<int> sourceIds = aPInvoices.Select(x => x.OriginalSourceServiceId).Distinct().ToList();

            List<ViewpointApInvoice> succeededInvoices = new List<ViewpointApInvoice>();

            // One connection serves every formatter lookup in the loop and is disposed before the
            // import starts; the import opens its own connections.
            using (SqlConnection connection = this.helper.CreateNewConnection())
            {
                foreach (ViewpointApInvoice invoice in aPInvoices)
                {
                    invoice.ExpenseAccount = this.AccountFormatter.GetFormattedValue(invoice.ExpenseAccount, connection);
                    foreach (ViewpointApInvoiceLine line in invoice.InvoiceLines)
                    {
                        line.GLAccount = this.AccountFormatter.GetFormattedValue(line.GLAccount, connection);
                    }
                }
            }
            List<ViewpointApInvoice> insertList = aPInvoices.ToList();

            // For three invoices this assigns 1, 2 and 3 in list order. The index starts at 1, so
            // the stored number is one-based while the list itself is zero-based.
            for(int i = 1 ; i <= insertList.Count(); i++)
            {
                insertList[i - 1].importSequenceNumber = i;
            }

            List<object> recordsToInsert = insertList.ConvertAll(x => (object)x);

            // The first invoice's Number serves as the import id for staging, cleanup and logging,
            // and every invoice in the list runs under it.
            string invoiceId = aPInvoices.First().Number;

            this.log.Info("inserting AP invoices with importId " + invoiceId, null, logContext);

            // The company comes from the first invoice and is used to format the whole run.
            List<object> insertedInvoices = RunImportProcess(uITemplate, lTemplate, insertList.First().company, recordsToInsert, invoiceId, logContext);
            // RunImportProcess returns null when a step failed and an empty list when every
            // invoice was already present; in both cases succeededInvoices stays empty.
            if (insertedInvoices != null && insertedInvoices.Any())
            { 
                succeededInvoices.AddRange(insertedInvoices.ConvertAll(x => (ViewpointApInvoice)x));
            }
            // The import tables for this id are cleaned whether or not anything was inserted.
            this.helper.CleanIMTables(invoiceId, logContext);           
            return succeededInvoices;
        }
        /// <summary>
        /// Follows the same path as InsertAPInvoices, but first stamps each invoice with this
        /// instance's batch month and formats the income account rather than the expense account.
        /// After a successful import it copies the Viewpoint batch number onto each returned
        /// invoice. The import tables are cleaned only when at least one invoice went in.
        /// </summary>
        public IList<ViewpointArInvoice> InsertArInvoices(IList<ViewpointArInvoice> aRInvoices, LogContext logContext)
        {
            this.log.Debug("Beginning AR invoice insert into Viewpoint", null, logContext);

            if (aRInvoices == null || !aRInvoices.Any())
            {
                this.log.Debug("This list containts no (0) invoices to insert. Gettin' outta here.",null,logContext);
                return aRInvoices;
            }

            foreach (var i in aRInvoices)
            { 
                // Every invoice gets the same month, replacing whatever it carried. The duplicate
                // check reads a record's own month only for the AP template, so AR checks use this
                // instance's month in any case.
                i.batchMonth = new DateTime?(this.batchMonth);
            }

            ARBHTemplate aRBHTemplate = new ARBHTemplate();
            ARBLTemplate aRBLTemplate = new ARBLTemplate();

            List<int> sourceIds = aRInvoices.Select(x => x.OriginalSourceServiceId).Distinct().ToList();

            List<ViewpointArInvoice> succeededInvoices = new List<ViewpointArInvoice>();
            List<ViewpointArInvoice> importList = aRInvoices.ToList();
                // One-based import sequence in list order, so two invoices get 1 and 2.
                for (int i = 1; i <= importList.Count(); i++)
                {
                    importList[i - 1].importSequenceNumber = i;
                }

            this.log.Debug("Validating GL accounts for AR Invoices",null,logContext);
            // Codes are formatted before the invoices are converted to objects, because the staged
            // insert strings are generated from these fields.
            using (SqlConnection conn = this.helper.CreateNewConnection())
            {

                foreach (var invoice in importList)
                {
                    invoice.IncomeAccount = this.AccountFormatter.GetFormattedValue(invoice.IncomeAccount, conn);
                    foreach (var line in invoice.InvoiceLines)
                    {
                        line.GLAccount = this.AccountFormatter.GetFormattedValue(line.GLAccount, conn);
                    }
                }
            }

            List<object> recordsToInsert = importList.ConvertAll(x => (object)x);

            string invoiceId = aRInvoices.First().Number;

            this.log.Info("inserting AR invoices using importId " + invoiceId, null, logContext);
            List<object> insertedInvoices = RunImportProcess(aRBHTemplate, aRBLTemplate, importList.First().company, recordsToInsert, invoiceId, logContext);
            if (insertedInvoices != null && insertedInvoices.Any())
            {
                succeededInvoices.AddRange(insertedInvoices.ConvertAll(x => (ViewpointArInvoice)x));
                // A batch number of 0 or less counts as not found and leaves batchNumber on the
                // invoices unchanged.
                int batchNo = this.importer.RetreiveImportBatchNumber(invoiceId, logContext);
                if (batchNo > 0)
                {
                    foreach (var i in succeededInvoices)
                    { 
                        i.batchNumber = batchNo;
                    }
                }
                this.helper.CleanIMTables(invoiceId,logContext);
            }
            return succeededInvoices;
        }
        /// <summary>
        /// Formats the offset, phase and job codes, then looks up each record's transaction GL
        /// account through a stored procedure. It numbers the records from 1 and imports them under
        /// "IS JCCB" plus the first record's Id, so an Id of 42 gives "IS JCCB42". There is no line
        /// template. On success the batch keeps only the imported records and receives its
        /// Viewpoint batch number. When a step fails or every record already existed, its records
        /// become null. The batch passed in is modified and returned.
        /// </summary>
        public VPBatchelor<JCCBRecord> InsertJCMatBatch(VPBatchelor<JCCBRecord> jCCBBatch, JCCBTemplate template, LogContext logContext)
        {
            if (jCCBBatch == null || jCCBBatch.records == null || !jCCBBatch.records.Any())
            {
                this.log.Debug("No JC Material usage records to insert here.",null,logContext);
                return jCCBBatch;
            }
            // A missing template is logged as an error, and the batch comes back unchanged with
            // its records still set.
            if (template == null)
            {
                this.log.Error("a valid JCCB template was not passed to the database accessor. Gettin' outta here.", null, logContext);
                return jCCBBatch;
            }

            string invoiceId = string.Format("IS JCCB{0}", jCCBBatch.records[0].Id);

            using (SqlConnection con = this.helper.CreateNewConnection())
            {
                foreach (JCCBRecord record in jCCBBatch.records)
                {
                    record.OffsetAccount = this.AccountFormatter.GetFormattedValue(record.OffsetAccount, con);
                    // The formatted phase and job are stored both on the record and in locals,
                    // because the account lookup below must use the formatted forms.
                    string phase = record.PhaseNumber = this.PhaseFormatter.GetFormattedValue(record.PhaseNumber, con);
                    string job = record.JobNumber = this.JobFormatter.GetFormattedValue(record.JobNumber, con);
                    // GetTransactionAccount opens its own connection for each record; it does not
                    // use con.
                    string glAcct = this.GetTransactionAccount(job, phase, record.CostType, record.JobCompany);
                    record.TransactionAccount = glAcct;
                }
            }

            for (int i = 1 ; i <= jCCBBatch.records.Count() ; i++)
            {
                jCCBBatch.records[i-1].ImportSequenceNumber = i;
            }

            List<object> recordsToInsert = jCCBBatch.records.ConvertAll(x => (object)x);

            List<object> insertedRecords = RunImportProcess(template, null, jCCBBatch.Company, recordsToInsert, invoiceId, logContext);

            // Both a null result (a failed step) and an empty list (all records already present)
            // fall into the else branch.
            if (insertedRecords != null && insertedRecords.Count > 0)
            {
                // Unlike the EM and timecard imports, this path does not check the batch number,
                // so a value of 0 or less is stored as returned.
                jCCBBatch.BatchNumber = this.importer.RetreiveImportBatchNumber(invoiceId, logContext);
                jCCBBatch.records = insertedRecords.ConvertAll(x => (JCCBRecord)x);
            }
            else
            {
                jCCBBatch.records = null;
            }

            return jCCBBatch;
        }
        /// <summary>
        /// Runs stored procedure bspJCCAGlacctDflt for one job, phase and cost type in a company,
        /// with the phase group passed as null and override set to "N". It returns the value of the
        /// glacct output parameter. The msg output is declared so the procedure can set it, but it
        /// is never read. A fresh connection is opened and disposed on each call.
        /// </summary>
        private string GetTransactionAccount(string jobCode, string phaseCode, int costType, int companyNumber)
        {
            using (SqlConnection conn = this.GetOpenConnection())
            {
                DynamicParameters p = new DynamicParameters();
                p.Add("jcco", companyNumber);
                p.Add("job", jobCode);
                p.Add("phasegroup", null);
                p.Add("phase", phaseCode);
                p.Add("costtype", costType);
                p.Add("override", "N");
                // Output parameters need declared sizes: 20 characters for the account and 30 for
                // the message. Dapper fills them in after Execute, so Get reads the value the
                // procedure set.
                p.Add("glacct", null, new DbType?(DbType.StringFixedLength), new ParameterDirection?(ParameterDirection.Output), new int?(20), null, null);
                p.Add("msg", null, new DbType?(DbType.String), new ParameterDirection?(ParameterDirection.Output), new int?(30), null, null);
                conn.Execute("bspJCCAGlacctDflt", p, null, null, new CommandType?(CommandType.StoredProcedure));
                return p.Get<string>("glacct");
            }
        }
        /// <summary>
        /// Imports equipment usage in one run per distinct OriginalSourceServiceId, with every run
        /// under the import id "IS EMBF" plus the first record's Id. Before each run it formats the
        /// offset accounts and replaces the revenue code wherever the helper finds one for the
        /// equipment. It returns a new batch that holds only the inserted records plus the batch
        /// number. It returns null when nothing was inserted, and throws when records went in but
        /// no batch number above 0 is found.
        /// </summary>
        public VPBatchelor<EMBFRecord> ImportEMUsageBatch(VPBatchelor<EMBFRecord> batch, EMBFTemplate template, LogContext logContext)
        {
            if (batch == null || !batch.records.Any())
            {
                this.log.Debug("This list containts no (0) Equipment Usage records to insert. Gettin' outta here.",null,logContext);
                return batch;
            }
            // The import id comes from the first record of the whole batch, so every
            // source-service group below shares it.
            string importId = "IS EMBF" + batch.records.First().Id.ToString();

            VPBatchelor<EMBFRecord> insertedBatch = new VPBatchelor<EMBFRecord>(null, template, batch.Company);

            List<int> origServIds = batch.records.Select(x => x.OriginalSourceServiceId).Distinct().ToList();

            // Records from services 5, 5 and 7 give two runs: first the two records from 5, then
            // the one from 7. Each run goes through RunImportProcess with the same import id and
            // its own duplicate check.
            foreach (int origServId in origServIds)
            {
                this.log.Debug(string.Format("inserting Equipment Usage originating from service #{0}", origServId), null, logContext);
                List<EMBFRecord> interBatch = batch.records.Where(x => x.OriginalSourceServiceId == origServId).ToList();

                // The numbering covers the whole batch on every pass, so each record's sequence
                // number is its position in batch.records, not its position within interBatch.
                for (int i = 1; i <= batch.records.Count(); i++)
                {
                    batch.records[i - 1].ImportSequenceNumber = i;
                }

                using (SqlConnection conn = this.helper.CreateNewConnection())
                {
                    foreach (EMBFRecord r in interBatch)
                    {
                        r.OffsetAccount = this.AccountFormatter.GetFormattedValue(r.OffsetAccount, conn);
                        // FindEquipmentRevCode is given the batch company, not the record's own. A
                        // null result keeps the record's existing revenue code.
                        string revCode = this.helper.FindEquipmentRevCode(r.Equipment, batch.Company, logContext);
                        if (revCode != null)
                        {
                            r.Revenuecode = revCode;
                        }
                    }
                }
                List<object> recordsToInsert = interBatch.ConvertAll(x => (object)x);

                // The company passed on is that of the first record in this group.
                List<object> insertedRecords = this.RunImportProcess(template, null, interBatch.First().Company, recordsToInsert, importId, logContext);
                // A failed run returns null, which is treated here as no records instead of
                // stopping the loop, so later groups are still imported.
                insertedBatch.records.AddRange((insertedRecords ?? new List<object>()).ConvertAll(x => (EMBFRecord)x));
            }

            if (insertedBatch.records != null && insertedBatch.records.Any())
            {
                int batchNo = this.importer.RetreiveImportBatchNumber(importId, logContext);
                // A missing batch number is thrown as a NullReferenceException, so callers that
                // catch by type must expect that type here.
                if (batchNo < 1)
                {
                    throw new NullReferenceException("Unable to determine the batch number for this batch; Aborting.");
                }
                insertedBatch.BatchNumber = batchNo;
                return insertedBatch;
            }
            return null;
        }

        /// <summary>
        /// Formats job and phase on every record, numbers the records from 1 and imports them in a
        /// single run with no line template. The batch and its records must be non-null, and the
        /// records non-empty, because the first record's company is read without a check. Returns a
        /// new batch with the inserted records and the batch number, or null when none went in.
        /// </summary>
        public VPBatchelor<PRTBRecord> ImportTimeCardBatch(VPBatchelor<PRTBRecord> batch, PRTBTemplate template, LogContext logContext)
        {
            // The same fixed import id is used on every call, both for the import and for the
            // batch-number lookup.
            string importId = "PRTest";
            VPBatchelor<PRTBRecord> insertedBatch = new VPBatchelor<PRTBRecord>(null, template, batch.Company);

            for (int i = 1; i <= batch.records.Count(); i++)
            {
                batch.records[i - 1].ImportSequenceNumber = i;
            }

            using (SqlConnection conn = this.helper.CreateNewConnection())
            {
                foreach(PRTBRecord r in batch.records)
                {
                    r.Job = this.JobFormatter.GetFormattedValue(r.Job, conn);
                    r.Phase = this.PhaseFormatter.GetFormattedValue(r.Phase, conn);
                }
            }

            List<object> recordsToInsert = batch.records.ConvertAll(x => (object)x);

            // The company comes from the first record, not from batch.Company.
            List<object> insertedRecords = this.RunImportProcess(template, null, batch.records.First().Company, recordsToInsert, importId, logContext);

            if (insertedRecords != null && insertedRecords.Any())
            {
                insertedBatch.records.AddRange(insertedRecords.ConvertAll(x => (PRTBRecord)x));
            }

            // The check after the import mirrors ImportEMUsageBatch: a batch number below 1 aborts
            // with an exception instead of returning a batch without one.
            if (insertedBatch.records != null && insertedBatch.records.Any())
            {
                int batchNo = this.importer.RetreiveImportBatchNumber(importId, logContext);
                if (batchNo < 1)
                {
                    throw new NullReferenceException("Unable to determine the batch number for this batch; Aborting.");
                }
                insertedBatch.BatchNumber = batchNo;
                return insertedBatch;
            }
            return null;
        }
        /// <summary>
        /// Returns, in their original order, the records from dataToInsert for which the helper
        /// finds no match in Viewpoint. Each record's search string comes from the template. A
        /// non-blank result from VerifyRecordInserted means a match; that record is logged and left
        /// out.
        /// </summary>
        private List<object> VerifyRecordNonExistence(IVPImportTemplate template, List<object> dataToInsert, LogContext logContext)
        {
            this.log.Debug("Checking the Viewpoint database to make sure that this data isn't already in there.",null,logContext);

            List<object> unverifiedData = new List<object>();
            foreach (object obj in dataToInsert)
            {
                string verificationSearchParam;
                var objBatchMonth = default(DateTime?);
                // Only the AP header template reads a month from the record itself, taken from
                // either model type. A null month, or any other template, falls back to this
                // instance's batch month.
                if (template is APUITemplate)
                {
                    objBatchMonth = ((obj as ApInvoice)?.BatchMonth ?? (obj as ViewpointApInvoice)?.batchMonth);
                };
                verificationSearchParam = helper.VerifyRecordInserted(template.GetRecordSearchString(obj,objBatchMonth ?? this.batchMonth),logContext);
                if (string.IsNullOrWhiteSpace(verificationSearchParam))
                {
                    unverifiedData.Add(obj);
                }
                else
                {
                    this.log.Debug("matching record found in Viewpoint db for record of type " + template.recordType.ToString() + ". Matching value was " + verificationSearchParam,null,logContext);
                }
            }
            return unverifiedData;
        }
        /// <summary>
        /// Drives one import for a head template and an optional line template. Records already in
        /// Viewpoint are removed and remembered, and the import tables for importId are cleared.
        /// Head rows, and line rows when the head template declares them, are each staged through
        /// the temp table, modified before formatting, formatted for the company and then modified
        /// again. Each step runs only while every earlier one succeeded. Returns null when any step
        /// up to the final procedures fails, an empty list when everything was already present, and
        /// otherwise the records taken as inserted.
        /// </summary>
        private List<object> RunImportProcess(IVPImportTemplate headTemplate, IVPImportTemplate lineTemplate, int company, List<object> objList, string importId, LogContext logContext)
        {

            List<object> vettedObjs = this.VerifyRecordNonExistence(headTemplate, objList, logContext);

            // Except compares with the objects' own equality and also removes repeats, so the list
            // of duplicates holds each skipped object once.
            List<object> dupes = objList.Except(vettedObjs).ToList();
            foreach (object dupe in dupes)
            {
                // Add throws ArgumentException if an earlier call on this instance already
                // recorded the same object as a duplicate.
                alreadyExistantRecords.Add(dupe, headTemplate.recordType);
            }

            // An empty result here means every record was a duplicate. The empty list is returned,
            // so callers see nothing inserted without any failure being reported.
            if (!vettedObjs.Any() && vettedObjs != null)
            {
                this.log.Error("All of the data that we recieved has already shown up in the Viewpoint database.", null,logContext);
                return vettedObjs;
            }
            
            this.log.Debug("Running import process",null,logContext);
            try
            {
                // A cleanup failure is logged and rethrown, so nothing is staged on top of
                // leftover rows.
                this.helper.CleanIMTables(importId, logContext);
            }
            catch (Exception ex)
            {
                this.log.Error("Error cleaning out import tables: " + ex.Message, ex, logContext);
                throw;
            }

            // The initial true is overwritten by the first staging call. From here on each step is
            // guarded by successful, so the first failure skips every later step.
            bool successful = true;
            this.log.Debug("Importing header records",null,logContext);
            // Staging receives insert statements that the template generates for every vetted
            // record, aimed at the temp table and tagged with importId.
            successful = this.importer.RunTempImportProcess(headTemplate.GenerateInsertStringsAndModifiers(vettedObjs, tempTable, importId), tempTable, importId, headTemplate, logContext);
            if (successful && headTemplate.modifyValuesOnImport)
            {
                // Modifiers flagged modifyBeforeFormatting run before FormatImportData and the
                // others run after it. Each group runs in list order and stops at the first
                // modifier that fails.
                foreach (VPImportModifier im in headTemplate.importModifiers.Where(im => im.modifyBeforeFormatting))
                {
                    if (successful)
                    {
                        successful = this.importer.ModifyImportValue(headTemplate, im, logContext);
                    }
                }
            }
            if (successful)
            {
                successful = this.importer.FormatImportData(headTemplate, importId, company, logContext);
            }
            if (successful && headTemplate.modifyValuesOnImport)
            {
                foreach (VPImportModifier im in headTemplate.importModifiers.Where(im => !im.modifyBeforeFormatting))
                {
                    if (successful)
                    {
                        successful = this.importer.ModifyImportValue(headTemplate, im, logContext);
                    }
                }
            }
            // Line rows are staged only when the head template declares lines and a line template
            // is given. The batch imports pass null, so they stage head rows only.
            if (headTemplate.hasLine && lineTemplate != null && successful)
            {
                this.log.Debug("Importing line-item records",null,logContext);
                // The line template receives the same vetted header objects and generates its line
                // rows from them.
                successful = this.importer.RunTempImportProcess(lineTemplate.GenerateInsertStringsAndModifiers(vettedObjs, tempTable, importId), tempTable, importId, lineTemplate,logContext);
                if (successful && lineTemplate.modifyValuesOnImport)
                {
                    foreach (VPImportModifier im in lineTemplate.importModifiers.Where(im => im.modifyBeforeFormatting))
                    {
                        if (successful)
                        {
                            successful = this.importer.ModifyImportValue(lineTemplate, im, logContext);
                        }
                    }
                }
                if (successful)
                {
                    successful = this.importer.FormatImportData(lineTemplate, importId, company, logContext);
                }
                if (successful && lineTemplate.modifyValuesOnImport)
                {
                    foreach (VPImportModifier im in lineTemplate.importModifiers.Where(im => !im.modifyBeforeFormatting))
                    {
                        if (successful)
                        {
                            successful = this.importer.ModifyImportValue(lineTemplate, im, logContext);
                        }
                    }
                }
            }
            if (successful ) 
            {
                // The final procedures run once, keyed on the head template, after head rows and
                // line rows are both ready.
                successful = this.importer.RunFinalImportProcs(importId, headTemplate, logContext);
                if (!successful)
                {
                    this.log.Info("Error encountered while running final import procedures. Checking to see if any of our records were successfully inserted.", null, logContext);
                    // When the final procedures fail, some records may still have landed. The
                    // check runs again, and the records that are no longer missing are returned as
                    // a partial success instead of null. For example, with four vetted records of
                    // which three are now found, those three are returned.
                    List<object> verifiedData = VerifyRecordNonExistence(headTemplate, vettedObjs, logContext);
                    return vettedObjs.Except(verifiedData).ToList();
                }
            }
            // Reached with false only when a step before the final procedures failed.
            if (!successful)
            {
                return null;
            }
            return vettedObjs;
        }
        /// <summary>
        /// Attaches the document's file to the Viewpoint record it belongs to, for the AP (APUI)
        /// and AR (ARBH) record types only. The template builds a key-field search, the helper
        /// returns the matching record's key, and the importer inserts the attachment using the
        /// separate connection string. Returns the document on success. Returns null when the
        /// document or its file is missing, when the key is not found, or when the insert fails.
        /// </summary>
        public ViewpointDocument AttachDocumentToInsertedObject(ViewpointDocument attachmentDocument, string attachmentConnectionString, LogContext logContext)
        {
            if (attachmentDocument != null)
            {
                log.Debug("Adding attachments to imported invoices", null, logContext);
                Dictionary<ViewpointBillType, IVPImportTemplate> recordTypeDictionary = new Dictionary<ViewpointBillType, IVPImportTemplate>();
                // Looking up any other RecordType in this dictionary throws KeyNotFoundException.
                recordTypeDictionary.Add(ViewpointBillType.APUI, new APUITemplate());
                recordTypeDictionary.Add(ViewpointBillType.ARBH, new ARBHTemplate());

                if (attachmentDocument.FileAttachment != null)
                {
                    string keyString = helper.VerifyRecordInserted(recordTypeDictionary[attachmentDocument.RecordType].GenerateKeyFieldString(attachmentDocument),logContext);
                    // A blank key means the target record was not found, so no insert is
                    // attempted.
                    if (!string.IsNullOrWhiteSpace(keyString))
                    {
                        if (importer.InsertAttachment(recordTypeDictionary[attachmentDocument.RecordType], attachmentDocument.Id.ToString(), attachmentDocument.Company, attachmentDocument.FileAttachment.FileNamePlusExtension, attachmentDocument.Description, keyString, attachmentDocument.FileAttachment.FileContent, attachmentConnectionString,logContext))
                        {
                            return attachmentDocument;
                        }
                        else
                        {
                            log.ErrorFormat(logContext,"Unable to insert attachment for {0} Id: {1} into Viewpoint database", attachmentDocument.ConformedTrackingType, attachmentDocument.Id);
                        }
                    }
                    else
                    {
                        log.ErrorFormat(logContext,"Error while trying to add attachment: Unable to retrieve KeyId for {0} Id: {1}",attachmentDocument.ConformedTrackingType,attachmentDocument.Id);
                    }
                }
            }
            return null;
        }
        /// <summary>
        /// Reports, for one bill type, the records that earlier RunImportProcess calls on this
        /// instance skipped as already present. The result maps each conformed record number to a
        /// message, and each entry is also logged. Entries are not removed, so repeated calls
        /// report the same records again. Two skipped records with the same conformed number make
        /// Add throw.
        /// </summary>
        public Dictionary<int, string> ListPreExistantRecords(ViewpointBillType billType, LogContext logContext)
        {
            var typedRecords = alreadyExistantRecords.Where(r => r.Value == billType).ToList();
            Dictionary<int, string> records = new Dictionary<int, string>();
            // Returns an empty dictionary, not null, when no records of this type were skipped.
            if (!typedRecords.Any())
            {
                return records;
            }
            string recordType = RecordTypeConverter.GetFriendlyRecordNameFromBillType(billType);
            IVPImportTemplate recordTemplate = RecordTypeConverter.GetImportTemplateFromBillType(billType);

            log.InfoFormat(logContext,"{0} of the {1} records that we tried to insert already existed in the Viewpoint DB.",typedRecords.Count(),recordType);

            foreach(KeyValuePair<object,ViewpointBillType> recordKVPair in typedRecords)
            {
                // The number comes from the template for the requested bill type, not from the
                // head template that recorded the entry.
                int confRecNum = recordTemplate.GetConformedRecordNumber(recordKVPair.Key);
                string recordMessage = string.Format("{0} record {1} already exists in the Viewpoint Database.", recordType, confRecNum);
                log.Info(recordMessage,null,logContext);
                records.Add(confRecNum,recordMessage);
            }

            return records;
        }

        /// <summary>
        /// Passes an already imported batch to the poster for posting. A null or empty batch, or a
        /// missing template, is logged and ignored. An exception from posting is logged and not
        /// rethrown, so callers get no failure signal from this method.
        /// </summary>
        public void PostBatch<T>(VPBatchelor<T> batch, IVPBatchTemplate template, LogContext logContext)
        {
            if (batch == null || batch.records == null || !batch.records.Any())
            {
                this.log.Error("Error processing batch: No batch was provided.",null,logContext);
                return;
            }
            if (template == null)
            {
                this.log.Error("Error processing batch: No Import Template was provided.",null,logContext);
                return;
            }
            // The poster is created on first use and reused on later calls on this instance.
            if (this.poster == null)
            {
                this.poster = new ViewpointBatchPoster(this.connectionString, this.log);
            }
            this.log.Debug("Attempting to process a batch",null,logContext);

            try
            {
                this.poster.ProcessBatch<T>(batch, template,logContext);
            }
            catch (Exception ex)
            {
                this.log.ErrorFormat("Batch processing failed for {0} batch {1}: {2}", template.recordType, batch.BatchNumber, ex.Message, ex, logContext);
            }
        }

        /// <summary>
        /// Writes each AP line's WorkOrder into the APUL column named by the invoice's
        /// customFieldTarget. Only invoices that name a target and lines that have a work order are
        /// touched. The line row is found by company, batch month and line number, together with
        /// the UISeq of the first APUI header that has the invoice's APRef.
        /// </summary>
        public void UpdateCustomFields(List<ViewpointApInvoice> invoices, LogContext logContext)
        {
            log.Debug("Updating AP Lines to include Work Order field",null,null);

            // No Open call follows, and ExecuteNonQuery needs an open connection, so this helper
            // must return the connection already open.
            using(SqlConnection conn = ViewpointSqlHelper.CreateNewConnection(connectionString))
            {
                foreach (var invoice in invoices.Where(i=>!string.IsNullOrWhiteSpace(i.customFieldTarget)))
                {
                    try
                    { 
                        foreach (var line in invoice.InvoiceLines.Where(l => !string.IsNullOrWhiteSpace(l.WorkOrder)))
                        {
                            // A column name cannot be a parameter, so it goes into the SQL text
                            // inside brackets. Doubling each closing bracket keeps the whole name
                            // inside the bracketed identifier: "WO]X" becomes [WO]]X].
                            string targetColumn = invoice.customFieldTarget.Replace("]", "]]");
                            using (SqlCommand command = new SqlCommand($"UPDATE APUL SET [{targetColumn}] = @WorkOrder WHERE APCo = @APCo AND UIMth = @UIMth AND UISeq = (SELECT TOP 1 UISeq FROM APUI WHERE APCo = @APCo AND UIMth = @UIMth AND APRef = @APRef) AND Line = @Line",conn))
                            {
                                command.Parameters.AddWithValue("@WorkOrder", line.WorkOrder);
                                command.Parameters.AddWithValue("@APCo", invoice.company);
                                // A null batch month or invoice number is sent as DBNull.
                                // Comparing a column to NULL with = is never true in SQL, so no
                                // row would be updated.
                                command.Parameters.AddWithValue("@UIMth", (object)invoice.batchMonth ?? DBNull.Value);
                                command.Parameters.AddWithValue("@APRef", (object)invoice.Number ?? DBNull.Value);
                                command.Parameters.AddWithValue("@Line", line.LineNumber);
                                try
                                {
                                    command.ExecuteNonQuery();
                                }
                                catch (Exception ex)
                                {
                                    log.ErrorFormat($"Error setting field '{invoice.customFieldTarget}' to value {line.WorkOrder} in APUL for invoice '{invoice.Number}', line {line.LineNumber}", ex, logContext);
                                    // The rethrow ends the remaining lines of this invoice. The
                                    // outer empty catch then absorbs it, so later invoices are
                                    // still processed and the caller sees no exception.
                                    throw;
                                }
                            }
                        }
                    }
                    catch (Exception)
                    {

                    }
                }
            }
        }

        /// <summary>
        /// Runs the AR import template script in one transaction and commits it. A failure before
        /// Commit leaves the transaction uncommitted when it is disposed, which rolls it back.
        /// </summary>
        public void PrepArImportTemplate()
        {
            using (SqlConnection connection = this.GetOpenConnection())
            {
                using (SqlTransaction transaction = connection.BeginTransaction())
                {
                    connection.Execute(ImportTemplates.ArImportTemplate, null, transaction, null, null);
                    transaction.Commit();
                }
            }
        }
        /// <summary>
        /// Same pattern as PrepArImportTemplate, using the material-use import template script.
        /// </summary>
        public void PrepMaterialUseImportTemplate()
        {
            using (SqlConnection connection = this.GetOpenConnection())
            {
                using (SqlTransaction transaction = connection.BeginTransaction())
                {
                    connection.Execute(ImportTemplates.MaterialUseImportTemplate, null, transaction, null, null);
                    transaction.Commit();
                }
            }
        }
        /// <summary>
        /// Same pattern as PrepArImportTemplate, using the AP import template script.
        /// </summary>
        public void PrepApImportTemplate()
        {
            using (SqlConnection connection = this.GetOpenConnection())
            {
                using (SqlTransaction transaction = connection.BeginTransaction())
                {
                    connection.Execute(ImportTemplates.ApImportTemplate, null, transaction, null, null);
                    transaction.Commit();
                }
            }
        }
        /// <summary>
        /// Chooses the target table and column map from the runtime type: customers go to bARCM,
        /// vendors to bAPVM, material categories to bHQMC and models to bHQMT. Group numbers come
        /// from the company record. Returns the new row's identity as a string. Non-material
        /// categories throw NotImplementedException and any other type throws
        /// InvalidOperationException. Because this method is not async, both exceptions are thrown
        /// at call time rather than inside the returned task.
        /// </summary>
        public Task<string> Insert<T>(T obj, HQCoRecord companyRecord, Dictionary<string, object> additionalParameters = null)
        {
            if (obj is Customer customer)
            {
                return this.ExecuteInsertAsync(tableName: "bARCM", obj: customer, parameters: GetCustomerParametersForInsert(companyRecord.CustGroup), additionalParameters);
            }
            else if (obj is Vendor vendor)
            {
                return this.ExecuteInsertAsync(tableName: "bAPVM", obj: vendor, parameters: GetVendorParametersForInsert(companyRecord.VendorGroup, companyRecord.HQCo), additionalParameters);
            }
            else if (obj is CategoryModel categoryModel)
            {
                // "Material" is compared case-insensitively, so "material" also matches.
                if (categoryModel.CategoryType.Equals("Material", StringComparison.OrdinalIgnoreCase))
                {
                    return this.ExecuteInsertAsync(tableName: "bHQMC", obj: categoryModel, parameters: GetCategoryParametersForHqMaterialCategoryInsert(companyRecord.MatlGroup), additionalParameters);
                }
                else
                {
                    throw new NotImplementedException($"Category type {categoryModel.CategoryType} not supported for insert");
                }
            }
            else if (obj is ModelModel modelModel)
            {
                return this.ExecuteInsertAsync(tableName: "bHQMT", obj: modelModel, parameters: GetMaterialParametersForHqMaterialInsert(companyRecord.MatlGroup), additionalParameters);
            }

            throw new InvalidOperationException($"No insert method found for type {typeof(T).Name}");
        }

        /// <summary>
        /// Uses the same dispatch as Insert but updates the row with the given KeyID. The update
        /// maps carry only KeyID and descriptive fields, so the codes, groups and flags set on
        /// insert stay unchanged. Unsupported types throw at call time.
        /// </summary>
        public Task Update<T>(T obj, int keyId, Dictionary<string, object> additionalParameters = null)
        {
            if (obj is Customer customer)
            {
                return this.ExecuteUpdateAsync(tableName: "bARCM", obj: customer, parameters: GetCustomerParametersForUpdate(keyId), additionalParameters);
            }
            else if (obj is Vendor vendor)
            {
                return this.ExecuteUpdateAsync(tableName: "bAPVM", obj: vendor, parameters: GetVendorParametersForUpdate(keyId), additionalParameters);
            }
            else if (obj is CategoryModel categoryModel)
            {
                if (categoryModel.CategoryType.Equals("Material", StringComparison.OrdinalIgnoreCase))
                {
                    return this.ExecuteUpdateAsync(tableName: "bHQMC", obj: categoryModel, parameters: GetCategoryParametersForHqMaterialCategoryUpdate(keyId), additionalParameters);
                }
                else
                {
                    throw new NotImplementedException($"Category type {categoryModel.CategoryType} not supported for insert");
                }
            }
            else if (obj is ModelModel modelModel)
            {
                return this.ExecuteUpdateAsync(tableName: "bHQMT", obj: modelModel, parameters: GetMaterialParametersForHqMaterialUpdate(keyId), additionalParameters);
            }

            throw new InvalidOperationException($"No insert method found for {typeof(T).Name}");
        }

        /// <summary>
        /// Opens a connection, builds the UPDATE on a new transaction, runs it and commits. A
        /// failure before Commit disposes the transaction uncommitted, which rolls it back. The
        /// affected row count is not checked, so an unknown KeyID updates nothing and raises no
        /// error.
        /// </summary>
        private async Task ExecuteUpdateAsync<T>(string tableName, T obj, Dictionary<string, Func<T, object>> parameters, Dictionary<string, object> additionalParameters = null)
        {
            using (SqlConnection conn = new SqlConnection(this.connectionString))
            {
                conn.Open();
                using (SqlTransaction trans = conn.BeginTransaction())
                {
                    SqlCommand command = this.GetUpdateSqlCommand(tableName, obj, trans, parameters, additionalParameters);
                    await command.ExecuteNonQueryAsync();
                    trans.Commit();
                }
            }
        }

        /// <summary>
        /// ExecuteScalar returns the first column of the first result, which here is the
        /// SCOPE_IDENTITY() value selected after the insert. ToString turns it into the returned
        /// key.
        /// </summary>
        private async Task<string> ExecuteInsertAsync<T>(string tableName, T obj, Dictionary<string, Func<T, object>> parameters, Dictionary<string, object> additionalParameters = null)
        {
            string result;
            using (SqlConnection conn = new SqlConnection(this.connectionString))
            {
                conn.Open();
                using (SqlTransaction trans = conn.BeginTransaction())
                {
                    SqlCommand command = this.GetInsertSqlCommand(tableName, obj, trans, parameters, additionalParameters);
                    result = (await command.ExecuteScalarAsync()).ToString();
                    trans.Commit();
                }
            }

            return result;
        }

        /// <summary>
        /// The caller owns the returned open connection and must dispose it.
        /// </summary>
        public SqlConnection GetOpenConnection()
        {
            SqlConnection sqlConnection = new SqlConnection(this.connectionString);
            sqlConnection.Open();
            return sqlConnection;
        }

        private SqlCommand GetInsertSqlCommand<T>(string tableName, T obj, SqlTransaction trans, Dictionary<string, Func<T, object>> parameters, Dictionary<string, object> additionalParameters = null)
        {
            List<string> allColumnNames = parameters.Keys.ToList();

            if (additionalParameters != null)
            {
                allColumnNames.AddRange(additionalParameters.Keys);
            }

            string sql = $"INSERT {tableName} ({string.Join(", ", allColumnNames.Select(c => $"[{c}]"))}) " +
                         $"VALUES ({string.Join(", ", allColumnNames.Select(c => $"@{c}"))}) " +
                         $"SELECT SCOPE_IDENTITY()";
            return CreateCommand(obj, trans, parameters, additionalParameters, sql);
        }

        private SqlCommand GetUpdateSqlCommand<T>(string tableName, T obj, SqlTransaction trans, Dictionary<string, Func<T, object>> parameters, Dictionary<string, object> additionalParameters = null)
        {
            var allParameterNames = parameters.Keys.ToList();

            if (additionalParameters != null)
            {
                allParameterNames.AddRange(additionalParameters.Keys);
            }
            
            var setClause = allParameterNames.Where(p => p != "KeyID").Select(p => $"{p} = @{p}");
            string sql = $"UPDATE {tableName} SET {string.Join(", ", setClause)} WHERE KeyID = @KeyID";
            return CreateCommand(obj, trans, parameters, additionalParameters, sql);
        }

        /// <summary>
        /// Each mapped function is evaluated here against obj, so values such as the next customer
        /// number are queried at this point, before the command runs. Any null value, mapped or
        /// additional, is sent as DBNull.
        /// </summary>
        private static SqlCommand CreateCommand<T>(T obj, SqlTransaction trans, Dictionary<string, Func<T, object>> parameters, Dictionary<string, object> additionalParameters, string sql)
        {
            SqlCommand command = new SqlCommand(sql, trans.Connection, trans);
            foreach (var param in parameters)
            {
                command.Parameters.AddWithValue($"@{param.Key}", param.Value(obj) ?? DBNull.Value);
            }
            
            if (additionalParameters != null)
            {
                foreach (var param in additionalParameters)
                {
                    command.Parameters.AddWithValue($"@{param.Key}", param.Value ?? DBNull.Value);
                }
            }

            return command;
        }

        #region Customer

        /// <summary>
        /// Returns one more than the highest customer number in the group, so a highest number of
        /// 40 gives 41. ISNULL makes an empty group return 2. The query uses its own connection,
        /// outside the insert's transaction.
        /// </summary>
        private int GetNextCustomerNumberForGroup(int customerGroup)
        {
            using (SqlConnection conn = new SqlConnection(this.connectionString))
            {
                conn.Open();

                SqlCommand command = new SqlCommand("SELECT ISNULL(MAX(Customer), 1) FROM bARCM WHERE CustGroup = @CustGroup", conn);
                command.Parameters.AddWithValue("@CustGroup", customerGroup);
                return 1 + (int)command.ExecuteScalar();
            }
        }

        /// <summary>
        /// Column map for a new bARCM row: the group and next number, the name and an upper-case
        /// sort name cut to the lengths shown, fixed flag and status codes, and the address fields.
        /// The main address fields come from the shipping address, or from the billing address when
        /// there is no shipping address. The Bill fields always come from the billing address.
        /// </summary>
        private Dictionary<string, Func<Customer, object>> GetCustomerParametersForInsert(int customerGroup)
        {
            return new Dictionary<string, Func<Customer, object>>
            {
                { "CustGroup", c => customerGroup },
                { "Customer", c => GetNextCustomerNumberForGroup(customerGroup) },
                { "Name", c => c.Name.Truncate(maxLength: 60) },
                { "SortName", c => c.Name.Truncate(maxLength: 15).ToUpper() },
                { "TempYN", c => "N" },
                { "Status", c => "A" },
                { "SelPurge", c => "N" },
                { "StmntPrint", c => "N" },
                { "StmtType", c => "O" },
                { "FCType", c => "N" },
                { "Contact", c => c.ContactName.Truncate(maxLength: 30) },
                { "Address", c => (c.ShippingAddress ?? c.BillingAddress)?.Address1.Truncate(maxLength: 60) },
                { "Address2", c => (c.ShippingAddress ?? c.BillingAddress)?.Address2.Truncate(maxLength: 60) },
                { "City", c => (c.ShippingAddress ?? c.BillingAddress)?.City.Truncate(maxLength: 30) },
                { "State", c => (c.ShippingAddress ?? c.BillingAddress)?.State.Truncate(maxLength: 4) },
                { "Zip", c => (c.ShippingAddress ?? c.BillingAddress)?.Zip.Truncate(maxLength: 12) },
                { "Country", c => (c.ShippingAddress ?? c.BillingAddress)?.Country.Truncate(maxLength: 2) },
                { "BillAddress", c => c.BillingAddress?.Address1.Truncate(maxLength: 60) },
                { "BillAddress2", c => c.BillingAddress?.Address2.Truncate(maxLength: 60) },
                { "BillCity", c => c.BillingAddress?.City.Truncate(maxLength: 30) },
                { "BillState", c => c.BillingAddress?.State.Truncate(maxLength: 4) },
                { "BillZip", c => c.BillingAddress?.Zip.Truncate(maxLength: 12) },
                { "BillCountry", c => c.BillingAddress?.Country.Truncate(maxLength: 2) }
            };
        }

        /// <summary>
        /// Column map for a customer update. KeyID selects the row and the name, contact and
        /// address fields are rewritten with the same fallback and lengths as on insert.
        /// </summary>
        private Dictionary<string, Func<Customer, object>> GetCustomerParametersForUpdate(int keyId)
        {
            return new Dictionary<string, Func<Customer, object>>
            {
                { "KeyID", c => keyId },
                { "Name", c => c.Name.Truncate(maxLength: 60) },
                { "SortName", c => c.Name.Truncate(maxLength: 15).ToUpper() },
                { "Contact", c => c.ContactName.Truncate(maxLength: 30) },
                { "Address", c => (c.ShippingAddress ?? c.BillingAddress)?.Address1.Truncate(maxLength: 60) },
                { "Address2", c => (c.ShippingAddress ?? c.BillingAddress)?.Address2.Truncate(maxLength: 60) },
                { "City", c => (c.ShippingAddress ?? c.BillingAddress)?.City.Truncate(maxLength: 30) },
                { "State", c => (c.ShippingAddress ?? c.BillingAddress)?.State.Truncate(maxLength: 4) },
                { "Zip", c => (c.ShippingAddress ?? c.BillingAddress)?.Zip.Truncate(maxLength: 12) },
                { "Country", c => (c.ShippingAddress ?? c.BillingAddress)?.Country.Truncate(maxLength: 2) },
                { "BillAddress", c => c.BillingAddress?.Address1.Truncate(maxLength: 60) },
                { "BillAddress2", c => c.BillingAddress?.Address2.Truncate(maxLength: 60) },
                { "BillCity", c => c.BillingAddress?.City.Truncate(maxLength: 30) },
                { "BillState", c => c.BillingAddress?.State.Truncate(maxLength: 4) },
                { "BillZip", c => c.BillingAddress?.Zip.Truncate(maxLength: 12) },
                { "BillCountry", c => c.BillingAddress?.Country.Truncate(maxLength: 2) }
            };
        }

        #endregion Customer

        #region Vendor

        /// <summary>
        /// Same rule as for customers: one more than the highest vendor number in the group, and 2
        /// for an empty group. It runs on its own connection.
        /// </summary>
        private int GetNextVendorNumberForGroup(int vendorGroup)
        {
            using (SqlConnection conn = new SqlConnection(this.connectionString))
            {
                conn.Open();

                SqlCommand command = new SqlCommand("SELECT ISNULL(MAX(Vendor), 1) FROM bAPVM WHERE VendorGroup = @VendorGroup", conn);
                command.Parameters.AddWithValue("@VendorGroup", vendorGroup);
                return 1 + (int)command.ExecuteScalar();
            }
        }

        /// <summary>
        /// Column map for a new bAPVM row. GLCo takes the company number passed from Insert, and
        /// the remaining flags are fixed values. Addresses use the shipping address with a fallback
        /// to billing, and there are no separate billing columns.
        /// </summary>
        private Dictionary<string, Func<Vendor, object>> GetVendorParametersForInsert(int vendorGroup, int company)
        {
            return new Dictionary<string, Func<Vendor, object>>
            {
                { "VendorGroup", c => vendorGroup },
                { "Vendor", c => GetNextVendorNumberForGroup(vendorGroup) },
                { "Name", c => c.Name.Truncate(maxLength: 60) },
                { "SortName", c => c.Name.Truncate(maxLength: 15).ToUpper() },
                { "TempYN", c => "N" },
                { "Type", c => "R" },
                { "Purge", c => "N" },
                { "GLCo", c => company },
                { "V1099YN", c => "N" },
                { "ActiveYN", c => "Y" },
                { "EFT", c => "N" },
                { "AuditYN", c => "Y" },
                { "Contact", c => c.ContactName.Truncate(maxLength: 30) },
                { "Address", c => (c.ShippingAddress ?? c.BillingAddress)?.Address1.Truncate(maxLength: 60) },
                { "Address2", c => (c.ShippingAddress ?? c.BillingAddress)?.Address2.Truncate(maxLength: 60) },
                { "City", c => (c.ShippingAddress ?? c.BillingAddress)?.City.Truncate(maxLength: 30) },
                { "State", c => (c.ShippingAddress ?? c.BillingAddress)?.State.Truncate(maxLength: 4) },
                { "Zip", c => (c.ShippingAddress ?? c.BillingAddress)?.Zip.Truncate(maxLength: 12) },
                { "Country", c => (c.ShippingAddress ?? c.BillingAddress)?.Country.Truncate(maxLength: 2) }
            };
        }

        /// <summary>
        /// Column map for a vendor update: KeyID for the WHERE clause, plus the name, contact and
        /// address fields.
        /// </summary>
        private Dictionary<string, Func<Vendor, object>> GetVendorParametersForUpdate(int keyId)
        {
            return new Dictionary<string, Func<Vendor, object>>
            {
                { "KeyID", c => keyId },
                { "Name", c => c.Name.Truncate(maxLength: 60) },
                { "SortName", c => c.Name.Truncate(maxLength: 15).ToUpper() },
                { "Contact", c => c.ContactName.Truncate(maxLength: 30) },
                { "Address", c => (c.ShippingAddress ?? c.BillingAddress)?.Address1.Truncate(maxLength: 60) },
                { "Address2", c => (c.ShippingAddress ?? c.BillingAddress)?.Address2.Truncate(maxLength: 60) },
                { "City", c => (c.ShippingAddress ?? c.BillingAddress)?.City.Truncate(maxLength: 30) },
                { "State", c => (c.ShippingAddress ?? c.BillingAddress)?.State.Truncate(maxLength: 4) },
                { "Zip", c => (c.ShippingAddress ?? c.BillingAddress)?.Zip.Truncate(maxLength: 12) },
                { "Country", c => (c.ShippingAddress ?? c.BillingAddress)?.Country.Truncate(maxLength: 2) }
            };
        }

        #endregion Vendor

        #region Material Category

        /// <summary>
        /// Returns the Category of the bHQMC row with this KeyID as a string. ExecuteScalar gives
        /// null when no row matches, so both that case and a NULL column return null.
        /// </summary>
        public string GetMaterialCategoryNumberByKeyId(int keyId)
        {
            using (SqlConnection conn = new SqlConnection(this.connectionString))
            {
                conn.Open();

                SqlCommand command = new SqlCommand("SELECT Category FROM bHQMC WHERE KeyID = @KeyID", conn);
                command.Parameters.AddWithValue("@KeyID", keyId);
                var result = command.ExecuteScalar();
                
                return result == null || result == DBNull.Value ? null : result.ToString();
            }
        }

        /// <summary>
        /// Only numeric categories count, and they are cast to int for MAX. With categories 7 and
        /// 12 the next is "13", and an empty group gives "2".
        /// </summary>
        private string GetNextMaterialCategoryNumberForGroup(int materialGroup)
        {
            using (SqlConnection conn = new SqlConnection(this.connectionString))
            {
                conn.Open();

                SqlCommand command = new SqlCommand("SELECT ISNULL(MAX(CAST(Category as int)), 1) FROM bHQMC WHERE MatlGroup = @MaterialGroup AND ISNUMERIC(Category) = 1", conn);
                command.Parameters.AddWithValue("@MaterialGroup", materialGroup);
                int result = 1 + int.Parse(command.ExecuteScalar().ToString());
                return result.ToString();
            }
        }

        /// <summary>
        /// Same rule for bHQMT materials, with the number passed through WithLeftPadding(10) before
        /// it is returned.
        /// </summary>
        private string GetNextMaterialNumberForGroup(int materialGroup)
        {
            using (SqlConnection conn = new SqlConnection(this.connectionString))
            {
                conn.Open();

                SqlCommand command = new SqlCommand("SELECT ISNULL(MAX(CAST(Material as int)), 1) FROM bHQMT WHERE MatlGroup = @MaterialGroup AND ISNUMERIC(Material) = 1", conn);
                command.Parameters.AddWithValue("@MaterialGroup", materialGroup);
                int result = 1 + int.Parse(command.ExecuteScalar().ToString());
                return result.ToString().WithLeftPadding(10);
            }
        }

        /// <summary>
        /// Column map for a new bHQMC category: the material group, the next numeric category for
        /// that group, and the description cut to 30 characters.
        /// </summary>
        private Dictionary<string, Func<CategoryModel, object>> GetCategoryParametersForHqMaterialCategoryInsert(int materialGroup)
        {
            return new Dictionary<string, Func<CategoryModel, object>>
            {
                { "MatlGroup", c => materialGroup },
                { "Category", c => GetNextMaterialCategoryNumberForGroup(materialGroup) },
                { "Description", c => c.Description.Truncate(maxLength: 30) }
            };
        }

        /// <summary>
        /// Update map for a category. Only the description changes, on the row chosen by KeyID.
        /// </summary>
        private Dictionary<string, Func<CategoryModel, object>> GetCategoryParametersForHqMaterialCategoryUpdate(int keyId)
        {
            return new Dictionary<string, Func<CategoryModel, object>>
            {
                { "KeyID", c => keyId },
                { "Description", c => c.Description.Truncate(maxLength: 30) }
            };
        }

        #endregion Material Category

        #region Model (Material)

        /// <summary>
        /// Column map for a new bHQMT material: the description cut to 30 characters, the group and
        /// the next material number, plus fixed defaults. These include EA as the unit of measure,
        /// zero cost, price and discount rate, and stocked and active set to Y.
        /// </summary>
        private Dictionary<string, Func<ModelModel, object>> GetMaterialParametersForHqMaterialInsert(int materialGroup)
        {
            return new Dictionary<string, Func<ModelModel, object>>
            {
                { "Description", c => c.Description.Truncate(maxLength: 30) },
                { "MatlGroup", c => materialGroup },
                { "Material", c => GetNextMaterialNumberForGroup(materialGroup) },
                { "StdUM", c => "EA" },
                { "Cost", m => 0 },
                { "CostECM", m => "E" },
                { "Price", m => 0 },
                { "PriceECM", m => "E" },
                { "PurchaseUM", m => "EA" },
                { "SalesUM", m => "EA" },
                { "PayDiscType", m => "N" },
                { "Stocked", m => "Y" },
                { "Taxable", m => "N" },
                { "Active", m => "Y" },
                { "Type", m => "S" },
                { "PayDiscRate", m => 0 }
            };
        }

        /// <summary>
        /// Update map for a material. Only the description changes, on the row chosen by KeyID.
        /// </summary>
        private Dictionary<string, Func<ModelModel, object>> GetMaterialParametersForHqMaterialUpdate(int keyId)
        {
            return new Dictionary<string, Func<ModelModel, object>>
            {
                { "KeyID", c => keyId },
                { "Description", c => c.Description.Truncate(maxLength: 30) }
            };
        }

        #endregion Model (Material)
    }
}
