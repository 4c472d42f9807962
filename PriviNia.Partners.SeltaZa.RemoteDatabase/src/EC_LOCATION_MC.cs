/*
 * Holds a location lookup row that pairs a description with the Company_Code and Location fields
 * marked by UniqueIdentifierAttribute.
 */
using PriviNia.Core.RecordProcessor;

namespace PriviNia.Partners.SeltaZa.RemoteDatabase
{
    public class EC_LOCATION_MC
    {
        [UniqueIdentifierAttribute] public string Company_Code { get; set; }

        [UniqueIdentifierAttribute] public string Location { get; set; }

        public string Location_Description { get; set; }
    }
}
