/*
 * Declares a type with no members; its instances carry no data.
 */
namespace PriviNia.Partners.Sage100Contractor.Database.DatabaseHelpers
{
    public class PostingAccount
    {
    }
}
