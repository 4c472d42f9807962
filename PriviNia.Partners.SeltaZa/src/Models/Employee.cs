/*
 * Holds one employee record: personal and contact data, pay rates, tax settings and employment
 * codes, on top of the shared SeltaZaBase columns. Four references come as a code string, an
 * Entity Framework navigation property and a nullable int that ForeignKey names as the
 * navigation's key; EmployeeMC3 has only the navigation and key. Nothing in this class keeps a
 * code string and its key in step. Because every key is int?, each link is optional.
 */
using System;
using System.ComponentModel.DataAnnotations.Schema;
using PriviNia.Core.RecordProcessor;

namespace PriviNia.Partners.SeltaZa.Models
{
    public class Employee : SeltaZaBase
    {
        public string FirstName { get; set; }
        public string MiddleName { get; set; }
        public string LastName { get; set; }
        public string StreetAddress { get; set; }
        public string Address { get; set; }
        public string City { get; set; }
        public string State { get; set; }
        public string ZipCode { get; set; }
        public string Phone { get; set; }
        public string MobilePhone { get; set; }
        /// <summary>
        /// AnnualPayRate, HourlyRate and SalaryAmount are all nullable, so null means no value was
        /// given rather than zero.
        /// </summary>
        public decimal? AnnualPayRate { get; set; }
        public string Sex { get; set; }
        public DateTime? EffectiveDate { get; set; }
        public string Title { get; set; }
        public string EmploymentStatus { get; set; }
        public string EmployeeWorkClass { get; set; }
        public string WorkerCompCode { get; set; }
        public DateTime? EmployeeDateList1 { get; set; }
        public DateTime? EmployeeDateList3 { get; set; }
        public string CostCenter { get; set; }
        public string Race { get; set; }
        public string PayType { get; set; }
        public string PayFrequencyFlag { get; set; }
        public decimal? HourlyRate { get; set; }
        public decimal? SalaryAmount { get; set; }
        public string SubjectToFedTax { get; set; }
        public string FedFilingStatus { get; set; }
        public Int32? FedExemptions { get; set; }
        public string StateTaxCode { get; set; }
        public string SubjectToStateTax { get; set; }
        public string StateFilingStatus { get; set; }
        public Int32? StateExemptions { get; set; }
        public string MaritalStatus { get; set; }
        /// <summary>
        /// BirthDate is held as a string, unlike EffectiveDate, so no date parsing or validation
        /// happens here.
        /// </summary>
        public string BirthDate { get; set; }
        public string SocialSecurity { get; set; }
        public string EmployeeEmail { get; set; }
        public string EmployeeExtension { get; set; }

        public string Department_Code { get; set; }
        /// <summary>
        /// ForeignKey(nameof(PrDepartmentSdbId)) ties this navigation to the int? below; nameof
        /// keeps the link correct if that property is renamed.
        /// </summary>
        [ForeignKey(nameof(PrDepartmentSdbId))]
        public PrDepartment PrDepartment { get; set; }
        public int? PrDepartmentSdbId { get; set; }
        public string Union_Code { get; set; }
        [ForeignKey(nameof(UnionSdbId))]
        public Union Union { get; set; }
        public int? UnionSdbId { get; set; }
        public string Wage_Class { get; set; }
        [ForeignKey(nameof(WageClassSdbId))]
        public WageClass WageClassModel { get; set; }
        public int? WageClassSdbId { get; set; }
        public string Occupation { get; set; }
        public string Trade { get; set; }
        public string Supervisor_Code { get; set; }
        [ForeignKey(nameof(SupervisorSdbId))]
        public virtual SupervisorEmployees Supervisor { get; set; }
        public int? SupervisorSdbId { get; set; }
        [ForeignKey(nameof(EmployeeMc3SdbId))]
        public virtual EmployeeMC3 EmployeeMC3 { get; set; }
        public int? EmployeeMc3SdbId { get; set; }

        [DoNotUpdate]
        public string PurposedEmployeeCode { get; set; }
        [DoNotUpdate]
        public string OriginEmployeeId { get; set; }

        /// <summary>
        /// Both flags are non-nullable bools, so a new Employee starts with false for each.
        /// </summary>
        public Boolean ReHired { get; set; }
        public Boolean SkipPayrollUpsert { get; set; }

        public Employee()
        {
        }
    }
}
