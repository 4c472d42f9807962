/*
 * Subcontract upload switch, off by default, plus the name of a subcontract table column holding
 * an insurance set id, null when not configured.
 */
using PriviNia.Core.ServiceConfigSchema.Attributes;

namespace PriviNia.Partners.Selrotix.ConfigModels
{
    public class SubcontractUploadOptions
    {
        [Title("Upload Subcontracts?")]
        public bool UploadSubcontracts { get; set; } = false;

        [Title("Column Name in Remote Viewpoint DB Subcontract Table that holds Insurance Set Id (myCOI specific)")]
        public string InsuranceSetIdColName { get; set; }
    }
}
