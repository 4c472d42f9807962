/*
 * Builds a distinct temp table of conformed Address rows for one organization. The organization id
 * is read from the parent's "OrganizationId" property and used to filter the source rows. Each row
 * keeps its Id, and every text column is copied with empty strings stored as null. Addresses whose
 * street, city, state and zip fields are all blank are left out.
 */
using PriviNia.Core.ConformedDbModels;
using SqlGenerator.FieldRelationships;
using SqlGenerator.TempTables;

namespace PriviNia.Partners.Viewpoint.SqlGenerators
{
    public class ConformedAddressTempTable : TempTable<Address>
    {
        public ConformedAddressTempTable(RelationshipContainer relationshipContainer)
            : base(relationshipContainer)
        {

            AreDistinctRecords = true;
            // The filter compares each source row's Organization_Id against this value, so only
            // one organization's addresses are loaded.
            var organizationId = PropertyFromParent<int>("OrganizationId");
            SourceWhere(vendor => vendor.Organization_Id == organizationId);
            SourceField(s => s.Id).IsEqualTo(address => address.Id);
            SourceField(s => s.Address1).IfEmptyStringThenNullElseValue(address => address.Address1);
            SourceField(s => s.Address2).IfEmptyStringThenNullElseValue(address => address.Address2);
            SourceField(s => s.Address3).IfEmptyStringThenNullElseValue(address => address.Address3);
            SourceField(s => s.City).IfEmptyStringThenNullElseValue(address => address.City);
            SourceField(s => s.State).IfEmptyStringThenNullElseValue(address => address.State);
            SourceField(s => s.Zip).IfEmptyStringThenNullElseValue(address => address.Zip);
            SourceField(s => s.Country).IfEmptyStringThenNullElseValue(address => address.Country);
            // A row is kept when any of Address1, Address2, City, State or Zip has text. Address3
            // and Country are not checked, so a row with only Country set is dropped.
            SourceWhere(
                source =>
                    !(string.IsNullOrEmpty(source.Address1) &&
                      string.IsNullOrEmpty(source.Address2) &&
                      string.IsNullOrEmpty(source.City) &&
                      string.IsNullOrEmpty(source.State) &&
                      string.IsNullOrEmpty(source.Zip)));
        }
    }
}
