/*
 * Adds to the shared upload options the name of a GL account table column, held as a plain string.
 */
using PriviNia.Core.ServiceConfigSchema.Attributes;

namespace PriviNia.Partners.Selrotix.ConfigModels
{
    public class GLChartOfAccountsOptions : VpUploadOptions
    {
        [Title("Column Name in Remote Viewpoint DB GLAC Table that holds udConcur")]
        public string UploadFromConcur { get; set; }
    }
}
