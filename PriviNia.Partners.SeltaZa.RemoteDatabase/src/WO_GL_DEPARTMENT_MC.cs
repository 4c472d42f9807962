/*
 * Holds a work-order GL department as four strings, with Company_Code and WO_GL_Department marked
 * by UniqueIdentifier and no length or Required rules declared.
 */
using System.ComponentModel.DataAnnotations;
using System.Web;
using PriviNia.Core.RecordProcessor;

namespace PriviNia.Partners.SeltaZa.RemoteDatabase
{
    public class WO_GL_DEPARTMENT_MC
    {
        [UniqueIdentifier]
        public string Company_Code { get; set; }
        [UniqueIdentifier]
        public string WO_GL_Department { get; set; }
        public string Payroll_Department { get; set; }
        public string Dept_Description { get; set; }
    }
}
