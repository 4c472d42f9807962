/*
 * Scale ticket CSV output settings, adding one flag that writes a separate file for each plant.
 */
using PriviNia.Core.ServiceConfigSchema.Attributes;

namespace PriviNia.Partners.SeltaZa.ConfigModels
{
    public class ScaleTicketCsvDownloadOptions : CsvDownloadOptions
    {
        [Title("Separate Files per Plant"), Description("If checked, a file will be generated for each plant individually.")]
        public bool SeparateByPlant { get; set; }

    }
}
