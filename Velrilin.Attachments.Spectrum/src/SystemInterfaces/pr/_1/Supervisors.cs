/*
 * Holds one on/off setting, described as mapping PR_SUPERVISOR_MC to spectrum/pr/1/supervisors.
 */
using PriviNia.Core.ServiceConfigSchema.Attributes;

namespace Velrilin.Attachments.Spectrum.SystemInterfaces.pr._1 {
    // ReSharper disable once InconsistentNaming
    public class Supervisors {
        [Description("PR_SUPERVISOR_MC -> spectrum/pr/1/supervisors")]
        public bool Enable { get; set; }
    }
}
