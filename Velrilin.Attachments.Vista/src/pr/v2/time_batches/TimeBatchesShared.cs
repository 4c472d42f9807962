/*
 * Validates a PR Entry time batch action before a batch is created, using stored-procedure checks
 * on the caller's connection and optional transaction. The method reads Co, Mth, PRGroup and
 * PREndDate from the input and looks up the GL company for the PR company. It then checks the
 * batch month against that GL company, the PR group, and the end date against group and month.
 * Every failure is collected as an ActionError instead of stopping at the first. The returned task
 * is already complete, and Success is true only when no errors were gathered.
 */
using System;
using static Velrilin.Attachments.Vista.StoredProcedures;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using Newtonsoft.Json.Linq;
using Velrilin.Attachments.Vista.ActionProcessor.Model;
using PriviNia.Core.SystemInterface;
using Velrilin.Core.InterfaceSystem;

namespace Velrilin.Attachments.Vista.pr.v2.time_batches
{
    public static class TimeBatchesShared
    {
        /// <summary>
        ///     Perform the following mandatory field validations using the provided persistence sql connection
        ///     Mandatory fields are Co, Mth, PRGroup, PREndDate
        /// </summary>
        /// <param name="inputObject"></param>
        /// <param name="conn"></param>
        /// <param name="transaction"></param>
        /// <returns></returns>
        public static Task<BaseEventReturn> ValidateMandatoryTimeBatchesActionFields(JObject inputObject,
            System.Data.IDbConnection conn, System.Data.IDbTransaction transaction = null)
        {
            // Absent fields become null, while present ones must convert or ToObject throws. Co
            // must be present, because co.Value is read unconditionally below and throws for null.
            // Mth is read with .Value too, whenever the month or date check runs.
            var co = inputObject["Co"]?.ToObject<int>();
            var mth = inputObject["Mth"]?.ToObject<DateTime>();
            var prGroup = inputObject["PRGroup"]?.ToObject<int?>();
            var prEndDate = inputObject["PREndDate"]?.ToObject<DateTime?>();

            // validate mandatory action fields
            var actionErrors = new List<ActionError>();
            // A missing PREndDate is recorded here and also skips the date check further down, so
            // it yields exactly one error. Example: no PREndDate plus a failing group check gives
            // two errors and Success false.
            if (!prEndDate.HasValue)
                actionErrors.Add(new ActionError
                {
                    Source = {"PREndDate"},
                    Text = "PREndDate is required."
                });

            // gl company is determined by PRCo; retrieve from pr company
            var timeCardInfo = vspPRTimeCardInfoGet(co.Value, conn, transaction);
            // Item1 serves as the status, Item2 as its message and Item5 as the GL company. A
            // non-zero status and a missing GL company are reported as mutually exclusive errors.
            var status = timeCardInfo.Item1;
            var message = timeCardInfo.Item2;
            var glCo = timeCardInfo.Item5;
            if (status != 0)
                actionErrors.Add(new ActionError
                {
                    Source = {"PRCo", "PRTimeCard"},
                    Text = string.Format("Failed to get PR Time Card Info for PRCo: {0}.  Vista Message: {1}", co,
                        message)
                });
            else if (!glCo._val.HasValue)
                actionErrors.Add(new ActionError
                {
                    Source = {"GLCo", "PRTimeCard"},
                    Text = string.Format("Failed to retrieve GLCo from PR Time Card Info for PRCo: {0}. Check PR setup for this PRCo.",
                        co)
                });

            // replicating bspHQBatchMonthVal from the PR Time Clock form in "Add" mode
            if (glCo._val.HasValue)
            {
                // Runs whenever a GL company came back, even if the status was non-zero. Without
                // one the month check is skipped, and the earlier error covers it.
                var (retVal, errMsg) = bspHQBatchMonthVal(glCo._val.Value, mth.Value, "PR Entry", conn, transaction);
                if (retVal != 0)
                    actionErrors.Add(new ActionError
                    {
                        Source = {"Co", "Mth"},
                        Text = string.Format(
                            "Failed Batch Month validation for Co: {0} and Mth: {1} for Source: PR Entry.  Vista Message: {2}",
                            co, mth, errMsg)
                    });
            }

            // replicating vspPRGroupValforBatchAdd from the PR Time Clock form in "Add" mode
            var groupCheck = vspPRGroupValforBatchAdd((bCompany) co, (bGroup) prGroup, conn, transaction);
            // Runs regardless of the earlier outcomes. A non-zero rcode is a failure, and the
            // procedure's msg is copied into the error text.
            if (groupCheck.rcode != 0)
                actionErrors.Add(new ActionError
                    {Source = {"Co", "PRGroup"}, Text = string.Format(
                        "Failed PRGroup validation for Co: {0} and PRGroup: {1}.  Vista Message: {2}", co, prGroup,
                        groupCheck.msg)});

            // replicating bspPRBatchDateVal from the PR Time Clock form in "Add" mode
            if (prEndDate.HasValue)
            {
                // Uses both the batch month and the end date, and runs whatever the group check
                // returned.
                var datacheck = bspPRBatchDateVal((bCompany) co, (bGroup) prGroup, prEndDate.Value, mth.Value, conn, transaction);
                if (datacheck.rcode != 0)
                    actionErrors.Add(new ActionError
                        {Source = {"Co", "PRGroup", "PREndDate"}, Text = string.Format(
                            "Failed PR Batch Date validation for Co: {0}, PRGroup: {1} and PREndDate: {2}.  Vista Message: {3}",
                            co, prGroup, prEndDate, datacheck.msg)});
            }

            // done
            return Task.FromResult(new BaseEventReturn
            {
                Success = actionErrors.Count == 0,
                Errors = actionErrors
            });
        }
    }
}
