/*
 * Names and pointers shared by the job-cost services: the two service names, the data object
 * pointers that key each registered reader, and description strings built from APP_V1.
 */
namespace Velrilin.Attachments.Foundation.SystemInterface.jc.v1 {
  public class JcConstants {
    public const string APP_V1 = "foundation/jc/1/";
    public const string ACTION_PROCESSOR_SERVICE_NAME = "foundation/jc/1 Action Processor";
    public const string CACHE_WRITER_SERVICE_NAME = "foundation/jc/1 Cache Writer";

    /// <summary>
    /// Static fields, not constants, even though the interpolated strings have no placeholders;
    /// each repeats the APP_V1 prefix as a literal, so changing APP_V1 leaves these unchanged.
    /// </summary>
    public static string CostClassDataObject = $"foundation/jc/1/cost_classes";
    public static string CostCodesDataObject = $"foundation/jc/1/cost_codes";
    public static string JobCostClassesDataObject = $"foundation/jc/1/job_cost_classes";
    public static string JobCostCodesDataObject = $"foundation/jc/1/job_cost_codes";
    public static string JobPhasesDataObject = $"foundation/jc/1/job_phases";
    public static string PhasesDataObject = $"foundation/jc/1/phases";
    public static string JobsDataObject = $"foundation/jc/1/jobs";

    /// <summary>
    /// Built at compile time by concatenation, e.g. "cost_classes -&gt; " + "foundation/jc/1/" +
    /// "cost_classes" gives "cost_classes -&gt; foundation/jc/1/cost_classes", the same text as the
    /// CostClasses Description attribute.
    /// </summary>
    public const string CostClassDataObjectDescription = "cost_classes -> " + APP_V1 + "cost_classes";
    public const string CostCodesDataObjectDescription = "cost_codes -> " + APP_V1 + "cost_codes";
    /// <summary>
    /// Unlike the others, the source part here is job_budgets and not the pointer's last segment.
    /// </summary>
    public const string JobCostClassesDataObjectDescription = "job_budgets -> " + APP_V1 + "job_cost_classes";
    public const string JobCostCodesDataObjectDescription = "job_cost_codes -> " + APP_V1 + "job_cost_codes";
    public const string JobPhasesDataObjectDescription = "job_phases -> " + APP_V1 + "job_phases";
    public const string PhasesDataObjectDescription = "phases -> " + APP_V1 + "phases";
    public const string JobsDataObjectDescription = "jobs -> " + APP_V1 + "jobs";

  }
}
