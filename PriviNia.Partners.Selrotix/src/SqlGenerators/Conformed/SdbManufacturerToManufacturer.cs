/*
 * Maps source manufacturer rows to conformed Manufacturer rows using one field: the trimmed Name.
 * That field is both the case-sensitive business key and the value compared for changes. Both
 * constructors only pass their arguments to the base class.
 */
using PriviNia.Core;
using PriviNia.Core.ConformedDbModels;
using PriviNia.Core.ConfigModels.Synchronizer;
using PriviNia.Partners.Selrotix.Models;
using PriviNia.Core.SqlGenerator;
using SqlGenerator;
using static SqlGenerator.CaseSensitivitySetting;
using static SqlGenerator.EqualitySetting;

namespace PriviNia.Partners.Selrotix.SqlGenerators.Conformed
{
    public class SdbManufacturerToManufacturer : ViewpointTableRelationshipDefinitionBase<SdbManufacturer, Manufacturer>
    {
        public SdbManufacturerToManufacturer(int serviceId, int organizationId, SyncOptions syncOptions, AccountDbContext conformedContext = null)
            :base(serviceId, organizationId, syncOptions, conformedContext)
        {
        }

        public SdbManufacturerToManufacturer(
            ISqlGeneratorExecutionContext executionContext, 
            ITableProvider tableProvider, 
            AccountDbContext conformedContext, 
            ViewpointContext sdbContext) : base(executionContext, tableProvider, conformedContext, sdbContext)
        {
        }

        public override void DefineObjectRelationship()
        {
            // Trimming before matching makes "Drill " and "Drill" key to the same manufacturer,
            // while "drill" stays separate.
            this.SourceField(s => s.Name.Trim()).IsEqualTo(d => d.Name).IsPartOfBusinessKey(EqualitySetting.Normal, IsCaseSensitive).IsUsedInChangeCompare();
        }
    }
}
