/*
 * Two-way choice between inclusion and exclusion, valued 0 and 1.
 */
namespace PriviNia.Partners.Selrotix.Models
{
    public enum InclusionExclusion
    {
        Inclusion,
        Exclusion
    }
}
