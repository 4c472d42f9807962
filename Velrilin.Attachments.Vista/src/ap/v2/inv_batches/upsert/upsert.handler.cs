/*
 * Creates or updates AP Entry batches through BatchUpsertHandlerBaseV2, which takes its source,
 * APHB table name and cache path from the three overridden properties. The before-create and
 * after-create hooks both hand off to UpsertActionExtensions with the one Locker built in the
 * constructor, so locking around creation shares that instance.
 */
using System;
using Velrilin.Attachments.Vista.ActionProcessor.Model;
using System.Web;
using Velrilin.Attachments.Vista.ConfigModels;
using GnetLogger;
using Velrilin.Attachments.Vista.ActionProcessor;
using PriviNia.Core.SystemInterface;
using Velrilin.Attachments.Vista.ActionProcessor.BatchOperations;
using Velrilin.Core.InterfaceSystem;
using Velrilin.Core.Client;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using PriviNia.Core.ApiClient;
using Velrilin.Attachments.Vista.ExtensionMethods;
using System.Threading.Tasks;
using PriviNia.Core;
using Velrilin.Attachments.Vista.shared;
using System.Data.SqlClient;
using System.Diagnostics.CodeAnalysis;

namespace Velrilin.Attachments.Vista.ap.v2.inv_batches.upsert
{
    public class Handler : BatchUpsertHandlerBaseV2
    {
        protected override string Source => "AP Entry";
        protected override string TableName => "APHB";
        protected override string CacheChanges => "ap/2/data/inv_batches";
        private readonly Locker _locker;

        public Handler(ViewpointSystemConfig systemConfig, ILogger logger, IOrganizationContext organizationContext) : base(systemConfig, logger, organizationContext)
        {
            // Source and TableName can be read in the constructor because both overrides return
            // constants that need no instance state.
            this._locker = new Locker(systemConfig, logger, Source, TableName);
        }

        protected async override Task<BaseEventReturn> BeforeBatchCreate(JObject inputJObject, shared.Batch batch, System.Data.IDbTransaction transaction)
        {
            return await UpsertActionExtensions.BeforeBatchCreate(batch, _locker, transaction);
        }

        protected async override Task<BaseEventReturn> AfterBatchCreate(JObject inputJObject, shared.Batch after, System.Data.IDbTransaction transaction)
        {
            // Unlike the before hook, the after hook also passes the input JSON along with the
            // created batch.
            return await UpsertActionExtensions.AfterBatchCreate(inputJObject, after, _locker, transaction);
        }
    }
}
