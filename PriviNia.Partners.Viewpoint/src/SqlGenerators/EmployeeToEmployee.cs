/*
 * Declares how a Viewpoint employee maps onto a conformed employee. A number built from employee
 * code and company serves as the business key, and names, contact, status and dates are copied and
 * compared for changes. The employee's address is resolved to the id of an existing conformed
 * address by a left join on trimmed parts, so the join can only find addresses that are already
 * stored. One further mapping applies to inserts only.
 */
using PriviNia.Core;
using PriviNia.Core.ConformedDbModels;
using PriviNia.Partners.Viewpoint.ConfigModels;
using PriviNia.Partners.Viewpoint.Models;
using SqlGenerator;
using Address = PriviNia.Core.ConformedDbModels.Address;

namespace PriviNia.Partners.Viewpoint.SqlGenerators
{
    public class EmployeeToEmployee : ViewpointTableRelationshipDefinitionBase<Models.Employee, PriviNia.Core.ConformedDbModels.Employee>
    {
        /// <summary>
        /// Supplies DefaultCompany, the company whose employees keep their bare code as the number.
        /// </summary>
        private readonly ICompanyConfig _companyConfiguration;
        private readonly string _numberSeparator;

        public EmployeeToEmployee(ICompanyConfig companyConfiguration, string numberSeparator, int serviceId, int organizationId, bool isSystemOfRecord, AccountDbContext conformedContext = null)
            : base(serviceId, organizationId, isSystemOfRecord, conformedContext)
        {
            _companyConfiguration = companyConfiguration;
            // A null or empty separator falls back to "-".
            _numberSeparator = string.IsNullOrEmpty(numberSeparator) ? "-" : numberSeparator;

        }

        public override void DefineObjectRelationship()
        {
            // An employee with code 45 in the default company gets number 45. In company 3, with
            // the default separator, the number is 45-C3; the letter is C here, where customers
            // use G. Changing this format changes the business key and so how existing employees
            // are matched.
            DestinationField(t => t.Number, false)
                .Case()
                .When<Models.Employee>(SourceTable, c => c.Company == _companyConfiguration.DefaultCompany)
                      .Then<Models.Employee>(SourceTable, c => c.EmployeeCode.ToString())
                .Else<Models.Employee>(SourceTable, c => c.EmployeeCode.ToString() + _numberSeparator + "C" + c.Company)
                .IsPartOfBusinessKey(EqualitySetting.Normal, CaseSensitivitySetting.Normal);

            SourceField(s => s.FirstName)
                .IsEqualTo(t => t.FirstName)
                .IsUsedInChangeCompare();

            SourceField(s => s.LastName)
                .IsEqualTo(t => t.LastName)
                .IsUsedInChangeCompare();

            SourceField(s => s.Email)
                .IsEqualTo(t => t.Email)
                .IsUsedInChangeCompare();

            SourceField(s => s.IsActive)
                .IsEqualTo(t => t.IsActive)
                .IsUsedInChangeCompare();

            SourceField(s => s.Address.Phone)
                .IsEqualTo(t => t.Phone)
                .IsUsedInChangeCompare();


            SourceField(s => s.DateHired)
                .IsEqualTo(t => t.DateHired)
                .IsUsedInChangeCompare();

            SourceField(s => s.DateTerminated)
                .IsEqualTo(t => t.DateTerminated)
                .IsUsedInChangeCompare();    
            
            // EmployeeCode is used twice: inside the computed Number and, unchanged, as BarCode.
            SourceField(s => s.EmployeeCode)
                .IsEqualTo(t => t.BarCode)
                .IsUsedInChangeCompare();

            // Matches the way customer addresses are matched. Each part is compared after
            // trimming, null and empty count as equal, a stored address with no country accepts
            // any country, and the match is limited to the employee's organization.
            var address1 = LeftJoin<Address>()
                .On<Models.Employee>(SourceTable, (a, s) => (a.Address1.Trim() == s.Address.Address1.Trim() || (string.IsNullOrEmpty(a.Address1) && string.IsNullOrEmpty(s.Address.Address1))) &&
                                                           (a.Address2.Trim() == s.Address.Address2.Trim() || (string.IsNullOrEmpty(a.Address2) && string.IsNullOrEmpty(s.Address.Address2))) &&
                                                           (a.City.Trim() == s.Address.City.Trim() || (string.IsNullOrEmpty(a.City) && string.IsNullOrEmpty(s.Address.City))) &&
                                                           (a.State.Trim() == s.Address.State.Trim() || (string.IsNullOrEmpty(a.State) && string.IsNullOrEmpty(s.Address.State))) &&
                                                           (a.Zip.Trim() == s.Address.ZipCode.Trim() || (string.IsNullOrEmpty(a.Zip) && string.IsNullOrEmpty(s.Address.ZipCode))) &&
                                                           (a.Country.Trim() == s.Address.Country.Trim() || string.IsNullOrEmpty(a.Country)) &&
                                                           (a.Organization_Id == s.OrganizationId));
            

            // An employee with no matching address is kept by the left join and gets no Address_Id
            // value.
            SourceField(address1, s => s.Id)
                .IsEqualTo(t => t.Address_Id)
                .IsUsedInChangeCompare();
        }

        /// <summary>
        /// IsTWUser is declared only here, for inserts, so it is set to false on new employees and
        /// is not part of the regular mapping. The base call then adds any insert-only mappings the
        /// base class declares.
        /// </summary>
        public override void DefineObjectRelationshipForInsertsOnly()
        {
            DestinationField(t => t.IsTWUser, false)
                .TransformsDirectlyTo(false);

            base.DefineObjectRelationshipForInsertsOnly();
        }
    }
}
