/*
 * Maps a job's shipping address columns onto conformed address rows. In the update pass, each
 * trimmed shipping field is compared with the matching address field as part of the business key,
 * with null equal to null. In the insert pass, trimmed values are written, and any value that
 * trims to an empty string is written as null. Each override calls its base first, so these rules
 * add to whatever the base class declares. Only jobs with at least one of a few shipping fields
 * filled in are mapped.
 */
using System;
using System.Linq;
using PriviNia.Core;
using PriviNia.Core.ConformedDbModels;
using PriviNia.Core.Extensions;
using PriviNia.Partners.Selrotix.Models;
using SqlGenerator;
using SqlGenerator.Expressions;
using SqlGenerator.FieldRelationships;
using SqlGenerator.TempTables;
using PriviNia.Core.SqlGenerator;

namespace PriviNia.Partners.Selrotix.SqlGenerators.Conformed
{
	public class JobShippingAddressToAddress : ViewpointAddressToConformedBase<Models.Job>
	{
        public JobShippingAddressToAddress(int organizationId, AccountDbContext conformedContext = null) : base(organizationId, conformedContext)
        {
        }

        public override void DefineRelationshipForUpdatesOnly()
        {
            base.DefineRelationshipForUpdatesOnly();
            // Because every address part is in the business key with nulls counted as equal, a job
            // whose Address2 is null matches an address whose Address2 is null.
            SourceField(s => s.ShippingAddress1).TrimsTo(address => address.Address1).IsPartOfBusinessKey(EqualitySetting.NullValuesAreConsideredEqual);
            SourceField(s => s.ShippingAddress2).TrimsTo(address => address.Address2).IsPartOfBusinessKey(EqualitySetting.NullValuesAreConsideredEqual);
            SourceField(s => s.ShippingCity).TrimsTo(address => address.City).IsPartOfBusinessKey(EqualitySetting.NullValuesAreConsideredEqual);
            SourceField(s => s.ShippingState).TrimsTo(address => address.State).IsPartOfBusinessKey(EqualitySetting.NullValuesAreConsideredEqual);
            SourceField(s => s.ShippingZipCode).TrimsTo(address => address.Zip).IsPartOfBusinessKey(EqualitySetting.NullValuesAreConsideredEqual);
        }


		public override void DefineRelationshipForInsertsOnly()
		{
            base.DefineRelationshipForInsertsOnly();
			// Example: "   " trims to "" and is stored as null, while " 12 Main " is stored as "12
			// Main". This keeps insert values in the same trimmed form the update key compares
			// against.
			DestinationField(a => a.Address1)
				.Case().When(SourceTable, s => s.ShippingAddress1.Trim() == "")
				.Then(null)
				.Else(SourceTable, s => s.ShippingAddress1.Trim()).IsPartOfBusinessKey(EqualitySetting.NullValuesAreConsideredEqual);
            DestinationField(a => a.Address2)
				.Case().When(SourceTable, s => s.ShippingAddress2.Trim() == "")
				.Then(null)
				.Else(SourceTable, s => s.ShippingAddress2.Trim()).IsPartOfBusinessKey(EqualitySetting.NullValuesAreConsideredEqual);
            DestinationField(a => a.City)
				.Case().When(SourceTable, s => s.ShippingCity.Trim() == "")
				.Then(null)
				.Else(SourceTable, s => s.ShippingCity.Trim()).IsPartOfBusinessKey(EqualitySetting.NullValuesAreConsideredEqual);
            DestinationField(a => a.State)
				.Case().When(SourceTable, s => s.ShippingState.Trim() == "")
				.Then(null)
				.Else(SourceTable, s => s.ShippingState.Trim()).IsPartOfBusinessKey(EqualitySetting.NullValuesAreConsideredEqual);
            DestinationField(a => a.Zip)
				.Case().When(SourceTable, s => s.ShippingZipCode.Trim() == "")
				.Then(null)
				.Else(SourceTable, s => s.ShippingZipCode.Trim()).IsPartOfBusinessKey(EqualitySetting.NullValuesAreConsideredEqual);
        }

		public override void DefineObjectRelationship()
		{
			// The filter tests the untrimmed values and leaves out Address2. A job with only
			// Address2 set is skipped. A whitespace-only city passes the filter, but in the insert
			// pass it becomes null.
			SourceWhere(job =>
                !string.IsNullOrEmpty(job.ShippingAddress1) || 
                !string.IsNullOrEmpty(job.ShippingCity) || 
                !string.IsNullOrEmpty(job.ShippingState) || 
                !string.IsNullOrEmpty(job.ShippingZipCode));


        }
    }
}
