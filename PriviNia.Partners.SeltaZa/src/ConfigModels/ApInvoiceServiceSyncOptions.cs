/*
 * Adds AP invoice settings to the common sync options: fallback GL accounts, a switch for
 * prepaid-expense posting, and a script string for line items.
 */
using PriviNia.Core.ConfigModels.Synchronizer;
using PriviNia.Core.ServiceConfigSchema.Attributes;

namespace PriviNia.Partners.SeltaZa.ConfigModels
{
    public class ApInvoiceServiceSyncOptions : SyncOptions
    {
        [Title("Default GL Account")]
        public string DefaultGlAccount { get; set; }
        [Title("Sync invoices using Pre Paid Expense Rules?"), Description("Pre-Paid Expense Rules: Invoices marked as Prepaid will get posted to a default Pre-Paid account inside of Spectrum so that they can be tracked. The expense however should not hit the GLAccount until the specified Reversal date which is set on the invoice." +
                                                                          "On that date the User will reverse the Pre-Paid Expense to impact the ledger during the correct accounting Period." +
                                                                          "NOTE : Simply turning on this feature won't magically create a Pre-Paid Expense workflow the source system of the invoices must support Pre-Paid Expenses and the Feature must be enabled.")]
        public bool UsePrePaidExpenseLogic { get; set; }
        /// <summary>
        /// Only meaningful when UsePrePaidExpenseLogic is on; it names the account that prepaid
        /// invoices post to instead of the line's GL account until the reversal date.
        /// </summary>
        [Title("Default Pre-PaidExpense Account")]
        public string PrePaidGlAccount { get; set; }

        /// <summary>
        /// Held as raw C# source text; nothing in this class compiles or checks it.
        /// </summary>
        [Title("Line Item C# Script")]
        public string LineItemCSharpScript { get; set; }
        
    }
}
