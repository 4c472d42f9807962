/*
 * Reads the PRS_SYSTEM__UNION_CLASS table through the injected ISageData<UnionClass> as JSON
 * objects, sorted by Union_ID, Union_Local and Union_Class, and reports those three columns
 * together as the row's unique key.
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

namespace Velrilin.Attachments.Sage300.SystemInterfaces.pr._1.union_classes
{
    /// <summary>
    /// Creates a data reader for the PRS_SYSTEM__UNION_CLASS object. This is used to extract union class data from Sage300 and load it into a cache.
    /// </summary>
    public class UnionClassDataReader : Sage300DataReaderBase
    {
        /// <summary>
        /// A single class is identified only within its union and local, so all three columns are
        /// needed. This array drives both uniqueness and sort order, and PrCacheWriter repeats the
        /// same three names as literals for its key resolver.
        /// </summary>
        private readonly string[] PRIMARY_KEY_COLUMNS = new[] { "Union_ID", "Union_Local", "Union_Class" };
        private readonly ISageData<UnionClass> _sageData;

        public UnionClassDataReader(Sage300SystemConfig systemConfig, ISageData<UnionClass> sageData) : base(systemConfig)
        {
            this._sageData = sageData;
        }

        protected override IEnumerable<string> UniqueProperties => PRIMARY_KEY_COLUMNS;

        /// <summary>
        /// The base class calls this for the rows, and it returns ReadJObject's sequence unchanged,
        /// in the order requested above.
        /// </summary>
        protected override IEnumerable<Newtonsoft.Json.Linq.JToken> GetSage300Objects()
        {
            return GetUnionClasses();
        }

        private IEnumerable<Newtonsoft.Json.Linq.JObject> GetUnionClasses()
        {
            var parameters = new SageDataReadParameters
            {
                TableName = "PRS_SYSTEM__UNION_CLASS",
                OrderByFields = PRIMARY_KEY_COLUMNS
            };

            return _sageData.ReadJObject(parameters);

        }
    }
}
