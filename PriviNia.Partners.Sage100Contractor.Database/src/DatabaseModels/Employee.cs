/*
 * Maps one row of the employ table to a flat object through data-annotation Table and Column
 * attributes, one property per column. Every property is a string, including those named for
 * dates, amounts, rates and flags, so this class holds values as text and does no parsing or
 * formatting. There are no methods, defaults or checks, and every property starts as null until
 * set. Property names often differ from column names, so the Column attribute, not the property
 * name, decides which column a value belongs to.
 */
using System.ComponentModel.DataAnnotations.Schema;

namespace PriviNia.Partners.Sage100Contractor.Database.DatabaseModels
{
    /// <summary>
    /// The table name includes square brackets, the SQL Server identifier quoting form, and every
    /// Column name in this class uses the same form, so new columns should keep it to stay
    /// consistent with the rest.
    /// </summary>
    [Table("[employ]")]
    public class Employee
    {
        /// <summary>
        /// No Key attribute marks any property of this class, so which column serves as the row
        /// identity is left to the code that uses it.
        /// </summary>
        [Column("[recnum]")]
        public string Recnum { get; set; }

        [Column("[lstnme]")]
        public string LastName { get; set; }

        [Column("[fstnme]")]
        public string FirstName { get; set; }

        [Column("[midini]")]
        public string MiddleName { get; set; }

        [Column("[status]")]
        public string EmployeeStatus { get; set; }

        [Column("[addrs1]")]
        public string Addr1 { get; set; }

        [Column("[addrs2]")]
        public string Addr2 { get; set; }

        [Column("[ctynme]")]
        public string City { get; set; }

        [Column("[state_]")]
        public string State { get; set; }

        [Column("[zipcde]")]
        public string PostalCode { get; set; }

        [Column("[phnnum]")]
        public string Phone { get; set; }

        [Column("[pagnum]")]
        public string Pager { get; set; }

        [Column("[faxnum]")]
        public string Fax { get; set; }

        [Column("[cllphn]")]
        public string Mobile { get; set; }

        [Column("[homnum]")]
        public string HomePhone { get; set; }

        [Column("[e_mail]")]
        public string Email { get; set; }

        [Column("[socsec]")]
        public string SSN { get; set; }

        [Column("[eqpnum]")]
        public string EquipmentRef { get; set; }

        /// <summary>
        /// From here to LastRaiseDate the date columns are strings, unlike Job, which types its
        /// dates as DateTime?; comparing or sorting them needs parsing first, and text order
        /// matches date order only if the stored format does.
        /// </summary>
        [Column("[dtebth]")]
        public string BirthDate { get; set; }

        [Column("[dtehre]")]
        public string HiredDate { get; set; }

        [Column("[dteina]")]
        public string InactiveDate { get; set; }

        [Column("[lstrse]")]
        public string LastRaiseDate { get; set; }

        [Column("[gender]")]
        public string Gender { get; set; }

        [Column("[mrtsts]")]
        public string MaritalStatus { get; set; }

        [Column("[hertge]")]
        public string Heritage { get; set; }

        [Column("[paypst]")]
        public string PositionRef { get; set; }

        [Column("[wrkcmp]")]
        public string WorkersCompCodeRef { get; set; }

        /// <summary>
        /// UseEmployeeCompCode, NoCertifiedReporting and the other yes/no-named properties further
        /// down (WasI9VerificationReceived, OvertimeExempt, UsesDirectDeposit and the W2 marks) are
        /// strings, not bool, so whatever encoding the column stores passes through unchanged.
        /// </summary>
        [Column("[empcmp]")]
        public string UseEmployeeCompCode { get; set; }

        [Column("[crtrpt]")]
        public string NoCertifiedReporting { get; set; }

        [Column("[taxste]")]
        public string TaxState { get; set; }

        [Column("[payprd]")]
        public string PayPeriod { get; set; }

        [Column("[paygrp]")]
        public string PaygroupRef { get; set; }

        /// <summary>
        /// The three pay rates map to columns payrt1 to payrt3 in order: regular, overtime,
        /// premium. Like Salary and AdvancesDue, they are strings and must be parsed before any
        /// arithmetic.
        /// </summary>
        [Column("[payrt1]")]
        public string RegularPayAmount { get; set; }

        [Column("[payrt2]")]
        public string OvertimePayAmount { get; set; }

        [Column("[payrt3]")]
        public string PremiumPayAmount { get; set; }

        [Column("[salary]")]
        public string Salary { get; set; }

        [Column("[advdue]")]
        public string AdvancesDue { get; set; }

        [Column("[accsck]")]
        public string SickTimeAccruedHours { get; set; }

        [Column("[sckrte]")]
        public string SickTimeAccrualRate { get; set; }

        [Column("[sckmth]")]
        public string SickTimeCalcMethod { get; set; }

        [Column("[accvac]")]
        public string VacationAccruedHours { get; set; }

        [Column("[vacrte]")]
        public string VacationAccrualRate { get; set; }

        [Column("[vacmth]")]
        public string VacationCalcMethod { get; set; }

        [Column("[usrdf1]")]
        public string UserDefined1 { get; set; }

        [Column("[usrdf2]")]
        public string UserDefined2 { get; set; }

        [Column("[loctax]")]
        public string LocalPayrollTaxDistrictRef { get; set; }

        [Column("[uninum]")]
        public string UnionRef { get; set; }

        [Column("[ntetxt]")]
        public string Memo { get; set; }

        [Column("[imgfle]")]
        public string ImageFile { get; set; }

        [Column("[i9verf]")]
        public string WasI9VerificationReceived { get; set; }

        [Column("[exmovr]")]
        public string OvertimeExempt { get; set; }

        [Column("[emptyp]")]
        public string EmployeeType { get; set; }

        [Column("[comisn]")]
        public string SalesCommmissionRate { get; set; }

        /// <summary>
        /// Bank accounts 1 to 4 each use five columns: number, routing number, prenote status, type
        /// and deposit amount. Account 1's column names carry no digit (actnum, rtnmbr, prente,
        /// acttyp, depamt), while accounts 2 to 4 append or embed 2, 3 or 4, so a loop over the
        /// accounts cannot build every column name from one pattern.
        /// </summary>
        [Column("[actnum]")]
        public string BankAccount1Number { get; set; }

        [Column("[rtnmbr]")]
        public string BankAccount1RoutingNumber { get; set; }

        [Column("[prente]")]
        public string BankAccount1PrenoteStatus { get; set; }

        [Column("[acttyp]")]
        public string BankAccount1Type { get; set; }

        [Column("[depamt]")]
        public string BankAccount1DepositAmount { get; set; }
        
        [Column("[actnm2]")]
        public string BankAccount2Number { get; set; }

        [Column("[rtnmb2]")]
        public string BankAccount2RoutingNumber { get; set; }

        [Column("[prent2]")]
        public string BankAccount2PrenoteStatus { get; set; }

        [Column("[acttp2]")]
        public string BankAccount2Type { get; set; }

        [Column("[dp2amt]")]
        public string BankAccount2DepositAmount { get; set; }

        [Column("[actnm3]")]
        public string BankAccount3Number { get; set; }

        [Column("[rtnmb3]")]
        public string BankAccount3RoutingNumber { get; set; }

        [Column("[prent3]")]
        public string BankAccount3PrenoteStatus { get; set; }

        [Column("[acttp3]")]
        public string BankAccount3Type { get; set; }

        [Column("[dp3amt]")]
        public string BankAccount3DepositAmount { get; set; }

        [Column("[actnm4]")]
        public string BankAccount4Number { get; set; }

        [Column("[rtnmb4]")]
        public string BankAccount4RoutingNumber { get; set; }

        [Column("[prent4]")]
        public string BankAccount4PrenoteStatus { get; set; }

        [Column("[acttp4]")]
        public string BankAccount4Type { get; set; }

        [Column("[dp4amt]")]
        public string BankAccount4DepositAmount { get; set; }

        [Column("[dirdep]")]
        public string UsesDirectDeposit { get; set; }
        
        [Column("[retchk]")]
        public string MarkRetirementPlanOnW2 { get; set; }

        /// <summary>
        /// The four rate types follow the same naming split as the accounts: rtetyp with no digit
        /// for type 1, then rtetp2 to rtetp4.
        /// </summary>
        [Column("[rtetyp]")]
        public string DirectDepositRateType1 { get; set; }

        [Column("[rtetp2]")]
        public string DirectDepositRateType2 { get; set; }

        [Column("[rtetp3]")]
        public string DirectDepositRateType3 { get; set; }

        [Column("[rtetp4]")]
        public string DirectDepositRateType4 { get; set; }

        [Column("[sckchk]")]
        public string MarkThirdPartySickPayOnW2 { get; set; }
    }
}
