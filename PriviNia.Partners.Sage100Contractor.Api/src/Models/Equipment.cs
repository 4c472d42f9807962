/*
 * Holds one equipment record as flat string properties covering identity, loan and depreciation
 * details, billing and cost rates for operated, standby and idle use, itemised cost amounts, and
 * usage totals. All values are untyped text, so no numeric or date checks happen here. Unlike
 * Employee, Job and Vendor, it is not marked with IApiModRq, only with IApiAddRq, IApiQryRq and
 * IObjectId.
 */
namespace PriviNia.Partners.Sage100Contractor.Api.Models
{
    public class Equipment : ApiModelBase, IApiAddRq, IApiQryRq, IObjectId
    {

        public string ObjectID { get; set; }

        public string Desc { get; set; }

        public string Name { get; set; }

        public string SerialNumber { get; set; }

        public string LicenseNumber { get; set; }

        public string PUCNumber { get; set; }

        public string LoanNumber { get; set; }

        /// <summary>
        /// Plain string reference; unlike the ToXml models, no ObjectIDRef wrapper supplies an
        /// empty-string default.
        /// </summary>
        public string LenderRef { get; set; }

        public string PurchasedDate { get; set; }

        public string NextDueDate { get; set; }

        public string LoanType { get; set; }

        public string LoanInterestRate { get; set; }

        public string LoanPaymentAmount { get; set; }

        public string MonthlyDepreciationAmount { get; set; }

        public string DepreciationAccountRef { get; set; }

        public string InterestAccountRef { get; set; }

        public string DepartmentRef { get; set; }

        /// <summary>
        /// Carries no [XmlIgnore], unlike Job.ClientRef_ServiceId, so an XmlSerializer would write
        /// it alongside DepartmentRef; nothing ties the two values together.
        /// </summary>
        public string DepartmentRef_ServiceId { get; set; }

        public string UserDefined1 { get; set; }

        public string UserDefined2 { get; set; }

        public string LastLocation { get; set; }

        /// <summary>
        /// Rates come in operated, standby and idle triples, followed further down by daily, weekly
        /// and monthly billing triples. Each is independent text, and no relation between them is
        /// enforced.
        /// </summary>
        public string OperatedBillingRate { get; set; }

        public string OperatedCostRate { get; set; }

        public string StandbyBillingRate { get; set; }

        public string StandbyCostRate { get; set; }

        public string IdleBillingRate { get; set; }

        public string IdleCostRate { get; set; }

        public string TotalHours { get; set; }

        public string TotalMiles { get; set; }

        public string EquipmentTypeRef { get; set; }

        public string EquipmentTypeRef_ServiceId { get; set; }

        public string BeginningDate { get; set; }

        public string EndingDate { get; set; }

        /// <summary>
        /// Beginning and ending values and dates are separate strings; nothing requires EndingDate
        /// to follow BeginningDate.
        /// </summary>
        public string BeginningValueAmount { get; set; }

        public string EndingValueAmount { get; set; }

        public string InsuranceAmount { get; set; }

        public string LoanInterestAmount { get; set; }

        public string TaxLicenseFeesAmount { get; set; }

        public string InspectionAmount { get; set; }

        public string OverhaulAmount { get; set; }

        public string StorangeAmount { get; set; }

        public string InvestedCapitalAmount { get; set; }

        public string MiscellaneousAmount { get; set; }

        public string Unit { get; set; }

        public string EstimatedUse { get; set; }

        public string FuelUnitCostAmount { get; set; }

        public string TiresUnitCostAmount { get; set; }

        public string MiscellaneousUnitCostAmount { get; set; }

        public string OtherAmount { get; set; }

        public string LastPostedDate { get; set; }

        public string Memo { get; set; }

        public string ImageFile { get; set; }

        public string FluidChangeAmount { get; set; }

        public string MinorRepairAmount { get; set; }

        public string OilChangeAmount { get; set; }

        public string MobilizationBillingRate { get; set; }

        public string DailyOperatedBillingRate { get; set; }

        public string DailyStandbyBillingRate { get; set; }

        public string DailyIdleBillingRate { get; set; }

        public string WeeklyOperatedBillingRate { get; set; }

        public string WeeklyStandbyBillingRate { get; set; }

        public string WeeklyIdleBillingRate { get; set; }

        public string MonthlyOperatedBillingRate { get; set; }

        public string MonthlyStandbyBillingRate { get; set; }

        public string MonthlyIdleBillingRate { get; set; }

        public string EquipmentStatus { get; set; }

        /// <summary>
        /// These acquisition totals sit beside TotalHours and TotalMiles with no check relating
        /// them.
        /// </summary>
        public string AcquisitionTotalHours { get; set; }

        public string AcquisitionTotalMiles { get; set; }

    }
}
