/*
 * Turns rows of the HRRM employee table, left-joined to HRPC for a job title, into Employee
 * objects. QueryString supplies the SELECT, and the DataRow constructor reads the column names
 * that query returns, so a row from that query can be passed with an organization id to build one
 * employee. The variant with a where clause ends in "WHERE m.HRCo {0} ", leaving the caller to
 * format in the comparison on company.
 */
using System;
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;
using System.Linq;
using SqlHelper;

namespace PriviNia.Partners.Viewpoint.Models
{
    public class Employee : ViewpointRecordBase
    {
        public int EmployeeCode { get; set; }

        public string FirstName { get; set; }

        public string LastName { get; set; }

        /// <summary>
        /// Stored as one required character in a char column.
        /// </summary>
        [MaxLength(1)]
        [Column(TypeName = "char")]
        [Required]
        public string Sex { get; set; }

        public Address Address { get; set; }

        public string Email { get; set; }

        public DateTime? DateBirthed { get; set; }

        public DateTime? DateHired { get; set; }

        public DateTime? DateTerminated { get; set; }

        public bool IsActive { get; set; }

        public int PRCompany { get; set; }
        public int? PREmployeeNumber { get; set; }
        public int? PayrollGroup { get; set; }
        public string PayrollDepartment { get; set; }

        /// <summary>
        /// The query selects PositionCode and p.JobTitle; the row constructor assigns JobTitle.
        /// PositionCode is text in the database and stays unassigned, as this int column cannot
        /// hold it.
        /// </summary>
        public int? PositionCode { get; set; }
        public string JobTitle { get; set; }
        public string Status { get; set; }

        public Employee()
        {
        }

        /// <summary>
        /// Each column name read below must exist in the row. Nullable dates and numbers go through
        /// the FromDBNull conversions, so a database null stays null instead of becoming a default
        /// value.
        /// </summary>
        public Employee(System.Data.DataRow dr, Int32 organizationId)
        {
            OrganizationId = organizationId;
            EmployeeCode = DBConv.FromDBInt( dr["HRRef"] );
            // Company, OrganizationId and KeyId are not declared in this class and come from
            // ViewpointRecordBase.
            Company = DBConv.FromDBTinyInt( dr["HRCo"] );
            // The value is turned into a string with ToString before conversion, so a DBNull
            // reaches FromDBString as an empty string. LastName below passes the raw value
            // instead.
            FirstName = DBConv.FromDBString(dr["FirstName"].ToString());
            LastName = DBConv.FromDBString( dr["LastName"] );
            Sex = DBConv.FromDBChar( dr["Sex"] );
            // The sixth and eighth Address arguments are always null here because the query
            // selects no columns for them.
            Address = new Address(DBConv.FromDBString(dr["Address"]),
                            DBConv.FromDBString(dr["Address2"]),
                            DBConv.FromDBString(dr["City"]),
                            DBConv.FromDBString(dr["State"]),
                            DBConv.FromDBString(dr["Zip"]),
                            null,
                            DBConv.FromDBString(dr["Phone"]),
                            null);
            Email = DBConv.FromDBString( dr["Email"] );

            DateHired = DBConv.FromDBNullDateTime(dr["HireDate"]);
            DateTerminated = DBConv.FromDBNullDateTime(dr["TermDate"]);
            DateBirthed = DBConv.FromDBNullDateTime(dr["BirthDate"]);

            IsActive = DBConv.FromDBYN( dr["ActiveYN"] );
            PRCompany = DBConv.FromDBTinyInt(dr["PRCo"]);
            PREmployeeNumber = DBConv.FromDBNullInt(dr["PREmp"]);
            PayrollGroup = DBConv.FromDBNullTinyInt(dr["PRGroup"]);
            PayrollDepartment = DBConv.FromDBString(dr["PRDept"]);
            Status = DBConv.FromDBString(dr["STATUS"]);
            // JobTitle comes from the LEFT JOIN, so it is null in the row when no HRPC record
            // matches both PositionCode and HRCo.
            JobTitle = DBConv.FromDBString(dr["JobTitle"]);

            KeyId = DBConv.FromDBBigInt(dr["KeyID"]);
        }

        /// <summary>
        /// Both strings select the same columns. Only the first appends the company filter
        /// placeholder.
        /// </summary>
        public static string QueryString(bool includeWhereClause = true)
        {
            if (includeWhereClause)
                return @"SELECT m.HRCo, m.HRRef, m.PRCo, m.PREmp, m.LastName, m.FirstName, m.Address, m.Address2, m.City, m.State, m.Zip, m.Phone, m.Email,
                m.Sex, m.BirthDate, m.HireDate, m.TermDate, m.ActiveYN, m.PRGroup, m.PRDept, m.Status, m.PositionCode, p.JobTitle, m.KeyID FROM HRRM m 
                 LEFT JOIN HRPC p ON (p.PositionCode = m.PositionCode AND  p.HRCo = m.HRCo)  WHERE m.HRCo {0} ";
            return @"SELECT m.HRCo, m.HRRef, m.PRCo, m.PREmp, m.LastName, m.FirstName, m.Address, m.Address2, m.City, m.State, m.Zip, m.Phone, m.Email,
                m.Sex, m.BirthDate, m.HireDate, m.TermDate, m.ActiveYN, m.PRGroup, m.PRDept, m.Status, m.PositionCode, p.JobTitle, m.KeyID FROM HRRM m 
                 LEFT JOIN HRPC p ON (p.PositionCode = m.PositionCode AND  p.HRCo = m.HRCo) ";
        }
    }
}
