/*
 * Top-level health monitor result collecting the primary connection, attachment connection and
 * data type security results plus the returned security setup.
 */
namespace Velrilin.Attachments.Vista.internal_api.v2.health_monitor.Models
{
    public class Output
    {
        public bool OverallResult { get; set; }
        public PrimaryConnectionStringTests PrimaryConnectionStringTests { get; set; }
        public AttachmentConnectionStringTests AttachmentConnectionStringTests { get; set; }
        public DataTypeSecurityTests DataTypeSecurityTests { get; set; }
        public ReturnDataSecuritySetup ReturnDataSecuritySetup { get; set; }
    }
}
