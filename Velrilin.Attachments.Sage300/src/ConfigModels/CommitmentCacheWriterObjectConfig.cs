/*
 * Settings for writing commitments to the cache: an upload toggle, a cutoff date so that only
 * newer commitments are pulled, and a hidden choice of commitment kinds.
 */
using System;
using PriviNia.Core.ServiceConfigSchema.Attributes;

namespace Velrilin.Attachments.Sage300.ConfigModels
{
    public class CommitmentCacheWriterObjectConfig
    {
        public enum CommitmentOptionsEnum
        {
            Only_POs,
            Only_Subcontracts,
            All
        }

        [Hidden]
        public CommitmentOptionsEnum? Options { get; set; }

        [Title("Date filter: If provided, only pull Commitments created after this date")]
        public DateTime CutoffDate { get; set; }

        [Description("JCM_MASTER__COMMITMENT, JCM_MASTER__COMMITMENT_ITEM -> sage300/jc/1/commitments")]
        public bool UploadObject { get; set; }
    }
}
