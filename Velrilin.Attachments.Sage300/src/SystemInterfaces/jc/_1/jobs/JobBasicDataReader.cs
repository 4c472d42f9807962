/*
 * Reads a chosen subset of columns from JCM_MASTER__JOB, sorted by Job, and gives each row a
 * concatenated key. Rows of JCM_MASTER__JOB_CUSTOM_FIELDS are then joined onto each job by Job.
 * The joined rows pass through FillEmptyCustomFields with that table's non-key columns.
 * GetSage300Objects is the entry point and returns the joined sequence.
 */
using Newtonsoft.Json.Linq;
using Velrilin.Attachments.JsonUtilities;
using Velrilin.Attachments.Sage300.CacheWriters;
using Velrilin.Attachments.Sage300.ConfigModels;
using Velrilin.Attachments.Sage300.DataApi;
using Velrilin.Attachments.Sage300.SystemInterfaces.jc._1._Models;
using System.Collections.Generic;
using System.Linq;

namespace Velrilin.Attachments.Sage300.SystemInterfaces.jc._1.jobs
{
    public class JobBasicDataReader : Sage300DataReaderBase
    {
        /// <summary>
        /// Job is both the sort order and the join key for the custom fields. Unlike in
        /// JobDataReader, it also feeds a concatenated key on each row.
        /// </summary>
        public static readonly string[] PRIMARY_KEY_COLUMNS = new[] {
            "Job",
        };

        protected override IEnumerable<string> UniqueProperties => PRIMARY_KEY_COLUMNS;

        private readonly ISageData<JobBasicDto> _sageDataJob;
        private readonly ISageData<object> _sageDataJobCustomFields;

        /// <summary>
        /// Each name is matched against a column's DefaultName with exact, case-sensitive string
        /// equality, and a column whose name is not listed is filtered out of the read. Job is
        /// listed, and the sort, the key and the join all rely on it.
        /// </summary>
        private readonly string[] includeColumns = new[] { "Address_1", "Address_2", "AR_Customer", "Bill_to_Address_1", "Bill_to_Address_2", "Bill_to_city", "Bill_to_state", "Bill_to_ZIP_Code", "Billing_Level", "Billing_Method", "Burden_Percent", "Cert_Rpt_Week_Ending_Day", "Certified_Project", "Checklist_1", "Checklist_10", "Checklist_11", "Checklist_12", "Checklist_2", "Checklist_3", "Checklist_4", "Checklist_5", "Checklist_6", "Checklist_7", "Checklist_8", "Checklist_9", "City", "Contract_Type", "Cost_Account", "Cost_Account_Group", "Cost_Account_Prefix", "Cost_of_Sales_Account", "Customer", "Customer_Address_1", "Customer_Address_2", "Customer_City", "Customer_Contact_1", "Customer_Contact_2", "Customer_FAX", "Customer_Name", "Customer_Phone_1", "Customer_Phone_2", "Customer_State", "Customer_ZIP_Code", "Daily_Entry_Control", "Default_Revenue_Code", "Description", "Equipment_Tax_Group", "Exempt_from_Finance_Charge", "Extras", "Fax_Phone", "Finance_Charge_Flat_Rate", "Finance_Charge_Percentage", "Finance_Charge_Type", "Job", "Job_Tax_Group", "Jurisdiction", "Labor_Tax_Group", "Last_Day_of_Month", "Master_Cmplnc_Tolerance", "Material_Tax_Group", "Misc_Phone", "Misc_Title_1", "Misc_Title_2", "Misc_Title_3", "Misc_Title_4", "On_Hold", "Orig_Estimate_Finalized", "Original_Commitment", "Original_Contract_Amount", "Original_Estimate", "Other_Tax_Group", "Overhead_Tax_Group", "Owner_Contract_ID", "Project_Manager", "Project_Manager_Email", "Retainage_Percent", "Revenue_Account", "Revenue_Recog_Method", "Revised_Commitment", "Revised_Contract_Amount", "Scope_of_Work", "Security_ID", "Site_Phone", "Size", "State", "Status", "Stored_Material", "Subcontract_Tax_Group", "Superintendent_Email", "Type", "Unit_Description", "Use_PJ_Change_Management", "User_Def_Key_1", "User_Def_Key_2", "Verbal_Okay_Contract_Changes", "Work_Local", "Work_State", "Workers_Comp_Group", "ZIP_Code" };

        public JobBasicDataReader(Sage300SystemConfig systemConfig, ISageData<JobBasicDto> sageData, ISageData<object> sageDataCustomFields) : base(systemConfig)
        {
            _sageDataJob = sageData;
            _sageDataJobCustomFields = sageDataCustomFields;
        }

        protected override IEnumerable<JToken> GetSage300Objects() => GetJobs();

        private IEnumerable<JObject> GetJobs()
        {
            // GetMasterJob is an iterator, so its query runs only when the joined result is
            // enumerated, and again on each enumeration.
            var masterJobs = GetMasterJob();

            var customFields = GetMasterCustomFields("JCM_MASTER__JOB_CUSTOM_FIELDS", "JCM_MASTER__JOB", PRIMARY_KEY_COLUMNS);

            // Child rows are matched to a job by equal Job values, and the Job column is named as
            // the child property to remove.
            var joinChildForCustomFields = new CustomFieldChildForJoin
            {
                Child = customFields,
                ChildPropertiesToRemove = PRIMARY_KEY_COLUMNS,
                Match = CacheWriterExtensions.GetJoinEqualityFunction(PRIMARY_KEY_COLUMNS)
            };

            var masterJobsWithCustomField = masterJobs.JoinChildren(joinChildForCustomFields);

            // The column list comes from the custom-field table itself, minus its key columns.
            var productionCustomFieldColumns = _sageDataJobCustomFields.GetNonKeyColumns("JCM_MASTER__JOB_CUSTOM_FIELDS");

            return masterJobsWithCustomField.FillEmptyCustomFields(productionCustomFieldColumns);
        }

        private IEnumerable<JObject> GetMasterJob()
        {
            var jobRequest = new SageDataReadParameters
            {
                TableName = "JCM_MASTER__JOB",
                OrderByFields = PRIMARY_KEY_COLUMNS,
                ColumnFilterExpression = column => includeColumns.Contains(column.DefaultName)
            };

            var masterCostCodes = _sageDataJob.ReadJObject(jobRequest);

            // With a single key column, the concatenated key is built from Job alone.
            foreach (var masterCostCode in masterCostCodes)
            {
                yield return masterCostCode.ConcatenatedKeyBuilder(PRIMARY_KEY_COLUMNS);
            }
        }
    }
}
