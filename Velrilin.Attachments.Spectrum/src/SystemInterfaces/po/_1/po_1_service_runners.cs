/*
 * Defines the configuration for the spectrum/po/1 action processor and registers its two queued
 * action handlers, one adding purchase order batches and one running pl_two_step on PO headers.
 * PoActionProcessor maps each action path to its handler type and turns the matching config flag
 * into whether queued events for that action are processed. The two concrete classes differ only
 * in the service runner name they register under, one for the cloud service and one for the
 * connector app.
 */
using GnetLogger;
using PriviNia.Core.Plugins.ServiceRunner;
using PriviNia.Core.ServiceConfigSchema.Attributes;
using PriviNia.Core.SystemInterface;
using Velrilin.Attachments.Spectrum.ConfigModels;
using System.Net.Http;
using System.Threading;

namespace Velrilin.Attachments.Spectrum.SystemInterfaces.po._1
{
  public class PoActionProcessorConfig : QueuedActionHandlerServiceConfigV2
  {
    public PoActionProcessorConfig()
    {
      // ApiConfig has no setter, so it is built here; both flags start false, leaving each action
      // off until it is enabled in configuration.
      ApiConfig = new Api { PurchaseOrders = new PurchaseOrders { } };
    }

    [Title("spectrum/po/1")]
    public Api ApiConfig { get; }

    public class Api
    {
      [Title("Purchase Orders")]
      public PurchaseOrders PurchaseOrders { get; set; }
    }

    public class PurchaseOrders
    {
      [Description("spectrum/po/1/po_batches/add")]
      public bool Enable_Add { get; set; }
      [Description("spectrum/po/1/po_headers/pl_two_step")]
      public bool Enable_pl_two_step { get; set; }
    }
  }

  public abstract class PoActionProcessor : QueuedActionHandlerApiServiceV2<PoActionProcessorConfig, SpectrumSystemConfig>
  {
    /// <summary>
    /// Config is read through null-conditionals and falls back to false, so a missing config or
    /// section still registers each handler, but with ProcessQueuedEvent false.
    /// </summary>
    protected PoActionProcessor(IServiceJobContext jobContext, CancellationToken cancellationToken, IHttpClientFactory httpClientFactory, ILogger logger) : base(jobContext, cancellationToken, httpClientFactory, logger)
    {
      // Purchase orders

      RegisterHandlerForDataObjectAction<po_batches.add.AddPurchaseOrdersBatchActionHandler>(
        @"spectrum/po/1/po_batches/add",
        new QueuedActionHandlerConfig { ProcessQueuedEvent = Config?.ApiConfig?.PurchaseOrders?.Enable_Add ?? false });

      // The path string matches the Description on Enable_pl_two_step, tying the action to the
      // flag that switches it on.
      RegisterHandlerForDataObjectAction<po_headers.PlTwoStep.PlTwoStepPurchaseOrderActionHandler>(
        @"spectrum/po/1/po_headers/pl_two_step",
        new QueuedActionHandlerConfig { ProcessQueuedEvent = Config?.ApiConfig?.PurchaseOrders?.Enable_pl_two_step ?? false });
    }
  }

  [ServiceRunner("spectrum/po/1 Action Processor", typeof(PoActionProcessorConfig), typeof(SpectrumSystemConfig))]
  public class CloudServiceActionProcessor : PoActionProcessor
  {
    public CloudServiceActionProcessor(IServiceJobContext jobContext, CancellationToken cancellationToken, IHttpClientFactory httpClientFactory, ILogger logger) : base(jobContext, cancellationToken, httpClientFactory, logger) { }
  }

  [ServiceRunner("spectrum/po/1 Action Processor - Connector App", typeof(PoActionProcessorConfig), typeof(SpectrumSystemConfig))]
  public class ConnectorAppActionProcessor : PoActionProcessor
  {
    public ConnectorAppActionProcessor(IServiceJobContext jobContext, CancellationToken cancellationToken, IHttpClientFactory httpClientFactory, ILogger logger) : base(jobContext, cancellationToken, httpClientFactory, logger) { }
  }
}
