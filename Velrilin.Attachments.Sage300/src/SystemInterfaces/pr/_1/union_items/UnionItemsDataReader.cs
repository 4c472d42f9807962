/*
 * Reads the PRS_SYSTEM__UNION_ITEM table through the injected ISageData<UnionItem> as JSON
 * objects, sorted by their four key columns. It exposes those columns both as its unique
 * properties and, publicly, for PrCacheWriter's key resolver.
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

namespace Velrilin.Attachments.Sage300.SystemInterfaces.pr._1.union_items
{
    /// <summary>
    /// Creates a data reader for the PRS_SYSTEM__UNION_ITEM object. This is used to extract union item data from Sage300 and load it into a cache.
    /// </summary>
    public class UnionItemsDataReader : Sage300DataReaderBase
    {
        /// <summary>
        /// This array is public and static, unlike the other union readers' arrays, because
        /// PrCacheWriter passes it directly to KeyResolver. Editing it therefore changes the cache
        /// key, the uniqueness check and the sort order together. Item_Sequence extends the
        /// union-class key so that one class can hold several items.
        /// </summary>
        public static readonly string[] PRIMARY_KEY_COLUMNS = new[] { "Union_ID", "Union_Local", "Union_Class", "Item_Sequence" };
        private readonly ISageData<UnionItem> _sageDataUnionItem;

        public UnionItemsDataReader(Sage300SystemConfig systemConfig, ISageData<UnionItem> sageDataUnionItem) : base(systemConfig)
        {
            this._sageDataUnionItem = sageDataUnionItem;
        }

        protected override IEnumerable<string> UniqueProperties => PRIMARY_KEY_COLUMNS;

        /// <summary>
        /// The base class calls this for the rows; GetUnionItem is typed as JToken rather than
        /// JObject, but it returns the same ReadJObject result the other readers do.
        /// </summary>
        protected override IEnumerable<Newtonsoft.Json.Linq.JToken> GetSage300Objects()
        {
            return GetUnionItem();
        }

        private IEnumerable<Newtonsoft.Json.Linq.JToken> GetUnionItem()
        {
            var parameters = new SageDataReadParameters
            {
                TableName = "PRS_SYSTEM__UNION_ITEM",
                OrderByFields = PRIMARY_KEY_COLUMNS
            };

            return _sageDataUnionItem.ReadJObject(parameters);

        }
    }
}
