/*
 * Result model for the attachment connection string checks, reusing the group membership and table
 * permission test types; FileSystemAccessLevelTestIfNeeded is nullable, so it can be left null.
 */
namespace Velrilin.Attachments.Vista.internal_api.v2.health_monitor.Models
{
    public class AttachmentConnectionStringTests
    {
        public bool OverallResult { get; set; }
        public bool SystemConfigCorrectForVistaConfigTest { get; set; }
        public bool? FileSystemAccessLevelTestIfNeeded { get; set; }
        public GroupMembershipTests GroupMembershipTests { get; set; }
        public SelectTableViewTests SelectTableViewTests { get; set; }
        public InsertTableViewTests InsertTableViewTests { get; set; }
        public UpdateTableViewTests UpdateTableViewTests { get; set; }
        public DeleteTableViewTests DeleteTableViewTests { get; set; }
    }
}
