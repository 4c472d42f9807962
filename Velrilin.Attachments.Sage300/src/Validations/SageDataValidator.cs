/*
 * Checks values against the database through Dapper, using a connection that must be supplied
 * through SetConnection before any check runs. Most checks go through CheckIfExists, which builds
 * a "SELECT TOP 1 1" query for a table and condition; a returned row means the value exists. The
 * list checks look in the column dictionary tables: first for a custom list item, then for the
 * column's default comma-separated list. The format check gets a regular expression and a display
 * format from ISageConnection and returns an error message, or null when no message is needed.
 */
using Dapper;
using Velrilin.Attachments.Sage300.DataApi;
using System;
using System.Data;
using System.Linq;
using System.Text.RegularExpressions;

namespace Velrilin.Attachments.Sage300.Validations
{
    public class SageDataValidator : ISageDataValidator
    {
        private readonly ISageConnection _sageConnection;
        /// <summary>
        /// The connection is held as instance state and is swapped by SetConnection, so one
        /// validator serves one connection at a time. No check here tests it for null.
        /// </summary>
        private IDbConnection _connection;
        public SageDataValidator(ISageConnection sageConnection)
        {
            _sageConnection = sageConnection;
        }

        public void SetConnection(IDbConnection connection)
        {
            _connection = connection;
        }

        /// <summary>
        /// Finds the dictionary column mapped to this table and column, then looks for a list item
        /// whose abbreviated description equals the value.
        /// </summary>
        public bool EnumValueExists(string columnName, string tableName, string value)
        {
            const string sql = @"SELECT TOP 1 1 FROM TS_MODE_COLUMN_NAME t
                       INNER JOIN TS_LISTITEM l on l.Field_Name  = t.DictionaryColumnName 
                       AND l.Filename_Extension = t.FilenameExtension 
                       WHERE t.StandardTableName  = @tableName 
                       AND l.Abbreviated_Description = @value
                       AND t.DefaultStandardColumnName = @columnName";
            // A "TOP 1 1" query returns 1 or no row. ExecuteScalar<int?> maps no row to null, so a
            // non-null result means a match.
            int? result = _connection.ExecuteScalar<int?>(sql, new { tableName, value, columnName });
            return result != null;
        }

        public bool ListValueExists(string columnName, string tableName, string value)
        {
            // Custom lists are checked first. The || operator skips the default-list query when a
            // custom item already matches.
            return CustomListValueExists(columnName, tableName, value) || DefaultListValueExists(columnName, tableName, value);
        }

        public bool DefaultListValueExists(string columnName, string tableName, string value)
        {
            // Reads the column's default List_Items text. The LEFT JOIN with "field_code IS NULL"
            // keeps only fields that have no custom list, so the two list checks cover separate
            // cases.
            const string tampletedSql = @"SELECT TOP 1 List_Items FROM TS_MODE_COLUMN_NAME t
                         INNER JOIN TS_CUSTDESC c ON c.code = t.fieldcode AND c.application = t.applicationname
                         LEFT JOIN CTL_TS__CUSTOMLISTS l ON c.code = l.field_code
                         WHERE t.StandardTableName  = @tableName 
                         AND t.DefaultStandardColumnName = @columnName
                         AND l.field_code IS NULL";

            string listItems = _connection.ExecuteScalar<string>(tampletedSql, new { tableName, columnName });
            // A missing or blank list means the column has no default values, so no value can
            // match it.
            if (string.IsNullOrWhiteSpace(listItems))
            {
                return false;
            }

            // Example: the list "A, B ,C" gives the set {"A","B","C"}. The value is not trimmed,
            // and matching uses the default case-sensitive comparison, so "B" matches but " B" and
            // "b" do not.
            var possibleValues = listItems.Split(',')
                .Select(c => c.Trim())
                .ToLookup(c => c);

            return possibleValues.Contains(value);
        }

        public bool CustomListValueExists(string columnName, string tableName, string value)
        {
            // Matches a custom list row for the field linked to this table and column, where
            // List_Item equals the value exactly.
            const string sql = @"SELECT TOP 1 1 FROM TS_MODE_COLUMN_NAME t
                         INNER JOIN TS_CUSTDESC c ON c.code = t.fieldcode AND c.application = t.applicationname
                         INNER JOIN CTL_TS__CUSTOMLISTS l ON c.code = l.field_code
                         WHERE t.StandardTableName  = @tableName 
                         AND l.List_Item = @value
                         AND t.DefaultStandardColumnName = @columnName";
            int? result = _connection.ExecuteScalar<int?>(sql, new { tableName, value, columnName });
            return result != null;
        }

        public bool VendorTypeExists(string type)
        {
            // Vendor types are checked as enum list items on the vendor table's "Type" column.
            return EnumValueExists("Type", "APM_MASTER__VENDOR", type);
        }

        public bool TaxLocalExists(string local)
        {
            return CheckIfExists("PRX_TAX__LOCAL_TAX_GROUP", "Local = @local", new { local });
        }

        public bool TaxStateExists(string state)
        {
            return CheckIfExists("PRX_TAX__STATE_TAX_GROUP", "State = @state", new { state });
        }

        public bool PayGroupExists(string payGroup)
        {
            return CheckIfExists("PRS_SYSTEM__PAY_GROUP", "Pay_Group = @payGroup", new { payGroup });
        }

        public bool StandardJobCostCodeExists(string costCode)
        {
            return CheckIfExists("JCM_MASTER__STANDARD_COST_CODE ", "Cost_Code = @costCode", new { costCode });
        }

        public bool GeneralLedgerPrefixExists(string prefix)
        {
            return CheckIfExists("GLM_MASTER__ACCOUNT_PREFIX_A", "Account_Prefix_A = @prefix", new { prefix });
        }

        public bool StandardJobCostCategoryExists(string category)
        {
            return CheckIfExists("JCM_MASTER__STANDARD_CATEGORY", "Category = @category", new { category });
        }

        public bool StandardEquipmentCostCodeExists(string costCode)
        {
            return CheckIfExists("EQS_STANDARD__STANDARD_COST_CODE", "Cost_Code = @costCode", new { costCode });
        }

        public bool JobExists(string job)
        {
            return CheckIfExists("JCM_MASTER__JOB", "Job = @job", new { job });
        }

        public bool EquipmentExists(string equipment)
        {
            return CheckIfExists("EQM_MASTER__EQUIPMENT", "Equipment = @equipment", new { equipment });
        }

        /// <summary>
        /// Returns true when no ownership row for the equipment has Date_Sold set. Equipment with
        /// no ownership rows at all also counts as not sold.
        /// </summary>
        public bool IsEquipmentNotSold(string equipment)
        {
            var criteria = "Equipment = @equipment AND Date_Sold IS NOT NULL";

            return !CheckIfExists("EQM_MASTER__EQUIPMENT_OWNERSHIP", criteria, new { equipment });
        }

        public bool PayIdExists(string payId)
        {
            return CheckIfExists("PRS_SYSTEM__PAY ", "Pay_ID = @payId", new { payId });
        }

        public bool UnionExists(string unionId)
        {
            return CheckIfExists("PRS_SYSTEM__UNION", "Union_ID = @unionId", new { unionId });
        }

        public bool UnionLocalExists(string unionId, string unionLocal)
        {
            return CheckIfExists("PRS_SYSTEM__UNION_LOCAL", "Union_ID = @unionId AND Union_Local = @unionLocal", new { unionId, unionLocal });
        }

        public bool EmployeeExists(string employee)
        {
            return CheckIfExists("PRM_MASTER__EMPLOYEE", "employee = @employee", new { employee });
        }

        public bool DeductionExists(string deductionId)
        {
            return CheckIfExists("PRS_SYSTEM__DEDUCTION", "deduction_id = @deductionId", new { deductionId });
        }

        public bool TaxIdExists(string taxId)
        {
            return CheckIfExists("PRX_TAX__TAX", "tax_id = @taxId", new { taxId });
        }

        public bool UnionClassExists(string unionId, string unionClass)
        {
            return CheckIfExists("PRS_SYSTEM__UNION_CLASS", "Union_ID = @unionId AND Union_Class = @unionClass", new { unionId, unionClass });
        }

        public bool DepartmentExists(string department)
        {
            return CheckIfExists("PRS_SYSTEM__DEPARTMENT", "Department = @department", new { department });
        }

        public bool CertifiedClassExists(string certifiedClass)
        {
            return CheckIfExists("PRS_SYSTEM__CERTIFIED_CLASS", "Certified_Class = @certifiedClass", new { certifiedClass });
        }

        /// <summary>
        /// This overload binds no parameters, so whereClause must hold its values inline.
        /// </summary>
        public bool CheckIfExists(string tableName, string whereClause)
        {
            return CheckIfExists(tableName, whereClause, null);
        }

        private bool CheckIfExists(string tableName, string whereClause, object parameters)
        {
            // The table name and condition are placed straight into the SQL text. Dapper binds the
            // parameters by name: "@payGroup" is filled from the property payGroup of the
            // anonymous object.
            var sql = $"SELECT TOP 1 1 FROM {tableName}  WHERE {whereClause}";
            var result = _connection.ExecuteScalar<int?>(sql, parameters);
            return result != null;
        }

        public bool FringeExists(string fringeID)
        {
            return CheckIfExists("PRS_SYSTEM__FRINGE", "Fringe_ID = @fringeID", new { fringeID });
        }

        public bool RevenueCodeExists(string revenueCode)
        {
            return CheckIfExists("EQS_STANDARD__STANDARD_REVENUE_CODE ", "Revenue_Code = @revenueCode", new { revenueCode });
        }

        public bool EquipmentTypeExists(string equipmentType)
        {
            return CheckIfExists("EQM_MASTER__EQUIPMENT_TYPE", "Equipment_Type  = @equipmentType", new { equipmentType });
        }

        /// <summary>
        /// Returns null when the column has no stored format, or when the value matches its
        /// expression. Otherwise it returns a message such as "Incorrect Phone format. Correct
        /// format is ...". Regex.IsMatch finds a match anywhere in the string unless the expression
        /// is anchored, and it throws on a null value.
        /// </summary>
        public string IsFormattedProperly(string tableName, string fieldName, string value)
        {
            var exists = _sageConnection.GetColumnFormat(_connection, tableName, fieldName, out SageColumnFormat columnFormat);
            if (!exists || Regex.IsMatch(value, columnFormat.Regex))
            {
                return null;
            }

            return $"Incorrect {fieldName} format. Correct format is {columnFormat.Format}";
        }

        /// <summary>
        /// Looks for a custom list row by numeric field code and item. The callers below pass fixed
        /// codes.
        /// </summary>
        public bool CustomDescriptionExists(int fieldCode, string listItem)
        {
            return CheckIfExists("CTL_TS__CUSTOMLISTS ", "field_code = @fieldCode and list_item = @listItem", new { fieldCode, listItem });
        }

        public bool MiscComplTypeExists(string code)
        {
            // Reuses CustomDescriptionExists with one fixed field code. JurisdictionExists does
            // the same with another.
            return CustomDescriptionExists(206, code);
        }

        public bool JurisdictionExists(string code)
        {
            return CustomDescriptionExists(207, code);
        }
    }
}
