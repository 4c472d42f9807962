/*
 * Relates conformed ApInvoiceLine records to Sage 300 CRE GlProcessBatch records by tying one
 * source field to several destination fields. The constructor hands the base class its own new
 * Sage300CreContext and passes along the optional conformed context.
 */
using PriviNia.Core.ConfigModels.Synchronizer;
using PriviNia.Core.ConformedDbModels;
using PriviNia.Partners.Sage300Cre.Models.GlMessaging;
using PriviNia.Core.SqlGenerator;
using System.Data.SqlClient;
using System.Linq.Expressions;
using PriviNia.Core;
namespace PriviNia.Partners.Sage300Cre.SqlGenerators.ToSdb
{
    public class ConformedApInvoiceLineToSdbGlProcessBatch : ConformedToSdbRelationship<ApInvoiceLine, GlProcessBatch>
    {
        /// <summary>
        /// Without a conformedContext the base opens its own.
        /// </summary>
        public ConformedApInvoiceLineToSdbGlProcessBatch(int serviceId, int organizationId, SyncOptions syncOptions, AccountDbContext conformedContext = null) : base(serviceId, organizationId, syncOptions, new Sage300CreContext(), conformedContext) 
        {
        }
        /// <summary>
        /// Each of the four statements below pairs the source Id with a different destination
        /// field, so all four destination fields are tied to that one value.
        /// </summary>
        public override void DefineObjectRelationship()
        {
            SourceField(sourceTable => sourceTable.Id).IsEqualTo(destTable => destTable.ProcessBatchId);
            SourceField(sourceTable => sourceTable.Id).IsEqualTo(destTable => destTable.ApplicationOfOrigin);
            SourceField(sourceTable => sourceTable.Id).IsEqualTo(destTable => destTable.Description);
            SourceField(sourceTable => sourceTable.Id).IsEqualTo(destTable => destTable.BatchSource);
        }
    }
}
