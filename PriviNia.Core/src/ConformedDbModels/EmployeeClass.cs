using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;

namespace PriviNia.Core.ConformedDbModels
{
    /// <summary>
    /// Represents a EmployeeClass in your source ERP.
    /// </summary>
    public class EmployeeClass : ConformedBase
    {
        /// <summary>
        /// The description of the <see cref="EmployeeClass"/>.
        /// </summary>
         public string Description { get; set; }

        /// <summary>
        /// The <see cref="Union"/> associated with the <see cref="EmployeeClass"/>.
        /// </summary>
        [ForeignKey("Union_Id")]
        public Union Union { get; set; }

        /// <exclude />
        public int? Union_Id { get; set; }
    
        public string Number { get; set; }
    }
}
