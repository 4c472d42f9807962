/*
 * Turns rows of the JCMP project manager table into ProjectManager objects. Each manager is linked
 * to an HR employee by matching email within the same company through a LEFT JOIN. The employee's
 * KeyID is aliased EKeyID so it does not collide with the manager's own KeyID, which the
 * constructor reads separately.
 */
using System;
using SqlHelper;

namespace PriviNia.Partners.Viewpoint.Models
{
    public class ProjectManager : ViewpointRecordBase
    {
        public ProjectManager()
        {
        }

        public ProjectManager(System.Data.DataRow dr, Int32 organizationId)
        {
            OrganizationId = organizationId;
            Company = DBConv.FromDBTinyInt(dr["JCCo"]);
            ProjectManagerCode = DBConv.FromDBInt(dr["ProjectMgr"]);
            // These fields are null when no HRRM row matches. If several HRRM rows share the email
            // and company, the join returns one manager row per match.
            EmployeeCode = DBConv.FromDBNullInt(dr["HRRef"]);
            EmployeeKeyId = DBConv.FromDBNullBigInt(dr["EKeyID"]);
            Name = DBConv.FromDBString(dr["Name"]);
            Email = DBConv.FromDBString(dr["Email"]);
            KeyId = DBConv.FromDBBigInt(dr["KeyID"]);
        }
            

        public int? EmployeeCode { get; set; }

        public int ProjectManagerCode { get; set; }

        public long? EmployeeKeyId { get; set; }

        public string Name { get; set; }

        public string Email { get; set; }

        public static string QueryString(bool includeWhereClause = true)
        {
            // "{0}" follows JCCo so the caller supplies the company comparison.
            if (includeWhereClause)
                return @"SELECT pm.JCCo, m.HRRef, m.KeyID EKeyID, pm.ProjectMgr, pm.Name, pm.Email, pm.KeyID
                    FROM JCMP pm
                    LEFT JOIN HRRM m ON pm.Email = m.Email
                    AND m.HRCo = pm.JCCo  WHERE JCCo {0} ";
            return @"SELECT pm.JCCo, m.HRRef, m.KeyID EKeyID, pm.ProjectMgr, pm.Name, pm.Email, pm.KeyID
                    FROM JCMP pm
                    LEFT JOIN HRRM m ON pm.Email = m.Email
                    AND m.HRCo = pm.JCCo ";
        }
    }
}
