/*
 * Maps conformed credit memos onto receivable invoice rows. It keeps the base relationship's
 * mappings and adds memo, description, total, date and number, each taking part in change
 * comparison. Every row is marked with a fixed invoice type.
 */
using PriviNia.Core.ConfigModels.Synchronizer;
using PriviNia.Core.ConformedDbModels;
using PriviNia.Partners.Sage100Contractor.Models;

namespace PriviNia.Partners.Sage100Contractor.SqlGenerators.Service
{
    public class ConformedCreditMemoToArInvoice : Sage100ContractorServiceRelationship<CreditMemo, Models.ArInvoice>
    {
        public ConformedCreditMemoToArInvoice(int serviceId, int organizationId, SyncOptions syncOptions) : base(serviceId, organizationId, syncOptions)
        {
        }

        public override void DefineObjectRelationship()
        {
            // Base mappings are declared before the credit-memo fields are added to them.
            base.DefineObjectRelationship();
            SourceField((creditMemo) => creditMemo.Note).IsEqualTo((sdbInvoice) => sdbInvoice.Memo).IsUsedInChangeCompare();
            SourceField((creditMemo) => creditMemo.Description).IsEqualTo((sdbInvoice) => sdbInvoice.Desc).IsUsedInChangeCompare();
            SourceField((creditMemo) => creditMemo.TotalAmount).IsEqualTo((sdbInvoice) => sdbInvoice.InvoiceTotal).IsUsedInChangeCompare();
            SourceField((creditMemo) => creditMemo.CreditMemoDate).IsEqualTo((sdbInvoice) => sdbInvoice.InvoiceDate).IsUsedInChangeCompare();
            SourceField((creditMemo) => creditMemo.Number).IsEqualTo((sdbInvoice) => sdbInvoice.InvoiceNumber).IsUsedInChangeCompare();
            
            // InvoiceType is written as the constant string "2" on every credit memo row and is
            // not compared for changes.
            DestinationField(d => d.InvoiceType, false).TransformsDirectlyTo("2");
        }
    }
}
