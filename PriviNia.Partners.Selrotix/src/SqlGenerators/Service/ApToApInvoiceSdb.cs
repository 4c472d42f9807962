/*
 * Maps conformed accounts-payable invoices onto Viewpoint invoice headers. It copies the dates,
 * builds an invoice number and a shortened description, resolves the vendor through a join, and
 * stamps the configured company. Only non-virtual invoices are selected, which is the same rule
 * the payable line mapping applies to each line's parent invoice.
 */
using PriviNia.Core.ConformedDbModels;
using PriviNia.Core.SqlGenerator;
using SqlGenerator;
using SqlGenerator.FieldRelationships.Joins;
using PriviNia.Partners.Selrotix.Models;
using PriviNia.Core.ConfigModels.Synchronizer;
using PriviNia.Core;

namespace PriviNia.Partners.Selrotix.SqlGenerators.Service
{
	public class ApToApInvoiceSdb : ViewpointConformedToSdbRelationship<ApInvoice, ApInvoiceVp>
	{
		public CompanyGroupConfiguration CompanyConfiguration { get; }

		public ApToApInvoiceSdb( 
			int serviceId, int organizationId, CompanyGroupConfiguration companyConfiguration, SyncOptions syncOptions, AccountDbContext conformedContext = null )
			: base( serviceId, organizationId, syncOptions, conformedContext)
		{
			CompanyConfiguration = companyConfiguration;
		}

		public ApToApInvoiceSdb( CompanyGroupConfiguration companyConfiguration, ISqlGeneratorExecutionContext executionContext, ITableProvider tableProvider, AccountDbContext conformedContext, ViewpointContext sdbContext )
			:base( executionContext, tableProvider, conformedContext, sdbContext )
		{
			CompanyConfiguration = companyConfiguration;
		}

		public override void DefineObjectRelationship()
		{
			DestinationField( d => d.InvoiceDate ).From( SourceTable, s => s.InvoiceDate );
			DestinationField( d => d.DueDate ).From( SourceTable, s => s.DueDate );
			// The number is "RVT" followed by the source id, cut to its first 15 characters; for
			// example, id 4821 gives "RVT4821".
			DestinationField( d => d.InvoiceNumber ).From( SourceTable, s =>("RVT"+s.Id.ToString()).Substring(0, 15));
			DestinationField( d => d.Description ).From( SourceTable, i => i.Description.Substring( 0, 30 ) );

			// A left join keeps invoices with no vendor; their vendor column has no joined row to
			// take a value from.
			var vendorJoin = LeftJoin<PriviNia.Core.ConformedDbModels.Vendor>().On<ApInvoice>( SourceTable, (vend, line) => vend.Id == line.Vendor_Id );
			var vendorTable = SdbTableFor<Models.Vendor>( vendorJoin );
			DestinationField( d => d.Vendor ).From( vendorTable, v => v.ServiceDbId );
			
			Where( SourceTable, invoice => invoice.IsVirtual == false );
			DestinationField( d => d.OriginalSourceServiceId ).From( SourceTable, s => s.OriginalSourceServiceId );
			// Every header gets the company id from configuration rather than from the source
			// invoice.
			DestinationField( d => d.Company ).TransformsDirectlyTo( CompanyConfiguration.CompanyId );
		}
	}
}
