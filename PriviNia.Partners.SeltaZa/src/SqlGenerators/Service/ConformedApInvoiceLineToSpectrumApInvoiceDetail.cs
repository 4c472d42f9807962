/*
 * Maps conformed AP invoice lines onto Spectrum AP invoice detail rows by declaring joins and
 * field mappings on a relationship base class. DefineObjectRelationship runs the base definition
 * first. It then left-joins department, vendor, invoice header, cost code, item, project, work
 * order and contract rows to each line, and maps their numbers into the detail's fields. The
 * options given to the constructor are stored, and they decide whether the GL account and remarks
 * use the prepaid-expense branch. Company code is part of the business key, and most other mapped
 * fields are marked for change comparison.
 */
using System;
using System.Linq.Expressions;
using PriviNia.Core;
using PriviNia.Core.ConformedDbModels;
using PriviNia.Partners.SeltaZa.ConfigModels;
using PriviNia.Partners.SeltaZa.Models;
using SqlGenerator;
using ApInvoice = PriviNia.Core.ConformedDbModels.ApInvoice;
using Vendor = PriviNia.Core.ConformedDbModels.Vendor;
using WorkOrder = PriviNia.Core.ConformedDbModels.WorkOrder;

namespace PriviNia.Partners.SeltaZa.SqlGenerators.Service
{
    /// <summary>
    /// SourceTable stands for the ApInvoiceLine rows; the second generic argument is the Spectrum
    /// detail type that receives them.
    /// </summary>
    public class ConformedApInvoiceLineToSpectrumApInvoiceDetail : SeltaZaServiceRelationshipBase<ApInvoiceLine, ApInvoiceDetail>
    {
        /// <summary>
        /// The options are kept here, besides being passed to the base, because
        /// DefineObjectRelationship reads UsePrePaidExpenseLogic and PrePaidGlAccount from them.
        /// </summary>
        private ApInvoiceServiceSyncOptions _options { get; }
        /// <summary>
        /// confContext defaults to null and is handed to the base unchanged.
        /// </summary>
        public ConformedApInvoiceLineToSpectrumApInvoiceDetail(int serviceId, int organizationId, ApInvoiceServiceSyncOptions options, AccountDbContext confContext = null)
            : base(serviceId, organizationId, options, confContext)
        {
            _options = options;
        }

        public override void DefineObjectRelationship()
        {
            // The base definition runs before any join or field below is added.
            base.DefineObjectRelationship();
            // Every join here also matches Organization_Id, so equal ids from different
            // organizations never pair. Because the joins are left joins, a line with no match is
            // kept and the joined columns read as null.
            var joinToGlDepartment = LeftJoin<Department>().
                                        On<ApInvoiceLine>(SourceTable, (conformedDepartment, conformedApInvoice) => conformedDepartment.Id == conformedApInvoice.Department_Id &&
                                                                                                                    conformedApInvoice.Organization_Id == conformedDepartment.Organization_Id);
            // The GL and PR department tables are both matched on the department's Number, so the
            // company code can come from either of them.
            var joinToGlDepartmentDetails = LeftJoin<GlDepartment>().
                                                On<Department>(joinToGlDepartment, (spectrumGlDepartment, conformedDepartment) => spectrumGlDepartment.Code == conformedDepartment.Number &&
                                                                                                                                  spectrumGlDepartment.OrganizationId == conformedDepartment.Organization_Id);
            var joinToPrDepartmentDetails = LeftJoin<PrDepartment>().
                                               On<Department>(joinToGlDepartment, (spectrumPrDepartment, conformedDepartment) => spectrumPrDepartment.Code == conformedDepartment.Number &&
                                                                                                                                 spectrumPrDepartment.OrganizationId == conformedDepartment.Organization_Id);

            // The GL company code wins and the PR one fills in when it is null. For example, GL
            // null and PR "02" gives "02".
            DestinationField(d => d.CompanyCode).
                From(joinToGlDepartmentDetails, joinToPrDepartmentDetails, (t1, t2) => t1.CompanyCode ?? t2.CompanyCode).
                IsPartOfBusinessKey();

            // The vendor is joined twice: here through the line's own Vendor_Id, and below through
            // the invoice header's Vendor_Id.
            var joinToVendor = LeftJoin<Vendor>().
                                  On<ApInvoiceLine>(SourceTable, (conformedVendor, conformedApInvoice) => conformedVendor.Id == conformedApInvoice.Vendor_Id &&
                                                                                                                  conformedApInvoice.Organization_Id == conformedVendor.Organization_Id);

            var joinToInvoice = LeftJoin<ApInvoice>().
                                   On<ApInvoiceLine>(SourceTable, (conformedHeader, conformedApInvoice) => conformedHeader.Id == conformedApInvoice.Invoice_Id &&
                                                                                                                 conformedApInvoice.Organization_Id == conformedHeader.Organization_Id);
            // This join chains off joinToInvoice rather than SourceTable, so it resolves the
            // header's vendor.
            var joinToVendorDetails = LeftJoin<Vendor>().
                                         On<ApInvoice>(joinToInvoice, (conformedVendor, conformedApInvoice) => conformedVendor.Id == conformedApInvoice.Vendor_Id &&
                                                                                                                       conformedApInvoice.Organization_Id == conformedVendor.Organization_Id);
            var joinToCostCodeDetails = LeftJoin<CostCode>().
                                          On<ApInvoiceLine>(SourceTable, (conformedCostCode, conformedApInvoice) => conformedCostCode.Id == conformedApInvoice.CostCode_Id &&
                                                                                                                            conformedApInvoice.Organization_Id == conformedCostCode.Organization_Id);
            var joinToItemDetails = LeftJoin<Item>().
                                       On<ApInvoiceLine>(SourceTable, (conformedItem, conformedApInvoice) => conformedItem.Id == conformedApInvoice.Item_Id &&
                                                                                                                 conformedApInvoice.Organization_Id == conformedItem.Organization_Id);
            var joinToProjectDetails = LeftJoin<Project>().
                                          On<ApInvoiceLine>(SourceTable, (conformedProject, conformedApInvoice) => conformedProject.Id == conformedApInvoice.Project_Id &&
                                                                                                                          conformedApInvoice.Organization_Id == conformedProject.Organization_Id);
            // The work order is matched through WorkOrder2_Id.
            var joinToWorkOrderDetails = LeftJoin<WorkOrder>().
                                            On<ApInvoiceLine>(SourceTable, (conformedWorkOrder, conformedApInvoice) => conformedWorkOrder.Id == conformedApInvoice.WorkOrder2_Id &&
                                                                                                                             conformedApInvoice.Organization_Id == conformedWorkOrder.Organization_Id);
            var joinContractDetails = LeftJoin<Contract>().
                                         On<ApInvoiceLine>(SourceTable, (conformedContract, conformedApInvoiceLine) => conformedContract.Id == conformedApInvoiceLine.Contract_Id &&
                                                                                                                              conformedApInvoiceLine.Organization_Id == conformedContract.Organization_Id);

            // RecordId, Type and Quantity are constants that are the same for every line, whatever
            // the source data holds.
            DestinationField(spectrumDetail => spectrumDetail.RecordId).TransformsDirectlyTo("D");
            // Invoice_Id feeds ApInvoiceHeaderId, which ties each detail row to its header row.
            SourceField(conformedLine => conformedLine.Invoice_Id).IsEqualTo(spectrumApInvoice => spectrumApInvoice.ApInvoiceHeaderId);
            // The line's vendor number is used first, and the header's vendor number is used when
            // it is null.
            SourceField(joinToVendor, joinToVendorDetails, (vendor, vendor1) => vendor.Number ?? vendor1.Number).IsEqualTo(spectrumApInvoice => spectrumApInvoice.VendorCode);
            SourceField(joinToInvoice, conformedHeader => conformedHeader.InvoiceDate).IsEqualTo(spectrumHeader => spectrumHeader.InvoiceNumber);
            DestinationField(spectrumDetail => spectrumDetail.Type).TransformsDirectlyTo("I");

            // The branch is chosen once, when the relationship is defined. It is not chosen per
            // row.
            if (_options.UsePrePaidExpenseLogic)
            {
                // The CASE writes PrePaidGlAccount when the header is flagged prepaid. Otherwise
                // it writes the line's GLAccount, and a null flag also falls to Else because of
                // the == true test.
                DestinationField(spectrumDetail => spectrumDetail.GlDistAccount).
                    Case().
                    When<ApInvoice>(joinToInvoice, ch => ch.IsPrePaidExpense == true).Then(_options.PrePaidGlAccount).
                    Else(SourceTable, sl => sl.GLAccount);

                // For prepaid headers, Remarks is the GL account, the description and the prepaid
                // date joined by dashes, with commas in the description turned into slashes. For
                // example, "6100" and "Rent, May" give "6100-Rent/ May-" followed by the date.
                // Neither field in this branch is marked for change comparison.
                SourceField(SourceTable, joinToInvoice,
                    (apil, ap) => ap.IsPrePaidExpense == true
                                ? apil.GLAccount + '-' +
                                    apil.Description.Replace(",", "/") + '-' +
                                    ap.PrePaidDate
                                : apil.Description.Replace(",", "/")).
                        IsEqualTo(spectrumDetail => spectrumDetail.Remarks);
            }
            else
            {
                // Without prepaid logic, the GL account is copied directly and takes part in
                // change comparison.
                SourceField(conformedInvoiceLine => conformedInvoiceLine.GLAccount).
                    IsEqualTo(spectrumDetail => spectrumDetail.GlDistAccount).IsUsedInChangeCompare();

                SourceField(conformedLine => conformedLine.Description.Replace(",", "/")).
                    IsEqualTo(spectrumDetail => spectrumDetail.Remarks).IsUsedInChangeCompare();
            }

            // The cost code's Number becomes PhaseCode, and it is null when the line has no
            // matching cost code.
            SourceField(joinToCostCodeDetails, conformedCostcode => conformedCostcode.Number).
                IsEqualTo(spectrumDetail => spectrumDetail.PhaseCode).IsUsedInChangeCompare();

            SourceField(conformedLine => conformedLine.LineType).
                IsEqualTo(spectrumDetail => spectrumDetail.CostType).IsUsedInChangeCompare();

            DestinationField(spectrumDetail => spectrumDetail.Quantity).TransformsDirectlyTo("1");

            SourceField(joinToItemDetails, conformedItem => conformedItem.Number).
                IsEqualTo(spectrumDetail => spectrumDetail.ItemCode).IsUsedInChangeCompare();
            // ItemDesc is the item number with every "!" removed, so "AB!12" becomes "AB12".
            SourceField(joinToItemDetails, conformedItem => conformedItem.Number.Replace("!", "")).
                IsEqualTo(spectrumDetail => spectrumDetail.ItemDesc).IsUsedInChangeCompare();

            // ExtendedPrice becomes Amount while Quantity stays fixed at "1", so the amount
            // carries the line's full value.
            SourceField(conformedDetail => conformedDetail.ExtendedPrice).
                IsEqualTo(spectrumDetail => spectrumDetail.Amount).IsUsedInChangeCompare();

            SourceField(joinToWorkOrderDetails, conformedWorkOrder => conformedWorkOrder.Number).
                IsEqualTo(spectrumDetail => spectrumDetail.WorkOrder).IsUsedInChangeCompare();

            SourceField(joinToProjectDetails, conformedProject => conformedProject.Number).
                IsEqualTo(spectrumDetail => spectrumDetail.JobNumber).IsUsedInChangeCompare();

            SourceField(joinContractDetails, conformedContract => conformedContract.Number).
                IsEqualTo(spectrumDetail => spectrumDetail.ServiceContract).IsUsedInChangeCompare();

            // The conformed line's Number is written to SourceFilename and is compared for
            // changes.
            SourceField(conformedApInvoiceLine => conformedApInvoiceLine.Number).
                IsEqualTo(spectrumDetail => spectrumDetail.SourceFilename).IsUsedInChangeCompare();
        }
    }
}
