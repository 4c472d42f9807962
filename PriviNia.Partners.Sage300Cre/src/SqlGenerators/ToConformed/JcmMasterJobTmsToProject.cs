/*
 * Declares how Sage 300 CRE job rows become conformed Project rows. Each SourceField call pairs a
 * job column with a Project column. Every pairing here is flagged for change comparison, including
 * Id to Number, and none is marked as part of the business key. Customer is resolved through a
 * left join to the customer master and then to the conformed Customer table. Active is computed by
 * a CASE on the job status.
 */
using PriviNia.Core;
using PriviNia.Core.ConfigModels.Synchronizer;
using PriviNia.Core.ConformedDbModels;
using PriviNia.Partners.Sage300Cre.Models.Timberline;
using SqlGenerator.FieldRelationships.Joins;
using SqlGenerator.FieldRelationships;

namespace PriviNia.Partners.Sage300Cre.SqlGenerators.ToConformed
{
    public class JcmMasterJobTmsToProject : Sage300CreConformedRelationship<JcmMasterJobTm, Project>
    {
        public JcmMasterJobTmsToProject(int serviceId, int organizationId,SyncOptions syncOptions, AccountDbContext conformedContext) : base(serviceId, organizationId, syncOptions,  conformedContext)
        {
        }

        public override void DefineObjectRelationship()
        {
            SourceField(s => s.Id).IsEqualTo(d => d.Number).IsUsedInChangeCompare();
            SourceField(s => s.Description).IsEqualTo(d => d.Description).IsUsedInChangeCompare();
            SourceField(s => s.Type).IsEqualTo(d => d.ProjectType).IsUsedInChangeCompare();
            SourceField(s => s.Estimated_Start_Date).IsEqualTo(d => d.ProjectedStartDate).IsUsedInChangeCompare();
            SourceField(s => s.Actual_Start_Date).IsEqualTo(d => d.StartDate).IsUsedInChangeCompare();
            SourceField(s => s.Estimated_Comp_Date).IsEqualTo(d => d.ProjectedEndDate).IsUsedInChangeCompare();
            SourceField(s => s.Actual_Complete_Date).IsEqualTo(d => d.EndDate).IsUsedInChangeCompare();
            SourceField(s => s.Original_Contract_Amount).IsEqualTo(d => d.ContractAmount).IsUsedInChangeCompare();

            // Left join, so a job whose AR_Customer matches no customer row in this organization
            // still yields a project; the OrganizationId condition keeps customers of other
            // organizations from matching.
            var customerJoin = LeftJoin<ArmMasterCustomerTm>().On(SourceTable, (customer, job) =>
                    customer.OrganizationId == OrganizationId &&
                    customer.Customer == job.AR_Customer);
            var conformedCustomerTable = ConformedTableFor<Customer>(customerJoin);

            SourceField(conformedCustomerTable, s => s.Id).IsEqualTo(d => d.Customer_Id).IsUsedInChangeCompare();

            SourceField(s => s.Address_1).IsEqualTo(d => d.ShippingAddress).IsUsedInChangeCompare();
            SourceField(s => s.Bill_to_Address_1).IsEqualTo(d => d.BillingAddress).IsUsedInChangeCompare();

            // A Status of "Closed" gives Active false; any other status value falls through to
            // Else and gives true.
            DestinationField(d => d.Active, false).Case()
                    .When(SourceTable, s => s.Status == "Closed").Then(false)
                    .Else(true)
                    .IsUsedInChangeCompare();
        }
    }
}
