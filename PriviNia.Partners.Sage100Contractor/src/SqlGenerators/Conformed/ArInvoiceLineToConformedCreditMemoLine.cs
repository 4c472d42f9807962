/*
 * Maps Sage 100 Contractor AR invoice lines whose parent invoice has InvoiceType "2" onto
 * conformed credit memo line items. The base relationship runs first. Description, quantity, unit,
 * unit price and line id are then copied, and Taxable is derived from the IsTaxable flag. Each
 * line is linked to the conformed credit memo reached through an inner join on its parent invoice.
 * The tax and amount fields are set to zero instead of being taken from the source.
 */
using PriviNia.Core;
using PriviNia.Core.ConfigModels.Synchronizer;
using PriviNia.Core.ConformedDbModels;
using PriviNia.Partners.Sage100Contractor.Models;
using ArInvoiceLine = PriviNia.Partners.Sage100Contractor.Models.ArInvoiceLine;
using SqlGenerator.FieldRelationships.Joins;

namespace PriviNia.Partners.Sage100Contractor.SqlGenerators.Conformed
{
    public class ArInvoiceLineToConformedCreditMemoLine : Sage100ContractorConformedRelationship<ArInvoiceLine, CreditMemoLineItem>
    {
        public ArInvoiceLineToConformedCreditMemoLine(int serviceId, int organizationId, SyncOptions syncOptions, AccountDbContext conformedContext) : base(serviceId, organizationId, syncOptions, conformedContext)
        {
        }

        public override void DefineObjectRelationship()
        {
            // The base definitions run before these, so the mappings below are added on top of
            // whatever the base relationship sets up.
            base.DefineObjectRelationship();
            this.SourceField(sdbInvoiceLine => sdbInvoiceLine.Desc).IsEqualTo(confInvoiceLine => confInvoiceLine.Description).IsUsedInChangeCompare();
            this.SourceField(sdbInvoiceLine => sdbInvoiceLine.Quantity).IsEqualTo(confCreditMemoLine => confCreditMemoLine.Quantity).IsUsedInChangeCompare();
            this.SourceField(sdbInvoiceLine => sdbInvoiceLine.Unit).IsEqualTo(confCreditMemoLine => confCreditMemoLine.UnitOfMeasure).IsUsedInChangeCompare();
            this.SourceField(sdbInvoiceLine => sdbInvoiceLine.UnitPrice).IsEqualTo(confCreditMemoLine => confCreditMemoLine.UnitPrice).IsUsedInChangeCompare();
            this.SourceField(sdbInvoiceLine => sdbInvoiceLine.LineID).IsEqualTo(confCreditMemoLine => confCreditMemoLine.Number).IsUsedInChangeCompare();

            // Only the exact value "N" makes a line non-taxable. "Y", a lowercase "n", an empty
            // string or null all give true.
            this.DestinationField(confCreditMemoLine => confCreditMemoLine.Taxable)
                .Case()
                .When(this.SourceTable, cm => cm.IsTaxable == "N").Then(false)
                .Else(true);

            // The join keeps only parent invoices of this organization with InvoiceType "2". Lines
            // of any other invoice type find no match and are dropped by the inner join.
            var arInvoiceJoin = this
                .InnerJoin<Models.ArInvoice>()
                .On(
                    this.SourceTable,
                    (arInvoice, arInvoiceLines) =>
                        arInvoice.ServiceDbId == arInvoiceLines.ArInvoice_Id && arInvoice.OrganizationId == this.OrganizationId && arInvoice.InvoiceType == "2"
                );

            var confArInvoiceLinkTable = ConformedTableFor<CreditMemo>(arInvoiceJoin, JoinType.Inner);
            // Both link fields receive the same conformed credit memo Id and are marked as part of
            // the business key. A source line therefore matches an existing destination row only
            // when this Id agrees together with the other business-key fields.
            this.SourceField(confArInvoiceLinkTable, sageArInvoice => sageArInvoice.Id).IsEqualTo(sageArInvoiceLine => sageArInvoiceLine.ArInvoice_Id).IsUsedInChangeCompare().IsPartOfBusinessKey();
            this.SourceField(confArInvoiceLinkTable, sageArInvoice => sageArInvoice.Id).IsEqualTo(sageArInvoiceLine => sageArInvoiceLine.CreditMemo_Id).IsUsedInChangeCompare().IsPartOfBusinessKey();
            
            // Rules to convert from Invoice to CreditMemo
            this.DestinationField(d => d.LineTax).TransformsDirectlyTo(0);
            this.DestinationField(d => d.Amount).TransformsDirectlyTo(0);
            this.DestinationField(d => d.LineAmount).TransformsDirectlyTo(0);

            // Lines without a LineID are excluded, so Number, which is copied from LineID, is
            // never null here.
            this.SourceWhere(a => a.LineID != null);
        }
    }
}
