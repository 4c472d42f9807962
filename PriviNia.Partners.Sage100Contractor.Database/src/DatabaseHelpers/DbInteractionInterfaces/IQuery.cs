/*
 * Typed counterpart of ICommand, yielding a SqlQuery tagged with result type T.
 */
namespace PriviNia.Partners.Sage100Contractor.Database.DatabaseHelpers.DbInteractionInterfaces
{
    public interface IQuery<T>
    {
        SqlQuery<T> GetQuery();
    }
}
