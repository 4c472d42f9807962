/*
 * Reads job extras from JCM_MASTER__EXTRA, limited to a fixed column list, along with their rows
 * from JCM_MASTER__EXTRA_CUSTOM_FIELDS. Both reads are ordered by Job then Extra. The base class's
 * JoinParentAndChildren nests each extra's custom fields under __custom_fields, matching on the
 * two key columns and removing those columns from the child. The joined records then go through
 * FillEmptyCustomFields with the custom field table's non-key columns.
 */
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using Velrilin.Attachments.Sage300.DataApi;
using Velrilin.Attachments.Sage300.SystemInterfaces.jc._1._Models;
using Velrilin.Attachments.Sage300.ConfigModels;
using System;
using System.Collections.Generic;
using System.Data.Odbc;
using System.Linq;
using PriviNia.Tools.RXml;
using Velrilin.Attachments.Sage300.CacheWriters;
using Autofac.Features.Indexed;
using static Velrilin.Attachments.Sage300.CacheWriterExtensions;
using Velrilin.Attachments.JsonUtilities;

namespace Velrilin.Attachments.Sage300.SystemInterfaces.jc._1.extras_sub_jobs_basic
{
    public class ExtrasSubJobsBasicDataReader : Sage300DataReaderBase
    {
        private readonly ISageData<ExtrasSubJobBasic> _sageData;
        /// <summary>
        /// Typed as object because the custom fields table has no fixed model; it is used both for
        /// reading rows and for listing columns.
        /// </summary>
        private readonly ISageData<object> _sageDataCustomFields;

        protected override IEnumerable<string> UniqueProperties => PRIMARY_KEY_COLUMNS;

        /// <summary>
        /// Only columns whose DefaultName exactly matches one of these names are read from the
        /// extras table.
        /// </summary>
        private readonly string[] includeColumns = new[] { "Address_1", "Address_2", "City", "Description", "Exempt_from_Finance_Charge", "Extra", "Finance_Charge_Flat_Rate", "Finance_Charge_Percentage", "Finance_Charge_Type", "Job", "Original_Commitment", "Original_Contract_Amount", "Original_Estimate", "State", "Status", "Stored_Material", "Verbal_Okay_Contract_Changes", "ZIP_Code" };

        /// <summary>
        /// Job plus Extra identifies an extra; the same pair serves as the sort order and the join
        /// key for custom fields.
        /// </summary>
        public static readonly string[] PRIMARY_KEY_COLUMNS = new[] { "Job", "Extra" };

        public ExtrasSubJobsBasicDataReader(Sage300SystemConfig systemConfig
            , ISageData<ExtrasSubJobBasic> sageData
            , ISageData<object> sageDataCustomFields)
            : base(systemConfig)
        {
            _sageData = sageData;
            _sageDataCustomFields = sageDataCustomFields;
        }

        protected override IEnumerable<JToken> GetSage300Objects()
        {
            var pkCols = PRIMARY_KEY_COLUMNS;
            var jobs = GetMasterExtrasSubJob();
            var customFields = GetExtrasSubJobCustomFields();

            // The custom field rows are placed under a new __custom_fields property and lose their
            // Job and Extra columns, which the parent already has.
            var child = new ChildForJoin
            {
                Child = customFields,
                ParentPropertyNameToCreate = "__custom_fields",
                ChildPropertiesToRemove = pkCols,
                Match = GetJoinEqualityFunction(pkCols)
            };

            var dtos = JoinParentAndChildren(jobs, child1: child);

            // Passes every non-key custom field column, so FillEmptyCustomFields is driven by the
            // table's columns and not only by the rows that were read.
            var allColumns = _sageDataCustomFields.GetNonKeyColumns("JCM_MASTER__EXTRA_CUSTOM_FIELDS");
            return dtos.FillEmptyCustomFields(allColumns);
        }

        private IEnumerable<JObject> GetMasterExtrasSubJob()
        {
            var parameters = new SageDataReadParameters
            {
                TableName = "JCM_MASTER__EXTRA",
                OrderByFields = PRIMARY_KEY_COLUMNS,
                ColumnFilterExpression = column => includeColumns.Contains(column.DefaultName)
            };

            return _sageData.ReadJObject(parameters);
        }

        private IEnumerable<JObject> GetExtrasSubJobCustomFields()
        {
            // No column filter is set, so all custom field columns are read, and the order matches
            // the parent read.
            var parameters = new SageDataReadParameters
            {
                TableName = "JCM_MASTER__EXTRA_CUSTOM_FIELDS",
                OrderByFields = PRIMARY_KEY_COLUMNS
            };

            return _sageDataCustomFields.ReadJObject(parameters);
        }
    }
}
