/*
 * Pairs a table name with the permission string reported for it.
 */
namespace Velrilin.Attachments.Vista.internal_api.v2.health_monitor.Models
{
    public class TablePermissions
    {
        public string TableName { get; set; }
        public string Permission { get; set; }
    }
}
