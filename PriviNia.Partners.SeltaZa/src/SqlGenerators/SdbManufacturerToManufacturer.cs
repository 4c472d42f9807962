/*
 * Maps source manufacturer rows onto conformed manufacturers, keyed on the trimmed source Name
 * matched against the conformed Name; no other field is defined in this class.
 */
using System;
using SqlGenerator;
using PriviNia.Partners.SeltaZa.Models;
using System.Linq.Expressions;

namespace PriviNia.Partners.SeltaZa.SqlGenerators
{
    public class SdbManufacturerToManufacturer
        :
        SeltaZaRelationshipBase
        <Manufacturer, PriviNia.Core.ConformedDbModels.Manufacturer>
    {
        public SdbManufacturerToManufacturer(
            int serviceId,
            int organizationId,
            PriviNia.Core.ConfigModels.Synchronizer.SyncOptions syncOptions,
            PriviNia.Core.AccountDbContext conformedContext = null) : base(serviceId, organizationId, syncOptions, conformedContext)
        {
        }

        public override void DefineObjectRelationship()
        {
            // Surrounding spaces do not create a second key: " Bolt Co " and "Bolt Co" both
            // compare as "Bolt Co".
            this.SourceField(s => s.Name.Trim()).IsEqualTo(d => d.Name).IsPartOfBusinessKey();
        }
    }
}
