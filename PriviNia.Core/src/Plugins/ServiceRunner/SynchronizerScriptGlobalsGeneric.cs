/*
 * Holds the same three values as SynchronizerScriptGlobals, except that the relationship is a
 * TableRelationshipDefinition rather than a ConformedRelationship; all three are get-only and set
 * once by the constructor.
 */
using PriviNia.Core.SqlGenerator;
using SqlGenerator.FieldRelationships;
using GnetLogger;
using PriviNia.Core.Plugins.ServiceRunner;

namespace PriviNia.Core.Plugins.ServiceRunner
{
	public class SynchronizerScriptGlobalsGeneric<TSource, TDestination> where TSource : class where TDestination : class
	{
		/// <summary>
		/// No argument is checked here, so null values are stored exactly as passed.
		/// </summary>
		public SynchronizerScriptGlobalsGeneric(PriviNia.Core.Plugins.ServiceRunner.IServiceRunner serviceRunner, TableRelationshipDefinition<TSource, TDestination> relationship, ILogger logger)
		{
			this.ServiceRunner = serviceRunner;
			this.Relationship = relationship;
			this.Logger = logger;
		}

		public TableRelationshipDefinition<TSource, TDestination> Relationship { get; }
		public ILogger Logger { get; }
		public PriviNia.Core.Plugins.ServiceRunner.IServiceRunner ServiceRunner { get; }
	}
}
