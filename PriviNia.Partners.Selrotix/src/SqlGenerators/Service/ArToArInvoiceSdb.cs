/*
 * Maps conformed AR invoices onto their service-database counterpart by declaring, in
 * DefineObjectRelationship, which source column or constant feeds each destination field. Only
 * invoices whose IsVirtual is false are selected. The customer reference is resolved by joining
 * the conformed customer and then its service-database row. The company comes from the
 * configuration passed to either constructor.
 */
namespace PriviNia.Partners.Selrotix.SqlGenerators.Service
{
	using System.Linq;

	using PriviNia.Core.ConfigModels.Synchronizer;
	using PriviNia.Core.ConformedDbModels;
	using PriviNia.Core.SqlGenerator;
	using PriviNia.Partners.Selrotix.Models;

	using SqlGenerator;
	using SqlGenerator.FieldRelationships;

	using Customer = PriviNia.Core.ConformedDbModels.Customer;

	public class ArToArInvoiceSdb : ViewpointConformedToSdbRelationship
		<ArInvoice, ArInvoiceVp>
	{
		/// <summary>
		/// Set once by each constructor; its CompanyId is written as a constant into the Company
		/// field of each destination row.
		/// </summary>
		public CompanyGroupConfiguration CompanyConfiguration { get; }

		public ArToArInvoiceSdb(
			int serviceId,
			int organizationId,
			CompanyGroupConfiguration companyConfiguration,
			SyncOptions syncOptions,
			PriviNia.Core.AccountDbContext conformedContext = null)
			: base(serviceId, organizationId, syncOptions, conformedContext)
		{
			this.CompanyConfiguration = companyConfiguration;
		}

		public ArToArInvoiceSdb(
			CompanyGroupConfiguration companyConfiguration,
			ISqlGeneratorExecutionContext executionContext,
			ITableProvider tableProvider,
			PriviNia.Core.AccountDbContext conformedContext,
			ViewpointContext sdbContext)
			: base(executionContext, tableProvider, conformedContext, sdbContext)
		{
			this.CompanyConfiguration = companyConfiguration;
		}

		public override void DefineObjectRelationship()
		{
			this.DestinationField(d => d.InvoiceDate)
				.From(SourceTable, s => s.InvoiceDate);

			// Prefixes the source Id with RVT and keeps the first 10 characters, so Id 1234567890
			// gives RVT1234567.
			this.DestinationField(d => d.InvoiceNumber)
				.From(SourceTable, s => ("RVT" + s.Id.ToString()).Substring(0, 10));

			this.DestinationField(d => d.Description)
				.From(SourceTable, i => i.Description.Substring(0, 30));

			var customer = this.LeftJoin<Customer>()
				.On<ArInvoice>(SourceTable, (cust, line) => cust.Id == line.Customer_Id);

			// The destination Customer field stores the service-database id of the joined
			// customer, not the conformed Customer_Id.
			var sdbCustomer = this.SdbTableFor<Models.Customer>(customer);

			this.DestinationField(d => d.Customer)
				.From(sdbCustomer, cust => cust.ServiceDbId);

			this.SourceWhere(invoice => invoice.IsVirtual == false);

			this.DestinationField(d => d.OriginalSourceServiceId)
				.From(SourceTable, s => s.OriginalSourceServiceId);

			this.DestinationField(d => d.Company)
				.TransformsDirectlyTo(this.CompanyConfiguration.CompanyId);
		}
	}
}
