/*
 * Provides two abstract bases for relationships that map conformed records onto Viewpoint service
 * database records. They differ in the record base type their TSdb must derive from. Each keeps
 * the sync options and exposes the service database context typed as ViewpointContext. The
 * id-based constructor builds a new ViewpointContext, and the execution-context constructor uses
 * the one it is given. Only the first class also sets the download and error columns on every
 * destination row.
 */
using PriviNia.Core;
using PriviNia.Core.ConfigModels.Synchronizer;
using PriviNia.Core.ServiceDatabase;
using PriviNia.Core.SqlGenerator;
using PriviNia.Partners.Selrotix.ConfigModels.ServiceSync;
using PriviNia.Partners.Selrotix.Models.RecordBases;
using SqlGenerator;

namespace PriviNia.Partners.Selrotix.SqlGenerators.Service
{
    public abstract class ViewpointConformedToSdbRelationship<TConformed, TSdb> : ConformedToSdbRelationship<TConformed, TSdb>
        where TSdb : Models.RecordBases.ViewpointRecordBase
        where TConformed : Core.ConformedDbModels.ConformedBase
    {
        public SyncOptions SyncOptions { get;}
        public ViewpointContext ServiceDatabaseContext { get; }
        
        protected ViewpointConformedToSdbRelationship(int serviceId, 
            int organizationId, SyncOptions syncOptions, AccountDbContext conformedContext = null) 
            : base(serviceId, organizationId, syncOptions, new ViewpointContext(), conformedContext)
        {
            // The cast holds because the initializer just passed a new ViewpointContext to the
            // base.
            ServiceDatabaseContext = (ViewpointContext)base.ServiceDatabaseContext;
            SyncOptions = syncOptions;

            // This runs before any derived constructor body, so these destination mappings exist
            // before a subclass defines its own.
            SetDownloadFields();
        }

        /// <summary>
        /// This constructor sets ServiceDatabaseContext to the context passed in.
        /// </summary>
        protected ViewpointConformedToSdbRelationship(ISqlGeneratorExecutionContext executionContext, ITableProvider tableProvider,
            AccountDbContext conformedContext, ViewpointContext sdbContext) 
            : base(executionContext, tableProvider, conformedContext, sdbContext)
        {
            ServiceDatabaseContext = sdbContext;
            SyncOptions = executionContext.SyncOptions;
            SetDownloadFields();
        }

        private void SetDownloadFields()
        {
            // Each generated row gets Download true, and the error message and exception text are
            // reset to null.
            DestinationField(d => d.Download, false).TransformsDirectlyTo(true);
            DestinationField(d => d.DownloadErrorMessage, false).TransformsDirectlyTo(null);
            DestinationField(d => d.DownloadExceptionText, false).TransformsDirectlyTo(null);
        }
    }

    /// <summary>
    /// The base for SDB records without a key id, with the same context and options handling but no
    /// download-field mappings.
    /// </summary>
    public abstract class ViewpointConformedToNonKeyIdSdbRelationship<TConformed, TSdb> : ConformedToSdbRelationship<TConformed, TSdb>
        where TSdb : Models.RecordBases.ViewpointRecordBaseNoKeyId
        where TConformed : Core.ConformedDbModels.ConformedBase
    {
        public SyncOptions SyncOptions { get; }
        public ViewpointContext ServiceDatabaseContext { get; }
        
        protected ViewpointConformedToNonKeyIdSdbRelationship(int serviceId,  
            int organizationId, SyncOptions syncOptions, AccountDbContext conformedContext = null) 
            : base(serviceId, organizationId, syncOptions, new ViewpointContext(), conformedContext)
        {
            // The cast holds because the base was handed a new ViewpointContext by this
            // constructor's initializer.
            ServiceDatabaseContext = (ViewpointContext)base.ServiceDatabaseContext;
            SyncOptions = syncOptions;
        }

        protected ViewpointConformedToNonKeyIdSdbRelationship(ISqlGeneratorExecutionContext executionContext, ITableProvider tableProvider,
            AccountDbContext conformedContext, ViewpointContext sdbContext) 
            : base(executionContext, tableProvider, conformedContext, sdbContext)
        {
            ServiceDatabaseContext = sdbContext;
            SyncOptions = executionContext.SyncOptions;
        }
    }
}
