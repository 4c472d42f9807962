/*
 * Reads account prefix A rows from GLM_MASTER__ACCOUNT_PREFIX_A and attaches the matching rows of
 * its custom-fields table to each one. GetSage300Objects fetches the custom-field rows and joins
 * them onto the parent rows under a "__custom_fields" property. The join pairs Account_Prefix_A
 * with Account_Prefix_A_Custom_Field. It then passes the custom-fields table's non-key columns to
 * FillEmptyCustomFields. UniqueProperties reports Account_Prefix_A to the base class as the record
 * key.
 */
using Velrilin.Attachments.Sage300.CacheWriters;
using Velrilin.Attachments.Sage300.ConfigModels;
using Velrilin.Attachments.Sage300.DataApi;
using Velrilin.Attachments.Sage300.SystemInterfaces.gl._1._Models;
using System.Collections.Generic;
using Newtonsoft.Json.Linq;
using System.Linq;

namespace Velrilin.Attachments.Sage300.SystemInterfaces.gl._1.account_prefix_a
{
    public class AccountPrefixADataReader : Sage300DataReaderBase
    {
        /// <summary>
        /// Empty, so the column filter in GetAccountPrefixA admits every column.
        /// </summary>
        private readonly HashSet<string> _blacklist = new HashSet<string>() { };
        private readonly ISageData<AccountPrefixADto> _sageData;
        private readonly ISageData<object> _sageDataCustomFields;

        override protected IEnumerable<string> UniqueProperties => PRIMARY_KEY_COLUMNS;

        private readonly string[] PRIMARY_KEY_COLUMNS = { "Account_Prefix_A" };
        private readonly string[] CUSTOM_FIELDS_KEY_COLUMNS = { "Account_Prefix_A_Custom_Field" };
        public AccountPrefixADataReader(Sage300SystemConfig systemConfig, ISageData<AccountPrefixADto> sageData, ISageData<object> sageDataCustomFields) : base(systemConfig)
        {
            _sageData = sageData;
            _sageDataCustomFields = sageDataCustomFields;
        }

        protected override IEnumerable<JToken> GetSage300Objects()
        {
            // Maps the custom-field key column to the parent key column:
            // "Account_Prefix_A_Custom_Field" to "Account_Prefix_A".
            var uniqueColumnDictionary = new Dictionary<string, string>()
            {
                { CUSTOM_FIELDS_KEY_COLUMNS.First(), PRIMARY_KEY_COLUMNS.First()}
            };

            IEnumerable<JObject> masterCustomFields = GetMasterCustomFields("GLM_MASTER__ACCOUNT_PREFIX_A_CUSTOM_FIELDS", "GLM_MASTER__ACCOUNT_PREFIX_A", uniqueColumnDictionary);

            // The parent key columns are named as the properties to remove from each child. Match
            // compares the parent's Account_Prefix_A with the child's
            // Account_Prefix_A_Custom_Field.
            IEnumerable<JObject> accountPrefixA = JoinParentAndChildren(
                    parent: GetAccountPrefixA(),
                    new ChildForJoin
                    {
                        Child = masterCustomFields,
                        ParentPropertyNameToCreate = "__custom_fields",
                        ChildPropertiesToRemove = PRIMARY_KEY_COLUMNS,
                        Match = PRIMARY_KEY_COLUMNS.GetJoinEqualityFunction(CUSTOM_FIELDS_KEY_COLUMNS)
                    }
                );

            // The non-key columns are taken from the custom-fields table, not from the parent
            // table.
            var nonKeyColumns = _sageDataCustomFields.GetNonKeyColumns("GLM_MASTER__ACCOUNT_PREFIX_A_CUSTOM_FIELDS");

            return accountPrefixA.FillEmptyCustomFields(nonKeyColumns);
        }

        /// <summary>
        /// Reads the table with an empty where clause, ordered by Account_Prefix_A.
        /// </summary>
        private IEnumerable<JObject> GetAccountPrefixA()
        {
            var sageDataReadParameters = new SageDataReadParameters()
            {
                ColumnFilterExpression = c => !_blacklist.Contains(c.DefaultName),
                TableName = "GLM_MASTER__ACCOUNT_PREFIX_A",
                WhereClause = string.Empty,
                OrderByFields = new HashSet<string>() { "Account_Prefix_A" },
            };

            return _sageData.ReadJObject(sageDataReadParameters); ;
        }
    }

}
