/*
 * Represents a service management department with its GL company and its cost, revenue and WIP
 * account codes for each kind of cost (equipment, labor, material, other, subcontract, burden and
 * agreement). It also exposes the SQL that loads these rows from vSMDepartment for a set of
 * companies.
 */
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;
using PriviNia.Partners.Selrotix.Models.RecordBases;

namespace PriviNia.Partners.Selrotix.Models
{
    /// <summary>
    /// Service management department table
    /// </summary>
    public class ServiceManagementDepartment : ViewpointBaseWithCompany
    {
        public string DepartmentNumber { get; set; }
        public string Description { get; set; }
        public string GLCo { get; set; }
        public string EquipCostGLAcct { get; set; }
        public string LaborCostGLAcct { get; set; }
        public string OtherCostGLAcct { get; set; }
        public string MaterialCostGLAcct { get; set; }
        public string EquipRevGLAcct { get; set; }
        public string LaborRevGLAcct { get; set; }
        public string OtherRevGLAcct { get; set; }
        public string MaterialRevGLAcct { get; set; }
        public string EquipCostWIPGLAcct { get; set; }
        public string LaborCostWIPGLAcct { get; set; }
        public string OtherCostWIPGLAcct { get; set; }
        public string MaterialCostWIPGLAcct { get; set; }
        public string EquipRevWIPGLAcct { get; set; }
        public string LaborRevWIPGLAcct { get; set; }
        public string OtherRevWIPGLAcct { get; set; }
        public string MaterialRevWIPGLAcct { get; set; }
        /// <summary>
        /// Filled from the column that SqlQuery casts to text, not from the stored type.
        /// </summary>
        public string UniqueAttchID { get; set; }
        public string Notes { get; set; }
        public string AgreementRevGLAcct { get; set; }
        public string AgreementRevDefGLAcct { get; set; }
        public string SubcontractCostGLAcct { get; set; }
        public string SubcontractRevGLAcct { get; set; }
        public string SubcontractCostWIPGLAcct { get; set; }
        public string SubcontractRevWIPGLAcct { get; set; }
        public string BurdenCostGLAcct { get; set; }
        public string BurdenCostWIPGLAcct { get; set; }

        /// <summary>
        /// Each selected column is aliased to a property name so that rows bind by name:
        /// SMDepartmentID becomes KeyID, SMCo becomes Company and Department becomes
        /// DepartmentNumber. Renaming a property without changing its alias breaks that match.
        /// </summary>
        public static string SqlQuery
        {
            get
            {
                // UniqueAttchID is cast to nvarchar(max) so it arrives as text for the string
                // property. The IN @Companies filter expects the caller to bind a collection of
                // company codes.
                return @"SELECT [SMDepartmentID] KeyID
,[SMCo] Company
,[Department] DepartmentNumber
,[Description]
,[GLCo]
,[EquipCostGLAcct]
,[LaborCostGLAcct]
,[OtherCostGLAcct]
,[MaterialCostGLAcct]
,[EquipRevGLAcct]
,[LaborRevGLAcct]
,[OtherRevGLAcct]
,[MaterialRevGLAcct]
,[EquipCostWIPGLAcct]
,[LaborCostWIPGLAcct]
,[OtherCostWIPGLAcct]
,[MaterialCostWIPGLAcct]
,[EquipRevWIPGLAcct]
,[LaborRevWIPGLAcct]
,[OtherRevWIPGLAcct]
,[MaterialRevWIPGLAcct]
,[UniqueAttchID] = CAST([UniqueAttchID] as nvarchar(max))
,[Notes]
,[AgreementRevGLAcct]
,[AgreementRevDefGLAcct]
,[SubcontractCostGLAcct]
,[SubcontractRevGLAcct]
,[SubcontractCostWIPGLAcct]
,[SubcontractRevWIPGLAcct]
,[BurdenCostGLAcct]
,[BurdenCostWIPGLAcct]
  FROM [vSMDepartment] WHERE SMCo IN @Companies";
            }
        }
    }
}
