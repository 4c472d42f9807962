/*
 * Holds one on/off setting whose schema description links the PR_SUPERVISOR_MC table to
 * spectrum/pr/1/supervisors.
 */
using Velrilin.Attachments.Spectrum.ConfigModels;
using Newtonsoft.Json.Linq;
using GnetLogger;

namespace Velrilin.Attachments.Spectrum.SystemInterfaces.pr._1
{
    public class Supervisors
    {
        [PriviNia.Core.ServiceConfigSchema.Attributes.Description("PR_SUPERVISOR_MC -> spectrum/pr/1/supervisors")]
        public bool Enable { get; set; }
    }
}
