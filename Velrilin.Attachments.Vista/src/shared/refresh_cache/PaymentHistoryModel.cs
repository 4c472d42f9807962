/*
 * Pairs a KeyID with a sequence of detail entries, each keyed by its own KeyID and carrying an
 * APRef string.
 */
using PriviNia.Core.SystemInterface;
using System.Collections.Generic;

namespace Velrilin.Attachments.Vista.shared.refresh_cache
{
    public class PaymentHistoryModel : KeyIDModel
    {
        public IEnumerable<PaymentHistoryDetailModel> Details { get; set; }


        public class PaymentHistoryDetailModel : KeyIDModel
        {
            public string APRef { get; set; }
        }
    }
}
