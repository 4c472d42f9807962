/*
 * Maps a conformed Item onto service Equipment using six direct field pairs, all marked for change
 * compare, with no joins.
 */
using PriviNia.Core.ConfigModels.Synchronizer;
using PriviNia.Partners.Sage100Contractor.Models;
using PriviNia.Core.ConformedDbModels;

namespace PriviNia.Partners.Sage100Contractor.SqlGenerators.Service
{
	public class ConformedItemToEquipment : Sage100ContractorServiceRelationship<Item, Models.Equipment>
	{
        public ConformedItemToEquipment(int serviceId, int organizationId, SyncOptions syncOptions) : base(serviceId, organizationId, syncOptions) { }
        public override void DefineObjectRelationship()
		{
			base.DefineObjectRelationship();
		    SourceField(a => a.Description).IsEqualTo(b => b.Desc).IsUsedInChangeCompare();
		    SourceField(a => a.Name).IsEqualTo(b => b.Name).IsUsedInChangeCompare();
		    SourceField(a => a.SerialNumber).IsEqualTo(b => b.SerialNumber).IsUsedInChangeCompare();
		    SourceField(a => a.LicenseNumber).IsEqualTo(b => b.LicenseNumber).IsUsedInChangeCompare();
		    // The purchase or lease start date is stored as PurchasedDate.
		    SourceField(a => a.DatePurchLeaseStart).IsEqualTo(b => b.PurchasedDate).IsUsedInChangeCompare();
            // Status is passed to EquipmentStatus without conversion, so its values must already
            // match what the service field expects.
            SourceField(a => a.Status).IsEqualTo(b => b.EquipmentStatus).IsUsedInChangeCompare();
        }
	}
}
