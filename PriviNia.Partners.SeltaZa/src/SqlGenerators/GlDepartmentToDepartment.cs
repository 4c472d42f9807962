/*
 * Maps general-ledger department rows onto conformed departments. The trimmed Code becomes the
 * Number and business key, and the trimmed Description is compared to detect changes.
 * EquipmentToItems reaches these departments through each equipment's GlDepartment code.
 */
using PriviNia.Core;
using PriviNia.Core.ConfigModels.Synchronizer;
using PriviNia.Core.ConformedDbModels;
using PriviNia.Partners.SeltaZa.Models;

namespace PriviNia.Partners.SeltaZa.SqlGenerators
{
    public class GlDepartmentToDepartment : SeltaZaRelationshipBase<GlDepartment, Department>
    {
        public GlDepartmentToDepartment(int serviceId, int organizationId, SyncOptions syncOptions, AccountDbContext conformedContext = null) : base(serviceId, organizationId, syncOptions, conformedContext)
        {
        }

        public override void DefineObjectRelationship()
        {
            SourceField(s => s.Code.Trim()).IsEqualTo(d => d.Number).IsPartOfBusinessKey();
            SourceField(s => s.Description.Trim()).IsEqualTo(d => d.Description).IsUsedInChangeCompare();
        }
    }
}
