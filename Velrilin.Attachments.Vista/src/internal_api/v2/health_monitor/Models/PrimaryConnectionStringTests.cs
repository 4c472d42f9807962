/*
 * Result models for the primary connection string checks: one class per check, each holding an
 * OverallResult and, except for the Vista user check, a list of pass flags per group or per table.
 * The nested result structs all share the name IndividualResult, so callers qualify them, as in
 * GroupMembershipTests.IndividualResult.
 */
using System.Collections.Generic;
using static Velrilin.Attachments.Vista.internal_api.v2.health_monitor.Models.GroupMembershipTests;
using static Velrilin.Attachments.Vista.internal_api.v2.health_monitor.Models.SelectTableViewTests;
using static Velrilin.Attachments.Vista.internal_api.v2.health_monitor.Models.UpdateTableViewTests;
using static Velrilin.Attachments.Vista.internal_api.v2.health_monitor.Models.InsertTableViewTests;
using static Velrilin.Attachments.Vista.internal_api.v2.health_monitor.Models.DeleteTableViewTests;

namespace Velrilin.Attachments.Vista.internal_api.v2.health_monitor.Models
{
    public class PrimaryConnectionStringTests
    {
        public bool OverallResult { get; set; }
        public GroupMembershipTests GroupMembershipTests { get; set; }
        
        public VistaUserSetupCorrectly VistaUserSetupCorrectly { get; set; }
        public SelectTableViewTests SelectTableViewTests { get; set; }
        
        public InsertTableViewTests InsertTableViewTests { get; set; }
        
        public UpdateTableViewTests UpdateTableViewTests { get; set; }
        
        
        public DeleteTableViewTests DeleteTableViewTests { get; set; }
    }

    /// <summary>
    /// Also reused by AttachmentConnectionStringTests. PrimaryConnectionString adds one entry per
    /// checked group, and an entry is true only when IS_MEMBER returned 1.
    /// </summary>
    public class GroupMembershipTests
    {
        public bool OverallResult { get; set; }
        public List<IndividualResult> IndividualResults { get; set; }
        
        /// <summary>
        /// Because this is a struct, an item read from the list is a copy. To change an entry,
        /// replace it in the list, since assigning a property through the indexer does not compile.
        /// </summary>
        public struct IndividualResult
        {
            public string Group { get; set; }
            public bool Result { get; set; }
        }
    }

    /// <summary>
    /// Holds only a pass flag, which PrimaryConnectionString sets when exactly one matching user
    /// row exists.
    /// </summary>
    public class VistaUserSetupCorrectly
    {
        public bool OverallResult { get; set; }
    }
    
    /// <summary>
    /// Permission results for SELECT on tables and views; the Insert, Update and Delete classes
    /// below have the same shape for their own permissions.
    /// </summary>
    public class SelectTableViewTests
    {
        public bool OverallResult { get; set; }
        public List<IndividualResult> IndividualResults { get; set; }
        
        public struct IndividualResult
        {
            public string TableView { get; set; }
            public bool Result { get; set; }
        }
    }

    public class InsertTableViewTests
    {
        public bool OverallResult { get; set; }
        public List<IndividualResult> IndividualResults { get; set; }
        
        public struct IndividualResult
        {
            public string TableView { get; set; }
            public bool Result { get; set; }
        }
    }
    
    public class UpdateTableViewTests
    {
        public bool OverallResult { get; set; }
        public List<IndividualResult> IndividualResults { get; set; }
        
        public struct IndividualResult
        {
            public string TableView { get; set; }
            public bool Result { get; set; }
        }
    }
    
    public class DeleteTableViewTests
    {
        public bool OverallResult { get; set; }
        public List<IndividualResult> IndividualResults { get; set; }
        
        public struct IndividualResult
        {
            public string TableView { get; set; }
            public bool Result { get; set; }
        }
    }
}
