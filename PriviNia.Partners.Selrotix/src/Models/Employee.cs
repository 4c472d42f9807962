using PriviNia.Partners.Selrotix.Models.RecordBases;
using System;
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;
using System.Linq;

namespace PriviNia.Partners.Selrotix.Models
{
    /// <summary>This class provides methods and properties expected in all service related classes.</summary>
    public class Employee : ViewpointBaseWithCompany
    {
        /// <summary>
        /// [HRRef from bHRRM] data will be loaded in this field.
        /// </summary>
        public int EmployeeCode { get; set; }

        /// <summary>
        /// [FirstName from bHRRM] data will be loaded in this field.
        /// </summary>
        public string FirstName { get; set; }
        /// <summary>
        /// [LastName from bHRRM] data will be loaded in this field.
        /// </summary>
        public string LastName { get; set; }

        /// <summary>
        /// [Sex from bHRRM] data will be loaded in this field.
        /// </summary>
        [Column(TypeName = "char")]
        [MaxLength(1)]
        [Required(AllowEmptyStrings = false)]
        public string Sex { get; set; }

        /// <summary>
        /// [Address from bHRRM] data will be loaded in this field.
        /// </summary>
        public string Address_Address1 { get; set; }
        /// <summary>
        /// [Address2 from bHRRM] data will be loaded in this field.
        /// </summary>
        public string Address_Address2 { get; set; }
        /// <summary>
        /// [City from bHRRM] data will be loaded in this field.
        /// </summary>
        public string Address_City { get; set; }
        /// <summary>
        /// [State from bHRRM] data will be loaded in this field.
        /// </summary>
        public string Address_State { get; set; }
        /// <summary>
        /// [Zip from bHRRM] data will be loaded in this field.
        /// </summary>
        public string Address_ZipCode { get; set; }
        /// <summary>
        /// [Phone from bHRRM] data will be loaded in this field.
        /// </summary>
        public string Address_Phone { get; set; }

        /// <summary>
        /// [n/a] data will be loaded in this field.
        /// </summary>
        public string Address_Fax { get; set; }

        /// <summary>
        /// [n/a] data will be loaded in this field.
        /// </summary>
        public string Address_Country { get; set; }

        /// <summary>
        /// [Email from bHRRM] data will be loaded in this field.
        /// </summary>
        public string Email { get; set; }
        /// <summary>
        /// [BirthDate from bHRRM] data will be loaded in this field.
        /// </summary>
        public DateTime? DateBirthed { get; set; }
        /// <summary>
        /// [HireDate from bHRRM] data will be loaded in this field.
        /// </summary>
        public DateTime? DateHired { get; set; }
        /// <summary>
        /// [TermDate from bHRRM] data will be loaded in this field.
        /// </summary>
        public DateTime? DateTerminated { get; set; }
        /// <summary>
        /// [ActiveYN from bHRRM] data will be loaded in this field.
        /// </summary>
        public bool IsActive { get; set; }

        /// <summary>
        /// [PRCo from bHRRM] data will be loaded in this field.
        /// </summary>
        public int PRCompany { get; set; }
        /// <summary>
        /// [PREmp from bHRRM] data will be loaded in this field.
        /// </summary>
        public int? PREmployeeNumber { get; set; }

        /// <summary>
        /// [PRGroup from bHRRM] data will be loaded in this field.
        /// </summary>
        public int? PayrollGroup { get; set; }

        /// <summary>
        /// [PRDept from bHRRM] data will be loaded in this field.
        /// </summary>
        public string PayrollDepartment { get; set; }

        /// <summary>
        /// [PositionCode from bHRRM] data will be loaded in this field.
        /// </summary>
        public string PositionCode { get; set; }


        /// <summary>
        /// [JobTitle from bHRPC] data will be loaded in this field.
        /// </summary>
        public string JobTitle { get; set; }

        /// <summary>
        /// [Status from bHRRM] data will be loaded in this field.
        /// </summary>
        public string Status { get; set; }

        public static string QueryString()
        {
            // HRCo is aliased as Company. The position join is LEFT and is keyed on both
            // PositionCode and HRCo, so an employee with no position still loads, with a null
            // JobTitle. Address_Fax and Address_Country are not selected and stay null. Sex is
            // required by its attributes, but the query applies no null fallback to it.
            return @"SELECT m.HRCo [Company], 
m.HRRef [EmployeeCode], 
m.PRCo [PRCompany], 
m.PREmp [PREmployeeNumber], 
m.LastName [LastName], 
m.FirstName [FirstName], 
m.Address [Address_Address1],
m.Address2 [Address_Address2],
m.City [Address_City], 
m.State [Address_State], 
m.Zip [Address_ZipCode], 
m.Phone [Address_Phone], 
m.Email [Email],
m.Sex [Sex], 
m.BirthDate [DateBirthed], 
m.HireDate [DateHired], 
m.TermDate [DateTerminated], 
CASE WHEN m.ActiveYN = 'Y' THEN 1 ELSE 0 END  [IsActive], 
m.PRGroup [PayrollGroup], 
m.PRDept [PayrollDepartment], 
m.Status [Status], 
m.PositionCode [PositionCode], 
p.JobTitle [JobTitle], 
m.KeyID [KeyId]
FROM bHRRM m 
LEFT JOIN bHRPC p ON (p.PositionCode = m.PositionCode AND  p.HRCo = m.HRCo)
WHERE m.HRCo IN @Companies";
        }
    }
}
