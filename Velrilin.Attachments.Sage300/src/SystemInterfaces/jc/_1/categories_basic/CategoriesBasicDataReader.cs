/*
 * Reads Sage 300 job cost category rows and attaches each row's custom fields. The read keeps only
 * a fixed list of columns and is ordered by the four-part key. Each row first gets a concatenated
 * key built from Job, Extra, Cost_Code and Category. It is then joined to the custom-field rows
 * that match on those same columns, and custom fields left empty are filled at the end. The base
 * class gets the rows through GetSage300Objects and uses the key columns as the unique properties.
 */
using Newtonsoft.Json.Linq;
using Velrilin.Attachments.JsonUtilities;
using Velrilin.Attachments.Sage300.ConfigModels;
using Velrilin.Attachments.Sage300.DataApi;
using Velrilin.Attachments.Sage300.SystemInterfaces.jc._1._Models;
using System.Collections.Generic;
using System.Linq;

namespace Velrilin.Attachments.Sage300.SystemInterfaces.jc._1.categories_basic
{
    public class CategoriesBasicDataReader : Velrilin.Attachments.Sage300.CacheWriters.Sage300DataReaderBase
    {
        private readonly ISageData<CategoryBasicDto> _sageData;
        private readonly ISageData<object> _sageDataCustomFields;
        /// <summary>
        /// Shared key: it orders the read, builds the concatenated key, drives the custom-field
        /// join match and names the columns removed from each joined custom-field child.
        /// </summary>
        public static readonly string[] PRIMARY_KEY_COLUMNS = new string[] { "Job", "Extra", "Cost_Code", "Category" };
        /// <summary>
        /// Only these columns are read from the category table; the filter in GetMasterCategory
        /// drops every other column.
        /// </summary>
        private readonly string[] includeColumns = new[]
        {
            "Job", "Extra", "Cost_Code", "Category", "Description", "Status", "Accumulate_As", "Cost_Unit_Description",
            "Cost_Account", "Exempt_Status", "Bought_Out", "Original_Estimate", "Original_Estimate_Units", "Original_Commitment"
        };

        public CategoriesBasicDataReader(
            Sage300SystemConfig systemConfig,
            ISageData<CategoryBasicDto> sageData,
            ISageData<object> sageDataCustomFields) : base(systemConfig)
        {
            _sageData = sageData;
            _sageDataCustomFields = sageDataCustomFields;
        }

        protected override IEnumerable<string> UniqueProperties => PRIMARY_KEY_COLUMNS;

        protected override IEnumerable<JToken> GetSage300Objects() => GetCategories();

        private IEnumerable<JObject> GetCategories()
        {
            var masterCategory = GetMasterCategory();
            var masterCategoryCustomFields = GetMasterCustomFields("JCM_MASTER__CATEGORY_CUSTOM_FIELDS", "JCM_MASTER__CATEGORY", PRIMARY_KEY_COLUMNS);
            var customFieldJoin = new CustomFieldChildForJoin
            {
                Child = masterCategoryCustomFields,
                ChildPropertiesToRemove = PRIMARY_KEY_COLUMNS,
                Match = CacheWriterExtensions.GetJoinEqualityFunction(PRIMARY_KEY_COLUMNS)
            };

            var recordsWithoutCustomFields = masterCategory.JoinChildren(customFieldJoin); // Includes null
            // Non-key column names of the custom-field table, passed on so FillEmptyCustomFields
            // knows which fields to clean.
            var additionalCustomFieldsToClean = _sageDataCustomFields.GetNonKeyColumns("JCM_MASTER__CATEGORY_CUSTOM_FIELDS");
            return recordsWithoutCustomFields.FillEmptyCustomFields(additionalCustomFieldsToClean);
        }

        private IEnumerable<JObject> GetMasterCategory()
        {
            // init parameters
            var parameters = new SageDataReadParameters
            {
                TableName = "JCM_MASTER__CATEGORY",
                OrderByFields = PRIMARY_KEY_COLUMNS,
                ColumnFilterExpression = column => includeColumns.Contains(column.DefaultName)
            };
            var categories = _sageData.ReadJObject(parameters);
            foreach (var category in categories)
            {
                yield return category.ConcatenatedKeyBuilder(PRIMARY_KEY_COLUMNS);
            }
        }
    }
}
