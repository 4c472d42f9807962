/*
 * Abstract base for the AR action processor. Its constructor fills a table that maps eight action
 * route strings to handler types through RegisterHandlerForDataObjectAction. Each entry gets its
 * own QueuedActionHandlerConfig, whose ProcessQueuedEvent flag comes from the matching Enable_
 * switch in the API config. The two concrete runners add nothing of their own, so both share this
 * table. The table is built once per instance, inside the constructor, after the base constructor
 * has run.
 */
using System.Net.Http;
using System.Threading;
using GnetLogger;
using PriviNia.Core.Plugins.ServiceRunner;
using PriviNia.Core.SystemInterface;
using Velrilin.Attachments.Spectrum.SystemInterfaces.ar._1.change_order.upsert;
using Velrilin.Attachments.Spectrum.SystemInterfaces.ar._1.change_request.upsert;
using Velrilin.Attachments.Spectrum.SystemInterfaces.ar._1.contract_fixed_price.add_many;
using Velrilin.Attachments.Spectrum.SystemInterfaces.ar._1.contract_unit_price.add_many;
using Velrilin.Attachments.Spectrum.SystemInterfaces.ar._1.customer_bill_to.upsert;
using Velrilin.Attachments.Spectrum.SystemInterfaces.ar._1.customers.add;
using Velrilin.Attachments.Spectrum.SystemInterfaces.ar._1.invoices.upsert;
using Velrilin.Attachments.Spectrum.SystemInterfaces.ar._1.unposted_receipts.add;

namespace Velrilin.Attachments.Spectrum.SystemInterfaces.ar._1
{
    /// <summary>
    /// Generic over the processor config and the Spectrum system config. Config, which the
    /// constructor reads, comes from the base service through these two type arguments.
    /// </summary>
    public abstract class ArActionProcessor : QueuedActionHandlerApiServiceV2<ArActionProcessorConfig, Velrilin.Attachments.Spectrum.ConfigModels.SpectrumSystemConfig>
    {
        /// <summary>
        /// The C# language runs the base constructor before this body, so any setup the base does
        /// to Config has already happened by the time the flags below are read.
        /// </summary>
        protected ArActionProcessor(IServiceJobContext jobContext, CancellationToken cancellationToken, IHttpClientFactory httpClientFactory, ILogger logger) : base(jobContext, cancellationToken, httpClientFactory, logger)
        {
            // Route strings follow the form spectrum/ar/1/<object>/<action>. If Config, ApiConfig
            // or the customers section is null, the null-conditional chain yields null and ??
            // false sets the flag to false. The handler is still registered in that case, but with
            // ProcessQueuedEvent off. Each line below follows the same pattern with its own config
            // section and switch.
            RegisterHandlerForDataObjectAction<AddCustomersHandler>("spectrum/ar/1/customers/add", new QueuedActionHandlerConfig { ProcessQueuedEvent = Config?.ApiConfig?.Customers?.Enable_add ?? false});
            RegisterHandlerForDataObjectAction<UpsertManyHandler>("spectrum/ar/1/invoices/upsert_many", new QueuedActionHandlerConfig { ProcessQueuedEvent = Config?.ApiConfig?.Invoices?.Enable_upsert_many ?? false});
            RegisterHandlerForDataObjectAction<UpsertChangeRequestHandler>("spectrum/ar/1/change_requests/upsert", new QueuedActionHandlerConfig { ProcessQueuedEvent = Config?.ApiConfig?.ChangeRequests?.Enable_upsert ?? false});
            RegisterHandlerForDataObjectAction<AddContractUnitPriceHandler>("spectrum/ar/1/contract_unit_price/add_many", new QueuedActionHandlerConfig { ProcessQueuedEvent = Config?.ApiConfig?.ContractUnitPrice?.Enable_add_many ?? false });
            RegisterHandlerForDataObjectAction<AddContractFixedPriceHandler>("spectrum/ar/1/contract_fixed_price/add_many", new QueuedActionHandlerConfig{ ProcessQueuedEvent = Config?.ApiConfig?.ContractFixedPrice?.Enable_add_many ?? false});
            RegisterHandlerForDataObjectAction<UpsertArCustomerBilltoActionHandler>("spectrum/ar/1/customer_bill_to/upsert", new QueuedActionHandlerConfig{ProcessQueuedEvent = Config?.ApiConfig?.CustomerBillTo?.Enable_upsert ?? false});
            RegisterHandlerForDataObjectAction<UnpostedCashReceiptsAddHandler>("spectrum/ar/1/unposted_receipts/add", new QueuedActionHandlerConfig{ProcessQueuedEvent = Config?.ApiConfig?.UnpostedCashReceipts?.Enable_add ?? false});
            RegisterHandlerForDataObjectAction<ArChangeOrderUpsertHandler>("spectrum/ar/1/change_order/upsert", new QueuedActionHandlerConfig{ ProcessQueuedEvent = Config?.ApiConfig?.ChangeOrder?.Enable_upsert ?? false});
        }
    }
}
