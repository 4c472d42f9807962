using System;
using System.Collections.Generic;

namespace PriviNia.Core.ConformedDbModels
{

    /// <summary>
    /// Represents a JournalEntry in your source ERP.
    /// </summary>
    public class JournalEntry : ConformedBase
    {


        /// <summary>
        /// The date of the <see cref="JournalEntry"/>.
        /// </summary>
        public DateTime Date { get; set; }

        /// <summary>
        /// A description of the <see cref="JournalEntry"/>
        /// </summary>
        public string Description { get; set; }

        /// <summary>
        /// Additional notes about the <see cref="JournalEntry"/>
        /// </summary>
        public string Notes { get; set; }

        /// <summary>
        /// The related <see cref="JournalEntryLineItem"/> for the <see cref="JournalEntry"/>.
        /// </summary>
        public virtual ICollection<JournalEntryLineItem> LineItems { get; set; } = new List<JournalEntryLineItem>();

        public string Number { get; set; }
    }
}
