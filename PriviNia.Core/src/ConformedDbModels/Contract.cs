/*
 * Holds a Contract row for the conformed store, adding number, description, dates, notes,
 * retainage and status to the ConformedBase columns.
 */
namespace PriviNia.Core.ConformedDbModels
{
    /// <summary>
    /// Represents a Contract in your source ERP.
    /// </summary>
    public class Contract : ConformedBase
    {
    
        public string Number { get; set; }
        public string Description { get; set; }
        public System.DateTime? EndDate { get; set; }
        public string Notes { get; set; }
        public System.DateTime? ProjectedEndDate { get; set; }
        /// <summary>
        /// Nullable, so an unset retainage stays null instead of reading as zero.
        /// </summary>
        public decimal? RetainagePercent { get; set; }
        public System.DateTime? StartDate { get; set; }
        public string Status { get; set; }
    }
}
