/*
 * Carries company, location, material group, material and KeyID; Dapper binds these properties by
 * name as query parameters.
 */
namespace Velrilin.Attachments.Vista._in.v2.location_mats._Models
{
    public class LocationMatKey
    {
        public int INCo { get; set; }
        public string Loc { get; set; }
        public int MatlGroup { get; set; }
        public string Material { get; set; }
        public long KeyID { get; set; }
    }
}
