/*
 * Holds one description override rule. It pairs a category name with a rule string; per the schema
 * text, the rule's shortcodes are replaced with item manufacturer, item model or category
 * description data.
 */
using PriviNia.Core.ServiceConfigSchema.Attributes;

namespace PriviNia.Partners.Viewpoint.ConfigModels
{
	[Description("Choose a Category and set a Rule to determine the new Description for each Item in that Category. These " +
	             "shortcodes will be replaced with the corresponding data from the Item or Category: " +
	             "${itemmanufacturer} ${itemmodel} ${categorydescription}.")]
	public class ViewpointDescriptionOverrides
	{
		[Description("Enter a Category. All Items in this Category will have their description overridden with the following.")]
		public string Category { get; set; }

		[Description("Enter rule that creates the description")]
		public string Rule { get; set; }
	}
}
