/*
 * Maps Sage 100 Contractor AR payments onto conformed customer payments. The payment type is
 * translated from the Sage payment type. The customer and chart-of-account links are resolved by
 * left joins to the source client and ledger account rows and then to their conformed rows.
 * Amount, description, date, note and reference are copied across, and every mapped payment is
 * written as not deleted.
 */
using PriviNia.Core;
using PriviNia.Core.ConfigModels.Synchronizer;
using PriviNia.Core.ConformedDbModels;
using PriviNia.Partners.Sage100Contractor.Models;
using static PriviNia.Partners.Sage100Contractor.Models.ArPayment;

namespace PriviNia.Partners.Sage100Contractor.SqlGenerators.Conformed
{
	public class ArPaymentToConformedCustomerPayment : Sage100ContractorConformedRelationship<ArPayment, CustomerPayment>
	{
		public ArPaymentToConformedCustomerPayment(int serviceId, int organizationId, SyncOptions syncOptions, AccountDbContext conformedContext) : base(serviceId, organizationId, syncOptions, conformedContext)
		{
		}

		public override void DefineObjectRelationship()
		{
			// A Sage payment type without a specific branch ends as CustomerPaymentType.Other
			// rather than null, unlike the AP vendor payment mapping.
			this.DestinationField(dest => dest.PaymentType)
				.Case()
				.When(SourceTable, (src) => src.PaymentType == Sage100PaymentType.Check)
				.Then(CustomerPaymentType.Check)
				.When(SourceTable, (src) => src.PaymentType == Sage100PaymentType.CreditCard)
				.Then(CustomerPaymentType.CreditCard)
				.When(SourceTable, (src) => src.PaymentType == Sage100PaymentType.Electronic)
				.Then(CustomerPaymentType.Electronic)
				.When(SourceTable, (src) => src.PaymentType == Sage100PaymentType.Check)
				.Then(CustomerPaymentType.Other)
				.Else(CustomerPaymentType.Other);

			// The client match is limited to this organization. Because the joins are left joins,
			// a payment whose client or ledger account cannot be found is still mapped instead of
			// being dropped.
			var paymentJoin = this.LeftJoin<Client>().On(this.SourceTable, (customer, arpmt) => customer.ServiceDbId == arpmt.ClientSdbId && customer.OrganizationId == this.OrganizationId);
			var conformedCustomerTable = this.ConformedTableFor<Core.ConformedDbModels.Customer>(paymentJoin);
			// Unlike the other copied fields, the customer link is not marked with
			// IsUsedInChangeCompare.
			this.SourceField(conformedCustomerTable, (customer) => customer.Id).IsEqualTo(dest => dest.Customer_Id);
			this.SourceField(src => src.AmountPaid).IsEqualTo(dest => dest.Amount).IsUsedInChangeCompare();
			var ledgerAccountJoin = this.LeftJoin<LedgerAccount>().On(this.SourceTable, (ledgerAccount, payment) => ledgerAccount.ServiceDbId == payment.LedgerAccountSdbId);
			var conformedLedgerTable = this.ConformedTableFor<Core.ConformedDbModels.ChartOfAccount>(ledgerAccountJoin);
			this.SourceField(conformedLedgerTable, src => src.Id).IsEqualTo(dest => dest.ChartOfAccount_Id).IsUsedInChangeCompare();
			this.SourceField(src => src.Description).IsEqualTo(dest => dest.Description).IsUsedInChangeCompare();
			this.SourceField(src => src.TransactionDate).IsEqualTo(dest => dest.PaymentDate).IsUsedInChangeCompare();
			this.SourceField(src => src.Note).IsEqualTo(dest => dest.Note).IsUsedInChangeCompare();
			this.SourceField(src => src.AccountPaymentReference).IsEqualTo(dest => dest.Number).IsUsedInChangeCompare();
			this.DestinationField(invoice => invoice.Deleted).TransformsDirectlyTo(false);
			// Only source rows whose OriginalConformedObjectId is null are mapped.
			this.SourceWhere(s => s.OriginalConformedObjectId == null);
		}
	}
}
