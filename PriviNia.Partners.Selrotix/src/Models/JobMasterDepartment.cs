/*
 * Models departments read from bJCDM. SqlQuery aliases JCCo to Company and filters on the
 * @Companies list, so one query can return departments for several companies.
 */
using PriviNia.Partners.Selrotix.Models.RecordBases;

namespace PriviNia.Partners.Selrotix.Models
{
    public class JobMasterDepartment : ViewpointBaseWithCompany
    {
        public string Department { get; set; }
        public string Description { get; set; }
        public string GLCo { get; set; }
        public string OpenRevAcct { get; set; }
        public string ClosedRevAcct { get; set; }
        public string Notes { get; set; }

        public static string SqlQuery => @"SELECT [JCCo] Company
,[Department]
,[Description]
,[GLCo]
,[OpenRevAcct]
,[ClosedRevAcct]
,[Notes]
,[KeyID]
  FROM [bJCDM] WHERE JCCo IN @Companies";
    }
}
