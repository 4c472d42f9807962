/*
 * Maps conformed accounts-receivable invoice lines onto Viewpoint receivable line rows. The
 * description and extended price come from the line, the parent invoice's Viewpoint id comes
 * through a join, and the company comes from configuration. Unlike the payable lines, no quantity,
 * unit price, job or phase columns are filled.
 */
using System.Linq.Expressions;
using PriviNia.Core.ConformedDbModels;
using PriviNia.Core.SqlGenerator;
using SqlGenerator;
using System.Web;
using System.Data.Entity;
using SqlGenerator.FieldRelationships.Joins;
using PriviNia.Partners.Selrotix.Models;
using SqlGenerator.Expressions;
using PriviNia.Core.ConfigModels.Synchronizer;
using PriviNia.Core;

namespace PriviNia.Partners.Selrotix.SqlGenerators.Service
{
	public class ArLinesToArInvoiceLinesSdb : ViewpointConformedToSdbRelationship<ArInvoiceLine, ArInvoiceLineVp>
	{
		public CompanyGroupConfiguration CompanyConfiguration { get; }

		public ArLinesToArInvoiceLinesSdb( 
			int serviceId, int organizationId, CompanyGroupConfiguration companyConfiguration, SyncOptions syncOptions, AccountDbContext conformedContext = null )
			: base( serviceId, organizationId, syncOptions, conformedContext )
		{
			CompanyConfiguration = companyConfiguration;
		}

		public ArLinesToArInvoiceLinesSdb( CompanyGroupConfiguration companyConfiguration, ISqlGeneratorExecutionContext executionContext, ITableProvider tableProvider, AccountDbContext conformedContext, ViewpointContext sdbContext )
			: base( executionContext, tableProvider, conformedContext, sdbContext)
		{
			CompanyConfiguration = companyConfiguration;
		}

		public override void DefineObjectRelationship()
		{
			// Only the first 30 characters of the description are kept.
			DestinationField( d => d.Description ).From( SourceTable, s => s.Description.Substring( 0, 30 ) );
			DestinationField( d => d.TotalCost ).From( SourceTable, s => s.ExtendedPrice );
			
			// The inner join and the filter keep only lines whose parent invoice exists and is not
			// virtual, the same rule used for payable lines.
			var invoiceLine = InnerJoin<ArInvoice>().On<ArInvoiceLine>( SourceTable, ( invoice, line ) => invoice.Id == line.Invoice_Id );
			Where( invoiceLine, invoice => invoice.IsVirtual == false );

			var invoiceTable = SdbTableFor<Models.ArInvoiceVp>( invoiceLine );
			// Links each line to its invoice's Viewpoint id through the joined invoice row.
			DestinationField( d => d.ArInvoiceVp_ServiceDbId ).From( invoiceTable, s => s.ServiceDbId );

			DestinationField( d => d.OriginalSourceServiceId ).From( SourceTable, s => s.OriginalSourceServiceId );
			DestinationField( d => d.Company ).TransformsDirectlyTo( CompanyConfiguration.CompanyId );
		}
	}
}
