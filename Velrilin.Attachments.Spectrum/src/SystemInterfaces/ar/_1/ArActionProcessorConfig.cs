/*
 * Holds the switches for a queued action handler: a tree of small objects, one per
 * accounts-receivable entity, each with a boolean per action, and the action's path given in its
 * Description attribute. The constructor builds every branch up front, so a new config can be
 * walked down to any switch without null checks, and every switch starts false. The Title and
 * Description attributes label the tree in the service's config schema.
 */
using PriviNia.Core.ServiceConfigSchema.Attributes;
using PriviNia.Core.SystemInterface;

namespace Velrilin.Attachments.Spectrum.SystemInterfaces.ar._1
{
    public class ArActionProcessorConfig : QueuedActionHandlerServiceConfigV2
    {
        /// <summary>
        /// All eight branches are created here. A branch left out would leave null for that entity,
        /// and reading its switch would then need a null check. No bool switch is set, so every
        /// action starts disabled.
        /// </summary>
        public ArActionProcessorConfig()
        {
            ApiConfig = new Api
            {
                Customers = new customers(),
                Invoices = new invoices(),
                ChangeRequests = new change_requests(),
                ContractUnitPrice = new contract_unit_price(),
                ContractFixedPrice = new contract_fixed_price(),
                CustomerBillTo = new customer_bill_to(),
                UnpostedCashReceipts = new unposted_cash_receipts(),
                ChangeOrder = new change_order()
            };
        }

        [Title("spectrum/ar/1")]
        public Api ApiConfig { get; set; }

        /// <summary>
        /// Each property groups one entity's switches, and its Title gives the label shown for that
        /// group.
        /// </summary>
        public class Api
        {
            [Title("Customers")]
            public customers Customers { get; set; }

            [Title("Invoices")]
            public invoices Invoices { get; set; }

            [Title("ChangeRequests")]
            public change_requests ChangeRequests { get; set; }

            [Title("ContractUnitPrice")]
            public contract_unit_price ContractUnitPrice { get; set; }

            [Title("ContractFixedPrice")]
            public contract_fixed_price ContractFixedPrice { get; set; }

            [Title("CustomerBillTo")]
            public customer_bill_to CustomerBillTo { get; set; }

            [Title("UnpostedCashReceipts")]
            public unposted_cash_receipts UnpostedCashReceipts { get; set; }

            [Title("Change Order")]
            public change_order ChangeOrder { get; set; }
        }

        public class customers
        {
            [Description("spectrum/ar/1/customers/add")]
            public bool Enable_add { get; set; }
        }

        public class invoices
        {
            [Description("spectrum/ar/1/invoices/upsert_many")]
            public bool Enable_upsert_many { get; set; }
        }

        public class change_requests
        {
            [Description("spectrum/ar/1/change_requests/upsert")]
            public bool Enable_upsert { get; set; }
        }

        public class contract_unit_price
        {
            [Description("spectrum/ar/1/contract_unit_price/add_many")]
            public bool Enable_add_many { get; set; }
        }

        public class contract_fixed_price
        {
            [Description("spectrum/ar/1/contract_fixed_price/add_many")]
            public bool Enable_add_many { get; set; }
        }

        public class customer_bill_to
        {
            [Description("spectrum/ar/1/customer_bill_to/upsert")]
            public bool Enable_upsert { get; set; }
        }

        public class unposted_cash_receipts
        {
            /// <summary>
            /// This path uses the unposted_receipts segment, the same one the cache writer
            /// registers for receipts, rather than the unposted_cash_receipts name used by the
            /// class and the property.
            /// </summary>
            [Description("spectrum/ar/1/unposted_receipts/add")]
            public bool Enable_add { get; set; }
        }

        public class change_order
        {
            [Description("spectrum/ar/1/change_order/upsert")]
            public bool Enable_upsert { get; set; }
        }
    }
}
