/*
 * Pairs a RelationshipContainerStage, given at construction, with a ColumnRelationship assigned
 * afterward.
 */
using SqlGenerator.FieldRelationships;

namespace PriviNia.Core.SqlGenerator
{
	public class RelationshipOverride
	{
		public RelationshipOverride(RelationshipContainerStage stage)
		{
            Stage = stage;
        }

		public RelationshipContainerStage Stage { get; set; }
		public ColumnRelationship ColumnRelationship { get; set; }

	}
}
