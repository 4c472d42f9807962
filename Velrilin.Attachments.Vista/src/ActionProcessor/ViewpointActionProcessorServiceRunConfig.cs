/*
 * Run configuration whose only setting is a list of action instance ids.
 */
using PriviNia.Core.ConfigModels;

namespace Velrilin.Attachments.Vista.ActionProcessor
{
    public class ViewpointActionProcessorServiceRunConfig : IActionProcessorServiceRunConfig
    {
        public string[] ActionInstanceIds { get; set; }
    }
}
