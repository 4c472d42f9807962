/*
 * Describes one piece of equipment with purchase details and four optional links, each a code
 * string paired with a navigation property and a nullable key named by ForeignKey. The navigation
 * properties carry a Model suffix because string properties such as Location and EquipmentType
 * already use the plain names.
 */
using System;
using System.ComponentModel.DataAnnotations.Schema;

namespace PriviNia.Partners.SeltaZa.Models
{
    public class Equipment : SeltaZaBase
    {
        public string Description { get; set; }
        public string Year { get; set; }
        public string EquipmentMake { get; set; }
        public string EquipmentModel { get; set; }
        public string LicenseNumber { get; set; }
        public string OwnedFlag { get; set; }
        public string NewCode { get; set; }
        public string LastJob { get; set; }
        public DateTime? PurchaseDate { get; set; }
        public DateTime? EntryDate { get; set; }
        /// <summary>
        /// PurchaseCost is a non-nullable decimal, unlike the dates above, so an unset cost reads
        /// as 0.
        /// </summary>
        public decimal PurchaseCost { get; set; }
        public string SerialNumber { get; set; }
        public string StateLicensed { get; set; }
        public string Location { get; set; }
        [ForeignKey(nameof(LocationSdbId))]
        public Location LocationModel { get; set; }
        public int? LocationSdbId { get; set; }
        public string EquipmentType { get; set; }
        [ForeignKey(nameof(EquipmentTypeSdbId))]
        public EquipmentType EquipmentTypeModel { get; set; }
        public int? EquipmentTypeSdbId { get; set; }
        public string GlDepartment { get; set; }
        [ForeignKey(nameof(GlDepartmentSdbId))]
        public GlDepartment GlDepartmentModel { get; set; }
        public int? GlDepartmentSdbId { get; set; }
        public string Cost_Center { get; set; }
        [ForeignKey(nameof(CostCenterSdbId))]
        public CostCenter CostCenterModel { get; set; }
        public int? CostCenterSdbId { get; set; }
        public string EquipmentStatus { get; set; }
    }
}
