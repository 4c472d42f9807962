/*
 * Writes one GLTrans journal entry for each conformed ApInvoice flagged as a prepaid expense. The
 * invoice's department number becomes the cost center, and its description and prepaid account
 * fill the journal fields and GL account. Its prepaid date becomes the transaction date, while
 * record number, record count and batch flag are fixed integers.
 */
using PriviNia.Core;
using PriviNia.Core.ConfigModels.Synchronizer;
using PriviNia.Core.ConformedDbModels;
using PriviNia.Partners.SeltaZa.Models;
using ApInvoice = PriviNia.Core.ConformedDbModels.ApInvoice;

namespace PriviNia.Partners.SeltaZa.SqlGenerators.Service
{
    public class ConformedApInvoiceToSpectrumGLTrans : SeltaZaServiceRelationshipBase<ApInvoice, GLTrans>
    {
        public ConformedApInvoiceToSpectrumGLTrans(int serviceId, int organizationId, SyncOptions options, AccountDbContext confContext = null)
            : base(serviceId, organizationId, options, confContext)
        {
        }

        public override void DefineObjectRelationship()
        {
            base.DefineObjectRelationship();

            // Conformed tables
            var departmentJoin = LeftJoin<Department>().On<ApInvoice>(SourceTable, (conformedDepartment, conformedApInvoice) => conformedDepartment.Id == conformedApInvoice.Department_Id && conformedApInvoice.Organization_Id == conformedDepartment.Organization_Id);

            // Mappings 
            SourceField(departmentJoin, conformedDepartment => conformedDepartment.Number).IsEqualTo(spectrumApInvoice => spectrumApInvoice.Cost_Center);
            // GL_Account is mapped once, from the invoice's prepaid ledger account below.
            DestinationField(g => g.Journal_Desc).From<ApInvoice>(SourceTable, ap => ap.Description).IsUsedInChangeCompare();
            // The same PrePaidAccount value feeds both Journal_Remarks and GL_Account.
            DestinationField(g => g.Journal_Remarks).From<ApInvoice>(SourceTable, ap => ap.PrePaidAccount);
            DestinationField(g => g.GL_Account).From<ApInvoice>(SourceTable, ap => ap.PrePaidAccount);
            DestinationField(g => g.Transaction_Date).From<ApInvoice>(SourceTable, ap => ap.PrePaidDate);
            // These constants are integers, unlike the string constants used in the other
            // mappings.
            DestinationField(g => g.Current_Record_Number).TransformsDirectlyTo(1);
            DestinationField(g => g.Total_Record_Count).TransformsDirectlyTo(1);
            DestinationField(g => g.IsBatchFlag).TransformsDirectlyTo(0);
            DestinationField(g => g.Current_Record_Number).TransformsDirectlyTo(1);

            // Filters the source invoices: an invoice whose IsPrePaidExpense is not true yields no
            // GLTrans row.
            SourceWhere(ap => ap.IsPrePaidExpense == true);
        }
    }
}
