/*
 * Configuration for the cache writer. It holds one Enable flag under
 * ApiConfig.CommitmentChangeOrder, which decides whether commitment change orders are uploaded.
 */
using PriviNia.Core.ConfigModels;
using PriviNia.Core.ServiceConfigSchema.Attributes;

namespace Velrilin.Attachments.Sage300.SystemInterfaces.pj._1;

public class PjCacheWriterConfig : ConfigBase
{
    public Api ApiConfig { get; set; }

    public PjCacheWriterConfig()
    {
        // Creating both nested objects here means a new config reads Enable as false instead of
        // failing on a null.
        this.ApiConfig = new Api()
        {
			CommitmentChangeOrder = new CommitmentChangeOrderConfig()
        };
    }
}

public class Api
{
    /// <summary>
    /// PJD_DOCUMENT__COMMITMENT_CO, PJD_DOCUMENT__COMMITMENT_CO_DETAIL
    /// </summary>
    [Title("Commitment Change Order")]

	public CommitmentChangeOrderConfig CommitmentChangeOrder { get; set; }
}

public class CommitmentChangeOrderConfig
{
	/// <summary>
	/// PJD_DOCUMENT__COMMITMENT_CO, PJD_DOCUMENT__COMMITMENT_CO_DETAIL -&gt; sage300/pj/1/commitment_co
	/// </summary>
	[Description("PJD_DOCUMENT__COMMITMENT_CO, PJD_DOCUMENT__COMMITMENT_CO_DETAIL -> sage300/pj/1/commitment_co")]

	public bool Enable { get; set; }
}
