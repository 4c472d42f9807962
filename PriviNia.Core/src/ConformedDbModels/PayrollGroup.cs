using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;

namespace PriviNia.Core.ConformedDbModels
{
    /// <summary>
    /// Represents a PayrollGroup in your source ERP.
    /// </summary>
    public class PayrollGroup : ConformedBase
    {
        /// <summary>
        /// The description of the <see cref="PayrollGroup"/>
        /// </summary>
        public string Description { get; set; }
    }
}
