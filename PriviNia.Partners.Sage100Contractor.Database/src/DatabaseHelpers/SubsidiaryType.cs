/*
 * Subsidiary breakdown of an account. None is 0, so it is also the enum's default value.
 */
namespace PriviNia.Partners.Sage100Contractor.Database.DatabaseHelpers
{
    public enum SubsidiaryType
    {
        None = 0,
        Subaccounts = 1,
        Departments = 2
    }
}
