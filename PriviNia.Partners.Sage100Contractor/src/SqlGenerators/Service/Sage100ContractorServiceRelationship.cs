/*
 * Base for the Sage 100 Contractor relationships. Its constructor hands the base a new
 * Sage100ContractorContext and AccountDbContext, and its shared mapping sets the destination's
 * Download flag to true. Subclasses that override DefineObjectRelationship keep that rule only if
 * they call base.
 */
using System;
using System.Linq.Expressions;
using PriviNia.Core;
using PriviNia.Core.ConfigModels.Synchronizer;
using PriviNia.Core.ConformedDbModels;
using PriviNia.Core.Extensions;
using PriviNia.Core.ServiceDatabase;
using PriviNia.Core.SqlGenerator;
using PriviNia.Partners.Sage100Contractor.Models;

namespace PriviNia.Partners.Sage100Contractor.SqlGenerators.Service
{
    public abstract class Sage100ContractorServiceRelationship<TSource, TDestination> :
        ConformedToSdbRelationship<TSource, TDestination>
        where TSource : ConformedBase
        where TDestination : Sage100ContractorBase
    {
        public Sage100ContractorServiceRelationship(int serviceId, int organizationId, SyncOptions syncOptions)
            : base(serviceId, organizationId, syncOptions, new Sage100ContractorContext(), new AccountDbContext())
        {
        }

        public override void DefineObjectRelationship()
        {
            // Builds t => (object)t.Download by reflection on the getter of Sage100ContractorBase.
            // The Convert boxes the value so the lambda fits Func<TDestination, object>. If
            // Download were renamed, GetMethod would return null and building the expression would
            // throw.
            var parameter = Expression.Parameter(typeof(TDestination), "t");

            DestinationField(
                    Expression.Lambda<Func<TDestination, object>>(
                        Expression.Convert(
                            Expression.Property(
                                parameter,
                                typeof(Sage100ContractorBase).GetMethod("get_Download")
                            ),
                            typeof(object)
                        ),
                        parameter
                    )
                )
                .TransformsDirectlyTo(true);
        }
    }
}
