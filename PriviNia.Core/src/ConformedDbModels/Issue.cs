/*
 * Holds an issue row linked to a project, a sheet, and contacts or an employee, with impact
 * figures, dates and status.
 */
using System.ComponentModel.DataAnnotations.Schema;

namespace PriviNia.Core.ConformedDbModels
{
    /// <summary>
    /// Represents a Issue in your source ERP.
    /// </summary>
    public class Issue : ConformedBase
    {
        public int? AssignedToContact_Id { get; set; }

        /// <summary>
        /// ForeignKey binds this navigation to AssignedToContact_Id. Because that key is int?, an
        /// issue may have no assigned contact.
        /// </summary>
        [ForeignKey("AssignedToContact_Id")]
        public Contact AssignedToContact { get; set; }

        public int? AssignedToEmployee_Id { get; set; }

        [ForeignKey("AssignedToEmployee_Id")]
        public Employee AssignedToEmployee { get; set; }
        public bool? Active { get; set; }
        public decimal? CostImpact { get; set; }
        /// <summary>
        /// A plain nullable key with no navigation property, unlike the two assignee links.
        /// </summary>
        public int? CreatedByContact_Id { get; set; }
        public string Description { get; set; }
        public string Name { get; set; }
        public string Notes { get; set; }
        public string Number { get; set; }
        public int? Project_Id { get; set; }
        public System.DateTime? ReportedDate { get; set; }
        public System.DateTime? ResolutionDate { get; set; }
        public int? ScheduleImpact { get; set; }
        public int? Sheet_Id { get; set; }
        public string Status { get; set; }
        public decimal? TimeImpactInHours { get; set; }
    }
}
