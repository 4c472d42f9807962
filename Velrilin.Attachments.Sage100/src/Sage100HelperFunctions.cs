/*
 * Enums set debit 1, credit 2, and source ApInvoice 11.
 */
namespace Velrilin.Attachments.Sage100
{
    public enum EntryType { debit =1, credit = 2 }
    public enum Sage100Sources { ApInvoice = 11}
}
