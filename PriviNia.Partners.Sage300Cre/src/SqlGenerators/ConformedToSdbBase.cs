/*
 * Base for generators that write conformed rows back into the Sage 300 CRE service database. It
 * fixes the service side to Sage300CreContext and maps a constant true into Download on every
 * destination row.
 */
using PriviNia.Core.ConfigModels.Synchronizer;
using PriviNia.Core.ConformedDbModels;
using PriviNia.Core.ServiceDatabase;
using PriviNia.Core.SqlGenerator;
using PriviNia.Partners.Sage300Cre.Models;

namespace PriviNia.Partners.Sage300Cre.SqlGenerators
{
    
    
    public abstract class ConformedToSdbBase<TConformed, TSdb> : ConformedToSdbRelationship<TConformed, TSdb>
        where TConformed : ConformedBase
        where TSdb : Sage300CreBase
    {

        public Sage300CreContext ServiceDatabaseContext { get; }
        /// <summary>
        /// Hides the inherited SyncOptions; both constructors set it.
        /// </summary>
        public new SyncOptions SyncOptions { get; }

        protected ConformedToSdbBase(int serviceId, int organizationId, SyncOptions syncOptions, Core.AccountDbContext conformedContext = null)
            : base(serviceId, organizationId, syncOptions, new Sage300CreContext(), conformedContext)
        {
            SyncOptions = syncOptions;
            // The cast exposes the context created in the base call as its concrete type. Only
            // this constructor sets the property; after the other constructor it stays null.
            ServiceDatabaseContext = (Sage300CreContext) base.ServiceDatabaseContext;
            // Every row written to the service database gets Download = true, whatever the
            // conformed values are.
            DestinationField(d => d.Download).TransformsDirectlyTo(true);
        }

        protected ConformedToSdbBase(ISqlGeneratorExecutionContext executionContext, SqlGenerator.ITableProvider tableProvider, Core.AccountDbContext conformedContext, Sage300CreContext sdbContext)
            : base(executionContext, tableProvider, conformedContext, sdbContext)
        {
            // Here the options come from the execution context rather than from a parameter.
            SyncOptions = executionContext.SyncOptions;
            DestinationField(d => d.Download).TransformsDirectlyTo(true);
        }
    }
}
