/*
 * Contract for getting an AccountDbContext through CreateNew.
 */
namespace PriviNia.Core
{
    public interface IAccountDbContextFactory
    {
        AccountDbContext CreateNew();
    }
}
