using System;
using System.ComponentModel.DataAnnotations.Schema;

namespace PriviNia.Core.ConformedDbModels
{
    /// <summary>
    /// Represents a JobCost in your source ERP.
    /// </summary>
    public class JobCost : ConformedBase
    {

        /// <summary>
        /// A description of the <see cref="JobCost"/>.
        /// </summary>
        public string Description { get; set; }

        /// <summary>
        /// Total amount <see cref="JobCost"/>.
        /// </summary>
        public decimal Amount { get; set; }


        /// <summary>
        /// The parent <see cref="Project"/>.
        /// </summary>
        [ForeignKey("Project_Id")]
        public Project Project { get; set; }

        /// <summary>
        /// Id of the parent <see cref="Project"/>.
        /// </summary>
        public int Project_Id { get; set; }

        /// <summary>
        /// The parent <see cref="CostCode"/>.
        /// </summary>
        [ForeignKey("CostCode_Id")]
        public CostCode CostCode { get; set; }

        /// <summary>
        /// Id of the parent <see cref="CostCode"/>.
        /// </summary>
        public int? CostCode_Id { get; set; }

        /// <exclude />
        /// <summary>
        /// Id of the cost type associated with this <see cref="JobCost"/>.
        /// </summary>
        [Obsolete("Will be removed in a later version, it's staying for the moment as a functionality stopgap")]
        public int? CostType { get; set; }

        /// <summary>
        /// The parent <see cref="Vendor"/>.
        /// </summary>
        [ForeignKey("Vendor_Id")]
        public Vendor Vendor { get; set; }

        /// <summary>
        /// Id of the parent <see cref="Vendor"/>.
        /// </summary>
        public int? Vendor_Id { get; set; }




    }
}
