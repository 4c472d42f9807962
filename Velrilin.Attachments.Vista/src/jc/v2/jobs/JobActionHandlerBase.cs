/*
 * Gives job-related queued action handlers shared helpers: loading the job master form inside a
 * caller's transaction, building a cache upsert from a job record, looking up a job's KeyID, and
 * reading a contract's department and tax group. Subclasses implement HandleQueuedActionAsync and
 * call these helpers as needed. The two job lookups each create their own DataReader, so they do
 * not use the caller's transaction.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using Dapper;
using GnetLogger;
using PriviNia.Core;
using PriviNia.Core.SystemInterface;
using Newtonsoft.Json.Linq;
using Velrilin.Attachments.Vista.ActionProcessor;
using Velrilin.Attachments.Vista.ConfigModels;
using Velrilin.Attachments.Vista.FormTooling;
using Velrilin.Core.InterfaceSystem;

namespace Velrilin.Attachments.Vista.jc.v2.jobs
{
    public abstract class JobActionHandlerBase : ActionHandlerBase
    {
        protected JobActionHandlerBase(ViewpointSystemConfig systemConfig, ILogger logger, IOrganizationContext organizationContext) : base(systemConfig, logger, organizationContext)
        {
        }
        /// <summary>
        /// Redeclared abstract so every concrete job handler must supply its own queue handling.
        /// </summary>
        public abstract override Task<QueuedActionHandlerOutcome>
            HandleQueuedActionAsync(ActionInstance actionInstance, CancellationToken cancellationToken);

        protected Form GetJobMasterForm(IDbTransaction tran)
        {
            return FormFactory.LoadForm<Form>("JCJM", tran);
        }

        /// <summary>
        /// Returns an empty dictionary when the job is not found, logging only a warning, so
        /// callers must tolerate no cache changes; otherwise it holds one upsert under
        /// "jc/2/data/jobs", e.g. keyId 42 gives key "keyid/42".
        /// </summary>
        protected Dictionary<string, List<CacheChange>> GetCacheChanges(int company, string job, int keyId)
        {
            DataReader dataReader = new DataReader(this.SystemConfig, this.Logger, new CacheWriterObjectConfig());
            // Only the first matching job record is used if several come back.
            JObject jobRecord = dataReader.GetJobs(company, job).FirstOrDefault();
            var cacheChanges = new Dictionary<string, List<CacheChange>>();

            if (jobRecord == null)
            {
                this.Logger.Warn($"Could not find job record for Company:{company} and Job:{job}");
            }
            else
            {
                cacheChanges.Add("jc/2/data/jobs", new List<CacheChange>
                {
                    new CacheChange()
                    {
                        Data = jobRecord,
                        Key = $"keyid/{keyId}",
                        Operation = "upsert",
                    }
                });
            }

            return cacheChanges;
        }
        protected int? GetKeyID(int company, string job)
        {
            var dataReader = new DataReader(this.SystemConfig, this.Logger, new CacheWriterObjectConfig());
            var jobRecord = dataReader.GetJobs(company, job).FirstOrDefault();
            // Yields null when the job is missing or has no KeyID value.
            return jobRecord?["KeyID"]?.Value<int?>();
        }

        protected (string department, string tax) GetContractData(int company, string contract, IDbTransaction tran)
        {
            // NOLOCK can read uncommitted rows; the query runs on the transaction's connection
            // with a 300-second timeout.
            var data = tran.Connection.QuerySingleOrDefault("SELECT Department, TaxGroup FROM JCCM WITH (NOLOCK)  WHERE JCCo = @company and Contract = @contract", new { company, contract }, tran, commandTimeout: 300);

            if (data == null)
            {
                // A missing contract is treated as an error instead of returning empty values.
                throw new Exception($"Unable to find contract information for company {company} and contract {contract}.");
            }

            // Null columns come back as null strings in the tuple.
            return ((string)data.Department?.ToString(), (string)data.TaxGroup?.ToString());
        }

    }
}
