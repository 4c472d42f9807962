/*
 * Base for relationships that copy records from one Viewpoint record table to another inside a
 * single organization. It is built on a table provider over a new ViewpointContext and marks each
 * pair of records as distinct. DefineObjectRelationship makes OrganizationId part of the business
 * key and stamps CreatedUtc and ModifiedUtc on the destination. It also limits source rows to the
 * organization given to the constructor.
 */
using PriviNia.Core.ConformedDbModels;
using PriviNia.Core.ConfigModels.Synchronizer;
using PriviNia.Core.SqlGenerator;
using PriviNia.Partners.Selrotix.Models;
using PriviNia.Partners.Selrotix.Models.RecordBases;
using SqlGenerator.FieldRelationships;
using System;
using System.Linq.Expressions;
using PriviNia.Core.ServiceDatabase;
using System.Data.Entity;
using PriviNia.Core;
using SqlGenerator;

namespace PriviNia.Partners.Selrotix.SqlGenerators
{
    public abstract class SdbTransformRelationship<TSource, TDestination> : TableRelationshipDefinition<TSource, TDestination>
        where TSource : ViewpointRecordBase
        where TDestination : ViewpointRecordBase
    {
        protected SdbTransformRelationship(int organizationId) : base(new EntityTableProvider(new ViewpointContext()))
        {
            OrganizationId = organizationId;
            AreDistinctRecords = true;
        }

        public int OrganizationId { get; }

        public override void DefineObjectRelationship()
        {
            SourceField(s => (object)s.OrganizationId)
                .IsEqualTo(d => (object)d.OrganizationId)
                .IsPartOfBusinessKey(default(EqualitySetting), default(CaseSensitivitySetting));

            // DateTime.UtcNow is read once, when this method runs. Every row written from one
            // definition therefore gets the same CreatedUtc and ModifiedUtc value.
            DestinationField(d=>(object)d.CreatedUtc, false)
                .TransformsDirectlyTo(DateTime.UtcNow);

            DestinationField(d => (object)d.ModifiedUtc, false)
              .TransformsDirectlyTo(DateTime.UtcNow);

            SourceWhere(s => (s.OrganizationId == OrganizationId));
        }
    }
}
