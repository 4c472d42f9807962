/*
 * Maps a source customer row onto a conformed customer. The source Code becomes the conformed
 * Number, and name, contact, email, payment terms, phone, fax and full billing and shipping
 * addresses are copied field by field. Every copied field is flagged for change comparison, while
 * Number is set through DestinationField without that flag.
 */
using PriviNia.Core;
using PriviNia.Core.ConfigModels;
using PriviNia.Core.SqlGenerator;
using PriviNia.Partners.Selrotix.ConfigModels;
using PriviNia.Partners.Selrotix.Models;
using SqlGenerator;
using PriviNia.Core.ConformedDbModels;
using PriviNia.Core.ConfigModels.Synchronizer;

namespace PriviNia.Partners.Selrotix.SqlGenerators.Conformed
{
	public class CustomerToCustomer :
		ViewpointTableRelationshipDefinitionBase<PriviNia.Partners.Selrotix.Models.Customer, PriviNia.Core.ConformedDbModels.Customer>
	{
		/// <summary>
		/// Builds the definition from service, organization and sync options; the conformed context
		/// is optional and goes straight to the base.
		/// </summary>
		public CustomerToCustomer(int serviceId, int organizationId, SyncOptions syncOptions,
			AccountDbContext conformedContext = null) : base(serviceId, organizationId, syncOptions, conformedContext)
		{
		}
		/// <summary>
		/// Alternative construction from an execution context, a table provider and both database
		/// contexts, all handed to the base unchanged.
		/// </summary>
		public CustomerToCustomer(ISqlGeneratorExecutionContext executionContext, ITableProvider tableProvider,
			AccountDbContext conformedContext,
			ViewpointContext sdbContext)
			: base(executionContext, tableProvider, conformedContext, sdbContext)
		{
		}

		public override void DefineObjectRelationship()
		{
			// Number is filled from Code but is not among the change-compare fields, so a
			// differing Code on its own is not a compared change here.
			DestinationField(t => t.Number, false)
				.From(SourceTable, c => c.Code);

			SourceField(s => s.Name)
				.IsEqualTo(s => s.Name).IsUsedInChangeCompare();
			SourceField(s => s.BillingAddress_Fax)
				.IsEqualTo(s => s.Fax).IsUsedInChangeCompare();
			SourceField(s => s.BillingAddress_Phone)
				.IsEqualTo(s => s.Phone).IsUsedInChangeCompare();
			SourceField(s => s.ContactName)
				.IsEqualTo(s => s.ContactName).IsUsedInChangeCompare();
			SourceField(s => s.ContactEmail)
				.IsEqualTo(s => s.Email).IsUsedInChangeCompare();
			SourceField(s => s.PaymentTerms)
				.IsEqualTo(s => s.PaymentTerms).IsUsedInChangeCompare();

			// Country is copied for both addresses here, even though the separate address mappings
			// leave it out of their keys.
			SourceField(s => s.BillingAddress_Address1)
				.IsEqualTo(v => v.BillingAddress1).IsUsedInChangeCompare();
			SourceField(s => s.BillingAddress_Address2)
				.IsEqualTo(v => v.BillingAddress2).IsUsedInChangeCompare();
			SourceField(s => s.BillingAddress_City)
				.IsEqualTo(v => v.BillingCity).IsUsedInChangeCompare();
			SourceField(s => s.BillingAddress_State)
				.IsEqualTo(v => v.BillingState).IsUsedInChangeCompare();
			SourceField(s => s.BillingAddress_ZipCode)
				.IsEqualTo(v => v.BillingZip).IsUsedInChangeCompare();
			SourceField(s => s.BillingAddress_Country)
				.IsEqualTo(v => v.BillingCountry).IsUsedInChangeCompare();
			SourceField(s => s.ShippingAddress_Address1)
				.IsEqualTo(v => v.ShippingAddress1).IsUsedInChangeCompare();
			SourceField(s => s.ShippingAddress_Address2)
				.IsEqualTo(v => v.ShippingAddress2).IsUsedInChangeCompare();
			SourceField(s => s.ShippingAddress_City)
				.IsEqualTo(v => v.ShippingCity).IsUsedInChangeCompare();
			SourceField(s => s.ShippingAddress_State)
				.IsEqualTo(v => v.ShippingState).IsUsedInChangeCompare();
			SourceField(s => s.ShippingAddress_ZipCode)
				.IsEqualTo(v => v.ShippingZip).IsUsedInChangeCompare();
			SourceField(s => s.ShippingAddress_Country)
				.IsEqualTo(v => v.ShippingCountry).IsUsedInChangeCompare();


		}
	}
}
