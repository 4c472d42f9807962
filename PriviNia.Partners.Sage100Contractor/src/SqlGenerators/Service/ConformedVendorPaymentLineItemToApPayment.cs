/*
 * Maps each conformed vendor payment line item to a Sage 100 Contractor AP payment row. Each line
 * is inner-joined to its VendorPayment header, and through that header to the vendor and the chart
 * of account, and also directly to its AP invoice. Note, number, date and payment type come from
 * the header. Amount comes from the line, and description comes from the line with the header as
 * fallback. The ledger account id comes from the account linked to the chart of account, or from
 * the subaccount's control account when that link is empty.
 */
using System.Linq;
using PriviNia.Core.ConfigModels.Synchronizer;
using PriviNia.Core.ConformedDbModels;
using PriviNia.Partners.Sage100Contractor.Models;
using SqlGenerator.FieldRelationships.Joins;
using Vendor = PriviNia.Core.ConformedDbModels.Vendor;

namespace PriviNia.Partners.Sage100Contractor.SqlGenerators.Service
{
	public class ConformedVendorPaymentLineItemToApPayment : Sage100ContractorServiceRelationship<VendorPaymentLineItem, ApPayment>
	{
		public ConformedVendorPaymentLineItemToApPayment(int serviceId, int organizationId, SyncOptions syncOptions) : base(serviceId, organizationId, syncOptions)
		{

		}

		public override void DefineObjectRelationship()
		{
			base.DefineObjectRelationship();

			// Inner join, so lines whose header is missing or belongs to another organization than
			// this.OrganizationId drop out of the result.
			var vendorPaymentHeaderDbIdJoin = this.InnerJoin<VendorPayment>().On<VendorPaymentLineItem>(this.SourceTable, (vendorPmt, vendorPmtLine) => vendorPmt.Id == vendorPmtLine.VendorPayment_Id && vendorPmt.Organization_Id == this.OrganizationId);
			var paymentHeader = SdbTableFor<ApPaymentHeader>(vendorPaymentHeaderDbIdJoin, JoinType.Inner);
			this.SourceField(paymentHeader, pmts => pmts.ServiceDbId).IsEqualTo(paymentLine => paymentLine.ApPaymentHeaderSdbId).IsUsedInChangeCompare();


			// A second join to the header, matched on id alone. It is the path used for the
			// vendor, chart of account, note, number, date and payment type below.
			var vendorPaymentVendorDbIdJoin = this.InnerJoin<VendorPayment>().On<VendorPaymentLineItem>(this.SourceTable, (custpay, custline) => custline.VendorPayment_Id == custpay.Id);
			var vendorPaymentVendor = this.InnerJoin<Vendor>().On<VendorPayment>(vendorPaymentVendorDbIdJoin, (cust, custPmt) => custPmt.Vendor_Id == cust.Id);
			var vendorPaymentVendorSdbField = SdbTableFor<Partners.Sage100Contractor.Models.Vendor>(vendorPaymentVendor);
			this.SourceField(vendorPaymentVendorSdbField, x => x.ServiceDbId).IsEqualTo(b => b.VendorSdbId).IsUsedInChangeCompare();
			this.SourceField(vendorPaymentVendorDbIdJoin, x => x.Note).IsEqualTo(b => b.Note).IsUsedInChangeCompare();


			// Inner join, so a line with no linked AP invoice yields no payment row; the invoice
			// table is read again further down.
			var invoiceJoin = this.InnerJoin<PriviNia.Core.ConformedDbModels.ApInvoice>().On<VendorPaymentLineItem>(this.SourceTable, (arInvoice, custline) => custline.ApInvoice_Id == arInvoice.Id);
			var invoice = SdbTableFor<Partners.Sage100Contractor.Models.ApInvoice>(invoiceJoin, JoinType.Inner);

			var chartOfAccountJoin = this.InnerJoin<ChartOfAccount>().On<VendorPayment>(vendorPaymentVendorDbIdJoin, (account, customerPayment) => customerPayment.ChartOfAccount_Id == account.Id);
			var gLDetail = SdbTableFor<LedgerSubaccount>(chartOfAccountJoin);
			var accounts = SdbTableFor<LedgerAccount>(chartOfAccountJoin);
			// Looks up the ledger account whose Id equals the subaccount's ControlAccount as text
			// within the same organization. The left join keeps the subaccount even when no such
			// account exists.
			var generalLedgerUniqueAccount = this.LeftJoin<LedgerAccount>().On<LedgerSubaccount>(gLDetail, (account, subaccount) => account.Id == subaccount.ControlAccount.ToString() && account.OrganizationId == subaccount.OrganizationId);
			this.SourceField(gLDetail, ledger => ledger.ServiceDbId).IsEqualTo(ledgerTransactionLineItem => ledgerTransactionLineItem.LedgerSubaccountSdbId).IsUsedInChangeCompare();
			// If the chart of account has no direct ledger account, the control account's
			// ServiceDbId is used instead. For example, a subaccount whose control account is 1000
			// yields the id of account "1000".
			this.SourceField(accounts, generalLedgerUniqueAccount, (account, ledgerAccount) => account == null ? ledgerAccount.ServiceDbId : account.ServiceDbId).IsEqualTo(ledgerTransactionLineItem => ledgerTransactionLineItem.LedgerAccountSdbId).IsUsedInChangeCompare();

			this.SourceField(vendorPaymentVendorDbIdJoin, x => x.Number).IsEqualTo(b => b.TransactionNumber).IsUsedInChangeCompare();
			// The amount is written and compared, so a change to the amount alone marks the line
			// as changed.
			this.SourceField(x => x.Amount).IsEqualTo(b => b.Amount).IsUsedInChangeCompare();
			// Uses the line's description when it is not null. For example, a null line
			// description with the header description "Rent" gives "Rent".
			this.SourceField(vendorPaymentVendorDbIdJoin, this.SourceTable, (payment, line) => line.Description ?? payment.Description).IsEqualTo(b => b.Description).IsUsedInChangeCompare();

			// Payment types 1 to 4 become Check, Credit Card, ACH Payment and Voucher; any other
			// value, such as 0 or 5, gives null.
			this.DestinationField(dest => dest.PaymentType, false).Case()
				.When(vendorPaymentVendorDbIdJoin, item => (int)item.PaymentType == 1).Then("Check")
				.When(vendorPaymentVendorDbIdJoin, item => (int)item.PaymentType == 2).Then("Credit Card")
				.When(vendorPaymentVendorDbIdJoin, item => (int)item.PaymentType == 3).Then("ACH Payment")
				.When(vendorPaymentVendorDbIdJoin, item => (int)item.PaymentType == 4).Then("Voucher")
				.Else(null);

			this.SourceField(invoice, x => x.ServiceDbId).IsEqualTo(b => b.ApInvoiceSdbId).IsUsedInChangeCompare();
			this.SourceField(vendorPaymentVendorDbIdJoin, x => x.PaymentDate).IsEqualTo(b => b.TransactionDate).IsUsedInChangeCompare();

		}
	}
}
