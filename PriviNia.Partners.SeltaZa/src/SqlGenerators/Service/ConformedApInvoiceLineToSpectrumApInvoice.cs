/*
 * Turns each conformed ApInvoiceLine into a destination ApInvoice record by declaring joins and
 * field mappings in DefineObjectRelationship. The line is left-joined to its invoice, vendor, cost
 * code and item, and the project is reached through the cost code join rather than through the
 * line. Numbers from those joined rows fill the vendor, invoice, job and phase codes, and all four
 * are compared for change detection. Batch code, remarks and quantity are written as fixed
 * strings.
 */
using PriviNia.Core;
using PriviNia.Core.ConfigModels.Synchronizer;
using PriviNia.Core.ConformedDbModels;
using PriviNia.Partners.SeltaZa.Models;
using ApInvoice = PriviNia.Core.ConformedDbModels.ApInvoice;
using Vendor = PriviNia.Core.ConformedDbModels.Vendor;

namespace PriviNia.Partners.SeltaZa.SqlGenerators.Service
{
    public class ConformedApInvoiceLineToSpectrumApInvoice : SeltaZaServiceRelationshipBase<ApInvoiceLine, Models.ApInvoice>
    {
        public ConformedApInvoiceLineToSpectrumApInvoice(int serviceId, int organizationId, SyncOptions options, AccountDbContext confContext = null)
            : base(serviceId, organizationId, options, confContext)
        {
        }

        public override void DefineObjectRelationship()
        {
            var conformedApInvoice = LeftJoin<ApInvoice>().On<ApInvoiceLine>(SourceTable, (cInvoice, cLine) => (cInvoice.Id == cLine.Invoice_Id));
            var conformedVendor = LeftJoin<Vendor>().On<ApInvoiceLine>(SourceTable, (cVendor, cLine) => (cVendor.Id == cLine.Vendor_Id));
            var conformedCostCode = LeftJoin<CostCode>().On<ApInvoiceLine>(SourceTable, (cCostCode, cLine) => (cCostCode.Id == cLine.CostCode_Id));
            // The project join takes the cost code join as its left side. It matches on the cost
            // code's Project_Id, so conformedCostCode must be declared before it.
            var conformedProject = LeftJoin<Project>().On<CostCode>(conformedCostCode, (cProject, cCostCode) => (cProject.Id == cCostCode.Project_Id));
            LeftJoin<Item>().On<ApInvoiceLine>(SourceTable, (cItem, cLine) => (cItem.Id == cLine.Item_Id));

            // Mappings
            DestinationField(spectrumInvoice => spectrumInvoice.Batch_Code)
                .TransformsDirectlyTo("NTI");
            SourceField(
                conformedVendor,
                c => c.Number
                )
                .IsEqualTo(specInvoice => specInvoice.Vendor_Code)
                .IsUsedInChangeCompare();
            // Invoice_Number is the only destination field in this mapping that is marked as part
            // of the business key.
            SourceField(
                conformedApInvoice,
                c => c.Number)
                .IsEqualTo(specInvoice => specInvoice.Invoice_Number)
                .IsUsedInChangeCompare()
                .IsPartOfBusinessKey();
            SourceField(
                conformedProject,
                cProject => cProject.Number
                )
                .IsEqualTo(specInvoice => specInvoice.Job_Number)
                .IsUsedInChangeCompare();
            SourceField(
                conformedCostCode,
                cCostCode => cCostCode.Number
                )
                .IsEqualTo(specInvoice => specInvoice.Phase_Code)
                .IsUsedInChangeCompare();
            DestinationField(specInvoice => specInvoice.Remarks)
               .TransformsDirectlyTo("NTI");
            // Quantity is given the string "1" rather than a number, like the other constants in
            // this mapping.
            DestinationField(specInvoice => specInvoice.Quantity)
               .TransformsDirectlyTo("1");
        }
    }
}
