/*
 * Carries a service runner, a conformed source-to-destination relationship and a logger together
 * as one read-only object.
 */
using PriviNia.Core.SqlGenerator;
using GnetLogger;

namespace PriviNia.Core.Plugins.ServiceRunner
{
	public class SynchronizerScriptGlobals<TSource, TDestination> where TSource : class where TDestination : class
	{
		/// <summary>
		/// Stores each argument unchecked, so a null is kept as given and fails only where the
		/// matching property is later dereferenced.
		/// </summary>
		public SynchronizerScriptGlobals(PriviNia.Core.Plugins.ServiceRunner.IServiceRunner serviceRunner, ConformedRelationship<TSource, TDestination> relationship, ILogger logger)
		{
			this.ServiceRunner = serviceRunner;
			this.Relationship = relationship;
			this.Logger = logger;
		}

		public ConformedRelationship<TSource, TDestination> Relationship { get; }
		public ILogger Logger { get; }
		public PriviNia.Core.Plugins.ServiceRunner.IServiceRunner ServiceRunner { get; }
	}
}
