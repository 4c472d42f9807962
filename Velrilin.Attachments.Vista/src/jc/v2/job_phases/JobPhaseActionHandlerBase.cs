/*
 * Base class for queued-action handlers that act on job phases. Subclasses load the JCJP form or
 * the JCJPCostTypes form inside their own transaction, rebuild the cache changes for a phase
 * through JobPhaseUtil, and resolve a phase's KeyID from its key.
 */
using Dapper;
using GnetLogger;
using Newtonsoft.Json;
using Velrilin.Attachments.Vista.ActionProcessor;
using Velrilin.Attachments.Vista.ConfigModels;
using Velrilin.Attachments.Vista.FormTooling;
using System.Collections.Generic;
using System.Data;
using System.Data.SqlClient;
using System.Net.WebSockets;
using System.Threading;
using System.Threading.Tasks;
using PriviNia.Core;
using Velrilin.Core;
using Velrilin.Core.InterfaceSystem;
using PriviNia.Core.SystemInterface;
namespace Velrilin.Attachments.Vista.jc.v2.job_phases
{
    public abstract class JobPhaseActionHandlerBase: ActionHandlerBase
    {
        public abstract override Task<QueuedActionHandlerOutcome> HandleQueuedActionAsync(ActionInstance actionInstance, CancellationToken cancellationToken);

        protected JobPhaseActionHandlerBase(ViewpointSystemConfig systemConfig, ILogger logger, IOrganizationContext organizationContext) : base(systemConfig, logger, organizationContext)
        {
        }

        protected Form GetJobPhaseForm(IDbTransaction transaction)
        {
            return FormFactory.LoadForm<Form>("JCJP", transaction: transaction);
        }

        protected Form GetJobPhaseCostTypeForm(IDbTransaction transaction)
        {
            // Unlike the phase form, this load passes "JCCo" as the companyFieldOverride.
            return FormFactory.LoadForm<Form>("JCJPCostTypes", transaction: transaction, companyFieldOverride: "JCCo");
        }

        /// <summary>
        /// Reads the phase and its original estimates fresh from the database and returns them as
        /// cache upserts grouped by cache path.
        /// </summary>
        protected Dictionary<string, List<CacheChange>> GetCacheChanges(JobPhaseKey jobPhaseKey)
        {
            return JobPhaseUtil.GetJobPhaseCacheChanges(SystemConfig, Logger, jobPhaseKey);
        }

        /// <summary>
        /// A KeyID already present on the key is returned without a query. Otherwise the KeyID is
        /// looked up by the four key columns.
        /// </summary>
        public long? GetJobPhaseKeyId(JobPhaseKey jobPhaseKey)
        {
            if(jobPhaseKey.KeyID != null)
            {
                return jobPhaseKey.KeyID.Value;
            }

            // The lookup opens its own connection and does not take part in any transaction the
            // caller holds.
            using (var sqlConnection = new SqlConnection(SystemConfig.ConnectionString))
            {
                sqlConnection.Open();

                // Dapper binds @JCCo, @Job, @PhaseGroup and @Phase from the key's properties of
                // the same names. It returns null when no JCJP row matches.
                return sqlConnection.QuerySingleOrDefault<long?>(@"SELECT KeyID FROM [JCJP] WHERE JCCo = @JCCo AND Job = @Job AND PhaseGroup = @PhaseGroup AND Phase = @Phase", jobPhaseKey);

            }
        }
    }
}
