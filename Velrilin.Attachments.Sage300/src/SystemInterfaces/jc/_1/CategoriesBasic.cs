/*
 * A single Enable switch whose Description maps the category master and category custom-field
 * tables to the categories path.
 */
using PriviNia.Core.ServiceConfigSchema.Attributes;

namespace Velrilin.Attachments.Sage300.SystemInterfaces.jc._1
{
    public class CategoriesBasic
    {
        [Description("JCM_MASTER__CATEGORY, JCM_MASTER__CATEGORY_CUSTOM_FIELDS -> sage300/jc/1/categories")]
        public bool Enable { get; set; }
    }
}
