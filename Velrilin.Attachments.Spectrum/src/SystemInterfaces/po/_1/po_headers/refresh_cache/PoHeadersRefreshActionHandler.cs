/*
 * Refreshes cached purchase order headers on request. GetInput turns the JSON "__filter" into one
 * of five filter classes chosen by "__mode", and each class validates its own required fields.
 * Rows from PurchaseOrderHeadersDataReader are reduced to Company_Code/PO_Number keys by
 * GetKeyFields, compared with PoHeadersRefreshActionEqualityComparer, and mapped to diff cache
 * keys by GetDiffCacheKey. The base class calls these overrides and uses the reader and the
 * po_headers endpoint set in the constructor.
 */
using GnetLogger;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using Velrilin.Attachments.Spectrum.Api;
using Velrilin.Attachments.Spectrum.ConfigModels;
using Velrilin.Attachments.Spectrum.Shared;
using Velrilin.Attachments.Spectrum.Shared.refresh_cache;
using Velrilin.Attachments.Spectrum.SystemInterfaces.po._1.po_headers.refresh_cache.input_filter;
using PriviNia.Core;
using PriviNia.Core.ApiSystemModels;
using PriviNia.Core.SystemInterface;
using Velrilin.Core;
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using System.Net.Http;

namespace Velrilin.Attachments.Spectrum.SystemInterfaces.po._1.po_headers.refresh_cache
{
    public class PoHeadersRefreshActionHandler : RefreshCacheHandlerBase<IRefreshCacheInput>
    {
        public PoHeadersRefreshActionHandler(ILogger logger, SpectrumSystemConfig spectrumSystemConfig,
            IApiClientResolver apiClientResolver, ServiceConfigurationBase serviceConfig,
            IDataObjectChangeDetectorProvider dataObjectChangeDetectorProvider,
            IHttpClientFactory httpClientFactory, IOrganizationContext organizationContext, IAppNetworkExplorerClient appNetworkExplorerClient, 
            IPurchaseOrderDataReader purchaseOrderDataReader)
            : base(logger, spectrumSystemConfig, apiClientResolver, serviceConfig, dataObjectChangeDetectorProvider, httpClientFactory, organizationContext)
        {
            // Sets the inherited reader; purchaseOrderDataReader and appNetworkExplorerClient are
            // used only to build this reader.
            _refreshCacheDataReader = new PurchaseOrderHeadersDataReader(spectrumSystemConfig, logger, purchaseOrderDataReader, httpClientFactory, appNetworkExplorerClient, organizationContext);
            // The cache path whose objects this handler refreshes.
            _objectCacheEndpoint = "spectrum/po/1/po_headers";
        }

        protected override IEqualityComparer<IRefreshCacheKey> GetComparer()
        {
            return new PoHeadersRefreshActionEqualityComparer();
        }

        /// <summary>
        /// Builds "natural/{Company_Code}/{PO_Number}" from the raw values; e.g. "01" and "1001"
        /// give "natural/01/1001". The PO number is not trimmed here, unlike in the comparer, and a
        /// key of any other type yields null.
        /// </summary>
        protected override string GetDiffCacheKey(IRefreshCacheKey POHkey)
        {
            var key = POHkey as PoHeadersRefreshActionKey;
            return key == null ? null : $@"natural/{key.Company_Code}/{key.PO_Number}";
        }

        protected override IEnumerable<IRefreshCacheKey> GetKeyFields(IEnumerable<JObject> data)
        {
            // Select is lazy, so the keys are built only when the base enumerates them, and each
            // key keeps just the company and PO number.
            return data.Select(
                k =>
                    new PoHeadersRefreshActionKey
                    {
                        Company_Code = k["Company_Code"].Value<string>(),
                        PO_Number = k["PO_Number"].Value<string>()
                    });
        }        


        protected override IRefreshCacheInput GetInput(string jsonInput)
        {
            var jitem = JObject.Parse(jsonInput);
            // A missing "__filter" becomes an empty object, which has no "__mode" and so reaches
            // the exception below.
            var filter = jitem.Value<JObject>("__filter") ?? new JObject();

            // The mode match is exact and case-sensitive; e.g. "ByPONumber" with a capital B
            // fails. ToObject maps properties through the JsonProperty names, and an absent
            // "__EnableRefreshCacheDeleteDetection" leaves that flag false.
            var mode = filter.Value<string>("__mode");
            switch (mode)
            {
                case "byCompanyCode":
                    return filter.ToObject<ByCompanyCode>();
                case "byPONumber":
                    return filter.ToObject<ByPONumber>();
                case "byVendorCode":
                    return filter.ToObject<ByVendorCode>();
                case "byJobNumber":
                    return filter.ToObject<ByJobNumber>();
                case "byJobNumberVendorCode":
                    return filter.ToObject<ByJobNumberVendorCode>();
                default:
                    throw new BusinessException("Invalid input: property '__mode' not valid.");
            }
        }
    }

    namespace input_filter
    {
        /// <summary>
        /// Each filter class carries the mode, the delete-detection flag and its own lookup fields.
        /// Its Validate checks those fields in a fixed order and reports only the first one that is
        /// null or empty.
        /// </summary>
        public class ByCompanyCode : IRefreshCacheInput
        {
            [JsonProperty(PropertyName = "__mode")]
            public string Mode { get; set; }
            [JsonProperty(PropertyName = "__EnableRefreshCacheDeleteDetection")]
            public bool EnableRefreshDeletedRecords { get; set; }
            [JsonProperty(PropertyName = "Company_Code")]
            public string CompanyCode { get; set; }

        
            /// <summary>
            /// Only Company_Code is required. The tuple puts the message text second and the JSON
            /// field name third, and success returns two empty strings.
            /// </summary>
            public (bool Successful, string MessageCode, string Message) Validate(IDbConnection connection = null)
            {
                if (string.IsNullOrEmpty(CompanyCode))
                {
                    return (false, "CompanyCode is required", "Company_Code");
                }



                return (true, string.Empty, string.Empty);
            }
        }

        public class ByJobNumber : IRefreshCacheInput
        {
            [JsonProperty(PropertyName = "__mode")]
            public string Mode { get; set; }
            [JsonProperty(PropertyName = "__EnableRefreshCacheDeleteDetection")]
            public bool EnableRefreshDeletedRecords { get; set; }
            [JsonProperty(PropertyName = "Company_Code")]
            public string CompanyCode { get; set; }
            [JsonProperty(PropertyName = "Job_Number")]
            public string JobNumber { get; set; }

        
            /// <summary>
            /// Job_Number is checked before Company_Code, so input missing both reports Job_Number.
            /// </summary>
            public (bool Successful, string MessageCode, string Message) Validate(IDbConnection connection = null)
            {
                if (string.IsNullOrEmpty(JobNumber))
                {
                    return (false, "JobNumber is required", "Job_Number");
                }

                if (string.IsNullOrEmpty(CompanyCode))
                {
                    return (false, "CompanyCode is required", "Company_Code");
                }



                return (true, string.Empty, string.Empty);
            }
        }

        public class ByJobNumberVendorCode : IRefreshCacheInput
        {
            [JsonProperty(PropertyName = "__mode")]
            public string Mode { get; set; }
            [JsonProperty(PropertyName = "__EnableRefreshCacheDeleteDetection")]
            public bool EnableRefreshDeletedRecords { get; set; }
            [JsonProperty(PropertyName = "Company_Code")]
            public string CompanyCode { get; set; }
            [JsonProperty(PropertyName = "Job_Number")]
            public string JobNumber { get; set; }
            [JsonProperty(PropertyName = "Vendor_Code")]
            public string VendorCode { get; set; }

        
            /// <summary>
            /// The check order is Job_Number, Vendor_Code, Company_Code; e.g. input with only
            /// Company_Code returns the Job_Number failure.
            /// </summary>
            public (bool Successful, string MessageCode, string Message) Validate(IDbConnection connection = null)
            {
                if (string.IsNullOrEmpty(JobNumber))
                {
                    return (false, "JobNumber is required", "Job_Number");
                }

                if (string.IsNullOrEmpty(VendorCode))
                {
                    return (false, "VendorCode is required", "Vendor_Code");
                }

                if (string.IsNullOrEmpty(CompanyCode))
                {
                    return (false, "CompanyCode is required", "Company_Code");
                }



                return (true, string.Empty, string.Empty);
            }
        }

        public class ByPONumber : IRefreshCacheInput
        {
            [JsonProperty(PropertyName = "__mode")]
            public string Mode { get; set; }
            [JsonProperty(PropertyName = "__EnableRefreshCacheDeleteDetection")]
            public bool EnableRefreshDeletedRecords { get; set; }
            [JsonProperty(PropertyName = "Company_Code")]
            public string CompanyCode { get; set; }
            [JsonProperty(PropertyName = "PO_Number")]
            public string PONumber { get; set; }

        
            /// <summary>
            /// PO_Number is checked before Company_Code.
            /// </summary>
            public (bool Successful, string MessageCode, string Message) Validate(IDbConnection connection = null)
            {
                if (string.IsNullOrEmpty(PONumber))
                {
                    return (false, "PONumber is required", "PO_Number");
                }

                if (string.IsNullOrEmpty(CompanyCode))
                {
                    return (false, "CompanyCode is required", "Company_Code");
                }



                return (true, string.Empty, string.Empty);
            }
        }

        public class ByVendorCode : IRefreshCacheInput
        {
            [JsonProperty(PropertyName = "__mode")]
            public string Mode { get; set; }
            [JsonProperty(PropertyName = "__EnableRefreshCacheDeleteDetection")]
            public bool EnableRefreshDeletedRecords { get; set; }
            [JsonProperty(PropertyName = "Company_Code")]
            public string CompanyCode { get; set; }
            [JsonProperty(PropertyName = "Vendor_Code")]
            public string VendorCode { get; set; }

        
            /// <summary>
            /// Vendor_Code is checked before Company_Code.
            /// </summary>
            public (bool Successful, string MessageCode, string Message) Validate(IDbConnection connection = null)
            {
                if (string.IsNullOrEmpty(VendorCode))
                {
                    return (false, "VendorCode is required", "Vendor_Code");
                }

                if (string.IsNullOrEmpty(CompanyCode))
                {
                    return (false, "CompanyCode is required", "Company_Code");
                }



                return (true, string.Empty, string.Empty);
            }
        }

    }

    /// <summary>
    /// Identifies one PO header by company and PO number. Equality comes from the comparer below,
    /// not from this class.
    /// </summary>
    public class PoHeadersRefreshActionKey : IRefreshCacheKey
    {
        public string Company_Code { get; set; }
        public string PO_Number { get; set; }
    }

    public class PoHeadersRefreshActionEqualityComparer : IEqualityComparer<IRefreshCacheKey>
    {
        public bool Equals(IRefreshCacheKey x, IRefreshCacheKey y)
        {
            var xcasted = x as PoHeadersRefreshActionKey;
            var ycasted = y as PoHeadersRefreshActionKey;
            // Keys of any other type never compare equal. Company_Code must match exactly, while
            // PO_Number is compared after trimming, so "1001 " equals "1001".
            return xcasted != null
                   && ycasted != null
                   && xcasted.Company_Code == ycasted.Company_Code
                   && xcasted.PO_Number.Trim() == ycasted.PO_Number.Trim()
                ;
        }

        /// <summary>
        /// Mirrors Equals by hashing the trimmed PO number, so keys that differ only in PO padding
        /// hash alike; null fields hash as 0.
        /// </summary>
        public int GetHashCode(IRefreshCacheKey codeh)
        {
            // Any other key type is rejected with ArgumentException rather than hashed.
            if (codeh is PoHeadersRefreshActionKey hcasted)
            {
                // unchecked keeps the multiply by 397 wrapping on overflow instead of throwing,
                // even in a checked build.
                unchecked
                {
                    var hashCode = (hcasted.Company_Code != null ? hcasted.Company_Code.GetHashCode() : 0);
                    hashCode = (hashCode * 397) ^ (hcasted.PO_Number != null ? hcasted.PO_Number.Trim().GetHashCode() : 0);
                    return hashCode;
                }
            }
            else throw new ArgumentException("Invalid type", nameof(codeh));
        }
    }
}
