/*
 * A single Enable switch whose Description maps the three commitment change order tables (header,
 * items, custom fields) to the commitment_co path.
 */
using PriviNia.Core.ServiceConfigSchema.Attributes;

namespace Velrilin.Attachments.Sage300.SystemInterfaces.jc._1
{
    public class CommitmentChangeOrders
    {
        [Description("JCM_MASTER__COMMITMENT_CO; JCM_MASTER__COMMITMENT_CO_ITEM; JCM_MASTER__COMMITMENT_CO_CSTM_FLDS -> sage300/jc/1/commitment_co")]
        public bool Enable { get; set; }
    }
}
