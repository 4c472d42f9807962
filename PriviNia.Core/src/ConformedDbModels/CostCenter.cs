/*
 * Holds a cost center row with number, dates, notes, optional customer and manager links, and an
 * active flag.
 */
namespace PriviNia.Core.ConformedDbModels
{
    /// <summary>
    /// Represents a CostCenter in your source ERP.
    /// </summary>
    public class CostCenter : ConformedBase
    {
        public string Number { get; set; }
        public string Description { get; set; }
        public System.DateTime? StartDate { get; set; }
        public string Notes { get; set; }
        public int? Customer_Id { get; set; }
        /// <summary>
        /// Non-nullable, so a row never given a value reads as false, that is, inactive.
        /// </summary>
        public bool Active { get; set; }
        public int? Manager_Id { get; set; }
        public System.DateTime? EndDate { get; set; }
    }
}
