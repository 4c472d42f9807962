/*
 * Turns each Phase row into a conformed StandardCostCode row. A phase code fills Number, and two
 * text fields fill Name and Description, all compared for changes. Which phase code is used
 * depends on the PhaseSyncOptions kept from the first constructor.
 */
using PriviNia.Core;
using PriviNia.Core.ConformedDbModels;
using PriviNia.Core.SqlGenerator;
using PriviNia.Partners.Selrotix.Models;
using SqlGenerator;

using PriviNia.Core.ConfigModels;
using PriviNia.Core.ConfigModels.Synchronizer;
using PriviNia.Partners.Selrotix.ConfigModels.ConformedSync;

namespace PriviNia.Partners.Selrotix.SqlGenerators.Conformed
{
    /// <summary>
    /// Maps source phase master records onto the conformed Standard Cost Code table.
    /// </summary>
    public class PhaseMasterToConformedStandardCostCode : ViewpointTableRelationshipDefinitionBase<Phase, StandardCostCode>
    {
        /// <summary>
        /// This property is null when the object is built through the execution-context
        /// constructor, which does not set it.
        /// </summary>
        public PhaseSyncOptions options { get; }
        public PhaseMasterToConformedStandardCostCode(int serviceId, int organizationId, PhaseSyncOptions syncOptions, AccountDbContext conformedContext = null) : base(
                serviceId,
                organizationId,
                syncOptions,
                conformedContext)
        {
            options = syncOptions;
        }

        public PhaseMasterToConformedStandardCostCode(ISqlGeneratorExecutionContext executionContext, ITableProvider tableProvider, AccountDbContext conformedContext, ViewpointContext sdbContext) : base(
           executionContext, tableProvider,
            conformedContext, sdbContext)
        {
           
        }

     

        public override void DefineObjectRelationship()
        {


            // A null options, as with the second constructor, counts as false. CleanPhaseCode is
            // therefore used unless UseOriginalPhaseNumber is explicitly true.
            if (options?.UseOriginalPhaseNumber ?? false)
            {
                SourceField(a => a.PhaseCode)
                   .IsEqualTo(b => b.Number).IsUsedInChangeCompare();
            }
            else
            {
                SourceField(a => a.CleanPhaseCode)
                   .IsEqualTo(b => b.Number).IsUsedInChangeCompare();
            }

            // Source and target names cross here: the source Description becomes the target Name,
            // and PhaseCodeNotes below becomes the target Description.
            SourceField(a => a.Description)
               .IsEqualTo(b => b.Name).IsUsedInChangeCompare();

            SourceField(a => a.PhaseCodeNotes)
            .IsEqualTo(b => b.Description).IsUsedInChangeCompare();

        }



    }
}
