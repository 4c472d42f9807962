/*
 * Registers four Sage 300 accounts payable data readers with the cache writer base class and
 * builds the change detector provider for them. Each reader is tied to a pointer string and a
 * CacheWriterObjectConfig whose UploadObject follows the matching Enable flag, falling back to
 * false. The same pointer strings key the SQLite change detector options, each with a named key
 * resolver over that reader's PRIMARY_KEY_COLUMNS. Once the constructor has built the provider,
 * GetChangeDetector answers for any pointer by asking it.
 */
using System.Threading;
using Autofac;
using ChangeAndDeletionTooling;
using PriviNia.Core.Plugins.ServiceRunner;
using PriviNia.Core.SystemInterface;
using Velrilin.Attachments.Sage300.ConfigModels;
using IHttpClientFactory = System.Net.Http.IHttpClientFactory;
using Velrilin.Attachments.Sage300.SystemInterfaces.ap._1.check;
using Velrilin.Attachments.Sage300.SystemInterfaces.ap._1.invoice_payments;
using Velrilin.Attachments.Sage300.SystemInterfaces.ap._1.vendor_misc_compl;
using Velrilin.Attachments.Sage300.SystemInterfaces.ap._1.posted_invoices;

namespace Velrilin.Attachments.Sage300.SystemInterfaces.ap._1;

[ServiceRunner("sage300/ap/1 Cache Writer", typeof(ApCacheWriterConfig), typeof(Sage300SystemConfig))]
public class ApCacheWriter : CacheWriterServiceWithDiffySupportV2<ApCacheWriterConfig, Sage300SystemConfig>
{
    /// <summary>
    /// Set only at the end of the constructor, after every pointer's options are configured;
    /// GetChangeDetector relies on it.
    /// </summary>
    private readonly IDataObjectChangeDetectorProvider _dataObjectChangeDetectorProvider;

    public ApCacheWriter(IServiceJobContext jobContext, IHttpClientFactory httpClientFactory, GnetLogger.ILogger logger, CancellationToken cancellationToken) : base(jobContext, httpClientFactory, logger, cancellationToken)
    {
        // Each pointer string is used twice, for its reader and for its change detector options,
        // so renaming one means changing both uses.
        var check = "sage300/ap/1/check";
        var checkConfig = new CacheWriterObjectConfig
        {
            UploadObject = Config?.ApiConfig?.Check?.Enable ?? default
        };

        RegisterDataReader<CheckDataReader>(check, checkConfig);

        var vendorMiscCompliance = "sage300/ap/1/vendor_misc_compl";
        var vendorMiscComplianceConfig = new CacheWriterObjectConfig
        {
            UploadObject = Config?.ApiConfig?.VendorMiscCompliance?.Enable ?? default
        };

        RegisterDataReader<VendorMiscComplianceDataReader>(vendorMiscCompliance, vendorMiscComplianceConfig);
        
        var invoicePayments = "sage300/ap/1/invoice_payments";
        var invoicePaymentsConfig = new CacheWriterObjectConfig
        {
            UploadObject = Config?.ApiConfig?.InvoicePayments?.Enable ?? default
        };

        RegisterDataReader<InvoicePaymentsDataReader>(invoicePayments, invoicePaymentsConfig);
        
        var postedInvoices = "sage300/ap/1/posted_invoices";
        var postedInvoicesConfig = new CacheWriterObjectConfig
        {
            UploadObject = Config?.ApiConfig?.PostedInvoices?.Enable ?? default
        };

        RegisterDataReader<PostedInvoiceDataReader>(postedInvoices, postedInvoicesConfig);

        // Options take OrganizationContext from the base class; each ForDataObjectAt call below
        // names a key resolver ("natural", "id" or "invoice") built from that reader's
        // PRIMARY_KEY_COLUMNS.
        var options = new DataObjectSqliteChangeDetectorProviderOptionsV2(OrganizationContext);

        options.ForDataObjectAt(check)
            .UseKeyResolver(x => x.KeyResolver("natural", CheckDataReader.PRIMARY_KEY_COLUMNS));

        options.ForDataObjectAt(vendorMiscCompliance)
            .UseKeyResolver(x => x.KeyResolver("id", VendorMiscComplianceDataReader.PRIMARY_KEY_COLUMNS));

        options.ForDataObjectAt(invoicePayments)
            .UseKeyResolver(x => x.KeyResolver("natural", InvoicePaymentsDataReader.PRIMARY_KEY_COLUMNS));
        
        options.ForDataObjectAt(postedInvoices)
            .UseKeyResolver(x => x.KeyResolver("invoice", PostedInvoiceDataReader.PRIMARY_KEY_COLUMNS));

        _dataObjectChangeDetectorProvider = new DefaultDataObjectSqliteChangeDetectorProviderV2(options);
    }

    /// <summary>
    /// Delegates to the provider built in the constructor, whose configured pointers are check,
    /// vendor_misc_compl, invoice_payments and posted_invoices.
    /// </summary>
    protected override IObjectChangeDetector GetChangeDetector(string dataObjectPointer)
    {
        return _dataObjectChangeDetectorProvider.ProvideChangeDetector(dataObjectPointer);
    }
}
