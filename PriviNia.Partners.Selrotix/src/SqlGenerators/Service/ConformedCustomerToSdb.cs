/*
 * Maps conformed customers onto service-database customer rows. DefineObjectRelationship copies
 * name, contact and payment terms from the customer and flattens the billing and shipping
 * addresses through two separate joins on the address table. Phone and fax come from the customer
 * itself. Status, finance charge settings and the remaining flags are written as fixed defaults.
 */
namespace PriviNia.Partners.Selrotix.SqlGenerators.Service
{
	using System.Linq;

	using PriviNia.Core.ConformedDbModels;
	using PriviNia.Core.SqlGenerator;
	using PriviNia.Partners.Selrotix.ConfigModels.ServiceSync;
	using PriviNia.Partners.Selrotix.Models;

	using SqlGenerator;
	using SqlGenerator.FieldRelationships.Joins;

	using Customer = PriviNia.Core.ConformedDbModels.Customer;
	using Address = PriviNia.Core.ConformedDbModels.Address;

	public class ConformedCustomerToSdb : ViewpointConformedToSdbRelationship<Customer, Models.Customer>
	{
		public int GroupId { get; set; }

		/// <summary>
		/// Takes the group id alongside the sync options; the second constructor takes the same id
		/// with an execution context, table provider and both database contexts instead.
		/// </summary>
		public ConformedCustomerToSdb(
			int serviceId,
			int organizationId,
			CustomerServiceSyncOptions syncOptions,
			int groupId,
			PriviNia.Core.AccountDbContext conformedContext = null)
			: base(serviceId, organizationId, syncOptions, conformedContext)
		{
			this.GroupId = groupId;
		}

		public ConformedCustomerToSdb(
			int groupId,
			ISqlGeneratorExecutionContext executionContext,
			ITableProvider tableProvider,
			PriviNia.Core.AccountDbContext conformedContext,
			ViewpointContext sdbContext)
			: base(executionContext, tableProvider, conformedContext, sdbContext)
		{
			this.GroupId = groupId;
		}

		public override void DefineObjectRelationship()
		{
			// Of the copied customer fields, only ContactName is flagged for change comparison.
			this.DestinationField(customer => customer.Name)
				.From(SourceTable, customer => customer.Name);

			this.DestinationField(customer => customer.ContactName)
				.From(SourceTable, customer => customer.ContactName)
				.IsUsedInChangeCompare();

			this.DestinationField(customer => customer.ContactEmail)
				.From(SourceTable, customer => customer.Email);

			this.DestinationField(customer => customer.PaymentTerms)
				.From(SourceTable, customer => customer.PaymentTerms);

			// Address is joined twice, once per foreign key, so billing and shipping fields each
			// read from their own address row; a left join keeps the customer row even when its
			// address id matches nothing.
			var billingAddressLeftJoin = this.LeftJoin<Address>().On<Customer>(SourceTable,
				(address, customer) => address.Id == customer.BillingAddress_Id);

			var shippingAddressLeftJoin = this.LeftJoin<Address>().On<Customer>(SourceTable,
				(address, customer) => address.Id == customer.ShippingAddress_Id);

			this.DestinationField(c => c.BillingAddress_Address1)
				.From(billingAddressLeftJoin, a => a.Address1);
			this.DestinationField(c => c.BillingAddress_Address2)
				.From(billingAddressLeftJoin, a => a.Address2);
			this.DestinationField(c => c.BillingAddress_City)
				.From(billingAddressLeftJoin, a => a.City);
			this.DestinationField(c => c.BillingAddress_State)
				.From(billingAddressLeftJoin, a => a.State);
			this.DestinationField(c => c.BillingAddress_ZipCode)
				.From(billingAddressLeftJoin, a => a.Zip);
			this.DestinationField(c => c.BillingAddress_Country)
				.From(billingAddressLeftJoin, a => a.Country);

			// Phone and fax come from the customer row, not from the joined billing address,
			// although they land in the BillingAddress columns.
			this.DestinationField(c => c.BillingAddress_Phone)
				.From(SourceTable, v => v.Phone);
			this.DestinationField(c => c.BillingAddress_Fax)
				.From(SourceTable, v => v.Fax);

			this.DestinationField(c => c.ShippingAddress_Address1)
				.From(shippingAddressLeftJoin, a => a.Address1);
			this.DestinationField(c => c.ShippingAddress_Address2)
				.From(shippingAddressLeftJoin, a => a.Address2);
			this.DestinationField(c => c.ShippingAddress_City)
				.From(shippingAddressLeftJoin, a => a.City);
			this.DestinationField(c => c.ShippingAddress_State)
				.From(shippingAddressLeftJoin, a => a.State);
			this.DestinationField(c => c.ShippingAddress_ZipCode)
				.From(shippingAddressLeftJoin, a => a.Zip);
			this.DestinationField(c => c.ShippingAddress_Country)
				.From(shippingAddressLeftJoin, a => a.Country);

			// From here on every field is a constant: status A, finance charge type N, zero
			// percent, zero credit limit and markup rate, and every flag false, identical for each
			// customer.
			this.DestinationField(c => c.Status)
				.TransformsDirectlyTo("A");
			this.DestinationField(c => c.FinanceChargeType)
				.TransformsDirectlyTo("N");
			this.DestinationField(c => c.FinanceChargeExcludeContractInvs)
				.TransformsDirectlyTo(false);
			this.DestinationField(c => c.FinanceChagePercent)
				.TransformsDirectlyTo(0);
			this.DestinationField(c => c.CreditLimit)
				.TransformsDirectlyTo(0);
			this.DestinationField(c => c.MarkupDiscountRate)
				.TransformsDirectlyTo(0);
			this.DestinationField(c => c.CreateMiscDistribsOnInvoice)
				.TransformsDirectlyTo(false);
			this.DestinationField(c => c.CreateMiscDistribsOnPayment)
				.TransformsDirectlyTo(false);
			this.DestinationField(c => c.IsTemporary)
				.TransformsDirectlyTo(false);
			this.DestinationField(c => c.DontPurge)
				.TransformsDirectlyTo(false);
		}
	}
}
