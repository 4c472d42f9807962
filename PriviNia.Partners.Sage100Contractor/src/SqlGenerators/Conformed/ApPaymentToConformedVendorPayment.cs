/*
 * Maps a Sage 100 Contractor AP payment row onto a conformed vendor payment. The payment type is
 * chosen from the description text. The vendor and chart-of-account links are resolved through
 * joins to the source rows and then to their already-conformed rows. Amount, description and
 * transaction number are copied directly. Fields marked with IsUsedInChangeCompare are the ones
 * compared against an existing conformed row.
 */
using PriviNia.Core;
using PriviNia.Core.ConfigModels.Synchronizer;
using PriviNia.Core.ConformedDbModels;
using SqlGenerator.FieldRelationships.Joins;

namespace PriviNia.Partners.Sage100Contractor.SqlGenerators.Conformed
{
	public class ApPaymentToConformedVendorPayment : Sage100ContractorConformedRelationship<Models.ApPayment, Core.ConformedDbModels.VendorPayment>
	{
		public ApPaymentToConformedVendorPayment(int serviceId, int organizationId, SyncOptions syncOptions, AccountDbContext conformedContext) : base(serviceId, organizationId, syncOptions, conformedContext)
		{
		}

		public override void DefineObjectRelationship()
		{
			// The description is lowercased before each comparison, so "Check" and "CHECK" both
			// give Check. Any other text, such as "wire", reaches Else and leaves PaymentType
			// null.
			this.DestinationField(dest => dest.PaymentType)
				.Case()
				.When(SourceTable, (src) => src.Description.ToLower() == "check")
				.Then(VendorPayment.VendorPaymentType.Check)
				.When(SourceTable, (src) => src.Description.ToLower() == "credit card")
				.Then(VendorPayment.VendorPaymentType.CreditCard)
				.When(SourceTable, (src) => src.Description.ToLower() == "ach payment")
				.Then(VendorPayment.VendorPaymentType.ElectronicFundsTransfer)
				.When(SourceTable, (src) => src.Description.ToLower() == "voucher")
				.Then(VendorPayment.VendorPaymentType.Other)
				.Else(null);
			
			// Both joins are inner joins, so a payment whose vendor or ledger account has no
			// source row or no conformed row is left out rather than mapped with an empty link.
			var vendorJoin = this.InnerJoin<Models.Vendor>().On(this.SourceTable, (vendor, apPayment) => vendor.ServiceDbId == apPayment.VendorSdbId);
			var conformedVendorTable = this.ConformedTableFor<Core.ConformedDbModels.Vendor>(vendorJoin, JoinType.Inner);
			var ledgerAccountJoin = this.InnerJoin<Models.LedgerAccount>().On(this.SourceTable, (ledgerAccount, apPayment) => ledgerAccount.ServiceDbId == apPayment.LedgerAccountSdbId);
			var conformedLedgerAccountTable = this.ConformedTableFor<ChartOfAccount>(ledgerAccountJoin, JoinType.Inner);

			this.SourceField(conformedVendorTable, v => v.Id).IsEqualTo(v => v.Vendor_Id).IsUsedInChangeCompare();
			this.SourceField(conformedLedgerAccountTable, v => v.Id).IsEqualTo(v => v.ChartOfAccount_Id).IsUsedInChangeCompare();
			this.SourceField(src => src.Amount).IsEqualTo(dest => dest.Amount).IsUsedInChangeCompare();
			this.SourceField(src => src.Description).IsEqualTo(dest => dest.Description).IsUsedInChangeCompare();
			// TransactionNumber is converted to a string for Number, so 1042 becomes "1042".
			this.SourceField(src => src.TransactionNumber.ToString()).IsEqualTo(dest => dest.Number).IsUsedInChangeCompare();
			this.DestinationField(invoice => invoice.Deleted).TransformsDirectlyTo(false);
			// Only source rows whose OriginalConformedObjectId is null are mapped.
			this.SourceWhere(s => s.OriginalConformedObjectId == null);
		}
	}
}
