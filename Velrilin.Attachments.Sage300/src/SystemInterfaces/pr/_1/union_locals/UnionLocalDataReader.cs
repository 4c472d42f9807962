/*
 * Reads the PRS_SYSTEM__UNION_LOCAL table through the injected ISageData<UnionLocal> as JSON
 * objects, sorted by Union_ID then Union_Local, and reports that pair as what makes a row unique.
 */
using ChangeAndDeletionTooling;
using PriviNia.Core.SystemInterface;
using PriviNia.Partners.Sage300Cre.XmlMessagingApi;
using Velrilin.Attachments.Sage300.CacheWriters;
using Velrilin.Attachments.Sage300.ConfigModels;
using Velrilin.Attachments.Sage300.DataApi;
using Velrilin.Attachments.Sage300.SystemInterfaces.pr._1._Models;
using Velrilin.Attachments.Sage300.SystemInterfaces.pr._1.certified_classes;
using System.Collections.Generic;
using System.Linq;

namespace Velrilin.Attachments.Sage300.SystemInterfaces.pr._1.union_locals
{
    /// <summary>
    /// Creates a data reader for the PRS_SYSTEM__UNION_LOCAL object. This is used to extract union local data from Sage300 and load it into a cache.
    /// </summary>
    public class UnionLocalDataReader : Sage300DataReaderBase
    {
        /// <summary>
        /// A local number is unique only within its union, so Union_ID comes first. The same array
        /// sets both uniqueness and sort order; PrCacheWriter's resolver repeats the pair as
        /// literals, so the two must be kept in step.
        /// </summary>
        private readonly string[] PRIMARY_KEY_COLUMNS = new[] { "Union_ID", "Union_Local" };
        private readonly ISageData<UnionLocal> _sageData;

        public UnionLocalDataReader(Sage300SystemConfig systemConfig, ISageData<UnionLocal> sageData) : base(systemConfig)
        {
            this._sageData = sageData;
        }

        protected override IEnumerable<string> UniqueProperties => PRIMARY_KEY_COLUMNS;

        /// <summary>
        /// The base class calls this for the rows, and it returns ReadJObject's sequence unchanged.
        /// </summary>
        protected override IEnumerable<Newtonsoft.Json.Linq.JToken> GetSage300Objects()
        {
            return GetUnionLocals();
        }

        private IEnumerable<Newtonsoft.Json.Linq.JObject> GetUnionLocals()
        {
            var parameters = new SageDataReadParameters
            {
                TableName = "PRS_SYSTEM__UNION_LOCAL",
                OrderByFields = PRIMARY_KEY_COLUMNS
            };

            return _sageData.ReadJObject(parameters);

        }
    }
}
