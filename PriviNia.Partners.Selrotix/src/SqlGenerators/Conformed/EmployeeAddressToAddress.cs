/*
 * Maps an employee's single address onto conformed address rows, using trimmed Address1, Address2,
 * City, State and Zip as the business key, as the customer address mappings do. It also filters
 * out employees without a usable address. Unlike the customer mappings, this constructor gives the
 * conformed context no default.
 */
using System.Linq;
using PriviNia.Core;
using PriviNia.Core.ConfigModels;
using PriviNia.Core.ConfigModels.Synchronizer;
using PriviNia.Core.ConformedDbModels;
using PriviNia.Core.SqlGenerator;
using PriviNia.Partners.Selrotix.ConfigModels;
using PriviNia.Partners.Selrotix.Models;
using SqlGenerator;

namespace PriviNia.Partners.Selrotix.SqlGenerators.Conformed
{
	public class EmployeeAddressToAddress : ViewpointAddressToConformedBase<PriviNia.Partners.Selrotix.Models.Employee>
	{
		public EmployeeAddressToAddress(int organizationId,AccountDbContext conformedContext) : base(organizationId, conformedContext)
		{
		}

		public override void DefineObjectRelationship()
		{
			SourceField(s => s.Address_Address1).TrimsTo(address => address.Address1)
				.IsPartOfBusinessKey(EqualitySetting.NullValuesAreConsideredEqual, CaseSensitivitySetting.Normal);

			SourceField(s => s.Address_Address2).TrimsTo(address => address.Address2)
				.IsPartOfBusinessKey(EqualitySetting.NullValuesAreConsideredEqual, CaseSensitivitySetting.Normal);
			SourceField(s => s.Address_City).TrimsTo(address => address.City)
				.IsPartOfBusinessKey(EqualitySetting.NullValuesAreConsideredEqual, CaseSensitivitySetting.Normal);
			SourceField(s => s.Address_State).TrimsTo(address => address.State)
				.IsPartOfBusinessKey(EqualitySetting.NullValuesAreConsideredEqual, CaseSensitivitySetting.Normal);
			SourceField(s => s.Address_ZipCode).TrimsTo(address => address.Zip)
				.IsPartOfBusinessKey(EqualitySetting.NullValuesAreConsideredEqual, CaseSensitivitySetting.Normal);
			// Keeps a row when any of Address1, City, State or Zip is non-empty. Address2 is not
			// checked, so an employee with only Address2 filled is excluded.
			SourceWhere(job =>
			!string.IsNullOrEmpty(job.Address_Address1) || !string.IsNullOrEmpty(job.Address_City) ||
			!string.IsNullOrEmpty(job.Address_State) || !string.IsNullOrEmpty(job.Address_ZipCode));
		}
	}
}
