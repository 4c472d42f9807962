/*
 * Marks an entry side. Values start at 1, so default(DebitOrCredit), which is 0, is neither
 * member.
 */
namespace PriviNia.Partners.Sage100Contractor.Database.DatabaseHelpers
{
    public enum DebitOrCredit
    {
        Debit = 1,
        Credit = 2,
    }
}
