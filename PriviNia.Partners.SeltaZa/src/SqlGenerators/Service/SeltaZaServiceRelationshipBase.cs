/*
 * Base for SeltaZa relationships that map a ConformedBase source onto a SeltaZaBase destination.
 * The constructor hands a new PelrodorSdbContext to ConformedToSdbRelationship, and
 * DefineObjectRelationship maps the Download field, which subclasses pick up by calling the base
 * method first.
 */
using PriviNia.Core.ConformedDbModels;
using PriviNia.Core.ConfigModels;
using PriviNia.Core.ConfigModels.Synchronizer;
using PriviNia.Core.ServiceDatabase;
using PriviNia.Partners.SeltaZa.Models;
using PriviNia.Core.SqlGenerator;
using System.Linq.Expressions;
using System.Web;

namespace PriviNia.Partners.SeltaZa.SqlGenerators.Service
{
    public abstract class SeltaZaServiceRelationshipBase<TSource, TDestination> : ConformedToSdbRelationship<TSource, TDestination> 
        where TSource : ConformedBase where TDestination:SeltaZaBase
    {
        /// <summary>
        /// Each instance creates its own PelrodorSdbContext; callers pass only the account context.
        /// </summary>
        protected SeltaZaServiceRelationshipBase(int serviceId, int organizationId, SyncOptions options, PriviNia.Core.AccountDbContext confContext = null)
            : base(serviceId, organizationId, options, new PelrodorSdbContext(), confContext)
        {

        }

        public override void DefineObjectRelationship()
        {
            // Download gets the value of the Download setting in SeltaZaSyncOptions for every row,
            // not a value from the source.
            DestinationField(b => b.Download).TransformsDirectlyTo(ExpressionHelper.GetBooleanValueFromConfigField(() =>SyncOptions.SeltaZaSyncOptions().Download));
        }
    }
}
