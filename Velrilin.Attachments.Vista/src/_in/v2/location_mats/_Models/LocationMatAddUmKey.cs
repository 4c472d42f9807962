/*
 * Adds the unit of measure to the location material key for INMU rows.
 */
namespace Velrilin.Attachments.Vista._in.v2.location_mats._Models
{
    public class LocationMatAddUmKey : LocationMatKey
    {
        public string UM { get; set; }
    }
}
