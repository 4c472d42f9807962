/*
 * Fills in defaults on a new unapproved AP invoice request before it is saved, running every
 * lookup on the caller's connection and transaction. The header is settled first: the month is
 * moved past the last closed AP month, then the sequence number, vendor 1099 and payment values,
 * cash-management company and account, discount and due dates, and optional remit-to address are
 * set. Each line is then numbered, given the header's company, month and sequence, group defaults
 * and formatted codes, and handed to a helper picked by its line type. It is finished with GL
 * account, reviewer group, units, discount and tax figures. The helper and four formatters do the
 * lookups, and nothing is kept between calls.
 */
using System;
using PriviNia.Core;
using PriviNia.Partners.Selrotix.DatabaseAccessors.Commands.ApUnapprovedInvoices.Models;
using PriviNia.Partners.Selrotix.DatabaseAccessors.ApInvoices.Unapproved;
using PriviNia.Partners.Selrotix.DatabaseAccessors.ApInvoices.Unapproved.Models;
using GnetLogger;
using System.Data;
using Dapper;
using PriviNia.Partners.Selrotix.SqlHelper;

namespace PriviNia.Partners.Selrotix.DatabaseAccessors.Commands.ApUnapprovedInvoices.InvoiceConstruction
{
    public class UnapprovedInvoiceSystemDefaultApplicator
    {
        private ViewpointFormatter JobFormatter { get; }
        private ViewpointFormatter AccountFormatter { get; }
        private ViewpointFormatter PhaseFormatter { get; }
        private ViewpointFormatter EquipmentFormatter { get; }
        private IUnapprovedApInvoiceHelper UnapprovedApInvoiceHelper { get; }
        /// <summary>
        /// Lines with this unit of measure get zero units and zero unit cost further down.
        /// </summary>
        private readonly string _lumpSumUnitOfMeasure = "LS";

        public UnapprovedInvoiceSystemDefaultApplicator(IViewpointSqlHelper sqlHelper, IUnapprovedApInvoiceHelper invoiceHelper, IOrganizationContext organizationContext)
        {
            UnapprovedApInvoiceHelper = invoiceHelper;

            // The organization id is read once here and tags the logger of each formatter.
            var orgId = organizationContext.GetOrganizationId();
            JobFormatter = new ViewpointFormatter("bJob", sqlHelper, new VelrilinLogger(typeof (UnApprovedInvoiceResultContainer), orgId));
            PhaseFormatter = new ViewpointFormatter("bPhase", sqlHelper, new VelrilinLogger(typeof (UnApprovedInvoiceResultContainer), orgId));
            AccountFormatter = new ViewpointFormatter("bGLAcct", sqlHelper, new VelrilinLogger(typeof (UnApprovedInvoiceResultContainer), orgId));
            EquipmentFormatter = new ViewpointFormatter("bEquip", sqlHelper, new VelrilinLogger(typeof (UnApprovedInvoiceResultContainer), orgId));
        }

        /// <summary>
        /// Mutates and returns the same request. The header must be settled before the line loop,
        /// because each line copies APCo, UIMth and UISeq and uses the header's pay-term discount
        /// rate.
        /// </summary>
        public CreateApUnapprovedInvoiceRequest ApplyDefaultValuesToApUnapprovedInvoice(CreateApUnapprovedInvoiceRequest invoice, IDbTransaction transaction, IDbConnection connection)
        {
            // Invoice Header
            DateTime uiMonth = new DateTime(invoice.UIMth.Year, invoice.UIMth.Month, 1);

            var lastClosedApMonth = @connection.ExecuteScalar<DateTime?>(@"SELECT LastMthAPClsd FROM bGLCO WHERE GLCo = @company", new { company = invoice.APCo }, transaction);
            // If the AP books are closed through or past this month, the invoice moves to the
            // month after the last closed one. For example, last closed 1 April and a 1 March
            // invoice give UIMth 1 May. A null closed month leaves the month as it is.
            if (lastClosedApMonth != null && lastClosedApMonth >= uiMonth)
            { 
                uiMonth = lastClosedApMonth.Value.AddMonths(1); 
            }
            invoice.UIMth = uiMonth;

            // UISeq is company/month specific so need to be sure to get this after all month logic has been done
            invoice.UISeq = UnapprovedApInvoiceHelper.GetNextUiSequence(invoice.APCo, invoice.UIMth, transaction, connection);

            // Vendor values are read as of the invoice date, or the invoice month when no date is
            // given. The same fallback date feeds the pay-term calculation and the line helpers
            // below.
            var apVendorInvoiceVal = UnapprovedApInvoiceHelper.GetVendorValuesForApUi(invoice.APCo, invoice.VendorGroup, invoice.Vendor.ToString(), invoice.InvDate ?? invoice.UIMth, transaction, connection);
            invoice.V1099Box = apVendorInvoiceVal.v1099Box;
            invoice.V1099Type = apVendorInvoiceVal.v1099Type;
            invoice.V1099YN = apVendorInvoiceVal.v1099yn;
            invoice.PayMethod = apVendorInvoiceVal.paymethod;

            var apCompanyConfiguration = UnapprovedApInvoiceHelper.GetApCompanyInformation(invoice.APCo, transaction, connection);
            // Caller-supplied CMCo and CMAcct win. Otherwise pay method "S" takes the company's CS
            // values, and any other method takes the company CMCo and the vendor's CM account,
            // falling back to the company's.
            invoice.CMCo = invoice.CMCo ?? (invoice.PayMethod == "S" ? apCompanyConfiguration.CSCMCo : apCompanyConfiguration.CMCo);
            invoice.CMAcct = invoice.CMAcct ?? (invoice.PayMethod == "S" ? apCompanyConfiguration.CSCMAcct : apVendorInvoiceVal.cmacct ?? apCompanyConfiguration.CMAcct);

            // Now that we have a pay term we can get discdate and duedate
            var payTerms = UnapprovedApInvoiceHelper.CalculateHqPayTermDates(apVendorInvoiceVal.payterms, invoice.InvDate ?? invoice.UIMth, transaction, connection);
            // The discount rate returned with these dates is reused on every line for Discount
            // and, when the company uses tax discount, for TaxBasis.
            invoice.DiscDate = payTerms.discdate;
            invoice.DueDate = payTerms.duedate;

            // Additional Address Information
            if(invoice.AddressSeq != null)
            {
                // When an address sequence is given, the remit-to fields are overwritten with the
                // vendor's additional address, replacing any values already on the request.
                var vendorAdditionalAddress = UnapprovedApInvoiceHelper.GetVendorAdditionalAddressForApUi(invoice.AddressSeq.Value, invoice.VendorGroup, invoice.Vendor.Value,
                    transaction, connection);
                invoice.PayName = vendorAdditionalAddress.Name;
                invoice.PayAddress = vendorAdditionalAddress.Address;
                invoice.PayAddInfo = vendorAdditionalAddress.Address2;
                invoice.PayCity = vendorAdditionalAddress.City;
                invoice.PayState = vendorAdditionalAddress.State;
                invoice.PayZip = vendorAdditionalAddress.Zip;
                invoice.PayCountry = vendorAdditionalAddress.Country;
            }

            // Lines are renumbered from 1 in list order, so any Line values passed in are
            // replaced.
            int line = 1;
            foreach(var invoiceLine in invoice.InvoiceLines)
            {
                invoiceLine.Line = line;
                invoiceLine.MiscAmt = invoiceLine.MiscAmt != 0 ? invoiceLine.MiscAmt : 0;
                // A blank MiscYN becomes "N".
                invoiceLine.MiscYN = String.IsNullOrWhiteSpace(invoiceLine.MiscYN) ? "N" : invoiceLine.MiscYN;
                invoiceLine.APCo = invoice.APCo;
                invoiceLine.UIMth = invoice.UIMth;
                invoiceLine.UISeq = invoice.UISeq;

                // Line Configuration
                var apLineCompanyConfiguration = UnapprovedApInvoiceHelper.GetApLineCompanyConfiguration(invoiceLine, transaction, connection);
                invoiceLine.PhaseGroup = invoiceLine.PhaseGroup ?? apLineCompanyConfiguration.phasegrp;
                invoiceLine.MatlGroup = invoiceLine.MatlGroup ?? apLineCompanyConfiguration.matlgroup;
                invoiceLine.VendorGroup = invoiceLine.VendorGroup ?? invoice.VendorGroup;
                invoiceLine.TaxGroup = invoiceLine.TaxGroup ?? apLineCompanyConfiguration.taxgrp;
                // Each group is kept if the caller set it. Otherwise it comes from the line
                // configuration, VendorGroup comes from the header, and GLCo falls back last to
                // the AP company's GL company.
                invoiceLine.GLCo = invoiceLine.GLCo ?? apLineCompanyConfiguration.glco ?? apCompanyConfiguration.GLCo;
                invoiceLine.EMGroup = invoiceLine.EMGroup ?? apLineCompanyConfiguration.emgrp;

                // Format Job  code
                invoiceLine.Job = String.IsNullOrWhiteSpace(invoiceLine.Job) ? invoiceLine.Job : JobFormatter.GetFormattedValue(invoiceLine.Job);
                // Blank job, phase and equipment codes pass through unchanged, and only non-blank
                // ones go through their formatters.
                invoiceLine.Phase = String.IsNullOrWhiteSpace(invoiceLine.Phase) ? invoiceLine.Phase : PhaseFormatter.GetFormattedValue(invoiceLine.Phase);
                invoiceLine.Equip = String.IsNullOrWhiteSpace(invoiceLine.Equip) ? invoiceLine.Equip : EquipmentFormatter.GetFormattedValue(invoiceLine.Equip);

                // Types 1, 2, 3, 5, 6, 7 and 8 each go to a helper that may change the line, and
                // any other type skips this step. Types 1, 3 and 6 read invoice.Vendor.Value, and
                // types 1 and 3 also read the line's VendorGroup.Value, so those must not be null.
                switch (invoiceLine.LineType)
                {
                    case 1: 
                        UnapprovedApInvoiceHelper.ProcessJobLLineType(invoiceLine, invoice.Vendor.Value, invoiceLine.VendorGroup.Value, invoice.InvDate ?? invoice.UIMth, transaction, connection);
                        break;
                    case 2:
                        UnapprovedApInvoiceHelper.ProcessInventoryLineType(invoiceLine, invoice.InvDate ?? invoice.UIMth, transaction, connection);
                        break;
                    case 3:
                        UnapprovedApInvoiceHelper.ApplyCommonTaxLogic(invoiceLine, invoice.Vendor.Value, invoiceLine.VendorGroup.Value, invoice.InvDate ?? invoice.UIMth, transaction, connection);
                        break;
                    case 5:
                        UnapprovedApInvoiceHelper.ProcessEMWorkOrderLineType(invoiceLine, transaction, connection);
                        break;
                    case 6:
                        UnapprovedApInvoiceHelper.ProcessPurchaseOrderLineType(invoiceLine, invoice.Vendor.Value, invoice.InvDate ?? invoice.UIMth, transaction, connection);
                        break;
                    case 7:
                        UnapprovedApInvoiceHelper.ProcessSubcontractLineType(invoiceLine, invoice.InvDate ?? invoice.UIMth, transaction, connection);
                        break;
                    case 8: 
                        UnapprovedApInvoiceHelper.ProcessSMWorkOrderLineType(invoiceLine, invoice.InvDate ?? invoice.UIMth, transaction, connection);
                        break;
                }

                // Apply GLAcct and ReviewerGroup defaults
                var defaultGlAccountAndReviewer = UnapprovedApInvoiceHelper.GetDefaultGlAccountAndReviewerForInvoiceLine(invoice, invoiceLine, transaction, connection);
                // A blank GL account takes the looked-up default as is, while a supplied account
                // is run through the account formatter.
                invoiceLine.GLAcct = String.IsNullOrWhiteSpace(invoiceLine.GLAcct) ? defaultGlAccountAndReviewer.glAccount : AccountFormatter.GetFormattedValue(invoiceLine.GLAcct);
                // Reviewer group is taken in order from the line, then the looked-up default, then
                // the header.
                invoiceLine.ReviewerGroup = String.IsNullOrWhiteSpace(invoiceLine.ReviewerGroup)
                                                ? (String.IsNullOrWhiteSpace(defaultGlAccountAndReviewer.reviewerGroup) ? invoice.ReviewerGroup : defaultGlAccountAndReviewer.reviewerGroup)
                                                : invoiceLine.ReviewerGroup;

                // Set UnitCost and Units to 0 if using Lump Sum
                invoiceLine.UnitCost = invoiceLine.UM == _lumpSumUnitOfMeasure ? 0 : invoiceLine.UnitCost ?? 0;
                // For lines other than "LS", existing units and unit cost are kept, with null
                // turned into 0.
                invoiceLine.Units = invoiceLine.UM == _lumpSumUnitOfMeasure ? 0 : invoiceLine.Units ?? 0;

                // Final Base Calculations
                invoiceLine.Discount = invoiceLine.Discount ?? payTerms.discrate * invoiceLine.GrossAmt;
                // Tax basis is 0 without a tax code. With one, it is the gross amount, less the
                // pay-term discount when the company uses tax discount, so gross 1000 at rate 0.02
                // gives 980. It uses the rate, not the line's Discount, so a supplied discount
                // does not change the basis. UseTaxDiscount is queried once per taxed line.
                invoiceLine.TaxBasis = !String.IsNullOrWhiteSpace(invoiceLine.TaxCode) 
                    ? (UnapprovedApInvoiceHelper.UseTaxDiscount(invoice.APCo, transaction, connection) 
                        ? invoiceLine.GrossAmt - (payTerms.discrate * invoiceLine.GrossAmt)
                        : invoiceLine.GrossAmt)
                    : 0;

                // A supplied TaxAmt is kept. Otherwise it is basis times TaxRate, so 980 at 0.05
                // gives 49.
                invoiceLine.TaxAmt = invoiceLine.TaxAmt ?? invoiceLine.TaxBasis * invoiceLine.TaxRate;

                // Scrub some values if the ExcludeTaxes flag was set somewhere in the process
                if (invoiceLine.ExcludeTaxes)
                {
                    invoiceLine.TaxAmt = 0;
                    invoiceLine.TaxBasis = 0;
                    invoiceLine.TaxCode = null;
                    invoiceLine.TaxType = null;
                }

                line++;
            }

            return invoice;
        }
    }
}
