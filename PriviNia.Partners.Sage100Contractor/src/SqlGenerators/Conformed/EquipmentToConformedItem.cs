/*
 * Maps source equipment onto the conformed Item table, keyed by ObjectRef. Description, name,
 * serial and license numbers, purchase date and status are copied and compared for change. The
 * item's cost, price, quantity and meter columns have no source counterpart in this mapping. Each
 * of those is filled with a constant zero on the conformed side.
 */
using PriviNia.Core;
using PriviNia.Core.ConfigModels.Synchronizer;
using PriviNia.Core.ConformedDbModels;
using PriviNia.Partners.Sage100Contractor.Models;
using SqlGenerator;
using System.Linq.Expressions;

namespace PriviNia.Partners.Sage100Contractor.SqlGenerators.Conformed
{
    public class EquipmentToConformedItem : Sage100ContractorConformedRelationship<Equipment, Item>
    {
        public EquipmentToConformedItem(int serviceId, int organizationId, SyncOptions syncOptions, AccountDbContext conformedContext) : base(serviceId, organizationId, syncOptions, conformedContext)
        {
        }

        public override void DefineObjectRelationship()
        {
            base.DefineObjectRelationship();

            this.SourceField(a => a.ObjectRef)
                .IsEqualTo(b => b.Number)
                .IsUsedInChangeCompare()
                .IsPartOfBusinessKey();

            this.SourceField(a => a.Desc)
                .IsEqualTo(b => b.Description)
                .IsUsedInChangeCompare()
                ;

            this.SourceField(a => a.Name)
                .IsEqualTo(b => b.Name)
                .IsUsedInChangeCompare();

            this.SourceField(a => a.SerialNumber)
                .IsEqualTo(b => b.SerialNumber)
                .IsUsedInChangeCompare(); ;

            this.SourceField(a => a.LicenseNumber)
                .IsEqualTo(b => b.LicenseNumber)
                .IsUsedInChangeCompare()
                ;

            this.SourceField(a => a.PurchasedDate)
                .IsEqualTo(b => b.DatePurchLeaseStart)
                .IsUsedInChangeCompare()
                ;

            // EquipmentStatus is passed to Status as it stands; no translation between the two
            // sets of values happens in this mapping.
            this.SourceField(a => a.EquipmentStatus)
                .IsEqualTo(b => b.Status)
                .IsUsedInChangeCompare()
                ;


            // Each of the ten DestinationField entries from here on fixes one Item column at 0
            // without reading the source. The value stays 0 whatever the equipment record holds.
            DestinationField(d => d.AverageCost, false)
                .TransformsDirectlyTo(0);
            ;

            DestinationField(d => d.CurrentCost, false)
                .TransformsDirectlyTo(0);
            ;

            DestinationField(d => d.StandardCost, false)
                .TransformsDirectlyTo(0);
            ;

            DestinationField(d => d.StandardPrice, false)
                .TransformsDirectlyTo(0);
            ;

            DestinationField(d => d.QuantityAllocated, false)
                .TransformsDirectlyTo(0);
            ;

            DestinationField(d => d.QuantityBackOrdered, false)
                .TransformsDirectlyTo(0);
            ;

            DestinationField(d => d.QuantityOnBackOrder, false)
                .TransformsDirectlyTo(0);
            ;

            DestinationField(d => d.QuantityOnHand, false)
                .TransformsDirectlyTo(0);
            ;

            DestinationField(d => d.QuantityOnOrder, false)
                .TransformsDirectlyTo(0);
            ;

            // MeterLevel is zeroed the same way, so no meter reading of the equipment reaches the
            // conformed item through this mapping.
            DestinationField(d => d.MeterLevel, false)
                .TransformsDirectlyTo(0);
            ;
        }
    }
}
