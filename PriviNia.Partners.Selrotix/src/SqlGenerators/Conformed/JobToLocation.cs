/*
 * Maps jobs onto conformed locations of type "Job". The trimmed clean job code serves as both
 * number and barcode, and the contact and address fields are compared through the location's
 * nested address. The active flag follows the job status, and the cost center id is looked up from
 * the job row. IsStockpoint is written as false only on insert. The file also defines a distinct
 * temp table of conformed addresses for the parent's organization, with every text part trimmed
 * and blank parts turned into null.
 */
using System;
using System.Linq;
using PriviNia.Core;
using PriviNia.Core.ConfigModels.Synchronizer;
using PriviNia.Core.ConformedDbModels;
using PriviNia.Core.Extensions;
using PriviNia.Core.SqlGenerator;
using PriviNia.Partners.Selrotix.Models;
using SqlGenerator;
using SqlGenerator.Expressions;
using SqlGenerator.FieldRelationships;
using SqlGenerator.TempTables;

namespace PriviNia.Partners.Selrotix.SqlGenerators.Conformed
{
    public class JobToLocation : ViewpointTableRelationshipDefinitionBase<Models.Job, Location>
	{
        public JobToLocation(int serviceId, int organizationId, SyncOptions syncOptions, AccountDbContext conformedContext = null) : base(serviceId, organizationId, syncOptions, conformedContext)
        {
        }

        public JobToLocation(ISqlGeneratorExecutionContext executionContext, ITableProvider tableProvider, AccountDbContext conformedContext, ViewpointContext sdbContext) : base(executionContext, tableProvider, conformedContext, sdbContext)
        {
        }

        /// <summary>
        /// IsStockpoint is set before the base insert rules run, and only on insert. A later change
        /// to it in the target is not overwritten on update.
        /// </summary>
        public override void DefineObjectRelationshipForInsertsOnly()
        {
            DestinationField(t=>t.IsStockpoint).TransformsDirectlyTo(false);
            base.DefineObjectRelationshipForInsertsOnly();
        }

        public override void DefineObjectRelationship()
        {

            DestinationField(t => t.Number).From(SourceTable, c => c.CleanJobCode.Trim());
            // Jobs without a clean code are excluded, the same filter used when mapping jobs to
            // cost centers.
            SourceWhere(s => s.CleanJobCode != null);

            // Barcode and number both come from the trimmed clean job code, so they hold the same
            // value.
            SourceField(s => s.CleanJobCode).TrimsTo(t => t.BarCode);
            SourceField(s => s.ShippingPhone).IsEqualTo(t => t.Phone).IsUsedInChangeCompare();
            SourceField(s => s.ShippingFax).IsEqualTo(t => t.Fax).IsUsedInChangeCompare();
            SourceField(s => s.Description).IsEqualTo(t => t.Description).IsUsedInChangeCompare();

            // Source values are trimmed before being compared with the nested LocationAddress
            // fields, so trailing spaces alone do not count as a change.
            SourceField(s => s.ShippingAddress1.Trim()).IsEqualTo( b => b.LocationAddress.Address1).IsUsedInChangeCompare();
            SourceField(s => s.ShippingAddress2.Trim()).IsEqualTo( b => b.LocationAddress.Address2).IsUsedInChangeCompare();
            SourceField(s => s.ShippingCity.Trim()).IsEqualTo(b => b.LocationAddress.City).IsUsedInChangeCompare();
            SourceField(s => s.ShippingState.Trim()).IsEqualTo(b => b.LocationAddress.State).IsUsedInChangeCompare();
            SourceField(s => s.ShippingZipCode.Trim()).IsEqualTo(b => b.LocationAddress.Zip).IsUsedInChangeCompare();
            SourceField(s => s.ShippingCountry.Trim()).IsEqualTo(b => b.LocationAddress.Country).IsUsedInChangeCompare();

            // Same rule as the cost center's Active flag: 1 for the active status and 0 for any
            // other.
            DestinationField(t=>t.IsActive).Case().When(SourceTable, s => s.JobStatus == (int)ViewpointJobStatus.Active)
                    .Then(1)
                    .Else(0).IsUsedInChangeCompare();

            DestinationField(t => t.LocationType).TransformsDirectlyTo("Job");

            // The conformed cost center is resolved straight from the job source table, with no
            // intermediate join.
            var center = ConformedTableFor<Core.ConformedDbModels.CostCenter>(SourceTable);
            SourceField(center, tc => tc.Id).IsEqualTo(t => t.CostCenterId).IsUsedInChangeCompare();

        }
	}


    /// <summary>
    /// Temp table of conformed addresses, for use as a lookup in address comparisons.
    /// </summary>
    public class ConformedAddressTempTable : TempTable<Core.ConformedDbModels.Address>
    {
        public ConformedAddressTempTable(RelationshipContainer relationshipContainer) : base(relationshipContainer)
        {
            // AreDistinctRecords is set so that duplicate address rows collapse to one.
            AreDistinctRecords = true;
            // The organization id is taken from the parent's OrganizationId property, so only that
            // organization's addresses are loaded.
            var orgId = PropertyFromParent<int>("OrganizationId");
            SourceWhere(vendor => vendor.Organization_Id == orgId);

            SourceField(s => s.Id).IsEqualTo(address => address.Id);
            // Example: an Address1 of "  " becomes null, and " A " becomes "A". This matches the
            // blank-to-null form used when addresses are inserted.
            SourceField(s => s.Address1.Trim()).IfEmptyStringThenNullElseValue(address => address.Address1);
            SourceField(s => s.Address2.Trim()).IfEmptyStringThenNullElseValue(address => address.Address2);
            SourceField(s => s.Address3.Trim()).IfEmptyStringThenNullElseValue(address => address.Address3);
            SourceField(s => s.City.Trim()).IfEmptyStringThenNullElseValue(address => address.City);
            SourceField(s => s.State.Trim()).IfEmptyStringThenNullElseValue(address => address.State);
            SourceField(s => s.Zip.Trim()).IfEmptyStringThenNullElseValue(address => address.Zip);
            SourceField(s => s.Country.Trim()).IfEmptyStringThenNullElseValue(address => address.Country);
            SourceField(s => s.Organization_Id).IsEqualTo(address => address.Organization_Id);

            // A row is dropped only when Address1, Address2, City, State and Zip are all null or
            // empty on the raw columns. Address3 and Country are not checked, so a row holding
            // only a country is dropped.
            SourceWhere(source =>
                !(string.IsNullOrEmpty(source.Address1) && 
                  string.IsNullOrEmpty(source.Address2) && string.IsNullOrEmpty(source.City) &&
                  string.IsNullOrEmpty(source.State) && string.IsNullOrEmpty(source.Zip)));
        }
    }
}
