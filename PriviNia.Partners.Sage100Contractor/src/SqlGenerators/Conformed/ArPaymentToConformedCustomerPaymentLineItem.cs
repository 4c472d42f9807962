/*
 * Builds one conformed customer payment line item from each Sage 100 Contractor AR payment row,
 * the same rows that feed the conformed customer payment. The parent payment is found by looking
 * up the conformed row for the source table itself. The AR invoice link is resolved by a left
 * join, and the amounts, discount and credit are copied directly.
 */
using PriviNia.Core;
using PriviNia.Core.ConfigModels.Synchronizer;
using PriviNia.Core.ConformedDbModels;
using PriviNia.Partners.Sage100Contractor.Models;

namespace PriviNia.Partners.Sage100Contractor.SqlGenerators.Conformed
{
	public class ArPaymentToConformedCustomerPaymentLineItem : Sage100ContractorConformedRelationship<ArPayment, CustomerPaymentLineItem>
	{
		public ArPaymentToConformedCustomerPaymentLineItem(int serviceId, int organizationId, SyncOptions syncOptions, AccountDbContext conformedContext) : base(serviceId, organizationId, syncOptions, conformedContext)
		{
		}

		public override void DefineObjectRelationship()
		{
			// The payment's own Id becomes both the line Number and its business key, so each
			// payment maps to a single line identified by that Id.
			this.SourceField(item => item.Id)
				.IsEqualTo(dest => dest.Number)
				.IsUsedInChangeCompare()
				.IsPartOfBusinessKey();

			// Passing SourceTable rather than a join looks up the conformed CustomerPayment
			// produced from this same ArPayment row.
			var conformedCustomerPaymentTable = this.ConformedTableFor<CustomerPayment>(this.SourceTable);
			this.SourceField(conformedCustomerPaymentTable, src => src.Id).IsEqualTo(dest => dest.CustomerPayment_Id).IsUsedInChangeCompare();

			// Because this is a left join, a payment with no matching AR invoice still produces a
			// line item, just without an invoice link.
			var arInvoiceJoin = this.LeftJoin<Models.ArInvoice>().On(this.SourceTable, (arInvoice, customerPayment) => arInvoice.ServiceDbId == customerPayment.ArInvoiceSdbId);
			var conformedArInvoiceTable = this.ConformedTableFor<Core.ConformedDbModels.ArInvoice>(arInvoiceJoin);
			this.SourceField(conformedArInvoiceTable, item => item.Id).IsEqualTo(dest => dest.ArInvoice_Id).IsUsedInChangeCompare();
			this.SourceField(src => src.AmountPaid).IsEqualTo(dest => dest.Amount).IsUsedInChangeCompare();
			this.SourceField(src => src.Description).IsEqualTo(dest => dest.Description).IsUsedInChangeCompare();
			this.SourceField(src => src.DiscountTaken).IsEqualTo(dest => dest.DiscountTaken).IsUsedInChangeCompare();
			this.SourceField(src => src.CreditTaken).IsEqualTo(dest => dest.CreditTaken).IsUsedInChangeCompare();
			this.DestinationField(invoice => invoice.Deleted).TransformsDirectlyTo(false);
			this.SourceWhere(s => s.OriginalConformedObjectId == null);
		}
	}
}
