/*
 * Anything that yields a SqlQuery; SqlQuery implements it by returning itself.
 */
namespace PriviNia.Partners.Sage100Contractor.Database.DatabaseHelpers.DbInteractionInterfaces
{
    public interface ICommand
    {
        SqlQuery GetQuery();
    }
}
