/*
 * Maps conformed Project rows onto Sage 100 Contractor Job records by declaring field
 * relationships on top of the shared Sage relationship base. DefineObjectRelationship holds the
 * mappings used on every sync, and it calls the base first so the Download flag is also set. The
 * inserts-only and updates-only overrides each add mappings for a single direction. In both of
 * those overrides, the tax district is reached through a left join on TaxRate that is limited to
 * the current organization.
 */
using System;
using System.Linq.Expressions;
using PriviNia.Core.ConfigModels.Synchronizer;
using PriviNia.Core.ConformedDbModels;
using PriviNia.Core.ServiceDatabase;
using PriviNia.Partners.Sage100Contractor.Models;

namespace PriviNia.Partners.Sage100Contractor.SqlGenerators.Service
{
    public class ConformedProjectToJob :
        Sage100ContractorServiceRelationship<Project, Job>
    {
        public ConformedProjectToJob(int serviceId, int organizationId, SyncOptions syncOptions) : base(serviceId,
            organizationId, syncOptions)
        {
        }

        /// <summary>
        /// Applies to new jobs only. ShortName comes from the project name and two columns get
        /// fixed literals; none of these mappings appear in the updates-only or shared definitions.
        /// </summary>
        public override void DefineObjectRelationshipForInsertsOnly()
        {
            SourceField(a => a.Name)
                .IsEqualTo(x => x.ShortName);

            // ActualSalesPriceAmount starts as the literal "0" rather than a value taken from the
            // project.
            DestinationField(d => d.ActualSalesPriceAmount)
                .TransformsDirectlyTo("0");

            // TaxRate is matched on the project's TaxRate_Id and limited to OrganizationId, the
            // value given to the constructor, so a rate with the same Id in another organization
            // cannot match.
            var joinedTaxRate = LeftJoin<TaxRate>()
                .On(SourceTable, (taxRate, job) => taxRate.Id == job.TaxRate_Id
                                                   && taxRate.Organization_Id == OrganizationId);

            // Resolves the service-database TaxDistrict row for the joined tax rate; its
            // DistrictNum and ServiceDbId fill the job's pair of district reference columns.
            var sdbTaxDistrict = SdbTableFor<TaxDistrict>(joinedTaxRate);

            SourceField(sdbTaxDistrict, taxDistrict => taxDistrict.DistrictNum)
                .IsEqualTo(job => job.SalesTaxDistrictRef)
                .IsUsedInChangeCompare();
            SourceField(sdbTaxDistrict, taxDistrict => taxDistrict.ServiceDbId)
                .IsEqualTo(job => job.SalesTaxDistrictRef_ServiceId)
                .IsUsedInChangeCompare();

            // JobStatus is a fixed literal that is set only when the job is created.
            DestinationField(job => job.JobStatus)
                .TransformsDirectlyTo("4");
        }

        /// <summary>
        /// Update-only version of the district mappings, with its own TaxRate join and TaxDistrict
        /// lookup. These expressions take both the joined TaxDistrict and DestinationTable, so the
        /// current job row is in scope when the value is computed.
        /// </summary>
        public override void DefineObjectRelationshipForUpdatesOnly()
        {

            var joinedTaxRate = LeftJoin<TaxRate>()
                .On(SourceTable, (taxRate, job) => taxRate.Id == job.TaxRate_Id
                                                   && taxRate.Organization_Id == OrganizationId);

            var sdbTaxDistrict = SdbTableFor<TaxDistrict>(joinedTaxRate);

            SourceField(
                    sdbTaxDistrict,
                    DestinationTable,
                    (taxDistrict, job) => taxDistrict.DistrictNum.ToString() ?? job.SalesTaxDistrictRef
                )
                .IsEqualTo(job => job.SalesTaxDistrictRef)
                .IsUsedInChangeCompare();
            // ServiceDbId is turned into text inside the expression before it is paired with
            // SalesTaxDistrictRef_ServiceId.
            SourceField(
                    sdbTaxDistrict,
                    DestinationTable,
                    (taxDistrict, job) => taxDistrict.ServiceDbId.ToString() ??
                               job.SalesTaxDistrictRef_ServiceId.ToString()
                )
                .IsEqualTo(job => job.SalesTaxDistrictRef_ServiceId)
                .IsUsedInChangeCompare();


        }

        /// <summary>
        /// Shared mappings. Calling the base first adds its Download = true rule before the project
        /// fields are declared.
        /// </summary>
        public override void DefineObjectRelationship()
        {
            base.DefineObjectRelationship();

            SourceField(a => a.Name)
                .IsEqualTo(x => x.Name)
                .IsUsedInChangeCompare();

            // Customer is matched on the project's Customer_Id and on the project's own
            // Organization_Id, not the constructor value, so the customer and the project must
            // belong to the same organization.
            var joinDev = LeftJoin<Customer>()
                .On(SourceTable, (customer, projectConformed)
                    => projectConformed.Customer_Id == customer.Id
                       && projectConformed.Organization_Id == customer.Organization_Id);

            var sdbClient = SdbTableFor<Client>(joinDev);

            // The client's ObjectRef becomes ClientRef and is the only field in this class marked
            // as part of the business key.
            SourceField(sdbClient, client => client.ObjectRef)
                .IsEqualTo(job => job.ClientRef)
                .IsUsedInChangeCompare()
                .IsPartOfBusinessKey();

            SourceField(sdbClient, a => a.ServiceDbId)
                .IsEqualTo(b => b.ClientRef_ServiceId)
                .IsUsedInChangeCompare();



            SourceField(a => a.ShippingAddress.Address1)
                .IsEqualTo(b => b.Addr1)
                .IsUsedInChangeCompare();

            SourceField(a => a.ShippingAddress.Address2)
                .IsEqualTo(b => b.Addr2)
                .IsUsedInChangeCompare();

            SourceField(a => a.ShippingAddress.City)
                .IsEqualTo(b => b.City)
                .IsUsedInChangeCompare();

            // State is upper-cased first, so a project value of "tx" is written and compared as
            // "TX".
            SourceField(a => a.ShippingAddress.State.ToUpper())
                .IsEqualTo(b => b.State)
                .IsUsedInChangeCompare();

            SourceField(a => a.ShippingAddress.Zip)
                .IsEqualTo(b => b.PostalCode)
                .IsUsedInChangeCompare();

            SourceField(a => a.DiscountTerms)
                .IsEqualTo(b => b.DiscountTerms)
                .IsUsedInChangeCompare();

            SourceField(a => a.DueTerms)
                .IsEqualTo(b => b.DueTerms)
                .IsUsedInChangeCompare();

            SourceField(a => a.DiscountRate)
                .IsEqualTo(b => b.DiscountRate)
                .IsUsedInChangeCompare();

            SourceField(a => a.StartDate)
                .IsEqualTo(b => b.StartDate)
                .IsUsedInChangeCompare();

            SourceField(a => a.EndDate)
                .IsEqualTo(b => b.EndDate)
                .IsUsedInChangeCompare();

            // Numeric project amounts are converted to text with ToString before being paired with
            // the job's amount columns; ContractAmount below does the same.
            SourceField(a => a.EstimatedValue.ToString())
                .IsEqualTo(b => b.EstSalesPriceAmount)
                .IsUsedInChangeCompare();

             SourceField(a => a.SquareFootage)
                .IsEqualTo(b => b.SquareFeet)
                .IsUsedInChangeCompare();

             SourceField(a => a.ContractAmount.ToString())
                .IsEqualTo(b => b.ContractAmount)
                .IsUsedInChangeCompare();
        }
    }
}
