/*
 * Carries a ConformedRelationship and SyncOptions together as one object with settable properties.
 */
using PriviNia.Core.ConfigModels.Synchronizer;

namespace PriviNia.Core.SqlGenerator
{
    public class RelationshipScriptGlobals<TSource, TTarget>
		where TSource : class
		where TTarget : class
	{
		public ConformedRelationship<TSource, TTarget> ConformedRelationship { get; set; }
		public SyncOptions SyncOptions { get; set; }
	}
}
