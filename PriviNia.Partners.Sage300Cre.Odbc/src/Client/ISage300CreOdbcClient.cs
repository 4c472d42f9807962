/*
 * Declares the client contract for reading Sage 300 CRE data over ODBC, with its read methods
 * grouped under Construc, SM and Timberline model namespaces. Each read method takes no arguments
 * and returns an OdbcQueryResponse holding either Results or error text. OdbcFailures returns
 * errors typed only as IOdbcQueryErrorResponse, so responses of different model types can sit in
 * one sequence.
 */
using System.Data.Odbc;
using PriviNia.Partners.Sage300Cre.Odbc.Models.Construc;
using PriviNia.Partners.Sage300Cre.Odbc.Models.SM;
using PriviNia.Partners.Sage300Cre.Odbc.Models.Timberline;
using PriviNia.Partners.Sage300Cre.Odbc.Client.Commands;
using System.Collections.Generic;

namespace PriviNia.Partners.Sage300Cre.Odbc.Client {
    public interface ISage300CreOdbcClient {
        // Construc
        OdbcQueryResponse<Account_GLM> GetAllAccount_GLM();
        OdbcQueryResponse<CostCode_JCM> GetAllCostCode_JCM();
        OdbcQueryResponse<Extra_JCM> GetAllExtra_JCM();
        OdbcQueryResponse<Job_JCM> GetAllJob_JCM();

        // SM
        OdbcQueryResponse<Employee_SM> GetAllEmployee_SM();

        // Timberline
        OdbcQueryResponse<JcmMasterStandardCostCodeTm> GetAllJcmMasterStandardCostCodeTm();


        OdbcQueryResponse<JcmMasterCostCodeTm> GetAllJcmMasterCostCodeTm();
        OdbcQueryResponse<JcmMasterCostCodeTmLite> GetAllJcmMasterCostCodeTmLite();
        OdbcQueryResponse<JcmMasterExtraTm> GetAllJcmMasterExtraTm();
        OdbcQueryResponse<JcmMasterJobTm> GetAllJcmMasterJobTm();
        /// <summary>
        /// Returns the same model type as GetAllJcmMasterJobTm, so an Active result and an All
        /// result can be told apart only by the method that produced them.
        /// </summary>
        OdbcQueryResponse<JcmMasterJobTm> GetActiveJcmMasterJobTm();
        OdbcQueryResponse<PrmMasterEmployeeTm> GetAllPrmMasterEmployeeTm();
        OdbcQueryResponse<ArmMasterCustomerTm> GetAllArmMasterCustomerTm();
        OdbcQueryResponse<ArmMasterCustomerCustomFieldsTm> GetAllArmMasterCustomerCustomFieldsTm();
        OdbcQueryResponse<ArmMasterCustomerTotalsTm> GetAllArmMasterCustomerTotalsTm();
        OdbcQueryResponse<ApmMasterVendorTm> GetAllApmMasterVendorTm();
        /// <summary>
        /// Like the job pair, the Active and All vendor reads share one model type.
        /// </summary>
        OdbcQueryResponse<ApmMasterVendorTm> GetActiveApmMasterVendorTm();
        OdbcQueryResponse<ApmMasterVendorCustomFieldsTm> GetAllApmMasterVendorCustomFieldsTm();
        OdbcQueryResponse<ApmMasterVendorMiscComplianceTm> GetAllApmMasterVendorMiscComplianceTm();
        OdbcQueryResponse<JcmMasterCommitmentTm> GetAllJcmMasterCommitmentTm();
        /// <summary>
        /// Commitments follow the same pattern, with Active and All sharing JcmMasterCommitmentTm.
        /// </summary>
        OdbcQueryResponse<JcmMasterCommitmentTm> GetActiveJcmMasterCommitmentTm();

        OdbcQueryResponse<PrsSystemCertifiedClass> GetAllPrsSystemCertifiedClass();
        OdbcQueryResponse<PrsSystemUnionClass> GetAllPrsSystemUnionClass();
        OdbcQueryResponse<PrsSystemDepartment> GetAllPrsSystemDepartment();

        IEnumerable<IOdbcQueryErrorResponse> OdbcFailures();
    }
}
