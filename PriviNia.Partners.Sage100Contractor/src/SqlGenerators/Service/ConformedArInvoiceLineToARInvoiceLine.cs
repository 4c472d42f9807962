/*
 * Maps conformed accounts-receivable invoice lines onto the accounting system's invoice line rows.
 * Each line is tied to its parent invoice through that invoice's reference number and service-side
 * id, which together form the business key. Quantity and unit price are chosen by CASE expressions
 * so that lines with no ordered quantity still carry their price. Cost code and account numbers
 * are resolved through organization-filtered joins.
 */
using System.Linq.Expressions;
using PriviNia.Core.ConfigModels.Synchronizer;
using PriviNia.Core.ConformedDbModels;
using PriviNia.Partners.Sage100Contractor.Models;
using SqlGenerator.Transforms.CaseStatements;
using ArInvoiceLine = PriviNia.Partners.Sage100Contractor.Models.ArInvoiceLine;
using ArInvoice = PriviNia.Partners.Sage100Contractor.Models.ArInvoice;

namespace PriviNia.Partners.Sage100Contractor.SqlGenerators.Service
{
    public class ConformedArInvoiceLineToARInvoiceLine : Sage100ContractorServiceRelationship<Core.ConformedDbModels.ArInvoiceLine,PriviNia.Partners.Sage100Contractor.Models.ArInvoiceLine>
    {
        public ConformedArInvoiceLineToARInvoiceLine(int serviceId, int organizationId, SyncOptions syncOptions) : base(serviceId, organizationId, syncOptions)
        {
        }

        public override void DefineObjectRelationship()
        {
            // A left join keeps lines whose parent invoice is not found, but both key fields below
            // then have no value from the invoice.
            var invoices = LeftJoin<Core.ConformedDbModels.ArInvoice>().On(SourceTable, (arInvoice, arInvoiceLine) => (arInvoice.Id == arInvoiceLine.Invoice_Id && arInvoice.Organization_Id == OrganizationId));
            var sdbInvoices = SdbTableFor<Models.ArInvoice>(invoices);
            SourceField(sdbInvoices, item => item.ReferenceNum).IsEqualTo(sdbInvoiceLine => sdbInvoiceLine.ParentArInvoiceRef).IsPartOfBusinessKey();
            SourceField(sdbInvoices, item => item.ServiceDbId).IsEqualTo(sdbInvoiceLine => sdbInvoiceLine.ArInvoice_Id).IsPartOfBusinessKey();

            DestinationField(dest => dest.Download, false).TransformsDirectlyTo(true);
            SourceField((confInvoiceLine) => confInvoiceLine.Description).IsEqualTo((sdbInvoiceLine) => sdbInvoiceLine.Desc).IsUsedInChangeCompare();
            // A zero ordered quantity becomes 1 so the line still prices correctly;
            // QuantityOrdered 4 stays 4, and QuantityOrdered 0 becomes 1.
            DestinationField(sdbInvoiceLine => sdbInvoiceLine.Quantity, false).Case()
                    .When(SourceTable, s => (s.QuantityOrdered == 0)).Then(1)
                    .Else(SourceTable, s=>s.QuantityOrdered);
            // Paired with the quantity rule: when QuantityOrdered is 0 the whole ExtendedPrice
            // becomes the unit price, so an ExtendedPrice of 250 gives 1 × 250. Neither CASE
            // mapping takes part in change comparison.
            DestinationField(sdbInvoiceLine => sdbInvoiceLine.UnitPrice, false).Case()
                    .When(SourceTable, s => (s.QuantityOrdered == 0)).Then(SourceTable, s => s.ExtendedPrice)
                    .Else(SourceTable, s=>s.UnitPrice);
            SourceField((confInvoiceLine) => confInvoiceLine.UnitOfMeasure).IsEqualTo((sdbInvoiceLine) => sdbInvoiceLine.Unit).IsUsedInChangeCompare();
            SourceField((confInvoiceLine) => confInvoiceLine.PretaxAmount).IsEqualTo((sdbInvoiceLine) => sdbInvoiceLine.ExtendedPrice).IsUsedInChangeCompare();
            // Taxable is nullable; only true gives "Y", while false and null both give "N".
            SourceField((confInvoiceLine) => confInvoiceLine.Taxable == true ? "Y" : "N").IsEqualTo((sdbInvoiceLine) => sdbInvoiceLine.IsTaxable).IsUsedInChangeCompare();
            
            var costCodes = LeftJoin<Core.ConformedDbModels.CostCode>().On(SourceTable, (cc, src) => (cc.Id == src.CostCode_Id && cc.Organization_Id == OrganizationId));
            SourceField(costCodes, cc => cc.Number).IsEqualTo((src) => src.CostCodeRef).IsUsedInChangeCompare();

            SourceField((confInvoiceLine) => confInvoiceLine.LineNumber.ToString()).IsEqualTo((sdbInvoiceLine) => sdbInvoiceLine.LineID).IsUsedInChangeCompare();
            
            // The account is sent as the chart-of-accounts number found through the join, not as
            // the conformed id.
            var chartOfAccounts = LeftJoin<Core.ConformedDbModels.ChartOfAccount>().On(SourceTable, (ca, src) => (ca.Id == src.ChartOfAccount_Id && ca.Organization_Id == OrganizationId));
            SourceField(chartOfAccounts, ca => ca.Number).IsEqualTo((src) => src.AccountRef).IsUsedInChangeCompare();
        }
    }
}
