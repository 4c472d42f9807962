/*
 * Maps Viewpoint jobs to conformed locations of type "Job". The location number uses the same
 * company-qualified rule as the cost center mapping. The bar code, the shipping phone and fax, the
 * description and the active flag are copied from the job. CostCenterId comes from the conformed
 * cost center produced for the same job row, and Address_Id from a left join to conformed
 * addresses. IsStockpoint is set to false only when a location is inserted.
 */
using System;
using PriviNia.Core;
using SqlGenerator;
using PriviNia.Core.ConformedDbModels;
using PriviNia.Partners.Viewpoint.ConfigModels;
using Address = PriviNia.Core.ConformedDbModels.Address;
using PriviNia.Partners.Viewpoint.Models;

// ReSharper disable CheckNamespace
namespace PriviNia.Partners.Viewpoint.SqlGenerators
{
    public class JobToLocation : ViewpointTableRelationshipDefinitionBase<Job, Location>
    {
        private readonly string _numberSeparator;
        private readonly ICompanyConfig _companyConfiguration;
        public JobToLocation(ICompanyConfig companyConfiguration, string numberSeparator, int serviceId, int organizationId, bool isSystemOfRecord, AccountDbContext conformedContext = null)
            : base(serviceId, organizationId, isSystemOfRecord, conformedContext)
        {
            _companyConfiguration = companyConfiguration;
            // An empty or null separator falls back to "-".
            _numberSeparator = string.IsNullOrEmpty(numberSeparator) ? "-" : numberSeparator;
        }

        /// <summary>
        /// IsStockpoint is defined only for inserts, so this mapping sets it to false on new
        /// locations and does not rewrite it on existing ones. The base call then adds the
        /// inherited insert-only mappings.
        /// </summary>
        public override void DefineObjectRelationshipForInsertsOnly()
        {
            DestinationField(t => t.IsStockpoint, false).TransformsDirectlyTo(false);
            base.DefineObjectRelationshipForInsertsOnly();
        }

        public override void DefineObjectRelationship()
        {
            // For example, with default company 1 and separator "-", JobCode "A7 " in company 3
            // becomes "A7-C3", and in company 1 it becomes "A7".
            DestinationField(t => t.Number, false).Case().
                    When(SourceTable, c => c.Company == _companyConfiguration.DefaultCompany).Then(SourceTable, c => c.JobCode.Trim()).
                    Else(SourceTable, c => c.JobCode.Trim() + _numberSeparator + "C" + c.Company).IsPartOfBusinessKey(caseSensitivitySetting: CaseSensitivitySetting.Normal);
            SourceWhere(s => s.JobCode != null);
            // BarCode is the trimmed JobCode without the company suffix. Jobs with the same code
            // in different companies therefore get the same bar code.
            SourceField(s => s.JobCode).TrimsTo(t => t.BarCode);
            SourceField(s => s.ShippingAddress.Phone).IsEqualTo(t => t.Phone).IsUsedInChangeCompare();
            SourceField(s => s.ShippingAddress.Fax).IsEqualTo(t => t.Fax).IsUsedInChangeCompare();
            SourceField(s => s.Description).IsEqualTo(t => t.Description).IsUsedInChangeCompare();
            // Only JobStatus 1 gives IsActive = 1; any other value gives 0.
            DestinationField(t => t.IsActive, false).Case().When(SourceTable, s => s.JobStatus == 1).Then(1).Else(0).IsUsedInChangeCompare();
            DestinationField(t => t.LocationType, false).TransformsDirectlyTo("Job");
            // Looks up the conformed CostCenter mapped from the same Job row, so CostCenterId
            // points at that job's cost center.
            var localCostCenter = ConformedType<CostCenter>().For(SourceTable);
            SourceField(localCostCenter, tc => tc.Id).IsEqualTo(t => t.CostCenterId).IsUsedInChangeCompare();
            // Matching is on trimmed values, with null and empty treated as equal per field,
            // because the address mappers store blanks as null. Job addresses do not map Country,
            // so an address without one matches any country; the organization must match as well.
            var shippingAddressJoin = LeftJoin<Address>().On<Job>(SourceTable, (a, s) =>
                                        (a.Address1.Trim() == s.ShippingAddress.Address1.Trim() || (string.IsNullOrEmpty(a.Address1) && string.IsNullOrEmpty(s.ShippingAddress.Address1))) &&
                                        (a.Address2.Trim() == s.ShippingAddress.Address2.Trim() || (string.IsNullOrEmpty(a.Address2) && string.IsNullOrEmpty(s.ShippingAddress.Address2))) &&
                                        (a.City.Trim() == s.ShippingAddress.City.Trim() || (string.IsNullOrEmpty(a.City) && string.IsNullOrEmpty(s.ShippingAddress.City))) &&
                                        (a.State.Trim() == s.ShippingAddress.State.Trim() || (string.IsNullOrEmpty(a.State) && string.IsNullOrEmpty(s.ShippingAddress.State))) &&
                                        (a.Zip.Trim() == s.ShippingAddress.ZipCode.Trim() || (string.IsNullOrEmpty(a.Zip) && string.IsNullOrEmpty(s.ShippingAddress.ZipCode))) &&
                                        (a.Country.Trim() == s.ShippingAddress.Country.Trim() || string.IsNullOrEmpty(a.Country)) &&
                                        a.Organization_Id == s.OrganizationId);
            // When no conformed address matches the join, Address_Id is null and the location is
            // still mapped.
            SourceField(shippingAddressJoin, s => s.Id).IsEqualTo(t => t.Address_Id).IsUsedInChangeCompare();
        }
    }
}
