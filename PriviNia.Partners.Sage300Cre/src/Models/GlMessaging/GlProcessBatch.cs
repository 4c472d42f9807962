using System.Collections.Generic;

namespace PriviNia.Partners.Sage300Cre.Models.GlMessaging
{
    /// <summary>
    /// GL batch sent through the messaging interface. ResponseXml carries the reply once the batch
    /// is processed.
    /// </summary>
    public class GlProcessBatch : Sage300CreBase, IMessagingApiResponse
    {
        /// <summary>
        /// Initialised empty, so transactions can be added without a null check. An empty list
        /// still yields a batch with no entries.
        /// </summary>
        public List<GlTransaction> TransactionList { get; set; } = new List<GlTransaction>();

        /// <summary>
        /// Req. Numeric Process Batch ID
        /// </summary>
        public string ProcessBatchId { get; set; }

        /// <summary>
        /// Req. The General Ledger is always "GL"
        /// </summary>
        public string ApplicationOfOrigin { get; set; }

        /// <summary>
        /// Description Displayed in the Messaging Software
        /// </summary>
        public string Description { get; set; }

        /// <summary>
        /// Req. A combination of the App of Origin and a Batch ID (GLPMMyBatchTst for example)
        /// </summary>
        public string BatchSource { get; set; }

        /// <summary>
        /// Holds the raw reply for the batch. It is null until the batch has been sent.
        /// </summary>
        public string ResponseXml { get; set; }
    }
}
