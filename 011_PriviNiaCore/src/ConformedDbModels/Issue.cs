using System.ComponentModel.DataAnnotations.Schema;

namespace PriviNia.Core.ConformedDbModels
{
    /// <summary>
    /// Represents a Issue in your source ERP.
    /// </summary>
    public class Issue : ConformedBase
    {
        public int? AssignedToContact_Id { get; set; }

        [ForeignKey("AssignedToContact_Id")]
        public Contact AssignedToContact { get; set; }

        public int? AssignedToEmployee_Id { get; set; }

        [ForeignKey("AssignedToEmployee_Id")]
        public Employee AssignedToEmployee { get; set; }
    }
}
