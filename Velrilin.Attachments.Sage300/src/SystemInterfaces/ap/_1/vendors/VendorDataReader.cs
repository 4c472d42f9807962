/*
 * Reads vendors through ISage300ApOdbcAccessor and shapes them for caching. Built without a vendor
 * id, VendorDataReader yields every vendor; built with one, it yields only that vendor, and it
 * keys records on the Vendor property. VendorServices.GetCachedChanges fetches one vendor again
 * through the reader and wraps it as an upsert entry under ap/1/data/vendors.
 */
using Dapper;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using Velrilin.Attachments.Sage300.CacheWriters;
using Velrilin.Attachments.Sage300.ConfigModels;
using Velrilin.Attachments.Sage300.DataAccess;
using Velrilin.Attachments.Sage300.DataApi;
using Velrilin.Attachments.Sage300.SystemInterfaces.ap._1.vendors;
using Velrilin.Attachments.Sage300.SystemInterfaces.ap._1._Models;
using System.Collections.Generic;
using System.Data.Odbc;

namespace Velrilin.Attachments.Sage300.SystemInterfaces.ap._1.vendors
{
    public class VendorDataReader : Sage300DataReaderBase
    {
        private readonly string _vendor;
        private readonly ISage300ApOdbcAccessor _sage300ApOdbcAccessor;

        protected override IEnumerable<string> UniqueProperties
        {
            get
            {
                // nameof keeps this name in step with any rename of VendorModel.Vendor.
                return new[] { nameof(VendorModel.Vendor) };
            }
        }

        public VendorDataReader(ISage300ApOdbcAccessor sage300ApOdbcAccessor, Sage300SystemConfig systemConfig)
            : base(systemConfig)
        {
            _sage300ApOdbcAccessor = sage300ApOdbcAccessor;
        }

        public VendorDataReader(ISage300ApOdbcAccessor sage300ApOdbcAccessor, Sage300SystemConfig systemConfig, string vendor)
            : base(systemConfig)
        {
            _vendor = vendor;
            _sage300ApOdbcAccessor = sage300ApOdbcAccessor;
        }

        /// <summary>
        /// As an iterator, this method calls the accessor only when the result is enumerated. A
        /// null or empty _vendor selects the full vendor list.
        /// </summary>
        protected override IEnumerable<JToken> GetSage300Objects()
        {
            if (string.IsNullOrEmpty(_vendor))
            {
                var vendors = _sage300ApOdbcAccessor.GetVendors();
                foreach (var vendor in vendors)
                {
                    yield return JToken.FromObject(vendor);
                }
            }
            else
            {
                var vendor = _sage300ApOdbcAccessor.GetVendor(_vendor);
                // An unknown vendor still yields one element, a JSON null token, rather than an
                // empty sequence.
                yield return vendor == null ? JValue.CreateNull() : JToken.FromObject(vendor);
            }
        }

        public JObject GetCachedChanges(string vendorId)
        {
            var dto = _sage300ApOdbcAccessor.GetVendor(vendorId);
            // A null from GetVendor makes JObject.FromObject throw instead of returning null.
            return JObject.FromObject(dto);
        }
    }

    public static class VendorServices
    {
        public static Dictionary<string, object> GetCachedChanges(VendorModel sageObject, VendorDataReader dataReader)
        {
            var dto = dataReader.GetCachedChanges(sageObject.Vendor);
            return new Dictionary<string, object>
            {
                ["ap/1/data/vendors"] = new List<Velrilin.SystemInterface.Sage300.CacheChange>
                {
                    new Velrilin.SystemInterface.Sage300.CacheChange
                    {
                        // For vendor V100 the key is vendor/V100.
                        Key = $"vendor/{sageObject.Vendor}",
                        Operation = Velrilin.SystemInterface.Sage300.CacheChange.Operations.upsert.ToString(),
                        Data = dto,
                    },
                },
            };
        }
    }
}
