using System;
using System.Linq;
using PriviNia.Partners.Selrotix.Models.RecordBases;

namespace PriviNia.Partners.Selrotix.Models
{
    /// <summary>This class provides methods and properties expected in all service related classes.</summary>
    public class Equipment : ViewpointBaseWithCompany
    {
        /// <summary>
        /// [Equipment code of equipment] from bEMEM.
        /// </summary>
        public string EquipmentCode { get; set; }

        /// <summary>
        /// [Description of the equipment] from bEMEM.
        /// </summary>
        public string Description { get; set; }

        /// <summary>
        /// [VINNumber] from bEMEM
        /// </summary>
        public string VINSerialNumber { get; set; }

        /// <summary>
        /// [Manufacturer] from bEMEM
        /// </summary>
        public string Make { get; set; }

        /// <summary>
        /// [Model] from bEMEM
        /// </summary>
        public string Model { get; set; }

        /// <summary>
        /// [ModelYr] from bEMEM
        /// </summary>
        public string Year { get; set; }

        /// <summary>
        /// Single-character column kept as char; the source doc comment lists O for owned and L for
        /// leased. Because the attributes sit above the XML summary, that summary is not attached
        /// to the property by the compiler.
        /// </summary>
        [System.ComponentModel.DataAnnotations.Schema.Column(TypeName = "char")]
        [System.ComponentModel.DataAnnotations.MaxLength(1)]
        [System.ComponentModel.DataAnnotations.Required(AllowEmptyStrings = false)]
        /// <summary>
        /// [Can hold “O” for owned equipment or “L” for leased equipment] from bEMEM
        /// </summary>
        public string Type { get; set; }

        /// <summary>
        /// Single-character required status; the doc comment lists A, N and S. The same
        /// attribute-before-summary ordering applies here.
        /// </summary>
        [System.ComponentModel.DataAnnotations.Schema.Column(TypeName = "char")]
        [System.ComponentModel.DataAnnotations.MaxLength(1)]
        [System.ComponentModel.DataAnnotations.Required(AllowEmptyStrings = false)]
        /// <summary>
        /// [Can hold “A” for active, “N” for in-active, or “S” for sold] from bEMEM
        /// </summary>
        public string Status { get; set; }

        /// <summary>
        /// Equipment Category from bEMEM
        /// </summary>
        public string CategoryCode { get; set; }
        /// <summary>
        /// Equipment Category Key ID from bEMEM
        /// </summary>
        public int CategoryKeyID { get; set; }
        /// <summary>
        /// [Department] from bEMEM
        /// </summary>
        public string DepartmentCode { get; set; }
        /// <summary>
        /// [Location] from bEMEM
        /// </summary>
        public string LocationCode { get; set; }
        /// <summary>
        /// [Shop] from bEMEM
        /// </summary>
        public string Shop { get; set; }
        /// <summary>
        /// [RevenueCode] from bEMEM
        /// </summary>
        public string RevCode { get; set; }
        /// <summary>
        /// [PRCo] from bEMEM
        /// </summary>
        public int? PRCo { get; set; }
        /// <summary>
        /// [Operator] from bEMEM
        /// </summary>
        public int? OperatorCode { get; set; }
        /// <summary>
        /// [KeyID] from bHRRM linked on Operator] from bEMEM
        /// </summary>
        public int? EmployeeKeyID { get; set; }

        /// <summary>
        /// [JCCo] from bEMEM
        /// </summary>
        public int? JCCo { get; set; }

        /// <summary>
        /// [UsageCostType] from bEMEM
        /// </summary>
        public int? UsageCostTypeCode { get; set; }

        /// <summary>
        /// [Job] from bEMEM
        /// </summary>
        public string JobCode { get; set; }

        /// <summary>
        /// [KeyID] from bJCJM linked on Job and JCCo from bEMEM
        /// </summary>
        public int? JobKeyID { get; set; }

        /// <summary>
        /// [JobDate] from bEMEM
        /// </summary>
        public DateTime? DateJobAssigned { get; set; }

        /// <summary>
        /// [LastUsedDate] from bEMEM
        /// </summary>
        public DateTime? DateOfLastUsage { get; set; }

        /// <summary>
        /// [LicensePlateNo] from bEMEM
        /// </summary>
        public string LicenseNumber { get; set; }

        /// <summary>
        /// [LicensePlateState] from bEMEM
        /// </summary>
        public string LicenseState { get; set; }

        /// <summary>
        /// [LicensePlateExpDate] from bEMEM
        /// </summary>
        public DateTime? LicenseExpirationDate { get; set; }

        /// <summary>
        /// [IRPFleet] from bEMEM
        /// </summary>
        public string LicenseIRPFleetNumber { get; set; }

        /// <summary>
        /// [IFTAState] from bEMEM
        /// </summary>
        public string LicenseIFTAState { get; set; }

        /// <summary>
        /// [HourReading] from bEMEM
        /// </summary>
        public decimal MeterHourValue { get; set; }

        /// <summary>
        /// [HourDate] from bEMEM
        /// </summary>
       public DateTime? MeterHourReadingDate { get; set; }

        /// <summary>
        /// [ReplacedHourReading] from bEMEM
        /// </summary>
        public decimal MeterReplacedHourReadingValue { get; set; }

        /// <summary>
        /// [ReplacedHourDate] from bEMEM
        /// </summary>
        public DateTime? MeterReplacedHourReadingDate { get; set; }

        /// <summary>
        /// [OdoReading] from bEMEM
        /// </summary>
        public decimal OdoMeterValue { get; set; }

        /// <summary>
        /// [OdoDate] from bEMEM
        /// </summary>
        public DateTime? MeterOdoReadingDate { get; set; }

        /// <summary>
        /// [ReplacedOdoReading] from bEMEM
        /// </summary>
        public decimal MeterReplacedOdoReadingValue { get; set; }

        /// <summary>
        /// [ReplacedOdoDate] from bEMEM
        /// </summary>
        public DateTime? MeterReplacedOdoReadingDate { get; set; }

        /// <summary>
        /// [FuelUsed] from bEMEM
        /// </summary>
        public decimal FuelUsed { get; set; }

        /// <summary>
        /// [LastFuelDate] from bEMEM
        /// </summary>
        public DateTime? FuelDate { get; set; }


        /// <summary>
        /// [Translates the ? Options] from bEMEM
        /// </summary>
        [System.ComponentModel.DataAnnotations.Schema.Column(TypeName = "char")]
        [System.ComponentModel.DataAnnotations.MaxLength(1)]
        [System.ComponentModel.DataAnnotations.Required(AllowEmptyStrings = false)]
        public string OwnershipStatus{ get; set; }
        /// <summary>
        /// [PurchasedFrom] from bEMEM
        /// </summary>
        public string PurchasedFrom { get; set; }
        /// <summary>
        /// [PurchDate] from bEMEM
        /// </summary>
        public DateTime? PurchasedDate { get; set; }
        /// <summary>
        /// [PurchasePrice] from bEMEM
        /// </summary>
        public decimal PurchasedPrice { get; set; }

        /// <summary>
        /// [ReplCost] from bEMEM
        /// </summary>
        public decimal ReplacementCost { get; set; }

        /// <summary>
        /// [SoldDate] from bEMEM
        /// </summary>
        public DateTime? SoldDate { get; set; }

        /// <summary>
        /// APCo is selected by the query but not joined to anything; it is carried as a plain
        /// nullable company number.
        /// </summary>
        public int? APCo { get; set; }

        /// <summary>
        /// [LeasedFrom] from bEMEM
        /// </summary>
        public int? LeasedFromVendorCode { get; set; }
        /// <summary>
        /// VendorGroup is not selected by the query, so it stays null after loading even though the
        /// vendor join uses e.VendorGroup.
        /// </summary>
        public int? VendorGroup { get; set; }
        /// <summary>
        /// [KeyID] from bAPVM linked on LeasedFrom and VendorGroup from bEMEM
        /// </summary>
        public int? LeasedFromVendorKeyId { get; set; }

        /// <summary>
        /// [LeaseStartDate] from bEMEM
        /// </summary>
        public DateTime? LeaseStartDate { get; set; }

        /// <summary>
        /// [LeaseEndDate] from bEMEM
        /// </summary>
        public DateTime? LeaseEndDate { get; set; }

        /// <summary>
        /// [Notes] from bEMEM
        /// </summary>
        public string EquipmentNotes { get; set; }

        public static string QueryString()
        {
            // Every join is LEFT, so equipment with no job, operator, vendor or category still
            // loads, with the matching KeyID columns null. The aliases must match property names
            // exactly because Dapper maps by column name. OwnershipStatus falls back to 'N' so the
            // required single-char property is never null.
            return @"SELECT e.EMCo [Company],
 e.Equipment [EquipmentCode],
 e.Description [Description],
 e.VINNumber [VINSerialNumber],
 e.Manufacturer [Make],
 e.Model [Model],
 e.ModelYr [Year],
 e.Type [Type],
 e.Status [Status],
 e.Category [CategoryCode],
 e.Department [DepartmentCode],
 e.Location [LocationCode],
 e.Shop [Shop],
 e.RevenueCode [RevCode],
 e.JCCo [JCCo],
 e.Job [JobCode],
 e.UsageCostType [UsageCostTypeCode],
 e.JobDate [DateJobAssigned],
 e.LastUsedDate [DateOfLastUsage],
 e.LicensePlateNo [LicenseNumber],
 e.LicensePlateState [LicenseState],
e.LicensePlateExpDate [LicenseExpirationDate],
 e.IRPFleet [LicenseIRPFleetNumber],
 e.IFTAState [LicenseIFTAState],
 e.HourReading [MeterHourValue],
 e.HourDate [MeterHourReadingDate],
 e.ReplacedHourReading [MeterReplacedHourReadingValue],
 e.ReplacedHourDate [MeterReplacedHourReadingDate],
 e.OdoReading [OdoMeterValue],
 e.OdoDate [MeterOdoReadingDate],
 e.ReplacedOdoReading [MeterReplacedOdoReadingValue],
e.ReplacedOdoDate [MeterReplacedOdoReadingDate],
 e.FuelUsed [FuelUsed],
 e.LastFuelDate [FuelDate],
 ISNULL(OwnershipStatus, 'N')  [OwnershipStatus],
 e.PurchasedFrom [PurchasedFrom],
 e.PurchDate [PurchasedDate],
 e.PurchasePrice [PurchasedPrice],
 e.ReplCost [ReplacementCost],
 e.SoldDate [SoldDate],
 e.APCo [APCo],
 e.LeasedFrom [LeasedFromVendorCode],
e.LeaseStartDate [LeaseStartDate],
 e.LeaseEndDate [LeaseEndDate],
 e.Notes [EquipmentNotes],
 e.KeyID [KeyId],
 j.KeyID  [JobKeyID],
 em.KeyID  [EmployeeKeyID],
 e.PRCo [PRCo],
 e.Operator [OperatorCode],
 v.KeyID  [LeasedFromVendorKeyId],
c.KeyID  [CategoryKeyID]
FROM bEMEM e
LEFT JOIN bJCJM j on j.JCCo = e.JCCo AND j.Job = e.Job
LEFT JOIN bHRRM em ON e.Operator = em.PREmp AND e.PRCo = em.PRCo
LEFT JOIN bAPVM v ON v.Vendor = e.LeasedFrom AND v.VendorGroup = e.VendorGroup
LEFT JOIN bEMCM c ON c.EMCo = e.EMCo AND c.Category = e.Category
 WHERE e.EMCo IN @Companies";
            
        }

    }
}
