/*
 * Sets up the shared gl cache writer. The constructor registers one data reader per gl data object
 * and gates each upload on its Enable flag from GlCacheWriterConfig. It also builds a
 * SQLite-backed change detector provider whose per-object key resolvers decide which fields
 * identify a row. The base class later asks GetChangeDetector for a detector by data object
 * pointer, so the pointer strings used in registration and in ForDataObjectAt must match exactly.
 */
using ChangeAndDeletionTooling;
using GnetLogger;
using Newtonsoft.Json.Linq;
using Velrilin.Attachments.Spectrum.Api;
using Velrilin.Attachments.Spectrum.ConfigModels;
using Velrilin.Attachments.Spectrum.SystemInterfaces;
using PriviNia.Core.Plugins;
using PriviNia.Core.Plugins.ServiceRunner;
using PriviNia.Core.SystemInterface;
using Velrilin.Attachments.Spectrum.SystemInterfaces.gl._1.Accounts;
using Velrilin.Attachments.Spectrum.SystemInterfaces.gl._1.departments;
using Velrilin.Attachments.Spectrum.SystemInterfaces.gl._1.processing_dates;
using System.Data.SQLite;
using Newtonsoft.Json;
using System.Net.Http;
using System.Threading;
using PriviNia.Core.ConfigModels;

namespace Velrilin.Attachments.Spectrum.SystemInterfaces.gl._1
{
    public abstract class GlCacheWriter : CacheWriterServiceWithDiffySupportV2<GlCacheWriterConfig, SpectrumSystemConfig>
    {
        /// <summary>
        /// Built once in the constructor and shared by every GetChangeDetector call.
        /// </summary>
        private readonly DefaultDataObjectSqliteChangeDetectorProviderV2 _changeDetectorProvider;


        protected GlCacheWriter(
            IServiceJobContext jobContext, 
            IHttpClientFactory httpClientFactory, 
            ILogger logger, CancellationToken cancellationToken) 
            : base(jobContext, httpClientFactory, logger, cancellationToken)
        {
            // UploadObject falls back to false when Config, ApiConfig or the section is null, so a
            // missing section disables the upload instead of throwing.
            RegisterDataReader<AccountsDataReader>("spectrum/gl/1/accounts", new CacheWriterObjectConfig
            {
                UploadObject = Config?.ApiConfig?.AccountsConfig?.Enable ?? default
            });

            RegisterDataReader<DepartmentsDataReader>("spectrum/gl/1/departments", new CacheWriterObjectConfig
            {
                UploadObject = Config?.ApiConfig?.DepartmentsConfig?.Enable ?? default
            });

            RegisterDataReader<ProcessingDatesDataReader>("spectrum/gl/1/processing_dates", new CacheWriterObjectConfig
            {
                UploadObject = Config?.ApiConfig?.ProcessingDatesConfig?.Enable ?? default
            });

            // The default resolver keys a row by Company_Code alone and casts the object straight
            // to JObject; it applies to any pointer that is not given its own resolver below.
            var dataObjectSqliteChangeDetectorProviderOptions = new DataObjectSqliteChangeDetectorProviderOptionsV2(OrganizationContext)
            {
                DefaultKeyResolver = obj => ("natural", new[]
                {
                    ((JObject) obj)["Company_Code"].ToString()
                })
            };

            // Accounts, departments and processing dates each add a second key field, so rows of
            // one company are told apart by account, department or module code.
            dataObjectSqliteChangeDetectorProviderOptions.ForDataObjectAt("spectrum/gl/1/accounts")
                .UseKeyResolver(AccountsKeyResolver);

            dataObjectSqliteChangeDetectorProviderOptions.ForDataObjectAt("spectrum/gl/1/departments")
                .UseKeyResolver(DepartmentsKeyResolver);

            dataObjectSqliteChangeDetectorProviderOptions.ForDataObjectAt("spectrum/gl/1/processing_dates")
                .UseKeyResolver(ProcessingDatesKeyResolver);


            _changeDetectorProvider = new DefaultDataObjectSqliteChangeDetectorProviderV2(
                dataObjectSqliteChangeDetectorProviderOptions
            );

        }

        protected override IObjectChangeDetector GetChangeDetector(string dataObjectPointer)
        {
            return _changeDetectorProvider.ProvideChangeDetector(dataObjectPointer);
        }

        /// <summary>
        /// JObject.FromObject accepts rows that are not already JObject; a missing key field makes
        /// the indexer return null and ToString throw. Company_Code "01" with GL_Account "4000"
        /// keys as ("natural", ["01", "4000"]).
        /// </summary>
        private static (string type, string[] values) AccountsKeyResolver(object obj)
        {
            var jObject = JObject.FromObject(obj);

            return (
                type: "natural",
                values: new[]
                {
                    jObject["Company_Code"].ToString(),
                    jObject["GL_Account"].ToString()
                });
        }

        private static (string type, string[] values) DepartmentsKeyResolver(object obj)
        {
            var jObject = JObject.FromObject(obj);

            return (
                type: "natural",
                values: new[]
                {
                    jObject["Company_Code"].ToString(),
                    jObject["Department_Code"].ToString()
                });
        }

        /// <summary>
        /// Module_Code exists only as the alias that ProcessingDatesDataReader gives Record_ID, so
        /// renaming that alias breaks this key.
        /// </summary>
        private static (string type, string[] values) ProcessingDatesKeyResolver(object obj)
        {
            var jObject = JObject.FromObject(obj);

            return (
                type: "natural",
                values: new[]
                {
                    jObject["Company_Code"].ToString(),
                    jObject["Module_Code"].ToString()
                });
        }
    }
}
