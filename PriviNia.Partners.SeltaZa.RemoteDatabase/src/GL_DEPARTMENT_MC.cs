/*
 * Holds a department row: a description paired with Company_Code and Department_Code, both marked
 * with UniqueIdentifierAttribute.
 */
using PriviNia.Core.RecordProcessor;

namespace PriviNia.Partners.SeltaZa.RemoteDatabase
{
    public class GL_DEPARTMENT_MC
    {
        [UniqueIdentifierAttribute] public string Company_Code { get; set; }
        [UniqueIdentifierAttribute] public string Department_Code { get; set; }

        public string Description { get; set; }
    }
}
