/*
 * Table names for the payroll area, kept as constants so that handlers and queries share one
 * spelling of each name. They are only strings and hold no behaviour.
 */
namespace Velrilin.Attachments.Sage300.SystemInterfaces.pr
{
    /// <summary>
    /// Each name is a prefix, a double underscore, and a table part. All the employee detail tables
    /// share the prefix of EMPLOYEE_TABLE.
    /// </summary>
    public class DbConstants
    {
        public const string EMPLOYEE_CUSTOM_FIELDS_TABLE = "PRM_MASTER__EMPLOYEE_CUSTOM_FIELDS";
        public const string EMPLOYEE_DEDUCTIONS_TABLE = "PRM_MASTER__EMPLOYEE_DEDUCT";
        public const string EMPLOYEE_TAXES_TABLE = "PRM_MASTER__EMPLOYEE_TAX";
        public const string EMPLOYEE_FRINGE_TABLE = "PRM_MASTER__EMPLOYEE_FRINGE";
        public const string EMPLOYEE_PAY_TABLE = "PRM_MASTER__EMPLOYEE_PAY";
        public const string EMPLOYEE_TABLE = "PRM_MASTER__EMPLOYEE";
        public const string EMPLOYEE_STATES_TABLE = "PRM_MASTER__EMPLOYEE_STATE";
        /// <summary>
        /// SageDataValidator writes several of these same names as literals, such as the fringe,
        /// pay group and union tables. Changing a value here does not change those checks.
        /// </summary>
        public const string FRINGES_TABLE = "PRS_SYSTEM__FRINGE";
        public const string UNION_ITEM_TABLE = "PRS_SYSTEM__UNION_ITEM";
        public const string UNION_TABLE = "PRS_SYSTEM__UNION";
        public const string UNION_LOCAL_TABLE = "PRS_SYSTEM__UNION_LOCAL";
        public const string UNION_CLASS_TABLE = "PRS_SYSTEM__UNION_CLASS";
        public const string CERTIFIED_CLASSES_TABLE = "PRS_SYSTEM__CERTIFIED_CLASS";
        public const string PAY_TABLE = "PRS_SYSTEM__PAY";
        public const string TAXES_TABLE = "PRX_TAX__TAX";
        public const string DEDUCTION_TABLE = "PRS_SYSTEM__DEDUCTION";
        public const string DEPARTMENT_TABLE = "PRS_SYSTEM__DEPARTMENT";
        /// <summary>
        /// The check tables share one prefix and follow the pattern of the employee detail tables:
        /// the check, then its fringe, deduction, tax and pay parts.
        /// </summary>
        public const string PAY_CHECK_TABLE = "PRT_CURRENT__CHECK";
        public const string PAY_CHECK_FRINGE_TABLE = "PRT_CURRENT__CHECK_FRINGE";
        public const string PAY_GROUP_TABLE = "PRS_SYSTEM__PAY_GROUP";
        /// <summary>
        /// The three tax group tables share a prefix with TAXES_TABLE. The validator checks the
        /// local and state group tables by those literal names.
        /// </summary>
        public const string LOCAL_TAX_GROUP_TABLE = "PRX_TAX__LOCAL_TAX_GROUP";
        public const string STATE_TAX_GROUP_TABLE = "PRX_TAX__STATE_TAX_GROUP";
        public const string FEDERAL_TAX_GROUP_TABLE = "PRX_TAX__FEDERAL_TAX_GROUP";
        public const string PAY_CHECK_DEDUCTION_TABLE = "PRT_CURRENT__CHECK_DEDUCT";
        public const string PAY_CHECK_TAX_TABLE = "PRT_CURRENT__CHECK_TAX";
        public const string PAY_CHECK_PAY_ID_TABLE = "PRT_CURRENT__CHECK_PAY";
    }
}
