using System;
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;

namespace PriviNia.Core.ConformedDbModels
{
    /// <summary>
    /// Represents a ContractChangeOrder in your source ERP.
    /// </summary>
    public class ContractChangeOrder : ConformedBase
    {

        /// <summary>
        ///The Id of the parent <see cref="Project"/>.
        /// </summary>
        public int? Project_Id { get; set; }

        /// <summary>
        /// The parent <see cref="Project"/>.
        /// </summary>
        [ForeignKey("Project_Id")]
        public virtual Project Project { get; set; }

        /// <summary>
        /// The Id of the parent <see cref="Contract"/>.
        /// </summary>
        public int Contract_Id { get; set; }

        /// <summary>
        /// The parent <see cref="Contract"/>.
        /// </summary>
        [ForeignKey("Contract_Id")]
        public virtual Contract Contract { get; set; }


        /// <summary>
        /// The date the Contract Change Order was approved
        /// </summary>
        public DateTime? ApprovalDate { get; set; }

        /// <summary>
        /// A description of the Contract Change Order
        /// </summary>
        public string Description { get; set; }

        /// <summary>
        /// Additional notes about the Contract Change Order
        /// </summary>
        public string Notes { get; set; }

        /// <summary>
        /// Number of days by which to change the overall <see cref="Contract"/>.
        /// </summary>
        public int? ChangeInDays { get; set; }

        /// <summary>
        /// The NEW/OVERRIDE/REPLACED estimated completion date on the parent <see cref="Contract"/>.
        /// </summary>
        public DateTime? NewCompletionDate { get; set; }

        public string Number { get; set; }
    }
}
