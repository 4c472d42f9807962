/*
 * Reads job-cost category rows for a cache writer. GetMasterCategory reads the master category
 * table in key order and gives each row a concatenated key. GetCategories then joins rows from the
 * category custom-field table onto those rows by matching all four key columns, and hands the
 * result to FillEmptyCustomFields along with the custom table's non-key columns. The base class
 * pulls the rows through GetSage300Objects and the key names through UniqueProperties.
 */
using Newtonsoft.Json.Linq;
using Velrilin.Attachments.JsonUtilities;
using Velrilin.Attachments.Sage300.ConfigModels;
using Velrilin.Attachments.Sage300.DataApi;
using System.Collections.Generic;


namespace Velrilin.Attachments.Sage300.SystemInterfaces.jc._1.categories
{
    public class CategoryDataReader : CacheWriters.Sage300DataReaderBase
    {
        /// <summary>
        /// Job, Extra, Cost_Code and Category identify a category. The same array sets the read
        /// order, the concatenated key, the join match and the properties removed from joined
        /// custom-field rows, so changing it changes all four.
        /// </summary>
        public static readonly string[] PRIMARY_KEY_COLUMNS = new[] { "Job", "Extra", "Cost_Code", "Category"};
        private readonly ISageData<_Models.CategoryDto> _sageData;
        private readonly ISageData<object> _sageDataCustomFields;
        public CategoryDataReader(Sage300SystemConfig systemConfig, ISageData<_Models.CategoryDto> sageData, ISageData<object> sageDataCustomFields) : base(systemConfig)
        {
            _sageData = sageData;
            _sageDataCustomFields = sageDataCustomFields;
        }

        protected override IEnumerable<string> UniqueProperties => PRIMARY_KEY_COLUMNS;

        protected override IEnumerable<JToken> GetSage300Objects() => GetCategories();
 
        
        private IEnumerable<JObject> GetCategories()
        {
            // Custom-field rows are read by naming the custom table, its master table and the key
            // columns. They are then matched to master rows on equality of all four keys, and
            // their copies of the key columns are listed for removal.
            var customFields = GetMasterCustomFields("JCM_MASTER__CATEGORY_CUSTOM_FIELDS", "JCM_MASTER__CATEGORY", PRIMARY_KEY_COLUMNS);
            var jObjects = GetMasterCategory()
                .JoinChildren(new CustomFieldChildForJoin
                {
                    Child = customFields,
                    ChildPropertiesToRemove = PRIMARY_KEY_COLUMNS,
                    Match = CacheWriterExtensions.GetJoinEqualityFunction(PRIMARY_KEY_COLUMNS)
                });
            // These non-key column names of the custom table are given to FillEmptyCustomFields
            // together with the joined rows.
            var customColumns = _sageDataCustomFields.GetNonKeyColumns("JCM_MASTER__CATEGORY_CUSTOM_FIELDS");
            return jObjects.FillEmptyCustomFields(customColumns);
        }

        /// <summary>
        /// This is an iterator, so the table read starts only when the result is first enumerated.
        /// </summary>
        private IEnumerable<JObject> GetMasterCategory()
        {
            var readParameter = new SageDataReadParameters
            {
                TableName = "JCM_MASTER__CATEGORY",
                OrderByFields = PRIMARY_KEY_COLUMNS
            };
            var jObjects = _sageData.ReadJObject(readParameter, true);
            foreach (var jObject in jObjects)
            {
                yield return jObject.ConcatenatedKeyBuilder(PRIMARY_KEY_COLUMNS);
            }
        }
    }
}
