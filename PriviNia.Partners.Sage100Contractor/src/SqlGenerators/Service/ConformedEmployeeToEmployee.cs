/*
 * Maps a conformed Employee onto the service Employee as direct column pairs, each one marked for
 * change compare. No joins or fixed values are involved. A few pairs convert the value or rename
 * the target.
 */
using PriviNia.Core.ConfigModels.Synchronizer;
using PriviNia.Core.ConformedDbModels;

namespace PriviNia.Partners.Sage100Contractor.SqlGenerators.Service
{
	public class ConformedEmployeeToEmployee : Sage100ContractorServiceRelationship<Employee, Models.Employee>
	{
        public ConformedEmployeeToEmployee(int serviceId, int organizationId, SyncOptions syncOptions) : base(serviceId, organizationId, syncOptions) { }
        public override void DefineObjectRelationship()
		{
			base.DefineObjectRelationship();
		    SourceField(a => a.LastName).IsEqualTo(b => b.LastName).IsUsedInChangeCompare();
		    SourceField(a => a.FirstName).IsEqualTo(b => b.FirstName).IsUsedInChangeCompare();
		    SourceField(a => a.MiddleName).IsEqualTo(b => b.MiddleName).IsUsedInChangeCompare();
		    SourceField(a => a.Address1).IsEqualTo(b => b.Addr1).IsUsedInChangeCompare();
		    SourceField(a => a.Address2).IsEqualTo(b => b.Addr2).IsUsedInChangeCompare();
            SourceField(a => a.City).IsEqualTo(b => b.City).IsUsedInChangeCompare();
            // State is upper-cased before comparison, so "tx" and "TX" compare the same.
            SourceField(a => a.State.ToUpper()).IsEqualTo(b => b.State).IsUsedInChangeCompare();
            SourceField(a => a.Zip).IsEqualTo(b => b.PostalCode).IsUsedInChangeCompare();
            SourceField(a => a.Phone).IsEqualTo(b => b.Phone).IsUsedInChangeCompare();
            // The conformed secondary phone is stored as the service Mobile number.
            SourceField(a => a.Phone2).IsEqualTo(b => b.Mobile).IsUsedInChangeCompare();
            SourceField(a => a.Email).IsEqualTo(b => b.Email).IsUsedInChangeCompare();
            SourceField(a => a.DateOfBirth).IsEqualTo(b => b.BirthDate).IsUsedInChangeCompare();
            SourceField(a => a.DateHired).IsEqualTo(b => b.HiredDate).IsUsedInChangeCompare();
            // The termination date is stored as the service InactiveDate.
            SourceField(a => a.DateTerminated).IsEqualTo(b => b.InactiveDate).IsUsedInChangeCompare();
            SourceField(a => a.Gender).IsEqualTo(b => b.Gender).IsUsedInChangeCompare();
            // Salary is converted with ToString so it can be compared against the service Salary
            // as text. The text form follows the ToString of Salary's type.
            SourceField(a => a.Salary.ToString()).IsEqualTo(b => b.Salary).IsUsedInChangeCompare();
            SourceField(a => a.Notes).IsEqualTo(b => b.Memo).IsUsedInChangeCompare();
        }
	}
}
