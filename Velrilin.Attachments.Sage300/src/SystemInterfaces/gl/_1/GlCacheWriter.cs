/*
 * Registers three Sage 300 GL data readers (fiscal controls, account prefix A and account prefix
 * AB), each with an upload switch taken from its own config class. It then builds one change
 * detector provider and tells it, for each object pointer, which JSON field keys a record.
 * GetChangeDetector hands out detectors from that provider by pointer.
 */
using ChangeAndDeletionTooling;
using GnetLogger;
using PriviNia.Core.Plugins.ServiceRunner;
using PriviNia.Core.SystemInterface;
using Newtonsoft.Json.Linq;
using Velrilin.Attachments.Sage300.ConfigModels;
using Velrilin.Attachments.Sage300.SystemInterfaces.gl._1.fiscal_controls;
using Velrilin.Attachments.Sage300.SystemInterfaces.gl._1.account_prefix_a;
using Velrilin.Attachments.Sage300.SystemInterfaces.gl._1.account_prefix_ab;
using System.Net.Http;
using System.Threading;

namespace Velrilin.Attachments.Sage300.SystemInterfaces.gl._1
{
    [ServiceRunner("sage300/gl/1 Cache Writer", typeof(GlCacheWriterConfig), typeof(Sage300SystemConfig))]
    public class GlCacheWriter : CacheWriterServiceWithDiffySupportV2<GlCacheWriterConfig, Sage300SystemConfig>
    {
        private readonly IDataObjectChangeDetectorProvider _dataObjectChangeDetectorProvider;

        public GlCacheWriter(IServiceJobContext jobContext, IHttpClientFactory httpClientFactory, ILogger logger, CancellationToken cancellationToken) : base(jobContext, httpClientFactory, logger, cancellationToken)
        {
            // A missing Config, ApiConfig or sub-config yields null, and null == true is false, so
            // an absent section leaves the object registered but not uploaded.
            RegisterDataReader<FiscalControlsDataReader>("sage300/gl/1/fiscal_controls", 
            new CacheWriterObjectConfig { UploadObject = Config?.ApiConfig?.FiscalControlsConfig?.Enable == true });

            RegisterDataReader<AccountPrefixADataReader>("sage300/gl/1/account_prefix_a", 
            new CacheWriterObjectConfig { UploadObject = Config?.ApiConfig?.AccountPrefixAConfig?.Enable == true });

            RegisterDataReader<AccountPrefixABDataReader>("sage300/gl/1/account_prefix_ab", 
            new CacheWriterObjectConfig { UploadObject = Config?.ApiConfig?.AccountPrefixABConfig?.Enable == true });

            var providerOptions = new DataObjectSqliteChangeDetectorProviderOptionsV2(OrganizationContext);

            // Each pointer repeats the one given to RegisterDataReader, so the detector for that
            // object uses the matching resolver.
            providerOptions.ForDataObjectAt("sage300/gl/1/fiscal_controls").UseKeyResolver(FiscalControlsKeyResolver);
            providerOptions.ForDataObjectAt("sage300/gl/1/account_prefix_a").UseKeyResolver(AccountPrefixAKeyResolver);
            providerOptions.ForDataObjectAt("sage300/gl/1/account_prefix_ab").UseKeyResolver(AccountPrefixABKeyResolver);

            // Built once here and shared by every GetChangeDetector call.
            _dataObjectChangeDetectorProvider = new DefaultDataObjectSqliteChangeDetectorProviderV2(providerOptions);
        }

        protected override IObjectChangeDetector GetChangeDetector(string dataObjectPointer)
        {
            return _dataObjectChangeDetectorProvider.ProvideChangeDetector(dataObjectPointer);
        }

        /// <summary>
        /// Keys a record by its Fiscal_Entity field. A non-JObject input throws
        /// InvalidCastException, and a missing field throws NullReferenceException on ToString.
        /// </summary>
        private static (string propertyName, string[] values) FiscalControlsKeyResolver(object obj)
        {
            JObject jObject = (JObject)obj;
            return ("Fiscal_Entity", new string[] { jObject["Fiscal_Entity"].ToString() });
        }
        private static (string propertyName, string[] values) AccountPrefixAKeyResolver(object obj)
        {
            JObject jObject = (JObject)obj;
            // The reported property name is lower-case while the field read is Account_Prefix_A;
            // only the JSON lookup depends on the field's exact casing.
            return ("account_prefix_a", new string[] { jObject["Account_Prefix_A"].ToString() });
        }
        private static (string propertyName, string[] values) AccountPrefixABKeyResolver(object obj)
        {
            JObject jObject = (JObject)obj;
            return ("account_prefix_ab", new string[] { jObject["Account_Prefix_AB"].ToString() });
        }
    }
}
