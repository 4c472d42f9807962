/*
 * Marks a journal line as a debit or a credit; Debit is zero and so is the default.
 */
namespace PriviNia.Core.ConformedDbModels
{
	public enum JournalEntryLineItemType
	{
		Debit = 0,
		Credit = 1
	}
}
