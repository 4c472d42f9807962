/*
 * Holds one employee record as flat string properties covering identity, contact, payroll, leave
 * accrual and up to four direct-deposit bank accounts. Every value is kept as text with no parsing
 * or checking, including dates, amounts and flags, so its format is whatever the caller or source
 * supplies. References to other records, such as PositionRef, are plain strings here rather than
 * ObjectIDRef wrappers as in the ToXml models. The class derives from ApiModelBase and is marked
 * with IApiAddRq, IApiModRq, IApiQryRq and IObjectId.
 */
using PriviNia.Partners.Sage100Contractor.Api.Models.ToXml;
using PriviNia.Partners.Sage100Contractor.Api.Models.ObjectRefs;

namespace PriviNia.Partners.Sage100Contractor.Api.Models
{
    public class Employee : ApiModelBase, IApiAddRq, IApiModRq, IApiQryRq, IObjectId
    {
        private string _salary;

        /// <summary>
        /// Key of the record; nothing here checks that it is set, non-empty or unique.
        /// </summary>
        public string ObjectID { get; set; }

        public string LastName { get; set; }

        public string FirstName { get; set; }

        public string MiddleName { get; set; }

        public string EmployeeStatus { get; set; }

        public string Addr1 { get; set; }

        public string Addr2 { get; set; }

        public string City { get; set; }

        public string State { get; set; }

        public string PostalCode { get; set; }

        public string Phone { get; set; }

        public string Pager { get; set; }

        public string Fax { get; set; }

        public string Mobile { get; set; }

        public string HomePhone { get; set; }

        public string Email { get; set; }

        public string SSN { get; set; }

        public string EquipmentRef { get; set; }

        /// <summary>
        /// Dates here are free text: unlike WorkDateRef and ARInvoice, no DateTime parsing or
        /// yyyy-MM-dd normalising happens, so a malformed value passes through unchanged.
        /// </summary>
        public string BirthDate { get; set; }

        public string HiredDate { get; set; }

        public string InactiveDate { get; set; }

        public string LastRaiseDate { get; set; }

        public string Gender { get; set; }

        public string MaritalStatus { get; set; }

        public string Heritage { get; set; }

        public string PositionRef { get; set; }

        /// <summary>
        /// Companion of PositionRef; the two are independent strings and nothing keeps them in
        /// step.
        /// </summary>
        public string PositionRef_ServiceId { get; set; }

        public string WorkersCompCodeRef { get; set; }

        public string UseEmployeeCompCode { get; set; }

        public string NoCertifiedReporting { get; set; }

        public string TaxState { get; set; }

        public string PayPeriod { get; set; }

        public string PaygroupRef { get; set; }

        /// <summary>
        /// Pay amounts and rates are strings, so no numeric range or decimal precision is enforced.
        /// </summary>
        public string RegularPayAmount { get; set; }

        public string OvertimePayAmount { get; set; }

        public string PremiumPayAmount { get; set; }

        public string Salary { get; set; }

        public string AdvancesDue { get; set; }

        public string SickTimeAccruedHours { get; set; }

        public string SickTimeAccrualRate { get; set; }

        public string SickTimeCalcMethod { get; set; }

        public string VacationAccruedHours { get; set; }

        public string VacationAccrualRate { get; set; }

        public string VacationCalcMethod { get; set; }

        public string UserDefined1 { get; set; }

        public string UserDefined2 { get; set; }

        public string LocalPayrollTaxDistrictRef { get; set; }

        public string UnionRef { get; set; }

        public string Memo { get; set; }

        public string ImageFile { get; set; }

        public string WasI9VerificationReceived { get; set; }

        public string OvertimeExempt { get; set; }

        public string EmployeeType { get; set; }

        public string SalesCommmissionRate { get; set; }

        /// <summary>
        /// Four bank-account slots share the same five-field pattern: number, routing number,
        /// prenote status, type and deposit amount. DirectDepositRateType1 to 4 further down are
        /// numbered to match them, and slots left null are simply unset.
        /// </summary>
        public string BankAccount1Number { get; set; }

        public string BankAccount1RoutingNumber { get; set; }

        public string BankAccount1PrenoteStatus { get; set; }

        public string BankAccount1Type { get; set; }

        public string BankAccount1DepositAmount { get; set; }

        public string BankAccount2Number { get; set; }

        public string BankAccount2RoutingNumber { get; set; }

        public string BankAccount2PrenoteStatus { get; set; }

        public string BankAccount2Type { get; set; }

        public string BankAccount2DepositAmount { get; set; }

        public string BankAccount3Number { get; set; }

        public string BankAccount3RoutingNumber { get; set; }

        public string BankAccount3PrenoteStatus { get; set; }

        public string BankAccount3Type { get; set; }

        public string BankAccount3DepositAmount { get; set; }

        public string BankAccount4Number { get; set; }

        public string BankAccount4RoutingNumber { get; set; }

        public string BankAccount4PrenoteStatus { get; set; }

        public string BankAccount4Type { get; set; }

        public string BankAccount4DepositAmount { get; set; }

        /// <summary>
        /// Kept as text; nothing links this flag to whether any bank-account slot is filled.
        /// </summary>
        public string UsesDirectDeposit { get; set; }

        public string MarkRetirementPlanOnW2 { get; set; }

        public string DirectDepositRateType1 { get; set; }

        public string DirectDepositRateType2 { get; set; }

        public string DirectDepositRateType3 { get; set; }

        public string DirectDepositRateType4 { get; set; }

        public string MarkThirdPartySickPayOnW2 { get; set; }
    }
}
