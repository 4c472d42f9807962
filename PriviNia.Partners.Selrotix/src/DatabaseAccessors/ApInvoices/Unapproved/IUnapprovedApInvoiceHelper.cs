/*
 * Declares the database lookups that fill in an unapproved AP invoice: company and vendor
 * settings, pay term dates, the next sequence number, default GL accounts and reviewer groups,
 * per-line-type processing, and tax details. Every method takes an IDbTransaction and an
 * IDbConnection from the caller. All lookups for one invoice can therefore run inside the caller's
 * transaction and see its uncommitted rows. The per-line-type Process methods take the
 * ApUnapprovedInvoiceLine and return nothing except for the inventory one, so their results reach
 * the caller only through that line object, the database, or an exception.
 */
using PriviNia.Partners.Selrotix.DatabaseAccessors.ApInvoices.Unapproved.Models;
using PriviNia.Partners.Selrotix.DatabaseAccessors.BatchedRecordInserters;
using PriviNia.Partners.Selrotix.DatabaseAccessors.Commands.ApUnapprovedInvoices.Models;
using System;
using System.Data;

namespace PriviNia.Partners.Selrotix.DatabaseAccessors.ApInvoices.Unapproved
{
    public interface IUnapprovedApInvoiceHelper
    {
        /// <summary>
        /// Reads company-level AP settings for the given apco within the caller's transaction.
        /// </summary>
        ApCompanyConfiguration GetApCompanyInformation(int apco, IDbTransaction trans, IDbConnection conn);
        /// <summary>Parse for Pay Terms types of Month Day of Month and After if such code is contained T=Split, P=Posted, M=MonthDayOfMonth, A = After</summary>
        PayTermDates CalculateHqPayTermDates(string payterms, DateTime invoiceDate, IDbTransaction trans, IDbConnection conn);
        /// <summary>
        /// Here vendor is a string, while ProcessJobLLineType, GetTaxDetailsFromVendor and
        /// GetTaxInfo take the vendor as an int. The invoice date is passed in alongside it.
        /// </summary>
        ApVendorInvoiceVal GetVendorValuesForApUi(int apco, int vendorGroup, string vendor, DateTime invdate, IDbTransaction trans, IDbConnection conn);
        /// <summary>
        /// Has the same parameters as IViewpointSqlHelper.GetNextAPUiSequence. The sequence is
        /// scoped by company and the UI month.
        /// </summary>
        int GetNextUiSequence(int apco, DateTime uiMth, IDbTransaction trans, IDbConnection conn);
        (string glAccount, string reviewerGroup) GetDefaultGlAccountAndReviewerForInvoiceLine(CreateApUnapprovedInvoiceRequest invoice, ApUnapprovedInvoiceLine invoiceLineItem, IDbTransaction trans, IDbConnection conn);
        (string glAccount, string reviewerGroup) GetDefaultGlAccountForAp(
                IDbTransaction trans, IDbConnection conn,
                int apco, int lineType, // LineType co and type
                                        // Job cost type line
                string job = null, int? phasegrp = null, string phase = null, int? jccosttype = null,
                // inventory line type
                string location = null, string material = null, int? matlgroup = null,
                // PO line type
                int? vendorgrp = null, int? vendor = null,
                // equipment
                int? emgroup = null, string equip = null, int? emcosttype = null, string costcode = null,
                // service invoice line type
                int? smco = null, int? smworkorder = null, int? smscope = null, string smcosttype = null);

        /// <summary>
        /// This overload derives the company and line type from the line itself.
        /// </summary>
        ApLineCompanyConfiguration GetApLineCompanyConfiguration(ApUnapprovedInvoiceLine line, IDbTransaction trans, IDbConnection conn);
        /// <summary>
        /// This overload takes the company and line type directly, for callers that have no line
        /// object.
        /// </summary>
        ApLineCompanyConfiguration GetApLineCompanyConfiguration(int company, int lineType, IDbTransaction trans, IDbConnection conn);
        /// <summary>
        /// Job cost lines also take the vendor, vendor group and invoice date, unlike the equipment
        /// and subcontract processors.
        /// </summary>
        void ProcessJobLLineType(ApUnapprovedInvoiceLine apLine, int vendor, int vendorGroup, DateTime invDate, IDbTransaction trans, IDbConnection conn); // references bAPVM, bAPTD, bAPTL
        /// <summary>
        /// This always refers to bINMT
        /// </summary>
        char? ProcessInventoryLineType(ApUnapprovedInvoiceLine apLine, DateTime invDate, IDbTransaction trans, IDbConnection conn);
        /// <summary>
        /// related to reference to bEMWI
        /// </summary>
        void ProcessEMWorkOrderLineType(ApUnapprovedInvoiceLine apLine, IDbTransaction trans, IDbConnection conn);
        /// <summary>
        /// Purchase order lines take the vendor and invoice date but no vendor group.
        /// </summary>
        void ProcessPurchaseOrderLineType(ApUnapprovedInvoiceLine apLine, int vendor, DateTime invDate, IDbTransaction trans, IDbConnection conn);
        /// <summary>
        /// The return is nullable, so callers must handle the case where no item line can be found.
        /// </summary>
        int? GetItemLineIfNotProvided(ApUnapprovedInvoiceLine apLine, IDbTransaction trans, IDbConnection conn);
        /// <summary>
        /// Subcontract lines need only the line and the invoice date; GetSubcontractItem reads the
        /// matching item detail.
        /// </summary>
        void ProcessSubcontractLineType(ApUnapprovedInvoiceLine apLine, DateTime invDate, IDbTransaction trans, IDbConnection conn);
        /// <summary>
        /// Service work order lines pair with GetSmWorkOrderScope, which reads the scope for the
        /// same line.
        /// </summary>
        void ProcessSMWorkOrderLineType(ApUnapprovedInvoiceLine apLine, DateTime invDate, IDbTransaction trans, IDbConnection conn);
        /// <summary>
        /// Takes the same vendor, vendor group and invoice date as ProcessJobLLineType, so tax
        /// handling can be shared across line types.
        /// </summary>
        void ApplyCommonTaxLogic(ApUnapprovedInvoiceLine apLine, int vendor, int vendorGroup, DateTime invDate, IDbTransaction trans, IDbConnection conn);
        /// <summary>
        /// Tax defaults here come from the vendor record, keyed by vendor and vendor group.
        /// </summary>
        VendorTaxDetails GetTaxDetailsFromVendor(int vendor, int vendorGroup, IDbTransaction trans, IDbConnection conn);
        /// <summary>
        /// The rate is looked up for a given date and can come back null, so callers must handle a
        /// missing rate.
        /// </summary>
        decimal? GetTaxRate(string taxcode, DateTime compdate, int taxgroup, int taxtype, IDbTransaction trans, IDbConnection conn);
        /// <summary>
        /// This determines if we should use Tax Discounts based on the HQCO value
        /// </summary>
        bool UseTaxDiscount(int apco, IDbTransaction trans, IDbConnection conn);
        /// <summary>
        /// isSubcontract defaults to false, so subcontract callers must pass true explicitly; every
        /// key except job is nullable.
        /// </summary>
        CommitmentTaxInfo GetTaxInfo(string job, int? company, int? vendor, int? vendorGroup, int? taxGroup, IDbTransaction trans, IDbConnection conn, bool isSubcontract = false);
        /// <summary>
        /// Gets the vendor's additional address.
        /// </summary>
        /// <param name="seq">The seq.</param>
        /// <param name="vendorGroup">The vendor group.</param>
        /// <param name="vendor">The vendor.</param>
        /// <param name="trans">The trans.</param>
        /// <param name="conn">The conn.</param>
        APVendorAdditionalAddressVal GetVendorAdditionalAddressForApUi(int seq, int vendorGroup, int vendor, IDbTransaction trans, IDbConnection conn);
        /// <summary>
        /// Inventory material lookup keyed by company, material, location and material group,
        /// matching the inventory group of IApInvoiceLine.
        /// </summary>
        InventoryLineMaterialDetail FindMaterialDetailsForInventoryLine(int? inCo, string material, string location, int? matlGroup, IDbTransaction trans, IDbConnection conn);
        /// <summary>
        /// Keyed by the EMCo, WO and WOItem values that IInvoiceEmWorkOrder declares.
        /// </summary>
        EquipmentWorkOrderItemDetail FindEMWIData(int? emCo, string wo, int? woItem, IDbTransaction trans, IDbConnection conn);
        /// <summary>
        /// This and the next two methods each return one reviewer group per source: equipment,
        /// inventory location, or job.
        /// </summary>
        string FindEquipmentReviewerGroup(int? emCo, string equipment, IDbTransaction trans, IDbConnection conn);
        string FindInventoryReviewerGroup(int? inCo, string location, IDbTransaction trans, IDbConnection conn);
        string FindJobReviewerGroup(int? jcCo, string job, IDbTransaction trans, IDbConnection conn);
        /// <summary>
        /// This and the next two methods take the whole line and read the source record its
        /// purchase order, subcontract or service fields point to.
        /// </summary>
        PurchaseOrderItemDetail GetPurchaseOrderItem(ApUnapprovedInvoiceLine apLine, IDbTransaction trans, IDbConnection conn);
        SubcontractItemDetail GetSubcontractItem(ApUnapprovedInvoiceLine apLine, IDbTransaction trans, IDbConnection conn);
        SmWorkOrderScopeDetail GetSmWorkOrderScope(ApUnapprovedInvoiceLine apLine, IDbTransaction trans, IDbConnection conn);
    }
}
