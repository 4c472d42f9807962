/*
 * Maps Sage 100 Contractor job rows onto conformed Project rows by declaring which source column
 * feeds each project field. Every mapped field takes part in change comparison, and the job
 * reference alone is the business key. Customer and tax rate are not copied as values. They are
 * resolved through joins to the client and tax district tables, and then to the conformed Customer
 * and TaxRate rows, whose Ids become the project's foreign keys.
 */
using PriviNia.Core.ConformedDbModels;
using PriviNia.Partners.Sage100Contractor.Models;
using System;

namespace PriviNia.Partners.Sage100Contractor.SqlGenerators.Conformed
{
	public class JobToConformedProject : Sage100ContractorConformedRelationship<Job, Project>
    {
        public JobToConformedProject(int serviceId, int organizationId, PriviNia.Core.ConfigModels.Synchronizer.SyncOptions syncOptions, PriviNia.Core.AccountDbContext conformedContext) : base(serviceId, organizationId, syncOptions, conformedContext)
        {
        }

        public override void DefineObjectRelationship()
        {
            // The shared base definition runs first, so the mappings below are added on top of it.
            base.DefineObjectRelationship();

            // ObjectRef becomes the project Number and is the only business key, so it is what
            // ties an existing project to its job.
            SourceField(a => a.ObjectRef)
                .IsEqualTo(b => b.Number)
                .IsUsedInChangeCompare()
                .IsPartOfBusinessKey();
            SourceField(a => a.Name).IsEqualTo(b => b.Name).IsUsedInChangeCompare();

            //Left Join to ensure its ok if any part is null
            var clientJoin = LeftJoin<Client>().On<Job>(SourceTable, (client, jobSdb) => jobSdb.ClientRef_ServiceId == client.ServiceDbId && client.OrganizationId == OrganizationId);
            // ConformedTableFor follows the joined client on to its conformed Customer, whose Id
            // is then written into Customer_Id.
            var conformedCustomers = ConformedTableFor<Customer>(clientJoin);
            SourceField(conformedCustomers, customer => customer.Id)
                .IsEqualTo(project => project.Customer_Id).IsUsedInChangeCompare();

            //Shipping address
            SourceField(a => a.Addr1).IsEqualTo(b => b.ShippingAddress.Address1).IsUsedInChangeCompare();
            SourceField(a => a.Addr2).IsEqualTo(b => b.ShippingAddress.Address2).IsUsedInChangeCompare();
            SourceField(a => a.City).IsEqualTo(b => b.ShippingAddress.City).IsUsedInChangeCompare();
            // State is upper-cased before mapping, so "ca" and "CA" are stored and compared alike.
            SourceField(a => a.State.ToUpper()).IsEqualTo(b => b.ShippingAddress.State).IsUsedInChangeCompare();
            SourceField(a => a.PostalCode).IsEqualTo(b => b.ShippingAddress.Zip).IsUsedInChangeCompare();

            //Left join to ensure that partial nulls do not result in no rows being available
            var taxDistrictJoin = LeftJoin<TaxDistrict>().On<Job>(SourceTable, (taxDistrict, job) => taxDistrict.ServiceDbId == job.SalesTaxDistrictRef_ServiceId && taxDistrict.OrganizationId == OrganizationId);
            // This follows the customer pattern: the district row for this organization leads to
            // its conformed TaxRate, whose Id fills TaxRate_Id.
            var conformedTaxRates = ConformedTableFor<TaxRate>(taxDistrictJoin);
            SourceField(conformedTaxRates, taxRate => taxRate.Id)
                .IsEqualTo(proj => proj.TaxRate_Id).IsUsedInChangeCompare();
            //Terms
            SourceField(a => a.DiscountTerms).IsEqualTo(b => b.DiscountTerms).IsUsedInChangeCompare();
            SourceField(a => a.DueTerms).IsEqualTo(b => b.DueTerms).IsUsedInChangeCompare();

            SourceField(a => a.DiscountRate).IsEqualTo(b => b.DiscountRate).IsUsedInChangeCompare();

            SourceField(a => a.StartDate).IsEqualTo(b => b.StartDate).IsUsedInChangeCompare();
            SourceField(a => a.EndDate).IsEqualTo(b => b.EndDate).IsUsedInChangeCompare();

            SourceField(a => a.EstSalesPriceAmount).IsEqualTo(b => b.EstimatedValue).IsUsedInChangeCompare();
            SourceField(a => a.ContractAmount).IsEqualTo(b => b.ContractAmount).IsUsedInChangeCompare();
            SourceField(a => a.SquareFeet).IsEqualTo(b => b.SquareFootage).IsUsedInChangeCompare();
        }
    }
}
