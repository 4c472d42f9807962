
/*
 * Holds one general-ledger transaction as flat string and nullable bool properties on
 * Sage300CreBase, with no logic or validation. The debit, credit, intercompany payable and
 * intercompany receivable sides each have matching Account, Summary, Reference1, Reference2 and
 * Description properties.
 */
namespace PriviNia.Partners.Sage300Cre.Models.GlMessaging
{
    public class GlTransaction:Sage300CreBase
    {
        /// <summary>
        /// AccountingDate and Amount are strings, so this type does no date or decimal parsing.
        /// Their text format is left to whoever sets them.
        /// </summary>
        public string AccountingDate { get; set; }
        public string Journal { get; set; }
        public string Amount { get; set; }
        public string AccountingMethod { get; set; }
        public string Debit_Account { get; set; }
        public string Debit_Summary { get; set; }
        public string Debit_Reference1 { get; set; }
        public string Debit_Reference2 { get; set; }
        public string Debit_Description { get; set; }
        public string Credit_Account { get; set; }
        public string Credit_Summary { get; set; }
        public string Credit_Reference1 { get; set; }
        public string Credit_Reference2 { get; set; }
        public string Credit_Description { get; set; }
        public string IntercompanyPayable_Account { get; set; }
        /// <summary>
        /// The intercompany Summary values are bool?, while the debit and credit Summary values are
        /// strings, so copying between sides needs a conversion.
        /// </summary>
        public bool? IntercompanyPayable_Summary { get; set; }
        public string IntercompanyPayable_Reference1 { get; set; }
        public string IntercompanyPayable_Reference2 { get; set; }
        public string IntercompanyPayable_Description { get; set; }
        public string IntercompanyReceivable_Account { get; set; }
        public bool? IntercompanyReceivable_Summary { get; set; }
        public string IntercompanyReceivable_Reference1 { get; set; }
        public string IntercompanyReceivable_Reference2 { get; set; }
        public string IntercompanyReceivable_Description { get; set; }
    }
}
