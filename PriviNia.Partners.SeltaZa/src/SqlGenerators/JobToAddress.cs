/*
 * Maps job rows onto conformed address records keyed on all five address parts. Each part is
 * turned from empty to null and trimmed into its address column, and a filter drops jobs that
 * carry no address.
 */
using System.Linq.Expressions;
using PriviNia.Core;
using PriviNia.Core.ConformedDbModels;
using PriviNia.Partners.SeltaZa.Models;
using SqlGenerator;

namespace PriviNia.Partners.SeltaZa.SqlGenerators
{
	public class JobToAddress: PelrodorAddressToConformedBase<Job>
	{
		public JobToAddress(int organizationId, AccountDbContext conformedContext = null): base(organizationId, conformedContext)
		{
		}

		public override void DefineObjectRelationship()
		{
			// Empty strings become null here, so an empty source value and a missing one give the
			// same key part; the same pattern repeats for each column below.
			SourceField(s => string.IsNullOrEmpty(s.Address1) ? null : s.Address1)
				.TrimsTo(address => address.Address1)
				.IsPartOfBusinessKey(EqualitySetting.Normal, CaseSensitivitySetting.Normal);

			SourceField(s => string.IsNullOrEmpty(s.Address2) ? null : s.Address2)
				.TrimsTo(address => address.Address2)
				.IsPartOfBusinessKey(EqualitySetting.Normal, CaseSensitivitySetting.Normal);

			SourceField(s => string.IsNullOrEmpty(s.City) ? null : s.City)
				.TrimsTo(address => address.City)
				.IsPartOfBusinessKey(EqualitySetting.Normal, CaseSensitivitySetting.Normal);

			SourceField(s => string.IsNullOrEmpty(s.State) ? null : s.State)
				.TrimsTo(address => address.State)
				.IsPartOfBusinessKey(EqualitySetting.Normal, CaseSensitivitySetting.Normal);

			SourceField(s => string.IsNullOrEmpty(s.ZipCode) ? null : s.ZipCode)
				.TrimsTo(address => address.Zip)
				.IsPartOfBusinessKey(EqualitySetting.Normal, CaseSensitivitySetting.Normal);

			// A job is kept when at least one of Address1, State, City or ZipCode is non-empty; a
			// job with only Address2 filled is dropped.
			SourceWhere(job =>
				!string.IsNullOrEmpty(job.Address1) ||
				!string.IsNullOrEmpty(job.State) ||
				!string.IsNullOrEmpty(job.City) ||
				!string.IsNullOrEmpty(job.ZipCode));
		}
	}
}
