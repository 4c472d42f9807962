using System.Linq;
using PriviNia.Partners.Selrotix.Models.RecordBases;

namespace PriviNia.Partners.Selrotix.Models
{
    /// <summary>This class provides methods and properties expected in all service related classes.</summary>
    public class ProjectManager : ViewpointBaseWithCompany
    {
        /// <summary>
        /// [JCCo from bJCMP] data will be loaded in this field.
        /// </summary>
        public int? EmployeeCode { get; set; }

        /// <summary>
        /// [ProjectMgr from bJCMP] data will be loaded in this field.
        /// </summary>
        public int ProjectManagerCode { get; set; }

        /// <summary>
        /// HR KeyID of the employee matched by email below; null when no HR record matches.
        /// </summary>
        public long? EmployeeKeyId { get; set; }

        /// <summary>
        /// [Name from bJCMP] data will be loaded in this field.
        /// </summary>
        public string Name { get; set; }
        /// <summary>
        /// [Email from bJCMP] data will be loaded in this field.
        /// </summary>
        public string Email { get; set; }

        public static string QueryString()
        {
            
            // Project managers are linked to employees by email and by HRCo equal to JCCo, so a
            // null or changed email leaves EmployeeCode null. Two HR records with the same email
            // would give the same manager more than one row.
            return @"SELECT 
pm.JCCo [Company], 
m.HRRef [EmployeeCode], 
m.KeyID [EmployeeKeyId], 
pm.ProjectMgr [ProjectManagerCode], 
pm.Name [Name], 
pm.Email [Email], 
pm.KeyID [KeyId]
FROM bJCMP pm
LEFT JOIN bHRRM m ON pm.Email = m.Email
AND m.HRCo = pm.JCCo " +
                   @" WHERE pm.JCCo IN @Companies ";
        }

    }
}
