/*
 * Extends the shared sync options with one setting used by invoice syncs: the text of a C# script
 * for line items.
 */
using PriviNia.Core.ConfigModels.Synchronizer;
using PriviNia.Core.ServiceConfigSchema.Attributes;

namespace PriviNia.Partners.Sage100Contractor.ConfigModels
{
    public class InvoiceSyncOptions : SyncOptions
    {

        /// <summary>
        /// Virtual so a subclass can override it; the attributes give the config schema its title
        /// and help text.
        /// </summary>
        [Title("Line Item Relationship script")]
        [PriviNia.Core.ServiceConfigSchema.Attributes.Description("A C# script that you can use to override the Sql Generator behaviors for the line items. The available globals are: Relationship (a reference to the SQL generator), ServiceRunner (the service runner that is currently executing the SQL generator) and Logger (a logger available for you to write messages to the logs.)")]
        public virtual string LineItemCSharpScript { get; set; }
    }
}
