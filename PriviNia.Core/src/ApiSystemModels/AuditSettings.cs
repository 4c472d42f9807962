/*
 * Settings object described for a configuration schema through Title and Description attributes.
 * Each string array lists which properties to show for one conformed model type, and the array's
 * PropertyList attribute names that type. AuditDefinitions pairs a conformed type with a source
 * system type so records from separate systems can be audited against a shared shape.
 */
using PriviNia.Core.ConformedDbModels;
using PriviNia.Core.ServiceConfigSchema.Attributes;

namespace PriviNia.Core.ApiSystemModels
{
    [Title("Audit Settings")]
    [Description("Used to configure different parts of the audit system")]
    public class AuditSettings
    {
        /// <summary>
        /// Plain string arrays with no default, so an unset setting stays null.
        /// </summary>
        [Title("Columns to display for Category")]
        [PropertyList(typeof(Category))]
        public string[] CategoryColumns { get; set; }
        [Title("Columns to display for CostCenter")]
        [PropertyList(typeof(CostCenter))]
        public string[] CostCenterColumns { get; set; }
        [Title("Columns to display for CostCode")]
        [PropertyList(typeof(CostCode))]
        public string[] CostCodeColumns { get; set; }
        [Title("Columns to display for Customer")]
        [PropertyList(typeof(Customer))]
        public string[] CustomerColumns { get; set; }
        [Title("Columns to display for Employee")]
        [PropertyList(typeof(Employee))]
        public string[] EmployeeColumns { get; set; }
        [Title("Columns to display for Item")]
        [PropertyList(typeof(Item))]
        public string[] ItemColumns { get; set; }
        [Title("Columns to display for Location")]
        [PropertyList(typeof(Location))]
        public string[] LocationColumns { get; set; }
        [Title("Columns to display for Manufacturer")]
        [PropertyList(typeof(Manufacturer))]
        public string[] ManufacturerColumns { get; set; }
        [Title("Columns to display for Model")]
        [PropertyList(typeof(Model))]
        public string[] ModelColumns { get; set; }
        [Title("Columns to display for Vendor")]
        [PropertyList(typeof(Vendor))]
        public string[] VendorColumns { get; set; }
        [Title("Columns to display for Project")]
        [PropertyList(typeof(Project))]
        public string[] ProjectColumns { get; set; }
        [Title("Columns to display for Contacts")]
        [PropertyList(typeof(Contact))]
        public string[] ContactColumns { get; set; }

        /// <summary>
        /// Each definition links one conformed type to one source type; nothing here stops several
        /// definitions from sharing a conformed type.
        /// </summary>
        [Title("Audit Type Definitions")]
        [Description("Used to tie two types in disparate systems (e.g. ToolWatch/Viewpoint) to one conformed type.")]
        public AuditDefinition[] AuditDefinitions { get; set; }

        /// <summary>
        /// The conformed name's choices come from ConformedTypeListAttribute, which offers the
        /// sorted ClrTypeName values of SystemObjectInfos flagged IsConformedType; the source name
        /// uses a separate list attribute.
        /// </summary>
        public class AuditDefinition
        {
            [ConformedTypeList]
            public string ConformedTypeName { get; set; }

            [NonConformedTypeList]
            public string SourceSystemTypeName { get; set; }
        }
    }
}
