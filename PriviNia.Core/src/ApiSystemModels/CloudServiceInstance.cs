/*
 * Entity pair describing cloud service hosts and, for each host, where each system's library lives
 * and which arguments the service runner gets.
 */
using System.Collections.Generic;
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;

namespace PriviNia.Core.ApiSystemModels
{
    public class CloudServiceInstance
    {
        public int Id { get; set; }

        /// <summary>
        /// The length cap lets the column carry the unique index, so there is one row per computer
        /// name.
        /// </summary>
        [MaxLength(100)]
        [Index("IX_ComputerName", 1, IsUnique = true)]
        public string ComputerName { get; set; }

        public string PublicUri { get; set; }

        public bool Paused { get; set; }

        public string PausedSystems { get; set; }

        /// <summary>
        /// Starts as an empty list so locations can be added to a new instance without a null
        /// check.
        /// </summary>
        public virtual ICollection<CloudServiceInstanceLibraryLocation> LibraryLocations { get; set; } = new List<CloudServiceInstanceLibraryLocation>();
    }

    public class CloudServiceInstanceLibraryLocation
    {
        public int Id { get; set; }

        [ForeignKey("System_Id")]
        public System System { get; set; }

        /// <summary>
        /// Columns 1 and 2 of one unique index, so a system has at most one location per service
        /// instance.
        /// </summary>
        [Index("IX_System_CloudService", 1, IsUnique = true)]
        public int System_Id { get; set; }

        [ForeignKey("CloudServiceInstance_Id")]
        public CloudServiceInstance CloudServiceInstance { get; set; }

        [Index("IX_System_CloudService", 2, IsUnique = true)]
        public int CloudServiceInstance_Id { get; set; }

        public string Path { get; set; }

        public string ServiceRunnerExeArguments { get; set; }
    }
}
