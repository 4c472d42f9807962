/*
 * Maps conformed accounts-payable invoice lines onto Viewpoint invoice line rows, all declared in
 * DefineObjectRelationship through the base class's field and join builders. Each destination
 * column is filled in one of three ways: straight from the source line, from rows reached through
 * joins to cost center, cost code and parent invoice, or from the company id in configuration.
 * Both constructors just store that configuration next to the base setup, so it is in place before
 * the mapping is defined.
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
	public class ApLinesToApInvoiceLinesSdb : ViewpointConformedToSdbRelationship<ApInvoiceLine, ApInvoiceLineVp>
	{
		public CompanyGroupConfiguration CompanyConfiguration { get; }

		public ApLinesToApInvoiceLinesSdb( 
			int serviceId, int organizationId, CompanyGroupConfiguration companyConfiguration, SyncOptions syncOptions, AccountDbContext conformedContext = null )
			:base( serviceId, organizationId, syncOptions, conformedContext)
		{
			CompanyConfiguration = companyConfiguration;
		}

		public ApLinesToApInvoiceLinesSdb( CompanyGroupConfiguration companyConfiguration, ISqlGeneratorExecutionContext executionContext, ITableProvider tableProvider, AccountDbContext conformedContext, ViewpointContext sdbContext )
			:base( executionContext, tableProvider, conformedContext, sdbContext )
		{
			CompanyConfiguration = companyConfiguration;
		}

		public override void DefineObjectRelationship()
		{
			// Only the first 30 characters of the source description are carried over.
			DestinationField( d => d.Description ).From( SourceTable, s => s.Description.Substring( 0, 30 ) );
			DestinationField( d => d.Units ).From( SourceTable, s => s.QuantityOrdered );
			// A zero quantity gives a null unit price rather than a division by zero; for example,
			// an extended price of 150 over 4 units gives 37.5.
			DestinationField( d => d.UnitPrice )
				.From( SourceTable, s => (s.QuantityOrdered == 0 ? (decimal?)null : (s.ExtendedPrice / s.QuantityOrdered)) );
			DestinationField( d => d.TotalCost ).From( SourceTable, s => s.ExtendedPrice );

			// Left joins keep lines that have no cost center or cost code. For those lines, the
			// job and phase columns have no joined row to read from.
			var costCenter = LeftJoin<CostCenter>().On<ApInvoiceLine>( SourceTable, (center, line) => center.Id == line.CostCenter_Id );
			var costCode = LeftJoin<CostCode>().On<ApInvoiceLine>( SourceTable, ( center, line ) => center.Id == line.CostCode_Id );
			var costCenterJobTable = SdbTableFor<Models.Job>( costCenter );
			var jobPhaseTable = SdbTableFor<JobPhase>( costCode );
			DestinationField( d => d.Job ).From( costCenterJobTable, j => j.ServiceDbId );
			DestinationField( d => d.PhaseCode ).From( jobPhaseTable, p => p.CleanPhaseCode );
			DestinationField( d => d.PhaseGroup ).From( jobPhaseTable, p => p.Group );


			// The inner join plus the IsVirtual filter drop lines whose invoice is missing or
			// virtual, so only lines of real invoices are mapped.
			var invoiceLine = InnerJoin<ApInvoice>().On<ApInvoiceLine>( SourceTable, ( invoice, line ) => invoice.Id == line.Invoice_Id );
			Where( invoiceLine, invoice => invoice.IsVirtual == false );

			var invoiceTable = SdbTableFor<ApInvoiceVp>( invoiceLine );
			// Links each line to the Viewpoint id of its parent invoice row, reached through the
			// joined invoice.
			DestinationField( d => d.Invoice_ServiceDbId ).From( invoiceTable, h => h.ServiceDbId );
			DestinationField( d => d.OriginalSourceServiceId ).From( SourceTable, s => s.OriginalSourceServiceId );
			// Every row gets the same company id from configuration, not from source data.
			DestinationField( d => d.Company ).TransformsDirectlyTo( CompanyConfiguration.CompanyId );
		}
	}
}
