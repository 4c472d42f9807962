/*
 * Builds account prefix AB records from the rows of GLM_MASTER__ACCOUNT_PREFIX_AB, each joined
 * with its rows from the AB custom-fields table. GetSage300Objects reads the custom-field rows and
 * the parent rows. It nests the matching children under "__custom_fields" by pairing
 * Account_Prefix_AB with Account_Prefix_AB_Custom_Field. It finishes by handing the custom-fields
 * table's non-key columns to FillEmptyCustomFields. UniqueProperties gives Account_Prefix_AB as
 * the record key.
 */
using Velrilin.Attachments.Sage300.CacheWriters;
using Velrilin.Attachments.Sage300.DataApi;
using Velrilin.Attachments.Sage300.SystemInterfaces.gl._1._Models;
using System.Collections.Generic;
using System.Linq;
using Velrilin.Attachments.Sage300.ConfigModels;
using Newtonsoft.Json.Linq;

namespace Velrilin.Attachments.Sage300.SystemInterfaces.gl._1.account_prefix_ab
{
    public class AccountPrefixABDataReader : Sage300DataReaderBase
    {
        /// <summary>
        /// Empty, so no column is excluded by the filter in GetAccountPrefixAB.
        /// </summary>
        private readonly HashSet<string> _blacklist = new HashSet<string>() { };
        private readonly ISageData<AccountPrefixABDto> _sageData;
        private readonly ISageData<object> _sageDataCustomFields;

        override protected IEnumerable<string> UniqueProperties => PRIMARY_KEY_COLUMNS;

        private readonly string[] PRIMARY_KEY_COLUMNS = { "Account_Prefix_AB" };
        private readonly string[] CUSTOM_FIELDS_KEY_COLUMNS = { "Account_Prefix_AB_Custom_Field" };

        public AccountPrefixABDataReader(Sage300SystemConfig systemConfig, ISageData<AccountPrefixABDto> sageData, ISageData<object> sageDataCustomFields) : base(systemConfig)
        {
            _sageData = sageData;
            _sageDataCustomFields = sageDataCustomFields;
        }

        protected override IEnumerable<JToken> GetSage300Objects()
        {
            // Maps "Account_Prefix_AB_Custom_Field" to "Account_Prefix_AB" for
            // GetMasterCustomFields.
            var uniqueColumnDictionary = new Dictionary<string, string>()
            {
                { CUSTOM_FIELDS_KEY_COLUMNS.First(), PRIMARY_KEY_COLUMNS.First()}
            };

            IEnumerable<JObject> masterCustomFields = GetMasterCustomFields("GLM_MASTER__ACCOUNT_PREFIX_AB_CUSTOM_FIELDS", "GLM_MASTER__ACCOUNT_PREFIX_AB", uniqueColumnDictionary);

            // Children are matched on the two key arrays, and the parent key columns are passed as
            // the properties to remove from each child.
            IEnumerable<JObject> accountPrefixAB = JoinParentAndChildren(
                    parent: GetAccountPrefixAB(),
                    new ChildForJoin
                    {
                        Child = masterCustomFields,
                        ParentPropertyNameToCreate = "__custom_fields",
                        ChildPropertiesToRemove = PRIMARY_KEY_COLUMNS,
                        Match = PRIMARY_KEY_COLUMNS.GetJoinEqualityFunction(CUSTOM_FIELDS_KEY_COLUMNS)
                    }
                );

            // Column names come from the custom-fields table, so FillEmptyCustomFields works from
            // that table's non-key columns.
            var nonKeyColumns = _sageDataCustomFields.GetNonKeyColumns("GLM_MASTER__ACCOUNT_PREFIX_AB_CUSTOM_FIELDS");

            return accountPrefixAB.FillEmptyCustomFields(nonKeyColumns);
        }

        private IEnumerable<JObject> GetAccountPrefixAB()
        {
            // OrderByFields uses PRIMARY_KEY_COLUMNS.First(), so the sort column follows the key
            // array if that array changes.
            var sageDataReadParameters = new SageDataReadParameters()
            {
                ColumnFilterExpression = c => !_blacklist.Contains(c.DefaultName),
                TableName = "GLM_MASTER__ACCOUNT_PREFIX_AB",
                WhereClause = string.Empty,
                OrderByFields = new HashSet<string>() { PRIMARY_KEY_COLUMNS.First() },
            };

            return _sageData.ReadJObject(sageDataReadParameters); ;
        }
    }

}
