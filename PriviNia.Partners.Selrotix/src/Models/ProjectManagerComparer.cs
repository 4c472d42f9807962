/*
 * Treats two ProjectManager objects as equal when their ProjectManagerCode matches and hashes that
 * code alone, so Distinct and hash sets collapse managers that share a code.
 */
namespace PriviNia.Partners.Selrotix.Models
{
    public class
        ProjectManagerComparer : System.Collections.Generic.IEqualityComparer
            <ProjectManager>
    {
        public bool
            Equals(ProjectManager x, ProjectManager y)
        {
            return x.ProjectManagerCode == y.ProjectManagerCode;
        }

        public int
            GetHashCode(ProjectManager obj)
        {
            return obj.ProjectManagerCode.GetHashCode();
        }
    }
}
