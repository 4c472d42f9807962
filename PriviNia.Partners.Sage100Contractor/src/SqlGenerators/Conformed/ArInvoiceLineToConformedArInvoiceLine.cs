/*
 * Maps a Sage 100 Contractor AR invoice line onto a conformed AR invoice line.
 * DefineObjectRelationship starts from the base mappings. It then pairs source expressions with
 * conformed columns and resolves the line's chart of account through one of two mutually exclusive
 * ledger joins. It links the line to its conformed invoice through the source invoice and sets the
 * Taxable column with a case expression. DefineObjectRelationshipForInsertsOnly adds six columns
 * that are fixed at zero.
 */
using PriviNia.Core;
using PriviNia.Core.ConfigModels.Synchronizer;
using ConformedDbModels = PriviNia.Core.ConformedDbModels;
using PriviNia.Partners.Sage100Contractor.Models;
using SqlGenerator;
using SqlGenerator.FieldRelationships.Joins;

namespace PriviNia.Partners.Sage100Contractor.SqlGenerators.Conformed
{
    public class ARInvoiceLineToConformedArInvoiceLine : Sage100ContractorConformedRelationship<ArInvoiceLine, ConformedDbModels.ArInvoiceLine>
    {
        public ARInvoiceLineToConformedArInvoiceLine(int serviceId, int organizationId, SyncOptions syncOptions, AccountDbContext conformedContext) : base(serviceId, organizationId, syncOptions, conformedContext)
        {
        }

        public override void DefineObjectRelationship()
        {
            #region Standard mappings

            base.DefineObjectRelationship();
            // Each pairing below that carries IsUsedInChangeCompare adds that column to the set
            // compared when deciding whether a row changed.
            SourceField(sdbInvoiceLine => sdbInvoiceLine.Desc).IsEqualTo(confInvoiceLine => confInvoiceLine.Description).IsUsedInChangeCompare();
            // Quantity is a string here, so a null quantity is replaced by the text "0" rather
            // than a number.
            SourceField(sdbInvoiceLine => sdbInvoiceLine.Quantity ?? "0").IsEqualTo(confInvoiceLine => confInvoiceLine.QuantityOrdered).IsUsedInChangeCompare();
            #endregion

            #region Join logic
            // This join applies only when the line has a sub-account. The key is built as account
            // and sub-account joined by a dash, so AccountRef 4000 and SubaccountRef 10 look up
            // "4000-10". The key is scoped to the current organization.
            var subAccountJoin = LeftJoin<LedgerSubaccount>().On<ArInvoiceLine>(SourceTable, (subaccount, arInvoiceLine) => arInvoiceLine.SubaccountRef != null && subaccount.Id == arInvoiceLine.AccountRef + "-" + arInvoiceLine.SubaccountRef && subaccount.OrganizationId == OrganizationId);
            var subAccountChartConformed = ConformedTableFor<ConformedDbModels.ChartOfAccount>(subAccountJoin);
            SdbTableFor<LedgerSubaccount>(subAccountJoin);
            // This is the complement of the sub-account join, used only when SubaccountRef is null
            // and matching on the plain account number. Because the two conditions exclude each
            // other, at most one of them can match a given line.
            var ledgerAccountChart = LeftJoin<LedgerAccount>().On<ArInvoiceLine>(SourceTable, (account, arInvoiceLine) => arInvoiceLine.SubaccountRef == null && account.Id == arInvoiceLine.AccountRef.ToString() && account.OrganizationId == OrganizationId);
            var ledgerAccountChartConformed = ConformedTableFor<ConformedDbModels.ChartOfAccount>(ledgerAccountChart);
            SdbTableFor<LedgerAccount>(ledgerAccountChartConformed);
            // Written as a coalesce: it takes the sub-account chart's id and falls back to the
            // ledger account chart's id for lines that have no sub-account.
            SourceField(subAccountChartConformed, ledgerAccountChartConformed, (subAccountChart, ledgerChart) => (subAccountChart.Id.ToString() ?? ledgerChart.Id.ToString())).IsEqualTo(sdbInvoiceLine => sdbInvoiceLine.ChartOfAccount_Id).IsUsedInChangeCompare();
            // The inner join drops any line whose source invoice, matched by ServiceDbId within
            // this organization, is not found.
            var invRelation = InnerJoin<ArInvoice>().On<ArInvoiceLine>(SourceTable, (arInvoice, arInvoiceLines) => arInvoice.ServiceDbId == arInvoiceLines.ArInvoice_Id && arInvoice.OrganizationId == OrganizationId);
            var cArInvLink = ConformedTableFor<ConformedDbModels.ArInvoice>(invRelation, JoinType.Left);
            // The conformed invoice id is part of the business key, together with whatever the
            // base adds.
            SourceField(cArInvLink, sageArInvoice => sageArInvoice.Id).IsEqualTo(sageArInvoiceLine => sageArInvoiceLine.Invoice_Id).IsUsedInChangeCompare().IsPartOfBusinessKey();
            // Lines with no LineID are excluded; LineID becomes LineNumber below.
            SourceWhere(a => a.LineID != null);
            #endregion 

            #region Transforms
            // Only the value "N" gives false; any other value falls to the Else branch and gives
            // true.
            DestinationField(arInvoice => arInvoice.Taxable).Case().When<ArInvoiceLine>(SourceTable, ar => ar.IsTaxable == "N").Then(false).Else(true);

            // UnitPrice feeds unit price and extended cost alike, and the line's ExtendedPrice
            // feeds extended price; a null price becomes 0.
            SourceField(sdbInvoiceLine => ((sdbInvoiceLine.UnitPrice) ?? (decimal)0)).IsEqualTo(confInvoiceLine => confInvoiceLine.UnitPrice).IsUsedInChangeCompare();
            SourceField(sdbInvoiceLine => ((sdbInvoiceLine.ExtendedPrice) ?? (decimal)0)).IsEqualTo(confInvoiceLine => confInvoiceLine.ExtendedPrice).IsUsedInChangeCompare();
            SourceField(sdbInvoiceLine => ((sdbInvoiceLine.UnitPrice) ?? (decimal)0)).IsEqualTo(confInvoiceLine => confInvoiceLine.ExtendedCost).IsUsedInChangeCompare();
            SourceField(sdbInvoiceLine => sdbInvoiceLine.LineID).IsEqualTo(confInvoiceLine => confInvoiceLine.LineNumber).IsUsedInChangeCompare();
            #endregion
        }

        /// <summary>
        /// These six destination columns are set to zero rather than taken from any source field.
        /// </summary>
        public override void DefineObjectRelationshipForInsertsOnly()
        {
            //These columns are controlled by the main ArInvoiceLine sync
            DestinationField(d => d.DiscountAmount).TransformsDirectlyTo(0);
            DestinationField(d => d.MiscellaneousAmount).TransformsDirectlyTo(0);
            DestinationField(d => d.QuantityShipped).TransformsDirectlyTo(0);
            DestinationField(d => d.QuantityBackordered).TransformsDirectlyTo(0);
            DestinationField(d => d.TaxAmount).TransformsDirectlyTo(0);
            DestinationField(d => d.UnitCost).TransformsDirectlyTo(0);
        }
    }
}
