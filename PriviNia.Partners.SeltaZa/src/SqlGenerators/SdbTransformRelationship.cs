/*
 * Abstract base for relationships whose source and destination are both SeltaZaBase rows, read
 * through a table provider built on a PelrodorSdbContext. Its DefineObjectRelationship keys rows
 * on organization id and company code. It stamps creation and modification times and limits source
 * rows to the organization given at construction.
 */
using System;
using SqlGenerator;
using SqlGenerator.FieldRelationships;
using PriviNia.Partners.SeltaZa.Models;
using System.Data.Entity;

namespace PriviNia.Partners.SeltaZa.SqlGenerators
{
    public abstract class SdbTransformRelationship<TSource, TDestination> : TableRelationshipDefinition<TSource, TDestination>
        where TSource : SeltaZaBase
        where TDestination : SeltaZaBase
    {
        public int OrganizationId { get; }

        protected SdbTransformRelationship(int organizationId) : base(new EntityTableProvider(new PelrodorSdbContext()))
        {
            OrganizationId = organizationId;
            this.AreDistinctRecords = true;
        }

        public override void DefineObjectRelationship()
        {
            this.SourceField(s => (object)s.OrganizationId)
                .IsEqualTo(s => (object)s.OrganizationId)
                .IsPartOfBusinessKey();

            // DateTime.UtcNow is evaluated once, when the relationship is defined, so every row
            // written from it gets that same moment.
            this.DestinationField(d => (object)d.CreatedUtc)
                .TransformsDirectlyTo(DateTime.UtcNow);

            this.DestinationField(d => (object)d.ModifiedUtc)
                .TransformsDirectlyTo(DateTime.UtcNow);

            this.SourceField(s => s.CompanyCode)
                .IsEqualTo(s => s.CompanyCode)
                .IsPartOfBusinessKey();

            this.SourceWhere(s => s.OrganizationId == this.OrganizationId);
        }
    }
}
