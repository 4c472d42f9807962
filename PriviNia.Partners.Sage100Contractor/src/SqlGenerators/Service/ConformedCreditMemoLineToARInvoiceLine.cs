/*
 * Maps conformed credit memo lines onto the same invoice line rows used for receivable invoices.
 * Most fields copy directly and take part in change comparison. The cost code number and the
 * parent invoice reference come from organization-filtered left joins. No field is marked as part
 * of the business key.
 */
using PriviNia.Core.ConfigModels.Synchronizer;
using PriviNia.Core.ConformedDbModels;
using PriviNia.Partners.Sage100Contractor.Models;
using System.Linq.Expressions;
using ArInvoice = PriviNia.Partners.Sage100Contractor.Models.ArInvoice;
using ArInvoiceLine = PriviNia.Partners.Sage100Contractor.Models.ArInvoiceLine;

namespace PriviNia.Partners.Sage100Contractor.SqlGenerators.Service
{
    public class ConformedCreditMemoLineToARInvoiceLine : Sage100ContractorServiceRelationship<CreditMemoLineItem, ArInvoiceLine>
    {
        public ConformedCreditMemoLineToARInvoiceLine(int serviceId, int organizationId, SyncOptions syncOptions) : base(serviceId, organizationId, syncOptions)
        {
        }

        public override void DefineObjectRelationship()
        {
            DestinationField(dest => dest.Download, false).TransformsDirectlyTo(true);

            SourceField((confCreditMemoLine) => confCreditMemoLine.Description).IsEqualTo((sdbInvoiceLine) => sdbInvoiceLine.Desc).IsUsedInChangeCompare();
            SourceField((confCreditMemoLine) => confCreditMemoLine.Quantity).IsEqualTo((sdbInvoiceLine) => sdbInvoiceLine.Quantity).IsUsedInChangeCompare();
            SourceField((confCreditMemoLine) => confCreditMemoLine.UnitPrice).IsEqualTo((sdbInvoiceLine) => sdbInvoiceLine.UnitPrice).IsUsedInChangeCompare();
            SourceField((confCreditMemoLine) => confCreditMemoLine.UnitOfMeasure).IsEqualTo((sdbInvoiceLine) => sdbInvoiceLine.Unit).IsUsedInChangeCompare();
            // Only a Taxable value of true gives "Y"; null and false both give "N".
            SourceField((confCreditMemoLine) => confCreditMemoLine.Taxable!= null && confCreditMemoLine.Taxable==true ? "Y" : "N").IsEqualTo((sdbInvoiceLine) => sdbInvoiceLine.IsTaxable).IsUsedInChangeCompare();
            // Unlike receivable invoice lines, the account reference takes AccountId directly
            // instead of looking up a chart-of-accounts number.
            SourceField((confCreditMemoLine) => confCreditMemoLine.AccountId).IsEqualTo((sdbInvoiceLine) => sdbInvoiceLine.AccountRef).IsUsedInChangeCompare();
            
            var costCodes = LeftJoin<Core.ConformedDbModels.CostCode>().On(SourceTable, (cc, src) => (cc.Id == src.CostCode_Id && cc.Organization_Id == OrganizationId));
            SourceField(costCodes, cc => cc.Number).IsEqualTo((src) => src.CostCodeRef).IsUsedInChangeCompare();

            // The parent reference is the joined invoice's OriginalClientObjectId; a line whose
            // invoice is missing or in another organization still maps, with no parent reference.
            var creditMemo = LeftJoin<Core.ConformedDbModels.ArInvoice>().On(SourceTable, (cai, src) => (cai.Id == src.ArInvoice_Id && cai.Organization_Id == OrganizationId));
            SourceField(creditMemo, cai => cai.OriginalClientObjectId).IsEqualTo((src) => src.ParentArInvoiceRef).IsUsedInChangeCompare();
            
        }
    }
}
