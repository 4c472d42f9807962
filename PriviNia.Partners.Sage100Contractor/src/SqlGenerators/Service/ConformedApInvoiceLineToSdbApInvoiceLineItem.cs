/*
 * Maps conformed AP invoice lines onto Sage 100 Contractor AP invoice line items by declaring
 * joins and field pairings that the base relationship turns into SQL. The conformed invoice, chart
 * of account, cost code and cost type are each left-joined to the line, restricted to the current
 * organization. Each join is then resolved to its Sage-side table through SdbTableFor, so lookup
 * values come from the Sage rows and not from the conformed rows. Three fields form the business
 * key, the remaining paired fields are flagged for change comparison, and Download is set to a
 * constant.
 */
using PriviNia.Core.ConformedDbModels;
using PriviNia.Core.ConfigModels.Synchronizer;
using PriviNia.Partners.Sage100Contractor.Models;
using SqlGenerator;
using SqlGenerator.FieldRelationships.Joins;
using ApInvoice = PriviNia.Core.ConformedDbModels.ApInvoice;
using CostCode = PriviNia.Core.ConformedDbModels.CostCode;
using CostType = PriviNia.Core.ConformedDbModels.CostType;

namespace PriviNia.Partners.Sage100Contractor.SqlGenerators.Service
{
	public class ConformedApInvoiceLineToSdbApInvoiceLineItem : Sage100ContractorServiceRelationship <ApInvoiceLine, ApInvoiceLineItem>
	{
		public ConformedApInvoiceLineToSdbApInvoiceLineItem (int serviceId, int organizationId, SyncOptions syncOptions) : base(serviceId, organizationId, syncOptions)
		{
		}

		public override void DefineObjectRelationship ()
		{
			// A left join keeps a line in the result even when no invoice matches; the
			// organization test keeps invoices of other organizations from joining.
			TableJoinWithPredicate <ApInvoice, ApInvoiceLine> apInvoiceWithApInvoiceLine =
				LeftJoin<ApInvoice> ()
				.On<ApInvoiceLine> (SourceTable, (apInvoice, apInvoiceLine)
					=> apInvoice.Id == apInvoiceLine.Invoice_Id
					&& apInvoice.Organization_Id == this.OrganizationId);

			// The Sage invoice table is reached through the conformed invoice join, so the key
			// parts below come from the Sage invoice row.
			var apInvoiceTable = SdbTableFor <Models.ApInvoice> (apInvoiceWithApInvoiceLine);

			// The invoice record number and service id, with the line number, form the business key,
			// so lines from the same invoice share these key parts and are told apart by line number.
			SourceField (
				apInvoiceTable,
				(item) => item.RecordNumber
			).IsEqualTo (sdbInvoiceLine => sdbInvoiceLine.RelatedInvoiceRecordNum)
			.IsPartOfBusinessKey();

			SourceField (
				apInvoiceTable,
				(item) => item.ServiceDbId
			).IsEqualTo (sdbInvoiceLine => sdbInvoiceLine.ApInvoice_ServiceDbId)
			.IsPartOfBusinessKey();
			
			TableJoinWithPredicate<ChartOfAccount, ApInvoiceLine> ChartOfAccountWithApInvoiceLine =
				LeftJoin<ChartOfAccount> ()
				.On<ApInvoiceLine> (SourceTable, (account, arInvoiceLines)
					=> account.Id == arInvoiceLines.ChartOfAccount_Id
					&& account.Organization_Id == this.OrganizationId);

			// Both ledger tables hang off the same chart-of-account join, so the expression below
			// can read either one for the same line.
			ITable<LedgerAccount> ledgerAccount = SdbTableFor<LedgerAccount> (ChartOfAccountWithApInvoiceLine);
			ITable<LedgerSubaccount> ledgerSubaccount = SdbTableFor<LedgerSubaccount> (ChartOfAccountWithApInvoiceLine);

			// The ledger account Id wins when present; otherwise the subaccount's numeric
			// ControlAccount is converted to text, so an Id of null with a ControlAccount of 1200
			// yields "1200".
			SourceField (
				ledgerAccount,
				ledgerSubaccount,
				(account, subaccount) => account.Id ?? subaccount.ControlAccount.ToString()
			).IsEqualTo (sdbInvoiceLine => sdbInvoiceLine.LedgerAccountRecnum)
			.IsUsedInChangeCompare();

			SourceField (
				ledgerSubaccount,
				(subaccount) => subaccount.RecordNumber
			).IsEqualTo (sdbInvoiceLine => sdbInvoiceLine.Subaccount)
			.IsUsedInChangeCompare ();

			SourceField (
				(confInvoiceLine) => confInvoiceLine.Description
			).IsEqualTo (
				(sdbInvoiceLine) => sdbInvoiceLine.PartDescription
			).IsUsedInChangeCompare();

			SourceField (
				(confInvoiceLine) => confInvoiceLine.UnitOfMeasure
			).IsEqualTo (
				(sdbInvoiceLine) => sdbInvoiceLine.Unit
			).IsUsedInChangeCompare();

			// LineNumber is the key part that tells lines of one invoice apart.
			SourceField (
				(confInvoiceLine) => confInvoiceLine.LineNumber
			).IsEqualTo (
				(sdbInvoiceLine) => sdbInvoiceLine.LineNum
			).IsPartOfBusinessKey();

			SourceField (
				(confInvoiceLine) => confInvoiceLine.QuantityOrdered
			).IsEqualTo (
				(sdbInvoiceLine) => sdbInvoiceLine.Quantity
			).IsUsedInChangeCompare();

			SourceField (
				(confInvoiceLine) => confInvoiceLine.ExtendedPrice
			).IsEqualTo (
				(sdbInvoiceLine) => sdbInvoiceLine.Total
			).IsUsedInChangeCompare();

			SourceField (
				(confInvoiceLine) => confInvoiceLine.UnitPrice
			).IsEqualTo (
				(sdbInvoiceLine) => sdbInvoiceLine.Price
			).IsUsedInChangeCompare();
			
			TableJoinWithPredicate <CostCode, ApInvoiceLine> costCodeWithApInvoiceLine =
				LeftJoin<CostCode> ()
				.On<ApInvoiceLine> (SourceTable, (costCode, apInvoiceLine)
					=> costCode.Id == apInvoiceLine.CostCode_Id
					&& costCode.Organization_Id == this.OrganizationId);


			// Cost code and cost type are matched through their Sage ServiceDbId, not the
			// conformed Id, and are left-joined, so a line without either is still kept.
			var costCodeTable = SdbTableFor <Models.CostCode> (costCodeWithApInvoiceLine);

			SourceField (
				costCodeTable,
				(s) => s.ServiceDbId
			).IsEqualTo (
				(s) => s.CostCode_ServiceDbId
			).IsUsedInChangeCompare();
			
			TableJoinWithPredicate <CostType, ApInvoiceLine> costTypeWithApInvoiceLine =
				LeftJoin<CostType> ()
				.On<ApInvoiceLine> (SourceTable, (costType, apInvoiceLine)
					=> costType.Id == apInvoiceLine.CostType_Id
					&& costType.Organization_Id == this.OrganizationId);


			var costTypeTable = SdbTableFor <Models.CostType> (costTypeWithApInvoiceLine);

			SourceField (
				costTypeTable,
				(s) => s.ServiceDbId
			).IsEqualTo (
				(s) => s.CostType_ServiceDbId
			).IsUsedInChangeCompare();

			// Download is not taken from any source column; it is always set to the constant true.
			DestinationField (dest => dest.Download, false)
				.TransformsDirectlyTo (true);
		}
	}
}
