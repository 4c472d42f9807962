using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;
namespace PriviNia.Core.ConformedDbModels
{
    /// <summary>
    /// Represents a ProjectEmployee in your source ERP.
    /// <remarks>Used to select the Estimators per-project need for Foreman payroll in Viewpoint.</remarks>
    /// </summary>
    public class ProjectEmployee : ConformedBase
    {
        /// <summary>
        /// The <see cref="Project"/> associated with the <see cref="ProjectEmployee"/>
        /// </summary>
        [ForeignKey("Project_Id")]
        public Project Project { get; set; }

        /// <summary>
        /// Id of the <see cref="Project"/> associated with the <see cref="ProjectEmployee"/>
        /// </summary>
        [Index("IX_Project_Employee", 1, IsUnique = true)]
        public int Project_Id { get; set; }    

        /// <summary>
        /// The <see cref="Employee"/> associated with the project
        /// </summary>
        [ForeignKey("Employee_Id")]
        public Employee Employee { get; set; }
            
        /// <summary>
        /// Id of the <see cref="Employee"/> associated with the <see cref="ProjectEmployee"/>
        /// </summary>
        [Index("IX_Project_Employee", 2, IsUnique = true)]
        public int Employee_Id { get; set; }

    }
}
