/*
 * Builds a destination ApInvoiceHeader from each conformed ApInvoice, after the base definition
 * has run. The invoice is left-joined to its department and vendor within the same organization,
 * and to a control-file row chosen by fixed values and the generator's OrganizationId. Department
 * and vendor numbers fill the batch and vendor codes. The transaction date comes from the control
 * file, with the invoice date as a fallback. Record id, type and status are constants, and only
 * amount, description and number feed change comparison.
 */
using System;
using PriviNia.Core;
using PriviNia.Core.ConfigModels.Synchronizer;
using PriviNia.Core.ConformedDbModels;
using PriviNia.Partners.SeltaZa.Models;
using ApInvoice = PriviNia.Core.ConformedDbModels.ApInvoice;
using Vendor = PriviNia.Core.ConformedDbModels.Vendor;

namespace PriviNia.Partners.SeltaZa.SqlGenerators.Service
{
    public class ConformedApInvoiceToSpectrumApInvoiceHeader : SeltaZaServiceRelationshipBase<ApInvoice, ApInvoiceHeader>
    {
        public ConformedApInvoiceToSpectrumApInvoiceHeader(int serviceId, int organizationId, SyncOptions options, AccountDbContext confContext = null)
            : base(serviceId, organizationId, options, confContext)
        {
        }

        public override void DefineObjectRelationship()
        {
            base.DefineObjectRelationship();

            // Conformed tables
            var departmentJoin = LeftJoin<Department>().On<ApInvoice>(SourceTable, (conformedDepartment, conformedApInvoice) => conformedDepartment.Id == conformedApInvoice.Department_Id && conformedApInvoice.Organization_Id == conformedDepartment.Organization_Id);
            // As with the department, the vendor must match the invoice's Organization_Id as well
            // as its Id, so a vendor from another organization never joins.
            var vendorJoin = LeftJoin<Vendor>().On<ApInvoice>(SourceTable, (conformedVendor, conformedApInvoice) => conformedVendor.Id == conformedApInvoice.Vendor_Id && conformedApInvoice.Organization_Id == conformedVendor.Organization_Id);
            // The condition reads no invoice column, so every invoice pairs with the same matching
            // control-file rows. The description literal carries trailing spaces and must equal
            // the stored value exactly.
            var paControlFileJoin = LeftJoin<PaControlFile>().On<ApInvoice>(SourceTable, (paControlFile, conformedDepartment) => paControlFile.CompanyCode == "U01" && paControlFile.Description == "ACCOUNTS PAYABLE         " && paControlFile.OrganizationId == OrganizationId);

            // Mappings
            SourceField(
                    departmentJoin,
                    conformedDepartment => conformedDepartment.Number)
                .IsEqualTo(spectrumApInvoice => spectrumApInvoice.BatchCode);
            SourceField(
                    conformedLine => conformedLine.Id)
                .IsEqualTo(spectrumApInvoice => spectrumApInvoice.Id);
            // Reads one field from each side. It uses DateList1 from the control file when that is
            // not null and falls back to the invoice's own InvoiceDate otherwise.
            SourceField(
                paControlFileJoin,
                SourceTable,
                (tranDate, apHeader) => tranDate.DateList1 ?? apHeader.InvoiceDate
                )
                .IsEqualTo(spectrumApInvoice => spectrumApInvoice.TranDate);
            DestinationField(
                    spectrumHeader => spectrumHeader.RecordId
                )
                .TransformsDirectlyTo("H");
            SourceField(
                    vendorJoin,
                    conformedVendor => conformedVendor.Number)
                .IsEqualTo(spectrumApInvoice => spectrumApInvoice.VendorCode);
            SourceField(
                    conformedHeader => conformedHeader.InvoiceDate)
                .IsEqualTo(spectrumHeader => spectrumHeader.InvoiceNumber);
            DestinationField(
                    spectrumHeader => spectrumHeader.Type
                )
                .TransformsDirectlyTo("I");
            SourceField(
                    conformedHeader => conformedHeader.InvoiceDate
                )
                .IsEqualTo(spectrumHeader => spectrumHeader.InvoiceDate);
            DestinationField(
                    spectrumHeader => spectrumHeader.Status
                )
                .TransformsDirectlyTo("O");
            SourceField(
                    conformedHeader => conformedHeader.Amount)
                .IsEqualTo(spectrumHeader => spectrumHeader.InvoiceAmount)
                .IsUsedInChangeCompare();
            SourceField(
                    conformedHeader => conformedHeader.Description)
                .IsEqualTo(spectrumHeader => spectrumHeader.Remarks)
                .IsUsedInChangeCompare();
            // The conformed invoice Number is stored in SourceFilename. Together with the amount
            // and remarks above, it decides whether a header counts as changed.
            SourceField(
                    conformedHeader => conformedHeader.Number)
                .IsEqualTo(spectrumHeader => spectrumHeader.SourceFilename)
                .IsUsedInChangeCompare();
        }
    }
}
