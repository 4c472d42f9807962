/*
 * Shared helpers for change-order action handlers. They load forms by code within a transaction,
 * read company groups, compute the next change-order sequence and item numbers, find existing
 * headers, contracts and units of measure, and build cache-change dictionaries. Database helpers
 * run Dapper queries on the caller's transaction connection and pass the transaction, so they
 * share its unit of work. Cache changes go under "jc/2/data/change_orders" with key "keyid/{id}"
 * and operation "upsert". Concrete subclasses implement HandleQueuedActionAsync and combine these
 * helpers.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using System.Security.Cryptography;
using System.Threading;
using System.Threading.Tasks;
using Dapper;
using GnetLogger;
using PriviNia.Core;
using PriviNia.Core.SystemInterface;
using Newtonsoft.Json;
using Newtonsoft.Json.Converters;
using Newtonsoft.Json.Linq;
using Polly;
using Polly.Timeout;
using Velrilin.Attachments.Vista.ActionProcessor;
using Velrilin.Attachments.Vista.ConfigModels;
using Velrilin.Attachments.Vista.FormTooling;
using Velrilin.Core.InterfaceSystem;
using Velrilin.Attachments.JsonUtilities.ActionModels;
using Velrilin.Attachments.Vista.jc.v2._Models;

namespace Velrilin.Attachments.Vista.jc.v2.change_orders
{
    /// <summary>
    /// Company, Job and ACO identify a change order here, alongside its KeyID; GetCacheChanges
    /// passes this to DataReader.GetChangeOrderObjects to find the record.
    /// </summary>
    public class ChangeOrderNaturalKey
    {

        public int JCCo { get; set; }
        public string Job { get; set; }
        public string ACO { get; set; }

        public long KeyID { get; set; }
    }

    public abstract class ChangeOrderActionHandlerBase : ActionHandlerBase
    {
        protected ChangeOrderActionHandlerBase(ViewpointSystemConfig systemConfig, ILogger logger, IOrganizationContext organizationContext) : base(systemConfig, logger, organizationContext)
        {
        }

       /// <summary>
       /// Each loader names a form code and, for most, "JCCo" as the key property, all loaded
       /// inside the given transaction.
       /// </summary>
       protected Form GetChangeOrderHeaderForm(IDbTransaction transaction)
       {
           var form = FormFactory.LoadForm<Form>("JCOH", transaction, "JCCo");
           
           return form;
       }
       
       protected Form GetContractItemForm(IDbTransaction transaction)
       {
           var form = FormFactory.LoadForm<Form>("JCCI", transaction, "JCCo");
           
           return form;
       }
       
       protected Form GetChangeOrderItemForm(IDbTransaction transaction)
       {
           // This loader alone adds a map tying integer keys 11 and 12 to the Job and ACO
           // properties.
           var form = FormFactory.LoadForm<Form>("JCOI", transaction, "JCCo", new Dictionary<int, string>()
           {
               // Job,ACO
               { 11, "Job" },
               { 12, "ACO" }
           });
           
           return form;
       }

       protected Form GetChangeOrderItemPhaseDetailForm(IDbTransaction transaction)
       {
           return FormFactory.LoadForm<Form>("JCOD", transaction, "JCCo");
       }

       protected Vista.ActionProcessor.ActionProcessorHandlers.ContractChangeOrderActionHandler.PhaseAndTaxGroups GetPhaseAndTaxGroupsFromJobCompany
           (int jcco, IDbTransaction trans)
       {
           // The job company number is used as the HQCo key; QuerySingle throws if no row or more
           // than one row matches.
           string sql = @"SELECT PhaseGroup, TaxGroup FROM HQCO WITH (NOLOCK)  WHERE HQCo = @jcco";

           return trans.Connection.QuerySingle<Vista.ActionProcessor.ActionProcessorHandlers.ContractChangeOrderActionHandler.PhaseAndTaxGroups>(
                sql, new { jcco }, trans, 300);        
       }

       protected int GetNextAcoSequenceNumber(int jcco, string job, string contract, IDbTransaction trans)
       {
            // Each inner MAX yields NULL when its table has no rows, the outer MAX ignores NULLs,
            // and ISNULL turns a fully empty result into 0. Example: PMOH max 4 and JCOH max 7
            // gives 7, returned as 8; no rows anywhere returns 1.
            var sql = @"SELECT ISNULL(MAX(seq), 0) FROM(
                    SELECT MAX(ACOSequence) as seq FROM PMOH  WITH (NOLOCK) WHERE [Project] = @job and PMCo = @jcco AND Contract = @contract
                    UNION
                    SELECT MAX(ACOSequence) as swq FROM JCOH WITH (NOLOCK) WHERE [JCCo] = @jcco AND Job = @job AND Contract = @contract) AS results";

           int nextAco = trans.Connection.QuerySingle<int>(sql, new {jcco, contract, job}, trans, 300);

           return nextAco + 1;
       }

       protected int GetNextACOItem(int jcco, string job, string contract, string aco, IDbTransaction tran)
       {
           // LTRIM on both sides lets values with leading spaces match, and only rows whose
           // ACOItem is numeric count toward the maximum. With no matching rows the query returns
           // 1.
           var sql = $@"SELECT (ISNULL(MAX([ACOItem]), 0) + 1) FROM [JCOI] WHERE [JCCo] = @jcco AND LTRIM([ACO]) = LTRIM(@aco) AND LTRIM([Contract]) = LTRIM(@contract) AND LTRIM(Job) = LTRIM(@job) AND ISNUMERIC([ACOItem]) = 1";

           return tran.Connection.QuerySingle<int>(sql, new { jcco, contract, job, aco }, tran);
       }
       
       protected string GetApprovedMonthFromCOItem(int jcco, string job, string aco, string acoItem, IDbTransaction tran)
       {
           var sql = $@"SELECT TOP 1 ApprovedMonth FROM [JCOI] WHERE [JCCo] = @jcco AND LTRIM([ACO]) = LTRIM(@aco) AND LTRIM(Job) = LTRIM(@job) AND LTRIM([ACOItem]) = LTRIM(@acoItem)";

           // TOP 1 keeps this to one row, but QuerySingle still throws when no item matches.
           return tran.Connection.QuerySingle<string>(sql, new { jcco, aco, job, acoItem }, tran);       
       }
       
       protected (bool exists, int? KeyId) GetExistingACO(int jcco, string job, string aco, IDbTransaction tran)
       {
           // ExecuteScalar gives null when no header row exists, so the tuple becomes (false,
           // null).
           var aco_key = tran.Connection.ExecuteScalar<int?>($@"SELECT KeyID FROM JCOH WHERE JCCo = @jcco AND Job = @job AND ACO = @aco", new { jcco, job, aco }, tran);

           return (aco_key.HasValue, aco_key);
       }

       protected string GetJobContract(int jcco, string job, IDbTransaction tran)
       {
           //get contract from Project
           var sql = $@"SELECT Contract FROM JCJM WITH (NOLOCK) WHERE JCCo = @jcco AND Job = @job";
           string contract = tran.Connection.ExecuteScalar<string>(sql, new { jcco, job }, tran);

           // A missing job row and a blank Contract value both end in the same exception.
           if (string.IsNullOrWhiteSpace(contract))
           {
               throw new Exception($"Unable to find Contract for JCCo: {jcco} Job: {job}");
           }

           return contract;
       }

       /// <summary>
       /// Every changed object becomes its own upsert entry under the same keyid key; an empty
       /// input yields the entry with an empty list.
       /// </summary>
       protected Dictionary<string, List<CacheChange>> ToCacheChanges(IEnumerable<JObject> changedObjects, int keyId)
       {
           return new Dictionary<string, List<CacheChange>>
           {
               {
                   "jc/2/data/change_orders",
                   changedObjects.Select(
                       (cd) => new CacheChange
                       {
                           Data = cd,
                           Key = $"keyid/{keyId}",
                           Operation = "upsert"
                       }).ToList()
               },
           };
       }

       protected Dictionary<string, List<CacheChange>> GetCacheChanges(int company, ChangeOrderNaturalKey naturalKey, long keyId)
       {
           // The reader gets no transaction, so this lookup runs apart from the caller's
           // transaction.
           var dataReader = new DataReader(SystemConfig, Logger, new CacheWriterObjectConfig());

           var firstObject = dataReader.GetChangeOrderObjects(company, naturalKey).FirstOrDefault();

           var cacheChanges = new Dictionary<string, List<CacheChange>>();

           // Only the first object found is used; when none is found, a warning is logged and an
           // empty dictionary is returned. The keyId is used only for the cache key and the log
           // text, not for the lookup.
           if (firstObject == null)
           {
               Logger.Warn($"Could not find change_order record for Company:{company} and KeyId:{keyId}");
           }
           else
           {
               cacheChanges.Add(
                   "jc/2/data/change_orders",
                   new List<CacheChange>(1)
                   {
                       new CacheChange
                       {
                           Data = firstObject,
                           Key = $"keyid/{keyId}",
                           Operation = "upsert"
                       }
                   });
           }

           return cacheChanges;
       }

       protected JObject GetJCContract(int jcco, string contract, IDbTransaction tran)
       {
           // QuerySingleOrDefault returns null for no row and throws for more than one; the
           // dynamic row becomes a JObject with one property per column.
           var dbContract = tran.Connection.QuerySingleOrDefault(@"SELECT * FROM JCCM WHERE JCCo = @jcco AND Contract = @contract", new { jcco, contract },tran);

           if (dbContract == null)
           {
               throw new Exception($"Unable to find provided Contract. JCCo: {jcco}, Contract: {contract}");
           }

           return JObject.FromObject(dbContract);
       }

       protected string GetUnitOfMeasureInCorrectCasing(string unitOfMeasure, IDbTransaction trans)
       {
            var sql = @"SELECT UM FROM [HQUM] WITH (NOLOCK) WHERE UPPER(LTRIM(RTRIM(UM))) = @Um";
            // The input is trimmed and upper-cased so the first match ignores case and surrounding
            // spaces.
            var param = new { Um = unitOfMeasure.Trim().ToUpper() };

            // Buffered is true, so Count and the later Single work on the loaded list instead of
            // re-running the query.
            var results = trans.Connection.Query<string>(sql, param, trans, true, 300);
            var count = results.Count();

            // This handles 'most times' situations where there are duplicates of the same Um in different cases, but it may return the wrong one.
            if (count > 1)
            {
                // The retry drops UPPER, so whether it narrows the matches depends on the column's
                // collation. If the retry returns zero rows, the check below throws.
                sql = @"SELECT UM FROM [HQUM] WITH (NOLOCK) WHERE LTRIM(RTRIM(UM)) = @Um";
                param = new { Um = unitOfMeasure.Trim() };

                results = trans.Connection.Query<string>(sql, param, trans, true, 300);
                count = results.Count();

                if (count > 1)
                {
                    throw new Exception("More than one matching Unit Of Measure Found: " + String.Join(", ", results));
                }
            }

            // Reached with count 0 either from the first query or from the retry; a count of 1
            // passes through to Single.
            if (count < 1)
            {
                throw new Exception("There was not Exactly 1 Unit Of Measure Found Matching UM: " + unitOfMeasure);
            }

            var final = results.Single();

            return final;
       }

        /// <summary>
        /// Re-declared abstract so each concrete change-order handler must supply its own
        /// processing.
        /// </summary>
        public abstract override Task<QueuedActionHandlerOutcome> HandleQueuedActionAsync(ActionInstance actionInstance, CancellationToken cancellationToken);
    }

}
