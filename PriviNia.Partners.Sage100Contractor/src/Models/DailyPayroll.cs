/*
 * Holds one daily payroll entry with every field as text. The mapper builds it from a universal
 * TimeEntry, writing WorkDate as yyyy-MM-dd and PayType as the enum's number. It reads the entry
 * back by parsing those two strings again, so both must stay in these formats.
 */
namespace PriviNia.Partners.Sage100Contractor.Models
{
    /// <summary>
    /// A daily payroll (time card) line, with the refs and amounts held as text the way the
    /// downloader parses them into the company database.
    /// </summary>
    public class DailyPayroll : Sage100ContractorBase
    {
        /// <summary>
        /// Written with the invariant "yyyy-MM-dd" format and read back with DateTime.Parse. A null
        /// gives default(DateTime), and malformed text throws.
        /// </summary>
        public string WorkDate { get; set; }
        public string EmployeeRef { get; set; }
        public string Desc { get; set; }
        public string ServiceOrderRef { get; set; }
        public string JobRef { get; set; }
        public string PhaseRef { get; set; }
        public string CostCodeRef { get; set; }
        public string RepairedEquipmentRef { get; set; }
        public string LocalPayrollTaxDistrictRef { get; set; }
        public string Certified { get; set; }
        /// <summary>
        /// Holds the PayType enum's integer as text: a pay type whose value is 2 is stored as "2"
        /// and parsed back to (PayType)2. A null maps back to default(PayType).
        /// </summary>
        public string PayType { get; set; }
        public string PaygroupRef { get; set; }
        public string Rate { get; set; }
        /// <summary>
        /// Filled from TimeEntry.Hours and mapped back to Hours, so it holds hours worked.
        /// </summary>
        public string Duration { get; set; }
        public string PieceRate { get; set; }
        public string Pieces { get; set; }
        public string WorkersCompCodeRef { get; set; }
        public string DepartmentRef { get; set; }
        public string OperatedEquipmentRef { get; set; }
        public string OperatedQuantity { get; set; }
        public string CostStandby { get; set; }
        public string CostIdle { get; set; }
        public string RentalUnit { get; set; }
        public string RentalOperated { get; set; }
        public string RentalStandby { get; set; }
        public string RentalIdle { get; set; }
        public string UserDefined1 { get; set; }
        public string Memo { get; set; }
        public string EmployeeAbsenseRef { get; set; }
    }
}
