/*
 * Maps conformed purchase orders onto Sage 100 Contractor purchase orders, keyed on the order
 * number. The vendor, project and job phase are each resolved the same way. A left join reaches
 * the conformed row, matched on Id and Organization_Id, and SdbTableFor then reaches its
 * service-side counterpart, whose ServiceDbId is copied. Approval and status are derived through
 * CASE expressions, and every monetary and flag field is seeded with a zero constant.
 */
using PriviNia.Core.ConformedDbModels;
using PriviNia.Partners.Sage100Contractor.Models;
using System.Linq.Expressions;
using SqlGenerator;
using SqlGenerator.FieldRelationships.Joins;
using System;
using PriviNia.Core.ConfigModels.Synchronizer;
using PurchaseOrder = PriviNia.Core.ConformedDbModels.PurchaseOrder;
using Vendor = PriviNia.Core.ConformedDbModels.Vendor;

namespace PriviNia.Partners.Sage100Contractor.SqlGenerators.Service
{
    public class ConformedPurchaseOrderToSdbPurchaseOrder : Sage100ContractorServiceRelationship<PurchaseOrder, Sage100Contractor.Models.PurchaseOrder>
    {
        public ConformedPurchaseOrderToSdbPurchaseOrder(int serviceId, int organizationId, SyncOptions syncOptions)
            : base(serviceId, organizationId, syncOptions)
        { }

        public override void DefineObjectRelationship()
        {
            base.DefineObjectRelationship();

            // Number is the only business key field, so orders with the same number in the same
            // scope are treated as the same destination row.
            SourceField(src => src.Number)
                .IsEqualTo(dest => dest.OrderNumber)
                .IsPartOfBusinessKey();

            // Because this is a left join, an order without a vendor still maps. Its VendorSdbId
            // then comes through as whatever the unmatched join yields.
            var conformedVendor = LeftJoin<Vendor>()
                .On(SourceTable, (vendor, po) => (po.Vendor_Id == vendor.Id
                                                && po.Organization_Id == vendor.Organization_Id));

            var sdbVendor = SdbTableFor<Sage100Contractor.Models.Vendor>(conformedVendor);

            SourceField(sdbVendor, vendor => vendor.ServiceDbId)
                .IsEqualTo(po => po.VendorSdbId)
                .IsUsedInChangeCompare();

            var conformedProject = LeftJoin<Project>()
                .On(SourceTable, (project, po) => (project.Id == po.Project_Id
                                                && project.Organization_Id == po.Organization_Id));

            // The conformed Project corresponds to a Sage Job on the service side.
            var sdbJob = SdbTableFor<Sage100Contractor.Models.Job>(conformedProject);

            SourceField(sdbJob, job => job.ServiceDbId)
                .IsEqualTo(po => po.JobSdbId)
                .IsUsedInChangeCompare();

            var conformedJobPhase = LeftJoin<Sage100JobPhase>()
                .On(SourceTable, (jp, po) => (jp.Id == po.Sage100JobPhase_Id
                                                && jp.Organization_Id == po.Organization_Id));

            var sdbJobPhase = SdbTableFor<Sage100Contractor.Models.JobPhase>(conformedJobPhase);

            SourceField(sdbJobPhase, jp => jp.ServiceDbId)
                .IsEqualTo(po => po.JobPhaseSdbId)
                .IsUsedInChangeCompare();

            // DateTime.Now is evaluated once, when this method runs, so every approved row gets
            // that same timestamp rather than a time per row. Rows that are not approved,
            // including those with a null Approved, get null.
            DestinationField(dest => dest.ApprovedDate, false)
                .Case()
                .When(SourceTable, src => src.Approved == true).Then(DateTime.Now)
                .Else(null);

            SourceField(src => src.OrderDate)
                .IsEqualTo(dest => dest.OrderDate)
                .IsUsedInChangeCompare();

            SourceField(src => src.ExpectedDate)
                .IsEqualTo(dest => dest.ScheduledDate)
                .IsUsedInChangeCompare();

            SourceField(src => src.Description)
                .IsEqualTo(dest => dest.Description)
                .IsUsedInChangeCompare();


            // The source status string is compared with the name of each Sage enum member. For
            // example, "Closed" maps to PurchaseOrderStatus.Closed, while any string that is not
            // one of the six names, or a null, falls through to Open.
            DestinationField(dest => dest.Status, false)
                .Case()
                .When(SourceTable, src => src.Status == Sage100Contractor.Models.PurchaseOrderStatus.Open.ToString()).Then(PurchaseOrderStatus.Open)
                .When(SourceTable, src => src.Status == Sage100Contractor.Models.PurchaseOrderStatus.Review.ToString()).Then(PurchaseOrderStatus.Review)
                .When(SourceTable, src => src.Status == Sage100Contractor.Models.PurchaseOrderStatus.Dispute.ToString()).Then(PurchaseOrderStatus.Dispute)
                .When(SourceTable, src => src.Status == Sage100Contractor.Models.PurchaseOrderStatus.Closed.ToString()).Then(PurchaseOrderStatus.Closed)
                .When(SourceTable, src => src.Status == Sage100Contractor.Models.PurchaseOrderStatus.Void.ToString()).Then(PurchaseOrderStatus.Void)
                .When(SourceTable, src => src.Status == Sage100Contractor.Models.PurchaseOrderStatus.Master.ToString()).Then(PurchaseOrderStatus.Master)
                .Else(PurchaseOrderStatus.Open);

            // The amounts and totals below are constants, so subtotal, tax, total and balance are
            // not computed from the order's lines here.
            DestinationField(dest => dest.DocumentSource, false)
                .TransformsDirectlyTo(0);

            DestinationField(dest => dest.ReceivedAmount, false)
                .TransformsDirectlyTo(0.00m);

            DestinationField(dest => dest.CurrentAmount, false)
                .TransformsDirectlyTo(0.00m);

            DestinationField(dest => dest.CanceledAmount, false)
                .TransformsDirectlyTo(0.00m);

            DestinationField(dest => dest.SubTotal, false)
                .TransformsDirectlyTo(0.00m);

            DestinationField(dest => dest.SalesTax, false)
                .TransformsDirectlyTo(0.00m);

            DestinationField(dest => dest.Total, false)
                .TransformsDirectlyTo(0.00m);

            DestinationField(dest => dest.BalanceAmount, false)
                .TransformsDirectlyTo(0.00m);

            // HotList and LockedEdit are also written as the constant 0 on every row.
            DestinationField(dest => dest.HotList, false)
                .TransformsDirectlyTo(0);

            DestinationField(dest => dest.LockedEdit, false)
                .TransformsDirectlyTo(0);
        }
    }
}
