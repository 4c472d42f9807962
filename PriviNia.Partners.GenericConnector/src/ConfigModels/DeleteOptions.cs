/*
 * Controls how items marked as deleted are handled during delta uploads, by an on/off switch and
 * the name of the property that flags deletion.
 */
using PriviNia.Core.ServiceConfigSchema.Attributes;

namespace PriviNia.Partners.GenericConnector.ConfigModels
{
    public class DeleteOptions
    {
        public bool ProcessDeletedItems { get; set; }

        [Title("Delete Flag Property Name")]
        [Description("WARNING: leaving this field blank with ProcessDeletedItems selected will delete the record from the Generic Sdb.")]
        public string DeleteItemFlagPropertyName { get; set;  }
    }
}
