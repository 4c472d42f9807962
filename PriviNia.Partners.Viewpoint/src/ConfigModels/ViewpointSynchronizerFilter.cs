/*
 * Specializes the SQL generator filter for Viewpoint by tagging its generator type property with a
 * Viewpoint-specific list attribute that adds no members.
 */
using PriviNia.Core.ConfigModels;
using PriviNia.Core.ServiceConfigSchema.Attributes;

namespace PriviNia.Partners.Viewpoint.ConfigModels
{
    public class ViewpointSynchronizerFilter : SqlGeneratorFilter
    {
        [ViewpointSqlGeneratorTypesList]
        public override string SqlGeneratorType { get; set; }
    }

    public class ViewpointSqlGeneratorTypesListAttribute : SqlGeneratorTypesListAttribute
    {
    }
}
