/*
 * Holds an employee row: identity, contact and address text, employment dates, pay, and links such
 * as cost center, department, class, supervisor and union.
 */
namespace PriviNia.Core.ConformedDbModels
{
    /// <summary>
    /// Represents a Employee in your source ERP.
    /// </summary>
    public class Employee : ConformedBase
    {
        public string Number { get; set; }
        public string FirstName { get; set; }
        public string LastName { get; set; }
        public string Email { get; set; }
        /// <summary>
        /// IsActive and IsTWUser are non-nullable, so they read false when never set. Management
        /// below is bool? and can stay null.
        /// </summary>
        public bool IsActive { get; set; }
        public string Phone { get; set; }
        public System.DateTime? DateHired { get; set; }
        public System.DateTime? DateTerminated { get; set; }
        public string BarCode { get; set; }
        /// <summary>
        /// Address_Id links an address, while Address1 through Country also hold flat address text;
        /// nothing here keeps the two in step.
        /// </summary>
        public int? Address_Id { get; set; }
        public bool IsTWUser { get; set; }
        public string MiddleName { get; set; }
        public string Address1 { get; set; }
        public string Address2 { get; set; }
        public string City { get; set; }
        public string State { get; set; }
        public string Zip { get; set; }
        public string Phone2 { get; set; }
        public System.DateTime? DateOfBirth { get; set; }
        public string Gender { get; set; }
        public decimal? Salary { get; set; }
        public string Notes { get; set; }
        public string DisplayName { get; set; }
        public string Title { get; set; }
        /// <summary>
        /// Department is free text; Department_Id further down is a separate nullable link and is
        /// not derived from it.
        /// </summary>
        public string Department { get; set; }
        public string PrimaryEmail { get; set; }
        public string Country { get; set; }
    
        public int? CostCenter_Id { get; set; }
        public int? Department_Id { get; set; }
        public string Description { get; set; }
        public System.DateTime? EffectiveDate { get; set; }
        public int? EmployeeClass_Id { get; set; }
        public bool? Management { get; set; }
        public string Occupation { get; set; }
        public string Shift { get; set; }
        public string Trade { get; set; }
        public int? Supervisor_Id { get; set; }
        public int? Union_Id { get; set; }
    }
}
