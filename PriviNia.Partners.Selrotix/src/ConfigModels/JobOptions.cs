/*
 * Job upload settings layered on the shared upload options. They cover project manager to employee
 * matching and the names of custom job table columns read for insurance data and for a project
 * manager / cost approver field. They also hold switches for contract and project items, and an
 * optional job filter driven by a named custom column.
 */
using PriviNia.Core.ServiceConfigSchema.Attributes;
using System.Collections.Generic;

namespace PriviNia.Partners.Selrotix.ConfigModels
{
    public class JobOptions : VpUploadOptions
    {
        [Title("Attempt to Map Project Managers to Employees?")]
        [Description("If true, The system will attempt to map Project Managers to Employees by matching email addresses in both tables. Employees will then be mapped to Jobs. If false, uploaded Jobs will not have a Project Manager assigned to them.")]
        public bool ManagersArePeopleToo { get; set; } = false;

        /// <summary>
        /// The column-name settings are plain strings with no default, so each stays null when the
        /// setting is absent.
        /// </summary>
        [Title("Column Name in Remote Viewpoint DB Job Table that holds Division Template Id (myCOI specific)")]
        public string InsuranceDivTemplateColName { get; set; }

        [Title("Column Name in Remote Viewpoint DB Job Table that holds Insurance Certificate Holder (myCOI specific)")]
        public string InsuranceCertificateHolderColName { get; set; }

        [Title("Column Name in Remote Viewpoint DB Job Table that holds List of Waiver of Subgrogation Names (myCOI specific)")]
        public string InsuranceWaiverOfSubgrogationNamesColName { get; set; }

        [Title("Column Name in Remote Viewpoint DB Job Table that holds List of Additional Insured Names (myCOI specific)")]
        public string InsuranceAdditionalInsuredNamesColName { get; set; }

        [Title("Upload Contract Items?")]
        public bool UploadContractItems { get; set; } = false;

        [Title("Upload Project Items?")]
        public bool UploadProjectItems { get; set; } = false;

        /// <summary>
        /// Pairs with CustomFieldName, which supplies the column the filter reads.
        /// </summary>
        [Title("Use a Job Filter")]
        public bool UseJobFilter { get; set; }

        [Title("Custom Field Name In The VP Database")]
        public string CustomFieldName { get; set; }

        [Title("Column Name of UDF field in Viewpoint DB Job (PM Projects) table that holds Project Manager / Cost Approver (Sample Contractors)")]
        public string ProjectManagerCostApproverColName { get; set; }
    }
}
