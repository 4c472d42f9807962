/*
 * Standard cost code component settings that describe how source codes are split: a default code,
 * a delimiter string, a wanted length before the first delimiter, a division character count, an
 * optional skip count and an optional keep-division flag.
 */
using PriviNia.Core.Integrations;
using PriviNia.Core.ServiceConfigSchema.Attributes;

namespace PriviNia.Core.Integrations.ViewpointProcore
{
    [IntegrationConfig("CompanySetup_StdCostCodes", IntegrationConfigHack.Datatype.StdCostcodes)]
    public class CompanySetupStdCostCodesIntegrationComponent : IntegrationComponentConfig
    {
        [Title("Default Code")]
        public string DefaultCode { get; set; }

        [Title("Source System Delimination Character")]
        public string SourceSystemDelimitationCharacter { get; set; }

        [Title("Desired Length left of first source delimiter")]
        public int DesiredLengthLeftOfFirstSourceDelimiter { get; set; }

        [Title("Number of Characters in Division Number")]
        public int NumberOfCharactersInDivisionNumber { get; set; }

        /// <summary>
        /// Null means unset; the description gives 0 as the default in that case.
        /// </summary>
        [Title("Number of Character's to skip before Division is taken")]
        [Description("Default is 0")]
        public int? SkipCount { get; set; }

        /// <summary>
        /// Nullable, so an unset value can be told apart from an explicit false.
        /// </summary>
        [Title("Keep Division in Code")]
        [Description("Select if the customer doesn't want the Division values removed from the Code.")]
        public bool? KeepDivisionInCode { get; set; }
    }
}
