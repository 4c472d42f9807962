/*
 * Pairs a category name with a text rule for building item descriptions. The model does no
 * validation, so either string may be null or empty if configured that way.
 */
using System.Linq;
using PriviNia.Core.ServiceConfigSchema.Attributes;

namespace PriviNia.Partners.Selrotix.ConfigModels
{
    [Description("Choose a Category and set a Rule to determine the new Description for each Item in that Category. These shortcodes will be replaced with the corresponding data from the Item or Category: ${itemmanufacturer} ${itemmodel} ${categorydescription}.")]
    public class ViewpointDescriptionOverrides
    {
        [Description("Enter a Category. All Items in this Category will have their description overridden with the following.")]
        public string Category { get; set; }

        [Description("Enter rule that creates the description")]
        public string Rule { get; set; }
    }
}
