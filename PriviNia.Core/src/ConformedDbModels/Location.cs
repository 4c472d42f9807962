/*
 * Holds a location row with phone numbers, barcode, type, active and stockpoint flags, and
 * optional cost center and address links.
 */
namespace PriviNia.Core.ConformedDbModels
{
    /// <summary>
    /// Represents a Location in your source ERP.
    /// </summary>
    public class Location : ConformedBase
    {
        public string Number { get; set; }
        public string Description { get; set; }
        public string Phone { get; set; }
        public string Fax { get; set; }
        public string BarCode { get; set; }
        public bool IsActive { get; set; }
        public bool IsStockpoint { get; set; }
        public string LocationType { get; set; }
        /// <summary>
        /// Named without the underscore that the other *_Id columns use.
        /// </summary>
        public int? CostCenterId { get; set; }
        public int? Address_Id { get; set; }
        public string Notes { get; set; }
        public string Phone2 { get; set; }
        public Address LocationAddress { get; set; }
    }
}
