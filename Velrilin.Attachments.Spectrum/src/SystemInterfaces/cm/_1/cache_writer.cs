/*
 * Configures and runs the spectrum/cm/1 cache writer for the bank account and card detail readers.
 * An Enable switch per object in CmCacheWriterConfig sets whether each registered reader's rows
 * are uploaded. The constructor first builds change detector options keyed on natural keys, then
 * registers both readers. GetChangeDetector later supplies a detector for each data object pointer
 * from those options. Two ServiceRunner subclasses expose the same writer under a cloud name and a
 * connector app name.
 */
using PriviNia.Core.ConfigModels;
using PriviNia.Core.ServiceConfigSchema.Attributes;
using System;
using System.Net.Http;
using System.Threading;
using Autofac;
using ChangeAndDeletionTooling;
using Dapper;
using GnetLogger;
using PriviNia.Core;
using PriviNia.Core.Plugins.ServiceRunner;
using PriviNia.Core.SystemInterface;
using Newtonsoft.Json.Linq;
using Velrilin.Attachments.Spectrum.ConfigModels;


namespace Velrilin.Attachments.Spectrum.SystemInterfaces.cm._1
{
    public class CmCacheWriterConfig : ConfigBase
    {
        /// <summary>
        /// Title groups both object switches under spectrum/cm/1 in the service config schema.
        /// </summary>
        [Title("spectrum/cm/1")]
        public Api ApiConfig { get; set; } = new Api();
    }

    public class Api
    {
        [Title("Bank Accounts")]
        public BankAccountsConfig BankAccountsConfig { get; set; } = new BankAccountsConfig();

        [Title("Bank Account Details")]
        public BankAccountDetailsConfig BankAccountDetailsConfig { get; set; } = new BankAccountDetailsConfig();
    }

    public class BankAccountsConfig
    {
        /// <summary>
        /// Both Enable flags default to false, so neither object uploads until it is switched on.
        /// </summary>
        [Description("BR_BANK_ACCOUNT_MC -> spectrum/cm/1/bank_accounts")]
        public bool Enable { get; set; } = false;
    }
    public class BankAccountDetailsConfig
    {
        [Description("BR_CARD_ACCOUNT_DETAIL_MC -> spectrum/cm/1/bank_acct_card_dets")]
        public bool Enable { get; set; } = false;
    }

    /// <summary>
    /// Adds nothing to CmCacheWriter. The attribute registers it under its own runner name, with
    /// the same config and system config types that ConnectorAppCacheWriter uses.
    /// </summary>
    [ServiceRunner("spectrum/cm/1 Cache Writer", typeof(CmCacheWriterConfig), typeof(SpectrumSystemConfig))]
    public class CloudServiceCacheWriter : CmCacheWriter
    {
        public CloudServiceCacheWriter(
            IServiceJobContext jobContext, 
            IHttpClientFactory httpClientFactory, 
            ILogger logger, CancellationToken cancellationToken) 
            : base(jobContext, httpClientFactory, logger, cancellationToken)
        {
        }
    }

    [ServiceRunner("spectrum/cm/1 Cache Writer - Connector App", typeof(CmCacheWriterConfig), typeof(SpectrumSystemConfig))]
    public class ConnectorAppCacheWriter : CmCacheWriter
    {
        public ConnectorAppCacheWriter(
            IServiceJobContext jobContext, 
            IHttpClientFactory httpClientFactory, 
            ILogger logger, CancellationToken cancellationToken) 
            : base(jobContext, httpClientFactory, logger, cancellationToken)
        {
        }
    }

    /// <summary>
    /// Abstract, so only the two runner subclasses above are created.
    /// </summary>
    public abstract class CmCacheWriter : 
        CacheWriterServiceWithDiffySupportV2<CmCacheWriterConfig, SpectrumSystemConfig>
    {
        /// <summary>
        /// Built once in the constructor and reused for every pointer that GetChangeDetector is
        /// asked about.
        /// </summary>
        private readonly DefaultDataObjectSqliteChangeDetectorProviderV2 _changeDetectorProvider;

        protected CmCacheWriter(
            IServiceJobContext jobContext, 
            IHttpClientFactory httpClientFactory, 
            ILogger logger, 
            CancellationToken cancellationToken) 
            : base(jobContext, httpClientFactory, logger, cancellationToken)
        {
            // The options depend on OrganizationContext, so the base constructor must already have
            // set it by this point. The options are built before Register runs.
            var options = BuildOptions(OrganizationContext);
            _changeDetectorProvider = new DefaultDataObjectSqliteChangeDetectorProviderV2(options);

            Register();
        }

        private void Register()
        {
            var dataObjectPointer = "spectrum/cm/1/bank_accounts";
            // If Config or any section along the chain is null, UploadObject falls back to false
            // and the reader is registered with uploading off.
            RegisterDataReader<bank_accounts.BankAccountsDataReader>(dataObjectPointer, new CacheWriterObjectConfig
            {
                UploadObject = Config?.ApiConfig?.BankAccountsConfig?.Enable ?? false
            });
            // This pointer string must match the one passed to ForDataObjectAt in BuildOptions, or
            // this object falls back to the default key resolver.
            dataObjectPointer = "spectrum/cm/1/bank_acct_card_dets";
            RegisterDataReader<bank_acct_card_dets.BankAcctCardDetsDataReader>(dataObjectPointer, new CacheWriterObjectConfig
            {
                UploadObject = Config?.ApiConfig?.BankAccountDetailsConfig?.Enable ?? false
            });
        }

        private DataObjectSqliteChangeDetectorProviderOptionsV2 BuildOptions(IOrganizationContext context)
        {
            var options = new DataObjectSqliteChangeDetectorProviderOptionsV2(context)
            {
                DefaultKeyResolver = (obj) =>
                {
                    var jobj = (JObject)obj;
                    return ("natural", new string[] { jobj["Company_Code"].ToString() });
                }
            };

            options
                .ForDataObjectAt("spectrum/cm/1/bank_accounts")
                .UseKeyResolver(BankAccountsResolver);

            options
                .ForDataObjectAt("spectrum/cm/1/bank_acct_card_dets")
                .UseKeyResolver(BankAccountDetailsResolver);

            return options;
        }

        /// <summary>
        /// Builds a two-part natural key. For example, a row with Company_Code "C1" and
        /// Bank_Account_Code "B7" resolves to ("natural", ["C1", "B7"]). If either column is
        /// absent, the indexer returns null and ToString throws. A value that is not a JObject
        /// throws at the cast.
        /// </summary>
        private static (string, string[]) BankAccountsResolver(object obj)
        {
            var tobj = (JObject)obj;
            return ("natural", new string[]
            {
                tobj["Company_Code"].ToString(),
                tobj["Bank_Account_Code"].ToString()

            });
        }

        /// <summary>
        /// Adds Card_Number as a third key part, so card rows that share a company and bank account
        /// are told apart by card number. For example, "C1", "B7", "K2" gives ("natural", ["C1",
        /// "B7", "K2"]).
        /// </summary>
        private static (string, string[]) BankAccountDetailsResolver(object obj)
        {
            var tobj = (JObject)obj;
            return ("natural", new string[]
            {
                tobj["Company_Code"].ToString(),
                tobj["Bank_Account_Code"].ToString(),
                tobj["Card_Number"].ToString()

            });
        }

        /// <summary>
        /// Returns the provider's detector for the pointer. The provider was built from the options
        /// in BuildOptions.
        /// </summary>
        protected override IObjectChangeDetector GetChangeDetector(
            string dataObjectPointer
            ) => _changeDetectorProvider.ProvideChangeDetector(dataObjectPointer);
    }
}
