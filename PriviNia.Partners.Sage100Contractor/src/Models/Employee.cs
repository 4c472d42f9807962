/*
 * Holds one employee in the service database. The mapper sets both Id and ObjectRef from the
 * company row's record number. Sage100EmployeeRepository finds records through ObjectRef, the
 * member marked PrimaryIdentifier.
 */
using PriviNia.Core.ObjectRepository;

namespace PriviNia.Partners.Sage100Contractor.Models
{
    /// <summary>
    /// An employee; ObjectRef holds the employee number, by which the repository finds it.
    /// </summary>
    public class Employee : Sage100ContractorBase, IObjectRef
    {
        /// <summary>
        /// This is the repository's lookup key. For a row with record number 120 it holds "120",
        /// the same value as Id.
        /// </summary>
        [PrimaryIdentifier]
        public string ObjectRef { get; set; }

        public string LastName { get; set; }
        public string FirstName { get; set; }
        public string MiddleName { get; set; }

        public string Addr1 { get; set; }
        public string Addr2 { get; set; }
        public string City { get; set; }
        public string State { get; set; }
        public string PostalCode { get; set; }

        public string Phone { get; set; }
        public string Mobile { get; set; }
        public string Email { get; set; }

        /// <summary>
        /// Dates and pay amounts are held as text here rather than as typed values.
        /// </summary>
        public string BirthDate { get; set; }
        public string HiredDate { get; set; }
        public string InactiveDate { get; set; }
        public string Gender { get; set; }

        public string WorkersCompCodeRef { get; set; }
        public string UseEmployeeCompCode { get; set; }
        public string PaygroupRef { get; set; }
        public string RegularPayAmount { get; set; }
        public string OvertimePayAmount { get; set; }
        public string PremiumPayAmount { get; set; }
        public string Salary { get; set; }

        public string Memo { get; set; }
    }
}
