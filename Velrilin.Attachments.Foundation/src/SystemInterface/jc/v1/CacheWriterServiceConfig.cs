/*
 * Settings that choose which job-cost data objects the cache writer uploads: one switch class per
 * object, gathered under CacheWriterServiceConfig and wrapped in JcCacheWriterConfig.
 * JcCacheWriter reads each Enable through a null-conditional chain, so any missing level counts as
 * disabled.
 */
using PriviNia.Core.ConfigModels;
using PriviNia.Core.ServiceConfigSchema.Attributes;

namespace Velrilin.Attachments.Foundation.SystemInterface.jc.v1 {
  public class JcCacheWriterConfig : ConfigBase {
    public CacheWriterServiceConfig CacheWriterServiceConfig { get; set; }
  }


  /// <summary>
  /// Holds one switch per data object; any property left null disables that object in
  /// JcCacheWriter, just as Enable = false does.
  /// </summary>
  public class CacheWriterServiceConfig {
    public Jobs Jobs { get; set; }
    public CostClasses CostClasses { get; set; }
    public CostCodes CostCodes { get; set; }
    public JobCostCodes JobCostCodes { get; set; }
    public JobCostClasses JobCostClasses { get; set; }
    public JobPhases JobPhases { get; set; }
    public Phases Phases { get; set; }
  }

  public class Jobs {
    /// <summary>
    /// Each Description string has the same text as the matching ...DataObjectDescription constant
    /// in JcConstants, so a change to one needs the same change in the other.
    /// </summary>
    [Description("jobs -> foundation/jc/1/jobs")]
    public bool Enable { get; set; } = false;
  }
  public class JobCostCodes {
    [Description("job_cost_codes -> foundation/jc/1/job_cost_codes")]
    public bool Enable { get; set; } = false;
  }

  public class JobCostClasses {
    /// <summary>
    /// This switch controls the job_cost_classes data object even though its description names
    /// job_budgets as the source.
    /// </summary>
    [Description("job_budgets -> foundation/jc/1/job_cost_classes")]
    public bool Enable { get; set; } = false;
  }

  public class JobPhases {
    [Description("job_phases -> foundation/jc/1/job_phases")]
    public bool Enable { get; set; } = false;
  }
  public class Phases {
    [Description("phases -> foundation/jc/1/phases")]
    public bool Enable { get; set; } = false;
  }
  public class CostClasses {
    [Description("cost_classes -> foundation/jc/1/cost_classes")]
    public bool Enable { get; set; } = false;
  }
  public class CostCodes {
    [Description("cost_codes -> foundation/jc/1/cost_codes")]
    public bool Enable { get; set; } = false;
  }
}
