/*
 * Maps one row of the Vista equipment query into an Equipment record that also keeps the raw codes
 * that link it to a category, job, operator and leasing vendor. QueryString supplies the SELECT
 * over EMEM, with left joins to JCJMPM and bPREH. The DataRow constructor reads the columns that
 * query returns by name, so the two must change together. The joins add JobKeyID and EmployeeKeyID
 * aliases, which the constructor turns into nullable ints. The constructor leaves the navigation
 * properties and their _Id columns unset; it fills only codes and key IDs from the row.
 */
using PriviNia.Core.Contracts;
using System;
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;
using System.Data;
using SqlHelper;

namespace PriviNia.Partners.Viewpoint.Models
{
    /// <summary>
    /// The four dependencies match the four navigation properties below: Category, Job, Operator
    /// and LeasedFromVendor.
    /// </summary>
    [DependentOn(typeof(EquipmentCategory))]
    [DependentOn(typeof(Job))]
    [DependentOn(typeof(Employee))]
    [DependentOn(typeof(Vendor))]
    public class Equipment : ViewpointRecordBase
    {
        #region public properties
        public string EquipmentCode { get; set; }
        public string Description { get; set; }
        public string VINSerialNumber { get; set; }
        public string Make { get; set; }
        public string Model { get; set; }
        public string Year { get; set; }

        /// <summary>
        /// MaxLength(1) with a char column type and Required stores one mandatory character; the
        /// constructor fills it from the Type column through FromDBChar, and Status and
        /// OwnershipStatus follow the same pattern.
        /// </summary>
        [MaxLength(1)]
        [Column(TypeName = "char")]
        [Required]
        public string Type { get; set; }

        [MaxLength(1)]
        [Column(TypeName = "char")]
        [Required]
        public string Status { get; set; }

        /// <summary>
        /// The ForeignKey attribute ties Category to Category_Id; the constructor sets neither of
        /// them, only CategoryCode from the Category column.
        /// </summary>
        [ForeignKey("Category_Id")]
        public EquipmentCategory Category { get; set; }
        public int? Category_Id { get; set; }
        public string CategoryCode { get; set; }
        public string DepartmentCode { get; set; }
        public string LocationCode { get; set; }
        public string Shop { get; set; }
        public string RevCode { get; set; }
        public int? PRCo { get; set; }

        /// <summary>
        /// Operator is bound to Operator_Id; the row supplies OperatorCode instead, plus
        /// EmployeeKeyID through the bPREH join.
        /// </summary>
        [ForeignKey("Operator_Id")]
        public Employee Operator { get; set; }
        public int? Operator_Id { get; set; }
        public int? OperatorCode { get; set; }
        public int? EmployeeKeyID { get; set; }
        public int? JCCo { get; set; }

        /// <summary>
        /// Job is bound to Job_Id; the row supplies JobCode and JCCo instead, plus JobKeyID from
        /// the JCJMPM join.
        /// </summary>
        [ForeignKey("Job_Id")]
        public Job Job { get; set; }
        public int? Job_Id { get; set; }
        public string JobCode { get; set; }
        public int? JobKeyID { get; set; }
        public int? UsageCostTypeCode { get; set; }
        public DateTime? DateJobAssigned { get; set; }
        public DateTime? DateOfLastUsage { get; set; }
        public string LicenseNumber { get; set; }
        public string LicenseState { get; set; }
        public DateTime? LicenseExpirationDate { get; set; }
        public string LicenseIRPFleetNumber { get; set; }
        public string LicenseIFTAState { get; set; }
        /// <summary>
        /// Meter, fuel and purchase amounts are non-nullable decimals, unlike the nullable reading
        /// dates beside them.
        /// </summary>
        public decimal MeterHourValue { get; set; }
        public DateTime? MeterHourReadingDate { get; set; }
        public decimal MeterReplacedHourReadingValue { get; set; }
        public DateTime? MeterReplacedHourReadingDate { get; set; }
        public decimal OdoMeterValue { get; set; }
        public DateTime? MeterOdoReadingDate { get; set; }
        public decimal MeterReplacedOdoReadingValue { get; set; }
        public DateTime? MeterReplacedOdoReadingDate { get; set; }
        public decimal FuelUsed { get; set; }
        public DateTime? FuelDate { get; set; }

        [MaxLength(1)]
        [Column(TypeName = "char")]
        [Required]
        public string OwnershipStatus { get; set; }
        public string PurchasedFrom { get; set; }
        public DateTime? PurchasedDate { get; set; }
        public decimal PurchasedPrice { get; set; }
        public decimal ReplacementCost { get; set; }
        public DateTime? SoldDate { get; set; }
        public int? APCo { get; set; }

        /// <summary>
        /// LeasedFromVendor is bound to LeasedFromVendor_Id; the row only gives the LeasedFrom
        /// code, which is read into LeasedFromVendorCode.
        /// </summary>
        [ForeignKey("LeasedFromVendor_Id")]
        public Vendor LeasedFromVendor { get; set; }
        public int? LeasedFromVendor_Id { get; set; }
        public int? LeasedFromVendorCode { get; set; }
        public DateTime? LeaseStartDate { get; set; }
        public DateTime? LeaseEndDate { get; set; }
        public string EquipmentNotes { get; set; }

        #endregion

        #region constructors
        public Equipment() : base()
        {
        }

        /// <summary>
        /// Fills every scalar property from a row produced by QueryString. The DataRow indexer
        /// throws on a missing column, so each name read here must appear in the SELECT list.
        /// organizationId is not in the row; the caller passes it in.
        /// </summary>
        public Equipment(DataRow dr, int organizationId) : this()
        {
            OrganizationId = organizationId;
            Company = DBConv.FromDBTinyInt(dr["EMCo"]);
            // nameof(Equipment) evaluates to "Equipment", which is the e.Equipment column, so
            // renaming the class would change the column that is read. nameof(Category),
            // nameof(Operator) and nameof(Job) below work the same way: they name types or
            // properties but select the Category, Operator and Job columns.
            EquipmentCode = DBConv.FromDBString(dr[nameof(Equipment)]);
            Description = DBConv.FromDBString(dr[nameof(Description)] ?? "");
            VINSerialNumber = DBConv.FromDBString(dr["VINNumber"]);
            Make = DBConv.FromDBString(dr["Manufacturer"]);
            Model = DBConv.FromDBString(dr[nameof(Model)]);
            // ModelYr is converted with ToString before the string converter, so Year holds its
            // text form whatever the column's type.
            Year = DBConv.FromDBString(dr["ModelYr"].ToString());
            Type = DBConv.FromDBChar(dr[nameof(Type)]);
            Status = DBConv.FromDBChar(dr[nameof(Status)]);
            CategoryCode = DBConv.FromDBString(dr[nameof(Category)]);
            DepartmentCode = DBConv.FromDBString(dr["Department"]);
            LocationCode = DBConv.FromDBString(dr["Location"]);
            Shop = DBConv.FromDBString(dr[nameof(Shop)]);
            RevCode = DBConv.FromDBString(dr["RevenueCode"]);
            // PRCo and, further down, Operator are the pair of columns that the bPREH join matches
            // on.
            PRCo = DBConv.FromDBNullTinyInt(dr[nameof(PRCo)]);
            OperatorCode = DBConv.FromDBNullInt(dr[nameof(Operator)]);
            JCCo = DBConv.FromDBNullTinyInt(dr[nameof(JCCo)]);
            JobCode = DBConv.FromDBString(dr[nameof(Job)]);
            UsageCostTypeCode = DBConv.FromDBNullTinyInt(dr["UsageCostType"]);
            DateJobAssigned = DBConv.FromDBNullDateTime(dr["JobDate"]);
            DateOfLastUsage = DBConv.FromDBNullDateTime(dr["LastUsedDate"]);
            LicenseNumber = DBConv.FromDBString(dr["LicensePlateNo"]);
            LicenseState = DBConv.FromDBString(dr["LicensePlateState"]);
            LicenseExpirationDate = DBConv.FromDBNullDateTime(dr["LicensePlateExpDate"]);
            LicenseIRPFleetNumber = DBConv.FromDBString(dr["IRPFleet"]);
            LicenseIFTAState = DBConv.FromDBString(dr["IFTAState"]);
            MeterHourValue = DBConv.FromDBNumeric(dr["HourReading"]);
            MeterHourReadingDate = DBConv.FromDBNullDateTime(dr["HourDate"]);
            MeterReplacedHourReadingValue = DBConv.FromDBNumeric(dr["ReplacedHourReading"]);
            MeterReplacedHourReadingDate = DBConv.FromDBNullDateTime(dr["ReplacedHourDate"]);
            OdoMeterValue = DBConv.FromDBNumeric(dr["OdoReading"]);
            MeterOdoReadingDate = DBConv.FromDBNullDateTime(dr["OdoDate"]);
            MeterReplacedOdoReadingValue = DBConv.FromDBNumeric(dr["ReplacedOdoReading"]);
            MeterReplacedOdoReadingDate = DBConv.FromDBNullDateTime(dr["ReplacedOdoDate"]);
            FuelUsed = DBConv.FromDBNumeric(dr[nameof(FuelUsed)]);
            FuelDate = DBConv.FromDBNullDateTime(dr["LastFuelDate"]);
            OwnershipStatus = DBConv.FromDBChar(dr[nameof(OwnershipStatus)]);
            PurchasedFrom = DBConv.FromDBString(dr[nameof(PurchasedFrom)]);
            PurchasedDate = DBConv.FromDBNullDateTime(dr["PurchDate"]);
            PurchasedPrice = DBConv.FromDBNumeric(dr["PurchasePrice"]);
            ReplacementCost = DBConv.FromDBNumeric(dr["ReplCost"]);
            SoldDate = DBConv.FromDBNullDateTime(dr[nameof(SoldDate)]);
            APCo = DBConv.FromDBNullTinyInt(dr[nameof(APCo)]);
            LeasedFromVendorCode = DBConv.FromDBNullInt(dr["LeasedFrom"]);
            LeaseEndDate = DBConv.FromDBNullDateTime(dr[nameof(LeaseEndDate)]);
            LeaseStartDate = DBConv.FromDBNullDateTime(dr[nameof(LeaseStartDate)]);
            EquipmentNotes = DBConv.FromDBString(dr["Notes"]);
            // KeyID is read as a bigint. EmployeeKeyID and JobKeyID below come from the joined
            // tables and are NULL when the left join found no match.
            KeyId = DBConv.FromDBBigInt(dr["KeyID"]);
            // The property is assigned only when the converter yields a value, so an operator with
            // no employee match leaves EmployeeKeyID null. Convert.ToInt32 throws
            // OverflowException if the bigint key exceeds the int range.
            var employeeKeyID = DBConv.FromDBNullBigInt(dr[nameof(EmployeeKeyID)]);
            if (employeeKeyID != null)
            {
                EmployeeKeyID = Convert.ToInt32(employeeKeyID.Value);
            }
            // The job key is handled the same way: if JCJMPM has no row for this JCCo and Job,
            // JobKeyID stays null.
            var jobKeyID = DBConv.FromDBNullBigInt(dr[nameof(JobKeyID)]);
            if (jobKeyID != null)
            {
                JobKeyID = Convert.ToInt32(jobKeyID.Value);
            }
        }
        #endregion

        #region Queries
        /// <summary>
        /// Returns the equipment SELECT, with or without a trailing filter on EMCo. The {0}
        /// placeholder sits right after the column name, so whatever replaces it must carry the
        /// comparison as well; for example "= 5" yields "WHERE EMCo = 5".
        /// </summary>
        public static string QueryString(bool includeWhereClause = true)
        {
            // The job join matches on both company and job code, and the employee join matches on
            // operator and payroll company. Because both are left joins, equipment with no
            // matching job or employee is still returned, with NULL key aliases.
            if (includeWhereClause) return @"SELECT e.EMCo, e.Equipment, e.Description, e.VINNumber, e.Manufacturer, e.Model, e.ModelYr, e.Type, e.Status, e.Category, 
e.Department, e.Location, e.Shop, e.RevenueCode, e.JCCo, e.Job, e.UsageCostType, e.JobDate, e.LastUsedDate, e.LicensePlateNo, e.LicensePlateState, 
e.LicensePlateExpDate, e.IRPFleet, e.IFTAState, e.HourReading, e.HourDate, e.ReplacedHourReading, e.ReplacedHourDate, e.OdoReading, e.OdoDate, e.ReplacedOdoReading, 
e.ReplacedOdoDate, e.FuelUsed, e.LastFuelDate, e.OwnershipStatus, e.PurchasedFrom, e.PurchDate, e.PurchasePrice, e.ReplCost, e.SoldDate, e.APCo, e.LeasedFrom, 
e.LeaseStartDate, e.LeaseEndDate, e.Notes, e.KeyID, j.KeyID AS JobKeyID, em.KeyID AS EmployeeKeyID, e.PRCo, e.Operator
FROM EMEM e
LEFT JOIN JCJMPM j on j.JCCo = e.JCCo AND j.Job = e.Job
LEFT JOIN bPREH em ON e.Operator = em.Employee AND e.PRCo = em.PRCo WHERE EMCo {0}";

            // Same SELECT without the filter, returning equipment for every company.
            return @"SELECT e.EMCo, e.Equipment, e.Description, e.VINNumber, e.Manufacturer, e.Model, e.ModelYr, e.Type, e.Status, e.Category, 
e.Department, e.Location, e.Shop, e.RevenueCode, e.JCCo, e.Job, e.UsageCostType, e.JobDate, e.LastUsedDate, e.LicensePlateNo, e.LicensePlateState, 
e.LicensePlateExpDate, e.IRPFleet, e.IFTAState, e.HourReading, e.HourDate, e.ReplacedHourReading, e.ReplacedHourDate, e.OdoReading, e.OdoDate, e.ReplacedOdoReading, 
e.ReplacedOdoDate, e.FuelUsed, e.LastFuelDate, e.OwnershipStatus, e.PurchasedFrom, e.PurchDate, e.PurchasePrice, e.ReplCost, e.SoldDate, e.APCo, e.LeasedFrom, 
e.LeaseStartDate, e.LeaseEndDate, e.Notes, e.KeyID, j.KeyID AS JobKeyID, em.KeyID AS EmployeeKeyID, e.PRCo, e.Operator
FROM EMEM e
LEFT JOIN JCJMPM j on j.JCCo = e.JCCo AND j.Job = e.Job
LEFT JOIN bPREH em ON e.Operator = em.Employee AND e.PRCo = em.PRCo";
        }
        #endregion
    }
}
