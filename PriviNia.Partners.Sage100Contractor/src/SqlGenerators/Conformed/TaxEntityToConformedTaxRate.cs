using PriviNia.Core;
using PriviNia.Core.ConformedDbModels;
using PriviNia.Core.ConfigModels.Synchronizer;

using PriviNia.Partners.Sage100Contractor.Models;
using SqlGenerator;

using TaxRate = PriviNia.Core.ConformedDbModels.TaxRate;

namespace PriviNia.Partners.Sage100Contractor.SqlGenerators.Conformed
{
  /// <summary>
  /// Maps a source tax district to a conformed tax rate; DistrictName is the business key.
  /// </summary>
  public class TaxEntityToConformedTaxRate : Sage100ContractorConformedRelationship<PriviNia.Partners.Sage100Contractor.Models.TaxDistrict, PriviNia.Core.ConformedDbModels.TaxRate>
  {
    public TaxEntityToConformedTaxRate(int serviceId, int organizationId, SyncOptions syncOptions, AccountDbContext conformedContext) : 
      base(serviceId, organizationId, syncOptions, conformedContext)
    {
    }

    public override void DefineObjectRelationship()
    {
      // NOTE: Call base first, because some of what it sets up in this object
      // The Base Relationship configures DB Upload, so make sure to call sync methods AFTER base call
      base.DefineObjectRelationship();

      // NOTE: DistrictNum will be the same as District Name, but it is a unique number which should be used in the Conformed object
      // The Name can be changed in Sage, and it will likely break any mapping since it is a core business field
      
      // The property on the Number field is easier to man sync changes with Name,
      // since they seem to always change together
      this.SourceField(taxEntity => taxEntity.DistrictNum).IsEqualTo(taxRate => taxRate.Number).IsUsedInChangeCompare();
      
      // This should (ideally) be the only field using IsPartOfBusinessKey
      this.SourceField(taxEntity => taxEntity.DistrictName).IsEqualTo(taxRate => taxRate.Description).IsUsedInChangeCompare().IsPartOfBusinessKey();
      
      // TotalTaxRate is copied as given; any scale it uses carries straight into the conformed
      // Rate.
      this.SourceField(taxEntity => taxEntity.TotalTaxRate).IsEqualTo(taxRate => taxRate.Rate).IsUsedInChangeCompare();
    }
  }
}
