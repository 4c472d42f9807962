/*
 * Imports batches of job-cost material usage, equipment usage and time entries into the Viewpoint
 * database and attaches documents to records already there. The public batch methods first
 * normalize account, phase, job and revenue codes in place, then pass the records to
 * RunImportProcess. RunImportProcess drops records already in the database, clears and fills
 * staging tables under an "IS ..." import id, applies modifiers and formatting in a fixed order,
 * and runs the final import procedures. Records found to already exist are added to
 * AlreadyExistantRecords, which ListPreExistantRecords later reads to build one message per
 * record. After an import, the batch number is looked up by the same import id.
 */
using Dapper;
using GnetLogger;
using PriviNia.Partners.Selrotix.DatabaseAccessors.VPClasses;
using PriviNia.Partners.Selrotix.DatabaseAccessors.VPTemplates;
using PriviNia.Partners.Selrotix.Models;
using PriviNia.Partners.Selrotix.SqlHelper;
using System;
using System.Collections.Generic;
using System.Data;
using System.Data.SqlClient;
using System.Linq;

namespace PriviNia.Partners.Selrotix.DatabaseAccessors
{
    public partial class ViewpointDatabaseMutator
    {
        /// <summary>
        /// Returns the same batch object it was given, changed in place. Codes are formatted on
        /// each record, BatchNumber is set, and Records is replaced by the records the import
        /// reports as inserted. A null or empty batch, or a null template, is logged and returned
        /// unchanged.
        /// </summary>
        public VPBatchelor<MaterialUsage> InsertJCMatBatch(VPBatchelor<MaterialUsage> jCCBBatch, JCCBTemplate template)
        {
            // The null-conditional covers both a null batch and a null Records list, so a null
            // batch comes back as null.
            if (jCCBBatch?.Records == null || !jCCBBatch.Records.Any())
            {
                Log.Debug("No JC Material usage records to insert here.");
                return jCCBBatch;
            }
            if (template == null)
            {
                Log.Error("a valid JCCB template was not passed to the database accessor. Gettin' outta here.");
                return jCCBBatch;
            }

            // format and lookup company-specific information
            string batchId = $"IS JCCB{jCCBBatch.Records[0].ServiceDbId}";
            // The import id comes from the first record's ServiceDbId, so ServiceDbId 42 gives "IS
            // JCCB42". That id is later used to clean the staging tables and to look up the batch
            // number. A single connection serves every formatter call in the loop.
            using (SqlConnection conn = SqlHelper.CreateNewConnection())
            {
                // format necessary fields
                foreach (MaterialUsage record in jCCBBatch.Records)
                {
                    // Formatted values overwrite the record's own fields, so the caller sees the
                    // formatted codes afterward.
                    record.OffsetAccount = AccountFormatter.GetFormattedValue(record.OffsetAccount, conn);
                    // Only the first non-null source is used, in this order: Phase, then JobPhase,
                    // then the flat PhaseCode. That source's code is formatted, written back to
                    // it, and kept for the GL account lookup. If all three are null,
                    // formattedPhaseCode stays null.
                    string formattedPhaseCode = null;

                    // we handle the phase codes differently depending on the billing source
                    if (record.Phase != null)
                    {
                        formattedPhaseCode = record.Phase.PhaseCode = PhaseFormatter.GetFormattedValue(record.Phase.PhaseCode, conn);
                    }
                    else if (record.JobPhase != null)
                    {
                        formattedPhaseCode = record.JobPhase.PhaseCode = PhaseFormatter.GetFormattedValue(record.JobPhase.PhaseCode, conn);
                    }
                    else if (record.PhaseCode != null)
                    {
                        formattedPhaseCode = record.PhaseCode = PhaseFormatter.GetFormattedValue(record.PhaseCode, conn);
                    }

                    // The job code is formatted and written back, and it is reused for the default
                    // GL account lookup below. record.Job is dereferenced here for every record.
                    string formattedJobCode = record.Job.JobCode = JobFormatter.GetFormattedValue(record.Job.JobCode, conn);

                    // A default GL account is fetched only when a phase was found and no
                    // transaction account was supplied. In every other case the existing
                    // transaction account, even a blank one, is passed through the account
                    // formatter.
                    if (formattedPhaseCode != null && string.IsNullOrWhiteSpace(record.TransactionAccount))
                    {
                        // GetTransactionAccount opens its own connection rather than using conn.
                        // It receives the already formatted job and phase codes.
                        string transAcct = GetTransactionAccount(formattedJobCode, formattedPhaseCode, record.CostType, record.Job.Company);
                        record.TransactionAccount = transAcct;
                    }
                    else
                    {
                        record.TransactionAccount = AccountFormatter.GetFormattedValue(record.TransactionAccount, conn);
                    }
                }
            }

            // insert main record
            List<MaterialUsage> headerRecordResults = RunImportProcess(template, null, jCCBBatch.Company, jCCBBatch, batchId);

            // Get the BatchNumber we just inserted
            if (jCCBBatch.Records != null && jCCBBatch.Records.Count > 0)
            {
                // The batch number is looked up by import id even when the import returned null.
                jCCBBatch.BatchNumber = Importer.RetreiveImportBatchNumber(batchId);
                // ConvertAll with an identity lambda produces a new list holding the same record
                // objects. Pre-existing records are therefore dropped from the batch. When the
                // import returned null, the formatted original records stay in place.
                if (headerRecordResults != null)
                    jCCBBatch.Records = headerRecordResults.ConvertAll(x => x);
            }
            else
            {
                jCCBBatch.Records = null;
            }

            return jCCBBatch;
        }

        /// <summary>
        /// Returns the requested RFI number when it is not blank and no bPMRI row for the formatted
        /// project has the same trimmed RFI. Otherwise it asks vspPMGetNextPMDocNum for the next
        /// document number.
        /// </summary>
        private string GetNextRfiNumber(string jobCode, int companyNumber, string rfiNumber)
        {
            // first grab the formatted jobcode
            using (SqlConnection conn = GetOpenConnection())
            {
                // This formatter overload takes no connection, unlike the calls in the batch
                // methods.
                string formattedJob = JobFormatter.GetFormattedValue(jobCode);
                // Both sides are trimmed, so " 12 " matches a stored "12".
                if (!conn.Query("SELECT * FROM bPMRI WHERE LTRIM(RTRIM(RFI)) = @rfi AND Project = @project", new { rfi = rfiNumber.Trim(), project = formattedJob }).Any()
                    &&  !string.IsNullOrWhiteSpace(rfiNumber))
                    return rfiNumber;

                // form and pmdoc are both "RFI". docnumber is declared as a 10-character output
                // parameter and receives the result of the procedure.
                DynamicParameters dParams = new DynamicParameters(new
                {
                    form = "RFI",
                    pmcompany = companyNumber,
                    project = formattedJob,
                    pmdoc = "RFI"
                });
                dParams.Add("docnumber", null, DbType.AnsiStringFixedLength, ParameterDirection.Output, 10);
                dParams.Add("errmsg", null, null, ParameterDirection.Output, 255);
                conn.Execute("vspPMGetNextPMDocNum", dParams, null, null, CommandType.StoredProcedure);

                return dParams.Get<string>("docnumber");
            }
        }

        /// <summary>
        /// Asks bspJCCAGlacctDflt for the default GL account of a company, job, phase and cost
        /// type, with override set to "N". It returns the procedure's glacct output, which is
        /// declared at up to 20 characters.
        /// </summary>
        private string GetTransactionAccount(string jobCode, string phaseCode, int costType, int companyNumber)
        {
            // get the dependant params to run the stored procedure to shove things in
            using (SqlConnection conn = GetOpenConnection())
            {
                DynamicParameters dParams = new DynamicParameters();

                dParams.Add("jcco", companyNumber);
                dParams.Add("job", jobCode);
                // Added without a value, so the procedure receives phasegroup as null.
                dParams.Add("phasegroup");
                dParams.Add("phase", phaseCode);
                dParams.Add("costtype", costType);
                dParams.Add("override", "N");
                dParams.Add("glacct", dbType: DbType.StringFixedLength, direction: ParameterDirection.Output, size: 20);
                dParams.Add("msg", dbType: DbType.String, direction: ParameterDirection.Output, size: 30);

                conn.Execute("bspJCCAGlacctDflt", dParams, commandType: CommandType.StoredProcedure);

                return dParams.Get<string>("glacct");
            }
        }

        /// <summary>
        /// Unlike the material batch, this returns a new batch holding only the imported records.
        /// It returns null when nothing was imported. The company passed to the import is taken
        /// from the first record's Job, not from batch.Company.
        /// </summary>
        public VPBatchelor<EquipmentUsage> ImportEMUsageBatch(VPBatchelor<EquipmentUsage> batch, EMBFTemplate template)
        {
            // Only a null batch is checked, so batch.Records must not be null.
            if (batch == null || !batch.Records.Any())
            {
                Log.Debug("This list containts no (0) Equipment Usage records to insert. Gettin' outta here.");
                return batch;
            }

            // define template radicalities
            string batchId = "IS EMBF" + batch.Records.First().ServiceDbId.ToString();

            // Starts with no records of its own. Its Records receive only what RunImportProcess
            // reports as inserted, and it keeps the template, company and month of the incoming
            // batch.
            VPBatchelor<EquipmentUsage> returnedBatch = new VPBatchelor<EquipmentUsage>(null, template, batch.Company, batch.BatchMonth);

            using (SqlConnection conn = SqlHelper.CreateNewConnection())
            {
                foreach (EquipmentUsage record in batch.Records)
                {
                    // Both accounts are formatted in place. There is no GL default lookup here,
                    // unlike the material batch.
                    record.OffsetAccount = AccountFormatter.GetFormattedValue(record.OffsetAccount, conn);
                    record.TransactionAccount = AccountFormatter.GetFormattedValue(record.TransactionAccount, conn);

                    // we need to go look this guy up to see if we can get the individual revenue code
                    if (string.IsNullOrWhiteSpace(record.RevenueCode))
                    {
                        // The revenue code is looked up only when it is blank. A null lookup
                        // result leaves it blank.
                        string revCode = SqlHelper.FindEquipmentRevCode(record.Equipment.EquipmentCode, record.Equipment.Company);
                        if (revCode != null)
                            record.RevenueCode = revCode;
                    }
                }
            }

            // insert main record
            List<EquipmentUsage> headerRecordResults = RunImportProcess(template, null, batch.Records.First().Job.Company, batch, batchId);

            // add the batch info to our passed in template
            if (headerRecordResults != null)
                returnedBatch.Records.AddRange(headerRecordResults);

            // The batch number is fetched only when at least one record was imported. A value
            // below 1 is treated as a failure and thrown.
            if (returnedBatch.Records != null && returnedBatch.Records.Any())
            {
                int batchNumber = this.Importer.RetreiveImportBatchNumber(batchId);
                if (batchNumber < 1)
                    throw new NullReferenceException("Unable to determine the batch number for this batch; Aborting.");

                returnedBatch.BatchNumber = batchNumber;
                return returnedBatch;
            }

            // Reached when the import failed (null) or when every record already existed (empty
            // list).
            return null;
        }

        /// <summary>
        /// Expects at least one record, because the import id is built from the first record's
        /// ServiceDbId. No fields are formatted before the import. The return and throw rules match
        /// ImportEMUsageBatch.
        /// </summary>
        public VPBatchelor<TimeEntry> ImportTimeCardBatch(VPBatchelor<TimeEntry> batch, PRTBTemplate template)
        {
            string batchId = $"IS PRTB{batch.Records.First().ServiceDbId.ToString()}";

            VPBatchelor<TimeEntry> importedBatch = new VPBatchelor<TimeEntry>(null, template, batch.Company, batch.BatchMonth);

            List<TimeEntry> headerRecordResults = RunImportProcess(template, null, batch.Company, batch, batchId);

            // Get the BatchNumber we just inserted
            if (headerRecordResults != null && headerRecordResults.Any())
            {
                importedBatch.Records.AddRange(headerRecordResults.ConvertAll(e => e));
            }

            if (importedBatch.Records != null && importedBatch.Records.Any())
            {
                int batchNumber = this.Importer.RetreiveImportBatchNumber(batchId);
                if (batchNumber < 1)
                    throw new NullReferenceException("Unable to determine the batch number for this batch; Aborting.");

                importedBatch.BatchNumber = batchNumber;
                return importedBatch;
            }

            return null;
        }
        /// <summary>
        /// Keeps, in their original order, the records whose search string finds no match in
        /// Viewpoint. The search string uses this class's BatchMonth, not the batch's own month.
        /// For example, with three records where the second already exists, the first and third are
        /// returned.
        /// </summary>
        List<T> VerifyRecordNonExistence<T>(IVPImportTemplate template, List<T> dataToInsert)
        {
            Log.Debug("Checking the Viewpoint database to make sure that this data isn't already in there.");

            List<T> returnedList = new List<T>();
            foreach (T record in dataToInsert)
            {
                string result = SqlHelper.VerifyRecordInserted(template.GetRecordSearchString(record, BatchMonth));

                // A blank lookup result means no match was found, so the record is kept for
                // insertion.
                if (string.IsNullOrWhiteSpace(result))
                    returnedList.Add(record);
                else
                    Log.Debug($"matching record found in Viewpoint db for record of type {template.recordType.ToString()}. Matching value was " + result);
            }
            return returnedList;
        }

        /// <summary>
        /// Wraps a plain list in a batch dated today, then runs the same pipeline.
        /// </summary>
        List<T> RunImportProcess<T>(IVPImportTemplate<T> headTemplate, IVPImportTemplate<T> lineTemplate, int company, List<T> objectsToInsert, string importId)
        {
            VPBatchelor<T> batchelor = new VPBatchelor<T>(objectsToInsert, headTemplate, company, DateTime.Today);
            return RunImportProcess<T>(headTemplate, lineTemplate, company, batchelor, importId);
        }
        /// <summary>
        /// Outcomes: an empty list if every record already exists, and null if any stage fails
        /// before the final procedures. If only the final procedures fail, it returns the records
        /// that now exist anyway. Otherwise it returns all records that were not already present. A
        /// failure while cleaning the staging tables is rethrown.
        /// </summary>
        List<T> RunImportProcess<T>(IVPImportTemplate<T> headTemplate, IVPImportTemplate<T> lineTemplate, int company, VPBatchelor<T> batchelor, string importId)
        {
            List<T> dataToInsert = batchelor.Records;
            //Search for any records that already exists in the Viewpoint database based on headTemplate.GetRecordSearchString
            List<T> successfullyInsertedRecs = VerifyRecordNonExistence(headTemplate, dataToInsert);

            // if what you get back doesn't match what you expect, print them out and track them for later
            IEnumerable<T> preExistantRecords = dataToInsert.Except(successfullyInsertedRecs);
            // Except uses default equality and yields distinct items. Each pre-existing record is
            // stored with the header template's record type, so ListPreExistantRecords can later
            // filter by bill type.
            foreach (T record in preExistantRecords)
            {
                object boxedRec = record;
                AlreadyExistantRecords.Add(boxedRec, headTemplate.recordType);
            }

            // An empty list rather than null, so callers can tell "nothing new" apart from a
            // failed import.
            if (!successfullyInsertedRecs.Any())
            {
                Log.Error("All of the data that we recieved has already shown up in the Viewpoint database.");
                return successfullyInsertedRecs;
            }

            Log.Debug("Running import process");
            // first clean out our temp tables so we don't get any SQL errors from duplicated import tags
            try
            {
                // The staging rows for this import id are cleared first. The id depends only on
                // ServiceDbId, so a repeated run would otherwise collide with rows left by the
                // earlier one.
                SqlHelper.CleanIMTables(importId);
            }
            catch (Exception ex)
            {
                Log.Error("Error cleaning out import tables: " + ex.Message, ex);
                throw;
            }

            // This flag gates every later stage. Once it is false, each remaining step is skipped
            // and the method ends by returning null.
            bool importSucceeded = true;

            // Header rows are generated from the whole batch, including records already found in
            // Viewpoint, and staged into tempTable under importId.
            Log.Debug("Importing header records");
            // import the header records (as well as write any errors into the viewpoint INError table)
            importSucceeded = Importer.RunTempImportProcess(headTemplate.GenerateInsertStringsAndModifiers(batchelor, tempTable, importId), tempTable, importId, headTemplate);

            // if so, modify import values of the header records
            if (importSucceeded && headTemplate.modifyValuesOnImport)
            {
                // Modifiers marked modifyBeforeFormatting run before FormatImportData and the rest
                // run after it. The loop keeps iterating after a failure, but the guard stops any
                // further modifier from running.
                foreach (VPImportModifier modifier in headTemplate.importModifiers.Where(im => im.modifyBeforeFormatting))
                {
                    if (importSucceeded)
                        importSucceeded = Importer.ModifyImportValue(headTemplate, modifier);
                }
            }

            // if so, format import values of the header records
            if (importSucceeded)
                importSucceeded = Importer.FormatImportData(headTemplate, importId, company);

            // if so, modify import values of the header records
            if (importSucceeded && headTemplate.modifyValuesOnImport)
            {
                // These modifiers run on values that have already been formatted.
                foreach (VPImportModifier modifier in headTemplate.importModifiers.Where(im => !im.modifyBeforeFormatting))
                {
                    if (importSucceeded)
                        importSucceeded = Importer.ModifyImportValue(headTemplate, modifier);
                }
            }

            // if necessary, import Line item records 
            if (headTemplate.hasLine && lineTemplate != null && importSucceeded)
            {
                // Line items are staged only when the header template says it has lines and a line
                // template was given. The batch methods above pass null, so this branch does not
                // run from them.
                Log.Debug("Importing line-item records");
                importSucceeded = Importer.RunTempImportProcess(lineTemplate.GenerateInsertStringsAndModifiers(batchelor, tempTable, importId), tempTable, importId, lineTemplate);

                // if so, modify import values of the line items
                if (importSucceeded && lineTemplate.modifyValuesOnImport)
                {
                    foreach (VPImportModifier modifier in lineTemplate.importModifiers.Where(im => im.modifyBeforeFormatting))
                    {
                        if (importSucceeded)
                            importSucceeded = Importer.ModifyImportValue(lineTemplate, modifier);
                    }
                }

                // if so, format import values of the line items
                if (importSucceeded)
                    importSucceeded = Importer.FormatImportData(lineTemplate, importId, company);

                // if so, modify import values of the line items
                if (importSucceeded && lineTemplate.modifyValuesOnImport)
                {
                    foreach (VPImportModifier modifier in lineTemplate.importModifiers.Where(im => !im.modifyBeforeFormatting))
                    {
                        if (importSucceeded)
                            importSucceeded = Importer.ModifyImportValue(lineTemplate, modifier);
                    }
                }
            }

            // if so, attempt an import
            if (importSucceeded)
            {
                // The final procedures run once, for the whole import id.
                importSucceeded = Importer.RunFinalImportProcs(importId, headTemplate);
                if (!importSucceeded)
                {
                    // After a failed final step, some records may still have been written. Any
                    // record that is no longer missing from Viewpoint is counted as inserted. For
                    // example, if 5 were attempted and 3 are still missing, the other 2 are
                    // returned.
                    Log.Info("Error encountered while running final import procedures. Checking to see if any of our records were successfully inserted.");
                    List<T> remainingRecs = VerifyRecordNonExistence(headTemplate, successfullyInsertedRecs);
                    return successfullyInsertedRecs.Except(remainingRecs).ToList();
                }
            }

            // Null marks a failure in staging, modifying or formatting, which is distinct from the
            // empty list for "all pre-existing".
            if (!importSucceeded)
                return null;
            else
                return successfullyInsertedRecs;
        }

        /// <summary>
        /// Returns the documents whose attachment was inserted, and null for a null or empty input.
        /// Only APUI and ARBH record types have templates. Any other type makes the dictionary
        /// indexer throw KeyNotFoundException.
        /// </summary>
        public List<ViewpointDocument> AttachDocumentToInsertedObject(List<ViewpointDocument> records)
        {
            // since there's no return here, we can assume that we'll only have a few records?
            if (records != null && records.Count > 0)
            {
                Log.Debug("Adding attachments to imported invoices");
                List<ViewpointDocument> returnInfo = new List<ViewpointDocument>();

                // create a list of templates to various record types, to be expanded per record type based on the IIADocument values...
                Dictionary<ViewpointBillType, IVPImportTemplate> recordTypeTemplateDictionary = new Dictionary<ViewpointBillType, IVPImportTemplate>
                {
                    /* Start off with the two known but changing records */
                    { ViewpointBillType.APUI, new APUITemplate() },
                    { ViewpointBillType.ARBH, new ARBHTemplate() }
                };

                // go through each doc that's passed in, and attempt to insert it
                foreach (ViewpointDocument iDoc in records)
                {
                    // only attempt to attach the document if we didn't just fall back to a blank list
                    if (iDoc.FileAttachment != null)
                    {
                        // this guy will be a string until the Viewpoint Forward Compatibility Pack is installed.
                        string attachedTo = SqlHelper.VerifyRecordInserted(recordTypeTemplateDictionary[iDoc.RecordType].GenerateKeyFieldString(iDoc));
                        // attachedTo is the key of the target record, found through the template's
                        // key-field search. A blank value means the record was not found, and the
                        // error is logged.
                        if (!string.IsNullOrWhiteSpace(attachedTo))
                        {
                            // The attachment counts as added only when the returned Status is
                            // true. Failures are logged and left out of the result.
                            if (Importer.InsertAttachment(
                                recordTypeTemplateDictionary[iDoc.RecordType],
                                iDoc.Id.ToString(),
                                iDoc.Company,
                                iDoc.FileAttachment.FileNamePlusExtension,
                                iDoc.Description,
                                attachedTo).Status)
                                returnInfo.Add(iDoc);
                            else
                                Log.ErrorFormat("Unable to insert attachment for {0} Id: {1} into Viewpoint database", iDoc.ConformedTrackingType, iDoc.Id);
                        }
                        else
                            Log.ErrorFormat("Error while trying to add attachment: Unable to retrieve KeyId for {0} Id: {1}", iDoc.ConformedTrackingType, iDoc.Id);
                    }
                }

                // Documents without a FileAttachment are skipped without any log entry.
                return returnInfo;
            }
            else
                return null;
        }

        /* This method will return a list of error messages to be written out for our pre-existant records */
        public Dictionary<int, string> ListPreExistantRecords(ViewpointBillType billType)
        {
            // get the subset of Pre-existant records that match the passed in Bill Type
            List<KeyValuePair<object, ViewpointBillType>> thePreExDueTypes = AlreadyExistantRecords
                .Where(r => r.Value == billType).ToList();

            // dictionary of Id and associated error message
            Dictionary<int, string> dict = new Dictionary<int, string>();

            // leave if we don't have anything
            if (!thePreExDueTypes.Any())
                return dict;

            // The record name and template come from the bill type, not from the stored records.
            string friendlyRecName = RecordTypeConverter.GetFriendlyRecordNameFromBillType(billType);
            IVPImportTemplate theTemplate = RecordTypeConverter.GetImportTemplateFromBillType(billType);

            Log.InfoFormat("{0} of the {1} records that we tried to insert already existed in the Viewpoint DB.",
                                thePreExDueTypes.Count(),
                                friendlyRecName);

            // dict.Add throws ArgumentException if two pre-existing records share a conformed
            // record number.
            foreach (KeyValuePair<object, ViewpointBillType> recordTemplatePair in thePreExDueTypes)
            {
                // The template turns the boxed record back into its number, which serves as both
                // the key and the subject of the message.
                int recId = theTemplate.GetConformedRecordNumber(recordTemplatePair.Key);

                string errorMessage = string.Format(
                    "{0} record {1} already exists in the Viewpoint Database.",
                    friendlyRecName,
                    recId);
                Log.Info(errorMessage);

                dict.Add(recId, errorMessage);
            }

            return dict;
        }

        /// <summary>
        /// Runs the AR import template script inside a transaction. If Execute throws, Commit is
        /// never reached and disposing the transaction rolls the work back.
        /// </summary>
        public void PrepArImportTemplate()
        {
            using (var conn = GetOpenConnection())
            using (var trans = conn.BeginTransaction())
            {
                conn.Execute(ImportTemplates.ArImportTemplate, null, trans);

                trans.Commit();
            }
        }

        /// <summary>
        /// Runs the material-use template script inside a transaction, with the same
        /// commit-or-roll-back behavior as PrepArImportTemplate.
        /// </summary>
        public void PrepMaterialUsageImportTemplate()
        {
            using (SqlConnection conn = GetOpenConnection())
            {
                using (var trans = conn.BeginTransaction())
                {
                    conn.Execute(ImportTemplates.MaterialUseImportTemplate, null, trans);

                    trans.Commit();
                }
            }
        }
    }
}
