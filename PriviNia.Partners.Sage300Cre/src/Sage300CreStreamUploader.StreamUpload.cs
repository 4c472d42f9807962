/*
 * Uploads the Sage 300 CRE record types through a fixed chain of config checks, each passing one
 * ODBC read method, with the ODBC model type and its service database model type, to the generic
 * UploadSageObjects. Every call is awaited before the next check runs, so the types upload one at
 * a time in the order written and never overlap. This method never adds to the shared Errors
 * collection itself; it reads it only once, after the last upload call, and turns whatever it
 * holds then into log lines and a single exception.
 */
using System;
using System.Linq;
using System.Threading.Tasks;
using PriviNia.Partners.Sage300Cre.Odbc.Client;
using OdbcModels = PriviNia.Partners.Sage300Cre.Odbc.Models;
using SdbModels = PriviNia.Partners.Sage300Cre.Models;

namespace PriviNia.Partners.Sage300Cre
{
    public partial class Sage300CreStreamUploader
    {
        /// <summary>
        /// Uploads every record type whose option has Upload set to true, module by module in the
        /// order of the config, each read through the ODBC client and mapped to its service
        /// database model. A job, commitment or vendor option with UploadActiveonly set reads only
        /// the active rows. Reads that failed are gathered in Errors; when any are left once every
        /// type has been tried, they are logged and the run fails with their short texts.
        /// </summary>
        private async Task StreamUpload()
        {
            // The null-conditional chain with == true lets a missing options section, a missing
            // record option or a null Upload value all skip the type instead of throwing.
            var generalLedger = Config.GeneralLedgerOptions;
            if (generalLedger?.UploadAllAccount_GLM?.Upload == true)
                await UploadSageObjects<OdbcModels.Construc.Account_GLM, SdbModels.Construc.Account_GLM>(OdbcClient.GetAllAccount_GLM);

            // jobCost is read once and reused; each of the six checks below tests it for null
            // again, so a missing section skips all of them.
            var jobCost = Config.JobCostOptions;
            if (jobCost?.UploadAllJcmMasterCostCodeTm?.Upload == true)
                await UploadSageObjects<OdbcModels.Timberline.JcmMasterCostCodeTm, SdbModels.Timberline.JcmMasterCostCodeTm>(OdbcClient.GetAllJcmMasterCostCodeTm);
            if (jobCost?.UploadAllJcmMasterCostCodeTmLite?.Upload == true)
                await UploadSageObjects<OdbcModels.Timberline.JcmMasterCostCodeTmLite, SdbModels.Timberline.JcmMasterCostCodeTmLite>(OdbcClient.GetAllJcmMasterCostCodeTmLite);
            if (jobCost?.UploadAllJcmMasterStandardCostCodeTm?.Upload == true)
                await UploadSageObjects<OdbcModels.Timberline.JcmMasterStandardCostCodeTm, SdbModels.Timberline.JcmMasterStandardCostCodeTm>(OdbcClient.GetAllJcmMasterStandardCostCodeTm);
            if (jobCost?.UploadAllJcmMasterExtraTm?.Upload == true)
                await UploadSageObjects<OdbcModels.Timberline.JcmMasterExtraTm, SdbModels.Timberline.JcmMasterExtraTm>(OdbcClient.GetAllJcmMasterExtraTm);
            // The cast gives the conditional operator a delegate type to choose between the two
            // method groups, which have no type of their own; a null UploadActiveonly fails ==
            // true and reads all rows.
            if (jobCost?.UploadAllJcmMasterJobTm?.Upload == true)
                await UploadSageObjects<OdbcModels.Timberline.JcmMasterJobTm, SdbModels.Timberline.JcmMasterJobTm>(
                    jobCost.UploadAllJcmMasterJobTm.UploadActiveonly == true ? (Func<OdbcQueryResponse<OdbcModels.Timberline.JcmMasterJobTm>>)OdbcClient.GetActiveJcmMasterJobTm : OdbcClient.GetAllJcmMasterJobTm);
            // UploadAllJcmMasterCommitmentTm cannot be null inside this branch, because the
            // condition just read Upload from it.
            if (jobCost?.UploadAllJcmMasterCommitmentTm?.Upload == true)
                await UploadSageObjects<OdbcModels.Timberline.JcmMasterCommitmentTm, SdbModels.Timberline.JcmMasterCommitmentTm>(
                    jobCost.UploadAllJcmMasterCommitmentTm.UploadActiveonly == true ? (Func<OdbcQueryResponse<OdbcModels.Timberline.JcmMasterCommitmentTm>>)OdbcClient.GetActiveJcmMasterCommitmentTm : OdbcClient.GetAllJcmMasterCommitmentTm);

            // No local is kept for this section because only one of its types is uploaded.
            if (Config.ServiceManagementOptions?.UploadAllEmployee_SM?.Upload == true)
                await UploadSageObjects<OdbcModels.SM.Employee_SM, SdbModels.SM.Employee_SM>(OdbcClient.GetAllEmployee_SM);

            var payroll = Config.PayrollOptions;
            if (payroll?.UploadAllPrmMasterEmployeeTm?.Upload == true)
                await UploadSageObjects<OdbcModels.Timberline.PrmMasterEmployeeTm, SdbModels.Timberline.PrmMasterEmployeeTm>(OdbcClient.GetAllPrmMasterEmployeeTm);
            if (payroll?.UploadAllPrsSystemCertifiedClass?.Upload == true)
                await UploadSageObjects<OdbcModels.Timberline.PrsSystemCertifiedClass, SdbModels.Timberline.PrsSystemCertifiedClass>(OdbcClient.GetAllPrsSystemCertifiedClass);
            if (payroll?.UploadAllPrsSystemDepartment?.Upload == true)
                await UploadSageObjects<OdbcModels.Timberline.PrsSystemDepartment, SdbModels.Timberline.PrsSystemDepartment>(OdbcClient.GetAllPrsSystemDepartment);
            if (payroll?.UploadAllPrsSystemUnionClass?.Upload == true)
                await UploadSageObjects<OdbcModels.Timberline.PrsSystemUnionClass, SdbModels.Timberline.PrsSystemUnionClass>(OdbcClient.GetAllPrsSystemUnionClass);

            // vendors holds the record option itself rather than the section, so one null check
            // covers both the section and the option.
            var vendors = Config.AccountsPayableOptions?.UploadAllApmMasterVendorTm;
            if (vendors?.Upload == true)
                await UploadSageObjects<OdbcModels.Timberline.ApmMasterVendorTm, SdbModels.Timberline.ApmMasterVendorTm>(
                    vendors.UploadActiveonly == true ? (Func<OdbcQueryResponse<OdbcModels.Timberline.ApmMasterVendorTm>>)OdbcClient.GetActiveApmMasterVendorTm : OdbcClient.GetAllApmMasterVendorTm);

            // Customers have no active-only choice; every row is read.
            if (Config.AccountReivableOptions?.UploadAllArmMasterCustomerTm?.Upload == true)
                await UploadSageObjects<OdbcModels.Timberline.ArmMasterCustomerTm, SdbModels.Timberline.ArmMasterCustomerTm>(OdbcClient.GetAllArmMasterCustomerTm);

            // An empty Errors lets the method return without logging or throwing.
            if (Errors.Any())
            {
                foreach (var error in Errors)
                {
                    // The log keeps both texts, with the raw ODBC text on its own line, while the
                    // exception below carries only the short texts.
                    Log.Error($"{error.OdbcShortErrorText}{Environment.NewLine}{error.OdbcRawErrorText}");
                }

                // Example: two failed types with short texts A and B give "2 record type(s) could
                // not be uploaded: A; B".
                throw new Sage300CreObjectProcessor.UploadException(
                    $"{Errors.Count} record type(s) could not be uploaded: {string.Join("; ", Errors.Select(e => e.OdbcShortErrorText))}");
            }
        }
    }
}
