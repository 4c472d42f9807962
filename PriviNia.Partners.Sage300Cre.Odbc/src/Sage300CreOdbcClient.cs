/*
 * Serves typed rows from two ODBC sources, each through its own OdbcClient: Timberline and
 * Pervasive. Timberline calls look up the database and table in TimberlineQueryMap by the model's
 * class name. The constructor fills that map, and every entry in it uses the configured Timberline
 * path as its database. Pervasive calls take their database name from the config and a fixed table
 * name from the caller. Only failed Pervasive responses are kept in OdbcFailuresColl, which
 * OdbcFailures exposes. Timberline results, failed or not, go straight back to the caller.
 */
using PriviNia.Partners.Sage300Cre.Odbc.Client;
using System;
using System.Collections.Generic;
using JcmMasterCostCodeTmTM = PriviNia.Partners.Sage300Cre.Odbc.Models.Timberline.JcmMasterCostCodeTm;
using JcmMasterCostCodeTmTmLite = PriviNia.Partners.Sage300Cre.Odbc.Models.Timberline.JcmMasterCostCodeTmLite;
using JcmMasterStandardCostCodeTmTM = PriviNia.Partners.Sage300Cre.Odbc.Models.Timberline.JcmMasterStandardCostCodeTm;
using JcmMasterExtraTmTM = PriviNia.Partners.Sage300Cre.Odbc.Models.Timberline.JcmMasterExtraTm;
using JcmMasterJobTmTM = PriviNia.Partners.Sage300Cre.Odbc.Models.Timberline.JcmMasterJobTm;
using PrmMasterEmployeeTmTM = PriviNia.Partners.Sage300Cre.Odbc.Models.Timberline.PrmMasterEmployeeTm;
using ArmMasterCustomerTmTM = PriviNia.Partners.Sage300Cre.Odbc.Models.Timberline.ArmMasterCustomerTm;
using ArmMasterCustomerCustomFieldsTm = PriviNia.Partners.Sage300Cre.Odbc.Models.Timberline.ArmMasterCustomerCustomFieldsTm;
using ArmMasterCustomerTotalsTm = PriviNia.Partners.Sage300Cre.Odbc.Models.Timberline.ArmMasterCustomerTotalsTm;
using ApmMasterVendorTm = PriviNia.Partners.Sage300Cre.Odbc.Models.Timberline.ApmMasterVendorTm;
using ApmMasterVendorCustomFieldsTm = PriviNia.Partners.Sage300Cre.Odbc.Models.Timberline.ApmMasterVendorCustomFieldsTm;
using ApmMasterVendorMiscComplianceTm = PriviNia.Partners.Sage300Cre.Odbc.Models.Timberline.ApmMasterVendorMiscComplianceTm;
using JcmMasterCommitmentTm = PriviNia.Partners.Sage300Cre.Odbc.Models.Timberline.JcmMasterCommitmentTm;
using PrsSystemCertifiedClass = PriviNia.Partners.Sage300Cre.Odbc.Models.Timberline.PrsSystemCertifiedClass;
using PrsSystemUnionClass = PriviNia.Partners.Sage300Cre.Odbc.Models.Timberline.PrsSystemUnionClass;
using PrsSystemDepartment = PriviNia.Partners.Sage300Cre.Odbc.Models.Timberline.PrsSystemDepartment;
using ConstrucAccountGlmR1 = PriviNia.Partners.Sage300Cre.Odbc.Models.Construc.Account_GLM;
using ConstrucCostCodeJcmR1 = PriviNia.Partners.Sage300Cre.Odbc.Models.Construc.CostCode_JCM;
using ConstrucExtraJcmR2 = PriviNia.Partners.Sage300Cre.Odbc.Models.Construc.Extra_JCM;
using ConstrucJobJcmR1 = PriviNia.Partners.Sage300Cre.Odbc.Models.Construc.Job_JCM;
using ServiceManagementEmployeeSm = PriviNia.Partners.Sage300Cre.Odbc.Models.SM.Employee_SM;

namespace PriviNia.Partners.Sage300Cre.Odbc
{
	public class Sage300CreOdbcClient
		: Client.ISage300CreOdbcClient
	{

		/// <summary>
		/// Client for Timberline reads, updates and inserts; it is the only one given the optional
		/// logger from the constructor.
		/// </summary>
		OdbcClient TimberlineOdbcClient { get; set; }
		/// <summary>
		/// Client for Pervasive reads, built without a logger, so its calls produce no log output
		/// through this class.
		/// </summary>
		OdbcClient PervasiveOdbcClient { get; set; }
		Sage300CreOdbcConfig Config { get; set; }

		/// <summary>
		/// Maps a model class name to a database and table. It is public and settable, so callers
		/// can reach the map after the constructor has filled it.
		/// </summary>
		public OdbcQueryMap TimberlineQueryMap { get; set; } = new OdbcQueryMap();

		/// <summary>
		/// Gathers failed responses from GetAllPervasive only. Nothing in this class clears it, so
		/// it grows for the lifetime of the instance.
		/// </summary>
		List<IOdbcQueryErrorResponse> OdbcFailuresColl { get; set; } = new List<IOdbcQueryErrorResponse>();

		#region Construction

		/// <summary>
		/// The config is read at once for both connection strings, so a null config throws here and
		/// no client is built.
		/// </summary>
		public Sage300CreOdbcClient(Sage300CreOdbcConfig config, Action<string> logger = null)
		{
			Config = config;
			TimberlineOdbcClient = new OdbcClient(Config.TimberlineConnectionString, logger);
			PervasiveOdbcClient = new OdbcClient(Config.PervasiveConnectionString);

			#region Timberline Query Map

			// Lookups use typeof(TModel).Name, so each key must be the real class name and not the
			// using alias. For example, JcmMasterExtraTmTM resolves to "JcmMasterExtraTm", which
			// picks the configured path and table JCM_MASTER__EXTRA.
			TimberlineQueryMap.AddQueryFor("JcmMasterCostCodeTm", Config.TimberlinePathString, "JCM_MASTER__COST_CODE");
			TimberlineQueryMap.AddQueryFor("JcmMasterCostCodeCustomFieldsTm", Config.TimberlinePathString, "JCM_MASTER__COST_CODE_CUSTOM_FIELDS");
			TimberlineQueryMap.AddQueryFor("JcmMasterExtraTm", Config.TimberlinePathString, "JCM_MASTER__EXTRA");
			TimberlineQueryMap.AddQueryFor("JcmMasterExtraCustomFieldsTm", Config.TimberlinePathString, "JCM_MASTER__EXTRA_CUSTOM_FIELDS");
			TimberlineQueryMap.AddQueryFor("JcmMasterJobTm", Config.TimberlinePathString, "JCM_MASTER__JOB");
			TimberlineQueryMap.AddQueryFor("JcmMasterJobCustomFieldsTm", Config.TimberlinePathString, "JCM_MASTER__JOB_CUSTOM_FIELDS");
			TimberlineQueryMap.AddQueryFor("JcmMasterJobMiscComplianceTm", Config.TimberlinePathString, "JCM_MASTER__JOB_MISC_COMPLIANCE");
			TimberlineQueryMap.AddQueryFor("PrmMasterEmployeeTm", Config.TimberlinePathString, "PRM_MASTER__EMPLOYEE");
			TimberlineQueryMap.AddQueryFor("PrmMasterEmployeeAcaAllocHoursTm", Config.TimberlinePathString, "PRM_MASTER__EMPLOYEE_ACA_ALLOC_HOURS");
			TimberlineQueryMap.AddQueryFor("PrmMasterEmployeeAcaDependentTm", Config.TimberlinePathString, "PRM_MASTER__EMPLOYEE_ACA_DEPENDENT");
			TimberlineQueryMap.AddQueryFor("PrmMasterEmployeeCustomFieldsTm", Config.TimberlinePathString, "PRM_MASTER__EMPLOYEE_CUSTOM_FIELDS");
			TimberlineQueryMap.AddQueryFor("PrmMasterEmployeeDeductTm", Config.TimberlinePathString, "PRM_MASTER__EMPLOYEE_DEDUCT");
			TimberlineQueryMap.AddQueryFor("PrmMasterEmployeeFringeTm", Config.TimberlinePathString, "PRM_MASTER__EMPLOYEE_FRINGE");
			TimberlineQueryMap.AddQueryFor("PrmMasterEmployeePayTm", Config.TimberlinePathString, "PRM_MASTER__EMPLOYEE_PAY");
			TimberlineQueryMap.AddQueryFor("PrmMasterEmployeeStateTm", Config.TimberlinePathString, "PRM_MASTER__EMPLOYEE_STATE");
			TimberlineQueryMap.AddQueryFor("PrmMasterEmployeeTaxTm", Config.TimberlinePathString, "PRM_MASTER__EMPLOYEE_TAX");
			TimberlineQueryMap.AddQueryFor("ArmMasterCustomerTm", Config.TimberlinePathString, "ARM_MASTER__CUSTOMER");
			TimberlineQueryMap.AddQueryFor("ArmMasterCustomerCustomFieldsTm", Config.TimberlinePathString, "ARM_MASTER__CUSTOMER_CUSTOM_FIELDS");
			TimberlineQueryMap.AddQueryFor("ArmMasterCustomerTotalsTm", Config.TimberlinePathString, "ARM_MASTER__CUSTOMER_TOTALS");
			TimberlineQueryMap.AddQueryFor("ApmMasterVendorTm", Config.TimberlinePathString, "APM_MASTER__VENDOR");
			TimberlineQueryMap.AddQueryFor("ApmMasterVendorCustomFieldsTm", Config.TimberlinePathString, "APM_MASTER__VENDOR_CUSTOM_FIELDS");
			TimberlineQueryMap.AddQueryFor("ApmMasterVendorMiscComplianceTm", Config.TimberlinePathString, "APM_MASTER__VENDOR_MISC_COMPLIANCE");
			TimberlineQueryMap.AddQueryFor("EqsStandardStandardCostCodeTm", Config.TimberlinePathString, "EQS_STANDARD__STANDARD_COST_CODE");
			TimberlineQueryMap.AddQueryFor("JcmMasterStandardCostCodeTm", Config.TimberlinePathString, "JCM_MASTER__STANDARD_COST_CODE");
            TimberlineQueryMap.AddQueryFor("JcmMasterCommitmentTm", Config.TimberlinePathString, "JCM_MASTER__COMMITMENT");
            TimberlineQueryMap.AddQueryFor("PrsSystemCertifiedClass", Config.TimberlinePathString, "PRS_SYSTEM__CERTIFIED_CLASS");
            TimberlineQueryMap.AddQueryFor("PrsSystemUnionClass", Config.TimberlinePathString, "PRS_SYSTEM__UNION_CLASS");
            TimberlineQueryMap.AddQueryFor("PrsSystemDepartment", Config.TimberlinePathString, "PRS_SYSTEM__DEPARTMENT");
            #endregion

		}

        #endregion

        #region Pervasive Queries

        /// <summary>
        /// Pervasive readers pass a fixed table name here and never consult TimberlineQueryMap.
        /// </summary>
        public OdbcQueryResponse<Models.Construc.Account_GLM> GetAllAccount_GLM() =>
            GetAllPervasive<ConstrucAccountGlmR1>(Config.PervasiveConstrucDbName, "MASTER_GLM_R1");

        public OdbcQueryResponse<Models.Construc.CostCode_JCM> GetAllCostCode_JCM() =>
            GetAllPervasive<ConstrucCostCodeJcmR1>(Config.PervasiveConstrucDbName, "MASTER_JCM_R3");

        public OdbcQueryResponse<Models.Construc.Extra_JCM> GetAllExtra_JCM() =>
            GetAllPervasive<ConstrucExtraJcmR2>(Config.PervasiveConstrucDbName, "MASTER_JCM_R2");

        public OdbcQueryResponse<Models.Construc.Job_JCM> GetAllJob_JCM() =>
            GetAllPervasive<ConstrucJobJcmR1>(Config.PervasiveConstrucDbName, "MASTER_JCM_R1");

        /// <summary>
        /// Reads from the service management database, not the Construc database used by the four
        /// readers above.
        /// </summary>
        public OdbcQueryResponse<Models.SM.Employee_SM> GetAllEmployee_SM() =>
            GetAllPervasive<ServiceManagementEmployeeSm>(Config.PervasiveServiceManagementDbName, "EMPLOYEE");

        public OdbcQueryResponse<JcmMasterCostCodeTmTM> GetAllJcmMasterCostCodeTm() =>
            GetAllTimberline<JcmMasterCostCodeTmTM>();

        /// <summary>
        /// Goes through GetAllMasterCostCodeTmLite, which reuses the full cost code map entry,
        /// because the map has no key for the Lite class.
        /// </summary>
        public OdbcQueryResponse<JcmMasterCostCodeTmTmLite> GetAllJcmMasterCostCodeTmLite() =>
            GetAllMasterCostCodeTmLite();

        public OdbcQueryResponse<JcmMasterStandardCostCodeTmTM> GetAllJcmMasterStandardCostCodeTm() =>
            GetAllTimberline<JcmMasterStandardCostCodeTmTM>();

        public OdbcQueryResponse<JcmMasterExtraTmTM> GetAllJcmMasterExtraTm() =>
            GetAllTimberline<JcmMasterExtraTmTM>();

		public OdbcQueryResponse<JcmMasterJobTmTM> GetAllJcmMasterJobTm() =>
			GetAllTimberline<JcmMasterJobTmTM>();

        /// <summary>
        /// The active filter lives in OdbcClient.GetActiveJobs; this class supplies only the
        /// database from the job map entry.
        /// </summary>
        public OdbcQueryResponse<JcmMasterJobTmTM> GetActiveJcmMasterJobTm() =>
            GetActiveJobsTimberline();

        public OdbcQueryResponse<PrmMasterEmployeeTmTM> GetAllPrmMasterEmployeeTm() =>
			GetAllTimberline<PrmMasterEmployeeTmTM>();

		public OdbcQueryResponse<ArmMasterCustomerTmTM> GetAllArmMasterCustomerTm() =>
			GetAllTimberline<ArmMasterCustomerTmTM>();

		public OdbcQueryResponse<ArmMasterCustomerCustomFieldsTm> GetAllArmMasterCustomerCustomFieldsTm() =>
			GetAllTimberline<ArmMasterCustomerCustomFieldsTm>();

		public OdbcQueryResponse<ArmMasterCustomerTotalsTm> GetAllArmMasterCustomerTotalsTm() =>
			GetAllTimberline<ArmMasterCustomerTotalsTm>();

		public OdbcQueryResponse<ApmMasterVendorTm> GetAllApmMasterVendorTm() =>
			GetAllTimberline<ApmMasterVendorTm>();

		public OdbcQueryResponse<ApmMasterVendorTm> GetActiveApmMasterVendorTm() =>
			GetActiveVendorsTimberline();

		public OdbcQueryResponse<ApmMasterVendorCustomFieldsTm> GetAllApmMasterVendorCustomFieldsTm() =>
			GetAllTimberline<ApmMasterVendorCustomFieldsTm>();

		public OdbcQueryResponse<ApmMasterVendorMiscComplianceTm> GetAllApmMasterVendorMiscComplianceTm() =>
			GetAllTimberline<ApmMasterVendorMiscComplianceTm>();

        public OdbcQueryResponse<JcmMasterCommitmentTm> GetAllJcmMasterCommitmentTm() =>
            GetAllTimberline<JcmMasterCommitmentTm>();

        public OdbcQueryResponse<JcmMasterCommitmentTm> GetActiveJcmMasterCommitmentTm() =>
            GetActiveCommitmentsTimberline();

        public OdbcQueryResponse<PrsSystemCertifiedClass> GetAllPrsSystemCertifiedClass() =>
            GetAllTimberline<PrsSystemCertifiedClass>();

        public OdbcQueryResponse<PrsSystemUnionClass> GetAllPrsSystemUnionClass() =>
            GetAllTimberline<PrsSystemUnionClass>();

        public OdbcQueryResponse<PrsSystemDepartment> GetAllPrsSystemDepartment() =>
            GetAllTimberline<PrsSystemDepartment>();

		#endregion

		/// <summary>
		/// The key is the class name JcmMasterCommitmentTm, so the rows are written to table
		/// JCM_MASTER__COMMITMENT.
		/// </summary>
		public int UpdateJcmMasterCommitmentTm(IEnumerable<JcmMasterCommitmentTm> commitments) =>
			UpdateTimberline(commitments);


		#region Queries

		/// <summary>
		/// Returns the client's response unchanged whether it succeeded or failed. On failure the
		/// same object is also appended to OdbcFailuresColl, so later OdbcFailures calls see it.
		/// </summary>
		public OdbcQueryResponse<TModel> GetAllPervasive<TModel>(string dbName, string tableName)
		{
			var result = PervasiveOdbcClient.GetAll<TModel>(dbName, tableName);
			if (result.Success)
			{
                return result;
			}
			else
			{
				OdbcFailuresColl.Add(result);
				return result;
			}
		}

		/// <summary>
		/// Resolves the table from the class name. For example,
		/// GetAllTimberline&lt;PrsSystemDepartment&gt;() looks up "PrsSystemDepartment" and reads
		/// PRS_SYSTEM__DEPARTMENT under the Timberline path. Failures are not recorded here.
		/// </summary>
		public OdbcQueryResponse<TModel> GetAllTimberline<TModel>()
		{
			var typeName = typeof(TModel).Name;
			var typeConfg = TimberlineQueryMap.QueryFor(typeName);
			return TimberlineOdbcClient.GetAll<TModel>(typeConfg.DatabaseName, typeConfg.TableName);

		}

		/// <summary>
		/// Uses only DatabaseName from the vendor entry; the table and the active filter are chosen
		/// inside OdbcClient.GetActiveVendors.
		/// </summary>
		public OdbcQueryResponse<ApmMasterVendorTm> GetActiveVendorsTimberline()
		{
			var typeName = typeof(ApmMasterVendorTm).Name;
			var typeConfg = TimberlineQueryMap.QueryFor(typeName);
			return TimberlineOdbcClient.GetActiveVendors(typeConfg.DatabaseName);
        }

		public OdbcQueryResponse<JcmMasterJobTmTM> GetActiveJobsTimberline()
		{
			var typeName = typeof(JcmMasterJobTmTM).Name;
			var typeConfg = TimberlineQueryMap.QueryFor(typeName);
			return TimberlineOdbcClient.GetActiveJobs(typeConfg.DatabaseName);
		}

		/// <summary>
		/// Looks up the full cost code class name but returns Lite models, so both read the same
		/// JCM_MASTER__COST_CODE table.
		/// </summary>
		public OdbcQueryResponse<JcmMasterCostCodeTmTmLite> GetAllMasterCostCodeTmLite()
		{
			var typeName = typeof(JcmMasterCostCodeTmTM).Name;
			var typeConfg = TimberlineQueryMap.QueryFor(typeName);
			return TimberlineOdbcClient.GetLiteCostCodes(typeConfg.DatabaseName, typeConfg.TableName);
		}

		/// <summary>
		/// As with vendors and jobs, only the database is passed; the selection of active
		/// commitments happens in the client.
		/// </summary>
		public OdbcQueryResponse<JcmMasterCommitmentTm> GetActiveCommitmentsTimberline()
		{
			var typeName = typeof(JcmMasterCommitmentTm).Name;
			var typeConfg = TimberlineQueryMap.QueryFor(typeName);
			return TimberlineOdbcClient.GetActiveCommitments(typeConfg.DatabaseName);
		}

		#endregion

		#region Updates

		/// <summary>
		/// Passes only TableName, not DatabaseName, and returns the int produced by
		/// OdbcClient.Update.
		/// </summary>
		public int UpdateTimberline<TModel>(IEnumerable<TModel> models)
		{
			var typeName = typeof(TModel).Name;
			var typeConfg = TimberlineQueryMap.QueryFor(typeName);
			return TimberlineOdbcClient.Update(models, typeConfg.TableName);
		}

		#endregion

		#region Inserts

		/// <summary>
		/// Resolves the table the same way as UpdateTimberline and returns the int produced by
		/// OdbcClient.Insert.
		/// </summary>
		public int InsertTimberline<TModel>(IEnumerable<TModel> models)
		{
			var typeConfg = TimberlineQueryMap.QueryFor(typeof(TModel).Name);
			return TimberlineOdbcClient.Insert(models, typeConfg.TableName);
		}

		#endregion

		/// <summary>
		/// Returns the list object itself rather than a copy, so failures added later show up
		/// through a reference already handed out.
		/// </summary>
		public IEnumerable<IOdbcQueryErrorResponse> OdbcFailures()
		{
			return OdbcFailuresColl;
		}

	}
}
