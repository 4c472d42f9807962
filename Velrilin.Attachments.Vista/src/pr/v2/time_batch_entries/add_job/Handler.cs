/*
 * Adds one payroll time entry to an existing time batch and reports the new row's keys.
 * HandleQueuedActionAsync deserializes the input, opens one connection and transaction, and uses
 * that transaction for every lookup, stored procedure and the insert. Each step checks a record
 * and fills in one shared TimeBatchEntriesCache model, taking input values where given and
 * employee or job defaults where not. After the insert returns exactly one row, the transaction is
 * committed. GetCacheChanges and GetCacheObject then build a cache upsert for the new row. Any
 * exception in this path is logged and returned as a failed outcome built by GetFailedOutcome.
 */
using Dapper;
using GnetLogger;
using PriviNia.Core;
using PriviNia.Core.SchemaTools;
using PriviNia.Core.SystemInterface;
using Newtonsoft.Json;
using Velrilin.Attachments.Vista.Json;
using Newtonsoft.Json.Linq;
using Newtonsoft.Json.Serialization;
using Velrilin.Attachments.Vista.ActionProcessor;
using Velrilin.Attachments.Vista.ConfigModels;
using Velrilin.Attachments.Vista.pr.v2.employees;
using Velrilin.Attachments.Vista.pr.v2.pay_periods;
using Velrilin.Attachments.Vista.pr.v2.time_batches;
using Velrilin.Attachments.Vista.shared_schema;
using System;
using Optional.Unsafe;
using System.Collections.Generic;
using System.Data;
using System.Data.SqlClient;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using static Velrilin.Attachments.Vista.pr.v2.time_batch_entries.add_job.Input;

namespace Velrilin.Attachments.Vista.pr.v2.time_batch_entries.add_job
{
    using StoredProcedures = Velrilin.Attachments.Vista.StoredProcedures;
    /// <summary>
    /// Handles the queued add-job action for time batch entries and returns either a success output
    /// with the new row's keys or a failure with one error message.
    /// </summary>
    public class Handler : ActionHandlerBase
    {
        /// <summary>
        /// Passes the system config, logger and organization context to the base handler; the body
        /// adds nothing of its own.
        /// </summary>
        public Handler(ActionProcessorConfig actionProcessorServiceConfig, ViewpointSystemConfig systemConfig, ILogger logger, IOrganizationContext organizationContext)
            : base(systemConfig, logger, organizationContext)
        {
        }

        /// <summary>
        /// Checks are ordered because later steps read fields set by earlier ones: the batch gives
        /// PRGroup and PREndDate for the pay period and employee checks, and the employee fields
        /// feed the default rate. A throw at any point skips the commit, and disposing the
        /// uncommitted SqlTransaction rolls back anything already done.
        /// </summary>
        public async override Task<QueuedActionHandlerOutcome> HandleQueuedActionAsync(Velrilin.Core.InterfaceSystem.ActionInstance actionInstance, CancellationToken cancellationToken)
        {
            try
            {
                // Read the JSON document object and then deserilaize JSON into object
                var document = JsonConvert.DeserializeXNode(actionInstance.InputJson, "root", true);
                // The Option converter and contract resolver let missing JSON properties become
                // empty Option values, so the later ValueOr calls can tell an omitted field from
                // one that was supplied.
                var input = JsonConvert.DeserializeObject<Input>(actionInstance.InputJson, 
                    new JsonSerializerSettings() 
                    { 
                        Converters = new JsonConverter[] { new OptionJsonConverter(), new DecimalConverter() }, 
                        ContractResolver = OptionalContractResolver.Instance
                    });

                // Collects every column of the entry being inserted; it is passed whole as the
                // Dapper parameter object for the insert.
                var model = new TimeBatchEntriesCache();

                // Every query and stored procedure below passes trans, so the sequence-number
                // fetch and the insert commit or roll back together.
                using (SqlConnection conn = DatabaseMutator.GetOpenConnection())
                {
                    using (SqlTransaction trans = conn.BeginTransaction())
                    {
                        // InsCode may be overwritten later with the employee's default when the
                        // employee's useIns flag is "Y".
                        model.InsCode = input.InsCode.ValueOr((string)null);
                        model.Memo = input.Memo.ValueOr((string)null);

                        #region Time Batch

                        var timeBatch = default(TimeBatchesCache);

                        // Finds the batch by its natural key. Zero or several matches are both
                        // errors, because the check below accepts exactly one.
                        var timeBatchResults = conn.Query<TimeBatchesCache>(Velrilin.Attachments.Vista.pr.v2.time_batches.DataReader.GetSqlStringWhereNaturalEqual(),
                                    new 
                                    { 
                                        Co = input.Co,
                                        Mth = input.Mth,
                                        BatchId = input.BatchId
                                    }, trans).ToList();
                        if (timeBatchResults.Count != 1)
                            throw new Exception($"Unable to find time batch using provided values Co: {input.Co} Mth: {input.Mth} BatchId: {input.BatchId}");
                        else
                            timeBatch = timeBatchResults.First();

                        // Trailing spaces are trimmed before comparing, so a padded column value
                        // still matches the literal.
                        if (timeBatch.Source.TrimEnd() != "PR Entry")
                            throw new Exception($"Provided Batch must be for Source 'PR Entry'");
                        if (timeBatch.TableName.TrimEnd() != "PRTB")
                            throw new Exception($"Provided Batch must be for TableName 'PRTB'");

                        // PRGroup and PREndDate are both required here because the pay period
                        // lookup, the pay sequence check and the employee check all read them with
                        // .Value.
                        if (!timeBatch.PRGroup.HasValue)
                            throw new Exception($"PRGroup in the referenced batch control record must not be null.");

                        if (!timeBatch.PREndDate.HasValue)
                            throw new Exception($"PREndDate in the referenced batch control record must not be null.");

                        #endregion

                        #region Pay Periods

                        // Key columns come from the batch row that was found, not from the input,
                        // so the entry always matches its batch exactly. BatchTransType and Type
                        // are fixed values for every entry this handler adds.
                        model.Co = timeBatch.Co;
                        model.Mth = timeBatch.Mth;
                        model.BatchId = timeBatch.BatchId;
                        model.BatchTransType = "A";
                        model.Type = "J";

                        var payPeriod = default(PayPeriodsCache);

                        // The pay period is found by the input company plus the batch's PRGroup
                        // and PREndDate, and exactly one row must come back.
                        var payPeriodResults = conn.Query<PayPeriodsCache>(PayPeriodsDataReader.GetSqlString_PRPC_select_Where_PRCo_PRGroup_PREndDate_Equal(),
                                    new
                                    {
                                        Co = input.Co,
                                        PRGroup = timeBatch.PRGroup,
                                        PREndDate = timeBatch.PREndDate
                                    }, trans).ToList();
                        if (payPeriodResults.Count != 1)
                            throw new Exception($"Unable to find pay period using provided values Co: {input.Co} PRGroup: {timeBatch.PRGroup} PREndDate: {timeBatch.PREndDate}");
                        else
                            payPeriod = payPeriodResults.First();

                        // Both bounds are inclusive. For a period from the 1st to the 7th, a
                        // PostDate on the 1st or the 7th passes and one on the 8th throws.
                        if (input.PostDate < payPeriod.BeginDate || input.PostDate > payPeriod.PREndDate)
                            throw new Exception($"The provided PostDate value must be between the provided payroll periods begin and end dates.");

                        model.PostDate = input.PostDate;

                        // Using the provided posting date identify the day number in the pay period
                        model.DayNum = payPeriod.Days - (input.PostDate - timeBatch.PREndDate.Value).Days;

                        // The pay sequence must pass the stored procedure for this group and end
                        // date. Any nonzero rcode aborts, with the procedure's message in the
                        // exception.
                        var validatePRPaySeq = StoredProcedures.bspPRPaySeqVal(input.Co, timeBatch.PRGroup.Value, timeBatch.PREndDate.Value, input.PaySeq, conn, trans);
                        if (validatePRPaySeq.rcode != 0)
                            throw new Exception($"PaySeq: {input.PaySeq} failed validation for PRGroup: {timeBatch.PRGroup} and PREndDate: {timeBatch.PREndDate}. Vista Message: {validatePRPaySeq.msg}");
                        else
                            model.PaySeq = input.PaySeq;

                        #endregion

                        #region PR Time Card Info

                        // The company's time card settings give the default GL company. A null
                        // glCo becomes 0, and a job with a GL company may replace it later.
                        var getPRTimeCardInfo = StoredProcedures.vspPRTimeCardInfoGet(input.Co, conn, trans);
                        if (getPRTimeCardInfo.rcode != 0)
                            throw new Exception($"Failed gathering PR Time Card Info for PRCo: {input.Co}. Vista Message: {getPRTimeCardInfo.msg}");
                        else
                            model.GLCo = ((int?)getPRTimeCardInfo.glCo).GetValueOrDefault();

                        // Equipment columns are filled only when equipment usage is supplied. An
                        // input EquipCType wins over the company's emLaborCt default, and with
                        // neither present EquipCType stays unset.
                        if (input.EquipmentUsage.HasValue)
                        {
                            model.EMCo = getPRTimeCardInfo.empCo;
                            model.EMGroup = getPRTimeCardInfo.emGroup;
                            if (input.EquipmentUsage.ValueOrFailure().EquipCType.HasValue)
                                model.EquipCType = input.EquipmentUsage.ValueOrFailure().EquipCType.ValueOrFailure();
                            else if(getPRTimeCardInfo.emLaborCt.HasValue)
                                model.EquipCType = getPRTimeCardInfo.emLaborCt.Value;

                        }
                        #endregion

                        #region Employee
                        // Loads the employee row. Its TaxState is also passed to the job
                        // procedures further down.
                        var employee = default(Velrilin.Attachments.Vista.pr.v2.employees.EmployeesCache);

                        // Exactly one employee must match Co and Employee, otherwise the handler
                        // throws.
                        var employeeResults = conn.Query<Velrilin.Attachments.Vista.pr.v2.employees.EmployeesCache>(
                                    Velrilin.Attachments.Vista.pr.v2.employees.EmployeesDataReader.Get_PREH_SqlStringWhereNaturalEqual(),
                                    new
                                    {
                                        Co = input.Co,
                                        Employee = input.Employee
                                    }, trans).ToList();

                        if (employeeResults.Count != 1)
                            throw new Exception($"Unable to find employee using provided values Co: {input.Co} Employee: {input.Employee}");
                        else
                            employee = employeeResults.First();

                        // Stores the employee number from the database row rather than from the
                        // input, which keeps the model tied to a row that exists.
                        model.Employee = employee.Employee;

                        // Returns the employee's default department, crew, states, local, craft,
                        // class, earnings code, shift and hours. A nonzero rcode aborts.
                        var validatePREmployee = StoredProcedures.vspPREmplVal4TimeCards(
                            input.Co,
                            input.Employee.ToString(), //This should be Paramter Type Var Char Amount 30.
                            StoredProcedures.vspPREmplVal4TimeCards_activeopt.AnyStatus(),
                            (timeBatch.PRGroup == null) ? throw new Exception($"PRGroup in the referenced batch control record must not be null.") : timeBatch.PRGroup.GetValueOrDefault(),
                            (timeBatch.PREndDate == null) ? throw new Exception($"PREndDate in the referenced batch control record must not be null.") : timeBatch.PREndDate.GetValueOrDefault(),
                            conn, trans);
                        if (validatePREmployee.rcode != 0)
                            throw new Exception($"Failed gathering PR Time Card Info for Co: {input.Co} Employee: {input.Employee} PRGroup: {timeBatch.PRGroup} PREndDate: {timeBatch.PREndDate}. Vista Message: {validatePREmployee.msg}");

                        // From here on, a value supplied in the input wins, and the employee
                        // default from the validation procedure fills in only when the input omits
                        // it.
                        model.PRDept = input.PRDept.ValueOr(validatePREmployee.sendType);
                        model.Crew = input.Crew.ValueOr(validatePREmployee.crew);

                        // The raw JSON is parsed again so the three state fields can be read as
                        // plain strings, apart from their Option form.
                        var originalInput = JObject.Parse(actionInstance.InputJson);

                        // A non-empty TaxState in the raw JSON is used as is. Otherwise the field
                        // is filled only when the employee's useState flag is "Y", and if both
                        // fail TaxState stays unset.
                        if (!string.IsNullOrEmpty(originalInput["TaxState"]?.Value<string>()))
                            model.TaxState = originalInput["TaxState"]?.Value<string>();
                        else if (validatePREmployee.useState == "Y")
                            model.TaxState = input.TaxState.ValueOr(validatePREmployee.taxState);

                        // Same rule as TaxState, gated by the employee's useUnempState flag.
                        if (!string.IsNullOrEmpty(originalInput["UnempState"]?.Value<string>()))
                            model.UnempState = originalInput["UnempState"]?.Value<string>();
                        else if (validatePREmployee.useUnempState == "Y")
                            model.UnempState = input.UnempState.ValueOr(validatePREmployee.unempState);

                        // Same rule again for InsState, gated by the Item29 flag from the employee
                        // procedure.
                        if (!string.IsNullOrEmpty(originalInput["InsState"]?.Value<string>()))
                            model.InsState = originalInput["InsState"]?.Value<string>();
                        else if (validatePREmployee.Item29 == "Y")
                            model.InsState = input.InsState.ValueOr(validatePREmployee.insState);

                        // LocalCode is set only when the employee's useLocal flag is "Y";
                        // otherwise it stays unset even if the input supplies one.
                        if(validatePREmployee.useLocal == "Y")
                            model.LocalCode = input.LocalCode.ValueOr(validatePREmployee.local);

                        model.Craft = input.Craft.ValueOr(validatePREmployee.craft);
                        model.Cert = input.Cert.ValueOr(validatePREmployee.cert);
                        model.Class = input.Class.ValueOr(validatePREmployee.@class);

                        // The input EarnCode is consulted only when the employee has a default
                        // earnings code; otherwise EarnCode stays unset.
                        if(validatePREmployee.earningsCode._val != null)
                            model.EarnCode = input.EarnCode.ValueOr(validatePREmployee.earningsCode._val.Value);
                        if (validatePREmployee.useIns == "Y")
                            model.InsCode = input.InsCode.ValueOr(validatePREmployee.insCode);

                        // With no input Shift and no employee default, the shift becomes 0.
                        model.Shift = input.Shift.ValueOr((validatePREmployee.shift != null) ? validatePREmployee.shift.Value : 0);
                        
                        // Hours follow the same pattern as EarnCode: they are set only when the
                        // employee has default class hours. The amount calculation below reads
                        // them.
                        if (validatePREmployee.classHours._val != null)
                            model.Hours = input.Hours.ValueOr(validatePREmployee.classHours._val.Value);

                        // Each supplied state is checked with the country/state procedure. A
                        // nonzero Result throws with the procedure's message.
                        var validateInsUS = StoredProcedures.vspHQCountryStateVal(input.Co, null, input.InsState.ValueOr((string)null), conn, trans);
                        if (validateInsUS.Result != 0)
                            throw new Exception("Failed Validating InsState InsState: " + input.InsState.ValueOr((string)null) + ".  Vista Message: " + validateInsUS.Msg);

                        var validatePRTaxUS = StoredProcedures.vspHQCountryStateVal(input.Co, null, input.TaxState.ValueOr((string)null), conn, trans);
                        if (validatePRTaxUS.Result != 0)
                            throw new Exception("Failed Validating TaxState TaxState: " + input.TaxState.ValueOr((string)null) + ".  Vista Message: " + validatePRTaxUS.Msg);
                        
                        var validateUnempStateUS = StoredProcedures.vspHQCountryStateVal(input.Co, null, input.UnempState.ValueOr((string)null), conn, trans);
                        if (validateUnempStateUS.Result != 0)
                            throw new Exception("Failed Validating UnempState UnempState: " + input.UnempState.ValueOr((string)null) + ".  Vista Message: " + validateUnempStateUS.Msg);

                        var validatePRDept = StoredProcedures.bspPRDeptVal(input.Co, input.PRDept.ValueOr((string)null), conn, trans);

                        #endregion

                        #region Job
                        // Job data required for Rate look up.
                        string jobPRCraftTemplate = string.Empty;

                        // The job block runs only when a job is supplied. Without one,
                        // jobPRCraftTemplate stays empty, and the default rate lookup then
                        // receives a null craft template.
                        if (input.Job.HasValue) 
                        {
                            var job = default(Velrilin.Attachments.Vista.jc.v2.jobs.JobsCache);

                            var jobResults = conn.Query<Velrilin.Attachments.Vista.jc.v2.jobs.JobsCache>(
                                    Velrilin.Attachments.Vista.jc.v2.jobs.DataReader.GetSqlStringWhereNaturalEqual(),
                                    new
                                    {
                                        JCCo = input.Job.ValueOrFailure().JCCo,
                                        Job = input.Job.ValueOrFailure().Job
                                    }, trans).ToList();
                            // Exactly one job must match JCCo and Job.
                            if (jobResults.Count != 1)
                                throw new Exception($"Unable to find job using provided values JCCo: {input.Job.ValueOrFailure().JCCo} Job: {input.Job.ValueOrFailure().Job} PREndDate: {timeBatch.PREndDate}");
                            else
                                job = jobResults.First();


                            var checkPRReciprocal = StoredProcedures.vspPRReciprocalCheck(job.PRStateCode, employee.TaxState, conn, trans);

                            var getPRJCInfo = StoredProcedures.bspPRJCCompanyVal(input.Job.ValueOrFailure().JCCo, conn, trans);

                            var getPRJobInfo = StoredProcedures.bspPRJobVal(input.Co, input.Job.ValueOrFailure().JCCo, input.Job.ValueOrFailure().Job, employee.TaxState, conn, trans);
                            if (getPRJCInfo.Result != 0)
                                throw new Exception($"Failed gathering PR Job info Co: {input.Co} JCCo: {input.Job.ValueOrFailure().JCCo} Job: {input.Job.ValueOrFailure().Job} EmployeeTaxState: {employee.TaxState}.  Vista Message: {getPRJobInfo.Msg}");

                            // The craft template is kept as a string so the rate lookup can
                            // TryParse it into an int.
                            jobPRCraftTemplate = getPRJobInfo.Item8.ToString();

                            // Checks the input phase against the job and the phase group from the
                            // JC company check. A nonzero Result throws.
                            var getPRPhase = StoredProcedures.bspPRPhaseVal(input.Co, input.Job.ValueOrFailure().JCCo, input.Job.ValueOrFailure().Job, getPRJCInfo.Phasegrp, input.Job.ValueOrFailure().Phase, conn, trans);
                            if (getPRPhase.Result != 0)
                                throw new Exception($"Failed validating PR Phase Co: {input.Co} JCCo: {input.Job.ValueOrFailure().JCCo} Job: {input.Job.ValueOrFailure().Job} PhaseGroup: {getPRJCInfo.Phasegrp} Phase: {input.Job.ValueOrFailure().Phase}.  Vista Message: {getPRPhase.Msg}");

                            // Job, phase and the job's GL company are copied onto the model only
                            // when the JC company check returned both a GL company and a phase
                            // group.
                            if(getPRJCInfo.Glco._val.HasValue && getPRJCInfo.Phasegrp._val.HasValue)
                            {
                                model.JCCo = input.Job.ValueOrFailure().JCCo;
                                model.Job = input.Job.ValueOrFailure().Job;
                                model.GLCo = getPRJCInfo.Glco._val.Value;
                                model.PhaseGroup = getPRJCInfo.Phasegrp;
                                model.Phase = input.Job.ValueOrFailure().Phase;
                            }
                        }
                        #endregion

                        #region Rate/Amt

                        // An input Rate is used directly; otherwise the default rate procedure
                        // computes one. The amount then defaults to Hours × Rate rounded to 2
                        // places, midpoints away from zero. For example, 7.5 × 23.333 = 174.9975,
                        // which becomes 175.00. An input Amt replaces that calculation.
                        if (input.Rate.HasValue)
                            model.Rate = input.Rate.ValueOr(0);
                        else
                        {
                            // The arguments come from the model, so they reflect the overrides and
                            // defaults already applied. A craft template that does not parse as an
                            // int is sent as null.
                            var getPRRateDefaultResult = StoredProcedures.bspPRRateDefault(
                                model.Co, 
                                model.Employee, 
                                model.PostDate, 
                                model.Craft, 
                                model.Class, 
                                int.TryParse(jobPRCraftTemplate, out var craftTemplate) ? craftTemplate : (int?)null,
                                model.Shift, 
                                model.EarnCode, 
                                conn, 
                                trans);
                            // A nonzero Result throws. A null rate from a successful call becomes
                            // 0.
                            if(getPRRateDefaultResult.Result != 0)
                                throw new Exception($"Failed calculating default Rate PRCo: {input.Co} Employee: {model.Employee} PostDate: {model.PostDate} Craft: {model.Craft} Class: {model.Class} CraftTemplate: {jobPRCraftTemplate} Shift: {model.Shift}  EarCode: {model.EarnCode}.  Vista Message: {getPRRateDefaultResult.Msg}");
                            else
                                model.Rate = getPRRateDefaultResult.Rate._val.GetValueOrDefault();
                        }

                        // Amount = Hours * Rate
                        model.Amt = input.Amt.ValueOr(Math.Round((model.Hours * model.Rate), 2, MidpointRounding.AwayFromZero)); 
                        #endregion

                        #region Batch Seq
                        // The next sequence number in this batch comes from a procedure inside the
                        // same transaction, and it becomes the new entry's BatchSeq.
                        int nextSeq = StoredProcedures.bspGetNextBatchSeq(input.Co, input.Mth, input.BatchId, conn, trans);
                        model.BatchSeq = nextSeq;
                        #endregion

                        #region Stored Proc.
                        // Pass model to the Dapper based insert method
                        var sqlStatement = Velrilin.Attachments.Vista.pr.v2.time_batch_entries.TimeBatchEntriesDataReader.GetSqlString_Insert();
                        // The insert statement returns the new row's keys as SqlResult rows.
                        var result = conn.Query<SqlResult>(sqlStatement, model, trans).ToList();
                        #endregion

                        // Exactly one returned row counts as success. Any other count rolls back
                        // and returns a failure that states the count.
                        if (result.Count() == 1)
                        {
                            var item = result.First();

                            var output = new SuccessOutput()
                            {
                                Co = item.Co,
                                Mth = item.Mth,
                                BatchId = item.BatchId,
                                BatchSeq = item.BatchSeq,
                                KeyID = item.KeyID
                            };

                            // The commit comes before the cache payload is read, so the returned
                            // outcome describes a row that is already saved.
                            trans.Commit();

                            return QueuedActionHandlerOutcome.Successful(output, GetCacheChanges(item.KeyID,conn,trans));
                        }
                        else
                        {
                            var failedOutput = GetFailedOutcome($"Expected one time_batch_entry result but received {result.Count()}.");
                            trans.Rollback();
                            return failedOutput;
                        }
                    }
                }
            }
            catch (Exception e)
            {
                // Every exception from the steps above ends here. It is logged with its message
                // and returned as a failed outcome rather than rethrown.
                Logger.Error("Exception : " + e.Message, e);
                return GetFailedOutcome("Exception occured : " + e.Message);
            }
        }

        /// <summary>
        /// Builds the cache change set: one key, the time batch entries cache path, holding an
        /// array with a single upsert whose path is keyid/{KeyID} and whose data is the freshly
        /// read row. For KeyID 42, the path is keyid/42.
        /// </summary>
        private object GetCacheChanges(long KeyID, IDbConnection conn, IDbTransaction trans)
        {
            var cacheOperation = new
            {
                op = "upsert",
                path = $"keyid/{KeyID}",
                data = GetCacheObject(KeyID, conn, trans)
            };

            return new Dictionary<string, object>
            {
                { @"pr/2/data/time_batch_entries", JArray.FromObject(new object[] { cacheOperation }) }
            };
        }

        /// <summary>
        /// Reads the new entry back by KeyID. Single throws unless exactly one row matches.
        /// </summary>
        private TimeBatchEntriesCache GetCacheObject(long KeyID, IDbConnection conn, IDbTransaction trans)
        {
            return conn.Query<TimeBatchEntriesCache>(Velrilin.Attachments.Vista.pr.v2.time_batch_entries.TimeBatchEntriesDataReader.GetSqlStringWhereKeyIDEqual(),
                new
                {
                    KeyID = KeyID
                }).Single();
        }

        /// <summary>
        /// Wraps the message as the only error in an ActionFailureOutput.
        /// </summary>
        private QueuedActionHandlerOutcome GetFailedOutcome(string message)
        {
            return QueuedActionHandlerOutcome.Failed(new ActionFailureOutput
            {
                errors = new List<ActionFailureOutput.ErrorPoco>
                {
                    new ActionFailureOutput.ErrorPoco
                    {
                        text = message
                    }
                }
            });
        }
    }
}
