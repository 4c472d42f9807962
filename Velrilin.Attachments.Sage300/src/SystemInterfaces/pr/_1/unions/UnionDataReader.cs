/*
 * Reads the PRS_SYSTEM__UNION table through the injected ISageData<Union> as JSON objects, sorted
 * by Union_ID, which is also reported as the single unique property of a row.
 */
using ChangeAndDeletionTooling;
using PriviNia.Core.SystemInterface;
using PriviNia.Partners.Sage300Cre.XmlMessagingApi;
using Velrilin.Attachments.Sage300.CacheWriters;
using Velrilin.Attachments.Sage300.ConfigModels;
using Velrilin.Attachments.Sage300.DataApi;
using Velrilin.Attachments.Sage300.SystemInterfaces.pr._1._Models;
using System.Collections.Generic;
using System.Linq;

namespace Velrilin.Attachments.Sage300.SystemInterfaces.pr._1.unions
{
    /// <summary>
    /// Creates a data reader for the PRS_SYSTEM__UNION object. This is used to extract union data from Sage300 and load it into a cache.
    /// </summary>
    public class UnionDataReader : Sage300DataReaderBase
    {
        /// <summary>
        /// The one-element array sets both uniqueness and sort order; PrCacheWriter keys unions by
        /// a literal "Union_ID", which must match it.
        /// </summary>
        private readonly string[] PRIMARY_KEY_COLUMNS = new[] { "Union_ID"};
        private readonly ISageData<Union> _sageData;

        public UnionDataReader(Sage300SystemConfig systemConfig, ISageData<Union> sageData) : base(systemConfig)
        {
            this._sageData = sageData;
        }

        protected override IEnumerable<string> UniqueProperties => PRIMARY_KEY_COLUMNS;

        /// <summary>
        /// The base class calls this for the rows, and ReadJObject's sequence is returned as it
        /// comes.
        /// </summary>
        protected override IEnumerable<Newtonsoft.Json.Linq.JToken> GetSage300Objects()
        {
            return GetUnions();
        }

        private IEnumerable<Newtonsoft.Json.Linq.JObject> GetUnions()
        {
            var parameters = new SageDataReadParameters
            {
                TableName = "PRS_SYSTEM__UNION",
                OrderByFields = PRIMARY_KEY_COLUMNS
            };

            return _sageData.ReadJObject(parameters);

        }
    }
}
