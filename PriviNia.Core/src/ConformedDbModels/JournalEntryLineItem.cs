using System.ComponentModel.DataAnnotations.Schema;

namespace PriviNia.Core.ConformedDbModels
{
    /// <summary>
    /// Represents a JournalEntryLineItem in your source ERP.
    /// </summary>
    public class JournalEntryLineItem : ConformedBase
    {


        /// <summary>
        /// a Description of the <see cref="JournalEntryLineItem"/>
        /// </summary>
        public string Description { get; set; }


        /// <summary>
        /// The <see cref="JournalEntryLineItemType"/> of the <see cref="JournalEntryLineItem"/>.
        /// </summary>
        public JournalEntryLineItemType Type { get; set; }


        /// <summary>
        /// The Amount <see cref="JournalEntryLineItem"/>
        /// </summary>
        public decimal Amount { get; set; }


        /// <summary>
        /// The parent <see cref="JournalEntry"/>.
        /// </summary>
        [ForeignKey("JournalEntry_Id")]
        public JournalEntry JournalEntry { get; set; }


        /// <summary>
        /// Id of the parent <see cref="JournalEntry"/>.
        /// </summary>
        public int JournalEntry_Id { get; set; }

        /// <summary>
        /// The related <see cref="ChartOfAccount"/> for the <see cref="JournalEntryLineItem"/>.
        /// </summary>
        [ForeignKey("Account_Id")]
        public ChartOfAccount Account { get; set; }

        /// <summary>
        /// Id of the related <see cref="ChartOfAccount"/>.
        /// </summary>
        public int Account_Id { get; set; }

    }
}
